#pragma warning disable 1591

namespace DrariRio
{
    partial class NumberPad
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NumberPad));
            RalreTia.Controls.InputLineItem inputLineItem1 = new RalreTia.Controls.InputLineItem();
            this.lblLabel1 = new System.Windows.Forms.Label();
            this.lblValue1 = new System.Windows.Forms.Label();
            this.buttonActivator = new System.Windows.Forms.Timer(this.components);
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.btnGenericSearch = new FancyButton.AlohaFancyButton();
            this.btnNameSearch = new FancyButton.AlohaFancyButton();
            this.btnPhoneSearch = new FancyButton.AlohaFancyButton();
            this.btnEmailSearch = new FancyButton.AlohaFancyButton();
            this.btnForgot = new FancyButton.AlohaFancyButton();
            this.buttonBackspace = new FancyButton.AlohaFancyButton();
            this.buttonCancel = new FancyButton.AlohaFancyButton();
            this.buttonNonMemberPromo = new FancyButton.AlohaFancyButton();
            this.buttonContinue = new FancyButton.AlohaFancyButton();
            this.listMembers = new System.Windows.Forms.ListBox();
            this.buttonDelete = new FancyButton.AlohaFancyButton();
            this.numberPadControl1 = new RalreTia.Controls.NumberPadControl();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // lblLabel1
            // 
            this.lblLabel1.BackColor = System.Drawing.Color.Transparent;
            this.lblLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLabel1.Location = new System.Drawing.Point(279, 44);
            this.lblLabel1.Name = "lblLabel1";
            this.lblLabel1.Size = new System.Drawing.Size(236, 60);
            this.lblLabel1.TabIndex = 53;
            this.lblLabel1.Text = "Label 1";
            this.lblLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblLabel1.UseMnemonic = false;
            // 
            // lblValue1
            // 
            this.lblValue1.BackColor = System.Drawing.Color.Transparent;
            this.lblValue1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValue1.Location = new System.Drawing.Point(279, 104);
            this.lblValue1.Name = "lblValue1";
            this.lblValue1.Size = new System.Drawing.Size(236, 52);
            this.lblValue1.TabIndex = 54;
            this.lblValue1.Text = "Value 1";
            this.lblValue1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblValue1.UseMnemonic = false;
            // 
            // buttonActivator
            // 
            this.buttonActivator.Tick += new System.EventHandler(this.buttonActivator_Tick);
            // 
            // pbLogo
            // 
            this.pbLogo.BackColor = System.Drawing.Color.Transparent;
            this.pbLogo.Location = new System.Drawing.Point(521, 4);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(241, 84);
            this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbLogo.TabIndex = 51;
            this.pbLogo.TabStop = false;
            // 
            // lblMessage
            // 
            this.lblMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.Location = new System.Drawing.Point(2, 4);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(513, 40);
            this.lblMessage.TabIndex = 52;
            this.lblMessage.Text = "Dialog Message";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMessage.UseMnemonic = false;
            // 
            // btnGenericSearch
            // 
            this.btnGenericSearch.ActualBackColor = System.Drawing.Color.Transparent;
            this.btnGenericSearch.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnGenericSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnGenericSearch.BorderColor = System.Drawing.Color.Transparent;
            this.btnGenericSearch.ButtonImage = null;
            this.btnGenericSearch.CornerRadius = 20;
            this.btnGenericSearch.DarkColorFactor = 0.25D;
            this.btnGenericSearch.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.btnGenericSearch.DrawWhenDisabled = true;
            this.btnGenericSearch.Enabled = false;
            this.btnGenericSearch.EndColor = System.Drawing.Color.DarkGray;
            this.btnGenericSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGenericSearch.IndicateSelectedButton = false;
            this.btnGenericSearch.LightColorFactor = 0.75D;
            this.btnGenericSearch.Location = new System.Drawing.Point(591, 163);
            this.btnGenericSearch.Name = "btnGenericSearch";
            this.btnGenericSearch.NumberOfSteps = 1;
            this.btnGenericSearch.RoundedEdgePercent = 20D;
            this.btnGenericSearch.Size = new System.Drawing.Size(171, 53);
            this.btnGenericSearch.StartColor = System.Drawing.Color.WhiteSmoke;
            this.btnGenericSearch.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
            this.btnGenericSearch.TabIndex = 64;
            this.btnGenericSearch.Text = "Generic\r\nSearch";
            this.btnGenericSearch.TextColorDisabled = System.Drawing.Color.Gray;
            this.btnGenericSearch.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnGenericSearch.TextTop = null;
            this.btnGenericSearch.UseMnemonic = false;
            this.btnGenericSearch.UseVisualStyleBackColor = false;
            this.btnGenericSearch.Visible = false;
            this.btnGenericSearch.Click += new System.EventHandler(this.btnGenericSearch_Click);
            // 
            // btnNameSearch
            // 
            this.btnNameSearch.ActualBackColor = System.Drawing.Color.Transparent;
            this.btnNameSearch.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnNameSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnNameSearch.BorderColor = System.Drawing.Color.Transparent;
            this.btnNameSearch.ButtonImage = null;
            this.btnNameSearch.CornerRadius = 20;
            this.btnNameSearch.DarkColorFactor = 0.25D;
            this.btnNameSearch.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.btnNameSearch.DrawWhenDisabled = true;
            this.btnNameSearch.Enabled = false;
            this.btnNameSearch.EndColor = System.Drawing.Color.DarkGray;
            this.btnNameSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNameSearch.IndicateSelectedButton = false;
            this.btnNameSearch.LightColorFactor = 0.75D;
            this.btnNameSearch.Location = new System.Drawing.Point(591, 222);
            this.btnNameSearch.Name = "btnNameSearch";
            this.btnNameSearch.NumberOfSteps = 1;
            this.btnNameSearch.RoundedEdgePercent = 20D;
            this.btnNameSearch.Size = new System.Drawing.Size(171, 53);
            this.btnNameSearch.StartColor = System.Drawing.Color.WhiteSmoke;
            this.btnNameSearch.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
            this.btnNameSearch.TabIndex = 65;
            this.btnNameSearch.Text = "Search by\r\nName";
            this.btnNameSearch.TextColorDisabled = System.Drawing.Color.Gray;
            this.btnNameSearch.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnNameSearch.TextTop = null;
            this.btnNameSearch.UseMnemonic = false;
            this.btnNameSearch.UseVisualStyleBackColor = false;
            this.btnNameSearch.Visible = false;
            this.btnNameSearch.Click += new System.EventHandler(this.btnNameSearch_Click);
            // 
            // btnPhoneSearch
            // 
            this.btnPhoneSearch.ActualBackColor = System.Drawing.Color.Transparent;
            this.btnPhoneSearch.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnPhoneSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnPhoneSearch.BorderColor = System.Drawing.Color.Transparent;
            this.btnPhoneSearch.ButtonImage = null;
            this.btnPhoneSearch.CornerRadius = 20;
            this.btnPhoneSearch.DarkColorFactor = 0.25D;
            this.btnPhoneSearch.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.btnPhoneSearch.DrawWhenDisabled = true;
            this.btnPhoneSearch.Enabled = false;
            this.btnPhoneSearch.EndColor = System.Drawing.Color.DarkGray;
            this.btnPhoneSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPhoneSearch.IndicateSelectedButton = false;
            this.btnPhoneSearch.LightColorFactor = 0.75D;
            this.btnPhoneSearch.Location = new System.Drawing.Point(591, 281);
            this.btnPhoneSearch.Name = "btnPhoneSearch";
            this.btnPhoneSearch.NumberOfSteps = 1;
            this.btnPhoneSearch.RoundedEdgePercent = 20D;
            this.btnPhoneSearch.Size = new System.Drawing.Size(171, 53);
            this.btnPhoneSearch.StartColor = System.Drawing.Color.WhiteSmoke;
            this.btnPhoneSearch.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
            this.btnPhoneSearch.TabIndex = 66;
            this.btnPhoneSearch.Text = "Search by\r\nPhone";
            this.btnPhoneSearch.TextColorDisabled = System.Drawing.Color.Gray;
            this.btnPhoneSearch.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnPhoneSearch.TextTop = null;
            this.btnPhoneSearch.UseMnemonic = false;
            this.btnPhoneSearch.UseVisualStyleBackColor = false;
            this.btnPhoneSearch.Visible = false;
            this.btnPhoneSearch.Click += new System.EventHandler(this.btnPhoneSearch_Click);
            // 
            // btnEmailSearch
            // 
            this.btnEmailSearch.ActualBackColor = System.Drawing.Color.Transparent;
            this.btnEmailSearch.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnEmailSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnEmailSearch.BorderColor = System.Drawing.Color.Transparent;
            this.btnEmailSearch.ButtonImage = null;
            this.btnEmailSearch.CornerRadius = 20;
            this.btnEmailSearch.DarkColorFactor = 0.25D;
            this.btnEmailSearch.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.btnEmailSearch.DrawWhenDisabled = true;
            this.btnEmailSearch.Enabled = false;
            this.btnEmailSearch.EndColor = System.Drawing.Color.DarkGray;
            this.btnEmailSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEmailSearch.IndicateSelectedButton = false;
            this.btnEmailSearch.LightColorFactor = 0.75D;
            this.btnEmailSearch.Location = new System.Drawing.Point(591, 340);
            this.btnEmailSearch.Name = "btnEmailSearch";
            this.btnEmailSearch.NumberOfSteps = 1;
            this.btnEmailSearch.RoundedEdgePercent = 20D;
            this.btnEmailSearch.Size = new System.Drawing.Size(171, 53);
            this.btnEmailSearch.StartColor = System.Drawing.Color.WhiteSmoke;
            this.btnEmailSearch.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
            this.btnEmailSearch.TabIndex = 67;
            this.btnEmailSearch.Text = "Search by\r\nEmail";
            this.btnEmailSearch.TextColorDisabled = System.Drawing.Color.Gray;
            this.btnEmailSearch.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnEmailSearch.TextTop = null;
            this.btnEmailSearch.UseMnemonic = false;
            this.btnEmailSearch.UseVisualStyleBackColor = false;
            this.btnEmailSearch.Visible = false;
            this.btnEmailSearch.Click += new System.EventHandler(this.btnEmailSearch_Click);
            // 
            // btnForgot
            // 
            this.btnForgot.ActualBackColor = System.Drawing.Color.Transparent;
            this.btnForgot.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnForgot.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnForgot.BorderColor = System.Drawing.Color.Transparent;
            this.btnForgot.ButtonImage = null;
            this.btnForgot.CornerRadius = 20;
            this.btnForgot.DarkColorFactor = 0.25D;
            this.btnForgot.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.btnForgot.DrawWhenDisabled = true;
            this.btnForgot.Enabled = false;
            this.btnForgot.EndColor = System.Drawing.Color.DarkGray;
            this.btnForgot.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnForgot.IndicateSelectedButton = false;
            this.btnForgot.LightColorFactor = 0.75D;
            this.btnForgot.Location = new System.Drawing.Point(591, 104);
            this.btnForgot.Name = "btnForgot";
            this.btnForgot.NumberOfSteps = 1;
            this.btnForgot.RoundedEdgePercent = 20D;
            this.btnForgot.Size = new System.Drawing.Size(171, 53);
            this.btnForgot.StartColor = System.Drawing.Color.WhiteSmoke;
            this.btnForgot.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
            this.btnForgot.TabIndex = 63;
            this.btnForgot.Text = "Forgotten\r\nCard";
            this.btnForgot.TextColorDisabled = System.Drawing.Color.Gray;
            this.btnForgot.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnForgot.TextTop = null;
            this.btnForgot.UseMnemonic = false;
            this.btnForgot.UseVisualStyleBackColor = false;
            this.btnForgot.Visible = false;
            this.btnForgot.Click += new System.EventHandler(this.btnForgot_Click);
            // 
            // buttonBackspace
            // 
            this.buttonBackspace.ActualBackColor = System.Drawing.Color.Transparent;
            this.buttonBackspace.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonBackspace.BorderColor = System.Drawing.Color.Transparent;
            this.buttonBackspace.ButtonImage = null;
            this.buttonBackspace.CornerRadius = 20;
            this.buttonBackspace.DarkColorFactor = 0.25D;
            this.buttonBackspace.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.buttonBackspace.DrawWhenDisabled = true;
            this.buttonBackspace.EndColor = System.Drawing.Color.DarkGray;
            this.buttonBackspace.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonBackspace.ForeColor = System.Drawing.Color.Blue;
            this.buttonBackspace.IndicateSelectedButton = false;
            this.buttonBackspace.LightColorFactor = 0.75D;
            this.buttonBackspace.Location = new System.Drawing.Point(521, 104);
            this.buttonBackspace.Name = "buttonBackspace";
            this.buttonBackspace.NumberOfSteps = 1;
            this.buttonBackspace.RoundedEdgePercent = 20D;
            this.buttonBackspace.Size = new System.Drawing.Size(64, 52);
            this.buttonBackspace.StartColor = System.Drawing.Color.WhiteSmoke;
            this.buttonBackspace.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
            this.buttonBackspace.TabIndex = 50;
            this.buttonBackspace.Text = "Back";
            this.buttonBackspace.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonBackspace.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.buttonBackspace.TextTop = null;
            this.buttonBackspace.UseMnemonic = false;
            this.buttonBackspace.UseVisualStyleBackColor = false;
            this.buttonBackspace.Click += new System.EventHandler(this.buttonBackspace_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.ActualBackColor = System.Drawing.Color.Transparent;
            this.buttonCancel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
            this.buttonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonCancel.BorderColor = System.Drawing.Color.Transparent;
            this.buttonCancel.ButtonImage = null;
            this.buttonCancel.CornerRadius = 20;
            this.buttonCancel.DarkColorFactor = 0.25D;
            this.buttonCancel.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.buttonCancel.DrawWhenDisabled = true;
            this.buttonCancel.EndColor = System.Drawing.Color.DarkGray;
            this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.ForeColor = System.Drawing.Color.Red;
            this.buttonCancel.IndicateSelectedButton = false;
            this.buttonCancel.LightColorFactor = 0.75D;
            this.buttonCancel.Location = new System.Drawing.Point(591, 514);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.NumberOfSteps = 1;
            this.buttonCancel.RoundedEdgePercent = 20D;
            this.buttonCancel.Size = new System.Drawing.Size(171, 46);
            this.buttonCancel.StartColor = System.Drawing.Color.WhiteSmoke;
            this.buttonCancel.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
            this.buttonCancel.TabIndex = 47;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.buttonCancel.TextTop = null;
            this.buttonCancel.UseMnemonic = false;
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonNonMemberPromo
            // 
            this.buttonNonMemberPromo.ActualBackColor = System.Drawing.Color.Transparent;
            this.buttonNonMemberPromo.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonNonMemberPromo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonNonMemberPromo.BorderColor = System.Drawing.Color.Transparent;
            this.buttonNonMemberPromo.ButtonImage = null;
            this.buttonNonMemberPromo.CornerRadius = 20;
            this.buttonNonMemberPromo.DarkColorFactor = 0.25D;
            this.buttonNonMemberPromo.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.buttonNonMemberPromo.DrawWhenDisabled = true;
            this.buttonNonMemberPromo.Enabled = false;
            this.buttonNonMemberPromo.EndColor = System.Drawing.Color.DarkGray;
            this.buttonNonMemberPromo.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonNonMemberPromo.IndicateSelectedButton = false;
            this.buttonNonMemberPromo.LightColorFactor = 0.75D;
            this.buttonNonMemberPromo.Location = new System.Drawing.Point(591, 399);
            this.buttonNonMemberPromo.Name = "buttonNonMemberPromo";
            this.buttonNonMemberPromo.NumberOfSteps = 1;
            this.buttonNonMemberPromo.RoundedEdgePercent = 20D;
            this.buttonNonMemberPromo.Size = new System.Drawing.Size(171, 53);
            this.buttonNonMemberPromo.StartColor = System.Drawing.Color.WhiteSmoke;
            this.buttonNonMemberPromo.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
            this.buttonNonMemberPromo.TabIndex = 73;
            this.buttonNonMemberPromo.Text = "Non-Member\r\nPromotion";
            this.buttonNonMemberPromo.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonNonMemberPromo.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.buttonNonMemberPromo.TextTop = null;
            this.buttonNonMemberPromo.UseMnemonic = false;
            this.buttonNonMemberPromo.UseVisualStyleBackColor = false;
            this.buttonNonMemberPromo.Visible = false;
            this.buttonNonMemberPromo.Click += new System.EventHandler(this.buttonNonMemberPromo_Click);
            // 
            // buttonContinue
            // 
            this.buttonContinue.ActualBackColor = System.Drawing.Color.Transparent;
            this.buttonContinue.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonContinue.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonContinue.BackgroundImage")));
            this.buttonContinue.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonContinue.BorderColor = System.Drawing.Color.Transparent;
            this.buttonContinue.ButtonImage = null;
            this.buttonContinue.CornerRadius = 20;
            this.buttonContinue.DarkColorFactor = 0.25D;
            this.buttonContinue.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.buttonContinue.DrawWhenDisabled = true;
            this.buttonContinue.EndColor = System.Drawing.Color.DarkGray;
            this.buttonContinue.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonContinue.ForeColor = System.Drawing.Color.Blue;
            this.buttonContinue.IndicateSelectedButton = false;
            this.buttonContinue.LightColorFactor = 0.75D;
            this.buttonContinue.Location = new System.Drawing.Point(414, 514);
            this.buttonContinue.Name = "buttonContinue";
            this.buttonContinue.NumberOfSteps = 1;
            this.buttonContinue.RoundedEdgePercent = 20D;
            this.buttonContinue.Size = new System.Drawing.Size(171, 46);
            this.buttonContinue.StartColor = System.Drawing.Color.WhiteSmoke;
            this.buttonContinue.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
            this.buttonContinue.TabIndex = 74;
            this.buttonContinue.Text = "Continue";
            this.buttonContinue.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonContinue.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.buttonContinue.TextTop = null;
            this.buttonContinue.UseMnemonic = false;
            this.buttonContinue.UseVisualStyleBackColor = false;
            this.buttonContinue.Click += new System.EventHandler(this.buttonContinue_Click);
            // 
            // listMembers
            // 
            this.listMembers.BackColor = System.Drawing.Color.White;
            this.listMembers.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listMembers.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listMembers.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listMembers.FormattingEnabled = true;
            this.listMembers.HorizontalScrollbar = true;
            this.listMembers.ItemHeight = 24;
            this.listMembers.Location = new System.Drawing.Point(3, 132);
            this.listMembers.Name = "listMembers";
            this.listMembers.Size = new System.Drawing.Size(245, 362);
            this.listMembers.TabIndex = 75;
            this.listMembers.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbMemberList_DrawItem);
            // 
            // buttonDelete
            // 
            this.buttonDelete.ActualBackColor = System.Drawing.Color.Transparent;
            this.buttonDelete.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonDelete.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonDelete.BackgroundImage")));
            this.buttonDelete.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonDelete.BorderColor = System.Drawing.Color.Transparent;
            this.buttonDelete.ButtonImage = null;
            this.buttonDelete.CornerRadius = 20;
            this.buttonDelete.DarkColorFactor = 0.25D;
            this.buttonDelete.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.buttonDelete.DrawWhenDisabled = true;
            this.buttonDelete.EndColor = System.Drawing.Color.DarkGray;
            this.buttonDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonDelete.ForeColor = System.Drawing.Color.Blue;
            this.buttonDelete.IndicateSelectedButton = false;
            this.buttonDelete.LightColorFactor = 0.75D;
            this.buttonDelete.Location = new System.Drawing.Point(2, 514);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.NumberOfSteps = 1;
            this.buttonDelete.RoundedEdgePercent = 20D;
            this.buttonDelete.Size = new System.Drawing.Size(166, 46);
            this.buttonDelete.StartColor = System.Drawing.Color.WhiteSmoke;
            this.buttonDelete.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
            this.buttonDelete.TabIndex = 76;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.buttonDelete.TextTop = null;
            this.buttonDelete.UseMnemonic = false;
            this.buttonDelete.UseVisualStyleBackColor = false;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // numberPadControl1
            // 
            this.numberPadControl1.BackColor = System.Drawing.Color.Transparent;
            this.numberPadControl1.FormatCurrencyValue = "${0:0.00}";
            inputLineItem1.InputType = RalreTia.NumberPadOptions.NumberPadTypes.Password;
            inputLineItem1.Label = this.lblLabel1;
            inputLineItem1.UseInputType = true;
            inputLineItem1.Value = this.lblValue1;
            this.numberPadControl1.Lines.Add(inputLineItem1);
            this.numberPadControl1.Location = new System.Drawing.Point(283, 162);
            this.numberPadControl1.Name = "numberPadControl1";
            this.numberPadControl1.OkButtonEnabled = false;
            this.numberPadControl1.ResetOnClear = false;
            this.numberPadControl1.Size = new System.Drawing.Size(244, 290);
            this.numberPadControl1.TabIndex = 77;
            this.numberPadControl1.TextClearButton = "Clear";
            this.numberPadControl1.TextOkButton = "OK";
            this.numberPadControl1.CurrentInputChanged += new RalreTia.Controls.InputChangedEvent(this.numberPadControl1_CurrentInputChanged);
            this.numberPadControl1.ValuesEntered += new System.EventHandler(this.numberPadControl1_ValuesEntered);
            // 
            // NumberPad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(791, 572);
            this.Controls.Add(this.numberPadControl1);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.listMembers);
            this.Controls.Add(this.pbLogo);
            this.Controls.Add(this.buttonContinue);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.buttonNonMemberPromo);
            this.Controls.Add(this.lblLabel1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.lblValue1);
            this.Controls.Add(this.buttonBackspace);
            this.Controls.Add(this.btnGenericSearch);
            this.Controls.Add(this.btnForgot);
            this.Controls.Add(this.btnNameSearch);
            this.Controls.Add(this.btnEmailSearch);
            this.Controls.Add(this.btnPhoneSearch);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NumberPad";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblLabel1;
        private System.Windows.Forms.Label lblValue1;
        private System.Windows.Forms.Timer buttonActivator;
        private System.Windows.Forms.PictureBox pbLogo;
        private System.Windows.Forms.Label lblMessage;
        private FancyButton.AlohaFancyButton btnGenericSearch;
        private FancyButton.AlohaFancyButton btnNameSearch;
        private FancyButton.AlohaFancyButton btnPhoneSearch;
        private FancyButton.AlohaFancyButton btnEmailSearch;
        private FancyButton.AlohaFancyButton btnForgot;
        private FancyButton.AlohaFancyButton buttonBackspace;
        private FancyButton.AlohaFancyButton buttonCancel;
        private System.Windows.Forms.Button[] _searchButtons;
        private FancyButton.AlohaFancyButton buttonNonMemberPromo;
        private FancyButton.AlohaFancyButton buttonContinue;
        private System.Windows.Forms.ListBox listMembers;
        private FancyButton.AlohaFancyButton buttonDelete;
        private RalreTia.Controls.NumberPadControl numberPadControl1;
    }
}

#pragma warning restore 1591
