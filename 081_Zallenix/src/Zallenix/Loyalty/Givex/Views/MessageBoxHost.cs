/*
 * Shows message boxes and a wait screen, styled from the colors, font and wait-screen flag in the
 * given settings plus an optional button style and label adjustment. Forms are created or shown
 * through the SynchronizationContext. By default that is a WindowsFormsSynchronizationContext
 * captured when the host is constructed, so public calls may come from other threads. Message text
 * is split or padded to five lines before it fills the five label slots of a message box or number
 * pad. Work posted to the context is wrapped so that exceptions are logged rather than thrown on
 * the context's thread.
 */
namespace Zallenix.Loyalty.Givex.Views
{
    using TelteBex;
    using RalreTia;
    using FancyButton;
    using static FancyButton.AlohaFancyButton;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows.Forms;
    using ScreenLayout;
    using UserInterface;

    internal class MessageBoxHost<TSettings> : IUserInterface where TSettings : IScreenElement
    {
        /// <summary>
        /// Created lazily by GetWaitScreen and reused until it is disposed; stays null while the
        /// settings turn the wait screen off.
        /// </summary>
        private WaitScreen waitScreen;
        private SynchronizationContext synchronizationContext;
        private ILogWriter logWriter;
        private TSettings settings;
        private FancyButtonStyle? buttonStyle;
        private bool adjustLabels;

        protected ILogWriter GetLogWriter()
        {
            return this.logWriter;
        }

        private void SetLogWriter(ILogWriter value)
        {
            this.logWriter = value;
        }

        protected TSettings GetSettings()
        {
            return this.settings;
        }

        private void SetSettings(TSettings value)
        {
            this.settings = value;
        }

        public MessageBoxHost(TSettings settings, ILogWriter logWriter)
        {
            if (logWriter == null)
            {
                throw new ArgumentNullException("logWriter");
            }
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            this.SetLogWriter(logWriter);
            this.SetSettings(settings);
            // Captured on the constructing thread, so later Send and Post calls run form work on
            // the thread that built this host.
            this.SynchronizationContext = new WindowsFormsSynchronizationContext();
            this.SetButtonStyle(null);
            this.SetAdjustLabels(false);
        }

        protected FancyButtonStyle? GetButtonStyle()
        {
            return this.buttonStyle;
        }

        protected void SetButtonStyle(FancyButtonStyle? value)
        {
            this.buttonStyle = value;
        }

        protected bool GetAdjustLabels()
        {
            return this.adjustLabels;
        }

        protected void SetAdjustLabels(bool value)
        {
            this.adjustLabels = value;
        }

        /// <summary>
        /// Returns null when the wait screen is disabled. Otherwise a missing or disposed screen is
        /// rebuilt through Send, which blocks until the context's thread has created it, so the
        /// field is set before it is returned.
        /// </summary>
        private WaitScreen GetWaitScreen()
        {
            if (!this.GetSettings().UseWaitScreen)
            {
                return null;
            }
            if (this.waitScreen == null || this.waitScreen.IsDisposed)
            {
                this.SynchronizationContext.Send(state =>
                {
                    this.waitScreen = new WaitScreen(this.GetSettings().Name, this.GetLogWriter(), "WaitScreenBackColor");
                    this.waitScreen.HideDontClose = true;
                }, null);
            }
            return this.waitScreen;
        }

        public SynchronizationContext SynchronizationContext
        {
            get
            {
                // If null was assigned, this falls back to a plain SynchronizationContext, whose
                // Send runs inline and whose Post queues to the thread pool, so callers never get
                // a null context.
                return this.synchronizationContext ?? (this.synchronizationContext = new SynchronizationContext());
            }
            set
            {
                this.synchronizationContext = value;
            }
        }

        protected virtual void ShowMessage(AtgMessageBoxOptions options)
        {
            // Post returns at once; the box is built and shown later on the context's thread, and
            // any exception there is logged by the wrapper instead of reaching the caller.
            this.SynchronizationContext.Post(this.CreateInvokeCallback(() =>
            {
                AtgMessageBox messageBox = new AtgMessageBox(options, this.GetLogWriter());
                messageBox.Show();
            }), null);
        }

        public virtual void ShowMessage(string message)
        {
            this.ShowMessage(this.GetMessageBoxOptions(message));
        }

        public virtual void ShowMessage(string[] messageLines)
        {
            this.ShowMessage(this.GetMessageBoxOptions(messageLines));
        }

        public virtual void WaitScreenStart()
        {
            if (!this.GetSettings().UseWaitScreen)
            {
                return;
            }
            // GetWaitScreen runs here on the caller's thread and may block on Send; the screen it
            // returns, or null, travels as the post state, so the callback shows the instance that
            // existed at call time.
            this.SynchronizationContext.Post(this.CreatePostCallback(state =>
            {
                WaitScreen screen = state as WaitScreen;
                if (screen != null)
                {
                    screen.Show();
                }
            }), this.GetWaitScreen());
        }

