/*
 * Runs a block-placement puzzle on one bitmap. Four random shape images are drawn beside a square
 * grid, dragged onto it with the mouse and snapped into free cells, after which full rows and
 * columns are cleared and scored. All drawing goes through gr into bmp, which is then assigned to
 * the picture box. PicRefresh repaints the whole scene from the fields and also records the
 * snapped cell and free-cell count that p_MouseUp reads on release. Form1_Load must run first,
 * since it loads the images and creates gr and bmp before NewGame and NewParts use them.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

namespace Blocks
{
    public partial class Form1 : Form
    {
        // Variables
        string s = Environment.NewLine;
        /// <summary>
        /// The outer border of the board.
        /// </summary>
        Pen pencil = new Pen(Color.FromArgb(255, 255, 255), 2);
        /// <summary>
        /// Thin outline that ScanPlace draws around the only spot where a shape fits.
        /// </summary>
        Pen penSP = new Pen(Color.FromArgb(192, 192, 192), 1);
        /// <summary>
        /// Fills the snapped preview cells while a shape is dragged over a spot where it fits.
        /// </summary>
        SolidBrush brush = new SolidBrush(Color.Gray);
        /// <summary>
        /// Flashes full rows and columns just before ControlBlocks clears them.
        /// </summary>
        SolidBrush bruDest = new SolidBrush(Color.Yellow);
        Graphics gr;
        Bitmap bmp;
        Random r = new Random();
        /// <summary>
        /// Occupied cells indexed [row, column], sized tsc by tsc in NewGame.
        /// </summary>
        bool[,] blocks;
        /// <summary>
        /// Pixel offset of each grid column and row, so cell a starts at a * 20.
        /// </summary>
        int[] tx, ty;
        /// <summary>
        /// tw is the board side in pixels and tsc the number of cells per side, 20 pixels each: 200
        /// gives 10 and 400 gives 20.
        /// </summary>
        int tw = 200, tsc;
        /// <summary>
        /// Top-left pixel of each of the four shapes, which is its tray slot, the drag position or
        /// the spot where it was dropped.
        /// </summary>
        int[] sx = new int[4];
        int[] sy = new int[4];
        /// <summary>
        /// Each shape's 4 by 4 mask indexed [shape, column, row], read from its image in NewParts;
        /// sc holds how many of its cells are set.
        /// </summary>
        bool[,,] sb = new bool[4, 4, 4];
        int[] sc = new int[4];
        Image[] imgRepo;
        string[] files = null;
        Image empty, unique;
        Image[] img = new Image[4];
        bool[] shapeDone = new bool[4];
        bool holded;
        /// <summary>
        /// holdedIndex keeps its last value after a drop, so later redraws and ScanPlace calls
        /// still refer to that shape.
        /// </summary>
        int holdedIndex;
        /// <summary>
        /// Set by PicRefresh for the held shape: scc counts its cells that land on free grid cells,
        /// indiceI and indiceJ are the column and row under its top-left corner, and px, py are the
        /// snapped pixel position; p_MouseUp reads all of them.
        /// </summary>
        int px, py;
        int scc;
        int indiceI, indiceJ;
        int hor, ver;
        bool[] rows;
        bool[] cols;
        bool rowsOK;
        bool colsOK;
        int score;
        /// <summary>
        /// Scratch values of ScanPlace: the cells matched at one spot, the number of fitting spots,
        /// and the column and row of the last fit.
        /// </summary>
        int spscc, spc, spc_C, spc_R;
        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Picks the board size from the radio buttons, reallocates every grid array for that size,
        /// resets the score and deals four shapes; a size change takes effect only here.
        /// </summary>
        private void NewGame()
        {
            gr.Clear(Color.Black);

            if(rb_SizeSmall.Checked==true)
            {
                tw = 200;
            }
            else
            {
                tw = 400;
            }
            tsc = tw / 20;
            tx = new int[tsc];
            ty = new int[tsc];
            blocks = new bool[tsc, tsc];
            rows = new bool[tsc];
            cols = new bool[tsc];
            for (int a = 0; a < tsc; a++)
            {
                tx[a] = ty[a] = a * 20;
            }
            gr.DrawRectangle(pencil, 0, 0, tw, tw);
            Array.Clear(blocks, 0, blocks.Length);
            // Reset Score
            score = 0;
            lbl_Score.Text = "0";
            NewParts();
        }
        /// <summary>
        /// Deals four random shapes into the tray column beside the board and derives each shape's
        /// mask by sampling its drawn image. Tray slots start 50 pixels right of the board and sit
        /// 100 pixels apart, so with tw 200, shape 2 is at (250, 210).
        /// </summary>
        private void NewParts()
        {
            gr.Clear(Color.Black);
            for (int a = 0; a < 4; a++)
            {
                img[a] = imgRepo[r.Next(0, imgRepo.Length)];
                sx[a] = tw + 50;
                sy[a] = 10 + (a * 100);
                sc[a] = 0;
                shapeDone[a] = false;
            }
            // The images must be drawn into bmp before sampling, because the masks are read back
            // from these pixels.
            for (int i = 0; i < 4; i++)
            {
                gr.DrawImage(img[i], sx[i], sy[i], 80, 80);
            }
            for (int l = 0; l < 4; l++)
            {
                sc[l] = 0;
                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        // Each 80 by 80 image covers a 4 by 4 grid of 20-pixel cells, and the
                        // pixel 8 pixels into each cell decides it, with pure black meaning empty.
                        // For shape 2 above, column 1, row 3 is read at (278, 278).
                        if (bmp.GetPixel(sx[l] + (j * 20) + 8, sy[l] + (i * 20) + 8) == Color.FromArgb(0, 0, 0))
                        {
                            sb[l, j, i] = false;
                        }
                        else
                        {
                            sb[l, j, i] = true;
                            sc[l]++;
                        }
                    }
                }
            }
            p.Image = bmp;
            // PicRefresh clears the sampling drawing and repaints the full scene.
            PicRefresh();
            // A fresh deal that fits nowhere ends the game. PerformClick goes through
            // btn_NewGame_Click, which asks for confirmation only when the score is above zero.
            if (!AreaForShapes())
            {
                MessageBox.Show("Game Over!" + s + "There is no suitable place for the shapes.", "Blocks");
                btn_NewGame.PerformClick();
            }
        }

        /// <summary>
        /// Finds every full row and column, then clears them. Both scans finish before any cell is
        /// cleared, so a cell where a full row crosses a full column counts for both. Each
        /// direction with at least one full line flashes yellow for 800 ms and adds tsc * 2 once,
        /// whatever the number of lines: on the 10-cell board, one full row and one full column add
        /// 20 + 20.
        /// </summary>
        private void ControlBlocks()
        {
            // Check Rows
            Array.Clear(rows, 0, rows.Length);
            rowsOK = false;
            for (int i = 0; i < tsc; i++)
            {
                hor = 0;
                for (int j = 0; j < tsc; j++)
                {
                    if (blocks[i, j])
                    {
                        hor++;
                    }
                }
                if (hor == tsc)
                {
                    rows[i] = true;
                    rowsOK = true;
                }
            }

            // Check Cols
            Array.Clear(cols, 0, cols.Length);
            colsOK = false;
            for (int i = 0; i < tsc; i++)
            {
                ver = 0;
                for (int j = 0; j < tsc; j++)
                {
                    if (blocks[j, i])
                    {
                        ver++;
                    }
                }
                if (ver == tsc)
                {
                    cols[i] = true;
                    colsOK = true;
                }
            }
            if (rowsOK)
            {
                for (int i = 0; i < tsc; i++)
                {
                    if (rows[i])
                    {
                        for (int j = 0; j < tsc; j++)
                        {
                            gr.FillRectangle(bruDest, tx[j], ty[i], 20, 20);
                            blocks[i, j] = false;
                        }
                    }
                }
                p.Image = bmp;
                // DoEvents lets the picture box paint the yellow flash before the thread sleeps.
                Application.DoEvents();
                System.Threading.Thread.Sleep(800);
                // Increment Score
                score += tsc * 2;
            }
            if (colsOK)
            {
                for (int i = 0; i < tsc; i++)
                {
                    if (cols[i])
                    {
                        for (int j = 0; j < tsc; j++)
                        {
                            gr.FillRectangle(bruDest, tx[i], ty[j], 20, 20);
                            blocks[j, i] = false;
                        }
                    }
                }
                p.Image = bmp;
                Application.DoEvents();
                System.Threading.Thread.Sleep(800);
                // Increment Score
                score += tsc * 2;
            }
        }
        /// <summary>
        /// Counts the grid positions where shape ix fits, trying its top-left at every column j and
        /// row i. A position fits when the number of its set cells that land on free cells equals
        /// sc[ix]. The breaks skip mask cells past the board edge, so those cells never add to the
        /// count and an overhanging shape does not match. Returns 0 for a shape already placed.
        /// </summary>
        private int ScanPlace(int ix, bool display)
        {
            spc = 0;
            if (!shapeDone[ix])
            {
                for (int j = 0; j < tsc; j++)
                {
                    for (int i = 0; i < tsc; i++)
                    {
                        spscc = 0;
                        for (int l = 0; l < 4; l++)
                        {
                            if(j + l < tsc)
                            {
                                for (int m = 0; m < 4; m++)
                                {
                                    if(i+m < tsc)
                                    {
                                        if (sb[ix, l, m])
                                        {
                                            if (!blocks[i + m, j + l])
                                            {
                                                spscc++;
                                            }
                                        }

                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                        // spc_C and spc_R keep only the last fitting position, which is enough
                        // because it is drawn only when spc is 1.
                        if (sc[ix] == spscc)
                        {
                            spc++;
                            spc_C = j;
                            spc_R = i;
                        }
                    }
                }
                // With display set, the single possible spot is outlined as a hint; when there are
                // several spots, nothing is drawn.
                if (display)
                {
                    if (spc == 1)
                    {
                        for (int l = 0; l < 4; l++)
                        {
                            for (int m = 0; m < 4; m++)
                            {
                                if (sb[ix, l, m])
                                {
                                    gr.DrawRectangle(penSP, tx[spc_C + l] + 2, ty[spc_R + m] + 2, 16, 16);
                                }
                            }
                        }
                    }
                }
            }
            return spc;
        }
        /// <summary>
        /// True when at least one unplaced shape fits somewhere. It returns false once all four
        /// shapes are placed, so callers must deal new shapes before asking.
        /// </summary>
        private bool AreaForShapes()
        {
            int count = 0;
            for (int a = 0; a < 4; a++)
            {
                if (!shapeDone[a])
                {
                    if (ScanPlace(a, false) > 0)
                    {
                        count++;
                    }
                }
            }
            if (count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Repaints the board, the drag preview, the shapes and the placed blocks into bmp, in that
        /// order, so shapes are drawn over the preview and placed blocks over shapes. The fields it
        /// sets (scc, indiceI, indiceJ, px and py) decide whether the next release places the held
        /// shape.
        /// </summary>
        private void PicRefresh()
        {
            gr.Clear(Color.Black);
            // Board
            gr.DrawRectangle(pencil, 0, 0, tw, tw);
            // Position
            scc = 0;
            // The preview is tried only when the shape's top-left pixel lies strictly inside the
            // board; elsewhere scc stays 0, so a release sends a shape that has cells back to its
            // tray.
            if (sx[holdedIndex] > 0 && sx[holdedIndex] < tw)
            {
                if (sy[holdedIndex] > 0 && sy[holdedIndex] < tw)
                {
                    // Integer division snaps the corner down to the cell under it: a corner at
                    // (67, 45) maps to column 3, row 2.
                    indiceI = sx[holdedIndex] / 20;
                    indiceJ = sy[holdedIndex] / 20;
                    for (int l = 0; l < 4; l++)
                    {
                        if (indiceI + l < tsc)
                        {
                            for (int m = 0; m < 4; m++)
                            {
                                if (indiceJ + m < tsc)
                                {
                                    if (sb[holdedIndex, l, m])
                                    {
                                        if (!blocks[indiceJ + m, indiceI + l])
                                        {
                                            scc++;
                                        }
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    // The preview and the snap position are set only when every set cell lands on
                    // a free board cell.
                    if (sc[holdedIndex] == scc)
                    {
                        for (int l = 0; l < 4; l++)
                        {
                            for (int m = 0; m < 4; m++)
                            {
                                if (sb[holdedIndex, l, m])
                                {
                                    gr.FillRectangle(brush, tx[indiceI + l] + 1, ty[indiceJ + m] + 1, 19, 19);
                                    px = tx[indiceI];
                                    py = ty[indiceJ];
                                }
                            }
                        }
                    }
                }
            }
            // Shapes
            for (int i = 0; i < 4; i++)
            {
                gr.DrawImage(img[i], sx[i], sy[i], 80, 80);
            }
            // Stats Blocks
            for (int i = 0; i < tsc; i++)
            {
                for (int j = 0; j < tsc; j++)
                {
                    if (blocks[i, j])
                    {
                        // Placed blocks are stored [row, column], so j picks the x offset and i
                        // the y offset.
                        gr.DrawImage(unique, tx[j], ty[i], 19, 19);
                    }
                }
            }
            p.Image = bmp;
        }

        private void btn_About_Click(object sender, EventArgs e)
        {
            string msg = "Blocks v1.0.0 [Freeware]" + s
                + "Made by Jane Doe in September 2018." + s + s
                + "code.example/janedoe" + s
                + "janedoe@mail.example";
            MessageBox.Show(msg, "Blocks", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Loads every PNG in the shapes folder next to the executable into imgRepo, plus the empty
        /// and block images from assets, then creates the bitmap sized to the picture box. NewParts
        /// picks shapes at random from imgRepo, so the folder needs at least one image.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            files = Directory.GetFiles(Path.GetDirectoryName(Application.ExecutablePath) + @"/shapes", "*.png");
            imgRepo = new Image[files.Length];
            for (int i = 0; i < files.Length; i++)
            {
                imgRepo[i] = Image.FromFile(files[i]);
            }
            empty = Image.FromFile(Path.GetDirectoryName(Application.ExecutablePath) + @"/assets/empty.png");
            unique = Image.FromFile(Path.GetDirectoryName(Application.ExecutablePath) + @"/assets/unique.png");
            bmp = new Bitmap(p.Width, p.Height);
            gr = Graphics.FromImage(bmp);
            NewGame();
        }

        /// <summary>
        /// Picks up the unplaced shape whose 80-pixel box contains the cursor and centres it on the
        /// cursor by moving its corner 40 pixels up and left.
        /// </summary>
        private void p_MouseDown(object sender, MouseEventArgs e)
        {
            for (int a = 0; a < 4; a++)
            {
                if (!shapeDone[a])
                {
                    if (e.X > sx[a] && e.X < sx[a] + 80)
                    {
                        if (e.Y > sy[a] && e.Y < sy[a] + 80)
                        {
                            holded = true;
                            holdedIndex = a;
                            sx[a] = e.X - 40;
                            sy[a] = e.Y - 40;
                            PicRefresh();
                        }
                    }
                }
            }
            // Runs after the redraw so the hint outline is drawn on top of the repainted scene.
            ScanPlace(holdedIndex, true);
        }

        /// <summary>
        /// Starts at once when nothing is scored yet; otherwise asks first.
        /// </summary>
        private void btn_NewGame_Click(object sender, EventArgs e)
        {
            if (score > 0)
            {
                DialogResult dr = MessageBox.Show("Are you sure to start a new game?", "Blocks",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == DialogResult.Yes)
                {
                    NewGame();
                }
            }
            else
            {
                NewGame();
            }
        }

        /// <summary>
        /// Drags only while the left button is down, repainting on each move so the preview and
        /// snap fields stay current for the release.
        /// </summary>
        private void p_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (holded)
                {
                    sx[holdedIndex] = e.X - 40;
                    sy[holdedIndex] = e.Y - 40;
                    PicRefresh();
                }
            }
        }
        /// <summary>
        /// Drops the held shape. It is placed only if the last redraw previewed it on free cells;
        /// otherwise it goes back to its tray slot.
        /// </summary>
        private void p_MouseUp(object sender, MouseEventArgs e)
        {
            if (holded && !shapeDone[holdedIndex])
            {
                if (sc[holdedIndex] == scc)
                {
                    // The shape's image moves to the snapped position px, py, and each set mask
                    // cell marks blocks at [row, column].
                    sx[holdedIndex] = px;
                    sy[holdedIndex] = py;
                    for (int l = 0; l < 4; l++)
                    {
                        for (int m = 0; m < 4; m++)
                        {
                            if (indiceI + l < tsc && indiceJ + m < tsc)
                            {
                                if (sb[holdedIndex, l, m])
                                {
                                    if (!blocks[indiceJ + m, indiceI + l])
                                    {
                                        blocks[indiceJ + m, indiceI + l] = true;
                                    }
                                }
                            }
                        }
                    }
                    // A placed shape shows the empty image and adds one point per cell.
                    shapeDone[holdedIndex] = true;
                    img[holdedIndex] = empty;
                    // Increment Score
                    score += sc[holdedIndex];
                }
                else
                {
                    // A failed drop returns the shape to its tray slot.
                    sx[holdedIndex] = tw + 50;
                    sy[holdedIndex] = 10 + (holdedIndex * 100);
                }
            }
            // Full lines are cleared before the refill and game-over checks, so any space a
            // placement opens up is taken into account.
            ControlBlocks();
            // The refill happens before AreaForShapes, which would otherwise report no fit once
            // all four shapes are placed.
            if (shapeDone[0] && shapeDone[1] && shapeDone[2] && shapeDone[3])
            {
                NewParts();
            }
            holded = false;
            PicRefresh();
            lbl_Score.Text = score.ToString();
            if (!AreaForShapes())
            {
                MessageBox.Show("Game Over!", "Blocks");
                btn_NewGame.PerformClick();
            }
        }
    }
}
