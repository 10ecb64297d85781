namespace RalreTia.Controls.MultiTypeInput
{
    partial class InputItem
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Label = new System.Windows.Forms.Label();
            this.IsSetPictureBox = new System.Windows.Forms.PictureBox();
            this.SetValueBtn = new FancyButton.AlohaFancyButton();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.IsSetPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // Label
            // 
            this.Label.AutoSize = true;
            this.Label.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label.Location = new System.Drawing.Point(4, 15);
            this.Label.Name = "Label";
            this.Label.Size = new System.Drawing.Size(0, 29);
            this.Label.TabIndex = 1;
            // 
            // IsSetPictureBox
            // 
            this.IsSetPictureBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.IsSetPictureBox.Location = new System.Drawing.Point(626, 0);
            this.IsSetPictureBox.Name = "IsSetPictureBox";
            this.IsSetPictureBox.Size = new System.Drawing.Size(100, 71);
            this.IsSetPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.IsSetPictureBox.TabIndex = 2;
            this.IsSetPictureBox.TabStop = false;
            // 
            // SetValueBtn
            // 
            this.SetValueBtn.ActualBackColor = System.Drawing.Color.Transparent;
            this.SetValueBtn.BackColor = System.Drawing.SystemColors.ControlLight;
            this.SetValueBtn.BorderColor = System.Drawing.Color.Empty;
            this.SetValueBtn.ButtonImage = null;
            this.SetValueBtn.CornerRadius = 10;
            this.SetValueBtn.DarkColorFactor = 0.25D;
            this.SetValueBtn.Dock = System.Windows.Forms.DockStyle.Right;
            this.SetValueBtn.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.SetValueBtn.DrawWhenDisabled = true;
            this.SetValueBtn.EndColor = System.Drawing.Color.Empty;
            this.SetValueBtn.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SetValueBtn.IndicateSelectedButton = false;
            this.SetValueBtn.LightColorFactor = 0.75D;
            this.SetValueBtn.Location = new System.Drawing.Point(246, 0);
            this.SetValueBtn.Name = "SetValueBtn";
            this.SetValueBtn.NumberOfSteps = 1;
            this.SetValueBtn.RoundedEdgePercent = 20D;
            this.SetValueBtn.Size = new System.Drawing.Size(380, 71);
            this.SetValueBtn.StartColor = System.Drawing.Color.Empty;
            this.SetValueBtn.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
            this.SetValueBtn.TabIndex = 0;
            this.SetValueBtn.Text = "SetValue";
            this.SetValueBtn.TextColorDisabled = System.Drawing.Color.Gray;
            this.SetValueBtn.TextTop = null;
            this.SetValueBtn.UseVisualStyleBackColor = true;
            this.SetValueBtn.Click += new System.EventHandler(this.Btn_Click);
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(RalreTia.Controls.MultiTypeInput.InputItemData);
            // 
            // InputItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Label);
            this.Controls.Add(this.SetValueBtn);
            this.Controls.Add(this.IsSetPictureBox);
            this.Name = "InputItem";
            this.Size = new System.Drawing.Size(726, 71);
            ((System.ComponentModel.ISupportInitialize)(this.IsSetPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private FancyButton.AlohaFancyButton SetValueBtn;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.Label Label;
        private System.Windows.Forms.PictureBox IsSetPictureBox;
    }
}
