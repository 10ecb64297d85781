/*
 * Shows a lookup result table as a single-select list and turns the row the user picks into a
 * MemberInfo that the caller reads from the public field after the dialog closes. The constructor
 * builds the controls, then Initialize styles the form from the dialog options, fills headers and
 * rows from the lookup's DataTable, and decides whether page-down is offered. The scroll buttons
 * drive the list through user32 SendMessage, and header clicks swap in a ColumnSortComparer. OK
 * copies the focused row's cells into memberInfo by header-name matching before DialogOK; Cancel
 * only logs and calls DialogCancel.
 */
#region Using directives

using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using RalreTia;
using DaltaDex;
using TelteBex;

#endregion

#region File Heading

// Solution: BraviRel
// Project:  BraviRel
// Filename: MemberLookupSelection.cs

#endregion

namespace BraviRel
{
    public partial class MemberLookupSelection : AtgFormBase
    {
        #region Members

        /// <summary>
        /// Starts at -1 so the first header click always counts as a new column and sorts
        /// ascending.
        /// </summary>
        int LastSortColumn = -1;

        /// <summary>
        /// Set once in Initialize from the list's visible height and not read elsewhere in this
        /// class.
        /// </summary>
        int ItemsOnPage = 0;

        public MemberInfo memberInfo;

        #endregion


        #region Constructors


        /// <summary>
        /// InitializeComponent must run before Initialize, which reads and fills the designer-built
        /// controls.
        /// </summary>
        public MemberLookupSelection(string defaultValue, AtgDialogOptions opts, ILogWriter log, LookupCompleteArgs lookupCompleteArgs) : base(log, "MemberLookupSelection")
        {
            memberInfo = new MemberInfo();
            InitializeComponent();
            Initialize(defaultValue, opts, lookupCompleteArgs);
        }


        #endregion


        #region Methodss

        private void Initialize(string defaultValue, AtgDialogOptions opts, LookupCompleteArgs lookupCompleteArgs)
        {
            // Any failure while applying the logo, text colors or background is swallowed, so the
            // dialog still opens with its designer look.
            try
            {
                pbLogo.Image = opts.GetLogo();
                opts.SetTextColorOnControl(this.Controls);
                this.BackColor = opts.Background;
            }
            catch (Exception ex)
            {
            }

            labelPromptMessage.Text = defaultValue;

            // Passing CurrentRows leaves out deleted rows, so only live rows are listed.
            DataRow[] rows = lookupCompleteArgs.dataTable.Select(null, null, DataViewRowState.CurrentRows);
            if (rows.Length < 1)
               LogWriter.Write("No Current Rows Found");
            else
            {
                listViewWithoutScrollBar1.BeginUpdate();

                foreach (DataColumn dc in lookupCompleteArgs.dataTable.Columns)
                {
                    // MEMBER_ID is matched case-insensitively and gets no header, so the header
                    // count is the table's column count minus each MEMBER_ID column.
                    if (dc.ToString().ToUpper() != "MEMBER_ID")
                    {
                        listViewWithoutScrollBar1.Columns.Add(
                            dc.ColumnName,
                            160,
                            HorizontalAlignment.Left
                        );
                    }
                }

             
                foreach (DataRow dr in rows)
                {
                    ListViewItem lvi = new ListViewItem();
                    for (int columnIndex = 0; columnIndex < lookupCompleteArgs.dataTable.Columns.Count; columnIndex++)
                    {
                        // Column 0 always becomes the item text and tag, and btnOK_Click reads
                        // that text as the card number, whatever that column is named.
                        if (columnIndex == 0) 
                        {
                            lvi.Text = dr[columnIndex].ToString();
                            lvi.Tag = dr[columnIndex].ToString();
                        }
                        else
                        {
                            // MEMBER_ID is skipped by name here as in the header loop. As column 0
                            // it is the item text, under the header of column 1 (the card number
                            // it repeats), so column 1 is skipped then. Headers and sub-items
                            // line up wherever MEMBER_ID sits, or without it.
                            DataColumnCollection columns = lookupCompleteArgs.dataTable.Columns;
                            if (columns[columnIndex].ToString().ToUpper() == "MEMBER_ID"
                                || (columnIndex == 1 && columns[0].ToString().ToUpper() == "MEMBER_ID")) continue;
                            lvi.SubItems.Add(dr[columnIndex].ToString());
                   
                        }
                    }
                    
                    listViewWithoutScrollBar1.Items.Add(lvi);
                }

                listViewWithoutScrollBar1.EndUpdate();
            }

            int rowsInList = listViewWithoutScrollBar1.Items.Count;
            if (rowsInList < 1)
                return;
            int rowHeight = listViewWithoutScrollBar1.Items[0].Bounds.Height;
            // Example: a row height of 20 and a client height of 320 give 320 / 20 - 1 = 15 rows
            // per page.
            int displayableRows = listViewWithoutScrollBar1.ClientRectangle.Height / rowHeight - 1;
            ItemsOnPage = displayableRows;

            // With 15 rows per page, 14 rows hide page-down while 15 or more show it; an empty
            // list returns early and keeps the designer's visibility.
            if (rowsInList < displayableRows)
            {
               btnScrollPageDown.Visible = false;
            }
            else
            {
               btnScrollPageDown.Visible = true;
            }
        }

