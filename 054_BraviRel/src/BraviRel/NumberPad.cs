/*
 * Runs a keypad dialog that collects one numeric entry, or takes a card swipe or barcode instead,
 * and ends through the base DialogOK or DialogCancel. Callers then read Value1, Forgot, the
 * BtnClicked flags, MagCardAccountNumber and MagcardTrackData. The constructor builds the
 * controls, and InitializeCustomComponent uses the options and INI settings to decide which field
 * and extra buttons appear. Show resets the per-display state, disables the action buttons, and
 * starts a timer whose first tick enables them. Digits from buttons or the keyboard edit the
 * current field's Label text. That text carries a trailing "<<" cursor, which RemoveCursor and
 * AddCursor strip and restore around each edit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TelteBex;
using TelteBex.Config.Loyalty;
using RalreTia;
using SyveTix;
using FancyButton;

namespace BraviRel
{
	/// <summary>
	/// Summary description for NumberPad.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class NumberPad : AtgFormBase
	{
		/// <summary>
		/// Swipes fill this with the raw track data, and scans fill it with the barcode wrapped in
		/// ';' and '?'. Show resets it to null, and keypad entry never sets it.
		/// </summary>
		public string MagcardTrackData;
		public string MagCardAccountNumber;
		FontUtils m_efreqUserInterfaceFontUtils;

		// Current TextBox, which will receive the next arriving digit
		int m_iCurrTextBox;
		/// <summary>
		/// Running dollar value of a CURRENCY field; each new digit shifts it one decimal place
		/// left, and clearing or moving to the next field resets it to zero.
		/// </summary>
		double m_dCurrTextBox;
		/// <summary>
		/// Static, so one lock object is shared by every NumberPad instance; it serializes digit
		/// presses in GenericNumberPad_Click.
		/// </summary>
		private static object _objSmthing=new object();
		/// <summary>
		/// Parallel to m_gPadTypes: entry i of each describes the same field. Only lblValue1 is
		/// ever added, so each list holds zero or one entry.
		/// </summary>
		readonly List<Label> m_TextBoxes = new List<Label>();
		readonly List<NumberPadOptions.NumberPadTypes> m_gPadTypes = new List<NumberPadOptions.NumberPadTypes>();
		AtgSetting _efreqSetting = null;
		bool _isEfreqMemberReport = false;
		/// <summary>
		/// The handler is kept so the same delegate instance can later be removed with -=; the
		/// timer itself is recreated on each Show and disposed on its first tick.
		/// </summary>
		EventHandler _ButtonActivated = null;
		Timer _ButtonActivateDelay = null;
		private System.ComponentModel.IContainer _components;
		private AlohaFancyButton button1;
		private AlohaFancyButton button2;
		private AlohaFancyButton button3;
		private AlohaFancyButton button4;
		private AlohaFancyButton button5;
		private AlohaFancyButton button6;
		private AlohaFancyButton button7;
		private AlohaFancyButton button8;
		private AlohaFancyButton button9;
		private AlohaFancyButton button0;
		private AlohaFancyButton buttonCancel;
		private RoundedGroupBox groupBox1;
		private AlohaFancyButton buttonCellOK;
		private AlohaFancyButton buttonClear;
		private Label lblMessage;
		private PictureBox pbLogo;
		private AlohaFancyButton buttonBackspace;
		private AlohaFancyButton btnForgot;
		private Label lblValue1;
		private Label lblLabel1;
		private AlohaFancyButton btnGenericSearch;
		private AlohaFancyButton btnNameSearch;
		private AlohaFancyButton btnPhoneSearch;
		private AlohaFancyButton btnEmailSearch;
		private bool m_isForgotten = false;
		private bool m_isManualCardEntry = false;
		private AlohaFancyButton buttonNonMemberPromo;
		private bool m_btnClkGenericSearch = false;
		private bool m_btnClkNameSearch = false;
		private bool m_btnClkPhoneSearch = false;
		private bool m_btnClkEmailSearch = false;
		private bool m_btnClkNonMemberPromo = false;
		private string m_value1 = null;
		private string m_value2 = null;
		private string m_value3 = null;
		private string m_value4 = null;
		private string m_value5 = null;
		/// <summary>
		/// Set true by an on-screen digit button and false by a swipe, a scan or Show; keyboard
		/// digits leave it unchanged.
		/// </summary>
		public bool IsManualCardEntry
		{
			get { return m_isManualCardEntry; }
			private set { m_isManualCardEntry = value; }
		}

		/// <summary>
		/// The getter clamps m_iCurrTextBox into 0..Count-1 and writes the clamped value back; with
		/// an empty list it ends at 0. Because _currentField++ stores the unclamped result,
		/// m_iCurrTextBox can reach Count, and the OK paths test that raw field to detect that the
		/// last field is done.
		/// </summary>
		int _currentField
		{
			get
			{
				if (this.m_iCurrTextBox >= this.m_TextBoxes.Count)
				{
					this.m_iCurrTextBox = this.m_TextBoxes.Count - 1;
				}
				if (this.m_iCurrTextBox < 0)
				{
					this.m_iCurrTextBox = 0;
				}
				return this.m_iCurrTextBox;
			}
			set
			{
				this.m_iCurrTextBox = value;
			}
		}

		public bool IsEfreqMemberReport
		{
			get { return _isEfreqMemberReport; }
			set { _isEfreqMemberReport = value; }
		}

		/// <summary>
		/// InitializeComponent must run before InitializeCustomComponent, which reads and changes
		/// the controls it creates.
		/// </summary>
		public NumberPad(NumberPadOptions options, ILogWriter log)
			: base(log, "NumberPad")
		{
			// Initialize Instance Variables
			this.m_iCurrTextBox = 0;
			this.m_dCurrTextBox = 0;

			// Initialize Private Variables
			m_TextBoxes = new List<Label>();
			// The readonly lists may be reassigned here because this is the constructor.
			m_gPadTypes = new List<NumberPadOptions.NumberPadTypes>();
			_efreqSetting = null;
			_ButtonActivated = null;
			_components = null;
			m_efreqUserInterfaceFontUtils = new FontUtils(log);

			InitializeComponent();

			InitializeCustomComponent(options);

			base.LogWriter.Write("NumberPad Enter...");
		}

		/// <summary>Also takes swipes and scans from the POS peripherals while shown; the validator decides which to take.</summary>
		public NumberPad(NumberPadOptions options, ILogWriter log, AlohaFOHLib.InterceptAlohaPeripherals peripherals, IMagCardHelper validator)
			: this(options, log)
		{
			// Chains to the main constructor first, so the controls exist before card interception
			// is wired to the given peripherals and validator.
			SetMagCardInterception(typeof(MagCardListener), new AtgLoyaltyInterceptor(peripherals), validator);
		}

		private void InitializeCustomComponent(NumberPadOptions options)
		{
			#region OnLoad

			// Fonts are applied before any text or colour so later steps work on the configured
			// controls.
			SetUserInterfaceItems();
			_efreqSetting = AtgSettings.Instance.EfreqIniSettings;

			//set up colors for the page
			pbLogo.Image = options.GetLogo();

			//set up text...
			string txt = options.Message.Replace("\\n", Environment.NewLine);
			// Turns a literal backslash-n in the option text into a real line break.
			lblMessage.Text = txt;

			// A colour failure is logged and ignored, so the dialog still opens with its designer
			// colours.
			try
			{
				options.SetTextColorOnControl(base.Controls);

				this.BackColor = options.Background;
				groupBox1.GradientFrom = options.GradientStart;
				groupBox1.GradientTo = options.GradientEnd;
			}
			catch (System.Exception ex)
			{
				base.LogWriter.Write(LogSeverityLevel.ERROR, "Error setting NumberPad Colors");
				base.LogWriter.WriteException("NumberPad.InitializeCustomComponent", ex, "InitializeCustomComponent");
			}
			lblValue1.Text = string.Empty;

			BtnClickedGenericSearch = false;
			BtnClickedNameSearch = false;
			BtnClickedPhoneSearch = false;
			BtnClickedEmailSearch = false;
			BtnClickedNonMemberPromo = false;

			// Without Label1 both lists stay empty, so the Count check further down skips the
			// cursor.
			if (!string.IsNullOrEmpty(options.Label1))
			{
				lblLabel1.Text = options.Label1;
				m_TextBoxes.Add(lblValue1);
				m_gPadTypes.Add(options.Type1);
			}
			else
			{
				lblLabel1.Visible = false;
				lblValue1.Visible = false;
			}

			string genericSearch = string.Empty;
			string nameSearch = string.Empty;
			string phoneSearch = string.Empty;
			string emailSearch = string.Empty;
			// Each search button is shown only when its eFreq text is non-empty, and that text
			// replaces the designer caption.
			if (_efreqSetting != null)
			{
				// get all the Alternate Entry Button texts via the eFreq settings
				genericSearch = _efreqSetting.GetStringValueWithoutQuotes("alternateEntryButtonText", string.Empty);
				nameSearch = _efreqSetting.GetStringValueWithoutQuotes("alternateEntryNameButtonText", string.Empty);
				phoneSearch = _efreqSetting.GetStringValueWithoutQuotes("alternateEntryPhoneButtonText", string.Empty);
				emailSearch = _efreqSetting.GetStringValueWithoutQuotes("alternateEntryEmailButtonText", string.Empty);
			}

			if (string.IsNullOrEmpty(genericSearch))
			{
				this.btnGenericSearch.Hide();
			}
			else
			{
				this.btnGenericSearch.Show();
				this.btnGenericSearch.Text = genericSearch;
			}
			if (string.IsNullOrEmpty(nameSearch))
			{
				this.btnNameSearch.Hide();
			}
			else
			{
				this.btnNameSearch.Show();
				this.btnNameSearch.Text = nameSearch;
			}
			if (string.IsNullOrEmpty(phoneSearch))
			{
				this.btnPhoneSearch.Hide();
			}
			else
			{
				this.btnPhoneSearch.Show();
				this.btnPhoneSearch.Text = phoneSearch;
			}
			if (string.IsNullOrEmpty(emailSearch))
			{
				this.btnEmailSearch.Hide();
			}
			else
			{
				this.btnEmailSearch.Show();
				this.btnEmailSearch.Text = emailSearch;
			}
			#endregion

			#region forgot a card

			// The Forgotten Card button appears only when ENABLEFORGOTTENCARD is true, defaulting
			// to hidden.
			bool showForgotCardButton = TelteBex.AtgSettings.Instance.AlohaIniSettings
			.GetBoolValue("ENABLEFORGOTTENCARD", false);

			if (showForgotCardButton == false)
			{
				btnForgot.Hide();
			}
			else
			{
				btnForgot.Show();
			}
			#endregion
			#region non-member promotion button
			// The Non-Member Promotion button appears only when LOYALTYMEMBERLESSASSIGNMENT is
			// true.
			bool showNonMemberPromoButton = TelteBex.AtgSettings.Instance.AlohaIniSettings
				.GetBoolValue("LOYALTYMEMBERLESSASSIGNMENT", false);
			if (showNonMemberPromoButton == false)
			{
				buttonNonMemberPromo.Hide();
			}
			else
			{
				buttonNonMemberPromo.Show();
			}
			#endregion

			if (m_TextBoxes.Count > 0)
			{
				AddCursor();
			}

			this.Forgot = false;
			_isEfreqMemberReport = false;

			// Attaches the base timer-reset handler to Button controls found directly in the
			// form's Controls collection.
			foreach (Control c in base.Controls)
			{
				if (c is Button)
				{
					((Button)c).Click += new EventHandler(OnResetLogoutTimerBtnClick);
				}
			}
			// Key presses reach onKeyPress only when ALLOWKEYBOARDINPUT is true.
			if (AtgSettings.Instance.AlohaIniSettings.GetBoolValue("ALLOWKEYBOARDINPUT", false))
			{
				LogWriter.Write("ALLOWKEYBOARDINPUT found, enabling barcode support");
				this.KeyPress += new KeyPressEventHandler(onKeyPress);
			}
			else
			{
				LogWriter.Write(LogSeverityLevel.WARN, "Aloha INI setting ALLOWKEYBOARDINPUT is false, Barcodes will be disabled");
			}
		}

		/// <summary>
		/// Accepts only '0' to '9' and routes them like keypad digits. Other characters are logged
		/// at level 3 and dropped.
		/// </summary>
		void onKeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar >= '0' && e.KeyChar <= '9')
			{
				AddDigitToCurrentField(e.KeyChar);
			}
			else
			{
				LogWriter.Write(3, "OnKeyPress, character out of range: {0}",e.KeyChar);
			}

		}

		/// <summary>
		/// True when the dialog ended through a search button or Forgotten Card, meaning Value1
		/// holds no entered number.
		/// </summary>
		public bool IsSearchOrForgottenButtonPressed()
		{
			return (BtnClickedGenericSearch || BtnClickedNameSearch || BtnClickedPhoneSearch || BtnClickedEmailSearch || Forgot);
		}

		/// <summary>
		/// </summary>
		/// <param name="magCardValidator">The magcard validation service</param>
		public void Show(IMagCardHelper magCardValidator)
		{
			// Resets every per-display result before showing, so values from an earlier use of the
			// same form cannot leak into this one.
			try
			{
				base.LogWriter.Write("Entering NumberPad.Show");

				DateTime startTime = DateTime.Now;

				Forgot = false;

				//Initialize buttons to Disabled
				btnForgot.Enabled = false;
				// All action buttons stay disabled until the delay timer fires. Digits, Clear,
				// Backspace and Cancel remain usable.
				buttonCellOK.Enabled = false;
				btnEmailSearch.Enabled = false;
				btnGenericSearch.Enabled = false;
				btnPhoneSearch.Enabled = false;
				btnNameSearch.Enabled = false;
				buttonNonMemberPromo.Enabled = false;

				//Initialize Label to EmptyString
				lblValue1.Text = string.Empty;
				BtnClickedGenericSearch = false;
				BtnClickedNameSearch = false;
				BtnClickedPhoneSearch = false;
				BtnClickedEmailSearch = false;
				BtnClickedNonMemberPromo = false;
				IsManualCardEntry = false;
				MagCardAccountNumber = null;
				MagcardTrackData = null;

				_ButtonActivateDelay = new Timer();
				// The delay comes from the eFreq EnableButtonDelay setting, defaulting to 8000 ms,
				// with a floor: a configured 50 becomes 100.
				int enableButtonTimeout = AtgSettings.Instance.GetClientServiceProviderSetting("eFreq").GetIntValue("EnableButtonDelay", 8000);
				if (enableButtonTimeout < 100)
				{
					enableButtonTimeout = 100;
				}
				LogWriter.Write("Activating Button Delay in {0} ms", enableButtonTimeout);
				_ButtonActivateDelay.Interval = enableButtonTimeout;

				// The delegate is created once per instance and reused, so the -= calls elsewhere
				// remove the very instance added here.
				if (_ButtonActivated == null)
				{
					_ButtonActivated = new EventHandler(_ButtonActivate_Tick);
				}

				_ButtonActivateDelay.Tick += _ButtonActivated;
				//set the card reader handler.
				MagCardHelper = magCardValidator;

				// Resets to the first field, empties it and draws the cursor, so each display
				// starts as "<<".
				btnClr_Click(null, null);

				//show the form
				base.Show();

				// The timer starts only after the form is shown, so the delay counts from when the
				// user can see the keypad.
				_ButtonActivateDelay.Start();
				LogWriter.WriteTiming("NumberPad.Show()", startTime);
			}
			catch (System.Exception ex)
			{
				base.LogWriter.WriteException("NumberPad Show ", ex, "Show");
				// If showing failed, the tick handler is detached so a later Show does not add it
				// a second time.
				try
				{
					if (_ButtonActivated != null && _ButtonActivateDelay != null)
					{
						// Ensure the event isn't subscribed twice.
						_ButtonActivateDelay.Tick -= _ButtonActivated;
					}
				}
				catch (System.Exception ex2)
				{
					LogWriter.WriteException(
						"NumberPad Show - _ButtonActivate un-subscribe threw exception", ex2, "Show");
				}
			}
		}

		void _ButtonActivate_Tick(object sender, EventArgs e)
		{
			try
			{
				base.LogWriter.Write("_ButtonActivate_Tick Called");
				// Forgotten Card stays disabled in member-report mode; every other action button
				// is enabled.
				btnForgot.Enabled = (_isEfreqMemberReport ? false : true);
				buttonCellOK.Enabled =
				btnEmailSearch.Enabled =
				btnGenericSearch.Enabled =
				btnPhoneSearch.Enabled =
				btnNameSearch.Enabled =
				buttonNonMemberPromo.Enabled = true;

				// Detaching, stopping and disposing the timer makes it fire only once per Show.
				if (_ButtonActivateDelay != null)
				{
					if (_ButtonActivated != null)
					{
						// Ensure the event isn't subscribed twice.
						_ButtonActivateDelay.Tick -= _ButtonActivated;
					}
					_ButtonActivateDelay.Stop();
					_ButtonActivateDelay.Dispose();
					_ButtonActivateDelay = null;
				}
				base.LogWriter.Write("_ButtonActivate_Tick exits");
			}
			catch (System.Exception ex)
			{
				base.LogWriter.WriteException("_ButtonActivate_Tick", ex, "_ButtonActivate_Tick");
			}
		}

		/// <summary>
		/// Runs when a swipe is accepted: the card number and track data become the result, and
		/// DialogOK_Click finishes the entry.
		/// </summary>
		public override void MagCardHandler()
		{
			try
			{
				base.LogWriter.Write("MagCardEventHandler Fired");
				base.LogWriter.Write("cardNum: {0}, trackData length {1}",
					MaskForLog(MagCardData.CardNumber),
					MagCardData.TrackData == null ? 0 : MagCardData.TrackData.Length);
				MagCardAccountNumber = MagCardData.CardNumber;
				// The "<<" is appended so that RemoveCursor in DialogOK_Click strips exactly these
				// two characters, leaving the bare card number for Value1.
				lblValue1.Text = MagCardData.CardNumber + "<<";
				MagcardTrackData = MagCardData.TrackData;
				IsManualCardEntry = false;
				//OK
				DialogOK_Click();
			}
			catch (System.Exception ex)
			{
				base.LogWriter.WriteException("MagCardHandler", ex, "MagCardHandler");
			}
		}

		/// <summary>
		/// Handles a scan like a swipe, but sets Value1 directly and builds track data by adding
		/// the ';' start and '?' end sentinels around the code.
		/// </summary>
		public override void BarCodeHandler()
		{
			try
			{
				base.LogWriter.Write("BarCodeEventHandler Fired");
				base.LogWriter.Write("cardNum: {0}", MaskForLog(BarcodeDataString));
				MagCardAccountNumber = BarcodeDataString;
				lblValue1.Text = BarcodeDataString + "<<";
				Value1 = BarcodeDataString;
				MagcardTrackData = ";" + BarcodeDataString + "?";
				IsManualCardEntry = false;
				//OK
				DialogOK_Click();
			}
			catch (System.Exception ex)
			{
				base.LogWriter.WriteException("BarCodeHandler", ex, "BarCodeHandler");
			}
		}

		/// <summary>
		/// Keeps up to four trailing characters, never more than half. For example, "1234567890"
		/// gives "******7890", "12345" gives "***45" and "7" gives "*"; null or empty values are
		/// returned unchanged.
		/// </summary>
		private static string MaskForLog(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return value;
			}
			int visible = Math.Min(4, value.Length / 2);
			return new string('*', value.Length - visible) + value.Substring(value.Length - visible);
		}

		/// <summary>
		/// The text must end with the two-character cursor, or Substring throws. The steps drop the
		/// cursor, strip a leading '$', parse the rest into m_dCurrTextBox (0 on failure) and
		/// re-render currency fields. For example, "$1.23&lt;&lt;" becomes "1.23", then 1.23, then
		/// "$1.23".
		/// </summary>
		private void RemoveCursor()
		{
			string fieldText = this.m_TextBoxes[this._currentField].Text;
			fieldText = fieldText.Substring(0, fieldText.Length - 2);
			fieldText = fieldText.TrimStart(new char[]
			{
				'$'
			});
			this.m_TextBoxes[this._currentField].Text = fieldText;
			try
			{
				this.m_dCurrTextBox = System.Convert.ToDouble(fieldText);
			}
			catch (System.Exception)
			{
				this.m_dCurrTextBox = 0.0;
			}
			this.UpdateCurrencyDisplay();
		}

		//------------------------------------------------------------------------
		private void AddCursor()
		{
			// Normal Display "#<<"
			// Currency Display "$#.##<<"
			this.UpdateCurrencyDisplay();
			// The cursor is added after the currency re-render, which replaces the whole text, so
			// it always ends up as the last two characters.
			this.m_TextBoxes[this._currentField].Text += "<<";
		}

		//------------------------------------------------------------------------
		private void UpdateCurrencyDisplay()
		{
			// Displays or hides the leading $
			if (this.m_gPadTypes[this._currentField] == NumberPadOptions.NumberPadTypes.CURRENCY)
			{
				// For example, a value of 1.5 renders as "$1.50"; non-currency fields keep their
				// text.
				this.m_TextBoxes[this._currentField].Text = string.Format("${0:0.00}", this.m_dCurrTextBox);
				return;
			}
		}

		//------------------------------------------------------------------------
		private void GenericNumberPad_Click(object sender, EventArgs e)
		{
			// The digit is the first character of the pressed button's caption.
			FancyButton.AlohaFancyButton aFBtn = null;
			lock(_objSmthing)
			{
				IsManualCardEntry = true;
				aFBtn = (FancyButton.AlohaFancyButton)sender;
				AddDigitToCurrentField(aFBtn.Text[0]);
			}
		}

		//------------------------------------------------------------------------
		private void AddDigitToCurrentField(char c)
		{
			base.LogWriter.WriteFunctionStart(3, "AddDigitToCurrentField", c);
			// Each digit enters as a new cent: pressing 1, 2 and 3 from zero gives 0.01, then
			// 0.12, then 1.23. AddCursor rebuilds the text from the value, so no RemoveCursor is
			// needed.
			if (this.m_gPadTypes[this._currentField] == NumberPadOptions.NumberPadTypes.CURRENCY)
			{
				this.m_dCurrTextBox *= 10.0;
				this.m_dCurrTextBox += (c - '0') * 0.01;
				this.AddCursor();
			}
			else
			{
				// Typical Textbox
				this.RemoveCursor();
				Label currentLabel = this.m_TextBoxes[this._currentField];
				currentLabel.Text += c.ToString();
				this.AddCursor();
			}
			base.LogWriter.WriteFunctionEnd(3, "AddDigitToCurrentField");
		}

		//------------------------------------------------------------------------
		private void btnClr_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Always returns to the first field. An exception, such as having no field, is
				// logged and the dialog stays open.
				this.m_dCurrTextBox = 0.0;
				this._currentField = 0;
				this.m_TextBoxes[this._currentField].Text = string.Empty;
				this.AddCursor();
			}
			catch (System.Exception ex)
			{
				base.LogWriter.WriteException("buttonClear_Click", ex, "buttonClear_Click");
			}
		}

		//------------------------------------------------------------------------
		private void btnClrEnt_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The OK button commits the current field and moves on. Past the last field it
				// finishes, for example turning "$1.23<<" into "$1.23" and Value1 "1.23".
				this.RemoveCursor();
				// Increase the current field
				this._currentField++;
				this.m_dCurrTextBox = 0.0;
				// The raw index is tested because the _currentField getter would clamp it back to
				// the last field.
				if (this.m_iCurrTextBox >= this.m_TextBoxes.Count)
				{
					// Forward the result
					this.Value1 = this.lblValue1.Text.TrimStart(new char[]
					{
						'$'
					});
					this.DialogOK(true);
					return;
				}
				this.AddCursor();
			}
			catch (System.Exception ex)
			{
				base.LogWriter.WriteException("buttonCellOK_Click", ex, "buttonCellOK_Click");
			}
		}

		//------------------------------------------------------------------------
		private void DialogOK_Click()
		{
			// This is the swipe and scan path, matching the OK button but logging a masked Value1.
			// It has no catch of its own, so its exceptions reach the calling handler's catch.
			this.RemoveCursor();
			// Increase the current field
			this._currentField++;
			this.m_dCurrTextBox = 0.0;
			if (this.m_iCurrTextBox >= this.m_TextBoxes.Count)
			{
				// Forward the result
				this.Value1 = this.lblValue1.Text.TrimStart(new char[]
				{
					'$'
				});
				base.LogWriter.Write("DialogOKClick fired");
				base.LogWriter.Write("Value1 == {0}, Value2 == {1}, Value3 == {2}", MaskForLog(Value1), Value2, Value3);
				this.DialogOK(true);
				return;
			}
			this.AddCursor();
		}

		//------------------------------------------------------------------------
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Detaches the pending delay handler so a later Show does not subscribe it twice.
				if (_ButtonActivated != null && _ButtonActivateDelay != null)
				{
					// Ensure the event isn't subscribed twice.
					_ButtonActivateDelay.Tick -= _ButtonActivated;
				}
				this._isEfreqMemberReport = false;
				this.Forgot = false;
				this.Value1 = string.Empty;
			}
			catch (System.Exception ex)
			{
				base.LogWriter.WriteException("buttonCancel_Click - _ButtonActivate un-subscribe threw exception", ex, "buttonCancel_Click");
			}
			// Runs after the try block, so the dialog is cancelled even when the cleanup above
			// throws.
			base.DialogCancel(true);
		}

		//------------------------------------------------------------------------
		private void btnForgot_Click(object sender, System.EventArgs e)
		{
			// Finishes at once with Forgot set, leaving Value1 as it was.
			this.Forgot = true;
			this.DialogOK(true);
		}

		public bool Forgot
		{
			get { return m_isForgotten; }
			private set { m_isForgotten = value; }
		}

		public bool BtnClickedGenericSearch { get { return m_btnClkGenericSearch; } set { m_btnClkGenericSearch = value; } }
		public bool BtnClickedNameSearch { get { return m_btnClkNameSearch; } set { m_btnClkNameSearch = value; } }
		public bool BtnClickedPhoneSearch { get { return m_btnClkPhoneSearch; } set { m_btnClkPhoneSearch = value; } }
		public bool BtnClickedEmailSearch { get { return m_btnClkEmailSearch; } set { m_btnClkEmailSearch = value; } }
		public bool BtnClickedNonMemberPromo { get { return m_btnClkNonMemberPromo; } set { m_btnClkNonMemberPromo = value; } }

		/// <summary>
		/// Holds the finished entry, with any leading '$' removed; Cancel clears it to empty.
		/// </summary>
		public string Value1 { get { return m_value1; } set { m_value1 = value; } }
		public string Value2 { get { return m_value2; } set { m_value2 = value; } }
		public string Value3 { get { return m_value3; } set { m_value3 = value; } }
		public string Value4 { get { return m_value4; } set { m_value4 = value; } }
		public string Value5 { get { return m_value5; } set { m_value5 = value; } }


		//------------------------------------------------------------------------
		private void SetUserInterfaceItems()
		{
			// Every failure here is logged and swallowed. The configured font is applied only when
			// the NumberPad font item exists and has a name.
			try
			{
				this.btnEmailSearch.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.ForeColor;
				this.btnForgot.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.ForeColor;
				this.btnEmailSearch.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.ForeColor;
				this.btnPhoneSearch.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.ForeColor;
				this.btnNameSearch.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.ForeColor;
				this.btnGenericSearch.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.ForeColor;
				this.buttonBackspace.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.ForeColor;
				this.buttonNonMemberPromo.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.ForeColor;

				TelteBex.Config.Loyalty.FontItem numberPadFontItem =
					AtgSettings.Instance.GetClientInterfaceFont("NumberPad", string.Empty);

				// If the font item was found, then go with it.
				if ((numberPadFontItem != null)
					&& (string.IsNullOrEmpty(numberPadFontItem.Name) == false))
				{
					// A font file that fails to load is logged only when a file name was given,
					// and the font is applied to the controls either way.
					if (m_efreqUserInterfaceFontUtils.AddFontFile(AtgSettings.Instance.ExtDataDir,
						numberPadFontItem.FontFile) == false)
					{
						// Don't log the error if no font file set
						if (string.IsNullOrEmpty(numberPadFontItem.FontFile) == false)
						{
							base.LogWriter.Write(LogSeverityLevel.ERROR,
								"NumberPad.SetUserInterfaceItems : Failed to load font file \"{0}\"",
								numberPadFontItem.FontFile);
						}
					}

					m_efreqUserInterfaceFontUtils.SetDefaultFont(ref this.lblMessage, numberPadFontItem);
					m_efreqUserInterfaceFontUtils.SetDefaultFont(ref this.lblLabel1, numberPadFontItem);
					m_efreqUserInterfaceFontUtils.SetDefaultFont(ref this.lblValue1, numberPadFontItem);
					m_efreqUserInterfaceFontUtils.SetDefaultFont(ref this.btnForgot, numberPadFontItem);
					m_efreqUserInterfaceFontUtils.SetDefaultFont(ref this.button0, numberPadFontItem);
					m_efreqUserInterfaceFontUtils.SetDefaultFont(ref this.button1, numberPadFontItem);
					m_efreqUserInterfaceFontUtils.SetDefaultFont(ref this.button2, numberPadFontItem);
					m_efreqUserInterfaceFontUtils.SetDefaultFont(ref this.button3, numberPadFontItem);
					m_efreqUserInterfaceFontUtils.SetDefaultFont(ref this.button4, numberPadFontItem);
					m_efreqUserInterfaceFontUtils.SetDefaultFont(ref this.button5, numberPadFontItem);
					m_efreqUserInterfaceFontUtils.SetDefaultFont(ref this.button6, numberPadFontItem);
					m_efreqUserInterfaceFontUtils.SetDefaultFont(ref this.button7, numberPadFontItem);
					m_efreqUserInterfaceFontUtils.SetDefaultFont(ref this.button8, numberPadFontItem);
					m_efreqUserInterfaceFontUtils.SetDefaultFont(ref this.button9, numberPadFontItem);
					m_efreqUserInterfaceFontUtils.SetDefaultFont(ref this.buttonCancel, numberPadFontItem);
					m_efreqUserInterfaceFontUtils.SetDefaultFont(ref this.buttonCellOK, numberPadFontItem);
					m_efreqUserInterfaceFontUtils.SetDefaultFont(ref this.buttonClear, numberPadFontItem);
				}
			}
			catch (System.Exception ex)
			{
				base.LogWriter.WriteException("NumberPad.SetUserInterfaceItems", ex,
					"SetUserInterfaceItems");
			}
		}

		/// <summary>
		/// Each search button records its flag and finishes without reading the digits;
		/// IsSearchOrForgottenButtonPressed reports it.
		/// </summary>
		private void btnGenericSearch_Click(object sender, EventArgs e)
		{
			this.BtnClickedGenericSearch = true;
			this.DialogOK(true);
		}

		private void btnNameSearch_Click(object sender, EventArgs e)
		{
			this.BtnClickedNameSearch = true;
			this.DialogOK(true);
		}

		private void btnPhoneSearch_Click(object sender, EventArgs e)
		{
			this.BtnClickedPhoneSearch = true;
			this.DialogOK(true);
		}

		private void btnEmailSearch_Click(object sender, EventArgs e)
		{
			this.BtnClickedEmailSearch = true;
			this.DialogOK(true);
		}

		/// <summary>
		/// Removes the last digit and the cursor, three characters in total, then restores the
		/// cursor: "123&lt;&lt;" becomes "12", then "12&lt;&lt;". It does nothing when only the
		/// cursor is left.
		/// </summary>
		private void backspaceButtonClick(object sender, EventArgs e)
		{
			if (m_TextBoxes[_currentField].Text.Length > 2)
			{
				m_TextBoxes[_currentField].Text = m_TextBoxes[_currentField].Text.Substring(0, m_TextBoxes[_currentField].Text.Length - 3);
				AddCursor();
			}
		}

		/// <summary>
		/// Only forwards to the base handler.
		/// </summary>
		protected override void OnResetLogoutTimerBtnClick(object sender, EventArgs e)
		{
			base.OnResetLogoutTimerBtnClick(sender, e);
		}

		private void buttonNonMemberPromo_Click(object sender, EventArgs e)
		{
			LogWriter.Write("NonMemberPromo Button Clicked");
			// Value1 becomes the configured prefix followed by nine zeros; the default prefix
			// "00000" gives fourteen zeros.
			string nonMemberPrefixValue = TelteBex.AtgSettings.Instance.AlohaIniSettings.GetStringValue(
				"LOYALTYMEMBERLESSPREFIXNUM", "00000");
			this.Value1 = nonMemberPrefixValue + "000000000";
			BtnClickedNonMemberPromo = true;
			DialogOK(true);
		}

		protected override void Dispose(bool disposing)
		{
			// Releases the designer component container when there is one, then lets the base form
			// release the rest.
			if (disposing && (_components != null))
			{
				_components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: groupBox1 is the form's only direct child and holds every control.
		/// Every digit button is wired to GenericNumberPad_Click. The search, forgotten-card and
		/// non-member buttons start hidden and disabled.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(NumberPad));
			this.groupBox1 = new RoundedGroupBox();
			this.buttonNonMemberPromo = new FancyButton.AlohaFancyButton();
			this.buttonCancel = new FancyButton.AlohaFancyButton();
			this.buttonBackspace = new FancyButton.AlohaFancyButton();
			this.btnForgot = new FancyButton.AlohaFancyButton();
			this.btnEmailSearch = new FancyButton.AlohaFancyButton();
			this.btnPhoneSearch = new FancyButton.AlohaFancyButton();
			this.btnNameSearch = new FancyButton.AlohaFancyButton();
			this.btnGenericSearch = new FancyButton.AlohaFancyButton();
			this.lblValue1 = new System.Windows.Forms.Label();
			this.lblLabel1 = new System.Windows.Forms.Label();
			this.lblMessage = new System.Windows.Forms.Label();
			this.pbLogo = new System.Windows.Forms.PictureBox();
			this.buttonCellOK = new FancyButton.AlohaFancyButton();
			this.buttonClear = new FancyButton.AlohaFancyButton();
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
			((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.Color.Transparent;
			this.groupBox1.Controls.Add(this.buttonNonMemberPromo);
			this.groupBox1.Controls.Add(this.buttonCancel);
			this.groupBox1.Controls.Add(this.buttonBackspace);
			this.groupBox1.Controls.Add(this.btnForgot);
			this.groupBox1.Controls.Add(this.btnEmailSearch);
			this.groupBox1.Controls.Add(this.btnPhoneSearch);
			this.groupBox1.Controls.Add(this.btnNameSearch);
			this.groupBox1.Controls.Add(this.btnGenericSearch);
			this.groupBox1.Controls.Add(this.lblValue1);
			this.groupBox1.Controls.Add(this.lblLabel1);
			this.groupBox1.Controls.Add(this.lblMessage);
			this.groupBox1.Controls.Add(this.pbLogo);
			this.groupBox1.Controls.Add(this.buttonCellOK);
			this.groupBox1.Controls.Add(this.buttonClear);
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
        5F};
			this.groupBox1.GradientAngle = 90F;
			this.groupBox1.GradientFrom = System.Drawing.Color.Transparent;
			this.groupBox1.GradientTo = System.Drawing.Color.Transparent;
			this.groupBox1.GroupBackColor = System.Drawing.Color.Transparent;
			this.groupBox1.GroupBorderColor = System.Drawing.Color.Transparent;
			this.groupBox1.GroupBorderWidth = 1;
			this.groupBox1.GroupFillType = RalreTia.RoundedGroupBox.FillType.Gradient;
			this.groupBox1.GroupLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			this.groupBox1.Location = new System.Drawing.Point(12, 4);
			this.groupBox1.MinimumSize = new System.Drawing.Size(55, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.SettingsName = "";
			this.groupBox1.Size = new System.Drawing.Size(774, 566);
			this.groupBox1.TabbedGroupBoxText = false;
			this.groupBox1.TabIndex = 49;
			this.groupBox1.TabStop = false;
			// 
			// buttonNonMemberPromo
			// 
			this.buttonNonMemberPromo.ActualBackColor = System.Drawing.Color.Transparent;
			this.buttonNonMemberPromo.BackColor = System.Drawing.SystemColors.ControlLight;
			this.buttonNonMemberPromo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.buttonNonMemberPromo.BorderColor = System.Drawing.Color.Transparent;
			this.buttonNonMemberPromo.ButtonImage = null;
			this.buttonNonMemberPromo.CornerRadius = 6;
			this.buttonNonMemberPromo.DarkColorFactor = 0.25;
			this.buttonNonMemberPromo.DrawForegroundMode = default(FancyButton.AlohaFancyButton.DrawForegroundModeEnum);
			this.buttonNonMemberPromo.DrawWhenDisabled = true;
			this.buttonNonMemberPromo.Enabled = false;
			this.buttonNonMemberPromo.EndColor = System.Drawing.Color.DarkGray;
			this.buttonNonMemberPromo.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonNonMemberPromo.IndicateSelectedButton = false;
			this.buttonNonMemberPromo.LightColorFactor = 0.75;
			this.buttonNonMemberPromo.Location = new System.Drawing.Point(542, 474);
			this.buttonNonMemberPromo.Name = "buttonNonMemberPromo";
			this.buttonNonMemberPromo.NumberOfSteps = 1;
			this.buttonNonMemberPromo.RoundedEdgePercent = 20D;
			this.buttonNonMemberPromo.Size = new System.Drawing.Size(207, 65);
			this.buttonNonMemberPromo.StartColor = System.Drawing.Color.WhiteSmoke;
			this.buttonNonMemberPromo.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.buttonNonMemberPromo.TabIndex = 73;
			this.buttonNonMemberPromo.Text = "Non-Member\r\nPromotion";
			this.buttonNonMemberPromo.TextColorDisabled = System.Drawing.Color.Gray;
			this.buttonNonMemberPromo.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.buttonNonMemberPromo.TextTop = null;
			this.buttonNonMemberPromo.UseVisualStyleBackColor = false;
			this.buttonNonMemberPromo.Visible = false;
			this.buttonNonMemberPromo.Click += new System.EventHandler(this.buttonNonMemberPromo_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.ActualBackColor = System.Drawing.Color.Transparent;
			this.buttonCancel.BackColor = System.Drawing.SystemColors.ControlLight;
			this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
			this.buttonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.buttonCancel.BorderColor = System.Drawing.Color.Transparent;
			this.buttonCancel.ButtonImage = null;
			this.buttonCancel.CornerRadius = 6;
			this.buttonCancel.DarkColorFactor = 0.25;
			this.buttonCancel.DrawForegroundMode = default(FancyButton.AlohaFancyButton.DrawForegroundModeEnum);
			this.buttonCancel.DrawWhenDisabled = true;
			this.buttonCancel.EndColor = System.Drawing.Color.DarkGray;
			this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonCancel.ForeColor = System.Drawing.Color.Red;
			this.buttonCancel.IndicateSelectedButton = false;
			this.buttonCancel.LightColorFactor = 0.75;
			this.buttonCancel.Location = new System.Drawing.Point(403, 478);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.NumberOfSteps = 1;
			this.buttonCancel.RoundedEdgePercent = 20D;
			this.buttonCancel.Size = new System.Drawing.Size(110, 75);
			this.buttonCancel.StartColor = System.Drawing.Color.WhiteSmoke;
			this.buttonCancel.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.buttonCancel.TabIndex = 47;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.TextColorDisabled = System.Drawing.Color.Gray;
			this.buttonCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.buttonCancel.TextTop = null;
			this.buttonCancel.UseVisualStyleBackColor = false;
			this.buttonCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// buttonBackspace
			// 
			this.buttonBackspace.ActualBackColor = System.Drawing.Color.Transparent;
			this.buttonBackspace.BackColor = System.Drawing.SystemColors.ControlLight;
			this.buttonBackspace.BorderColor = System.Drawing.Color.Transparent;
			this.buttonBackspace.ButtonImage = null;
			this.buttonBackspace.CornerRadius = 6;
			this.buttonBackspace.DarkColorFactor = 0.25;
			this.buttonBackspace.DrawForegroundMode = default(FancyButton.AlohaFancyButton.DrawForegroundModeEnum);
			this.buttonBackspace.DrawWhenDisabled = true;
			this.buttonBackspace.EndColor = System.Drawing.Color.DarkGray;
			this.buttonBackspace.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonBackspace.ForeColor = System.Drawing.Color.Blue;
			this.buttonBackspace.IndicateSelectedButton = false;
			this.buttonBackspace.LightColorFactor = 0.75;
			this.buttonBackspace.Location = new System.Drawing.Point(276, 478);
			this.buttonBackspace.Name = "buttonBackspace";
			this.buttonBackspace.NumberOfSteps = 1;
			this.buttonBackspace.RoundedEdgePercent = 20D;
			this.buttonBackspace.Size = new System.Drawing.Size(118, 75);
			this.buttonBackspace.StartColor = System.Drawing.Color.WhiteSmoke;
			this.buttonBackspace.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.buttonBackspace.TabIndex = 50;
			this.buttonBackspace.Text = "Backspace";
			this.buttonBackspace.TextColorDisabled = System.Drawing.Color.Gray;
			this.buttonBackspace.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.buttonBackspace.TextTop = null;
			this.buttonBackspace.UseVisualStyleBackColor = false;
			this.buttonBackspace.Click += new System.EventHandler(this.backspaceButtonClick);
			// 
			// btnForgot
			// 
			this.btnForgot.ActualBackColor = System.Drawing.Color.Transparent;
			this.btnForgot.BackColor = System.Drawing.SystemColors.ControlLight;
			this.btnForgot.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.btnForgot.BorderColor = System.Drawing.Color.Transparent;
			this.btnForgot.ButtonImage = null;
			this.btnForgot.CornerRadius = 6;
			this.btnForgot.DarkColorFactor = 0.25;
			this.btnForgot.DrawForegroundMode = default(FancyButton.AlohaFancyButton.DrawForegroundModeEnum);
			this.btnForgot.DrawWhenDisabled = true;
			this.btnForgot.Enabled = false;
			this.btnForgot.EndColor = System.Drawing.Color.DarkGray;
			this.btnForgot.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnForgot.IndicateSelectedButton = false;
			this.btnForgot.LightColorFactor = 0.75;
			this.btnForgot.Location = new System.Drawing.Point(542, 154);
			this.btnForgot.Name = "btnForgot";
			this.btnForgot.NumberOfSteps = 1;
			this.btnForgot.RoundedEdgePercent = 20D;
			this.btnForgot.Size = new System.Drawing.Size(207, 58);
			this.btnForgot.StartColor = System.Drawing.Color.WhiteSmoke;
			this.btnForgot.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.btnForgot.TabIndex = 63;
			this.btnForgot.Text = "Forgotten\r\nCard";
			this.btnForgot.TextColorDisabled = System.Drawing.Color.Gray;
			this.btnForgot.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.btnForgot.TextTop = null;
			this.btnForgot.UseVisualStyleBackColor = false;
			this.btnForgot.Visible = false;
			this.btnForgot.Click += new System.EventHandler(this.btnForgot_Click);
			// 
			// btnEmailSearch
			// 
			this.btnEmailSearch.ActualBackColor = System.Drawing.Color.Transparent;
			this.btnEmailSearch.BackColor = System.Drawing.SystemColors.ControlLight;
			this.btnEmailSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.btnEmailSearch.BorderColor = System.Drawing.Color.Transparent;
			this.btnEmailSearch.ButtonImage = null;
			this.btnEmailSearch.CornerRadius = 6;
			this.btnEmailSearch.DarkColorFactor = 0.25;
			this.btnEmailSearch.DrawForegroundMode = default(FancyButton.AlohaFancyButton.DrawForegroundModeEnum);
			this.btnEmailSearch.DrawWhenDisabled = true;
			this.btnEmailSearch.Enabled = false;
			this.btnEmailSearch.EndColor = System.Drawing.Color.DarkGray;
			this.btnEmailSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnEmailSearch.IndicateSelectedButton = false;
			this.btnEmailSearch.LightColorFactor = 0.75;
			this.btnEmailSearch.Location = new System.Drawing.Point(542, 410);
			this.btnEmailSearch.Name = "btnEmailSearch";
			this.btnEmailSearch.NumberOfSteps = 1;
			this.btnEmailSearch.RoundedEdgePercent = 20D;
			this.btnEmailSearch.Size = new System.Drawing.Size(207, 58);
			this.btnEmailSearch.StartColor = System.Drawing.Color.WhiteSmoke;
			this.btnEmailSearch.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.btnEmailSearch.TabIndex = 67;
			this.btnEmailSearch.Text = "Search by\r\nEmail";
			this.btnEmailSearch.TextColorDisabled = System.Drawing.Color.Gray;
			this.btnEmailSearch.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.btnEmailSearch.TextTop = null;
			this.btnEmailSearch.UseVisualStyleBackColor = false;
			this.btnEmailSearch.Visible = false;
			this.btnEmailSearch.Click += new System.EventHandler(this.btnEmailSearch_Click);
			// 
			// btnPhoneSearch
			// 
			this.btnPhoneSearch.ActualBackColor = System.Drawing.Color.Transparent;
			this.btnPhoneSearch.BackColor = System.Drawing.SystemColors.ControlLight;
			this.btnPhoneSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.btnPhoneSearch.BorderColor = System.Drawing.Color.Transparent;
			this.btnPhoneSearch.ButtonImage = null;
			this.btnPhoneSearch.CornerRadius = 6;
			this.btnPhoneSearch.DarkColorFactor = 0.25;
			this.btnPhoneSearch.DrawForegroundMode = default(FancyButton.AlohaFancyButton.DrawForegroundModeEnum);
			this.btnPhoneSearch.DrawWhenDisabled = true;
			this.btnPhoneSearch.Enabled = false;
			this.btnPhoneSearch.EndColor = System.Drawing.Color.DarkGray;
			this.btnPhoneSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnPhoneSearch.IndicateSelectedButton = false;
			this.btnPhoneSearch.LightColorFactor = 0.75;
			this.btnPhoneSearch.Location = new System.Drawing.Point(542, 346);
			this.btnPhoneSearch.Name = "btnPhoneSearch";
			this.btnPhoneSearch.NumberOfSteps = 1;
			this.btnPhoneSearch.RoundedEdgePercent = 20D;
			this.btnPhoneSearch.Size = new System.Drawing.Size(207, 58);
			this.btnPhoneSearch.StartColor = System.Drawing.Color.WhiteSmoke;
			this.btnPhoneSearch.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.btnPhoneSearch.TabIndex = 66;
			this.btnPhoneSearch.Text = "Search by\r\nPhone";
			this.btnPhoneSearch.TextColorDisabled = System.Drawing.Color.Gray;
			this.btnPhoneSearch.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.btnPhoneSearch.TextTop = null;
			this.btnPhoneSearch.UseVisualStyleBackColor = false;
			this.btnPhoneSearch.Visible = false;
			this.btnPhoneSearch.Click += new System.EventHandler(this.btnPhoneSearch_Click);
			// 
			// btnNameSearch
			// 
			this.btnNameSearch.ActualBackColor = System.Drawing.Color.Transparent;
			this.btnNameSearch.BackColor = System.Drawing.SystemColors.ControlLight;
			this.btnNameSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.btnNameSearch.BorderColor = System.Drawing.Color.Transparent;
			this.btnNameSearch.ButtonImage = null;
			this.btnNameSearch.CornerRadius = 6;
			this.btnNameSearch.DarkColorFactor = 0.25;
			this.btnNameSearch.DrawForegroundMode = default(FancyButton.AlohaFancyButton.DrawForegroundModeEnum);
			this.btnNameSearch.DrawWhenDisabled = true;
			this.btnNameSearch.Enabled = false;
			this.btnNameSearch.EndColor = System.Drawing.Color.DarkGray;
			this.btnNameSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnNameSearch.IndicateSelectedButton = false;
			this.btnNameSearch.LightColorFactor = 0.75;
			this.btnNameSearch.Location = new System.Drawing.Point(542, 282);
			this.btnNameSearch.Name = "btnNameSearch";
			this.btnNameSearch.NumberOfSteps = 1;
			this.btnNameSearch.RoundedEdgePercent = 20D;
			this.btnNameSearch.Size = new System.Drawing.Size(207, 58);
			this.btnNameSearch.StartColor = System.Drawing.Color.WhiteSmoke;
			this.btnNameSearch.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.btnNameSearch.TabIndex = 65;
			this.btnNameSearch.Text = "Search by\r\nName";
			this.btnNameSearch.TextColorDisabled = System.Drawing.Color.Gray;
			this.btnNameSearch.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.btnNameSearch.TextTop = null;
			this.btnNameSearch.UseVisualStyleBackColor = false;
			this.btnNameSearch.Visible = false;
			this.btnNameSearch.Click += new System.EventHandler(this.btnNameSearch_Click);
			// 
			// btnGenericSearch
			// 
			this.btnGenericSearch.ActualBackColor = System.Drawing.Color.Transparent;
			this.btnGenericSearch.BackColor = System.Drawing.SystemColors.ControlLight;
			this.btnGenericSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.btnGenericSearch.BorderColor = System.Drawing.Color.Transparent;
			this.btnGenericSearch.ButtonImage = null;
			this.btnGenericSearch.CornerRadius = 6;
			this.btnGenericSearch.DarkColorFactor = 0.25;
			this.btnGenericSearch.DrawForegroundMode = default(FancyButton.AlohaFancyButton.DrawForegroundModeEnum);
			this.btnGenericSearch.DrawWhenDisabled = true;
			this.btnGenericSearch.Enabled = false;
			this.btnGenericSearch.EndColor = System.Drawing.Color.DarkGray;
			this.btnGenericSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnGenericSearch.IndicateSelectedButton = false;
			this.btnGenericSearch.LightColorFactor = 0.75;
			this.btnGenericSearch.Location = new System.Drawing.Point(542, 218);
			this.btnGenericSearch.Name = "btnGenericSearch";
			this.btnGenericSearch.NumberOfSteps = 1;
			this.btnGenericSearch.RoundedEdgePercent = 20D;
			this.btnGenericSearch.Size = new System.Drawing.Size(207, 58);
			this.btnGenericSearch.StartColor = System.Drawing.Color.WhiteSmoke;
			this.btnGenericSearch.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.btnGenericSearch.TabIndex = 64;
			this.btnGenericSearch.Text = "Generic\r\nSearch";
			this.btnGenericSearch.TextColorDisabled = System.Drawing.Color.Gray;
			this.btnGenericSearch.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.btnGenericSearch.TextTop = null;
			this.btnGenericSearch.UseVisualStyleBackColor = false;
			this.btnGenericSearch.Visible = false;
			this.btnGenericSearch.Click += new System.EventHandler(this.btnGenericSearch_Click);
			// 
			// lblValue1
			// 
			this.lblValue1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
			this.lblValue1.Location = new System.Drawing.Point(399, 126);
			this.lblValue1.Name = "lblValue1";
			this.lblValue1.Size = new System.Drawing.Size(290, 18);
			this.lblValue1.TabIndex = 54;
			this.lblValue1.Text = "Value 1";
			this.lblValue1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblLabel1
			// 
			this.lblLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
			this.lblLabel1.Location = new System.Drawing.Point(19, 126);
			this.lblLabel1.Name = "lblLabel1";
			this.lblLabel1.Size = new System.Drawing.Size(357, 18);
			this.lblLabel1.TabIndex = 53;
			this.lblLabel1.Text = "Label 1";
			this.lblLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblMessage
			// 
			this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
			this.lblMessage.Location = new System.Drawing.Point(6, 75);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(762, 51);
			this.lblMessage.TabIndex = 52;
			this.lblMessage.Text = "Dialog Message";
			this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pbLogo
			// 
			this.pbLogo.Location = new System.Drawing.Point(10, 10);
			this.pbLogo.Name = "pbLogo";
			this.pbLogo.Size = new System.Drawing.Size(758, 61);
			this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pbLogo.TabIndex = 51;
			this.pbLogo.TabStop = false;
			// 
			// buttonCellOK
			// 
			this.buttonCellOK.ActualBackColor = System.Drawing.Color.Transparent;
			this.buttonCellOK.BackColor = System.Drawing.SystemColors.ControlLight;
			this.buttonCellOK.BorderColor = System.Drawing.Color.Transparent;
			this.buttonCellOK.ButtonImage = null;
			this.buttonCellOK.CornerRadius = 6;
			this.buttonCellOK.DarkColorFactor = 0.25;
			this.buttonCellOK.DrawForegroundMode = default(FancyButton.AlohaFancyButton.DrawForegroundModeEnum);
			this.buttonCellOK.DrawWhenDisabled = true;
			this.buttonCellOK.Enabled = false;
			this.buttonCellOK.EndColor = System.Drawing.Color.DarkGray;
			this.buttonCellOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonCellOK.ForeColor = System.Drawing.Color.Green;
			this.buttonCellOK.IndicateSelectedButton = false;
			this.buttonCellOK.LightColorFactor = 0.75;
			this.buttonCellOK.Location = new System.Drawing.Point(438, 397);
			this.buttonCellOK.Name = "buttonCellOK";
			this.buttonCellOK.NumberOfSteps = 1;
			this.buttonCellOK.RoundedEdgePercent = 20D;
			this.buttonCellOK.Size = new System.Drawing.Size(75, 75);
			this.buttonCellOK.StartColor = System.Drawing.Color.WhiteSmoke;
			this.buttonCellOK.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.buttonCellOK.TabIndex = 50;
			this.buttonCellOK.Text = "OK";
			this.buttonCellOK.TextColorDisabled = System.Drawing.Color.Gray;
			this.buttonCellOK.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.buttonCellOK.TextTop = null;
			this.buttonCellOK.UseVisualStyleBackColor = false;
			this.buttonCellOK.Click += new System.EventHandler(this.btnClrEnt_Click);
			// 
			// buttonClear
			// 
			this.buttonClear.ActualBackColor = System.Drawing.Color.Transparent;
			this.buttonClear.BackColor = System.Drawing.SystemColors.ControlLight;
			this.buttonClear.BorderColor = System.Drawing.Color.Transparent;
			this.buttonClear.ButtonImage = null;
			this.buttonClear.CornerRadius = 6;
			this.buttonClear.DarkColorFactor = 0.25;
			this.buttonClear.DrawForegroundMode = default(FancyButton.AlohaFancyButton.DrawForegroundModeEnum);
			this.buttonClear.DrawWhenDisabled = true;
			this.buttonClear.EndColor = System.Drawing.Color.DarkGray;
			this.buttonClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonClear.ForeColor = System.Drawing.Color.Blue;
			this.buttonClear.IndicateSelectedButton = false;
			this.buttonClear.LightColorFactor = 0.75;
			this.buttonClear.Location = new System.Drawing.Point(276, 397);
			this.buttonClear.Name = "buttonClear";
			this.buttonClear.NumberOfSteps = 1;
			this.buttonClear.RoundedEdgePercent = 20D;
			this.buttonClear.Size = new System.Drawing.Size(75, 75);
			this.buttonClear.StartColor = System.Drawing.Color.WhiteSmoke;
			this.buttonClear.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.buttonClear.TabIndex = 49;
			this.buttonClear.Text = "Clear";
			this.buttonClear.TextColorDisabled = System.Drawing.Color.Gray;
			this.buttonClear.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.buttonClear.TextTop = null;
			this.buttonClear.UseVisualStyleBackColor = false;
			this.buttonClear.Click += new System.EventHandler(this.btnClr_Click);
			// 
			// button0
			// 
			this.button0.ActualBackColor = System.Drawing.Color.Transparent;
			this.button0.BackColor = System.Drawing.SystemColors.ControlLight;
			this.button0.BorderColor = System.Drawing.Color.Transparent;
			this.button0.ButtonImage = null;
			this.button0.CornerRadius = 6;
			this.button0.DarkColorFactor = 0.25;
			this.button0.DrawForegroundMode = default(FancyButton.AlohaFancyButton.DrawForegroundModeEnum);
			this.button0.DrawWhenDisabled = true;
			this.button0.EndColor = System.Drawing.Color.DarkGray;
			this.button0.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button0.IndicateSelectedButton = false;
			this.button0.LightColorFactor = 0.75;
			this.button0.Location = new System.Drawing.Point(357, 397);
			this.button0.Name = "button0";
			this.button0.NumberOfSteps = 1;
			this.button0.RoundedEdgePercent = 20D;
			this.button0.Size = new System.Drawing.Size(75, 75);
			this.button0.StartColor = System.Drawing.Color.WhiteSmoke;
			this.button0.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.button0.TabIndex = 9;
			this.button0.Text = "0";
			this.button0.TextColorDisabled = System.Drawing.Color.Gray;
			this.button0.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.button0.TextTop = null;
			this.button0.UseVisualStyleBackColor = false;
			this.button0.Click += new System.EventHandler(this.GenericNumberPad_Click);
			// 
			// button9
			// 
			this.button9.ActualBackColor = System.Drawing.Color.Transparent;
			this.button9.BackColor = System.Drawing.SystemColors.ControlLight;
			this.button9.BorderColor = System.Drawing.Color.Transparent;
			this.button9.ButtonImage = null;
			this.button9.CornerRadius = 6;
			this.button9.DarkColorFactor = 0.25;
			this.button9.DrawForegroundMode = default(FancyButton.AlohaFancyButton.DrawForegroundModeEnum);
			this.button9.DrawWhenDisabled = true;
			this.button9.EndColor = System.Drawing.Color.DarkGray;
			this.button9.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button9.IndicateSelectedButton = false;
			this.button9.LightColorFactor = 0.75;
			this.button9.Location = new System.Drawing.Point(438, 316);
			this.button9.Name = "button9";
			this.button9.NumberOfSteps = 1;
			this.button9.RoundedEdgePercent = 20D;
			this.button9.Size = new System.Drawing.Size(75, 75);
			this.button9.StartColor = System.Drawing.Color.WhiteSmoke;
			this.button9.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.button9.TabIndex = 8;
			this.button9.Text = "9";
			this.button9.TextColorDisabled = System.Drawing.Color.Gray;
			this.button9.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.button9.TextTop = null;
			this.button9.UseVisualStyleBackColor = false;
			this.button9.Click += new System.EventHandler(this.GenericNumberPad_Click);
			// 
			// button8
			// 
			this.button8.ActualBackColor = System.Drawing.Color.Transparent;
			this.button8.BackColor = System.Drawing.SystemColors.ControlLight;
			this.button8.BorderColor = System.Drawing.Color.Transparent;
			this.button8.ButtonImage = null;
			this.button8.CornerRadius = 6;
			this.button8.DarkColorFactor = 0.25;
			this.button8.DrawForegroundMode = default(FancyButton.AlohaFancyButton.DrawForegroundModeEnum);
			this.button8.DrawWhenDisabled = true;
			this.button8.EndColor = System.Drawing.Color.DarkGray;
			this.button8.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button8.IndicateSelectedButton = false;
			this.button8.LightColorFactor = 0.75;
			this.button8.Location = new System.Drawing.Point(357, 316);
			this.button8.Name = "button8";
			this.button8.NumberOfSteps = 1;
			this.button8.RoundedEdgePercent = 20D;
			this.button8.Size = new System.Drawing.Size(75, 75);
			this.button8.StartColor = System.Drawing.Color.WhiteSmoke;
			this.button8.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.button8.TabIndex = 7;
			this.button8.Text = "8";
			this.button8.TextColorDisabled = System.Drawing.Color.Gray;
			this.button8.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.button8.TextTop = null;
			this.button8.UseVisualStyleBackColor = false;
			this.button8.Click += new System.EventHandler(this.GenericNumberPad_Click);
			// 
			// button7
			// 
			this.button7.ActualBackColor = System.Drawing.Color.Transparent;
			this.button7.BackColor = System.Drawing.SystemColors.ControlLight;
			this.button7.BorderColor = System.Drawing.Color.Transparent;
			this.button7.ButtonImage = null;
			this.button7.CornerRadius = 6;
			this.button7.DarkColorFactor = 0.25;
			this.button7.DrawForegroundMode = default(FancyButton.AlohaFancyButton.DrawForegroundModeEnum);
			this.button7.DrawWhenDisabled = true;
			this.button7.EndColor = System.Drawing.Color.DarkGray;
			this.button7.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button7.IndicateSelectedButton = false;
			this.button7.LightColorFactor = 0.75;
			this.button7.Location = new System.Drawing.Point(276, 316);
			this.button7.Name = "button7";
			this.button7.NumberOfSteps = 1;
			this.button7.RoundedEdgePercent = 20D;
			this.button7.Size = new System.Drawing.Size(75, 75);
			this.button7.StartColor = System.Drawing.Color.WhiteSmoke;
			this.button7.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.button7.TabIndex = 6;
			this.button7.Text = "7";
			this.button7.TextColorDisabled = System.Drawing.Color.Gray;
			this.button7.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.button7.TextTop = null;
			this.button7.UseVisualStyleBackColor = false;
			this.button7.Click += new System.EventHandler(this.GenericNumberPad_Click);
			// 
			// button6
			// 
			this.button6.ActualBackColor = System.Drawing.Color.Transparent;
			this.button6.BackColor = System.Drawing.SystemColors.ControlLight;
			this.button6.BorderColor = System.Drawing.Color.Transparent;
			this.button6.ButtonImage = null;
			this.button6.CornerRadius = 6;
			this.button6.DarkColorFactor = 0.25;
			this.button6.DrawForegroundMode = default(FancyButton.AlohaFancyButton.DrawForegroundModeEnum);
			this.button6.DrawWhenDisabled = true;
			this.button6.EndColor = System.Drawing.Color.DarkGray;
			this.button6.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button6.IndicateSelectedButton = false;
			this.button6.LightColorFactor = 0.75;
			this.button6.Location = new System.Drawing.Point(438, 235);
			this.button6.Name = "button6";
			this.button6.NumberOfSteps = 1;
			this.button6.RoundedEdgePercent = 20D;
			this.button6.Size = new System.Drawing.Size(75, 75);
			this.button6.StartColor = System.Drawing.Color.WhiteSmoke;
			this.button6.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.button6.TabIndex = 5;
			this.button6.Text = "6";
			this.button6.TextColorDisabled = System.Drawing.Color.Gray;
			this.button6.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.button6.TextTop = null;
			this.button6.UseVisualStyleBackColor = false;
			this.button6.Click += new System.EventHandler(this.GenericNumberPad_Click);
			// 
			// button5
			// 
			this.button5.ActualBackColor = System.Drawing.Color.Transparent;
			this.button5.BackColor = System.Drawing.SystemColors.ControlLight;
			this.button5.BorderColor = System.Drawing.Color.Transparent;
			this.button5.ButtonImage = null;
			this.button5.CornerRadius = 6;
			this.button5.DarkColorFactor = 0.25;
			this.button5.DrawForegroundMode = default(FancyButton.AlohaFancyButton.DrawForegroundModeEnum);
			this.button5.DrawWhenDisabled = true;
			this.button5.EndColor = System.Drawing.Color.DarkGray;
			this.button5.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button5.IndicateSelectedButton = false;
			this.button5.LightColorFactor = 0.75;
			this.button5.Location = new System.Drawing.Point(357, 235);
			this.button5.Name = "button5";
			this.button5.NumberOfSteps = 1;
			this.button5.RoundedEdgePercent = 20D;
			this.button5.Size = new System.Drawing.Size(75, 75);
			this.button5.StartColor = System.Drawing.Color.WhiteSmoke;
			this.button5.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.button5.TabIndex = 4;
			this.button5.Text = "5";
			this.button5.TextColorDisabled = System.Drawing.Color.Gray;
			this.button5.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.button5.TextTop = null;
			this.button5.UseVisualStyleBackColor = false;
			this.button5.Click += new System.EventHandler(this.GenericNumberPad_Click);
			// 
			// button4
			// 
			this.button4.ActualBackColor = System.Drawing.Color.Transparent;
			this.button4.BackColor = System.Drawing.SystemColors.ControlLight;
			this.button4.BorderColor = System.Drawing.Color.Transparent;
			this.button4.ButtonImage = null;
			this.button4.CornerRadius = 6;
			this.button4.DarkColorFactor = 0.25;
			this.button4.DrawForegroundMode = default(FancyButton.AlohaFancyButton.DrawForegroundModeEnum);
			this.button4.DrawWhenDisabled = true;
			this.button4.EndColor = System.Drawing.Color.DarkGray;
			this.button4.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button4.IndicateSelectedButton = false;
			this.button4.LightColorFactor = 0.75;
			this.button4.Location = new System.Drawing.Point(276, 235);
			this.button4.Name = "button4";
			this.button4.NumberOfSteps = 1;
			this.button4.RoundedEdgePercent = 20D;
			this.button4.Size = new System.Drawing.Size(75, 75);
			this.button4.StartColor = System.Drawing.Color.WhiteSmoke;
			this.button4.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.button4.TabIndex = 3;
			this.button4.Text = "4";
			this.button4.TextColorDisabled = System.Drawing.Color.Gray;
			this.button4.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.button4.TextTop = null;
			this.button4.UseVisualStyleBackColor = false;
			this.button4.Click += new System.EventHandler(this.GenericNumberPad_Click);
			// 
			// button3
			// 
			this.button3.ActualBackColor = System.Drawing.Color.Transparent;
			this.button3.BackColor = System.Drawing.SystemColors.ControlLight;
			this.button3.BorderColor = System.Drawing.Color.Transparent;
			this.button3.ButtonImage = null;
			this.button3.CornerRadius = 6;
			this.button3.DarkColorFactor = 0.25;
			this.button3.DrawForegroundMode = default(FancyButton.AlohaFancyButton.DrawForegroundModeEnum);
			this.button3.DrawWhenDisabled = true;
			this.button3.EndColor = System.Drawing.Color.DarkGray;
			this.button3.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button3.IndicateSelectedButton = false;
			this.button3.LightColorFactor = 0.75;
			this.button3.Location = new System.Drawing.Point(438, 154);
			this.button3.Name = "button3";
			this.button3.NumberOfSteps = 1;
			this.button3.RoundedEdgePercent = 20D;
			this.button3.Size = new System.Drawing.Size(75, 75);
			this.button3.StartColor = System.Drawing.Color.WhiteSmoke;
			this.button3.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.button3.TabIndex = 2;
			this.button3.Text = "3";
			this.button3.TextColorDisabled = System.Drawing.Color.Gray;
			this.button3.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.button3.TextTop = null;
			this.button3.UseVisualStyleBackColor = false;
			this.button3.Click += new System.EventHandler(this.GenericNumberPad_Click);
			// 
			// button2
			// 
			this.button2.ActualBackColor = System.Drawing.Color.Transparent;
			this.button2.BackColor = System.Drawing.SystemColors.ControlLight;
			this.button2.BorderColor = System.Drawing.Color.Transparent;
			this.button2.ButtonImage = null;
			this.button2.CornerRadius = 6;
			this.button2.DarkColorFactor = 0.25;
			this.button2.DrawForegroundMode = default(FancyButton.AlohaFancyButton.DrawForegroundModeEnum);
			this.button2.DrawWhenDisabled = true;
			this.button2.EndColor = System.Drawing.Color.DarkGray;
			this.button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button2.IndicateSelectedButton = false;
			this.button2.LightColorFactor = 0.75;
			this.button2.Location = new System.Drawing.Point(357, 154);
			this.button2.Name = "button2";
			this.button2.NumberOfSteps = 1;
			this.button2.RoundedEdgePercent = 20D;
			this.button2.Size = new System.Drawing.Size(75, 75);
			this.button2.StartColor = System.Drawing.Color.WhiteSmoke;
			this.button2.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.button2.TabIndex = 1;
			this.button2.Text = "2";
			this.button2.TextColorDisabled = System.Drawing.Color.Gray;
			this.button2.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.button2.TextTop = null;
			this.button2.UseVisualStyleBackColor = false;
			this.button2.Click += new System.EventHandler(this.GenericNumberPad_Click);
			// 
			// button1
			// 
			this.button1.ActualBackColor = System.Drawing.Color.Transparent;
			this.button1.BackColor = System.Drawing.SystemColors.ControlLight;
			this.button1.BorderColor = System.Drawing.Color.Transparent;
			this.button1.ButtonImage = null;
			this.button1.CornerRadius = 6;
			this.button1.DarkColorFactor = 0.25;
			this.button1.DrawForegroundMode = default(FancyButton.AlohaFancyButton.DrawForegroundModeEnum);
			this.button1.DrawWhenDisabled = true;
			this.button1.EndColor = System.Drawing.Color.DarkGray;
			this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.button1.IndicateSelectedButton = false;
			this.button1.LightColorFactor = 0.75;
			this.button1.Location = new System.Drawing.Point(276, 154);
			this.button1.Name = "button1";
			this.button1.NumberOfSteps = 1;
			this.button1.RoundedEdgePercent = 20D;
			this.button1.Size = new System.Drawing.Size(75, 75);
			this.button1.StartColor = System.Drawing.Color.WhiteSmoke;
			this.button1.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.button1.TabIndex = 0;
			this.button1.Text = "1";
			this.button1.TextColorDisabled = System.Drawing.Color.Gray;
			this.button1.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.button1.TextTop = null;
			this.button1.UseVisualStyleBackColor = false;
			this.button1.Click += new System.EventHandler(this.GenericNumberPad_Click);
			// 
			// NumberPad
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.BarcodeDetectionInKeyPressHandlerEnabled = true;
			this.ClientSize = new System.Drawing.Size(794, 572);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "NumberPad";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
