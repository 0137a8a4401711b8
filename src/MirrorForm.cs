using System.Drawing;
using System.Windows.Forms;

namespace DXPresentation
{
    /// <summary>
    /// Mirror window: the copy of the slide for the audience (second display).
    /// </summary>
    public partial class MirrorForm : Form
    {
        public Microsoft.DirectX.AudioVideoPlayback.Video video;
        public MainForm parentForm;

        private bool bFullScreen;
        private FormBorderStyle prevBorderStyle;
        private FormWindowState prevWindowState;
        private Rectangle prevBounds;
        private Bitmap webBitmap;
        private bool closingByOwner;

        public MirrorForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Close called by MainForm (DoMirrorTool): the window really closes.
        /// A close by the user only asks MainForm to close it (see MirrorForm_FormClosing).
        /// </summary>
        public new void Close()
        {
            closingByOwner = true;
            base.Close();
        }

        public bool IsFullScreenMode()
        {
            return bFullScreen;
        }

        public void DoSwitchFullScreen()
        {
            if (!bFullScreen)
            {
                prevBorderStyle = this.FormBorderStyle;
                prevWindowState = this.WindowState;
                this.WindowState = FormWindowState.Normal;
                prevBounds = this.Bounds;
                this.FormBorderStyle = FormBorderStyle.None;
                // the whole screen the window is on (a maximised state needs a window manager under X11)
                this.Bounds = Screen.FromControl(this).Bounds;
                bFullScreen = true;
            }
            else
            {
                bFullScreen = false;
                this.FormBorderStyle = prevBorderStyle;
                this.Bounds = prevBounds;
                this.WindowState = prevWindowState;
            }
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // full screen keeps the screen, as a maximised window does (MainForm's size following and Make Same Size rely on it)
            if (!bFullScreen)
            {
                base.SetBoundsCore(x, y, width, height, specified);
            }
        }

        public void WebOn()
        {
            this.webPictureBox.Visible = true;
        }

        public void WebOff()
        {
            this.webPictureBox.Visible = false;
        }

        public void SetWebBitMap(Bitmap bmp)
        {
            Bitmap oldBitmap = webBitmap;
            webBitmap = new Bitmap(bmp);
            this.webPictureBox.Image = webBitmap;
            if (oldBitmap != null)
            {
                oldBitmap.Dispose();
            }
        }

        public void WebUpdate()
        {
            this.webPictureBox.Refresh();
        }

        private void MirrorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // MainForm still presents to pictureBox1 until it handles the request
            // (TheRend -> secondDisplayToolStripMenuItem_Click -> DoMirrorTool closes and disposes this window).
            if (e.CloseReason == CloseReason.UserClosing && !closingByOwner)
            {
                parentForm.RequestCloseMirror = true;
                e.Cancel = true;
            }
        }
    }
}
