/*
 * A small modeless Windows Forms window whose buttons each pass a fixed command string to
 * AlohaActivityHandler.Custom. The handler is attached after construction, usually through
 * CreateAndShow, and every click does nothing while it is null. The two storage add and remove
 * buttons append the text box contents after a caret, so one field feeds both commands.
 */
using System;
using System.Windows.Forms;

namespace BelmeRio.UI.Debug
{
    public class DebugButtonsForm : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button btnLoyaltyCard;
        private System.Windows.Forms.Button btnMobileApp;
        private System.Windows.Forms.Button btnOrderBuilder;
        private System.Windows.Forms.Button btnStorage1;
        private System.Windows.Forms.Button btnStorage2;
        private System.Windows.Forms.Button btnStorage3;
        private System.Windows.Forms.Button btnStorage4;
        private System.Windows.Forms.TextBox textBox1;

        /// <summary>
        /// Backing field for ActivityHandler; it stays null until a caller assigns it.
        /// </summary>
        private Zallenix.Loyalty.JALLAREL.AlohaActivityHandler activityHandler;
        public Zallenix.Loyalty.JALLAREL.AlohaActivityHandler ActivityHandler
        {
            get { return activityHandler; }
            set { activityHandler = value; }
        }

        public DebugButtonsForm()
        {
            InitializeComponent();
        }
        private void button2_Click(object sender, EventArgs e)
        {

            if (ActivityHandler != null)
            {
                // This field's control is named "btnLoyaltyPhone" and labelled "Loyalty Phone" in
                // InitializeComponent, though the field is button2.
                this.ActivityHandler.Custom("JALLAREL_LOYALTY_PHONENUM");
            }
        }

        /// <summary>
        /// The handler is set before Show so that a click on the new window can reach it; the form
        /// is returned so the caller keeps a reference it can close later.
        /// </summary>
        public static DebugButtonsForm CreateAndShow(Zallenix.Loyalty.JALLAREL.AlohaActivityHandler activityHandler)
        {
            var form = new DebugButtonsForm();
            form.ActivityHandler = activityHandler;
            form.Show();
            return form;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (ActivityHandler != null)
            {
                this.ActivityHandler.Custom("JALLAREL_LOYALTY_TESTFUNC1");
            }
        }

        private void btnMobileApp_Click(object sender, EventArgs e)
        {
            if (ActivityHandler != null)
            {
                this.ActivityHandler.Custom("JALLAREL_LOYALTY_MOBILEAPP");
            }
        }

        private void btnLoyaltyCard_Click(object sender, EventArgs e)
        {
            if (ActivityHandler != null)
            {
                this.ActivityHandler.Custom("JALLAREL_LOYALTY_CARD");
            }
        }

        private void btnOrderBuilder_Click(object sender, EventArgs e)
        {
            if (ActivityHandler != null)
            {
                this.ActivityHandler.Custom("JALLAREL_LOYALTY_TESTFUNC_OB");
            }
        }

        private void btnStorage1_Click(object sender, EventArgs e)
        {
            if (ActivityHandler != null)
            {
                this.ActivityHandler.Custom("JALLAREL_LOYALTY_TESTFUNC_ST1");
            }
        }

        private void btnStorage2_Click(object sender, EventArgs e)
        {
            if (ActivityHandler != null)
            {
                this.ActivityHandler.Custom("JALLAREL_LOYALTY_TESTFUNC_ST2");
            }
        }

        private void btnStorage3_Click(object sender, EventArgs e)
        {
            if (ActivityHandler != null)
            {
                // With "42" in the text box this sends "JALLAREL_LOYALTY_TESTFUNC_ADD^42"; an
                // empty box sends the prefix with only a trailing caret.
                this.ActivityHandler.Custom("JALLAREL_LOYALTY_TESTFUNC_ADD^" + this.textBox1.Text);
            }
        }

