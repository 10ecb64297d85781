/*
 * Shows a list of objects in a list box one page at a time, with up and down buttons to move
 * between pages. SetItems copies the input into _items and returns to the first page. DisplayItems
 * then refills the list box from the current page and shows each scroll button only when there is
 * a page in that direction. The page size is fixed once in the constructor. SelectedIndex maps the
 * visible selection back to a position in the full list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RalreTia
{
    public partial class AlohaList : UserControl
    {
        public delegate void SelectedItemChangedDel(object newItem);
        public event SelectedItemChangedDel SelectedItemChanged;
        List<object> _items;
        int _pageSize;
        int _currentPage;

        public AlohaList()
        {
            _items = new List<object>();
            InitializeComponent();
            // This must run after InitializeComponent, which creates lstItems. Integer division
            // drops any partial row, so a height of 294 with an item height of 24 gives 12 rows
            // per page.
            _pageSize = lstItems.Height / lstItems.ItemHeight;
            lstItems.SelectedValueChanged += new EventHandler(lstTeams_SelectedValueChanged);
        }

        private void lstTeams_SelectedValueChanged(object sender, EventArgs e)
        {
            if (SelectedItemChanged != null)
                SelectedItemChanged(lstItems.SelectedItem);
        }

        public void SetItems(IEnumerable<object> objects)
        {
            _items = new List<object>();
            _items.AddRange(objects);
            _currentPage = 0;
            DisplayItems();
        }

        private void DisplayItems()
        {
            // The down button appears only if items remain past the current page. With 12 per page
            // on page 0, 13 items shows it and 12 items hides it.
            if (_items.Count > _pageSize * (_currentPage + 1))
                btnScrollDown.Visible = true;
            else
                btnScrollDown.Visible = false;
            if (_currentPage > 0)
                btnScrollUp.Visible = true;
            else
                btnScrollUp.Visible = false;
            lstItems.Items.Clear();
            // The last page may be short, so any index past the end of _items is skipped.
            for (int i = 0; i < _pageSize; i++)
            {
                int j = _pageSize * _currentPage + i;
                if (j < _items.Count)
                    lstItems.Items.Add(_items[j]);
            }
        }

        public IList<object> Items
        {
            get { return _items.AsReadOnly(); }
        }

        public object SelectedItem
        {
            get { return lstItems.SelectedItem; }
        }

        public int SelectedIndex
        {
            get
            {
                if (lstItems.SelectedIndex < 0)
                    return -1;
                // Adds the offset of the current page, so with 12 per page, row 2 on page 1 maps
                // to 14.
                return lstItems.SelectedIndex + _pageSize * _currentPage;
            }
        }

        private void btnScrollUp_Click(object sender, EventArgs e)
        {
            _currentPage--;
            DisplayItems();
        }

        private void btnScrollDown_Click(object sender, EventArgs e)
        {
            _currentPage++;
            DisplayItems();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
