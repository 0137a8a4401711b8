/*
 * Lists script errors in a list view, one row per Add call in the order added, with file, line,
 * message and contents as columns; GetErrorCounts returns the row count.
 */
using System.Windows.Forms;

namespace DXPresentation
{
    /// <summary>
    /// Parse-error window: one row per error of the script.
    /// </summary>
    public partial class ErrorWin : Form
    {
        public ErrorWin()
        {
            InitializeComponent();
        }

        public void Add(string fileName, int lineNumber, string message, string contents)
        {
            ListViewItem item = new ListViewItem(fileName);
            item.SubItems.Add(lineNumber.ToString());
            item.SubItems.Add(message);
            item.SubItems.Add(contents);
            this.listView1.Items.Add(item);
        }

        public void Clear()
        {
            this.listView1.Items.Clear();
        }

        public int GetErrorCounts()
        {
            return this.listView1.Items.Count;
        }
    }
}
