/*
 * Shows one string in a label styled from a slide, using its font name and boldness at a fixed 16
 * points, its text colour and its bgcolor2; WriteEnd changes only the text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DXPresentation
{
    /// <summary>
    /// "Next slide" preview window: the next slide's text in its colours and font.
    /// </summary>
    public partial class NextWindow : Form
    {
        private Font textFont;

        public NextWindow()
        {
            InitializeComponent();
        }

        public void Write(CSlideElement se, string text)
        {
            // The old font is disposed only after the label holds the new one.
            Font oldFont = textFont;
            textFont = new Font(se.fontName, 16.0f, se.fontBold ? FontStyle.Bold : FontStyle.Regular);
            this.textLabel.Font = textFont;
            if (oldFont != null)
            {
                oldFont.Dispose();
            }
            this.textLabel.ForeColor = se.color;
            this.textLabel.BackColor = se.bgcolor2;
            this.textLabel.Text = text;
        }

        public void WriteEnd()
        {
            this.textLabel.Text = "END";
        }
    }
}
