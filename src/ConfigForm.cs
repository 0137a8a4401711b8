using System;
using System.Windows.Forms;

namespace DXPresentation
{
    /// <summary>
    /// Settings dialog (File > Config).
    /// </summary>
    public partial class ConfigForm : Form
    {
        public ConfigForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True on Windows NT 6.x (Vista) and later.
        /// </summary>
        public static bool IsVista()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT
                && Environment.OSVersion.Version.Major >= 6;
        }
    }
}
