/*
 * A WinForms base dialog that sizes itself to a given rectangle and reads keystrokes framed by '~'
 * and '^' as barcode scans. Each finished scan goes to an IMagCardHelper, and on acceptance
 * BarCodeHandler is posted to the UI thread. Around Show and close, worker threads register and
 * unregister a mag-card listener object built from a supplied type. Closing runs through
 * DialogClose, then Close or Hide, then FormClosedActions, then CallDialogDone, which raises
 * DialogDone with the result. A WinForms timer or a WM_COMMAND message can force a cancel, and all
 * instances share one static SmartThreadPool. Feature flags 32, 36, 40, 44, 48 and 52 each turn
 * one step on or off.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using TelteBex;
using Amib.Threading;
using Aloha.Automation.Integration.WinForms;
using Aloha.Automation.Integration;
using AlohaFOHLib;

namespace RalreTia
{
    /// <summary>
    /// Summary description for AtgFormBase.
    /// </summary>
    [ComVisible(false)]
    public class AtgFormBase : System.Windows.Forms.Form, IPeripherHandler
    {
        #region FormInstances

        /// <summary>
        /// Only its type is used, as the anchor for finding the embedded cursor resource.
        /// </summary>
        private CursorAnchor cursorAnchor;
        /// <summary>
        /// Created lazily by MagCardData or again in MagCardWorkerInitMethod, and nulled on close;
        /// while it is non-null, FormClosedActions queues the background close work.
        /// </summary>
        private IMagCardData _mInterceptMagcard;

        /// <summary>
        /// Type passed to Activator.CreateInstance; the two shorter constructors leave it null
        /// until SetMagCardInterception sets it.
        /// </summary>
        private Type _mMagCardDataType;

        /// <summary>
        /// When null, Show queues no listener registration.
        /// </summary>
        private IMagCardInterceptor alohaMagCardRegister;

        #endregion FormInstances

        #region Properties

        /// <summary>
        /// Decides whether a scanned barcode is accepted; when null, InterceptBarcode returns 0
        /// without asking anything.
        /// </summary>
        public IMagCardHelper MagCardHelper { get; set; }

        /// <summary>
        /// LogWriter is intended to be used by derived classes
        /// </summary>
        protected TelteBex.ILogWriter LogWriter { get; private set; }

        /// <summary>
        /// Here so that we can tell whom created the dialog without rewriting all the calls
        /// </summary>
        public string _createdBy { get; private set; }

        /// <summary>
        /// This is here in place of the Location and Size properties
        /// </summary>
        public System.Drawing.Rectangle WindowBounds { get; set; }

        /// <summary>
        /// Set to true by the constructor; when false, the key handler returns at once and leaves
        /// every key unhandled.
        /// </summary>
        public bool BarcodeDetectionInKeyPressHandlerEnabled { get; set; }

        /// <summary>
        /// Static, so one pool serves every instance of this class and of its subclasses.
        /// </summary>
        private static SmartThreadPool smartThreadPool;

        /// <summary>
        /// The getter creates the pool on first use with exactly 4 worker threads; the setter swaps
        /// the pool for all instances.
        /// </summary>
        public SmartThreadPool SmartThreadPool
        {
            get
            {
                if (smartThreadPool == null)
                {
                    // create a new smart thread pool starting 4 threads
                    smartThreadPool = new SmartThreadPool(
                        new STPStartInfo()
                    {
                        MinWorkerThreads = 4,
                        MaxWorkerThreads = 4
                    });
                }
                return smartThreadPool;
            }

            set
            {
                smartThreadPool = value;
            }
        }

        /// <summary>
        /// Read at close: the helper survives only when this and HideDontClose are both true.
        /// </summary>
        public bool KeepMagcardValidatorAlive { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The form covers the POS window (AlohaWindowBounds).
        /// </summary>
        public AtgFormBase(TelteBex.ILogWriter log, string createdBy)
            : this(log, createdBy, RalreTia.POS.UI.AlohaWindowBounds.AlohaRect)
        {
        }

        /// <summary>
        /// LogWriter and _createdBy are assigned before InitializeAtgFormBase, which logs through
        /// them; BarcodeDataString starts as "" so its Length check in the key handler has a value.
        /// </summary>
        public AtgFormBase(TelteBex.ILogWriter log, string createdBy, System.Drawing.Rectangle screenBounds)
        {
            cursorAnchor = new CursorAnchor();

            BarcodeDataString = "";

            LogWriter = log;
            _createdBy = createdBy;
            WindowBounds = screenBounds;
            BarcodeDetectionInKeyPressHandlerEnabled = true;

            InitializeAtgFormBase();
        }

        /// <summary>
        /// For subclasses whose constructors take the magcard interceptor after the form is set up:
        /// the same three values as the longest constructor.
        /// </summary>
        protected void SetMagCardInterception(Type magCardDataType, IMagCardInterceptor alohaMagCardRegister, IMagCardHelper magCardValidater)
        {
            // Must run before Show for the listener to be registered, and before anything reads
            // MagCardData, because that getter instantiates _mMagCardDataType.
            _mMagCardDataType = magCardDataType;
            this.alohaMagCardRegister = alohaMagCardRegister;
            MagCardHelper = magCardValidater;
        }

        /// <summary>
        /// Chains to the bounds constructor first, so form setup runs before these three fields are
        /// set; that setup does not read them.
        /// </summary>
        public AtgFormBase(TelteBex.ILogWriter log, string createdBy, 
            System.Drawing.Rectangle screenBounds,
            Type magCardDataType, IMagCardInterceptor alohaMagCardRegister, IMagCardHelper magCardValidater)
            : this(log, createdBy, screenBounds)
        {
            _mMagCardDataType = magCardDataType;

            this.alohaMagCardRegister = alohaMagCardRegister;
            MagCardHelper = magCardValidater;
        }
/// <summary>
        /// Hide don't close property
        /// </summary>
        public bool HideDontClose { get; set; }

        void InitializeAtgFormBase()
        {
            // With flag 32 enabled, none of the setup below happens: no close, load or key
            // handlers are wired, so barcode capture, load positioning and the DialogDone raise
            // from FormClosed are all absent.
            if (global::FeatureFlags.FeatureFlags.IsEnabled(32))
            {
            }
            else
            {
                LogWriter.Write("InitalizeAtgFormBase called for dialog {0}", _createdBy);
                this.ControlBox = false;
                this.Text = string.Empty;
                this.TopMost = true;

                // Starts as None; DialogClose later stores the real result, which DialogDone
                // carries.
                this.DialogResult = DialogResult.None;

                try
                {
                    // Default cursor resource name; a true "CURSOR" value in the INI settings
                    // swaps it for the other one.
                    string cursorType = "SPECK.CUR";

                    if (AtgSettings.Instance.AlohaIniSettings.GetBoolValue("CURSOR"))
                    {
                        cursorType = "Arrow3.cur";
                    }

                    LogWriter.Write("AtgFormBase using cursor: {0}", cursorType);

                    // The cursor is loaded as an embedded resource named relative to the namespace
                    // of CursorAnchor's type. A missing resource is logged, and the default cursor
                    // stays.
                    Cursor myCursor = new Cursor(cursorAnchor.GetType(), cursorType);
                    this.Cursor = myCursor;

                }
                catch (System.Exception)
                {
                    LogWriter.Write("AtgFormBase couldn't create the cursor");
                }

                // Closing by any route raises FormClosed, which always calls
                // FormClosedActions(false).
                FormClosed += new FormClosedEventHandler(AtgFormBase_FormClosed);

                this.Load += new System.EventHandler(this.AtgFormBase_Load);

                // KeyPreview lets the form see key presses before the focused control, so scanner
                // keystrokes can be swallowed.
                this.KeyPreview = true;
                this.KeyPress += new KeyPressEventHandler(AtgFormBase_KeyPress);

                // Reads the lazy property so the shared pool exists before the form is shown.
                if (smartThreadPool == null)
                {
                    smartThreadPool = SmartThreadPool;
                }
            }
        }

        /// <summary>
        /// Holds the characters between the sentinels; it is cleared on '~' and on every Show, and
        /// it is set to the full data when a scan is accepted.
        /// </summary>
        public string BarcodeDataString;

        /// <summary>
        /// Called when a barcode has been found
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ev"></param>
        void AtgFormBase_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs ev)
        {
            // With flag 36 enabled, key presses are ignored here and reach the controls untouched.
            if (global::FeatureFlags.FeatureFlags.IsEnabled(36))
            {
            }
            else
            {
                LogWriter.WriteFunctionStart(StringTableDebugLogging.EventHandler, "AtgFormBase_KeyPress", sender, ev);

                try
                {
                    if (BarcodeDetectionInKeyPressHandlerEnabled == false)
                    {
                        LogWriter.Write(DebugLevel.Detailed, "BarcodeDetectionInKeyPressHandlerEnabled is false, returning");
                        ev.Handled = false;
                        return;
                    }

                    // Example: keys "~1234^" give '~' to start and clear, then '1' to '4' appended
                    // and swallowed, then '^' hands "1234" on; a '^' with no earlier '~' is left
                    // unhandled.
                    switch (ev.KeyChar)
                    {
                        case '~':

                            LogWriter.Write(DebugLevel.Detailed, "Barcode Start Sentinel Found");

                            // A second '~' in the middle of a scan restarts it and discards what
                            // was buffered.
                            _barcodeStarted = true;
                            BarcodeDataString = "";

                            ev.Handled = true;
                            break;

                        case '^':
                            if (true == _barcodeStarted)
                            {
                                LogWriter.Write(DebugLevel.Detailed, "Barcode End Sentinel Found");
                                ev.Handled = true;
                                _barcodeStarted = false;
                                // Track data is stored before the helper is asked; the MagCardData
                                // getter may create the instance at this point.
                                MagCardData.SetTrackData(this.BarcodeDataString);
                                InterceptBarcode(BarcodeDataString);
                            }

                            break;

                        default:
                            // if the sentinel characters have been lost then we will get a lot of key presses
                            // I arbitrarily selected 25 as this exceeds the CC number length.
                            if (_barcodeStarted && BarcodeDataString.Length < 25)
                            {
                                // Each buffered character is marked handled so it does not also
                                // appear in the focused control.
                                LogWriter.Write(DebugLevel.Detailed, "KeyPress while barcode started");
                                ev.Handled = true;
                                BarcodeDataString += ev.KeyChar;
                            }
                            else
                            {
                                // Reached both outside a scan and once 25 characters are buffered;
                                // the key is not appended and stays unhandled, and _barcodeStarted
                                // stays true, so a later '^' ends the scan with the first 25
                                // characters.
                                LogWriter.Write(DebugLevel.Detailed, "KeyPress while barcode is not started or overflow");
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and swallowed; ev.Handled keeps whatever value it had
                    // before the throw.
                    LogWriter.WriteException("AtgFormBase_KeyPress", ex);
                }
                finally
                {
                   LogWriter.WriteFunctionEnd(StringTableDebugLogging.EventHandler, "AtgFormBase_KeyPress");
                }
            }
        }

        /// <summary>
        /// Invokes the barcode intercepter to see if it has an interest in the barcode
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        int InterceptBarcode(string data)
        {
            // The data is logged only through MaskCreditCardNumber; the method returns the
            // helper's value, or 0 when there is no helper or a UI event is already pending.
            LogWriter.WriteFunctionStart(2, "AtgFormBase.InterceptBarcode", TelteBex.Utils.MaskCreditCardNumber(data));

            if (MagCardHelper == null)
            {
                LogWriter.Write(DebugLevel.Detailed, "No MagCardHelper");
                return LogWriter.WriteFunctionReturning(2, "AtgFormBase.InterceptBarcode", 0);
            }

            // Once UIEventFired is set, later scans are ignored until something clears it. This
            // class resets it only when queuing the handler below fails.
            if (MagCardData.UIEventFired)
            {
                LogWriter.Write(DebugLevel.Detailed, "MagCardData.UIEventFired");
                return LogWriter.WriteFunctionReturning(2, "AtgFormBase.InterceptBarcode", 0);
            }

            // A positive value means the helper accepted the barcode; zero or negative is only
            // logged.
            int retVal = MagCardHelper.InterceptBarcode(data);

            if (retVal > 0)
            {
                LogWriter.Write("AtgFormBase.InterceptBarcode notifying the listener - {0}", _createdBy);

                // Stored so the BarCodeHandler override can read the accepted data when it runs.
                BarcodeDataString = data;

                try 
                {
                    LogWriter.Write("Getting the form handle so we can invoke");
                    // Reading Handle creates the window handle if it does not exist yet, which
                    // BeginInvoke needs; a failure goes to the catch.
                    var val = this.Handle;
                    LogWriter.Write("Handle is: {0}", val);

                    // Set before queuing, so a second scan that arrives before the handler runs is
                    // ignored; the catch clears it again if queuing throws.
                    MagCardData.UIEventFired = true;
                    // BeginInvoke returns at once; BarCodeHandler runs later on the UI thread.
                    this.BeginInvoke(new System.Windows.Forms.MethodInvoker(BarCodeHandler));
                }
                catch (System.Exception ex)
                {
                    MagCardData.UIEventFired = false;
                    LogWriter.WriteException("AtgFormBase.InterceptBarcode.Invoke", ex);
                }
            }
            else
            {
                LogWriter.Write("AtgFormBase.InterceptBarcode got retVal = {0}", retVal);
            }

            return LogWriter.WriteFunctionReturning<int>(2, "AtgFormBase.InterceptBarcode", retVal);
        }

        /// <summary>
        /// The size is applied before the location.
        /// </summary>
        private void SetLocationAndSize(System.Drawing.Rectangle newSettings)
        {
            Size = newSettings.Size;

            Location = newSettings.Location;
        }

        public void FormLoadActions()
        {
            // With flag 40 enabled, load does not reposition the form.
            if (global::FeatureFlags.FeatureFlags.IsEnabled(40))
            {
            }
            else
            {
                try
                {
                    this.StartPosition = FormStartPosition.CenterScreen;

                    // This origin is overwritten on the next line by WindowBounds.
                    Location = new System.Drawing.Point(0, 0);
                    SetLocationAndSize(WindowBounds);

                    // A lone child control is centred: in an 800x600 form, a 200x100 control gets
                    // Left 300 and Top 250.
                    if (Controls.Count == 1)
                    {
                        Control c = Controls[0];
                        c.Left = (this.Width - c.Width) / 2;
                        c.Top = (this.Height - c.Height) / 2;
                    }
                }
                catch (Exception ex)
                {
                    // A failure while positioning is logged, and the form keeps whatever position
                    // it had reached.
                    LogWriter.WriteException("AtgFormBase.FormLoadActions", ex);
                }
            }
        }

        /// <summary>
        /// Called when the form gets shown
        /// </summary>
        public virtual new void Show()
        {
            // Bounds are applied on every Show, so an earlier SetWindowBounds takes effect here.
            SetLocationAndSize(WindowBounds);

            BarcodeDataString = "";
            // Listener registration is queued before base.Show; the worker first sleeps 100 ms, so
            // it normally runs after the window appears.
            PerformActionsBeforeMagCardListener();

            base.Show();
            Focus();
            // Pumps pending messages so the new window paints and takes focus before the call
            // returns.
            Application.DoEvents();
        }

        /// <summary>
        /// Called when the form gets shown
        /// </summary>
        public virtual new void Show(IWin32Window owner)
        {
            // Same sequence as Show(), with the owner passed to base.Show.
            SetLocationAndSize(WindowBounds);

            BarcodeDataString = "";
            PerformActionsBeforeMagCardListener();

            base.Show(owner);
            Focus();
            Application.DoEvents();
        }

        /// <summary>
        /// simple function that pushes the passed in method on to a seperat thread
        /// </summary>
        /// <param name="action">method to be run on background</param>
        protected void PerformMethodOnBackground(ThreadStart action)
        {
            // The property getter creates the pool if needed; a raw thread is the path when it
            // yields null.
            SmartThreadPool myThreadPool = SmartThreadPool;
            if (myThreadPool == null)
            {
                var t = new Thread(action);
                t.Start();
            }
            else
            {
                // Wraps the ThreadStart in the pool's Action delegate; the call returns without
                // waiting for the work.
                myThreadPool.QueueWorkItem(new Amib.Threading.Action(action.Invoke));
            }
        }

        void PerformActionsBeforeMagCardListener()
        {
            // Without a registrar there is nothing to listen with, so no worker is queued.
            if (alohaMagCardRegister != null)
            {
                PerformMethodOnBackground(MagCardWorkerInit);
            }
        }

        /// <summary>
        /// base.OnLoad raises Load, so this runs before OnLoad creates the automator.
        /// </summary>
        void AtgFormBase_Load(object sender, System.EventArgs e)
        {
            FormLoadActions();
        }

        /// <summary>
        /// Runs on a worker thread queued by Show.
        /// </summary>
        private void MagCardWorkerInit()
        {
            Application.DoEvents();

            //According to various documents, frm.Show() on 1.5 Framework is a blocking call.

            //Introducing a delay of 100 milliseconds to let the blocking operation complete
            Thread.Sleep(100);

            // The 100 ms pause comes first, so registration starts after the pause.
            MagCardWorkerInitMethod();
        }

        /// <summary>
        /// Mirror of MagCardWorkerInit for the close path, queued by FormClosedActions.
        /// </summary>
        private void MagCardWorkerClose()
        {
            Application.DoEvents();

            //According to various documents, frm.Show() on 1.5 Framework is a blocking call.

            //Introducing a delay of 100 milliseconds to let the blocking operation complete
            Thread.Sleep(100);

            MagCardWorkerCloseMethod();
        }

        void MagCardWorkerInitMethod()
        {
            // Registration happens only while flag 44 is enabled; otherwise this method does
            // nothing.
            if (global::FeatureFlags.FeatureFlags.IsEnabled(44))
            {
                DateTime startTime = System.DateTime.Now;

                if (alohaMagCardRegister != null && MagCardHelper != null)
                {
                    LogWriter.Write(DebugLevel.Detailed, "MagCardWorkerInit for {0}", _createdBy);

                    DateTime funcStart = System.DateTime.Now;
                    // A fresh instance replaces any one that the MagCardData getter created
                    // earlier; the as-cast yields null when the type does not implement
                    // IMagCardData.
                    _mInterceptMagcard = Activator.CreateInstance(_mMagCardDataType) as IMagCardData;
                    LogWriter.WriteTiming("MagCardWorkerInit.Activator.CreateInstance(_mMagCardDataType) ", funcStart);

                    funcStart = System.DateTime.Now;
                    // The listener gets the helper, registrar, log and creator name before this
                    // form is registered on it.
                    _mInterceptMagcard.SetListener(MagCardHelper, alohaMagCardRegister, LogWriter, _createdBy);
                    LogWriter.WriteTiming("MagCardWorkerInit._mInterceptMagcard.SetListener ", funcStart);

                    funcStart = System.DateTime.Now;
                    // Registers this form, an IPeripherHandler, as the target class for the
                    // listener.
                    _mInterceptMagcard.RegisterListenerClass(this);
                    LogWriter.WriteTiming("MagCardWorkerInit.RegisterListenerClass", funcStart);
                }

                LogWriter.WriteTiming("MagCardWorkerInit", startTime);
            }
        }

        void MagCardWorkerCloseMethod()
        {
            // Unregistration runs only while flag 48 is enabled; exceptions are logged, not
            // thrown.
            if (global::FeatureFlags.FeatureFlags.IsEnabled(48))
            {
                try
                {
                    DateTime startTime = System.DateTime.Now;

                    if (alohaMagCardRegister != null && MagCardHelper != null)
                    {
                        LogWriter.Write(DebugLevel.Detailed, "MagCardWorkerClose for {0}", _createdBy);

                        // Called through the property while the field is still set, so the
                        // existing instance unregisters; nulling the field first would make the
                        // getter build a new one.
                        MagCardData.UnRegisterListenerClass();

                        _mInterceptMagcard = null;

                        // The helper is dropped unless both flags are true; for example,
                        // KeepMagcardValidatorAlive true with HideDontClose false still clears it.
                        if (KeepMagcardValidatorAlive == false || HideDontClose == false)
                        {
                            MagCardHelper = null;
                        }
                    }

                    LogWriter.WriteTiming("MagCardWorkerClose", startTime);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteException("AtgFormBase.MagCardWorkerClose", ex);
                }
            }
        }

        /// <summary>
        /// Gives IPeripherHandler callers this same object as a Form.
        /// </summary>
        public System.Windows.Forms.Form Form
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Empty hook for subclasses to override.
        /// </summary>
        public virtual void MagCardHandler()
        {
        }

        /// <summary>
        /// Empty hook; InterceptBarcode posts it to the UI thread after an accepted scan, with
        /// BarcodeDataString holding the data.
        /// </summary>
        public virtual void BarCodeHandler()
        {

        }

        /// <summary>
        /// True between a '~' and the next '^'.
        /// </summary>
        bool _barcodeStarted = false;

        /// <summary>
        /// Cards dat attribute class property.
        /// </summary>
        public IMagCardData MagCardData
        {
            get
            {
                // Lazily creates the instance from _mMagCardDataType on first access.
                if (_mInterceptMagcard == null)
                {
                    _mInterceptMagcard = Activator.CreateInstance(_mMagCardDataType) as IMagCardData;
                }

                return _mInterceptMagcard;
            }
        }


        /// <summary>
        /// The unregister work runs on a worker thread while CallDialogDone runs at once, so
        /// DialogDone can be raised before unregistering finishes.
        /// </summary>
        public void FormClosedActions(bool hideForm)
        {
            if (_mInterceptMagcard != null)
            {
                PerformMethodOnBackground(MagCardWorkerClose);
            }

            CallDialogDone(hideForm);
        }

        /// <summary>
        /// The close path always passes false, so DialogDone subscribers receive a null form.
        /// </summary>
        void AtgFormBase_FormClosed(object sender, System.EventArgs e)
        {
            FormClosedActions(false);
            
        }

        void CallDialogDone(bool hideForm)
        {
            // Only while flag 52 is enabled does this hide the form and raise DialogDone;
            // otherwise it does nothing.
            if (global::FeatureFlags.FeatureFlags.IsEnabled(52))
            {
                //Executes in the UI thread
                MethodInvoker dDone = delegate
                {
                    CallDialogDone(hideForm);
                };

                try
                {
                    if (InvokeRequired)
                    {
                        // Invoke blocks until the delegate has run this method again on the UI
                        // thread, where InvokeRequired is false.
                        Invoke(dDone);
                    }
                    else
                    {
                        // The form is hidden before subscribers are told.
                        Hide();

                        Application.DoEvents();

                        // When hiding, the form itself is passed so the receiver can reuse it;
                        // after a real close, null is passed instead.
                        if (hideForm == true && DialogDone != null)
                        {
                            DialogDone(new AtgDialogDoneArgs(this, DialogResult, Tag));
                        }
                        else if (DialogDone != null)
                        {
                            DialogDone(new AtgDialogDoneArgs(null, DialogResult, Tag));
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteException("AtgFormBase.CallDialogDone", ex);
                }
            }
        }

        /// <summary>
        /// Empty finalizer.
        /// </summary>
        ~AtgFormBase()
        {
        }

        #endregion Constructors

        #region AtgDialogDone

        /// <summary>
        /// Raised by CallDialogDone with the result and Tag; ClearDialogDoneEvent drops every
        /// subscriber.
        /// </summary>
        public event AtgDialogDoneDel DialogDone;

        /// <summary>
        /// Hides or closes the window with a dialog result.
        /// </summary>
        /// <param name="value">DialogResult value</param>
        protected virtual void DialogClose(DialogResult value, bool hideDlg = false)
        {
            // The timer is stopped first, so a pending tick cannot start a second cancel; the
            // result is stored before closing so DialogDone carries it.
            KillTimeOut();
            DialogResult = value;

            if (hideDlg == true)
            {
                // Hiding does not raise FormClosed, so the close actions are run directly here.
                FormClosedActions(hideDlg);
                Hide();
            }
            else
            {
                // Close raises FormClosed, which runs FormClosedActions(false).
                Close();
            }
        }

        #endregion AtgDialogDone

        #region Timeout

        #region ResetTimeout

        public event ResetLogOutTimerDelegate ResetTimeoutEvent;

        /// <summary>
        /// Forwards the click to ResetTimeoutEvent subscribers, if any.
        /// </summary>
        protected virtual void OnResetLogoutTimerBtnClick(object sender, System.EventArgs e)
        {
            if (ResetTimeoutEvent != null)
            {
                ResetTimeoutEvent();
            }
        }

        #endregion ResetTimeout

        #region DialogOK

        /// <summary>
        /// Shortcut to DialogClose(DialogResult.OK);
        /// </summary>
        protected virtual void DialogOK()
        {
            // HideDontClose picks between hiding and closing.
            DialogClose(DialogResult.OK, HideDontClose);
        }

        #endregion DialogOK

        #region DialogCancel

        /// <summary>
        /// Shortcut to DialogClose(DialogResult.Cancel);
        /// </summary>
        protected virtual void DialogCancel()
        {
            DialogClose(DialogResult.Cancel, HideDontClose);
        }

        protected virtual void DialogOK(bool hideDlg)
        {
            DialogClose(DialogResult.OK, hideDlg);
        }

        protected virtual void DialogCancel(bool hideDlg)
        {
            DialogClose(DialogResult.Cancel, hideDlg);
        }

        /// <summary>
        /// Hides Form.ShowDialog and throws on every call, so these dialogs are shown with Show and
        /// end through DialogDone.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            throw new System.InvalidOperationException();
        }

        #endregion DialogCancel


        public virtual void ClearDialogDoneEvent()
        {
            // Removes every DialogDone subscriber at once.
            DialogDone = null;
        }

        public virtual bool IsDialogDoneSet
        {
            get
            {
                return (this.DialogDone != null) ? true : false;
            }
        }


        #endregion Timeout

        #region Timeout

        /// <summary>
        /// A WinForms timer, so Tick runs on the UI thread.
        /// </summary>
        private System.Windows.Forms.Timer _timeOutTimer;

        #region StartTimeOut

        /// <summary>
        /// Starts the time out timer.
        /// </summary>
        public void StartTimeOut(int milliseconds)
        {
            // An earlier timer is stopped before a new one replaces it; for example,
            // StartTimeOut(30000) ticks after 30 seconds.
            if (_timeOutTimer != null)
            {
                _timeOutTimer.Stop();
            }

            _timeOutTimer = new System.Windows.Forms.Timer();
            _timeOutTimer.Interval = milliseconds;
            _timeOutTimer.Tick += new System.EventHandler(TimeOutHandler);
            _timeOutTimer.Start();
        }

        #endregion StartTimeOut

        #region KillTimeOut

        /// <summary>
        /// Kills/Turns off the time out timer.
        /// </summary>
        public void KillTimeOut()
        {
            if (_timeOutTimer != null)
            {
                // The field still refers to the disposed timer after this method returns.
                _timeOutTimer.Stop();
                _timeOutTimer.Dispose();
            }
        }

        #endregion KillTimeOut

        #region TimeoutHandler

        /// <summary>
        /// Auto timeout handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ev"></param>
        private void TimeOutHandler(System.Object sender, System.EventArgs ev)
        {
            // The timer is not stopped here; DialogCancel leads to DialogClose, whose KillTimeOut
            // call stops it.
            if (_timeOutTimer != null)
            {
                DialogCancel(HideDontClose);
            }
        }

        #endregion TimeoutHandler

        #region PosForcedTimeOut

        public void PosForcedTimeOut()
        {
            // Same cancel path as a timer tick, triggered directly by the caller.
            DialogCancel(HideDontClose);
        }

        #endregion PosForcedTimeOut

        #endregion Timeout

        #region Override Methods

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                // WM_COMMAND with command id 10202 cancels the dialog. Every other message,
                // including any other WM_COMMAND, goes to the base WndProc.
                case 0x0111:
                    // WM_COMMAND
                    if ((int)m.WParam == 10202)
                    {
                        DialogCancel(HideDontClose);
                        // Returns -1 for this command, and the base WndProc never sees it.
                        m.Result = new IntPtr(-1);
                    }
                    else
                    {
                        base.WndProc(ref m);
                    }
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The automator is created after base.OnLoad, so Load handlers run before it exists.
            automator = FormAutomator.Create(this, Module.Posm);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Stopped after the base OnClosed, then released so a later OnClosed does nothing.
            if (automator != null)
            {
                automator.StopAutomation();
                automator = null;
            }
        }

        /// <summary>
        /// This method invokes an action in the UI thread. If it's called from the UI
        /// thread then it  does so in-process, else it sends the action to be executed
        /// in the UI thread.  
        /// </summary>
        /// <param name="methodInvoker">Action which needs to be invoked in the UI thread.</param>
        public void InvokeAction(MethodInvoker methodInvoker)
        {
            // Invoke blocks the calling thread until the action finishes on the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(methodInvoker);
            }
            else
            {
                methodInvoker.Invoke();
            }
        }

        #endregion Override Methods

        #region Implementation Method

        #region SetWindowBounds

        public void SetWindowBounds(int x, int y, int width, int height)
        {
            // Only stored here; the bounds are applied at the next Show or form load.
            WindowBounds = new System.Drawing.Rectangle(x, y, width, height);
        }

        #endregion SetWindowBounds

        #endregion Implementation Method

        #region Implementation

        /// <summary>
        /// Created in OnLoad and stopped and cleared in OnClosed.
        /// </summary>
        private FormAutomator automator;


        #endregion Implementation

    }
}
