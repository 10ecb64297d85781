/*
 * A Windows Forms dialog that lists a given set of customers and hands back the one the user
 * picks. The constructor stores the sequence, builds the controls, applies the logo and colours
 * from the options, then fills the list. The OK button starts disabled. Clicking OK reads the
 * list's selected item, and only a non-null customer closes the dialog as OK, after which Value
 * returns it. Cancel closes the dialog through DialogCancel without reading the selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RalreTia;
using DaltaDex;

namespace RalriNix {
    public class MemberSelection : AtgFormBase {
        IEnumerable<DalrorexCustomer> customers;
        DalrorexCustomer selectedCustomer;

        /// <summary>Lists the customers to choose from, in the colours and logo of the options.</summary>
        public MemberSelection(IEnumerable<DalrorexCustomer> customers, AtgDialogOptions options)
            : base(AppLogging.PosLogger.GetLogWriter(), "MemberSelection") {
            // This must be assigned before LoadCustomers runs at the end of the constructor,
            // because that method enumerates this field.
            this.customers = customers;
            InitializeComponent();
            InitializeCustomComponent(options);
            LoadCustomers();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnCustomerSelected( object o ) {
            // A null item leaves the OK button unchanged; this method only ever enables it.
            if ( o != null ) {
                btnOk.Enabled = true;
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private void InitializeCustomComponent(AtgDialogOptions o) {
            // If the logo, text colour or background cannot be applied, the exception is logged
            // and the form keeps its designer values instead of failing to open.
            try {
                pbLogo.Image = o.GetLogo();
                o.SetTextColorOnControl( Controls );
                BackColor = o.Background;
            } catch ( Exception ex ) {
                AppLogging.PosLogger.GetLogWriter().WriteException( "MemberSelection.InitializeCustomComponent", ex, "InitializeCustomComponent", 50 );
            }
            // This runs after the try block, so OK starts disabled even when styling throws.
            btnOk.Enabled = false;
        }

        public DalrorexCustomer Value { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {
            return selectedCustomer;
        } }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public override void MagCardHandler() {
            //Do not handle magStrip here; this form is shown as a dialog.
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private void LoadCustomers() {
            List<object> list = new List<object>();
            // Each customer is copied into a List<object> for SetItems; an empty sequence gives an
            // empty list.
            foreach ( var item in customers ) {
                list.Add( item );
            }
            alstCustomers.SetItems( list );
            // Processes pending window messages so the newly filled list can paint before the
            // dialog continues.
            Application.DoEvents();
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void buttonCancel_Click( object o, EventArgs aa ) {
            DialogCancel();
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private void btnOk_Click(object o, EventArgs aa) {
            // The as cast gives null when nothing is selected or the item is not a
            // DalrorexCustomer; the dialog then stays open and Value stays null.
            selectedCustomer = alstCustomers.SelectedItem as DalrorexCustomer;
            if(selectedCustomer == null) {
                return;
            }
            DialogOK();
        }

        #region Windows

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resmgr = new System.ComponentModel.ComponentResourceManager( typeof( MemberSelection ) );
            this.roundedGroupBox1 = new RalreTia.RoundedGroupBox();
            this.btnOk = new FancyButton.AlohaFancyButton();
            this.alstCustomers = new AlohaList();
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.buttonCancel = new FancyButton.AlohaFancyButton();
            this.label1 = new System.Windows.Forms.Label();
            this.roundedGroupBox1.SuspendLayout();
            ( ( System.ComponentModel.ISupportInitialize ) ( this.pbLogo ) ).BeginInit();
            this.SuspendLayout();

            //
            // roundedGroupBox1
            //
            this.roundedGroupBox1.BackColor = System.Drawing.Color.Empty;
            this.roundedGroupBox1.Controls.Add( this.btnOk );
            this.roundedGroupBox1.Controls.Add( this.alstCustomers );
            this.roundedGroupBox1.Controls.Add( this.pbLogo );
            this.roundedGroupBox1.Controls.Add( this.buttonCancel );
            this.roundedGroupBox1.Controls.Add( this.label1 );
            this.roundedGroupBox1.CornerRadius = 10F;
            this.roundedGroupBox1.DashPattern = new Single[] {5F, 5F};
            this.roundedGroupBox1.GradientAngle = 90F;
            this.roundedGroupBox1.GradientFrom = System.Drawing.Color.Empty;
            this.roundedGroupBox1.GradientTo = System.Drawing.Color.Empty;
            this.roundedGroupBox1.GroupBackColor = System.Drawing.Color.Empty;
            this.roundedGroupBox1.GroupBorderColor = System.Drawing.Color.Empty;
            this.roundedGroupBox1.GroupBorderWidth = 1;
            this.roundedGroupBox1.GroupFillType = RalreTia.RoundedGroupBox.FillType.Fill;
            this.roundedGroupBox1.GroupLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.roundedGroupBox1.Location = new System.Drawing.Point( 12, 12 );
            this.roundedGroupBox1.MinimumSize = new System.Drawing.Size( 55, 0 );
            this.roundedGroupBox1.Name = "roundedGroupBox1";
            this.roundedGroupBox1.SettingsName = "";
            this.roundedGroupBox1.Size = new System.Drawing.Size( 774, 574 );
            this.roundedGroupBox1.TabbedGroupBoxText = false;
            this.roundedGroupBox1.TabIndex = 0;
            this.roundedGroupBox1.TabStop = false;

            //
            // btnOk
            //
            this.btnOk.ActualBackColor = System.Drawing.Color.Empty;
            this.btnOk.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnOk.BackgroundImage = ( ( System.Drawing.Image ) ( resmgr.GetObject( "btnOk.BackgroundImage" ) ) );
            this.btnOk.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnOk.BorderColor = System.Drawing.Color.Empty;
            this.btnOk.ButtonImage = null;
            this.btnOk.CornerRadius = 6;
            this.btnOk.DarkColorFactor = 0.25D;
            this.btnOk.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.btnOk.DrawWhenDisabled = true;
            this.btnOk.EndColor = System.Drawing.Color.Empty;
            this.btnOk.Font = new System.Drawing.Font( "Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( Byte ) ( 0 ) ) );
            this.btnOk.IndicateSelectedButton = false;
            this.btnOk.LightColorFactor = 0.75D;
            this.btnOk.Location = new System.Drawing.Point( 271, 523 );
            this.btnOk.Name = "btnOk";
            this.btnOk.NumberOfSteps = 1;
            this.btnOk.RoundedEdgePercent = 20D;
            this.btnOk.Size = new System.Drawing.Size( 105, 45 );
            this.btnOk.StartColor = System.Drawing.Color.Empty;
            this.btnOk.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Flat;
            this.btnOk.TabIndex = 62;
            this.btnOk.Text = "OK";
            this.btnOk.TextColorDisabled = System.Drawing.Color.Gray;
            this.btnOk.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnOk.TextTop = null;
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler( this.btnOk_Click );

            //
            // alstCustomers
            //
            this.alstCustomers.Location = new System.Drawing.Point( 32, 117 );
            this.alstCustomers.Name = "alstCustomers";
            this.alstCustomers.Size = new System.Drawing.Size( 710, 400 );
            this.alstCustomers.TabIndex = 61;

            //
            // pbLogo
            //
            this.pbLogo.Location = new System.Drawing.Point( 6, 0 );
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size( 762, 75 );
            this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbLogo.TabIndex = 60;
            this.pbLogo.TabStop = false;

            //
            // buttonCancel
            //
            this.buttonCancel.ActualBackColor = System.Drawing.Color.Empty;
            this.buttonCancel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonCancel.BackgroundImage = ( ( System.Drawing.Image ) ( resmgr.GetObject( "buttonCancel.BackgroundImage" ) ) );
            this.buttonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonCancel.BorderColor = System.Drawing.Color.Empty;
            this.buttonCancel.ButtonImage = null;
            this.buttonCancel.CornerRadius = 6;
            this.buttonCancel.DarkColorFactor = 0.25D;
            this.buttonCancel.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.buttonCancel.DrawWhenDisabled = true;
            this.buttonCancel.EndColor = System.Drawing.Color.Empty;
            this.buttonCancel.Font = new System.Drawing.Font( "Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( Byte ) ( 0 ) ) );
            this.buttonCancel.IndicateSelectedButton = false;
            this.buttonCancel.LightColorFactor = 0.75D;
            this.buttonCancel.Location = new System.Drawing.Point( 399, 523 );
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.NumberOfSteps = 1;
            this.buttonCancel.RoundedEdgePercent = 20D;
            this.buttonCancel.Size = new System.Drawing.Size( 105, 45 );
            this.buttonCancel.StartColor = System.Drawing.Color.Empty;
            this.buttonCancel.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Flat;
            this.buttonCancel.TabIndex = 49;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.buttonCancel.TextTop = null;
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler( this.buttonCancel_Click );

            //
            // label1
            //
            this.label1.Font = new System.Drawing.Font( "Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold,
                System.Drawing.GraphicsUnit.Point, ( ( Byte ) ( 0 ) ) );
            this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label1.Location = new System.Drawing.Point( 6, 89 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 762, 20 );
            this.label1.TabIndex = 0;
            this.label1.Text = "Please Select a Member";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            //
            // MemberSelection
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size( 798, 598 );
            this.Controls.Add( this.roundedGroupBox1 );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "MemberSelection";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.roundedGroupBox1.ResumeLayout( false );
            ( ( System.ComponentModel.ISupportInitialize ) ( this.pbLogo ) ).EndInit();
            this.ResumeLayout( false );
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private RalreTia.RoundedGroupBox roundedGroupBox1;
        private System.Windows.Forms.Label label1;
        private FancyButton.AlohaFancyButton buttonCancel;
        private System.Windows.Forms.PictureBox pbLogo;
        private AlohaList alstCustomers;
        private FancyButton.AlohaFancyButton btnOk;
    }
}
