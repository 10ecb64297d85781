namespace MireVik.Forms
{
    partial class AdjustPaymentScreen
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

        private void SetupKeypadButton(FancyButton.AlohaFancyButton button, string name, string text, int x, int y, int tabIndex)
        {
            button.ActualBackColor = System.Drawing.Color.Empty;
            button.Anchor = System.Windows.Forms.AnchorStyles.None;
            button.BackColor = System.Drawing.Color.LightGray;
            button.BorderColor = System.Drawing.Color.Empty;
            button.ButtonImage = null;
            button.CornerRadius = 10;
            button.DarkColorFactor = 0.25;
            button.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            button.DrawWhenDisabled = true;
            button.EndColor = System.Drawing.Color.Empty;
            button.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            button.IndicateSelectedButton = false;
            button.LightColorFactor = 0.75;
            button.Location = new System.Drawing.Point(x, y);
            button.Name = name;
            button.NumberOfSteps = 1;
            button.RoundedEdgePercent = 20D;
            button.Size = new System.Drawing.Size(89, 76);
            button.StartColor = System.Drawing.Color.Empty;
            button.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            button.TabIndex = tabIndex;
            button.Text = text;
            button.TextColorDisabled = System.Drawing.Color.Gray;
            button.TextTop = null;
            button.UseVisualStyleBackColor = false;
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.tipErrorLbl = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.OKBtn = new FancyButton.AlohaFancyButton();
            this.alohaFancyButton11 = new FancyButton.AlohaFancyButton();
            this.clearBtn = new FancyButton.AlohaFancyButton();
            this.alohaFancyButton9 = new FancyButton.AlohaFancyButton();
            this.alohaFancyButton8 = new FancyButton.AlohaFancyButton();
            this.alohaFancyButton7 = new FancyButton.AlohaFancyButton();
            this.alohaFancyButton6 = new FancyButton.AlohaFancyButton();
            this.alohaFancyButton5 = new FancyButton.AlohaFancyButton();
            this.alohaFancyButton4 = new FancyButton.AlohaFancyButton();
            this.alohaFancyButton3 = new FancyButton.AlohaFancyButton();
            this.alohaFancyButton2 = new FancyButton.AlohaFancyButton();
            this.alohaFancyButton1 = new FancyButton.AlohaFancyButton();
            this.tipAmountInputLbl = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cancelBtn = new FancyButton.AlohaFancyButton();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(43, 107, 166);
            this.panel1.Controls.Add(this.tipErrorLbl);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.OKBtn);
            this.panel1.Controls.Add(this.alohaFancyButton11);
            this.panel1.Controls.Add(this.clearBtn);
            this.panel1.Controls.Add(this.alohaFancyButton9);
            this.panel1.Controls.Add(this.alohaFancyButton8);
            this.panel1.Controls.Add(this.alohaFancyButton7);
            this.panel1.Controls.Add(this.alohaFancyButton6);
            this.panel1.Controls.Add(this.alohaFancyButton5);
            this.panel1.Controls.Add(this.alohaFancyButton4);
            this.panel1.Controls.Add(this.alohaFancyButton3);
            this.panel1.Controls.Add(this.alohaFancyButton2);
            this.panel1.Controls.Add(this.alohaFancyButton1);
            this.panel1.Controls.Add(this.tipAmountInputLbl);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.cancelBtn);
            this.panel1.Location = new System.Drawing.Point(41, 54);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(943, 660);
            this.panel1.TabIndex = 0;
            // 
            // tipErrorLbl
            // 
            this.tipErrorLbl.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.tipErrorLbl.AutoSize = true;
            this.tipErrorLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F);
            this.tipErrorLbl.ForeColor = System.Drawing.Color.Red;
            this.tipErrorLbl.Location = new System.Drawing.Point(332, 142);
            this.tipErrorLbl.Name = "tipErrorLbl";
            this.tipErrorLbl.Size = new System.Drawing.Size(279, 24);
            this.tipErrorLbl.TabIndex = 19;
            this.tipErrorLbl.Text = "Error: Tip May Not Exceed {0:C}";
            this.tipErrorLbl.Visible = false;
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.label5.Location = new System.Drawing.Point(418, 26);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(107, 33);
            this.label5.TabIndex = 18;
            this.label5.Text = "PayPal";
            // 
            // OKBtn
            // 
            SetupKeypadButton(this.OKBtn, "OKBtn", "OK", 522, 409, 17);
            this.OKBtn.ForeColor = System.Drawing.Color.ForestGreen;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // alohaFancyButton11
            // 
            SetupKeypadButton(this.alohaFancyButton11, "alohaFancyButton11", "0", 426, 409, 16);
            this.alohaFancyButton11.Click += new System.EventHandler(this.alohaFancyButton1_Click);
            // 
            // clearBtn
            // 
            SetupKeypadButton(this.clearBtn, "clearBtn", "Clear", 330, 409, 15);
            this.clearBtn.ForeColor = System.Drawing.Color.DarkRed;
            this.clearBtn.Click += new System.EventHandler(this.clearBtn_Click);
            // 
            // alohaFancyButton9
            // 
            SetupKeypadButton(this.alohaFancyButton9, "alohaFancyButton9", "9", 522, 331, 14);
            this.alohaFancyButton9.Click += new System.EventHandler(this.alohaFancyButton1_Click);
            // 
            // alohaFancyButton8
            // 
            SetupKeypadButton(this.alohaFancyButton8, "alohaFancyButton8", "8", 426, 331, 13);
            this.alohaFancyButton8.Click += new System.EventHandler(this.alohaFancyButton1_Click);
            // 
            // alohaFancyButton7
            // 
            SetupKeypadButton(this.alohaFancyButton7, "alohaFancyButton7", "7", 330, 331, 12);
            this.alohaFancyButton7.Click += new System.EventHandler(this.alohaFancyButton1_Click);
            // 
            // alohaFancyButton6
            // 
            SetupKeypadButton(this.alohaFancyButton6, "alohaFancyButton6", "6", 522, 253, 11);
            this.alohaFancyButton6.Click += new System.EventHandler(this.alohaFancyButton1_Click);
            // 
            // alohaFancyButton5
            // 
            SetupKeypadButton(this.alohaFancyButton5, "alohaFancyButton5", "4", 330, 253, 10);
            this.alohaFancyButton5.Click += new System.EventHandler(this.alohaFancyButton1_Click);
            // 
            // alohaFancyButton4
            // 
            SetupKeypadButton(this.alohaFancyButton4, "alohaFancyButton4", "5", 426, 253, 9);
            this.alohaFancyButton4.Click += new System.EventHandler(this.alohaFancyButton1_Click);
            // 
            // alohaFancyButton3
            // 
            SetupKeypadButton(this.alohaFancyButton3, "alohaFancyButton3", "3", 522, 175, 8);
            this.alohaFancyButton3.Click += new System.EventHandler(this.alohaFancyButton1_Click);
            // 
            // alohaFancyButton2
            // 
            SetupKeypadButton(this.alohaFancyButton2, "alohaFancyButton2", "2", 426, 175, 7);
            this.alohaFancyButton2.Click += new System.EventHandler(this.alohaFancyButton1_Click);
            // 
            // alohaFancyButton1
            // 
            SetupKeypadButton(this.alohaFancyButton1, "alohaFancyButton1", "1", 330, 175, 6);
            this.alohaFancyButton1.Click += new System.EventHandler(this.alohaFancyButton1_Click);
            // 
            // tipAmountInputLbl
            // 
            this.tipAmountInputLbl.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.tipAmountInputLbl.AutoSize = true;
            this.tipAmountInputLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tipAmountInputLbl.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.tipAmountInputLbl.Location = new System.Drawing.Point(413, 110);
            this.tipAmountInputLbl.Name = "tipAmountInputLbl";
            this.tipAmountInputLbl.Size = new System.Drawing.Size(60, 24);
            this.tipAmountInputLbl.TabIndex = 5;
            this.tipAmountInputLbl.Text = "label4";
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.label3.Location = new System.Drawing.Point(413, 82);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 24);
            this.label3.TabIndex = 4;
            this.label3.Text = "label3";
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.label2.Location = new System.Drawing.Point(329, 111);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 24);
            this.label2.TabIndex = 3;
            this.label2.Text = "Tip:";
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.label1.Location = new System.Drawing.Point(326, 82);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 24);
            this.label1.TabIndex = 2;
            this.label1.Text = "Amount:";
            // 
            // cancelBtn
            // 
            SetupKeypadButton(this.cancelBtn, "cancelBtn", "Cancel", 405, 540, 1);
            this.cancelBtn.BackColor = System.Drawing.Color.FromArgb(128, 207, 255);
            this.cancelBtn.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.cancelBtn.Size = new System.Drawing.Size(133, 65);
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // AdjustPaymentScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1024, 768);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AdjustPaymentScreen";
            this.Text = "AdjustPaymentScreen";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label tipAmountInputLbl;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private FancyButton.AlohaFancyButton cancelBtn;
        private FancyButton.AlohaFancyButton OKBtn;
        private FancyButton.AlohaFancyButton alohaFancyButton11;
        private FancyButton.AlohaFancyButton clearBtn;
        private FancyButton.AlohaFancyButton alohaFancyButton9;
        private FancyButton.AlohaFancyButton alohaFancyButton8;
        private FancyButton.AlohaFancyButton alohaFancyButton7;
        private FancyButton.AlohaFancyButton alohaFancyButton6;
        private FancyButton.AlohaFancyButton alohaFancyButton5;
        private FancyButton.AlohaFancyButton alohaFancyButton4;
        private FancyButton.AlohaFancyButton alohaFancyButton3;
        private FancyButton.AlohaFancyButton alohaFancyButton2;
        private FancyButton.AlohaFancyButton alohaFancyButton1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label tipErrorLbl;
    }
}
