namespace RalreTia
{
    using TelteBex;

    partial class AlohaListGeneric<T>
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new LocalizedResourceManager(typeof(AlohaListGeneric<T>), "AlohaListGeneric");
            this.tlpLayout = new System.Windows.Forms.TableLayoutPanel();
            this.lstItems = new System.Windows.Forms.ListBox();
            this.pnlScrollUp = new System.Windows.Forms.Panel();
            this.btnScrollUp = new GradientButton();
            this.pnlScrollDown = new System.Windows.Forms.Panel();
            this.btnScrollDown = new GradientButton();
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
            // AlohaListGeneric
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpLayout);
            this.Name = "AlohaListGeneric";
            this.Size = new System.Drawing.Size(329, 400);
            this.tlpLayout.ResumeLayout(false);
            this.pnlScrollUp.ResumeLayout(false);
            this.pnlScrollDown.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tlpLayout;
        private System.Windows.Forms.ListBox lstItems;
        private System.Windows.Forms.Panel pnlScrollUp;
        private GradientButton btnScrollUp;
        private System.Windows.Forms.Panel pnlScrollDown;
        private GradientButton btnScrollDown;

        internal class LocalizedResourceManager : System.ComponentModel.ComponentResourceManager
        {
            public LocalizedResourceManager(System.Type type, string baseName)
                : base(type)
            {
                BaseNameField = baseName;
            }
        }
    }
}
