namespace DXPresentation
{
    partial class MirrorForm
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
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.videoPanel = new System.Windows.Forms.Panel();
            this.webPictureBox = new System.Windows.Forms.PictureBox();
            this.toolStripVideo = new System.Windows.Forms.ToolStrip();
            this.captionToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webPictureBox)).BeginInit();
            this.toolStripVideo.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Black;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(640, 480);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // videoPanel
            // 
            this.videoPanel.BackColor = System.Drawing.Color.Black;
            this.videoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.videoPanel.Location = new System.Drawing.Point(0, 0);
            this.videoPanel.Name = "videoPanel";
            this.videoPanel.Size = new System.Drawing.Size(640, 480);
            this.videoPanel.TabIndex = 1;
            this.videoPanel.Visible = false;
            // 
            // webPictureBox
            // 
            this.webPictureBox.BackColor = System.Drawing.Color.Black;
            this.webPictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webPictureBox.Location = new System.Drawing.Point(0, 0);
            this.webPictureBox.Name = "webPictureBox";
            this.webPictureBox.Size = new System.Drawing.Size(640, 480);
            this.webPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.webPictureBox.TabIndex = 2;
            this.webPictureBox.TabStop = false;
            this.webPictureBox.Visible = false;
            // 
            // toolStripVideo
            // 
            this.toolStripVideo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.captionToolStripLabel});
            this.toolStripVideo.Location = new System.Drawing.Point(0, 0);
            this.toolStripVideo.Name = "toolStripVideo";
            this.toolStripVideo.Size = new System.Drawing.Size(640, 25);
            this.toolStripVideo.TabIndex = 3;
            this.toolStripVideo.Visible = false;
            // 
            // captionToolStripLabel
            // 
            this.captionToolStripLabel.Name = "captionToolStripLabel";
            this.captionToolStripLabel.Size = new System.Drawing.Size(0, 22);
            // 
            // MirrorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.webPictureBox);
            this.Controls.Add(this.videoPanel);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.toolStripVideo);
            this.Name = "MirrorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "DXPresentation - Mirror";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MirrorForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webPictureBox)).EndInit();
            this.toolStripVideo.ResumeLayout(false);
            this.toolStripVideo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.PictureBox pictureBox1;
        public System.Windows.Forms.Panel videoPanel;
        private System.Windows.Forms.PictureBox webPictureBox;
        public System.Windows.Forms.ToolStrip toolStripVideo;
        public System.Windows.Forms.ToolStripLabel captionToolStripLabel;
    }
}
