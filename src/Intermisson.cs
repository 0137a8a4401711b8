using System;
using System.Windows.Forms;

namespace DXPresentation
{
    /// <summary>
    /// Count-down dialog (File > Intermission): caption and end time.
    /// </summary>
    public partial class Intermisson : Form
    {
        public DateTime endDateTime;

        public Intermisson()
        {
            InitializeComponent();
        }

        private void Intermisson_Load(object sender, EventArgs e)
        {
            // a count-down that is still running: start from its remaining minutes
            double remain = Math.Ceiling((endDateTime - DateTime.Now).TotalMinutes);
            if (remain >= (double)minutesNumericUpDown.Minimum && remain <= (double)minutesNumericUpDown.Maximum)
            {
                minutesNumericUpDown.Value = (decimal)remain;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            endDateTime = DateTime.Now.AddMinutes((double)minutesNumericUpDown.Value);
        }
    }
}