        public virtual void WaitScreenEnd()
        {
            if (!this.GetSettings().UseWaitScreen)
            {
                return;
            }
            // Hide is posted to the same context as Show, so a Start and then an End from one
            // thread run in that order.
            this.SynchronizationContext.Post(this.CreatePostCallback(state =>
            {
                WaitScreen screen = state as WaitScreen;
                if (screen != null)
                {
                    screen.Hide();
                }
            }), this.GetWaitScreen());
        }

        protected virtual AtgDialogOptions GetDialogOptions()
        {
            return new AtgDialogOptions(this.GetSettings().BackColor, this.GetSettings().TextColor, string.Empty)
            {
                LabelFont = this.GetSettings().Font,
                ButtonStyle = this.GetButtonStyle()
            };
        }

        protected virtual NumberPadOptions GetNumberPadOptions(string labelPrompt, string labelMessage)
        {
            // Only the first slot gets the message; the other four stay null.
            string[] lines = new string[5];
            lines[0] = labelMessage;
            return this.GetNumberPadOptions(labelPrompt, lines);
        }

        protected virtual NumberPadOptions GetNumberPadOptions(string labelPrompt, string[] lines)
        {
            // Padding guarantees that indexes 0 to 4 exist; any entries past the fifth are
            // ignored.
            lines = this.PadMessageLines(lines);
            NumberPadOptions options = new NumberPadOptions(labelPrompt, this.GetSettings().BackColor, this.GetSettings().TextColor, this.GetSettings().GradientStart, this.GetSettings().GradientEnd, string.Empty);
            options.LabelFont = this.GetSettings().Font;
            options.Label1 = lines[0];
            options.Label2 = lines[1];
            options.Label3 = lines[2];
            options.Label4 = lines[3];
            options.Label5 = lines[4];
            options.ShowKeypad = true;
            options.ButtonStyle = this.GetButtonStyle();
            options.AdjustLabels = this.GetAdjustLabels();
            return options;
        }

        protected virtual AtgMessageBoxOptions GetMessageBoxOptions(string message)
        {
            return this.GetMessageBoxOptions(this.SplitMessageLines(message));
        }

        protected virtual AtgMessageBoxOptions GetMessageBoxOptions(string[] messageLines)
        {
            messageLines = this.PadMessageLines(messageLines);
            return new AtgMessageBoxOptions(this.GetDialogOptions(), messageLines[0], messageLines[1], messageLines[2], messageLines[3], messageLines[4])
            {
                LabelFont = this.GetSettings().Font,
                ButtonStyle = this.GetButtonStyle()
            };
        }

        protected virtual AtgMessageBoxOptions GetMessageBoxOptions(IList<string> messageLines)
        {
            // The array starts as five nulls, so a shorter list leaves the remaining lines null
            // and a null list passes five nulls.
            string[] lines = new string[5];
            if (messageLines != null)
            {
                messageLines.CopyTo(lines, 0);
            }
            return this.GetMessageBoxOptions(lines);
        }

        protected string[] SplitMessageLines(string text)
        {
            string[] lines = null;
            if (!string.IsNullOrEmpty(text))
            {
                // The count of 5 caps the result at five pieces, so the fifth keeps any further
                // newlines: a, b, c, d, e, f joined by newlines gives a, b, c, d and then e and f
                // still joined. A carriage return before each newline stays at the end of its
                // line.
                lines = text.Split(new char[] { '\n' }, 5);
            }
            return this.PadMessageLines(lines);
        }

        /// <summary>
        /// Null becomes five nulls, and a shorter array is copied into a new five-slot array padded
        /// with nulls. A longer array is returned as is, so indexes 0 to 4 always exist.
        /// </summary>
        protected string[] PadMessageLines(string[] messageLines)
        {
            if (messageLines == null)
            {
                messageLines = new string[5];
            }
            else if (messageLines.Length < 5)
            {
                Array.Resize<string>(ref messageLines, 5);
            }
            return messageLines;
        }

        /// <summary>
        /// Wraps a parameterless action for Send or Post and ignores the state. Any exception is
        /// logged under the action's method name, so a failure in posted work does not escape on
        /// the context's thread.
        /// </summary>
        protected SendOrPostCallback CreateInvokeCallback(MethodInvoker action)
        {
            return state =>
            {
                try
                {
                    action();
                }
                catch (Exception exception)
                {
                    this.GetLogWriter().WriteException(action.Method.Name, exception, "Try", 228);
                }
            };
        }

        /// <summary>
        /// Same as CreateInvokeCallback, but forwards the post state to the action; WaitScreenStart
        /// and WaitScreenEnd use that state to pass the screen.
        /// </summary>
        protected SendOrPostCallback CreatePostCallback(SendOrPostCallback action)
        {
            return state =>
            {
                try
                {
                    action(state);
                }
                catch (Exception exception)
                {
                    this.GetLogWriter().WriteException(action.Method.Name, exception, "Try", 243);
                }
            };
        }
    }
}
