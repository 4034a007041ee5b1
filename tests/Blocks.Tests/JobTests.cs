/*
 * Tests the Blocks game in two ways. One test runs Blocks.exe under mono, finds its window with
 * xdotool and screenshots it with ImageMagick import. The other tests build a Form1 with
 * Game.Start, call its mouse and button handlers by reflection and then read its private fields.
 * Game.Answer answers the message boxes that a handler raises. xUnit makes a new instance for each
 * test and disposes it afterwards, so Dispose removes the forms that test left open.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Blocks.Tests
{
    public class JobTests : IDisposable
    {
        public void Dispose()
        {
            // ToList copies OpenForms first because disposing a form takes it out of that
            // collection, which would break a loop over the live collection.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Dispose();
            }
            // Processes the window messages queued by the disposals before the next test builds
            // its form.
            Application.DoEvents();
        }

        /// <summary>
        /// Reads all output before WaitForExit, so a child that fills the redirected pipe cannot
        /// block while the test waits for it to exit.
        /// </summary>
        static string Run(string file, string args)
        {
            using (Process run = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string output = run.StandardOutput.ReadToEnd();
                run.WaitForExit();
                return output.Trim();
            }
        }

        [Fact]
        public void Start_OpensBoardWithFourShapesDealt()
        {
            // GetTempFileName creates an empty file. Adding ".png" gives import a fresh path, and
            // the extension makes it write a PNG.
            string shot = Path.GetTempFileName() + ".png";
            using (Process game = Process.Start("mono", "\"" + Game.dir + "/Blocks.exe\""))
            {
                try
                {
                    // --sync waits until a visible window titled exactly "Blocks" exists and
                    // prints its id. timeout ends the wait after 30 seconds, so a game that never
                    // shows fails the test instead of hanging it.
                    string id = Run("timeout", "30 xdotool search --sync --onlyvisible --name ^Blocks$");
                    // Gives the window time to paint the board and tray before the screenshot.
                    Thread.Sleep(1500);
                    Run("import", "-window " + id + " " + shot);
                }
                finally
                {
                    // Runs in finally so the game process is killed even when the search or the
                    // screenshot throws.
                    game.Kill();
                }
            }
            using (Bitmap window = new Bitmap(shot))
            {
                // The board p is at (12, 12): its white border is 200 px wide, and each tray slot
                // (x 250, y 10 + 100 a) holds a shape whose top left cell is filled.
                Assert.Equal(Color.White.ToArgb(), window.GetPixel(12 + 100, 12).ToArgb());
                Assert.Equal(Color.White.ToArgb(), window.GetPixel(12 + 200, 12 + 100).ToArgb());
                for (int a = 0; a < 4; a++)
                {
                    // The check only asks for a pixel that is not black, so a shape of any colour
                    // passes.
                    Assert.NotEqual(Color.Black.ToArgb(), window.GetPixel(12 + 258, 12 + 18 + a * 100).ToArgb());
                }
            }
        }

        [Fact]
        public void NewGame_AsksWhenScored_NoKeepsTheGame_YesStartsA20x20Board()
        {
            Form1 f = Game.Start("line2h");
            Game.Drag(f, 0, 0, 0);
            Game.Get<RadioButton>(f, "rb_SizeBig").Checked = true;
            // Calls the handler directly with a null sender. The board already has a score, so the
            // handler asks for confirmation, and "No" keeps the game.
            var texts = Game.Answer(DialogResult.No, () => Game.Call(f, "btn_NewGame_Click", null, EventArgs.Empty));
            Assert.Equal(new[] { "Blocks: Are you sure to start a new game?" }, texts);
            Assert.Equal(10, Game.Get<bool[,]>(f, "blocks").GetLength(0));
            Assert.Equal(2, Game.Filled(f));
            Assert.Equal(2, Game.Get<int>(f, "score"));
            Game.Answer(DialogResult.Yes, () => Game.Call(f, "btn_NewGame_Click", null, EventArgs.Empty));
            // rb_SizeBig was checked before the first click, but the size takes effect only when a
            // new game actually starts.
            Assert.Equal(20, Game.Get<bool[,]>(f, "blocks").GetLength(0));
            Assert.Equal(0, Game.Filled(f));
            Assert.Equal(0, Game.Get<int>(f, "score"));
            Assert.Equal("0", Game.Get<Label>(f, "lbl_Score").Text);
            Assert.Equal(new[] { false, false, false, false }, Game.Get<bool[]>(f, "shapeDone"));
            // Each slot holds line2h again, so each count is 2, its number of cells.
            Assert.Equal(new[] { 2, 2, 2, 2 }, Game.Get<int[]>(f, "sc"));
        }

        [Fact]
        public void Drag_PreviewsAndPlacesShapeOnFreeCells()
        {
            Form1 f = Game.Start("square");
            // (260, 120) lies in tray slot 1, whose top is at y 110. The move then puts the
            // shape's top left cell over column 3, row 2.
            Game.Mouse(f, "p_MouseDown", 260, 120);
            Game.Mouse(f, "p_MouseMove", 3 * 20 + 45, 2 * 20 + 45);
            // Pixel (62, 42) lies 2 px inside cell (column 3, row 2), which the preview paints
            // gray before the drop.
            Assert.Equal(Color.Gray.ToArgb(), Game.Get<Bitmap>(f, "bmp").GetPixel(62, 42).ToArgb());
            Game.Mouse(f, "p_MouseUp", 3 * 20 + 45, 2 * 20 + 45);
            bool[,] blocks = Game.Get<bool[,]>(f, "blocks");
            // blocks is indexed [row, column], so the square covers rows 2–3 and columns 3–4.
            Assert.True(blocks[2, 3] && blocks[2, 4] && blocks[3, 3] && blocks[3, 4]);
            Assert.Equal(4, Game.Filled(f));
            Assert.Equal(4, Game.Get<int>(f, "score"));
            Assert.Equal("4", Game.Get<Label>(f, "lbl_Score").Text);
            Assert.True(Game.Get<bool[]>(f, "shapeDone")[1]);
            Assert.Same(Game.Get<Image>(f, "empty"), Game.Get<Image[]>(f, "img")[1]);
        }

        [Fact]
        public void Drop_OnTakenCellsOrOffTheEdge_GoesBackToTrayAndScoresNothing()
        {
            Form1 f = Game.Start("line2h");
            Game.Get<bool[,]>(f, "blocks")[4, 1] = true;
            // The first drag overlaps the taken cell (4, 1). The second puts column 10 off the
            // edge of the 10-wide board.
            Game.Drag(f, 2, 0, 4);
            Game.Drag(f, 2, 9, 6);
            Game.Mouse(f, "p_MouseDown", 260, 320);
            Game.Mouse(f, "p_MouseMove", 2 * 20 + 45, 2 * 20 + 45);
            // A preview shown on the board must not place the shape when the shape is released
            // back over the tray at x 250.
            Game.Mouse(f, "p_MouseMove", 250, 2 * 20 + 45);
            Game.Mouse(f, "p_MouseUp", 250, 2 * 20 + 45);
            Assert.Equal(new[] { 250, 250, 250, 250 }, Game.Get<int[]>(f, "sx"));
            Assert.Equal(210, Game.Get<int[]>(f, "sy")[2]);
            Assert.False(Game.Get<bool[]>(f, "shapeDone")[2]);
            Assert.False(Game.Get<bool[]>(f, "shapeDone")[3]);
            Assert.Equal(1, Game.Filled(f));
            Assert.Equal(0, Game.Get<int>(f, "score"));
        }

        [Fact]
        public void PressAndReleaseInTray_AfterAPlacedShape_LeavesTheShapeUnplaced()
        {
            Form1 f = Game.Start("line2h");
            Game.Drag(f, 0, 0, 0);
            Game.Mouse(f, "p_MouseDown", 260, 120);
            // Press and release without a move leaves slot 1 at its tray y of 110.
            Game.Mouse(f, "p_MouseUp", 260, 120);
            Assert.False(Game.Get<bool[]>(f, "shapeDone")[1]);
            Assert.Equal(110, Game.Get<int[]>(f, "sy")[1]);
            Assert.Equal(2, Game.Filled(f));
            Assert.Equal(2, Game.Get<int>(f, "score"));
        }

        [Fact]
        public void FullRowAndFullColumn_BothClear_AndEachScores()
        {
            Form1 f = Game.Start("dot");
            // Fills row 0 and column 0 except their shared cell (0, 0), so the dot completes both
            // lines at once.
            Game.Fill(f, (i, j) => (i == 0) != (j == 0));
            Game.Drag(f, 0, 0, 0);
            Assert.Equal(0, Game.Filled(f));
            // The score is 1 for the dot plus 20 for each of the two cleared lines.
            Assert.Equal(1 + 20 + 20, Game.Get<int>(f, "score"));
        }

        [Fact]
        public void AllFourPlaced_DealsFourNewShapesReadFromTheirImage()
        {
            Form1 f = Game.Start("corner");
            for (int a = 0; a < 4; a++)
            {
                // The corners sit at columns 0, 2, 4 and 6. Row 0 gets 8 cells and row 1 gets 4,
                // so no line clears and 12 cells stay filled.
                Game.Drag(f, a, a * 2, 0);
            }
            Assert.Equal(12, Game.Filled(f));
            Assert.Equal(new[] { false, false, false, false }, Game.Get<bool[]>(f, "shapeDone"));
            Assert.Equal(new[] { 3, 3, 3, 3 }, Game.Get<int[]>(f, "sc"));
            bool[,,] sb = Game.Get<bool[,,]>(f, "sb");
            // The new shape in slot 3 is read from the corner image: cells (0,0), (0,1) and (1,1)
            // are filled and (1,0) is not.
            Assert.True(sb[3, 0, 0] && sb[3, 0, 1] && sb[3, 1, 1] && !sb[3, 1, 0]);
            Assert.DoesNotContain(Game.Get<Image>(f, "empty"), Game.Get<Image[]>(f, "img"));
        }

        [Fact]
        public void Hint_OutlinesTheOnlySpotThatFits_AndNoneWhenTwoFit()
        {
            Form1 f = Game.Start("line2h");
            // Leaves only row 5, columns 3–4 free, so line2h has exactly one spot. Pressing on
            // slot 0 outlines those two cells in (192,192,192).
            Game.Fill(f, (i, j) => !(i == 5 && (j == 3 || j == 4)));
            Game.Mouse(f, "p_MouseDown", 260, 20);
            Assert.Equal(Color.FromArgb(192, 192, 192).ToArgb(), Game.Get<Bitmap>(f, "bmp").GetPixel(62, 102).ToArgb());
            Assert.Equal(Color.FromArgb(192, 192, 192).ToArgb(), Game.Get<Bitmap>(f, "bmp").GetPixel(82, 102).ToArgb());
            // Three free cells give line2h two spots, so no hint is drawn and the pixel stays
            // black.
            Game.Fill(f, (i, j) => !(i == 5 && j >= 3 && j <= 5));
            Game.Mouse(f, "p_MouseDown", 260, 20);
            Assert.Equal(Color.Black.ToArgb(), Game.Get<Bitmap>(f, "bmp").GetPixel(62, 102).ToArgb());
        }

        [Fact]
        public void NoPlaceLeft_ShowsGameOver_ThenAsksAndStartsANewGame()
        {
            Form1 f = Game.Start("line2h");
            // Fills the even-parity cells except (0, 0). Every free horizontal pair then needs (0,
            // 0), so placing line2h there leaves no spot, and the game shows "Game Over!" and then
            // the confirmation.
            Game.Fill(f, (i, j) => (i + j) % 2 == 0 && i + j > 0);
            var texts = Game.Answer(DialogResult.Yes, () => Game.Drag(f, 0, 0, 0));
            Assert.Equal(new[] { "Blocks: Game Over!", "Blocks: Are you sure to start a new game?" }, texts);
            Assert.Equal(0, Game.Filled(f));
            Assert.Equal(0, Game.Get<int>(f, "score"));
        }

        [Fact]
        public void About_ShowsNameVersionAndAuthor()
        {
            // About uses no board or images, so a bare Form1 without Start is enough.
            Form1 f = new Form1();
            var texts = Game.Answer(DialogResult.OK, () => Game.Call(f, "btn_About_Click", null, EventArgs.Empty));
            Assert.Single(texts);
            Assert.Contains("Blocks v1.0.0", texts[0]);
            Assert.Contains("Jane Doe", texts[0]);
        }
    }
}
