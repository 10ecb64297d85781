/*
 * Serves as the base for loyalty dialog controllers. It keeps the log writer, presenter and
 * settings passed to the constructor, and resolves the dialog view and the loyalty client on each
 * read, falling back when none is set. Subclasses reach all of these through protected properties.
 * SetView and SetLoyalty can be called at any time and take effect on the next property read, so a
 * controller works before either has been supplied.
 */
namespace DrariRio
{
    using TelteBex;
    using LoyaltyDialogs;
    using StubClients;
    using System.Runtime.CompilerServices;
    
    public abstract class Controller
    {
        private ILoyaltyClientAsync m_Loyalty;
        private ILoyaltyDialog m_DefaultView;
        private ILoyaltyDialog m_View;
        private ILogWriter m_LogWriter;
        private IPresenter m_Presenter;
        private Settings m_Settings;

        /// <summary>
        /// Never null: when no view has been set, or SetView was given null, the NullLoyaltyDialog
        /// built in the constructor is returned instead.
        /// </summary>
        protected ILoyaltyDialog View
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (this.m_View ?? this.m_DefaultView);
            }
        }

        protected ILogWriter LogWriter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.m_LogWriter;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.m_LogWriter = value;
            }
        }

        protected IPresenter Presenter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.m_Presenter;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.m_Presenter = value;
            }
        }

        protected Settings Settings
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.m_Settings;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.m_Settings = value;
            }
        }

        /// <summary>
        /// Falls back to the StubLoyaltyClient instance whenever no client has been supplied
        /// through SetLoyalty or null was supplied, so callers need no null check.
        /// </summary>
        protected ILoyaltyClientAsync Loyalty
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (this.m_Loyalty ?? StubLoyaltyClient.GetInstance());
            }
        }

        /// <summary>
        /// Reads through Settings, so the controller must have been built with non-null settings
        /// before this is used.
        /// </summary>
        public DialogTexts DialogTexts
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.Settings.DialogTexts;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Controller(ILogWriter logWriter, IPresenter presenter, Settings settings)
        {
            this.LogWriter = logWriter;
            this.Presenter = presenter;
            this.Settings = settings;
            this.m_Loyalty = null;
            // The default view is created here, so View has a dialog to return before any SetView
            // call.
            this.m_DefaultView = new NullLoyaltyDialog(logWriter);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetView(ILoyaltyDialog view)
        {
            this.m_View = view;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void SetLoyalty(ILoyaltyClientAsync loyalty)
        {
            this.m_Loyalty = loyalty;
        }

        /// <summary>
        /// Empty hook that subclasses override to react to new store settings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void UpdateConfiguration(AtgSetting storeSettings)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void EmployeeLoggedOut(int employeeId)
        {
            // Cancels the dialog only if it is showing when an employee logs out; employeeId is
            // not used here.
            if (this.View.Visible)
            {
                this.View.Cancel();
            }
        }
    }
}
