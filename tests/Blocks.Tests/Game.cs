using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Blocks.Tests
{
    /// <summary>
    /// Drives a Form1 through its own methods and handlers. Under the test host
    /// Application.ExecutablePath is not Blocks.exe, so Start shows the form without Form1_Load,
    /// loads what it loads from Blocks.exe's folder, dealing one known shape, and calls NewGame.
    /// </summary>
    static class Game
    {
        const BindingFlags all = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        public static readonly string dir = AppDomain.CurrentDomain.BaseDirectory;

        public static Form1 Start(string shape)
        {
            Form1 f = new Form1();
            typeof(Form).GetEvent("Load").RemoveEventHandler(f, Delegate.CreateDelegate(typeof(EventHandler), f, "Form1_Load"));
            // Shown, as in the program, so that btn_NewGame.PerformClick clicks.
            f.Show();
            Set(f, "imgRepo", new Image[] { Image.FromFile(dir + "/shapes/" + shape + ".png") });
            Set(f, "empty", Image.FromFile(dir + "/assets/empty.png"));
            Set(f, "unique", Image.FromFile(dir + "/assets/unique.png"));
            PictureBox p = Get<PictureBox>(f, "p");
            Bitmap bmp = new Bitmap(p.Width, p.Height);
            Set(f, "bmp", bmp);
            Set(f, "gr", Graphics.FromImage(bmp));
            Call(f, "NewGame");
            return f;
        }

        public static object Call(Form1 f, string name, params object[] args)
        {
            return typeof(Form1).GetMethod(name, all).Invoke(f, args);
        }

        public static T Get<T>(Form1 f, string name)
        {
            return (T)typeof(Form1).GetField(name, all).GetValue(f);
        }

        public static void Set(Form1 f, string name, object value)
        {
            typeof(Form1).GetField(name, all).SetValue(f, value);
        }

        public static void Mouse(Form1 f, string handler, int x, int y)
        {
            Call(f, handler, Get<PictureBox>(f, "p"), new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        /// <summary>
        /// Drags the shape in tray slot 'slot' so that its top left cell is over board cell
        /// (column, row), and releases it there.
        /// </summary>
        public static void Drag(Form1 f, int slot, int column, int row)
        {
            int tw = Get<int>(f, "tw");
            Mouse(f, "p_MouseDown", tw + 60, 20 + slot * 100);
            Mouse(f, "p_MouseMove", column * 20 + 45, row * 20 + 45);
            Mouse(f, "p_MouseUp", column * 20 + 45, row * 20 + 45);
        }

        /// <summary>
        /// Fills the board cells that 'filled' picks, given (row, column).
        /// </summary>
        public static void Fill(Form1 f, Func<int, int, bool> filled)
        {
            bool[,] blocks = Get<bool[,]>(f, "blocks");
            for (int i = 0; i < blocks.GetLength(0); i++)
            {
                for (int j = 0; j < blocks.GetLength(1); j++)
                {
                    blocks[i, j] = filled(i, j);
                }
            }
        }

        public static int Filled(Form1 f)
        {
            return Get<bool[,]>(f, "blocks").Cast<bool>().Count(b => b);
        }

        /// <summary>
        /// Runs 'act' and answers each message box it shows with 'answer'; returns their texts.
        /// Under Mono a message box is a form in Application.OpenForms.
        /// </summary>
        public static List<string> Answer(DialogResult answer, Action act)
        {
            List<string> texts = new List<string>();
            List<Form> done = new List<Form>();
            Timer t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!(box is Form1) && !done.Contains(box))
                    {
                        done.Add(box);
                        texts.Add(box.Text + ": " + box.GetType().GetField("msgbox_text", all).GetValue(box));
                        box.DialogResult = answer;
                    }
                }
            };
            t.Start();
            try
            {
                act();
            }
            finally
            {
                t.Dispose();
            }
            return texts;
        }
    }
}
