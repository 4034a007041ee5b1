namespace Blocks
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.p = new System.Windows.Forms.PictureBox();
            this.btn_NewGame = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lbl_Score = new System.Windows.Forms.Label();
            this.rb_SizeSmall = new System.Windows.Forms.RadioButton();
            this.rb_SizeBig = new System.Windows.Forms.RadioButton();
            this.btn_About = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.p)).BeginInit();
            this.SuspendLayout();
            // 
            // p
            // 
            this.p.BackColor = System.Drawing.Color.Black;
            this.p.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.p.Location = new System.Drawing.Point(12, 12);
            this.p.Name = "p";
            this.p.Size = new System.Drawing.Size(600, 401);
            this.p.TabIndex = 0;
            this.p.TabStop = false;
            this.p.MouseDown += new System.Windows.Forms.MouseEventHandler(this.p_MouseDown);
            this.p.MouseMove += new System.Windows.Forms.MouseEventHandler(this.p_MouseMove);
            this.p.MouseUp += new System.Windows.Forms.MouseEventHandler(this.p_MouseUp);
            // 
            // btn_NewGame
            // 
            this.btn_NewGame.Location = new System.Drawing.Point(621, 133);
            this.btn_NewGame.Name = "btn_NewGame";
            this.btn_NewGame.Size = new System.Drawing.Size(118, 39);
            this.btn_NewGame.TabIndex = 1;
            this.btn_NewGame.Text = "New Game";
            this.btn_NewGame.UseVisualStyleBackColor = true;
            this.btn_NewGame.Click += new System.EventHandler(this.btn_NewGame_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.label1.Location = new System.Drawing.Point(618, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Score";
            // 
            // lbl_Score
            // 
            this.lbl_Score.AutoSize = true;
            this.lbl_Score.Font = new System.Drawing.Font("Trebuchet MS", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.lbl_Score.Location = new System.Drawing.Point(620, 28);
            this.lbl_Score.Name = "lbl_Score";
            this.lbl_Score.Size = new System.Drawing.Size(34, 40);
            this.lbl_Score.TabIndex = 3;
            this.lbl_Score.Text = "0";
            // 
            // rb_SizeSmall
            // 
            this.rb_SizeSmall.AutoSize = true;
            this.rb_SizeSmall.Checked = true;
            this.rb_SizeSmall.Location = new System.Drawing.Point(624, 87);
            this.rb_SizeSmall.Name = "rb_SizeSmall";
            this.rb_SizeSmall.Size = new System.Drawing.Size(73, 17);
            this.rb_SizeSmall.TabIndex = 4;
            this.rb_SizeSmall.TabStop = true;
            this.rb_SizeSmall.Text = "Small Size";
            this.rb_SizeSmall.UseVisualStyleBackColor = true;
            // 
            // rb_SizeBig
            // 
            this.rb_SizeBig.AutoSize = true;
            this.rb_SizeBig.Location = new System.Drawing.Point(624, 110);
            this.rb_SizeBig.Name = "rb_SizeBig";
            this.rb_SizeBig.Size = new System.Drawing.Size(63, 17);
            this.rb_SizeBig.TabIndex = 5;
            this.rb_SizeBig.Text = "Big Size";
            this.rb_SizeBig.UseVisualStyleBackColor = true;
            // 
            // btn_About
            // 
            this.btn_About.Location = new System.Drawing.Point(621, 391);
            this.btn_About.Name = "btn_About";
            this.btn_About.Size = new System.Drawing.Size(118, 23);
            this.btn_About.TabIndex = 6;
            this.btn_About.Text = "About";
            this.btn_About.UseVisualStyleBackColor = true;
            this.btn_About.Click += new System.EventHandler(this.btn_About_Click);
            // 
            // Form1
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(743, 426);
            this.Controls.Add(this.btn_About);
            this.Controls.Add(this.rb_SizeBig);
            this.Controls.Add(this.rb_SizeSmall);
            this.Controls.Add(this.lbl_Score);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btn_NewGame);
            this.Controls.Add(this.p);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "Blocks";
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.p)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox p;
        private System.Windows.Forms.Button btn_NewGame;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbl_Score;
        private System.Windows.Forms.RadioButton rb_SizeSmall;
        private System.Windows.Forms.RadioButton rb_SizeBig;
        private System.Windows.Forms.Button btn_About;
    }
}