        #region OK Runtime Events

        private void btnOK_Click(object sender, EventArgs e)
        {

            // The focused item is used rather than the selected one, so the item last given focus
            // counts even when its selection is cleared.
            ListViewItem foundListItem = listViewWithoutScrollBar1.FocusedItem;
            if (foundListItem == null)
            {
                MessageBox.Show("You must select an item");
                return;
            }

            memberInfo.CardNumber = foundListItem.Text;
            // Headers and SubItems share index i, with SubItems[0] being the item text. Example:
            // headers "Card Number", "First Name" set AccountNumber from the item text and
            // FirstName from the next cell. One header can feed several fields, and a later match
            // overwrites an earlier one.
            for (int i=0;i< listViewWithoutScrollBar1.Columns.Count;i++)
            {
                if(listViewWithoutScrollBar1.Columns[i].Text.ToUpper().Contains("FIRST"))
                {
                    memberInfo.FirstName = foundListItem.SubItems[i].Text;
                }
                if (listViewWithoutScrollBar1.Columns[i].Text.ToUpper().Contains("LAST"))
                {
                    memberInfo.LastName = foundListItem.SubItems[i].Text;
                }
                if (listViewWithoutScrollBar1.Columns[i].Text.ToUpper().Contains("EMAIL"))
                {
                    memberInfo.eMailAddress = foundListItem.SubItems[i].Text;
                }
                if (listViewWithoutScrollBar1.Columns[i].Text.ToUpper().Contains("CARD"))
                {
                    memberInfo.AccountNumber = foundListItem.SubItems[i].Text;
                }
            }

            DialogOK(true);

        }

        #endregion


        #region CANCEL Runtime Events

        /// <summary>
        /// Logs the cancel and closes through the base dialog without touching memberInfo.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            LogWriter.Write("EntryScreen Cancel - Cancel Button is clicked.");
            DialogCancel();
        }

        #endregion


        private void btnCancel_Click_1(object sender, EventArgs e)
        {
            DialogCancel();
        }

        #region Public Methods

        public string Value1
        {
            get;
            private set;
        }

        public string Value2
        {
            get;
            private set;
        }

        #endregion

        private void MemberLookupSelection_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void SetVisibleKeypadCancelBtn(string DialogText, string DialogCaption, bool show)
        {

        }

        #region Callbacks

        private void DialogCallback(object state)
        {

        }

        #endregion

        private void btnShowKeyboard_Click(object sender, EventArgs e)
        {

        }       

        private void btnScrollLineUp_Click(object sender, EventArgs e)
        {            
            // 0x115 is the Win32 WM_VSCROLL message; its wParam picks the step: 0 line up, 1 line
            // down, 2 page up, 3 page down. Update repaints the list at once.
            SendMessage(listViewWithoutScrollBar1.Handle, 0x115, (IntPtr)0, IntPtr.Zero);
            listViewWithoutScrollBar1.Update();
        }

        private void btnScrollLineDown_Click(object sender, EventArgs e)
        {
           SendMessage(listViewWithoutScrollBar1.Handle, 0x115, (IntPtr)1, IntPtr.Zero);
           listViewWithoutScrollBar1.Update();
        }

        private void btnScrollRight_Click(object sender, EventArgs e)
        {
            // 0x114 is WM_HSCROLL; wParam 3 scrolls a page right and 2 a page left, so these
            // buttons move by the visible width rather than by one column.
            SendMessage(listViewWithoutScrollBar1.Handle, 0x114, (IntPtr)3, IntPtr.Zero);
            listViewWithoutScrollBar1.Update();
        }

