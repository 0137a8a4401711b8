/*
 * Fills the about box's caption and labels from attributes of the executing assembly each time the
 * form is constructed. The static properties read the assembly's metadata on every access and fall
 * back when an attribute is missing or empty.
 */
using System.Reflection;
using System.Windows.Forms;

namespace DXPresentation
{
    /// <summary>
    /// About box: name, version and copyright of the program, from its assembly.
    /// </summary>
    public partial class AboutBox1 : Form
    {
        public AboutBox1()
        {
            InitializeComponent();
            // These assignments must follow InitializeComponent, because the labels exist only
            // after it has run.
            this.Text = "About " + AssemblyTitle;
            this.labelProductName.Text = AssemblyTitle;
            this.labelVersion.Text = "Version " + AssemblyVersion;
            this.labelCopyright.Text = AssemblyCopyright;
        }

        /// <summary>
        /// Tries the title attribute, then the product attribute, then the assembly's simple name,
        /// skipping an attribute whose text is empty; for example, an empty title and a product of
        /// "X" give "X".
        /// </summary>
        private static string AssemblyTitle
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (attributes.Length > 0 && ((AssemblyTitleAttribute)attributes[0]).Title != "")
                {
                    return ((AssemblyTitleAttribute)attributes[0]).Title;
                }
                attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length > 0 && ((AssemblyProductAttribute)attributes[0]).Product != "")
                {
                    return ((AssemblyProductAttribute)attributes[0]).Product;
                }
                return Assembly.GetExecutingAssembly().GetName().Name;
            }
        }

        /// <summary>
        /// Comes from the assembly name's version, not from the file version or informational
        /// version attributes.
        /// </summary>
        private static string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        private static string AssemblyCopyright
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }
    }
}
