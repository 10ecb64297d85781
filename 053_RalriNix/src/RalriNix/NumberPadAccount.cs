/*
 * Shows a WinForms dialog that collects up to five values, either typed on an on-screen number pad
 * or read from a card swipe or barcode scan, and closes it through DialogOK or DialogCancel. The
 * constructor builds the controls and then calls ApplyOptions, which picks the active label/value
 * rows and records them in two parallel lists. The digit, Clear and OK handlers all index those
 * lists with currentTextEntryBox. Currency rows keep a running calculatorValue and redraw it as
 * "$0.00", while other rows append digit text. The active row is marked by a trailing "<<", which
 * UpdateValueDisplay strips before parsing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RalreTia;
using TelteBex;

namespace RalriNix 
{
    /// <summary>
    /// Results are read from the public fields and the Value1–Value5, BtnClicked and UseVoucherSlip
    /// properties once one of the handlers has called DialogOK.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]	
    public class NumberPadAccount : AtgFormBase
    {
        /// <summary>
        /// Position within targetTextBoxes and numberPadTypes, not a row number, because inactive
        /// rows are never added to either list.
        /// </summary>
        private int currentTextEntryBox;
        /// <summary>
        /// Numeric value of the active currency row; the digit handler shifts it and adds to it,
        /// and fixTextDisplay renders it.
        /// </summary>
        private double calculatorValue;
        /// <summary>
        /// Set to true in the constructor before ApplyOptions runs, so the config-driven show/hide
        /// of the search and manual-entry buttons takes place.
        /// </summary>
        private bool applyButtonVisibility;
        /// <summary>
        /// When true, the next digit press empties a prefilled row instead of appending to it; the
        /// flag is cleared after that first press.
        /// </summary>
        private bool autoClearTextBox;
        /// <summary>
        /// Static lock object, shared by every instance of the dialog, that serializes digit
        /// presses.
        /// </summary>
        private static object syncValue = new object();
        /// <summary>
        /// Value labels of the active rows in display order; kept index-aligned with
        /// numberPadTypes.
        /// </summary>
        private List<Label> targetTextBoxes;
        /// <summary>
        /// Entry type of each active row, at the same index as its label in targetTextBoxes.
        /// </summary>
        private List<NumberPadOptions.NumberPadTypes> numberPadTypes;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Buttons 0–9 all share buttonDigit_Click, which reads the digit from the button's Text.
        /// </summary>
        private FancyButton.AlohaFancyButton button1;
        private FancyButton.AlohaFancyButton button2;
        private FancyButton.AlohaFancyButton button3;
        private FancyButton.AlohaFancyButton button4;
        private FancyButton.AlohaFancyButton button5;
        private FancyButton.AlohaFancyButton button6;
        private FancyButton.AlohaFancyButton button7;
        private FancyButton.AlohaFancyButton button8;
        private FancyButton.AlohaFancyButton button9;
        private FancyButton.AlohaFancyButton button0;
        private FancyButton.AlohaFancyButton buttonCancel;
        private RalreTia.RoundedGroupBox groupBox1;
        /// <summary>
        /// Wired to buttonOK_Click, which confirms the current row and then moves to the next one.
        /// </summary>
        private FancyButton.AlohaFancyButton buttonCellOK;
        private FancyButton.AlohaFancyButton buttonClear;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.PictureBox pbLogo;
        private System.Windows.Forms.Label lblValue1;
        private System.Windows.Forms.Label lblLabel1;
        private System.Windows.Forms.Label lblValue2;
        private System.Windows.Forms.Label lblValue3;
        private System.Windows.Forms.Label lblLabel3;
        private System.Windows.Forms.Label lblValue4;
        private System.Windows.Forms.Label lblLabel4;
        private System.Windows.Forms.Label lblValue5;
        private System.Windows.Forms.Label lblLabel5;
        private System.Windows.Forms.Label lblLabel2;
        private FancyButton.AlohaFancyButton alohaFancyManualEntry;
        private FancyButton.AlohaFancyButton alohaFancyNameSearch;

        // member to store the Magcard TrackData
        public string MagcardTrackData;

        // member to store the Magcard cardAccountNumber
        public string MagCardAccountNumber;

        // member to store the BarCode receiptType number
        public string TransactionReceiptNumber;

        /// <summary>
        /// The type of data stored in TransactionReceiptNumber.
        /// </summary>
        public DaltaDex.TransactionCodeType tranCodeType = DaltaDex.TransactionCodeType.CUSTNumber;

        /// <summary>
        /// Set by the name search button just before the dialog closes.
        /// </summary>
        public bool BtnClickedName { get; private set; } = false;

        /// <summary>
        /// Set by the manual-entry button, which also sets UseVoucherSlip.
        /// </summary>
        public bool BtnClickedTransaction { get; private set; } = false;

        /// <summary>
        /// Set to true by a barcode scan or the manual-entry button; reset to false by ApplyOptions
        /// and InitDialog.
        /// </summary>
        public bool UseVoucherSlip { get; set; } = false;

        public NumberPadAccount(RalreTia.NumberPadOptions options, TelteBex.ILogWriter log)
            : base(log, nameof(NumberPadAccount))
        {
            applyButtonVisibility = true;

            // Creates the controls, so it must run before ApplyOptions reads or changes any of
            // them.
            InitializeComponent();

            targetTextBoxes = new List<Label>();
            numberPadTypes = new List<RalreTia.NumberPadOptions.NumberPadTypes>();

            
            
            // Runs only once per instance; the active-row lists are filled here and nothing later
            // refills them.
            ApplyOptions (options);

            LogWriter.Write("NumberPadAccount Enter...");
        }

        /// <summary>
        /// Applies the logo, message, colors and row setup from the options, then marks the first
        /// active row. Each row is active only when its label is non-empty. Rows are appended in
        /// order 1 to 5, so list positions skip inactive rows. For example, if only Label1 and
        /// Label3 are set, targetTextBoxes is [lblValue1, lblValue3] and index 1 edits row 3.
        /// </summary>
        private void ApplyOptions( NumberPadOptions o )
        {
            if (applyButtonVisibility)
            {
                // Config settings decide whether the name search and manual-entry buttons are
                // visible.
                bool showMemberSearchButtonSetting = DalrorexConfig.ShowMemberSearchScreen;
                if (showMemberSearchButtonSetting == true)
                {
                    alohaFancyNameSearch.Show();
                }
                else
                {
                    alohaFancyNameSearch.Hide();
                }

                bool showMemberManualEntry = DalrorexConfig.ShowManualEntryScreen;
                if (showMemberManualEntry == true)
                {
                    alohaFancyManualEntry.Show();
                }
                else
                {
                    alohaFancyManualEntry.Hide();
                }
            }

            pbLogo.Image = o.GetLogo();

            lblMessage.Text = o.Message;

            o.SetTextColorOnControl(this.Controls);

            this.BackColor = o.Background;

            groupBox1.GradientFrom = o.GradientStart;
            groupBox1.GradientTo = o.GradientEnd;
           
                // Cleared first so that only the defaults supplied for active rows appear.
                lblValue1.Text = string.Empty;
                lblValue2.Text = string.Empty;
                lblValue3.Text = string.Empty;
                lblValue4.Text = string.Empty;
                lblValue5.Text = string.Empty;

                BtnClickedName = false;
                BtnClickedTransaction = false;

                UseVoucherSlip = false;

            if ( ! string.IsNullOrEmpty( o.Label1 ) ) 
            {
                lblLabel1.Text = o.Label1;
                targetTextBoxes.Add(lblValue1);
                numberPadTypes.Add(o.Type1);

                if ( ! string.IsNullOrEmpty( o.Default1 ) ) 
                {
                    if ( o.Type1 == NumberPadOptions.NumberPadTypes.Currency ) 
                    {
                        double cost = Convert.ToDouble( o.Default1 );
                        lblValue1.Text = string.Format("${0:0.00}", cost );
                    }
                    else 
                    {
                        lblValue1.Text = o.Default1;
                    }
                }
            } 
            else 
            {
                lblLabel1.Visible = false;
                lblValue1.Visible = false;
            }

            if ( ! string.IsNullOrEmpty( o.Label2 ) ) 
            {
                lblLabel2.Text = o.Label2;
                targetTextBoxes.Add(lblValue2);
                numberPadTypes.Add(o.Type2);

                if ( ! string.IsNullOrEmpty( o.Default2 ) ) 
                {
                    if ( o.Type2 == NumberPadOptions.NumberPadTypes.Currency ) 
                    {
                        double cost = Convert.ToDouble( o.Default2 );
                        lblValue2.Text = string.Format("${0:0.00}", cost );                
                    }
                    else
                    {
                        lblValue2.Text = o.Default2;
                    }
                }
            } 
            else 
            {
                lblLabel2.Visible = false;
                lblValue2.Visible = false;
            }

            if ( ! string.IsNullOrEmpty( o.Label3 ) ) 
            {
                lblLabel3.Text = o.Label3;
                targetTextBoxes.Add(lblValue3);
                numberPadTypes.Add(o.Type3);
                
                if ( ! string.IsNullOrEmpty( o.Default3 ) ) 
                {
                    if ( o.Type3 == NumberPadOptions.NumberPadTypes.Currency ) 
                    {
                        double cost = Convert.ToDouble( o.Default3 );
                        lblValue3.Text = string.Format("${0:0.00}", cost );                                
                    }
                    else
                    {
                        lblValue3.Text = o.Default3;
                    }
                }
            } 
            else 
            {
                lblLabel3.Visible = false;
                lblValue3.Visible = false;
            }

            if ( ! string.IsNullOrEmpty( o.Label4 ) ) 
            {
                lblLabel4.Text = o.Label4;
                targetTextBoxes.Add(lblValue4);
                numberPadTypes.Add(o.Type4);
                
                if ( ! string.IsNullOrEmpty( o.Default4 ) ) 
                {
                    if ( o.Type4 == NumberPadOptions.NumberPadTypes.Currency ) 
                    {
                        double cost = Convert.ToDouble( o.Default4 );
                        lblValue4.Text = string.Format("${0:0.00}", cost );                            
                    } 
                    else
                    {
                        lblValue4.Text = o.Default4;
                    }
                }
            } 
            else 
            {
                lblLabel4.Visible = false;
                lblValue4.Visible = false;
            }
            

            if ( ! string.IsNullOrEmpty( o.Label5 ) ) 
            {
                lblLabel5.Text = o.Label5;
                targetTextBoxes.Add(lblValue5);
                numberPadTypes.Add(o.Type5);
                
                if ( ! string.IsNullOrEmpty( o.Default5 ) ) 
                {
                    if ( o.Type5 == NumberPadOptions.NumberPadTypes.Currency ) 
                    {
                        double cost = Convert.ToDouble( o.Default5 );
                        lblValue5.Text = string.Format("${0:0.00}", cost );                                        
                    }
                    else
                    {
                        lblValue5.Text = o.Default5;
                    }
                }
            } 
            else 
            {
                lblLabel5.Visible = false;
                lblValue5.Visible = false;
            }

            // Requires at least one active row; with none, this index is out of range. A prefilled
            // first row is cleared on its first digit press.
            if ( ! string.IsNullOrEmpty( targetTextBoxes[currentTextEntryBox].Text ) )
            {
                autoClearTextBox = true;
            }

            // Parses and reformats the first row, then appends the "<<" marker.
            UpdateValueDisplay();
            MarkActiveEntry();
       }

        /// <summary>
        /// Takes the account number from the configured track of the swiped data, puts it in Value1
        /// and closes the dialog at once, without going through the typed rows.
        /// </summary>
        public override void MagCardHandler()
        {
            AppLogging.PosLogger.GetLogWriter().Write("NumberPadAccount.MagCardHandler Fired");

            string cardAccountNumber = Utils.GetCardNumberFromTrack( MagCardData.TrackData,
				GetTrackNumber());
            AppLogging.PosLogger.GetLogWriter().Write( "cardnumber length: {0}, trackData length {1}",
				cardAccountNumber?.Length ?? 0, MagCardData.TrackData?.Length ?? 0 );

            MagCardAccountNumber = cardAccountNumber;
            Value1 = MagCardAccountNumber;
            // Pumps pending window messages before DialogOK closes the dialog.
            Application.DoEvents();

            MagcardTrackData = MagCardData.TrackData;
            DialogOK();
        }

        /// <summary>
        /// A setting value of 1 selects Track1; any other value, including the default of 2,
        /// selects Track2.
        /// </summary>
        private TrackNumber GetTrackNumber()
        {
            int trackToGet = AtgSettings.Instance.GetIntValue("ZallenixLoyalty.LoyaltyProviders.Dalrorex.Client.UsingTrackNumber", 2);
            TrackNumber trackNumber = TrackNumber.Track2; // default to track 2
            if (trackToGet == 1)
            {
                trackNumber = TrackNumber.Track1;
            }

            return trackNumber;
        }

        /// <summary>
        /// Splits the scanned data by position. The first BarCodeAccountLength characters become
        /// the account number (Value1), and the next BarTransactionLength characters become the
        /// receipt number (Value2). With lengths 10 and 6, that is characters 0–9 and 10–15.
        /// </summary>
        public override void BarCodeHandler()
        {
            AppLogging.PosLogger.GetLogWriter().Write( 2, "BarCode length {0}", MagCardData.TrackData?.Length ?? 0 );
            try
            {
                // Set before parsing, so it stays true even if the parse below fails.
                UseVoucherSlip = true;

                int barCodeLength = DalrorexConfig.BarCodeAccountLength;
                AppLogging.PosLogger.GetLogWriter().Write(2, "The barCodeLength = {0}", barCodeLength);

                // If the data is null or shorter than a requested length, Substring throws here or
                // at the receipt step. The catch logs it, and the dialog stays open.
                MagCardAccountNumber = MagCardData.TrackData.Substring(0, barCodeLength);
                AppLogging.PosLogger.GetLogWriter().Write(2, "The MagCardAccountNumber length = {0}", MagCardAccountNumber.Length);
       
                Value1 = MagCardAccountNumber;

                int tranactionCodeLentgh = DalrorexConfig.BarTransactionLength;
                AppLogging.PosLogger.GetLogWriter().Write(2, "The tranactionCodeLentgh = {0}", tranactionCodeLentgh);

                TransactionReceiptNumber = MagCardData.TrackData.Substring(barCodeLength, tranactionCodeLentgh);
                AppLogging.PosLogger.GetLogWriter().Write(2, "The TransactionReceiptNumber = {0}", TransactionReceiptNumber);

                Value2 = TransactionReceiptNumber;
                tranCodeType = DaltaDex.TransactionCodeType.CUSTNumber;
                AppLogging.PosLogger.GetLogWriter().Write(2, "The codeType = {0}", tranCodeType);

                Application.DoEvents();

                MagcardTrackData = MagCardData.TrackData;
                DialogOK();
            }
            catch (Exception ex)
            {
                AppLogging.PosLogger.LogException("BarCodeHandler", ex);
            }     
        }

        /// <summary>
        /// Normalizes the active row. It removes the "&lt;&lt;" marker and a leading '$', then
        /// parses the rest; text that does not parse gives 0. Currency rows are then redrawn, so
        /// "$1.23&lt;&lt;" becomes 1.23 and shows as "$1.23". Other rows keep the stripped text.
        /// </summary>
        private void UpdateValueDisplay()
        {
            string targetText = targetTextBoxes[currentTextEntryBox].Text;
            if ( targetText.EndsWith( "<<" ) ) 
            {
                targetText = targetText.Substring( 0, targetText.Length - 2 );
            }
            
            targetText = targetText.TrimStart('$');

            targetTextBoxes[currentTextEntryBox].Text = targetText;

            try 
            {
                calculatorValue = Convert.ToDouble( targetText );
            }
            catch ( Exception ) 
            {
                calculatorValue = 0.0;
            }

            fixTextDisplay();
        }

        /// <summary>
        /// Redraws currency rows from calculatorValue before appending the marker, so the marker
        /// never builds up on top of older text.
        /// </summary>
        private void MarkActiveEntry()
        {
            fixTextDisplay();
            targetTextBoxes[currentTextEntryBox].Text += "<<";
        }

        /// <summary>
        /// Only currency rows are reformatted; other rows keep their literal digit text.
        /// </summary>
        private void fixTextDisplay()
        {
            if ( numberPadTypes[currentTextEntryBox] == NumberPadOptions.NumberPadTypes.Currency ) 
            {   
                targetTextBoxes[currentTextEntryBox].Text = string.Format("${0:0.00}", calculatorValue );                
            } 
        }

        /// <summary>
        /// Currency rows fill from the right in cents. The value is multiplied by 10 and the digit
        /// is added as hundredths, so 1.23 followed by a 4 gives 12.30 + 0.04 = 12.34, shown as
        /// "$12.34". Other rows strip the marker, append the digit and re-mark.
        /// </summary>
        private void buttonDigit_Click( object o, EventArgs aa )
        {
            lock ( syncValue ) 
            {
                if ( autoClearTextBox ) 
                {
                    targetTextBoxes[currentTextEntryBox].Text = string.Empty;
                    calculatorValue = 0.0;
                    autoClearTextBox = false;
                }
                FancyButton.AlohaFancyButton button = ( FancyButton.AlohaFancyButton ) o;
                if ( numberPadTypes[currentTextEntryBox] == NumberPadOptions.NumberPadTypes.Currency ) 
                {
                    // Double arithmetic; the two-decimal format hides small binary rounding in the
                    // displayed text.
                    calculatorValue *= 10.0;
                    calculatorValue += Convert.ToDouble( button.Text ) * 0.01;
                    MarkActiveEntry();
                } 
                else 
                {
                    // Removes the "<<" marker so that the digit is appended to the value, not
                    // after the marker.
                    UpdateValueDisplay();
                    targetTextBoxes[currentTextEntryBox].Text += button.Text;
                    MarkActiveEntry();
                }
            }
        }

        /// <summary>
        /// Empties only the active row; a currency row then shows "$0.00&lt;&lt;".
        /// </summary>
        private void buttonClear_Click( object o, EventArgs aa )
        {
            calculatorValue = 0.0;
            targetTextBoxes[currentTextEntryBox].Text = string.Empty;
            
            MarkActiveEntry();
        }

        /// <summary>
        /// Confirms the current row and moves to the next active one. UpdateValueDisplay runs first
        /// so that the confirmed row loses its marker. After the last active row, all five value
        /// labels are copied, with any leading '$' removed ("$12.34" becomes "12.34"); inactive
        /// rows give empty strings.
        /// </summary>
        private void buttonOK_Click( object o, EventArgs aa )
        {
            UpdateValueDisplay();
            currentTextEntryBox++;
            calculatorValue = 0.0;
            if ( currentTextEntryBox >= targetTextBoxes.Count ) 
            {
                Value1 = lblValue1.Text.TrimStart( '$');
                Value2 = lblValue2.Text.TrimStart( '$');
                Value3 = lblValue3.Text.TrimStart( '$');
                Value4 = lblValue4.Text.TrimStart( '$');
                Value5 = lblValue5.Text.TrimStart('$');
                DialogOK();   
                return;
            }
            
            // A prefilled next row gets the same treatment as the first row in ApplyOptions: its
            // value is parsed, and the first digit replaces it.
            if ( ! string.IsNullOrEmpty( targetTextBoxes[currentTextEntryBox].Text ) ) 
            {
                UpdateValueDisplay();
                autoClearTextBox = true;
            }
            
            MarkActiveEntry();
        }

        /// <summary>
        /// Logs entry and exit around DialogCancel. An exception from DialogCancel is logged here
        /// and not passed on.
        /// </summary>
        private void buttonCancel_Click(object o, EventArgs aa)
        {
            try
            {
                AppLogging.PosLogger.GetLogWriter().Write("buttonCancel_Click entering.");

                DialogCancel();
            }
            catch (Exception ex)
            {
                AppLogging.PosLogger.GetLogWriter().WriteException("buttonCancel_Click exception", ex);
            }
            finally
            {
                AppLogging.PosLogger.GetLogWriter().Write("buttonCancel_Click exiting.");
            }
        }

        /// <summary>
        /// Filled by buttonOK_Click, MagCardHandler (Value1 only) or BarCodeHandler (Value1 and
        /// Value2); InitDialog sets all five to empty.
        /// </summary>
        public string Value1 { get; private set; }
        public string Value2 { get; private set; }
        public string Value3 { get; private set; }
        public string Value4 { get; private set; }
        public string Value5 { get; private set; }

        

        /// <summary>
        /// Closes the dialog with only BtnClickedName set; no row values are copied.
        /// </summary>
        private void alohaFancyNameSearch_Click( object o, EventArgs aa )
        {
            BtnClickedName = true;

            DialogOK();
        }

        /// <summary>
        /// Closes the dialog with BtnClickedTransaction and UseVoucherSlip set; no row values are
        /// copied.
        /// </summary>
        private void alohaFancyManualEntry_Click( object o, EventArgs aa )
        {
            BtnClickedTransaction = true;
            UseVoucherSlip = true;

            DialogOK();
        }
         

        
        /// <summary>
        /// Both Show overloads call InitDialog after the base Show, so every display starts from
        /// the first active row with results and flags reset.
        /// </summary>
        public override void Show()
        {
            base.Show();
            InitDialog();
        }

        public override void Show( IWin32Window owner )
        {
            base.Show( owner );
            InitDialog();
        }

        /// <summary>
        /// Resets the entry position, calculator, row texts, results and flags. This also clears
        /// any defaults and the "&lt;&lt;" marker written by ApplyOptions; the active-row lists are
        /// kept.
        /// </summary>
        private void InitDialog()
        {
            currentTextEntryBox = 0;
            calculatorValue = 0.0;

            lblValue1.Text = string.Empty;
            lblValue2.Text = string.Empty;
            lblValue3.Text = string.Empty;
            lblValue4.Text = string.Empty;
            lblValue5.Text = string.Empty;

            Value1 = string.Empty;
            Value2 = string.Empty;
            Value3 = string.Empty;
            Value4 = string.Empty;
            Value5 = string.Empty;

            BtnClickedName = false;
            BtnClickedTransaction = false;

            UseVoucherSlip = false;
        }
        
        /// <summary>
        /// Releases the components container when present, then lets the base form dispose its
        /// controls.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
                components.Dispose();
            
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer layout: every control sits inside groupBox1. Each button's Click is wired to
        /// the handler that drives the row lists, and the resource manager supplies the background
        /// images of the manual-entry, name search and cancel buttons.
        /// </summary>
        private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager componentResourceManager =
				new System.ComponentModel.ComponentResourceManager(typeof(NumberPadAccount));
			this.groupBox1 = new RalreTia.RoundedGroupBox();
			this.alohaFancyManualEntry = new FancyButton.AlohaFancyButton();
			this.alohaFancyNameSearch = new FancyButton.AlohaFancyButton();
			this.lblValue5 = new System.Windows.Forms.Label();
			this.lblLabel5 = new System.Windows.Forms.Label();
			this.lblValue2 = new System.Windows.Forms.Label();
			this.lblLabel2 = new System.Windows.Forms.Label();
			this.lblValue3 = new System.Windows.Forms.Label();
			this.lblLabel3 = new System.Windows.Forms.Label();
			this.lblValue4 = new System.Windows.Forms.Label();
			this.lblLabel4 = new System.Windows.Forms.Label();
			this.lblValue1 = new System.Windows.Forms.Label();
			this.lblLabel1 = new System.Windows.Forms.Label();
			this.lblMessage = new System.Windows.Forms.Label();
			this.pbLogo = new System.Windows.Forms.PictureBox();
			this.buttonCellOK = new FancyButton.AlohaFancyButton();
			this.buttonClear = new FancyButton.AlohaFancyButton();
			this.buttonCancel = new FancyButton.AlohaFancyButton();
			this.button0 = new FancyButton.AlohaFancyButton();
			this.button9 = new FancyButton.AlohaFancyButton();
			this.button8 = new FancyButton.AlohaFancyButton();
			this.button7 = new FancyButton.AlohaFancyButton();
			this.button6 = new FancyButton.AlohaFancyButton();
			this.button5 = new FancyButton.AlohaFancyButton();
			this.button4 = new FancyButton.AlohaFancyButton();
			this.button3 = new FancyButton.AlohaFancyButton();
			this.button2 = new FancyButton.AlohaFancyButton();
			this.button1 = new FancyButton.AlohaFancyButton();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) (this.pbLogo)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.Color.Empty;
			this.groupBox1.Controls.Add(this.alohaFancyManualEntry);
			this.groupBox1.Controls.Add(this.alohaFancyNameSearch);
			this.groupBox1.Controls.Add(this.lblValue5);
			this.groupBox1.Controls.Add(this.lblLabel5);
			this.groupBox1.Controls.Add(this.lblValue2);
			this.groupBox1.Controls.Add(this.lblLabel2);
			this.groupBox1.Controls.Add(this.lblValue3);
			this.groupBox1.Controls.Add(this.lblLabel3);
			this.groupBox1.Controls.Add(this.lblValue4);
			this.groupBox1.Controls.Add(this.lblLabel4);
			this.groupBox1.Controls.Add(this.lblValue1);
			this.groupBox1.Controls.Add(this.lblLabel1);
			this.groupBox1.Controls.Add(this.lblMessage);
			this.groupBox1.Controls.Add(this.pbLogo);
			this.groupBox1.Controls.Add(this.buttonCellOK);
			this.groupBox1.Controls.Add(this.buttonClear);
			this.groupBox1.Controls.Add(this.buttonCancel);
			this.groupBox1.Controls.Add(this.button0);
			this.groupBox1.Controls.Add(this.button9);
			this.groupBox1.Controls.Add(this.button8);
			this.groupBox1.Controls.Add(this.button7);
			this.groupBox1.Controls.Add(this.button6);
			this.groupBox1.Controls.Add(this.button5);
			this.groupBox1.Controls.Add(this.button4);
			this.groupBox1.Controls.Add(this.button3);
			this.groupBox1.Controls.Add(this.button2);
			this.groupBox1.Controls.Add(this.button1);
			this.groupBox1.CornerRadius = 10F;
			this.groupBox1.DashPattern = new float[] {
			                                         	5F,
			                                         	5F
			                                         };
			this.groupBox1.GradientAngle = 90F;
			this.groupBox1.GradientFrom = System.Drawing.Color.Empty;
			this.groupBox1.GradientTo = System.Drawing.Color.Empty;
			this.groupBox1.GroupBackColor = System.Drawing.Color.Empty;
			this.groupBox1.GroupBorderColor = System.Drawing.Color.Empty;
			this.groupBox1.GroupBorderWidth = 1;
			this.groupBox1.GroupFillType = RalreTia.RoundedGroupBox.FillType.LinearGradient;
			this.groupBox1.GroupLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			this.groupBox1.Location = new System.Drawing.Point(12, 4);
			this.groupBox1.MinimumSize = new System.Drawing.Size(55, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.SettingsName = "";
			this.groupBox1.Size = new System.Drawing.Size(774, 582);
			this.groupBox1.TabbedGroupBoxText = false;
			this.groupBox1.TabIndex = 49;
			this.groupBox1.TabStop = false;
			// 
			// alohaFancyManualEntry
			// 
			this.alohaFancyManualEntry.ActualBackColor = System.Drawing.Color.Empty;
			this.alohaFancyManualEntry.BackColor = System.Drawing.SystemColors.ControlLight;
			this.alohaFancyManualEntry.BackgroundImage =
				((System.Drawing.Image) (componentResourceManager.GetObject("alohaFancyManualEntry.BackgroundImage")));
			this.alohaFancyManualEntry.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.alohaFancyManualEntry.BorderColor = System.Drawing.Color.Empty;
			this.alohaFancyManualEntry.ButtonImage = null;
			this.alohaFancyManualEntry.CornerRadius = 6;
			this.alohaFancyManualEntry.DarkColorFactor = 0.25;
			this.alohaFancyManualEntry.DrawForegroundMode =
				FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
			this.alohaFancyManualEntry.DrawWhenDisabled = true;
			this.alohaFancyManualEntry.EndColor = System.Drawing.Color.Empty;
			this.alohaFancyManualEntry.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold,
			                                                          System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.alohaFancyManualEntry.IndicateSelectedButton = false;
			this.alohaFancyManualEntry.LightColorFactor = 0.75;
			this.alohaFancyManualEntry.Location = new System.Drawing.Point(34, 329);
			this.alohaFancyManualEntry.Name = "alohaFancyManualEntry";
			this.alohaFancyManualEntry.NumberOfSteps = 1;
			this.alohaFancyManualEntry.RoundedEdgePercent = 20;
			this.alohaFancyManualEntry.Size = new System.Drawing.Size(233, 65);
			this.alohaFancyManualEntry.StartColor = System.Drawing.Color.Empty;
			this.alohaFancyManualEntry.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
			this.alohaFancyManualEntry.TabIndex = 65;
			this.alohaFancyManualEntry.Text = "Enter Voucher Manually";
			this.alohaFancyManualEntry.TextColorDisabled = System.Drawing.Color.Gray;
			this.alohaFancyManualEntry.TextTop = null;
			this.alohaFancyManualEntry.UseVisualStyleBackColor = false;
			this.alohaFancyManualEntry.Click += new System.EventHandler(this.alohaFancyManualEntry_Click);
			// 
			// alohaFancyNameSearch
			// 
			this.alohaFancyNameSearch.ActualBackColor = System.Drawing.Color.Empty;
			this.alohaFancyNameSearch.BackColor = System.Drawing.SystemColors.ControlLight;
			this.alohaFancyNameSearch.BackgroundImage =
				((System.Drawing.Image) (componentResourceManager.GetObject("alohaFancyNameSearch.BackgroundImage")));
			this.alohaFancyNameSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.alohaFancyNameSearch.BorderColor = System.Drawing.Color.Empty;
			this.alohaFancyNameSearch.ButtonImage = null;
			this.alohaFancyNameSearch.CornerRadius = 6;
			this.alohaFancyNameSearch.DarkColorFactor = 0.25;
			this.alohaFancyNameSearch.DrawForegroundMode =
				FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
			this.alohaFancyNameSearch.DrawWhenDisabled = true;
			this.alohaFancyNameSearch.EndColor = System.Drawing.Color.Empty;
			this.alohaFancyNameSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold,
			                                                         System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.alohaFancyNameSearch.IndicateSelectedButton = false;
			this.alohaFancyNameSearch.LightColorFactor = 0.75;
			this.alohaFancyNameSearch.Location = new System.Drawing.Point(34, 263);
			this.alohaFancyNameSearch.Name = "alohaFancyNameSearch";
			this.alohaFancyNameSearch.NumberOfSteps = 1;
			this.alohaFancyNameSearch.RoundedEdgePercent = 20;
			this.alohaFancyNameSearch.Size = new System.Drawing.Size(233, 60);
			this.alohaFancyNameSearch.StartColor = System.Drawing.Color.Empty;
			this.alohaFancyNameSearch.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
			this.alohaFancyNameSearch.TabIndex = 64;
			this.alohaFancyNameSearch.Text = "Enter Name";
			this.alohaFancyNameSearch.TextColorDisabled = System.Drawing.Color.Gray;
			this.alohaFancyNameSearch.TextTop = null;
			this.alohaFancyNameSearch.UseVisualStyleBackColor = false;
			this.alohaFancyNameSearch.Click += new System.EventHandler(this.alohaFancyNameSearch_Click);
			// 
			// lblValue5
			// 
			this.lblValue5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular,
			                                              System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblValue5.Location = new System.Drawing.Point(399, 234);
			this.lblValue5.Name = "lblValue5";
			this.lblValue5.Size = new System.Drawing.Size(357, 18);
			this.lblValue5.TabIndex = 62;
			this.lblValue5.Text = "Value 5";
			this.lblValue5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblLabel5
			// 
			this.lblLabel5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular,
			                                              System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblLabel5.Location = new System.Drawing.Point(19, 234);
			this.lblLabel5.Name = "lblLabel5";
			this.lblLabel5.Size = new System.Drawing.Size(357, 18);
			this.lblLabel5.TabIndex = 61;
			this.lblLabel5.Text = "Label 5";
			this.lblLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblValue2
			// 
			this.lblValue2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular,
			                                              System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblValue2.Location = new System.Drawing.Point(399, 150);
			this.lblValue2.Name = "lblValue2";
			this.lblValue2.Size = new System.Drawing.Size(357, 18);
			this.lblValue2.TabIndex = 60;
			this.lblValue2.Text = "Value 2";
			this.lblValue2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblLabel2
			// 
			this.lblLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular,
			                                              System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblLabel2.Location = new System.Drawing.Point(19, 150);
			this.lblLabel2.Name = "lblLabel2";
			this.lblLabel2.Size = new System.Drawing.Size(357, 18);
			this.lblLabel2.TabIndex = 59;
			this.lblLabel2.Text = "Label 2";
			this.lblLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblValue3
			// 
			this.lblValue3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular,
			                                              System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblValue3.Location = new System.Drawing.Point(399, 178);
			this.lblValue3.Name = "lblValue3";
			this.lblValue3.Size = new System.Drawing.Size(357, 18);
			this.lblValue3.TabIndex = 58;
			this.lblValue3.Text = "Value 3";
			this.lblValue3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblLabel3
			// 
			this.lblLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular,
			                                              System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblLabel3.Location = new System.Drawing.Point(19, 178);
			this.lblLabel3.Name = "lblLabel3";
			this.lblLabel3.Size = new System.Drawing.Size(357, 18);
			this.lblLabel3.TabIndex = 57;
			this.lblLabel3.Text = "Label 3";
			this.lblLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblValue4
			// 
			this.lblValue4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular,
			                                              System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblValue4.Location = new System.Drawing.Point(399, 206);
			this.lblValue4.Name = "lblValue4";
			this.lblValue4.Size = new System.Drawing.Size(357, 18);
			this.lblValue4.TabIndex = 56;
			this.lblValue4.Text = "Value 4";
			this.lblValue4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblLabel4
			// 
			this.lblLabel4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular,
			                                              System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblLabel4.Location = new System.Drawing.Point(19, 206);
			this.lblLabel4.Name = "lblLabel4";
			this.lblLabel4.Size = new System.Drawing.Size(357, 18);
			this.lblLabel4.TabIndex = 55;
			this.lblLabel4.Text = "Label 4";
			this.lblLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblValue1
			// 
			this.lblValue1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular,
			                                              System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblValue1.Location = new System.Drawing.Point(399, 122);
			this.lblValue1.Name = "lblValue1";
			this.lblValue1.Size = new System.Drawing.Size(357, 18);
			this.lblValue1.TabIndex = 54;
			this.lblValue1.Text = "Value 1";
			this.lblValue1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblLabel1
			// 
			this.lblLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular,
			                                              System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblLabel1.Location = new System.Drawing.Point(19, 122);
			this.lblLabel1.Name = "lblLabel1";
			this.lblLabel1.Size = new System.Drawing.Size(357, 18);
			this.lblLabel1.TabIndex = 53;
			this.lblLabel1.Text = "Label 1";
			this.lblLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblMessage
			// 
			this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular,
			                                               System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblMessage.Location = new System.Drawing.Point(6, 88);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(762, 24);
			this.lblMessage.TabIndex = 52;
			this.lblMessage.Text = "Dialog Message";
			this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pbLogo
			// 
			this.pbLogo.Location = new System.Drawing.Point(10, 10);
			this.pbLogo.Name = "pbLogo";
			this.pbLogo.Size = new System.Drawing.Size(758, 75);
			this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pbLogo.TabIndex = 51;
			this.pbLogo.TabStop = false;
			// 
			// buttonCellOK
			// 
			this.buttonCellOK.ActualBackColor = System.Drawing.Color.Empty;
			this.buttonCellOK.BackColor = System.Drawing.SystemColors.ControlLight;
			this.buttonCellOK.BorderColor = System.Drawing.Color.Empty;
			this.buttonCellOK.ButtonImage = null;
			this.buttonCellOK.CornerRadius = 6;
			this.buttonCellOK.DarkColorFactor = 0.25;
			this.buttonCellOK.DrawForegroundMode =
				FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
			this.buttonCellOK.DrawWhenDisabled = true;
			this.buttonCellOK.EndColor = System.Drawing.Color.Empty;
			this.buttonCellOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.buttonCellOK.ForeColor = System.Drawing.Color.Green;
			this.buttonCellOK.IndicateSelectedButton = false;
			this.buttonCellOK.LightColorFactor = 0.75;
			this.buttonCellOK.Location = new System.Drawing.Point(426, 456);
			this.buttonCellOK.Name = "buttonCellOK";
			this.buttonCellOK.NumberOfSteps = 1;
			this.buttonCellOK.RoundedEdgePercent = 20;
			this.buttonCellOK.Size = new System.Drawing.Size(65, 65);
			this.buttonCellOK.StartColor = System.Drawing.Color.Empty;
			this.buttonCellOK.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
			this.buttonCellOK.TabIndex = 50;
			this.buttonCellOK.Text = "OK";
			this.buttonCellOK.TextColorDisabled = System.Drawing.Color.Gray;
			this.buttonCellOK.TextTop = null;
			this.buttonCellOK.UseVisualStyleBackColor = false;
			this.buttonCellOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonClear
			// 
			this.buttonClear.ActualBackColor = System.Drawing.Color.Empty;
			this.buttonClear.BackColor = System.Drawing.SystemColors.ControlLight;
			this.buttonClear.BorderColor = System.Drawing.Color.Empty;
			this.buttonClear.ButtonImage = null;
			this.buttonClear.CornerRadius = 6;
			this.buttonClear.DarkColorFactor = 0.25;
			this.buttonClear.DrawForegroundMode =
				FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
			this.buttonClear.DrawWhenDisabled = true;
			this.buttonClear.EndColor = System.Drawing.Color.Empty;
			this.buttonClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.buttonClear.ForeColor = System.Drawing.Color.Blue;
			this.buttonClear.IndicateSelectedButton = false;
			this.buttonClear.LightColorFactor = 0.75;
			this.buttonClear.Location = new System.Drawing.Point(284, 456);
			this.buttonClear.Name = "buttonClear";
			this.buttonClear.NumberOfSteps = 1;
			this.buttonClear.RoundedEdgePercent = 20;
			this.buttonClear.Size = new System.Drawing.Size(65, 65);
			this.buttonClear.StartColor = System.Drawing.Color.Empty;
			this.buttonClear.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
			this.buttonClear.TabIndex = 49;
			this.buttonClear.Text = "Clear";
			this.buttonClear.TextColorDisabled = System.Drawing.Color.Gray;
			this.buttonClear.TextTop = null;
			this.buttonClear.UseVisualStyleBackColor = false;
			this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.ActualBackColor = System.Drawing.Color.Empty;
			this.buttonCancel.BackColor = System.Drawing.SystemColors.ControlLight;
			this.buttonCancel.BackgroundImage =
				((System.Drawing.Image) (componentResourceManager.GetObject("buttonCancel.BackgroundImage")));
			this.buttonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.buttonCancel.BorderColor = System.Drawing.Color.Empty;
			this.buttonCancel.ButtonImage = null;
			this.buttonCancel.CornerRadius = 6;
			this.buttonCancel.DarkColorFactor = 0.25;
			this.buttonCancel.DrawForegroundMode =
				FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
			this.buttonCancel.DrawWhenDisabled = true;
			this.buttonCancel.EndColor = System.Drawing.Color.Empty;
			this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold,
			                                                 System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.buttonCancel.IndicateSelectedButton = false;
			this.buttonCancel.LightColorFactor = 0.75;
			this.buttonCancel.Location = new System.Drawing.Point(335, 522);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.NumberOfSteps = 1;
			this.buttonCancel.RoundedEdgePercent = 20;
			this.buttonCancel.Size = new System.Drawing.Size(105, 45);
			this.buttonCancel.StartColor = System.Drawing.Color.Empty;
			this.buttonCancel.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
			this.buttonCancel.TabIndex = 47;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.TextColorDisabled = System.Drawing.Color.Gray;
			this.buttonCancel.TextTop = null;
			this.buttonCancel.UseVisualStyleBackColor = false;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// button0
			// 
			this.button0.ActualBackColor = System.Drawing.Color.Empty;
			this.button0.BackColor = System.Drawing.SystemColors.ControlLight;
			this.button0.BorderColor = System.Drawing.Color.Empty;
			this.button0.ButtonImage = null;
			this.button0.CornerRadius = 6;
			this.button0.DarkColorFactor = 0.25;
			this.button0.DrawForegroundMode =
				FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
			this.button0.DrawWhenDisabled = true;
			this.button0.EndColor = System.Drawing.Color.Empty;
			this.button0.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.button0.IndicateSelectedButton = false;
			this.button0.LightColorFactor = 0.75;
			this.button0.Location = new System.Drawing.Point(355, 456);
			this.button0.Name = "button0";
			this.button0.NumberOfSteps = 1;
			this.button0.RoundedEdgePercent = 20;
			this.button0.Size = new System.Drawing.Size(65, 65);
			this.button0.StartColor = System.Drawing.Color.Empty;
			this.button0.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
			this.button0.TabIndex = 9;
			this.button0.Text = "0";
			this.button0.TextColorDisabled = System.Drawing.Color.Gray;
			this.button0.TextTop = null;
			this.button0.UseVisualStyleBackColor = false;
			this.button0.Click += new System.EventHandler(this.buttonDigit_Click);
			// 
			// button9
			// 
			this.button9.ActualBackColor = System.Drawing.Color.Empty;
			this.button9.BackColor = System.Drawing.SystemColors.ControlLight;
			this.button9.BorderColor = System.Drawing.Color.Empty;
			this.button9.ButtonImage = null;
			this.button9.CornerRadius = 6;
			this.button9.DarkColorFactor = 0.25;
			this.button9.DrawForegroundMode =
				FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
			this.button9.DrawWhenDisabled = true;
			this.button9.EndColor = System.Drawing.Color.Empty;
			this.button9.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.button9.IndicateSelectedButton = false;
			this.button9.LightColorFactor = 0.75;
			this.button9.Location = new System.Drawing.Point(426, 390);
			this.button9.Name = "button9";
			this.button9.NumberOfSteps = 1;
			this.button9.RoundedEdgePercent = 20;
			this.button9.Size = new System.Drawing.Size(65, 65);
			this.button9.StartColor = System.Drawing.Color.Empty;
			this.button9.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
			this.button9.TabIndex = 8;
			this.button9.Text = "9";
			this.button9.TextColorDisabled = System.Drawing.Color.Gray;
			this.button9.TextTop = null;
			this.button9.UseVisualStyleBackColor = false;
			this.button9.Click += new System.EventHandler(this.buttonDigit_Click);
			// 
			// button8
			// 
			this.button8.ActualBackColor = System.Drawing.Color.Empty;
			this.button8.BackColor = System.Drawing.SystemColors.ControlLight;
			this.button8.BorderColor = System.Drawing.Color.Empty;
			this.button8.ButtonImage = null;
			this.button8.CornerRadius = 6;
			this.button8.DarkColorFactor = 0.25;
			this.button8.DrawForegroundMode =
				FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
			this.button8.DrawWhenDisabled = true;
			this.button8.EndColor = System.Drawing.Color.Empty;
			this.button8.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.button8.IndicateSelectedButton = false;
			this.button8.LightColorFactor = 0.75;
			this.button8.Location = new System.Drawing.Point(355, 390);
			this.button8.Name = "button8";
			this.button8.NumberOfSteps = 1;
			this.button8.RoundedEdgePercent = 20;
			this.button8.Size = new System.Drawing.Size(65, 65);
			this.button8.StartColor = System.Drawing.Color.Empty;
			this.button8.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
			this.button8.TabIndex = 7;
			this.button8.Text = "8";
			this.button8.TextColorDisabled = System.Drawing.Color.Gray;
			this.button8.TextTop = null;
			this.button8.UseVisualStyleBackColor = false;
			this.button8.Click += new System.EventHandler(this.buttonDigit_Click);
			// 
			// button7
			// 
			this.button7.ActualBackColor = System.Drawing.Color.Empty;
			this.button7.BackColor = System.Drawing.SystemColors.ControlLight;
			this.button7.BorderColor = System.Drawing.Color.Empty;
			this.button7.ButtonImage = null;
			this.button7.CornerRadius = 6;
			this.button7.DarkColorFactor = 0.25;
			this.button7.DrawForegroundMode =
				FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
			this.button7.DrawWhenDisabled = true;
			this.button7.EndColor = System.Drawing.Color.Empty;
			this.button7.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.button7.IndicateSelectedButton = false;
			this.button7.LightColorFactor = 0.75;
			this.button7.Location = new System.Drawing.Point(284, 390);
			this.button7.Name = "button7";
			this.button7.NumberOfSteps = 1;
			this.button7.RoundedEdgePercent = 20;
			this.button7.Size = new System.Drawing.Size(65, 65);
			this.button7.StartColor = System.Drawing.Color.Empty;
			this.button7.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
			this.button7.TabIndex = 6;
			this.button7.Text = "7";
			this.button7.TextColorDisabled = System.Drawing.Color.Gray;
			this.button7.TextTop = null;
			this.button7.UseVisualStyleBackColor = false;
			this.button7.Click += new System.EventHandler(this.buttonDigit_Click);
			// 
			// button6
			// 
			this.button6.ActualBackColor = System.Drawing.Color.Empty;
			this.button6.BackColor = System.Drawing.SystemColors.ControlLight;
			this.button6.BorderColor = System.Drawing.Color.Empty;
			this.button6.ButtonImage = null;
			this.button6.CornerRadius = 6;
			this.button6.DarkColorFactor = 0.25;
			this.button6.DrawForegroundMode =
				FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
			this.button6.DrawWhenDisabled = true;
			this.button6.EndColor = System.Drawing.Color.Empty;
			this.button6.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.button6.IndicateSelectedButton = false;
			this.button6.LightColorFactor = 0.75;
			this.button6.Location = new System.Drawing.Point(426, 324);
			this.button6.Name = "button6";
			this.button6.NumberOfSteps = 1;
			this.button6.RoundedEdgePercent = 20;
			this.button6.Size = new System.Drawing.Size(65, 65);
			this.button6.StartColor = System.Drawing.Color.Empty;
			this.button6.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
			this.button6.TabIndex = 5;
			this.button6.Text = "6";
			this.button6.TextColorDisabled = System.Drawing.Color.Gray;
			this.button6.TextTop = null;
			this.button6.UseVisualStyleBackColor = false;
			this.button6.Click += new System.EventHandler(this.buttonDigit_Click);
			// 
			// button5
			// 
			this.button5.ActualBackColor = System.Drawing.Color.Empty;
			this.button5.BackColor = System.Drawing.SystemColors.ControlLight;
			this.button5.BorderColor = System.Drawing.Color.Empty;
			this.button5.ButtonImage = null;
			this.button5.CornerRadius = 6;
			this.button5.DarkColorFactor = 0.25;
			this.button5.DrawForegroundMode =
				FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
			this.button5.DrawWhenDisabled = true;
			this.button5.EndColor = System.Drawing.Color.Empty;
			this.button5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.button5.IndicateSelectedButton = false;
			this.button5.LightColorFactor = 0.75;
			this.button5.Location = new System.Drawing.Point(355, 324);
			this.button5.Name = "button5";
			this.button5.NumberOfSteps = 1;
			this.button5.RoundedEdgePercent = 20;
			this.button5.Size = new System.Drawing.Size(65, 65);
			this.button5.StartColor = System.Drawing.Color.Empty;
			this.button5.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
			this.button5.TabIndex = 4;
			this.button5.Text = "5";
			this.button5.TextColorDisabled = System.Drawing.Color.Gray;
			this.button5.TextTop = null;
			this.button5.UseVisualStyleBackColor = false;
			this.button5.Click += new System.EventHandler(this.buttonDigit_Click);
			// 
			// button4
			// 
			this.button4.ActualBackColor = System.Drawing.Color.Empty;
			this.button4.BackColor = System.Drawing.SystemColors.ControlLight;
			this.button4.BorderColor = System.Drawing.Color.Empty;
			this.button4.ButtonImage = null;
			this.button4.CornerRadius = 6;
			this.button4.DarkColorFactor = 0.25;
			this.button4.DrawForegroundMode =
				FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
			this.button4.DrawWhenDisabled = true;
			this.button4.EndColor = System.Drawing.Color.Empty;
			this.button4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.button4.IndicateSelectedButton = false;
			this.button4.LightColorFactor = 0.75;
			this.button4.Location = new System.Drawing.Point(284, 324);
			this.button4.Name = "button4";
			this.button4.NumberOfSteps = 1;
			this.button4.RoundedEdgePercent = 20;
			this.button4.Size = new System.Drawing.Size(65, 65);
			this.button4.StartColor = System.Drawing.Color.Empty;
			this.button4.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
			this.button4.TabIndex = 3;
			this.button4.Text = "4";
			this.button4.TextColorDisabled = System.Drawing.Color.Gray;
			this.button4.TextTop = null;
			this.button4.UseVisualStyleBackColor = false;
			this.button4.Click += new System.EventHandler(this.buttonDigit_Click);
			// 
			// button3
			// 
			this.button3.ActualBackColor = System.Drawing.Color.Empty;
			this.button3.BackColor = System.Drawing.SystemColors.ControlLight;
			this.button3.BorderColor = System.Drawing.Color.Empty;
			this.button3.ButtonImage = null;
			this.button3.CornerRadius = 6;
			this.button3.DarkColorFactor = 0.25;
			this.button3.DrawForegroundMode =
				FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
			this.button3.DrawWhenDisabled = true;
			this.button3.EndColor = System.Drawing.Color.Empty;
			this.button3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.button3.IndicateSelectedButton = false;
			this.button3.LightColorFactor = 0.75;
			this.button3.Location = new System.Drawing.Point(426, 258);
			this.button3.Name = "button3";
			this.button3.NumberOfSteps = 1;
			this.button3.RoundedEdgePercent = 20;
			this.button3.Size = new System.Drawing.Size(65, 65);
			this.button3.StartColor = System.Drawing.Color.Empty;
			this.button3.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
			this.button3.TabIndex = 2;
			this.button3.Text = "3";
			this.button3.TextColorDisabled = System.Drawing.Color.Gray;
			this.button3.TextTop = null;
			this.button3.UseVisualStyleBackColor = false;
			this.button3.Click += new System.EventHandler(this.buttonDigit_Click);
			// 
			// button2
			// 
			this.button2.ActualBackColor = System.Drawing.Color.Empty;
			this.button2.BackColor = System.Drawing.SystemColors.ControlLight;
			this.button2.BorderColor = System.Drawing.Color.Empty;
			this.button2.ButtonImage = null;
			this.button2.CornerRadius = 6;
			this.button2.DarkColorFactor = 0.25;
			this.button2.DrawForegroundMode =
				FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
			this.button2.DrawWhenDisabled = true;
			this.button2.EndColor = System.Drawing.Color.Empty;
			this.button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.button2.IndicateSelectedButton = false;
			this.button2.LightColorFactor = 0.75;
			this.button2.Location = new System.Drawing.Point(355, 258);
			this.button2.Name = "button2";
			this.button2.NumberOfSteps = 1;
			this.button2.RoundedEdgePercent = 20;
			this.button2.Size = new System.Drawing.Size(65, 65);
			this.button2.StartColor = System.Drawing.Color.Empty;
			this.button2.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
			this.button2.TabIndex = 1;
			this.button2.Text = "2";
			this.button2.TextColorDisabled = System.Drawing.Color.Gray;
			this.button2.TextTop = null;
			this.button2.UseVisualStyleBackColor = false;
			this.button2.Click += new System.EventHandler(this.buttonDigit_Click);
			// 
			// button1
			// 
			this.button1.ActualBackColor = System.Drawing.Color.Empty;
			this.button1.BackColor = System.Drawing.SystemColors.ControlLight;
			this.button1.BorderColor = System.Drawing.Color.Empty;
			this.button1.ButtonImage = null;
			this.button1.CornerRadius = 6;
			this.button1.DarkColorFactor = 0.25;
			this.button1.DrawForegroundMode =
				FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
			this.button1.DrawWhenDisabled = true;
			this.button1.EndColor = System.Drawing.Color.Empty;
			this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold,
			                                            System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.button1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.button1.IndicateSelectedButton = false;
			this.button1.LightColorFactor = 0.75;
			this.button1.Location = new System.Drawing.Point(284, 258);
			this.button1.Name = "button1";
			this.button1.NumberOfSteps = 1;
			this.button1.RoundedEdgePercent = 20;
			this.button1.Size = new System.Drawing.Size(65, 65);
			this.button1.StartColor = System.Drawing.Color.Empty;
			this.button1.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
			this.button1.TabIndex = 0;
			this.button1.Text = "1";
			this.button1.TextColorDisabled = System.Drawing.Color.Gray;
			this.button1.TextTop = null;
			this.button1.UseVisualStyleBackColor = false;
			this.button1.Click += new System.EventHandler(this.buttonDigit_Click);
			// 
			// NumberPadAccount
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(798, 598);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "NumberPadAccount";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize) (this.pbLogo)).EndInit();
			this.ResumeLayout(false);
		}
    }
}