        private void btnStorage4_Click(object sender, EventArgs e)
        {
            if (ActivityHandler != null)
            {
                // Uses the same caret format as the add button, e.g.
                // "JALLAREL_LOYALTY_TESTFUNC_REMOVE^42".
                this.ActivityHandler.Custom("JALLAREL_LOYALTY_TESTFUNC_REMOVE^" + this.textBox1.Text);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only if one exists; the buttons and text box are
            // disposed by base.Dispose because they are in Controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// SuspendLayout and ResumeLayout batch layout while the controls are placed; TabIndex 0 to
        /// 9 sets the keyboard tab order.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.btnLoyaltyCard = new System.Windows.Forms.Button();
            this.btnMobileApp = new System.Windows.Forms.Button();
            this.btnOrderBuilder = new System.Windows.Forms.Button();
            this.btnStorage1 = new System.Windows.Forms.Button();
            this.btnStorage2 = new System.Windows.Forms.Button();
            this.btnStorage3 = new System.Windows.Forms.Button();
            this.btnStorage4 = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnLoyaltyPhone
            // 
            this.button2.Location = new System.Drawing.Point(257, 17);
            this.button2.Name = "btnLoyaltyPhone";
            this.button2.Size = new System.Drawing.Size(93, 48);
            this.button2.TabIndex = 0;
            this.button2.Text = "Loyalty Phone";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // btnTestFeature
            // 
            this.button1.Location = new System.Drawing.Point(125, 17);
            this.button1.Name = "btnTestFeature";
            this.button1.Size = new System.Drawing.Size(85, 48);
            this.button1.TabIndex = 1;
            this.button1.Text = "Test Feature";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnLoyaltyCard
            // 
            this.btnLoyaltyCard.Location = new System.Drawing.Point(450, 17);
            this.btnLoyaltyCard.Name = "btnLoyaltyCard";
            this.btnLoyaltyCard.Size = new System.Drawing.Size(75, 46);
            this.btnLoyaltyCard.TabIndex = 2;
            this.btnLoyaltyCard.Text = "Loyalty Card";
            this.btnLoyaltyCard.UseVisualStyleBackColor = true;
            this.btnLoyaltyCard.Click += new System.EventHandler(this.btnLoyaltyCard_Click);
            // 
            // btnMobileApp
            // 
            this.btnMobileApp.Location = new System.Drawing.Point(356, 17);
            this.btnMobileApp.Name = "btnMobileApp";
            this.btnMobileApp.Size = new System.Drawing.Size(88, 48);
            this.btnMobileApp.TabIndex = 3;
            this.btnMobileApp.Text = "Mobile App";
            this.btnMobileApp.UseVisualStyleBackColor = true;
            this.btnMobileApp.Click += new System.EventHandler(this.btnMobileApp_Click);
            // 
            // btnOrderBuilder
            // 
            this.btnOrderBuilder.Location = new System.Drawing.Point(12, 72);
            this.btnOrderBuilder.Name = "btnOrderBuilder";
            this.btnOrderBuilder.Size = new System.Drawing.Size(94, 43);
            this.btnOrderBuilder.TabIndex = 4;
            this.btnOrderBuilder.Text = "OrderBuilder";
            this.btnOrderBuilder.UseVisualStyleBackColor = true;
            this.btnOrderBuilder.Click += new System.EventHandler(this.btnOrderBuilder_Click);
            // 
            // btnStorage1
            // 
            this.btnStorage1.Location = new System.Drawing.Point(12, 146);
            this.btnStorage1.Name = "btnStorage1";
            this.btnStorage1.Size = new System.Drawing.Size(80, 33);
            this.btnStorage1.TabIndex = 5;
            this.btnStorage1.Text = "Storage 1";
            this.btnStorage1.UseVisualStyleBackColor = true;
            this.btnStorage1.Click += new System.EventHandler(this.btnStorage1_Click);
            // 
            // btnStorage2
            // 
            this.btnStorage2.Location = new System.Drawing.Point(98, 146);
            this.btnStorage2.Name = "btnStorage2";
            this.btnStorage2.Size = new System.Drawing.Size(80, 33);
            this.btnStorage2.TabIndex = 6;
            this.btnStorage2.Text = "Storage 2";
            this.btnStorage2.UseVisualStyleBackColor = true;
            this.btnStorage2.Click += new System.EventHandler(this.btnStorage2_Click);
            // 
            // btnStorage3
            // 
            this.btnStorage3.Location = new System.Drawing.Point(184, 146);
            this.btnStorage3.Name = "btnStorage3";
            this.btnStorage3.Size = new System.Drawing.Size(80, 33);
            this.btnStorage3.TabIndex = 7;
            this.btnStorage3.Text = "Storage Add";
            this.btnStorage3.UseVisualStyleBackColor = true;
            this.btnStorage3.Click += new System.EventHandler(this.btnStorage3_Click);
            // 
            // btnStorage4
            // 
            this.btnStorage4.Location = new System.Drawing.Point(270, 146);
            this.btnStorage4.Name = "btnStorage4";
            this.btnStorage4.Size = new System.Drawing.Size(80, 33);
            this.btnStorage4.TabIndex = 8;
            this.btnStorage4.Text = "Storage Rm";
            this.btnStorage4.UseVisualStyleBackColor = true;
            this.btnStorage4.Click += new System.EventHandler(this.btnStorage4_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(125, 120);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(225, 20);
            this.textBox1.TabIndex = 9;
            // 
            // DebugButtonsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(577, 191);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.btnStorage4);
            this.Controls.Add(this.btnStorage3);
            this.Controls.Add(this.btnStorage2);
            this.Controls.Add(this.btnStorage1);
            this.Controls.Add(this.btnOrderBuilder);
            this.Controls.Add(this.btnMobileApp);
            this.Controls.Add(this.btnLoyaltyCard);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Name = "DebugButtonsForm";
            this.Text = "DebugButtonsForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
