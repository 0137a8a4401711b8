/*
 * Static helpers for screens and colours: capturing a window's client area from the screen,
 * reading display bounds, and scaling colour channels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace taldevia
{
    static class nyklib
    {
        // the window's pixels as they are on the screen
        public static Bitmap CaptureWindow(IntPtr hWnd)
        {
            // Control.FromHandle returns null for a handle that is not a control of this process,
            // and the next line then throws.
            Control c = Control.FromHandle(hWnd);
            Rectangle r = c.RectangleToScreen(c.ClientRectangle);
            Bitmap bmp = new Bitmap(r.Width, r.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // Copies pixels from the screen, so any window overlapping the area is captured as
                // well.
                g.CopyFromScreen(r.Location, Point.Empty, r.Size);
            }
            return bmp;
        }

        public static bool GetPrimaryDisplayInfo(ref Rectangle r)
        {
            r = Screen.PrimaryScreen.Bounds;
            return true;
        }

        public static bool GetSecondaryDisplayInfo(ref Rectangle r)
        {
            // Takes the first non-primary screen in AllScreens order; with a single display it
            // returns false and leaves r unchanged.
            foreach (Screen s in Screen.AllScreens)
            {
                if (!s.Primary)
                {
                    r = s.Bounds;
                    return true;
                }
            }
            return false;
        }

        public static Color MagColor(Color c, double mag)
        {
            return Color.FromArgb(c.A, Mag(c.R, mag), Mag(c.G, mag), Mag(c.B, mag));
        }

        static int Mag(int v, double mag)
        {
            // Clamps only at 255, and alpha is kept by MagColor: 200 × 1.5 = 300 gives 255, and
            // 101 × 0.5 = 50.5 truncates to 50.
            return (int)Math.Min(255.0, v * mag);
        }
    }
}
