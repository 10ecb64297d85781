/*
 * Base form for dialogs that turns a keyboard-emulated card swipe into card-data and barcode
 * events, registers and unregisters a card listener on background threads, and reports the result
 * of closing or hiding through the DialogDone event. Keystrokes collected between '~' and '^' go
 * into the card data object, then to the helper's InterceptBarcode; a positive count queues
 * BarCodeHandler on the UI thread. Show registers the listener, and closing or hiding unregisters
 * it before raising DialogDone. One static four-thread pool is shared by every instance, and a
 * WinForms timer or a window command can cancel the dialog.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices; // For ComVisible
using System.Threading;
using System.Windows.Forms;
using Aloha.Automation.Integration;
using Aloha.Automation.Integration.WinForms;
using Amib.Threading;
using TelteBex;

namespace RalreTia
{
    [ComVisible(false)]
    public class AtgWindowBase : BaseForm, IPeripherHandler
    {
        /// <summary>
        /// Magnetic Card Helper interface.
        /// </summary>
        public IMagCardHelper MagCardHelper { get; set; }

        /// <summary>
        /// CreatedBy passed in the constructor.
        /// </summary>
        public string _createdBy { get; private set; }

        /// <summary>
        /// SmartThreadPool instance for pooling threads.
        /// </summary>
        public SmartThreadPool SmartThreadPool
        {
            get
            {
                if (_smartThreadPool == null)
                {
                    // Created lazily with four minimum and four maximum workers; because the
                    // backing field is static, every dialog queues onto the same pool.
                    _smartThreadPool = new SmartThreadPool(new STPStartInfo() { MaxWorkerThreads = 4, MinWorkerThreads = 4 });
                }
                return _smartThreadPool;
            }
            set => _smartThreadPool = value;
        }

        /// <summary>
        /// True if magnetic card validator should be reused across multiple dialogs. Validator created in first dialog.
        /// </summary>
        public bool KeepMagcardValidatorAlive { get; set; }

        /// <summary>
        /// Used only for its type, which sets the namespace in which the cursor resource is looked
        /// up.
        /// </summary>
        private CursorAnchor _cursorAnchor;
        /// <summary>
        /// Holds the card data object; the MagCardData getter creates it on demand and
        /// unregistering sets it back to null.
        /// </summary>
        private IMagCardData _mInterceptMagCard;
        private Type _mMagCardDataType;
        private IMagCardInterceptor _mMagCardRegister;
        /// <summary>
        /// Static, so assigning the SmartThreadPool setter replaces the pool for all dialogs, not
        /// just this one.
        /// </summary>
        private static SmartThreadPool _smartThreadPool;

        // Swipe card support for emulating the magnetic card. All material in ~ delimiter.
        private bool _swipingMagCard;

        /// <summary>
        /// Contains data read in from the swipe card reader.
        /// </summary>
        private string _swipedCardData = "";

        public AtgWindowBase(ILogWriter log, string createdBy)
            : base(log)
        {
            _cursorAnchor = new CursorAnchor();
            _swipedCardData = "";
            _createdBy = createdBy;

            // Runs after _createdBy is set, so the first log line carries the dialog name.
            InitalizeAtgWindowBase();
        }

        // Use this constructor when you want to provide a Magnetic card handler during construction
        public AtgWindowBase(ILogWriter log, string createdBy, Type magCardDataType, IMagCardInterceptor alohaMagCardRegister, IMagCardHelper magCardValidater)
        : this(log, createdBy)
        {
            // The card type and interceptor are set only by this overload; with no interceptor,
            // Show skips listener registration entirely.
            _mMagCardDataType = magCardDataType;
            _mMagCardRegister = alohaMagCardRegister;
            MagCardHelper = magCardValidater;
        }

        /// <summary>
        /// True if the dialog should not display the close button on the control box.
        /// </summary>
        public bool HideDontClose { get; set; }

        private void InitalizeAtgWindowBase()
        {
            LogWriter.Write("InitalizeAtgWindowBase called for dialog {0}", _createdBy);

            ControlBox = false;
            Text = string.Empty;

            TopMost = true;
            DialogResult = DialogResult.None;

            try
            {
                var cursorFileName = "SPECK.CUR";
                // When the ini flag CURSOR is true the form uses Arrow3.cur; otherwise it uses
                // SPECK.CUR.
                if (AtgSettings.Instance.AlohaIniSettings.GetBoolValue("CURSOR"))
                {
                    cursorFileName = "Arrow3.cur";
                }
                LogWriter.Write("AtgWindowBase using cursor: {0}", cursorFileName);
                // The cursor is loaded as a manifest resource named relative to the namespace of
                // CursorAnchor's type. If it is missing, the catch keeps the default cursor
                // instead of failing the constructor.
                var c = new Cursor(_cursorAnchor.GetType(), cursorFileName);
                Cursor = c;
            }
            catch (Exception)
            {
                LogWriter.Write("AtgWindowBase couldn't create the cursor");
            } // catch

            FormClosed += AtgWindowBase_FormClosed;

            // KeyPreview lets the form see each keystroke before the focused control does, so
            // swipe characters can be captured and marked handled.
            KeyPreview = true;
            this.KeyPress += AtgWindowBase_KeyPress;

            // Reading the property creates the shared pool on the first dialog built, so later
            // dialogs find it already in place.
            if (_smartThreadPool == null)
                _smartThreadPool = SmartThreadPool;

        } // InitalizeAtgWindowBase

        private void AtgWindowBase_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                switch (e.KeyChar)
                {
                    // '^' ends a capture. When no capture is active it is left unhandled and
                    // reaches the focused control.
                    case '^':
                        {
                            if (_swipingMagCard)
                            {
                                e.Handled = true;
                                _swipingMagCard = false;
                                // The track data is stored before InterceptBarcode runs, so
                                // BarCodeHandler can read it from MagCardData.
                                MagCardData.SetTrackData(_swipedCardData);

                                InterceptBarcode(_swipedCardData);
                            }

                            break;
                        }
                    // '~' starts a new capture and empties the buffer, so a second '~' in the
                    // middle of a swipe discards what was read so far.
                    case '~':
                        {
                            e.Handled = true; // suppress the event from being passed to other controls (particularly the activex control!) ...
                            _swipingMagCard = true;
                            _swipedCardData = "";
                            break;
                        }
                    default:
                        {
                            // At most 25 characters are kept. For example, "~" followed by 30
                            // characters stores the first 25, and the last 5 stay unhandled and
                            // reach the focused control.
                            if (_swipingMagCard && _swipedCardData.Length < 25) // magcard track data cannot be anything other than ~ delimited
                            {
                                e.Handled = true; // suppress
                                _swipedCardData += e.KeyChar;
                            }
                            break;
                        }
                } // switch
            }
            catch (Exception exc)
            {
                // Any exception, including one from building the card data object, is logged here
                // and not rethrown, so typing keeps working.
                LogWriter.WriteException("AtgWindowBase_KeyPress", exc, "AtgWindowBase_KeyPress", 196);
            } // catch
        }

        /// <summary>
        /// Returns number of characters intercepted.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private int InterceptBarcode(string data)
        {
            // Returns 0 without notifying anyone when no helper is set or a handler call is
            // already pending.
            if (MagCardHelper == null)
            {
                return 0;
            }

            if (MagCardData.UIEventFired)
            {
                return 0;
            }

            // The helper returns a character count; only a count above zero triggers the UI
            // notification.
            var ret = MagCardHelper.InterceptBarcode(data);

            if (ret > 0)
            {
                LogWriter.Write(LogSeverityLevel.Debug, "AtgWindowBase.InterceptBarcode notifying the listener - {0}", _createdBy);

                try
                {
                    LogWriter.Write("Getting the form handle so we can invoke");
                    // Reading Handle creates the window handle if needed; BeginInvoke requires
                    // one.
                    var h = Handle;
                    LogWriter.Write("Handle is: {0}", h);
                    // The flag is set before queuing, so a second swipe cannot queue another
                    // BarCodeHandler until the flag is cleared. If queuing fails, the catch clears
                    // it again.
                    MagCardData.UIEventFired = true;
                    BeginInvoke(new MethodInvoker(BarCodeHandler));
                }
                catch (Exception eexc)
                {
                    MagCardData.UIEventFired = false;
                    LogWriter.WriteException("AtgWindowBase.InterceptBarcode.Invoke", eexc, "InterceptBarcode", 231);
                } // catch
            } // if

            return ret;
        } // Intercept

        /// <summary>
        /// Declared with new, so a call through a Form-typed reference reaches Form.Show and skips
        /// listener registration.
        /// </summary>
        public new void Show()
        {
            InitMagCardWorker();
            base.Show();
            System.Windows.Forms.Application.DoEvents();
        }

        public new void Show(IWin32Window owner)
        {
            InitMagCardWorker();
            base.Show(owner);
            System.Windows.Forms.Application.DoEvents();
        }

        // Performs magnetic card and barcode register after foreground updates to the screen
        protected void PerformMethodOnBackground(ThreadStart action)
        {
            var tempTpool = SmartThreadPool;
            if (tempTpool != null)
            {
                // The work item runs on a pool thread, not the UI thread.
                tempTpool.QueueWorkItem(new Amib.Threading.Action(action));
            }
            else
            {
                var thread = new Thread(action);
                thread.Start();
            }
        }

        private void InitMagCardWorker()
        {
            //initialize magcard reading
            if (_mMagCardRegister != null)
            {
                // Registration is queued on the pool, so Show returns before the listener exists.
                PerformMethodOnBackground(MagCardWorkerInit);
            }

        }

        private void MagCardWorkerInit()
        {
            System.Windows.Forms.Application.DoEvents();
            // The 100 ms pause comes before registration starts.
            System.Threading.Thread.Sleep(100);
            RegisterMagCardListener();
        }

        private void MagCardWorkerClose()
        {
            System.Windows.Forms.Application.DoEvents();
            System.Threading.Thread.Sleep(100);
            UnregisterMagCardListener();
        }

        private void RegisterMagCardListener()
        {
            DateTime start = DateTime.Now;
            if (_mMagCardRegister != null && MagCardHelper != null)
            {
                DateTime mc = DateTime.Now;
                // A fresh card data instance replaces any that the MagCardData getter created
                // earlier, so the listener is bound to this new instance.
                _mInterceptMagCard = Activator.CreateInstance(_mMagCardDataType) as IMagCardData;
                LogWriter.WriteTiming("MagCardWorkerInit.Activator.CreateInstance(_mMagCardDataType) ", mc);
                mc = DateTime.Now;
                // SetListener comes first so the data object has the helper, interceptor, log and
                // dialog name before this form is registered as the listener class.
                _mInterceptMagCard.SetListener(MagCardHelper, _mMagCardRegister, LogWriter, _createdBy);
                LogWriter.WriteTiming("MagCardWorkerInit._mInterceptMagcard.SetListener ", mc);
                mc = DateTime.Now;
                _mInterceptMagCard.RegisterListenerClass(this);
                LogWriter.WriteTiming("MagCardWorkerInit.RegisterListenerClass", mc);
            }
            LogWriter.WriteTiming("MagCardWorkerInit", start);

        } // RegisterMagCardListener

        private void UnregisterMagCardListener()
        {
            try
            {
                DateTime start = DateTime.Now;
                if (_mMagCardRegister != null && MagCardHelper != null)
                {
                    // Goes through the MagCardData getter. Nulling the field afterwards means the
                    // next access builds a new instance.
                    MagCardData.UnRegisterListenerClass();
                    _mInterceptMagCard = null;

                    // The helper is kept only when KeepMagcardValidatorAlive and HideDontClose are
                    // both true. For example, true and false clears it, so a later swipe returns 0
                    // from InterceptBarcode.
                    if (!KeepMagcardValidatorAlive || !HideDontClose)
                    {
                        MagCardHelper = null;
                    }
                }
                LogWriter.WriteTiming("MagCardWorkerClose", start);
            }
            catch (Exception exc)
            {
                LogWriter.WriteException("AtgWindowBase.MagCardWorkerClose", exc, "MagCardWorkerClose", 340);
            } // catch

        } // UnregisterMagCardListener

        public Form Form => this;

        public virtual void MagCardHandler()
        {
        }

        public virtual void BarCodeHandler()
        {
        }

        /// <summary>
        /// Builds an instance of the type given to the constructor on first use; with no type set,
        /// Activator throws.
        /// </summary>
        public IMagCardData MagCardData
        {
            get
            {
                if (_mInterceptMagCard == null)
                {
                    _mInterceptMagCard = Activator.CreateInstance(_mMagCardDataType) as IMagCardData;
                }
                return _mInterceptMagCard;
            }
        }

        public void FormClosedActions(bool hideForm)
        {
            // Background worker to unregister magcard stuff
            if (_mInterceptMagCard != null)
            {
                // Unregistration is queued only if a card data object exists; the dialog-done step
                // below runs at once without waiting for it.
                PerformMethodOnBackground(MagCardWorkerClose);
            }

            CallDialogDone(hideForm);
        }

        private void AtgWindowBase_FormClosed(object sender, EventArgs e)
        {
            // A real close always reports hideForm false, so DialogDone handlers get a null form.
            FormClosedActions(false);
        }

        private void CallDialogDone(bool hideForm)
        {
            MethodInvoker methodInvokerDelegate = null;

            try
            {
                // Called from a pool or other thread, the method re-enters itself on the UI thread
                // through a blocking Invoke and returns.
                if (InvokeRequired)
                {
                    if (methodInvokerDelegate == null)
                    {
                        methodInvokerDelegate = delegate() { CallDialogDone(hideForm); };
                    }
                    Invoke(methodInvokerDelegate);
                    return;
                }
                Hide();

                System.Windows.Forms.Application.DoEvents();

                // When the dialog is only hidden, the args carry this form so handlers can reuse
                // it; otherwise the args carry null. DialogResult and Tag are passed either way.
                if (hideForm && DialogDone != null)
                {
                    DialogDone(new AtgDialogDoneArgs(this, DialogResult, Tag));
                } //if

                else if (DialogDone != null)
                {
                    DialogDone(new AtgDialogDoneArgs(null, DialogResult, Tag));
                } //if
            }
            catch (Exception exc)
            {
                LogWriter.WriteException("AtgWindowBase.CallDialogDone", exc, "CallDialogDone", 422);
            } // catch

        } // CallDialogDone

        /// <summary>
        /// handles the done event for the control.
        /// </summary>
        public event AtgDialogDoneDel DialogDone;

        protected void DialogClose(DialogResult value,
                                   bool hideDlg = false
        )
        {
            // Stops the timer first so a pending tick cannot cancel a dialog that is already
            // closing.
            KillTimeOut();
            DialogResult = value;
            if (hideDlg)
            {
                // Hiding never raises FormClosed, so the unregister and DialogDone steps are run
                // here instead. Close relies on the FormClosed handler for them.
                FormClosedActions(hideDlg);
                Hide();
            }
            else
            {
                Close();
            }
        } //dialogClose

        public event ResetLogOutTimerDelegate ResetTimeoutEvent;

        protected virtual void OnResetLogoutTimerBtnClick(object sender, EventArgs e)
        {
            // The delegate is copied to a local first, so a handler removed on another thread
            // between the check and the call can't cause a null call.
            ResetLogOutTimerDelegate handler = ResetTimeoutEvent;

            if (handler != null)
            {
                handler();
            }
        }

        protected void DialogOK()
        {
            // HideDontClose decides whether the dialog is hidden for reuse or closed.
            DialogClose(DialogResult.OK, HideDontClose);
        } // DialogOK

        protected void DialogCancel()
        {
            DialogClose(DialogResult.Cancel, HideDontClose);
        } // DialogCancel

        protected void DialogOK(bool hideDlg)
        {
            DialogClose(DialogResult.OK, hideDlg);
        } // DialogOK
        protected void DialogCancel(bool hideDlg)
        {
            DialogClose(DialogResult.Cancel, hideDlg);
        } // DialogCancel

       
        /// <summary>
        /// This hides the method only through new, so a call through a Form-typed reference still
        /// reaches Form.ShowDialog.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            // Force to call custom Show or ShowDialog(IWin32Window owner)
            throw new InvalidOperationException();
        } // ShowDialog

        public virtual void ClearDialogDoneEvent()
        {
            DialogDone = null;
        }

        public virtual bool IsDialogDoneSet => DialogDone != null;

        private System.Windows.Forms.Timer _tt;

        /// <summary>
        /// Any running timer is stopped before a new one is made, so only the latest timeout can
        /// fire. The interval is in milliseconds and must be at least 1.
        /// </summary>
        public void StartTimeOut(int milliseconds)
        {
            if (_tt != null)
            {
                _tt.Stop();
            }

            _tt = new System.Windows.Forms.Timer();
            _tt.Interval = milliseconds;
            // A WinForms timer ticks on the UI thread, so the cancel it triggers runs there.
            _tt.Tick += _tt_Tick;
            _tt.Start();
        } //StartTimeOut

        public void KillTimeOut()
        {
            if (_tt != null)
            {
                _tt.Stop();
                _tt.Dispose();
            }
        }

        private void _tt_Tick(object sender, EventArgs e)
        {
            if (_tt != null)
            {
                // The cancel path goes through DialogClose, which stops this timer, so a timeout
                // fires only once.
                DialogCancel(HideDontClose); // Dialog
            }
        }

        /// <summary>
        /// Used by POS to cancel the dialog and free up thread space after the LogOut form is closed.
        /// </summary>
        public void PosForcedTimeOut()
        {
            // Takes the same route as a timeout tick, closing or hiding according to
            // HideDontClose.
            DialogCancel(HideDontClose);
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case 0x0111:
                    // This one command ID cancels the dialog and returns -1 without passing the
                    // message to the base handler.
                    if ((int)m.WParam == 0x27DA)
                    {
                        DialogCancel(HideDontClose);
                        m.Result = new IntPtr(-1);
                        return;
                    }
                    base.WndProc(ref m);
                    break;
                // Every message other than the one handled command ID reaches base.WndProc.
                default:
                    base.WndProc(ref m);
                    break;
            } //switch

        } // WndProc

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Begin automation when window is loaded
            _formAutomator = FormAutomator.Create(this, Module.AlohaBackOfficeHub);
        }

        private FormAutomator _formAutomator;

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // The automator is stopped and cleared after the base close, so a second OnClosed call
            // does nothing.
            if (_formAutomator != null)
            {
                _formAutomator.StopAutomation();
                _formAutomator = null;
            }
        }

        /// <summary>
        /// A convenience method to invoke methodInvoker properly if InvokeRequired is true
        /// </summary>
        /// <param name="methodInvoker"></param>
        public void InvokeAction(MethodInvoker methodInvoker)
        {
            // Invoke blocks until the UI thread has run the delegate, so in both branches the
            // action is done before this method returns.
            if (InvokeRequired)
            {
                Invoke(methodInvoker);
            }
            else
            {
                methodInvoker.Invoke();
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AtgWindowBase
            // 
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Name = "AtgWindowBase";
            this.ResumeLayout(false);

        }
    } // AtgWindowBase
} // namespace RalreTia