        private void btnScrollLeft_Click(object sender, EventArgs e)
        {
            SendMessage(listViewWithoutScrollBar1.Handle, 0x114, (IntPtr)2, IntPtr.Zero);
            listViewWithoutScrollBar1.Update();
        }

        private void btnScrollPageUp_Click(object sender, EventArgs e)
        {
            SendMessage(listViewWithoutScrollBar1.Handle, 0x115, (IntPtr)2, IntPtr.Zero);
            listViewWithoutScrollBar1.Update();
        }

        private void btnScrollPageDown_Click(object sender, EventArgs e)
        {
            SendMessage(listViewWithoutScrollBar1.Handle, 0x115, (IntPtr)3, IntPtr.Zero);
            listViewWithoutScrollBar1.Update();
        }

        private void listViewWithoutScrollBar1_ColumnClick(object sender, ColumnClickEventArgs e)
        {
           // Clicking the sorted column again flips the order; any other column restarts at
           // ascending.
           if (e.Column != LastSortColumn)
            {
                // Set the sort column to the new column.
                LastSortColumn = e.Column;
                // Set the sort order to ascending by default.
                listViewWithoutScrollBar1.Sorting = SortOrder.Ascending;
            }
            else
            {
                if (listViewWithoutScrollBar1.Sorting == SortOrder.Ascending)
                    listViewWithoutScrollBar1.Sorting = SortOrder.Descending;
                else
                    listViewWithoutScrollBar1.Sorting = SortOrder.Ascending;
            }

            // Call the sort method to manually sort.

            listViewWithoutScrollBar1.Sort();
            // Set the ListViewItemSorter property to a new ColumnSortComparer
            // object.
            this.listViewWithoutScrollBar1.ListViewItemSorter = new ColumnSortComparer(e.Column, listViewWithoutScrollBar1.Sorting);

        }

        #endregion


        /// <summary>
        /// The designer adds this as a second Click handler on every button, after the button's own
        /// handler, so each press also reaches the base class handler.
        /// </summary>
        protected override void OnResetLogoutTimerBtnClick(object sender, EventArgs e)
        {

            base.OnResetLogoutTimerBtnClick(sender, e);

        }


        #region Methodss

        private void listViewWithoutScrollBar1_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {

        }

        #endregion


        #region Inner Classes

        /// <summary>
        /// This method overrides the Dispose method 
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The designer leaves components null, so only the base dispose does work unless a
            // container is assigned.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A helper class
        /// </summary>
        class ColumnSortComparer : System.Collections.IComparer
        {
            /// <summary>
            /// Index into each item's SubItems, where 0 is the item text, matching the ColumnClick
            /// index.
            /// </summary>
            private int col;
            private SortOrder order;
            public ColumnSortComparer()
            {
                col = 0;
                order = SortOrder.Ascending;
            }
            public ColumnSortComparer(int column, SortOrder order)
            {
                col = column;
                this.order = order;
            }

            /// <summary>
            /// Both cells are first parsed as dates; if either parse fails, the exception falls
            /// through to a culture-aware string compare. Example: "2/1/2020" vs "10/1/2020"
            /// compares as dates, while "Smith" vs "Jones" compares as text. Descending negates the
            /// result, so equal cells stay 0.
            /// </summary>
            public int Compare(object x, object y)
            {
                int returnVal;
                try
                {
                    DateTime FirstDate = DateTime.Parse(((ListViewItem)x).SubItems[col].Text);
                    DateTime SecondDate = DateTime.Parse(((ListViewItem)y).SubItems[col].Text);
                    returnVal = DateTime.Compare(FirstDate, SecondDate);
                }
                catch
                {
                    returnVal = String.Compare(((ListViewItem)x).SubItems[col].Text, ((ListViewItem)y).SubItems[col].Text);
                }
                if (order == SortOrder.Descending)
                    returnVal *= -1;
                return returnVal;
            }

        }

        #endregion


        #region External Imports

        /// <summary>
        /// Posts the scroll messages straight to the list's window handle, since the list offers no
        /// scroll bar to click.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, Int32 wMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Declared for hiding or showing a window's scroll bar; this class makes no call to it.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool ShowScrollBar(IntPtr hWnd, Int32 wBar, bool bShow);

        #endregion
    }
}
