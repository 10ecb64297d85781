/*
 * A base for number-pad input windows. Construction stores the options, runs subclass hooks and
 * wires each top-level button to reset the logout timer. Show clears captured card data, then
 * displays the window. Card swipes and bar-code scans store their text and pass it to
 * OnValueCaptured. Subclasses must override OnValueCaptured and GetValue, because the base
 * versions throw NotSupportedException.
 */
using System;
using TelteBex;
using System.Windows.Forms;
using Aloha.Automation.Integration.AlohaTransactionGateway;

namespace RalreTia.View
{
	[System.Runtime.InteropServices.ComVisible(false)]
    public class AtgPadBase : AtgWindowBase, SybeDorInputDialog
	{
        private NumberPadOptions _options;
        /// <summary>
        /// Prefixes the log lines, so each subclass overrides it to tell its pads apart in the log.
        /// </summary>
        public virtual string PadName
        {
            get
            {
                return "AtgPadBase";
            }
        }

        protected NumberPadOptions Options
        {
            get
            {
                return _options;
            }
            private set
            {
                _options = value;
            }
        }

		private string _message;

        public AtgPadBase(NumberPadOptions options, ILogWriter log, string createdBy)
            : base(log,createdBy)
		{
            SetupComponent(options, log);
		}

        protected virtual void OnInitializeComponent()
        {
        }

        protected virtual void OnInitialize(NumberPadOptions options)
        {
        }

        /// <summary>
        /// Options is set before OnInitializeComponent so the hook can read it, and the button
        /// wiring runs after it, so buttons created in that hook also get the click handler.
        /// </summary>
        private void SetupComponent(NumberPadOptions options, ILogWriter logWriter)
        {
            Options = options;
            OnInitializeComponent();
		    
            InternalInitialize(options);

            LogWriter.Write(PadName + " Created...");
        }
        
        private void InternalInitialize(NumberPadOptions options)
        {
            // Any exception is logged and swallowed, so the construction of the window still
            // completes. Steps after the failing one are skipped, such as wiring the later
            // buttons.
            try
            {
                Message = options.Message;
                OnInitialize(options);
                // Only direct children are checked, so a button inside a panel or group box is not
                // wired to reset the timer.
                foreach (object o in this.Controls)
                {
                    if (o is System.Windows.Forms.Button)
                    {
                        ((System.Windows.Forms.Button)o).Click += new EventHandler(OnResetLogoutTimerBtnClick);
                    }
                }
            }
            catch (Exception exc)
            {
                LogWriter.WriteException(PadName + ".InitializeCustomComponent", exc, "InitializeCustomComponent", 91);
            }
        }
        
		/// <summary>
		/// This hides Form.Show rather than overriding it. A call through a base-class reference
		/// goes to the base method and skips the reset and the logging here. This overload reuses
		/// the helper already assigned.
		/// </summary>
		public new void Show()
		{
		    Show(MagCardHelper);
		}

		public void Show(IMagCardHelper magCardValidator)
		{
			try
			{
                LogWriter.Write("Entering {0}.Show()", PadName);
			    DateTime startTime = DateTime.Now;
                MagCardHelper = magCardValidator;
                
                // Runs before base.Show, so account or track text from an earlier display does not
                // carry over into this one.
                ResetOnShow();
                
                base.Show();

                LogWriter.WriteTiming(PadName + ".Show()", startTime);
            }
			catch (Exception exc)
			{
                LogWriter.WriteException(PadName + "Show", exc, "Show", 116);
			}
		}

        protected virtual void ResetOnShow()
        {
            MagCardAccountNumber = String.Empty;
            MagcardTrackData = String.Empty;
        }

        public override void MagCardHandler()
        {
            LogWriter.Write(PadName + ".MagCardHandler Fired");
            string str = GetSelectedTrackData(MagCardData);
            // Remove Leading and Trailing invalid Characters.
            str = str.TrimEnd('?').TrimStart(';');
            MagCardAccountNumber = str;
            MagcardTrackData = MagCardData.TrackData;
            OnValueCaptured(str);
        }
        
        private string GetSelectedTrackData(IMagCardData magCardData)
        {
            // Any option value other than CardNumber falls through to Track2Info.
            switch (Options.MagcardDataField)
            {
                case MagcardDataFields.CardNumber:
                    return magCardData.CardNumber;
                case MagcardDataFields.Track2Info:
                default:
                    return magCardData.Track2Info;
            }
        }
        
        public override void BarCodeHandler()
        {
            LogWriter.Write(PadName + ".BarCodeHandler Fired");
            LogWriter.Write("BarCode {0}", MagCardData.TrackData);
            // A scan does not touch MagCardAccountNumber, so that property keeps whatever the last
            // reset or swipe left in it.
            MagcardTrackData = MagCardData.TrackData;
            OnValueCaptured(MagCardData.TrackData);
        }
        
        /// <summary>
        /// The base version throws, so a subclass that lacks an override makes both card handlers
        /// fail once their data is stored.
        /// </summary>
        protected virtual void OnValueCaptured(string value)
        {
            throw new NotSupportedException();    
        }

        protected virtual string GetValue(int index)
        {
            throw new NotSupportedException();
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        /// <summary>
        /// Value1 to Value5 map to GetValue indices 0 to 4.
        /// </summary>
        public string Value1
        {
            get { return GetValue(0); }
        }

        public string Value2
        {
            get { return GetValue(1); }
        }

        public string Value3
        {
            get { return GetValue(2); }
        }

        public string Value4
        {
            get { return GetValue(3); }
        }

        public string Value5
        {
            get { return GetValue(4); }
        }

        private string _magcardTrackData;
        public string MagcardTrackData
        {
            get { return _magcardTrackData; }
            set { _magcardTrackData = value; }
        }
        
        private string _magCardAccountNumber;
        public string MagCardAccountNumber
        {
            get { return _magCardAccountNumber; }
            set { _magCardAccountNumber = value; }
        }
        
        /// <summary>
        /// Returns the same text as Value1, at GetValue index 0.
        /// </summary>
        public string TransactionReceiptNumber
        {
            get { return Value1; }
        }
        
        #region SybeDorInputDialog Members

        /// <summary>
        /// These explicit members forward to the form's own Tag and DialogResult. The interface
        /// exposes DialogResult as read-only.
        /// </summary>
        object SybeDorInputDialog.Tag
        {
            get
            {
                return this.Tag;
            }
            set
            {
                this.Tag = value;
            }
        }

        DialogResult SybeDorInputDialog.DialogResult
        {
            get
            {
                return this.DialogResult;
            }
        }

        #endregion

    }
}
