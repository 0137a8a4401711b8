/*
 * Keeps every slide passed to AddData in a private row list, and shows in the list view only the
 * rows whose text or label contains the query, ignoring case. Changing the query rebuilds the view
 * from that list. Each item's Tag holds the zero-based page; choosing a row with Enter or a
 * double-click passes that page to pageCallBack subscribers. SetPage stores the current page and
 * selects its row, and that page is selected again when the query is cleared. Without a Clear
 * before the slides of a reloaded script are added, the rows accumulate.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DXPresentation
{
    /// <summary>
    /// Slide navigator: a list of the slides, filtered by a query, to jump to one of them.
    /// </summary>
    public partial class JumpWin : Form
    {
        public delegate void PageCallback(int page);

        public event PageCallback pageCallBack;

        /// <summary>
        /// Keeps the item even while it is filtered out of the view, so a query change can re-add
        /// it; the label is used for matching but is not shown.
        /// </summary>
        private class Row
        {
            public ListViewItem item;
            public string label;
        }

        private List<Row> rows = new List<Row>();
        private int currentPage = -1;

        public JumpWin()
        {
            InitializeComponent();
        }

        public void AddData(CSlideElement se, int pageNumber)
        {
            // Line breaks become spaces so the text fits one row and a query can match across a
            // break; for example, "a\r\nb" becomes "a b", which the query "a b" matches.
            string text = se.text.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
            Row row = new Row();
            row.item = new ListViewItem(pageNumber.ToString());
            row.item.SubItems.Add(text);
            // Page number 1 is stored as Tag 0; SetPage and pageCallBack both work with this
            // zero-based value.
            row.item.Tag = pageNumber - 1;
            row.label = se.label;
            rows.Add(row);
            // A new row follows the current query, so a row added while a filter is active appears
            // only if it matches.
            if (IsMatch(row))
            {
                this.listView1.Items.Add(row.item);
            }
        }

        public void SetPage(int page)
        {
            currentPage = page;
            this.listView1.SelectedItems.Clear();
            foreach (ListViewItem item in this.listView1.Items)
            {
                // Only visible (filtered) items are searched: if the page is filtered out, nothing
                // is selected, but currentPage is still stored, and the first item with that tag
                // wins.
                if ((int)item.Tag == page)
                {
                    item.Selected = true;
                    item.Focused = true;
                    item.EnsureVisible();
                    break;
                }
            }
        }

        public void Clear()
        {
            rows.Clear();
            this.listView1.Items.Clear();
        }

        public void DoFocusToQuery()
        {
            this.queryTextBox.Focus();
        }

        private bool IsMatch(Row row)
        {
            string query = this.queryTextBox.Text;
            if (query == "")
            {
                return true;
            }
            // Matches the flattened text shown in column 1, not the raw slide text; an empty query
            // matches every row.
            return row.item.SubItems[1].Text.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0
                || row.label.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private void ChooseRow(ListViewItem item)
        {
            if (pageCallBack != null)
            {
                // With no subscriber, choosing a row does nothing.
                pageCallBack((int)item.Tag);
            }
        }

        private void queryTextBox_TextChanged(object sender, EventArgs e)
        {
            this.listView1.BeginUpdate();
            this.listView1.Items.Clear();
            foreach (Row row in rows)
            {
                if (IsMatch(row))
                {
                    this.listView1.Items.Add(row.item);
                }
            }
            this.listView1.EndUpdate();
            // When the query is cleared, the current page is selected again; otherwise the first
            // hit is selected so that Enter picks it.
            if (this.queryTextBox.Text == "")
            {
                SetPage(currentPage);
            }
            else if (this.listView1.Items.Count > 0)
            {
                this.listView1.Items[0].Selected = true;
                this.listView1.Items[0].EnsureVisible();
            }
        }

        private void queryTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Suppressing the key press keeps Enter from also reaching the text box.
                e.SuppressKeyPress = true;
                if (this.listView1.SelectedItems.Count > 0)
                {
                    ChooseRow(this.listView1.SelectedItems[0]);
                }
                else if (this.listView1.Items.Count > 0)
                {
                    // With no selection, the first visible row is chosen, so typing a query and
                    // pressing Enter jumps to its first match.
                    ChooseRow(this.listView1.Items[0]);
                }
            }
        }

        private void listView1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && this.listView1.SelectedItems.Count > 0)
            {
                e.SuppressKeyPress = true;
                ChooseRow(this.listView1.SelectedItems[0]);
            }
        }

        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            if (this.listView1.SelectedItems.Count > 0)
            {
                ChooseRow(this.listView1.SelectedItems[0]);
            }
        }
    }
}
