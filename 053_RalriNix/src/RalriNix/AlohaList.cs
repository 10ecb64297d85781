/*
 * Shows a list of objects one page at a time in a list box, with up and down buttons that step
 * between pages. SetItems stores the full list and returns to the first page. ResetPage then
 * refills the list box with that page's slice and shows each button only when a page exists in its
 * direction. Selection changes are forwarded through SelectedItemChanged, and SelectedIndex maps
 * the on-screen row back to a position in the full list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RalriNix
{
    public class AlohaList : UserControl
    {
        /// <summary>
        /// Full item list; the list box only ever holds the slice for currentPage.
        /// </summary>
        List<object> items = new List<object>();
        int numVisible;

        int currentPage;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tlpLayout;
        private System.Windows.Forms.ListBox lstItems;
        private System.Windows.Forms.Panel pnlScrollUp;
        private RalreTia.GradientButton btnScrollUp;
        private System.Windows.Forms.Panel pnlScrollDown;
        private RalreTia.GradientButton btnScrollDown;

        public delegate void SelectedItemChangedDel(object newItem);

        public event SelectedItemChangedDel SelectedItemChanged;

        public AlohaList()
        {
            InitializeComponent();
            // Rows per page by integer division, e.g. 294 / 24 = 12; it is computed only here, so
            // resizing the control later does not change the page size.
            numVisible = lstItems.Height / lstItems.ItemHeight;
            lstItems.SelectedValueChanged += new EventHandler(lstItems_SelectedValueChanged);
        }

        void lstItems_SelectedValueChanged(object sender, EventArgs e)
        {
            if (SelectedItemChanged != null)
            {
                SelectedItemChanged(lstItems.SelectedItem);
            }
        }

        public void SetItems(IEnumerable<object> objects)
        {
            items = new List<object>();
            items.AddRange(objects);
            currentPage = 0;
            ResetPage();
        }

        private void ResetPage()
        {
            // True when items remain past this page; e.g. with 12 per page on page 0, 13 items
            // show the down button and 12 items do not.
            if (items.Count > numVisible * (currentPage + 1))
            {
                btnScrollDown.Visible = true;
            }
            else
            {
                btnScrollDown.Visible = false;
            }

            if (currentPage > 0)
            {
                btnScrollUp.Visible = true;
            }
            else
            {
                btnScrollUp.Visible = false;
            }

            lstItems.Items.Clear();
            for (int i = 0; i < numVisible; i++)
            {
                int index = numVisible * currentPage + i;
                if (index < items.Count)
                {
                    lstItems.Items.Add(items[index]);
                }
            }
        }

        public IList<object> Items
        {
            get
            {
                return items.AsReadOnly();
            }
        }

        public object SelectedItem
        {
            get
            {
                return lstItems.SelectedItem;
            }
        }

        public int SelectedIndex
        {
            get
            {
                // Adds the page offset to the list box row, e.g. row 2 on page 1 with 12 per page
                // gives 14; -1 passes through unchanged when nothing is selected.
                return lstItems.SelectedIndex < 0 ? -1 : lstItems.SelectedIndex + (numVisible * currentPage);
            }
        }

        private void btnScrollUp_Click(object sender, EventArgs e)
        {
            currentPage--;
            ResetPage();
        }

        private void btnScrollDown_Click(object sender, EventArgs e)
        {
            currentPage++;
            ResetPage();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds three rows: a 50-pixel panel holding the up button, the list box filling the
        /// middle, and a 50-pixel panel holding the down button.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlohaList));
            this.tlpLayout = new System.Windows.Forms.TableLayoutPanel();
            this.lstItems = new System.Windows.Forms.ListBox();
            this.pnlScrollUp = new System.Windows.Forms.Panel();
            this.pnlScrollDown = new System.Windows.Forms.Panel();
            this.btnScrollUp = new RalreTia.GradientButton();
            this.btnScrollDown = new RalreTia.GradientButton();
            this.tlpLayout.SuspendLayout();
            this.pnlScrollUp.SuspendLayout();
            this.pnlScrollDown.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpLayout
            // 
            this.tlpLayout.ColumnCount = 1;
            this.tlpLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpLayout.Controls.Add(this.lstItems, 0, 1);
            this.tlpLayout.Controls.Add(this.pnlScrollUp, 0, 0);
            this.tlpLayout.Controls.Add(this.pnlScrollDown, 0, 2);
            this.tlpLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpLayout.Location = new System.Drawing.Point(0, 0);
            this.tlpLayout.Name = "tlpLayout";
            this.tlpLayout.RowCount = 3;
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlpLayout.Size = new System.Drawing.Size(329, 400);
            this.tlpLayout.TabIndex = 3;
            // 
            // lstItems
            // 
            this.lstItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstItems.FormattingEnabled = true;
            this.lstItems.ItemHeight = 24;
            this.lstItems.Location = new System.Drawing.Point(3, 53);
            this.lstItems.Name = "lstItems";
            this.lstItems.Size = new System.Drawing.Size(323, 294);
            this.lstItems.TabIndex = 3;
            // 
            // pnlScrollUp
            // 
            this.pnlScrollUp.BackColor = System.Drawing.Color.Transparent;
            this.pnlScrollUp.Controls.Add(this.btnScrollUp);
            this.pnlScrollUp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlScrollUp.Location = new System.Drawing.Point(3, 3);
            this.pnlScrollUp.Name = "pnlScrollUp";
            this.pnlScrollUp.Size = new System.Drawing.Size(323, 44);
            this.pnlScrollUp.TabIndex = 4;
            // 
            // pnlScrollDown
            // 
            this.pnlScrollDown.BackColor = System.Drawing.Color.Transparent;
            this.pnlScrollDown.Controls.Add(this.btnScrollDown);
            this.pnlScrollDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlScrollDown.Location = new System.Drawing.Point(3, 353);
            this.pnlScrollDown.Name = "pnlScrollDown";
            this.pnlScrollDown.Size = new System.Drawing.Size(323, 44);
            this.pnlScrollDown.TabIndex = 5;
            // 
            // btnScrollUp
            // 
            this.btnScrollUp.ActualBackColor = System.Drawing.Color.Transparent;
            this.btnScrollUp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnScrollUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnScrollUp.BackgroundImage")));
            this.btnScrollUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnScrollUp.BorderColor = System.Drawing.Color.Transparent;
            this.btnScrollUp.BorderStyle = System.Windows.Forms.Border3DStyle.Flat;
            this.btnScrollUp.EndColor = System.Drawing.Color.Transparent;
            this.btnScrollUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnScrollUp.Image = null;
            this.btnScrollUp.Location = new System.Drawing.Point(71, 0);
            this.btnScrollUp.Name = "btnScrollUp";
            this.btnScrollUp.Size = new System.Drawing.Size(181, 44);
            this.btnScrollUp.StartColor = System.Drawing.Color.Transparent;
            this.btnScrollUp.TabIndex = 2;
            this.btnScrollUp.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnScrollUp.Click += new System.EventHandler(this.btnScrollUp_Click);
            // 
            // btnScrollDown
            // 
            this.btnScrollDown.ActualBackColor = System.Drawing.Color.Transparent;
            this.btnScrollDown.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnScrollDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnScrollDown.BackgroundImage")));
            this.btnScrollDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnScrollDown.BorderColor = System.Drawing.Color.Transparent;
            this.btnScrollDown.BorderStyle = System.Windows.Forms.Border3DStyle.Flat;
            this.btnScrollDown.EndColor = System.Drawing.Color.Transparent;
            this.btnScrollDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnScrollDown.Image = null;
            this.btnScrollDown.Location = new System.Drawing.Point(71, 0);
            this.btnScrollDown.Name = "btnScrollDown";
            this.btnScrollDown.Size = new System.Drawing.Size(181, 44);
            this.btnScrollDown.StartColor = System.Drawing.Color.Transparent;
            this.btnScrollDown.TabIndex = 3;
            this.btnScrollDown.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnScrollDown.Click += new System.EventHandler(this.btnScrollDown_Click);
            // 
            // AlohaList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpLayout);
            this.Name = "AlohaList";
            this.Size = new System.Drawing.Size(329, 400);
            this.tlpLayout.ResumeLayout(false);
            this.pnlScrollUp.ResumeLayout(false);
            this.pnlScrollDown.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
