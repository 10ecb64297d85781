/*
 * Shows a modal promo picker: the constructor stores the promo list in a static field, runs the
 * designer layout and then builds one rounded button per promo inside a flow panel with no visible
 * scroll bar. Colours come from the WelnoTix/Client settings through GetAppSettingColor, which
 * tries a hex ARGB value, then a colour name, then magenta. Each promo button carries its Promos
 * object in its Tag, and a click copies that promo's name, id and amount into the public
 * properties before closing with DialogOK, while Cancel closes with DialogCancel. With more than
 * 15 promos, four buttons scroll the panel by sending it WM_VSCROLL messages.
 */
namespace WelnoTix
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using TelteBex;
    using RalreTia;
    using FancyButton;

    /// <summary>
    /// Class for displaying and creating various buttons on the Display Promo Screen.
    /// </summary>
    public class DisplayPromoScreen : AtgFormBase
    {
        /// <summary>
        /// The instance of Promo list retrieved from Activity.
        /// </summary>
        private static IList<Promos> _promoDataFromDB;

        // Private object reference.
        private readonly ILogWriter _deboutObj;

        /// <summary>
        /// List instance for add promo buttons.
        /// </summary>
        private readonly List<Control> _tenderButtons = new List<Control>();

        /// <summary>
        /// Sends a Windows message to a window.
        /// </summary>
        // ReSharper disable once CommentTypo
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Shows or hides a scroll bar of a window.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "ShowScrollBar")]
        #pragma warning disable  // ReSharper disable once InconsistentNaming
        public static extern bool ShowScrollBar(IntPtr hWnd, int wBar, bool bShow);

        #region "Windows messages used for "Scroll" the Flow layout panel"

        /// <summary>
        /// for scroll -- line up.
        /// </summary>
        #pragma warning disable 414
        private const int SB_LINEUP = 0;
        /// <summary>
        /// for scroll -- line left.
        /// </summary>
        private const int SB_LINELEFT = 0;
        /// <summary>
        /// for scroll --  line down.
        /// </summary>
        private const int SB_LINEDOWN = 1;
        /// <summary>
        /// for scroll -- line right.
        /// </summary>
        private const int SB_LINERIGHT = 1;
        /// <summary>
        /// for scroll -- page up.
        /// </summary>
        private const int SB_PAGEUP = 2;
        /// <summary>
        /// for scroll -- page left.
        /// </summary>
        private const int SB_PAGELEFT = 2;
        /// <summary>
        /// for scroll -- page down.
        /// </summary>
        private const int SB_PAGEDOWN = 3;
        /// <summary>
        /// for scroll -- page right.
        /// </summary>
        private const int SB_PAGERIGHT = 3;
        /// <summary>
        /// for scroll -- thumb position.
        /// </summary>
        private const int SB_THUMBPOSITION = 4;
        /// <summary>
        /// for scroll -- thumb track.
        /// </summary>
        private const int SB_THUMBTRACK = 5;
        /// <summary>
        /// for scroll -- top.
        /// </summary>
        private const int SB_TOP = 6;
        /// <summary>
        /// for scroll -- left.
        /// </summary>
        private const int SB_LEFT = 6;
        /// <summary>
        /// for scroll -- bottom.
        /// </summary>
        private const int SB_BOTTOM = 7;
        /// <summary>
        /// for scroll --  right.
        /// </summary>
        private const int SB_RIGHT = 7;
        /// <summary>
        /// for scroll -- end scroll.
        /// </summary>
        private const int SB_ENDSCROLL = 8;

        /// <summary>
        /// for scroll -- scroll horizontally (left, right or thumb ).
        /// </summary>
        private const int WM_HSCROLL = 0x0114; // Horizontal scroll

        /// <summary>
        /// for scroll -- scroll vertically (up, down or thumb ).
        /// </summary>
        private const int WM_VSCROLL = 0x0115; // Vertical scroll

        #pragma warning restore // re-enable warnings.
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayPromoScreen" /> class.
        /// </summary>
        /// <param name="debout">Debout</param>
        /// <param name="PromoData">promoData</param>
        public DisplayPromoScreen(ILogWriter debout, IList<Promos> PromoData)
            : base(debout, "DisplayPromoScreen")
        {
            // Set the Private object.
            _deboutObj = debout;
            // The list lives in a static field, so constructing another DisplayPromoScreen
            // replaces the list that every existing instance reads, including in its click
            // handler. It must be set before InitializeCustomComponent runs; a null list makes the
            // Count check throw inside that method's try, which is logged and leaves the panel
            // empty.
            _promoDataFromDB = PromoData;

            // Call the auto generated methods.
            InitializeComponent();

            // Call the Custom methods.
            InitializeCustomComponent();
        }

        /// <summary>
        /// Gets the Promo Name.
        /// </summary>
        public string PromoName { get; private set; }

        /// <summary>
        /// Gets the Promo ID.
        /// </summary>
        public int PromoID { get; private set; }

        /// <summary>
        /// Gets the Promo Amount.
        /// </summary>
        public double PromoAmount { get; private set; }

        /// <summary>
        /// Scroll left one page on LayoutPanel scroll control.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void btnScrollLeft_Click(object sender, EventArgs e)
        {
            // The low word of wParam carries the scroll request and lParam is zero, so the panel
            // treats the message as coming from its own standard scroll bar and moves its
            // AutoScroll position; Update then repaints the invalidated area at once.
            SendMessage(flowLayoutPanelWithoutScrollBar1.Handle, WM_HSCROLL, (IntPtr)SB_PAGELEFT, IntPtr.Zero);

            // Refresh (as ref will not do)
            flowLayoutPanelWithoutScrollBar1.Update();
        }

        /// <summary>
        /// Scroll up one page on LayoutPanel scroll control.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void btnScrollPageUp_Click(object sender, EventArgs e)
        {
            // Same pattern as the horizontal handler, but vertical: SB_PAGEUP moves the panel up
            // by one visible page.
            SendMessage(flowLayoutPanelWithoutScrollBar1.Handle, WM_VSCROLL, (IntPtr)SB_PAGEUP, IntPtr.Zero);

            // Refresh (as ref will not do)
            flowLayoutPanelWithoutScrollBar1.Update();
        }

        /// <summary>
        /// Scroll up one line LayoutPanel scroll control.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void btnScrollUp_Click(object sender, EventArgs e)
        {
            // SB_LINEUP shares the value 0 with SB_LINELEFT; the message (WM_VSCROLL here) decides
            // the direction.
            SendMessage(flowLayoutPanelWithoutScrollBar1.Handle, WM_VSCROLL, (IntPtr)SB_LINEUP, IntPtr.Zero);

            // Refresh (as ref will not do)
            flowLayoutPanelWithoutScrollBar1.Update();
        }

        /// <summary>
        /// Scroll down one line on LayoutPanel scroll control.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void btnScrollDown_Click(object sender, EventArgs e)
        {
            // SB_LINEDOWN moves the panel down by one line step.
            SendMessage(flowLayoutPanelWithoutScrollBar1.Handle, WM_VSCROLL, (IntPtr)SB_LINEDOWN, IntPtr.Zero);

            // Refresh (as ref will not do)
            flowLayoutPanelWithoutScrollBar1.Update();
        }

        /// <summary>
        /// Scroll down one page on LayoutPanel scroll control.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void btnScrollPageDown_Click(object sender, EventArgs e)
        {
            // SB_PAGEDOWN moves the panel down by one visible page.
            SendMessage(flowLayoutPanelWithoutScrollBar1.Handle, WM_VSCROLL, (IntPtr)SB_PAGEDOWN, IntPtr.Zero);

            // Refresh (as ref will not do)
            flowLayoutPanelWithoutScrollBar1.Update();
        }

        /// <summary>
        /// Scroll right one page on LayoutPanel scroll control.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void btnScrollRight_Click(object sender, EventArgs e)
        {
            // SB_PAGERIGHT shares the value 3 with SB_PAGEDOWN; WM_HSCROLL makes it horizontal.
            SendMessage(flowLayoutPanelWithoutScrollBar1.Handle, WM_HSCROLL, (IntPtr)SB_PAGERIGHT, IntPtr.Zero);

            // Refresh (as ref will not do)
            flowLayoutPanelWithoutScrollBar1.Update();
        }
        
        /// <summary>
        /// Initialization of the custom buttons.
        /// On winform onload.
        /// </summary>
        private void InitializeCustomComponent()
        {
            // Both start as Color.Empty so they are assigned before the try; if loading fails, the
            // controls keep their designer colours (transparent group box, SystemColors.Control
            // form).
            var backColor = Color.Empty;
            var textForeColor = Color.Empty;

            #region "Set Colors for ZALLENIX components, based on App Config setting file."

            // Load colors
            try
            {
                // The defaults are colour names rather than hex, so when no setting exists the hex
                // parse fails and is logged, and FromName then yields Navy and White.
                backColor = GetAppSettingColor("DisplayPromoBackgroundColor", System.Drawing.Color.Navy.Name);
                textForeColor = GetAppSettingColor("DisplayPromoHeaderTextColor", System.Drawing.Color.White.Name);

                // One background colour is applied to the group box, header label, panel and form;
                // an exception in either lookup above skips all of these assignments.
                gbMain.BackColor = backColor;
                lblPlayerCardInfo.BackColor = backColor;
                flowLayoutPanelWithoutScrollBar1.BackColor = backColor;
                BackColor = backColor;

                // Set the Fore color for the Player card header label
                // Foreground color for the player card header info name, etc.
                lblPlayerCardInfo.ForeColor = textForeColor;
            }
            catch (Exception ex)
            {
                // A colour failure is only logged, and the promo buttons are still built below.
                _deboutObj.WriteException("DisplayPromoScreen.InitializeCustomComponent.SetColors", ex, "InitializeCustomComponent");
            }

            #endregion

            #region "Set Settings for Promo Buttons"

            FancyButton.AlohaFancyButton btnPromo;

            try
            {
                // With zero promos no buttons are created, and the later loop and the scroll check
                // both do nothing, leaving an empty panel with only Cancel.
                if (_promoDataFromDB.Count > 0)
                {
                    foreach (var promo in _promoDataFromDB)
                    {
                        // Each button starts hidden with a placeholder Tag, and its Name and Text
                        // are both the promo name. The fixed Location is ignored because the flow
                        // panel places its children in the order they are added.
                        btnPromo = new FancyButton.AlohaFancyButton
                        {
                            ActualBackColor = Color.Transparent,
                            BackColor = SystemColors.ControlLight,
                            BorderColor = Color.Transparent,
                            ButtonImage = null,
                            CornerRadius = 6,
                            DarkColorFactor = .25,
                            DrawForegroundMode = AlohaFancyButton.DrawForegroundModeEnum.IfSelected,
                            DrawWhenDisabled = true,
                            EndColor = Color.Empty,
                            Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0),
                            IndicateSelectedButton = false,
                            LightColorFactor = .75,
                            Location = new Point(11, 11),
                            Name = promo.Name,
                            NumberOfSteps = 1,
                            RoundedEdgePercent = 20D,
                            Size = new Size(215, 50),
                            StartColor = Color.Empty,
                            Style = AlohaFancyButton.FancyButtonStyle.Rounded,
                            TabIndex = 55,
                            Tag = "10",
                            Text = promo.Name,
                            TextColorDisabled = Color.Gray,
                            TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage,
                            TextTop = null,
                            UseVisualStyleBackColor = false,
                            Visible = false
                        };

                        // Each button shares one handler, which identifies the promo by the
                        // button's Tag.
                        btnPromo.Click += btnPromo_Click;

                        // Add to the list.
                        _tenderButtons.Add(btnPromo);

                        // Buttons are added to the list and to the panel in promo order, so index
                        // i in _tenderButtons belongs to promo i, which the next loop relies on.
                        flowLayoutPanelWithoutScrollBar1.Controls.Add(btnPromo);
                    }
                }

                // Above 24 promos a critical entry is logged, but a button is still built for
                // every promo.
                if (_promoDataFromDB.Count > 24)
                {
                    _deboutObj.Write(LogSeverityLevel.Crit, "Promo count is {0}, only 10 are supported!", _promoDataFromDB.Count);
                }

                // Fill the Tenders
                for (int i = 0; i < _promoDataFromDB.Count; i++)
                {
                    if (i < _promoDataFromDB.Count)
                    {
                        Promos tenderDetail = _promoDataFromDB[i];

                        // Button i was created for promo i in the first loop, so the shared index
                        // pairs them.
                        Control lstTndr = _tenderButtons[i];

                        // A promo with a null or empty name keeps its hidden button and the
                        // placeholder Tag, so it cannot be clicked and never matches in
                        // btnPromo_Click.
                        if (!string.IsNullOrEmpty(tenderDetail.Name))
                        {
                            lstTndr.Visible = true;
                            lstTndr.Text = tenderDetail.Name;

                            // An inactive promo is still shown, but disabled; DrawWhenDisabled and
                            // TextColorDisabled draw it with gray text.
                            lstTndr.Enabled = tenderDetail.Active;
                            // Tag now holds the Promos object, which the click handler matches.
                            lstTndr.Tag = tenderDetail;
                        }
                    }
                }

                // Show the scroll buttons if there are more promo buttons than the panel fits (15). 
                if (_promoDataFromDB.Count > 15)
                {
                    // The scroll buttons stay hidden at 15 or fewer promos. Per the designer
                    // wiring, btnScrollBottom pages down and btnScrollTop pages up.
                    btnScrollDown.Visible = true;
                    // Example: 16 promos shows all four scroll buttons, while 15 leaves them
                    // hidden as set in the designer.
                    btnScrollBottom.Visible = true;
                    btnScrollTop.Visible = true;
                    btnScrollUp.Visible = true;
                }
            }
            catch (Exception ex)
            {
                // An exception stops building at that point; buttons already added to the panel
                // stay there.
                _deboutObj.WriteException("DisplayPromoScreen.InitializeCustomComponent.SetTenders", ex, "InitializeCustomComponent");
            }
            #endregion
        }

        /// <summary>
        /// Cancel the Winform.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closes without setting PromoName, PromoID or PromoAmount.
            DialogCancel();
        }

        /// <summary>
        /// Promo is started on promo button.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void btnPromo_Click(object sender, EventArgs e)
        {
            // The as cast gives null for any sender that is not an AlohaFancyButton, which leads
            // to the cancel path below.
            var clickedButton = sender as FancyButton.AlohaFancyButton;

            // value is null so...
            if (clickedButton == null)
            {
                // ...cancel.
                DialogCancel();
                return;
            }

            // Loop through promo then store properties internally.
            for (int i = 0; i < _promoDataFromDB.Count; i++)
            {
                // The search runs over the static list, so it matches only if the button's Tag is
                // an object from the list currently stored there.
                var promo = _promoDataFromDB[i];

                // The promo is the one the clicked button's Tag holds, so promos that share a
                // name are told apart. With no match, the properties keep their defaults (null,
                // 0, 0.0) and DialogOK still runs.
                if (ReferenceEquals(promo, clickedButton.Tag))
                {
                    // Name was set to promo.Name when the button was created, so this is the
                    // promo's name.
                    PromoName = clickedButton.Name;
                    PromoID = promo.Id;
                    PromoAmount = promo.Amount;
                    // The first match wins; if the same Promos object appears twice in the list,
                    // both buttons resolve to its first position.
                    break;
                }
            }

            // Return winfform.
            this.DialogOK();
        }

        /// <summary>
        /// Magnetic card handler; does nothing on this screen.
        /// </summary>
        public override void MagCardHandler()
        {
        }

        /// <summary>
        /// parses zallenix_settings.xml for config settings (color settings).
        /// </summary>
        /// <param name="key">the key to retrieve. (ex. <key>somevalue</key>)</param>
        /// <param name="defaultString">the defaultstring to return if the key was not found.</param>
        /// <returns>System.Drawing.Color</returns>
        ///
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Known warning with exception types in try/catch")]
        private Color GetAppSettingColor(string key, string defaultString)
        {
            // Colour keys are looked up under the WelnoTix, then Client, settings nodes.
            var settingPath = AtgSettings.Instance.GetSettingByKey("WelnoTix").GetSettingByKey("Client");

            // uses the one in the zallenix_settings.xml file.
            string hexColor = settingPath.GetStringValue(key, defaultString);

            // Hex color, like #FFFFFF
            _deboutObj.Write("Parsing app setting {0}, color {1}", key, hexColor);

            // Convert.ToInt32 with base 16 accepts up to eight hex digits and an optional 0x
            // prefix, but not '#'. Example: "FF000080" wraps to -16777088, an opaque colour with
            // blue 0x80. Six digits such as "FFFFFF" leave the alpha byte at 0, which gives a
            // fully transparent colour.
            try
            {
                // Attempts to get Hex string values
                // https://msdn.microsoft.com/en-us/library/x29h1zyy(v=vs.110).aspx
                Int32 colorValue = Convert.ToInt32(hexColor, 16);

                // FromArgb unpacks the integer as AARRGGBB bytes.
                return System.Drawing.Color.FromArgb(colorValue);
            }
            catch (Exception ex)
            {
                // Non-hex text such as "Navy" raises FormatException and more than eight digits
                // raise OverflowException; either is logged before the name lookup is tried.
                _deboutObj.WriteException("AlohaActivityHandler.GetAppSettingColor", ex, "GetAppSettingColor");
            }

            // Attempts to get color names (if hex number is not set, sort of a fallback)
            // https://msdn.microsoft.com/en-us/library/iwc6hbs8(v=vs.110).aspx
            try
            {
                // FromName does not throw for an unknown name; it returns a colour whose ARGB
                // value is 0, so an unrecognised setting yields that colour rather than magenta.
                return System.Drawing.Color.FromName(hexColor);
            }
            catch (Exception ex)
            {
                // Magenta below is reached only if FromName itself throws.
                _deboutObj.WriteException("AlohaActivityHandler.GetAppSettingColor", ex, "GetAppSettingColor");
            }

            // Otherwise, just make it super obvious something is wrong.
            // This defaults to 
            // https://msdn.microsoft.com/en-us/library/system.drawing.color.magenta(v=vs.110).aspx
            return System.Drawing.Color.Magenta;
        }

        #pragma warning disable
        /// <summary>
        /// Disposes the current form resources.
        /// </summary>
        /// <param name="disposing">Disposing resources</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose, not from the
            // finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            
            // The base call disposes the form's control tree, which includes the promo buttons
            // parented to the flow panel.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required by the designer.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify.
        /// The contents of this method cannot be altered using the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplayPromoScreen));
            this.gbMain = new RalreTia.RoundedGroupBox();
            this.flowLayoutPanelWithoutScrollBar1 = new RalreTia.FlowLayoutPanelWithoutScrollBar();
            this.btnScrollUp = new FancyButton.AlohaFancyButton();
            this.btnScrollBottom = new FancyButton.AlohaFancyButton();
            this.btnScrollTop = new FancyButton.AlohaFancyButton();
            this.lblPlayerCardInfo = new System.Windows.Forms.Label();
            this.buttonCancel = new FancyButton.AlohaFancyButton();
            this.btnScrollDown = new FancyButton.AlohaFancyButton();
            this.gbMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbMain
            // 
            this.gbMain.BackColor = System.Drawing.Color.Transparent;
            this.gbMain.Controls.Add(this.flowLayoutPanelWithoutScrollBar1);
            this.gbMain.Controls.Add(this.btnScrollUp);
            this.gbMain.Controls.Add(this.btnScrollBottom);
            this.gbMain.Controls.Add(this.btnScrollTop);
            this.gbMain.Controls.Add(this.lblPlayerCardInfo);
            this.gbMain.Controls.Add(this.buttonCancel);
            this.gbMain.Controls.Add(this.btnScrollDown);
            this.gbMain.CornerRadius = 10F;
            this.gbMain.DashPattern = new float[] {
        5F,
        5F};
            this.gbMain.GradientAngle = 90F;
            this.gbMain.GradientFrom = System.Drawing.Color.Transparent;
            this.gbMain.GradientTo = System.Drawing.Color.Transparent;
            this.gbMain.GroupBackColor = System.Drawing.Color.Transparent;
            this.gbMain.GroupBorderColor = System.Drawing.Color.Transparent;
            this.gbMain.GroupBorderWidth = 1;
            this.gbMain.GroupFillType = RalreTia.RoundedGroupBox.FillType.Fill;
            this.gbMain.GroupLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.gbMain.Location = new System.Drawing.Point(12, 12);
            this.gbMain.MinimumSize = new System.Drawing.Size(55, 0);
            this.gbMain.Name = "gbMain";
            this.gbMain.SettingsName = "";
            this.gbMain.Size = new System.Drawing.Size(760, 520);
            this.gbMain.TabbedGroupBoxText = false;
            this.gbMain.TabIndex = 0;
            this.gbMain.TabStop = false;
            // 
            // flowLayoutPanelWithoutScrollBar1
            // 
            this.flowLayoutPanelWithoutScrollBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanelWithoutScrollBar1.AutoScroll = true;
            this.flowLayoutPanelWithoutScrollBar1.Location = new System.Drawing.Point(41, 42);
            this.flowLayoutPanelWithoutScrollBar1.Margin = new System.Windows.Forms.Padding(5);
            this.flowLayoutPanelWithoutScrollBar1.Name = "flowLayoutPanelWithoutScrollBar1";
            this.flowLayoutPanelWithoutScrollBar1.Padding = new System.Windows.Forms.Padding(8);
            this.flowLayoutPanelWithoutScrollBar1.Size = new System.Drawing.Size(679, 342);
            this.flowLayoutPanelWithoutScrollBar1.TabIndex = 76;
            // 
            // btnScrollUp
            // 
            this.btnScrollUp.ActualBackColor = System.Drawing.Color.Transparent;
            this.btnScrollUp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnScrollUp.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnScrollUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnScrollUp.BorderColor = System.Drawing.Color.Transparent;
            this.btnScrollUp.ButtonImage = global::WelnoTix.Properties.Resources.scrup;
            this.btnScrollUp.CornerRadius = 6;
            this.btnScrollUp.DarkColorFactor = 0.25D;
            this.btnScrollUp.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.IfSelected;
            this.btnScrollUp.DrawWhenDisabled = true;
            this.btnScrollUp.EndColor = System.Drawing.Color.DarkGray;
            this.btnScrollUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnScrollUp.IndicateSelectedButton = false;
            this.btnScrollUp.LightColorFactor = 0.75D;
            this.btnScrollUp.Location = new System.Drawing.Point(222, 392);
            this.btnScrollUp.Name = "btnScrollUp";
            this.btnScrollUp.NumberOfSteps = 1;
            this.btnScrollUp.RoundedEdgePercent = 20D;
            this.btnScrollUp.Size = new System.Drawing.Size(146, 69);
            this.btnScrollUp.StartColor = System.Drawing.Color.WhiteSmoke;
            this.btnScrollUp.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.btnScrollUp.TabIndex = 51;
            this.btnScrollUp.TextColorDisabled = System.Drawing.Color.Gray;
            this.btnScrollUp.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnScrollUp.TextTop = null;
            this.btnScrollUp.UseVisualStyleBackColor = false;
            this.btnScrollUp.Visible = false;
            this.btnScrollUp.Click += new System.EventHandler(this.btnScrollUp_Click);
            // 
            // btnScrollBottom
            // 
            this.btnScrollBottom.ActualBackColor = System.Drawing.Color.Transparent;
            this.btnScrollBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnScrollBottom.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnScrollBottom.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnScrollBottom.BorderColor = System.Drawing.Color.Transparent;
            this.btnScrollBottom.ButtonImage = global::WelnoTix.Properties.Resources.btnScrollPageDown_BackgroundImage;
            this.btnScrollBottom.CornerRadius = 6;
            this.btnScrollBottom.DarkColorFactor = 0.25D;
            this.btnScrollBottom.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.IfSelected;
            this.btnScrollBottom.DrawWhenDisabled = true;
            this.btnScrollBottom.EndColor = System.Drawing.Color.DarkGray;
            this.btnScrollBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnScrollBottom.IndicateSelectedButton = false;
            this.btnScrollBottom.LightColorFactor = 0.75D;
            this.btnScrollBottom.Location = new System.Drawing.Point(574, 392);
            this.btnScrollBottom.Name = "btnScrollBottom";
            this.btnScrollBottom.NumberOfSteps = 1;
            this.btnScrollBottom.RoundedEdgePercent = 20D;
            this.btnScrollBottom.Size = new System.Drawing.Size(146, 69);
            this.btnScrollBottom.StartColor = System.Drawing.Color.WhiteSmoke;
            this.btnScrollBottom.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.btnScrollBottom.TabIndex = 74;
            this.btnScrollBottom.TextColorDisabled = System.Drawing.Color.Gray;
            this.btnScrollBottom.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnScrollBottom.TextTop = null;
            this.btnScrollBottom.UseVisualStyleBackColor = false;
            this.btnScrollBottom.Visible = false;
            this.btnScrollBottom.Click += new System.EventHandler(this.btnScrollPageDown_Click);
            // 
            // btnScrollTop
            // 
            this.btnScrollTop.ActualBackColor = System.Drawing.Color.Transparent;
            this.btnScrollTop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnScrollTop.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnScrollTop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnScrollTop.BorderColor = System.Drawing.Color.Transparent;
            this.btnScrollTop.ButtonImage = ((System.Drawing.Image)(resources.GetObject("btnScrollTop.ButtonImage")));
            this.btnScrollTop.CornerRadius = 6;
            this.btnScrollTop.DarkColorFactor = 0.25D;
            this.btnScrollTop.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.IfSelected;
            this.btnScrollTop.DrawWhenDisabled = true;
            this.btnScrollTop.EndColor = System.Drawing.Color.DarkGray;
            this.btnScrollTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnScrollTop.IndicateSelectedButton = false;
            this.btnScrollTop.LightColorFactor = 0.75D;
            this.btnScrollTop.Location = new System.Drawing.Point(46, 392);
            this.btnScrollTop.Name = "btnScrollTop";
            this.btnScrollTop.NumberOfSteps = 1;
            this.btnScrollTop.RoundedEdgePercent = 20D;
            this.btnScrollTop.Size = new System.Drawing.Size(146, 69);
            this.btnScrollTop.StartColor = System.Drawing.Color.WhiteSmoke;
            this.btnScrollTop.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.btnScrollTop.TabIndex = 73;
            this.btnScrollTop.Text = "\r\n";
            this.btnScrollTop.TextColorDisabled = System.Drawing.Color.Gray;
            this.btnScrollTop.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnScrollTop.TextTop = null;
            this.btnScrollTop.UseVisualStyleBackColor = false;
            this.btnScrollTop.Visible = false;
            this.btnScrollTop.Click += new System.EventHandler(this.btnScrollPageUp_Click);
            // 
            // lblPlayerCardInfo
            // 
            this.lblPlayerCardInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPlayerCardInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPlayerCardInfo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPlayerCardInfo.Location = new System.Drawing.Point(3, 0);
            this.lblPlayerCardInfo.Name = "lblPlayerCardInfo";
            this.lblPlayerCardInfo.Size = new System.Drawing.Size(754, 38);
            this.lblPlayerCardInfo.TabIndex = 62;
            this.lblPlayerCardInfo.Text = "Promo Lookup";
            this.lblPlayerCardInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonCancel
            // 
            this.buttonCancel.ActualBackColor = System.Drawing.Color.Transparent;
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
            this.buttonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonCancel.BorderColor = System.Drawing.Color.Transparent;
            this.buttonCancel.ButtonImage = null;
            this.buttonCancel.CornerRadius = 6;
            this.buttonCancel.DarkColorFactor = 0.25D;
            this.buttonCancel.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.IfSelected;
            this.buttonCancel.DrawWhenDisabled = true;
            this.buttonCancel.EndColor = System.Drawing.Color.DarkGray;
            this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.IndicateSelectedButton = false;
            this.buttonCancel.LightColorFactor = 0.75D;
            this.buttonCancel.Location = new System.Drawing.Point(307, 470);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.NumberOfSteps = 1;
            this.buttonCancel.RoundedEdgePercent = 20D;
            this.buttonCancel.Size = new System.Drawing.Size(146, 50);
            this.buttonCancel.StartColor = System.Drawing.Color.WhiteSmoke;
            this.buttonCancel.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.buttonCancel.TabIndex = 50;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.buttonCancel.TextTop = null;
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // btnScrollDown
            // 
            this.btnScrollDown.ActualBackColor = System.Drawing.Color.Transparent;
            this.btnScrollDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnScrollDown.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnScrollDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnScrollDown.BorderColor = System.Drawing.Color.Transparent;
            this.btnScrollDown.ButtonImage = global::WelnoTix.Properties.Resources.scrdown;
            this.btnScrollDown.CornerRadius = 6;
            this.btnScrollDown.DarkColorFactor = 0.25D;
            this.btnScrollDown.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.IfSelected;
            this.btnScrollDown.DrawWhenDisabled = true;
            this.btnScrollDown.EndColor = System.Drawing.Color.DarkGray;
            this.btnScrollDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnScrollDown.IndicateSelectedButton = false;
            this.btnScrollDown.LightColorFactor = 0.75D;
            this.btnScrollDown.Location = new System.Drawing.Point(398, 392);
            this.btnScrollDown.Name = "btnScrollDown";
            this.btnScrollDown.NumberOfSteps = 1;
            this.btnScrollDown.RoundedEdgePercent = 20D;
            this.btnScrollDown.Size = new System.Drawing.Size(146, 69);
            this.btnScrollDown.StartColor = System.Drawing.Color.WhiteSmoke;
            this.btnScrollDown.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.btnScrollDown.TabIndex = 75;
            this.btnScrollDown.TextColorDisabled = System.Drawing.Color.Gray;
            this.btnScrollDown.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnScrollDown.TextTop = null;
            this.btnScrollDown.UseVisualStyleBackColor = false;
            this.btnScrollDown.Visible = false;
            this.btnScrollDown.Click += new System.EventHandler(this.btnScrollDown_Click);
            // 
            // DisplayPromoScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(798, 544);
            this.Controls.Add(this.gbMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "DisplayPromoScreen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.gbMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Parent of every other control; its designer background is replaced at runtime by the
        /// configured colour.
        /// </summary>
        private RalreTia.RoundedGroupBox gbMain;
        private FancyButton.AlohaFancyButton buttonCancel;
        private System.Windows.Forms.Label lblPlayerCardInfo;
        /// <summary>
        /// Scrolls one line up; it is hidden until there are more than 15 promos.
        /// </summary>
        private FancyButton.AlohaFancyButton btnScrollUp;
        private FancyButton.AlohaFancyButton btnScrollBottom;
        private FancyButton.AlohaFancyButton btnScrollTop;
        private FancyButton.AlohaFancyButton btnScrollDown;
        /// <summary>
        /// Holds the generated promo buttons and receives the scroll messages; AutoScroll gives it
        /// the scroll range those messages move through.
        /// </summary>
        private RalreTia.FlowLayoutPanelWithoutScrollBar flowLayoutPanelWithoutScrollBar1;
    }
}
