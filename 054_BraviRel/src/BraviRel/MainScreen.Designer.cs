using System.Drawing.Drawing2D;
using RalreTia;

namespace BraviRel
{
    partial class MainScreen
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private RoundedGroupBox groupBoxAll;
        private System.Windows.Forms.Button btnViewRewards;
        private System.Windows.Forms.Button btnAssign;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxAll = new RoundedGroupBox();
            this.btnAssign = new System.Windows.Forms.Button();
            this.btnViewRewards = new System.Windows.Forms.Button();
            this.groupBoxAll.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxAll
            // 
            this.groupBoxAll.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxAll.Controls.Add(this.btnViewRewards);
            this.groupBoxAll.Controls.Add(this.btnAssign);
            this.groupBoxAll.CornerRadius = 10F;
            this.groupBoxAll.DashPattern = new float[] {
        5F,
        5F};
            this.groupBoxAll.GradientAngle = 90F;
            this.groupBoxAll.GradientFrom = System.Drawing.Color.Gray;
            this.groupBoxAll.GradientTo = System.Drawing.Color.White;
            this.groupBoxAll.GroupBackColor = System.Drawing.Color.White;
            this.groupBoxAll.GroupBorderColor = System.Drawing.Color.Black;
            this.groupBoxAll.GroupBorderWidth = 1;
            this.groupBoxAll.GroupFillType = RalreTia.RoundedGroupBox.FillType.Solid;
            this.groupBoxAll.GroupLineStyle = DashStyle.Solid;
            this.groupBoxAll.Location = new System.Drawing.Point(2, -4);
            this.groupBoxAll.MinimumSize = new System.Drawing.Size(55, 0);
            this.groupBoxAll.Name = "groupBoxAll";
            this.groupBoxAll.Size = new System.Drawing.Size(786, 568);
            this.groupBoxAll.TabbedGroupBoxText = false;
            this.groupBoxAll.TabIndex = 0;
            this.groupBoxAll.TabStop = false;
            // 
            // btnAssign
            // 
            this.btnAssign.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAssign.Location = new System.Drawing.Point(307, 328);
            this.btnAssign.Name = "btnAssign";
            this.btnAssign.Size = new System.Drawing.Size(163, 48);
            this.btnAssign.TabIndex = 0;
            this.btnAssign.Text = "Assign";
            this.btnAssign.UseVisualStyleBackColor = true;
            // 
            // btnViewRewards
            // 
            this.btnViewRewards.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnViewRewards.Location = new System.Drawing.Point(307, 380);
            this.btnViewRewards.Name = "btnViewRewards";
            this.btnViewRewards.Size = new System.Drawing.Size(163, 48);
            this.btnViewRewards.TabIndex = 1;
            this.btnViewRewards.Text = "View Rewards";
            this.btnViewRewards.UseVisualStyleBackColor = true;
            // 
            // MainScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 566);
            this.Controls.Add(this.groupBoxAll);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainScreen";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "MainScreen";
            this.groupBoxAll.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
