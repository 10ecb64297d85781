/*
 * Builds the plugin's dialogs (number pad, keyboard, rewards, confirm, assignment picker, message
 * box and wait screen) and has each one created on the thread behind a SynchronizationContext. The
 * constructor installs a WindowsFormsSynchronizationContext. The Create and Get methods use Send,
 * so they block until the form exists and can return it, while ShowMessage and the wait-screen
 * methods use Post and return at once. The option-builder helpers turn the shared settings into
 * colors, font and gradients. Magcard-capable input dialogs share one interceptor and helper made
 * in the constructor, and the wait screen is created lazily and reused.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using TelteBex;
using RalreTia;
using Amib.Threading;
using App.Connection;
using App.PosConfiguration;
using App.UserInterface;
using Zallenix.Loyalty.JALLAREL.UI.Forms;
using static FancyButton.AlohaFancyButton;
using Loyalty.MemberPicker;
using MagcardHelpers;
using MagcardInterception;
using Zallenix.Loyalty.JALLAREL;

namespace PosDialogBridge
{
    /// <summary>
    /// Factory class used to create all Dialogs that are used in the JALLAREL plugin.
    /// </summary>
    internal class DialogService : IUserInterface
    {
        private readonly FancyButtonStyle? m_fancyButtonStyle;
        /// <summary>
        /// Built on the UI thread by InitializeWaitScreen, and rebuilt only when it is null or has
        /// been disposed.
        /// </summary>
        private WaitScreen m_WaitScreen = null;

        private readonly IPosConfiguration m_Settings;
        private readonly ILogWriter m_LogWriter;
        private readonly IConnectionHost m_AtgConnect;
        private readonly IMagCardHelper m_MagCardHelper;
        private readonly IMagCardInterceptor m_MagCardInterceptor;
        /// <summary>
        /// Unlike the settings, log writer and connection, this one is not null-checked; it is
        /// handed as-is to each number pad, keyboard and rewards dialog.
        /// </summary>
        private readonly SmartThreadPool m_SmartThreadPool;

        /// <summary>
        /// Used to update the UI in Aloha
        /// For alerts and updating on Button Clicks, it must be in the 
        /// same thread as the creation of the form. 
        /// </summary>
        private SynchronizationContext m_SyncContext;

        /// <summary>
        /// Once the constructor has run, m_SyncContext is set, so the fallback is reached only
        /// after SetSyncContext(null). A base SynchronizationContext runs Send inline on the
        /// caller's thread and queues Post to the thread pool.
        /// </summary>
        public SynchronizationContext GetSyncContext()
        {
            if (m_SyncContext == null)
            {
                m_SyncContext = new SynchronizationContext();
            }
            return m_SyncContext;
        }

        /// <summary>
        /// Replaces the context used by every later Send and Post; dialogs already created keep
        /// whatever thread they were built on.
        /// </summary>
        public void SetSyncContext(SynchronizationContext syncContext)
        {
            m_SyncContext = syncContext;
        }

        #region constructors
        public DialogService(SmartThreadPool smartThreadPool, IPosConfiguration settings, IConnectionHost atgConnect, ILogWriter logWriter)
        {
            // Fails fast on the three dependencies that every dialog and the magcard objects use.
            if (settings == null) throw new ArgumentNullException("settings");
            if (logWriter == null) throw new ArgumentNullException("logWriter");
            if (atgConnect == null) throw new ArgumentNullException("atgConnect");

            m_Settings = settings;
            m_LogWriter = logWriter;
            m_AtgConnect = atgConnect;
            m_SmartThreadPool = smartThreadPool;
            // Every magcard-enabled number pad and keyboard from this service gets these same two
            // instances.
            m_MagCardInterceptor = new MagcardInterceptor(logWriter, atgConnect);
            m_MagCardHelper = new MagcardHelper(logWriter);

            // A WindowsFormsSynchronizationContext marshals to the thread that creates it, so all
            // dialog creation below lands on the thread that ran this constructor.
            SetSyncContext(new WindowsFormsSynchronizationContext());
        }
        #endregion

        #region methods

        /// <summary>
        /// Returns a fresh options object on each call, so callers such as CreateRewardsDlg can add
        /// gradients without affecting other dialogs.
        /// </summary>
        private AtgDialogOptions GetDialogOptions()
        {
            return new AtgDialogOptions(m_Settings.BackColor, m_Settings.TextColor, string.Empty)
                       {
                           LabelFont = m_Settings.Font,
                           ButtonStyle = m_fancyButtonStyle
                       };
        }

        private NumberPadOptions GetNumberPadOptions(string header, string message)
        {
            // The logo path is always empty here.
            var logoPath = string.Empty;

            return new NumberPadOptions(header,
                                        m_Settings.BackColor,
                                        m_Settings.TextColor,
                                        m_Settings.GradientStart,
                                        m_Settings.GradientEnd,
                                        logoPath)
            {
                LabelFont = m_Settings.Font,
                Label1 = message,
                ShowKeypad = true,
                ButtonStyle = m_fancyButtonStyle,
                AdjustLabels = false,
                MagcardDataField = MagcardDataFields.DataField1
            };
        }

        /// <summary>
        /// Fits the message into the five fixed message-box lines. Split with a count of 5 leaves
        /// any text after the fourth newline, newlines included, in the fifth part. For example,
        /// "A\nB" gives lines "A", "B", null, null, null. A null or empty message leaves all five
        /// null.
        /// </summary>
        private AtgMessageBoxOptions GetMessageBoxOptions(string message)
        {
            var lines = new string[5];
            if (!string.IsNullOrEmpty(message))
            {
                var tmpLines = message.Split(new[] { '\n' }, lines.Length);
                Array.Copy(tmpLines, lines, tmpLines.Length);
            }
            return new AtgMessageBoxOptions(
                GetDialogOptions(),
                lines[0], lines[1], lines[2], lines[3], lines[4]
                )
            {
                LabelFont = m_Settings.Font,
                ButtonStyle = m_fancyButtonStyle
            };
        }

        /// <summary>
        /// Wraps UI-thread work so that an exception is logged under the wrapped delegate's method
        /// name and is not thrown on the UI thread.
        /// </summary>
        private SendOrPostCallback GetDelegateWrapper(MethodInvoker action)
        {
            return new SendOrPostCallback((stateObj) =>
            {
                try
                {
                    action();
                }
                catch (Exception err)
                {
                    m_LogWriter.WriteException(action.Method.Name, err);
                }
            });
        }

        /// <summary>
        /// Same as the overload above, but it passes the posted state through to the action.
        /// </summary>
        private SendOrPostCallback GetDelegateWrapper(SendOrPostCallback action)
        {
            return new SendOrPostCallback((stateObj) =>
            {
                try
                {
                    action(stateObj);
                }
                catch (Exception err)
                {
                    m_LogWriter.WriteException(action.Method.Name, err);
                }
            });
        }

        /// <summary>
        /// Send blocks until the pad is built on the UI thread. If construction throws, the error
        /// is logged and null is returned, so callers must check the result.
        /// </summary>
        public SybeDorInputDialog CreateNumberPad(string header, string message, InputSource intercept)
        {
            NumberPad numberPad = null;

            GetSyncContext().Send(new SendOrPostCallback((stateObj) =>
            {
                try
                {
                    var options = GetNumberPadOptions(header, message);

                    // This is a bit test, so any intercept value that includes MagCard, alone or
                    // combined with other sources, gets the magcard-aware constructor.
                    if ((intercept & InputSource.MagCard) == InputSource.MagCard)
                    {
                        numberPad = new NumberPad(
                            options,
                            m_LogWriter,
                            m_MagCardInterceptor,
                            m_MagCardHelper,
                            string.Concat(GetType().Name, "::NumberPad"))
                        {
                            KeepMagcardValidatorAlive = true
                        };
                    }
                    else
                    {
                        numberPad = new NumberPad(options,
                                            m_LogWriter,
                                            string.Concat(GetType().Name, "::NumberPad"));
                    }
                    // Both settings below apply whichever constructor was used.
                    numberPad.SmartThreadPool = m_SmartThreadPool;
                    numberPad.HideDontClose = true;
                }
                catch (Exception err)
                {
                    m_LogWriter.WriteException("CreateNumberPad", err);
                }
            }), null);

            return numberPad;
        }

        public SybeDorInputDialog CreateKeyboard(string header, string message, InputSource intercept)
        {
            Keyboard keyboard = null;

            // This builds a Keyboard, not a NumberPad, from the same number-pad options. Failures
            // are logged and return null, as in CreateNumberPad.
            GetSyncContext().Send(new SendOrPostCallback((stateObj) =>
            {
                try
                {
                    var options = GetNumberPadOptions(header, message);

                    // Same bit test as in CreateNumberPad: the MagCard flag selects the
                    // constructor that takes the shared interceptor and helper.
                    if ((intercept & InputSource.MagCard) == InputSource.MagCard)
                    {
                        keyboard = new Keyboard(options,
                                          m_LogWriter,
                                          m_MagCardInterceptor,
                                          m_MagCardHelper,
                                          string.Concat(GetType().Name, "::Keyboard"))
                        {
                            KeepMagcardValidatorAlive = true
                        };
                    }
                    else
                    {
                        keyboard = new Keyboard(options,
                                          m_LogWriter,
                                          string.Concat(GetType().Name, "::Keyboard"));
                    }
                    keyboard.SmartThreadPool = m_SmartThreadPool;
                    keyboard.HideDontClose = true;
                }
                catch (Exception err)
                {
                    m_LogWriter.WriteException("CreateKeyboard", err);
                }
            }), null);

            return keyboard;
        }

        /// <summary>
        /// Built like the other input dialogs: blocking Send, logged failure, null result on error.
        /// </summary>
        public RedeemRewards CreateRewardsDlg()
        {
            RedeemRewards rewardsDlg = null;
            
            GetSyncContext().Send(new SendOrPostCallback((stateObj) =>
            {
                try
                {
                    var options = GetDialogOptions();
                    // GetDialogOptions sets no gradients, so the rewards dialog adds them here
                    // from settings.
                    options.GradientStart = m_Settings.GradientStart;
                    options.GradientEnd = m_Settings.GradientEnd;

                    rewardsDlg = new RedeemRewards(options,
                                                      m_LogWriter,
                                                      string.Concat(GetType().Name, "::RedeemRewards"));
                    rewardsDlg.SmartThreadPool = m_SmartThreadPool;
                    rewardsDlg.HideDontClose = true;
                }
                catch (Exception err)
                {
                    m_LogWriter.WriteException("CreateRewardsDlg", err);
                }
            }), null);

            return rewardsDlg;
        }        
        
        /// <summary>
        /// Returns an Aloha Confirmation Dialog
        /// </summary>
        /// <param name="message">The header message on the Confirmation Dialog. Primary message to the cashier</param>
        /// <param name="question">The Question to be asked on the dialog.</param>
        /// <returns>Returns the confirm dialog.</returns>
        public AtgConfirmDlg CreateConfirmDlg(string message, string question)
        {
            AtgConfirmDlg confirmDlg = null;
            // This uses the field directly rather than GetSyncContext and has no try/catch, so an
            // exception while building the dialog is not logged here.
            m_SyncContext.Send(new SendOrPostCallback((stateObj) =>
            {
                var options = GetMessageBoxOptions(message);
                options.ConfirmButtonText = "Yes";
                options.CancelButtonText = "No";
                // The question goes on a sixth line, below the up-to-five lines split from
                // message.
                options.MessageLine6 = question;

                confirmDlg = new AtgConfirmDlg(options, m_LogWriter);
            }), null);

            return confirmDlg;
        }

        /// <summary>
        /// Returns an assignment method selection dialog.
        /// </summary>
        /// <returns>An assignment method selection dialog.</returns>
        public AssignmentMethodPickerForm GetSelectionDialog()
        {
            AssignmentMethodPickerForm pickerDlg = null;
            // Built with plain dialog options: no gradients and no catch block.
            m_SyncContext.Send(new SendOrPostCallback((stateObj) =>
            {
                var options = GetDialogOptions();
                pickerDlg = new AssignmentMethodPickerForm(options, m_LogWriter, "AssignmentMethodPicker");

            }), null);

            return pickerDlg;
        }

        /// <summary>
        /// Creates a Alert Box that occurs on the current Form.
        /// In this case, the current form will be the active Aloha order screen
        /// </summary>
        /// <param name="message">The message alert to show</param>
        public void ShowMessage(string message)
        {
            // Post returns before the box exists; the box is built and shown later on the UI
            // thread. A null message is treated as empty, which leaves every line blank. The
            // posted state is not read by the wrapped MethodInvoker.
            GetSyncContext().Post(GetDelegateWrapper(new MethodInvoker(delegate()
            {
                var options = GetMessageBoxOptions(message ?? string.Empty);
                var alert = new AtgMessageBox(options, m_LogWriter);
                alert.Show();
            })), message);
        }

        /// <summary>
        /// Initializes the wait screen on the UI thread.
        /// </summary>
        /// <param name="state"></param>
        private void InitializeWaitScreen(object state)
        {
            // Uses a fixed header text and color key instead of values from settings.
            m_WaitScreen = new WaitScreen("JALLAREL", m_LogWriter, "WaitScreenBackColor")
            {
                HideDontClose = true,
            };
        }

        /// <summary>
        /// Gets the initialized wait screen to be used in the Hide and Show methods.
        /// If this is null, The Initialize wait screen Method is called.
        /// </summary>
        /// <returns></returns>
        private WaitScreen GetWaitScreen()
        {
            // Returns null when wait screens are disabled; the show and hide workers treat a null
            // state as nothing to do.
            if (!m_Settings.UseWaitScreen)
            {
                return null;
            }
            if (m_WaitScreen == null || m_WaitScreen.IsDisposed)
            {
                // Send ensures the screen exists before it is returned, even when called off the
                // UI thread.
                GetSyncContext().Send(InitializeWaitScreen, null);
            }
            return m_WaitScreen;
        }

        /// <summary>
        /// Creates a WaitScreen box that blocks the POS and any other
        /// UI screens from making any changes while the WaitScreen
        /// is shown. 
        /// </summary>
        public void ShowWaitScreen()
        {
            if (!m_Settings.UseWaitScreen)
            {
                return;
            }

            // GetWaitScreen runs on the calling thread before Post queues anything, so any needed
            // creation is already done and the instance travels as the posted state.
            GetSyncContext().Post(GetDelegateWrapper(ShowWaitScreenWorkerThread), GetWaitScreen());
        }
        private static void ShowWaitScreenWorkerThread(object state)
        {
            // The as-cast plus null check makes a missing or disabled screen a no-op.
            var waitScreen = state as WaitScreen;
            if (waitScreen != null)
            {
                waitScreen.Show();
            }
        }
        /// <summary>
        /// Removes the wait screen that was created in the above method
        /// </summary>
        public void HideWaitScreen()
        {
            if (!m_Settings.UseWaitScreen)
            {
                return;
            }

            // The screen is hidden rather than disposed, so the next ShowWaitScreen reuses the same
            // instance.
            GetSyncContext().Post(GetDelegateWrapper(HideWaitScreenWorkerThread), GetWaitScreen());
        }

        /// <summary>
        /// Mirror of ShowWaitScreenWorkerThread: a null or non-WaitScreen state does nothing.
        /// </summary>
        private static void HideWaitScreenWorkerThread(object state)
        {
            var waitScreen = state as WaitScreen;
            if (waitScreen != null)
            {
                waitScreen.Hide();
            }
        }

        #endregion
    }
}
