/*
 * A user control that shows a sequence of items one page at a time in a ListBox, with a scroll
 * button above and one below. SetItems stores the sequence and returns to page 0. DispPageNum
 * works out how many rows fit, shows or hides the buttons, and binds only that page's slice to the
 * list. The buttons step PageNumber and call DispPageNum again. SelectedIndex maps the visible row
 * back to a position in the whole sequence, and SelectedItemChanged passes on the list's own
 * selection changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using TelteBex;
using System.Drawing;

namespace RalreTia
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public partial class AlohaListGeneric<T> : UserControl
    {
        public event SelectedItemChangedDel SelectedItemChanged;

        [ComVisible(false)]
        public delegate void SelectedItemChangedDel(object newItem);
        
        public AlohaListGeneric()
        {
            InitializeComponent();

            // Keeps the list's font equal to the control's font, because DispPageNum sizes pages
            // by this control's Font.Height.
            lstItems.Font = Font;
            // Until the first DispPageNum, ItemsPerPage is 0, so SelectedIndex adds nothing before
            // SetItems is called.
            PageNumber = 0;
            lstItems.SelectedValueChanged += new EventHandler(lstItems_SelectedValueChanged);
        }

        public override System.Drawing.Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                // Refresh the underlying ListBox's control after the font for the overall generic control
                // has been reset.  This prevents font problems from arising due to control margins not being
                // reset properly.
                lstItems.Font = base.Font;
            }
        }

        /// <summary>
        /// Exposes the inner ListBox itself; any DataSource set through it is replaced on the next
        /// page change.
        /// </summary>
        public ListBox List
        {
            get
            {
                return lstItems;
            }
        }

        public ListBox.IntegerCollection CustomTabOffsets
        {
            get
            {
                return lstItems.CustomTabOffsets;
            }
        }

        public bool UseTabStops
        {
            get
            {
                return lstItems.UseTabStops;
            }
            set
            {
                lstItems.UseTabStops = value;
            }
        }

        public bool UseCustomTabOffsets
        {
            get
            {
                return lstItems.UseCustomTabOffsets;
            }
            set
            {
                lstItems.UseCustomTabOffsets = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public IEnumerable<T> Items
        {
            get;
            private set;
        }

        [System.ComponentModel.Browsable(false)]
        public int ItemsPerPage
        {
            get
            {
                return m_itemsPerPage;
            }
            private set
            {
                // DispPageNum sets this from height divided by font height, so a list shorter than
                // one text line makes paging throw: a client height of 20 with a font height of 22
                // gives 0.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value", "ItemsPerPage may not be less than one.");
                m_itemsPerPage = value;
            }
        }
        private int m_itemsPerPage;

        [System.ComponentModel.Browsable(false)]
        public int PageNumber
        {
            get;
            private set;
        }

        void lstItems_SelectedValueChanged(object sender, EventArgs e)
        {
            if (SelectedItemChanged != null)
                SelectedItemChanged.Invoke(lstItems.SelectedItem);
        }

       
        /// <summary>
        /// Only stored here; it reaches the ListBox on the next SetItems or scroll.
        /// </summary>
        public string DisplayMember
        {
            get
            {
                return m_dispMember;
            }
            set
            {
                m_dispMember = value;
            }
        }
        private string m_dispMember = null;

        public string ValueMember
        {
            get
            {
                return m_valueMember;
            }
            set
            {
                m_valueMember = value;
            }
        }
        private string m_valueMember = null;

        /// <summary>
        /// Resets to the first page even when the same sequence is passed again, so any earlier
        /// page position is lost.
        /// </summary>
        public void SetItems(IEnumerable<T> objects)
        {
            this.Items = objects;
            this.PageNumber = 0;
            DispPageNum(PageNumber);
        }

        private void DispPageNum(int pageNum)
        {
            // Integer division drops a partial last row, for example 294 / 22 gives 13 rows. It is
            // recomputed on every page change, so resizing takes effect on the next display.
            this.ItemsPerPage = lstItems.ClientSize.Height / Font.Height;

            // The down button shows only when items lie past this page: with 13 per page on page
            // 0, 14 items gives 14 > 13 and shows it, while exactly 13 hides it.
            if (Utils.Count(Items) > ItemsPerPage * (pageNum + 1))
            {
                this.btnScrollDown.Enabled = true;
                this.btnScrollDown.Visible = true;
            }
            else
            {
                this.btnScrollDown.Enabled = false;
                this.btnScrollDown.Visible = false;
            }

            // Showing the up button only after page 0 keeps PageNumber from going below zero
            // through the buttons.
            if (pageNum > 0)
            {
                this.btnScrollUp.Enabled = true;
                this.btnScrollUp.Visible = true;
            }
            else
            {
                this.btnScrollUp.Enabled = false;
                this.btnScrollUp.Visible = false;
            }
            
            // Unbinds first, so the member names are changed while the list has no data; otherwise
            // a ValueMember missing from the old page's data could be rejected.
            this.lstItems.DataSource = null;
            if (this.lstItems.DisplayMember != this.DisplayMember)
            {
                this.lstItems.DisplayMember = this.DisplayMember;
            }
            if (this.lstItems.ValueMember != this.ValueMember)
            {
                this.lstItems.ValueMember = this.ValueMember;
            }
            // Binds just the slice for this page, starting at ItemsPerPage * pageNum and taking
            // ItemsPerPage items, for example items 26 to 38 on page 2 with 13 per page; null
            // Items leaves the list empty.
            this.lstItems.DataSource = Items != null ? 
                Utils.ToList(Utils.Range(this.Items, ItemsPerPage*pageNum, ItemsPerPage)) : null;
        }

        public object SelectedItem
        {
            get
            {
                return this.lstItems.SelectedItem;
            }
        }

        public int SelectedIndex
        {
            get
            {
                // Maps the row on the visible page to a position in the whole item set, for
                // example row 3 on page 2 with 12 per page gives 27. No selection gives -1.
                return this.lstItems.SelectedIndex < 0 ? -1 : this.lstItems.SelectedIndex + ItemsPerPage*PageNumber;
            }
        }

        private void btnScrollUp_Click(object sender, EventArgs e)
        {
            // Pre-decrement, so DispPageNum gets the new page number, which is already stored in
            // PageNumber when SelectedIndex reads it.
            this.DispPageNum(--PageNumber);
        }

        private void btnScrollDown_Click(object sender, EventArgs e)
        {
            // Pre-increment, as above; the button is hidden once no item lies beyond the current
            // page.
            this.DispPageNum(++PageNumber);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container before the base call disposes the
            // control and its child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
