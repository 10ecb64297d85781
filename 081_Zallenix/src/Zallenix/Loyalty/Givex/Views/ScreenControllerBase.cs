/*
 * Base for screen controllers that send messages and wait-screen requests to a user-interface
 * provider and expose that provider's SynchronizationContext. Wait-screen requests are reference
 * counted under a lock. Nested or concurrent start and end pairs therefore show the screen once
 * and hide it only when the last pair ends.
 */
namespace Zallenix.Loyalty.Givex.Views
{
    using TelteBex;
    using RalreTia;
    using System;
    using System.Threading;
    using LogoutHost;
    using UserInterface;

    internal abstract class ScreenControllerBase<TUiProvider> : ILogoutHost where TUiProvider : IUserInterface
    {
        private object syncRoot;
        /// <summary>
        /// Number of outstanding WaitScreenStart calls; the provider is told to show when the count
        /// goes from 0 to 1 and to hide when it goes from 1 to 0.
        /// </summary>
        private int waitScreenCount;
        private TUiProvider uiProvider;
        private ILogWriter logWriter;

        public abstract void ForceLogout();

        protected TUiProvider GetUiProvider()
        {
            return this.uiProvider;
        }

        private void SetUiProvider(TUiProvider value)
        {
            this.uiProvider = value;
        }

        protected ILogWriter GetLogWriter()
        {
            return this.logWriter;
        }

        private void SetLogWriter(ILogWriter value)
        {
            this.logWriter = value;
        }

        public ScreenControllerBase(TUiProvider uiProvider, ILogWriter logWriter)
        {
            this.syncRoot = new object();
            if (uiProvider == null)
            {
                throw new ArgumentNullException("uiProvider");
            }
            if (logWriter == null)
            {
                throw new ArgumentNullException("logWriter");
            }
            this.SetUiProvider(uiProvider);
            this.SetLogWriter(logWriter);
        }

        /// <summary>
        /// A null form is ignored, so callers need no null check.
        /// </summary>
        protected void ForceFormTimeOut(AtgFormBase form)
        {
            if (form != null)
            {
                form.PosForcedTimeOut();
            }
        }

        public SynchronizationContext SynchronizationContext
        {
            get
            {
                return this.GetUiProvider().SynchronizationContext;
            }
        }

        public virtual void ShowMessage(string message)
        {
            this.GetUiProvider().ShowMessage(message);
        }

        public virtual void ShowMessage(string[] messageLines)
        {
            this.GetUiProvider().ShowMessage(messageLines);
        }

        /// <summary>
        /// Example: Start, Start, End, End shows the screen on the first call and hides it on the
        /// last, while the inner pair only moves the count between 1 and 2.
        /// </summary>
        public virtual void WaitScreenStart()
        {
            lock (this.syncRoot)
            {
                if (this.waitScreenCount == 0)
                {
                    this.GetUiProvider().WaitScreenStart();
                }
                this.waitScreenCount++;
            }
        }

        public virtual void WaitScreenEnd()
        {
            lock (this.syncRoot)
            {
                // Each End must pair with an earlier Start. The provider call stays inside the
                // lock, so a concurrent Start cannot show the screen before this hide is issued.
                this.waitScreenCount--;
                if (this.waitScreenCount == 0)
                {
                    this.GetUiProvider().WaitScreenEnd();
                }
            }
        }
    }
}
