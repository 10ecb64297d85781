/*
 * Passes the closing of a manager confirmation dialog on to Finished subscribers. Each result
 * carries a caller-supplied TContext value, the access level and an optional member item. Closed
 * posts the work to the presenter's SynchronizationContext, so PostClosed and the Finished
 * handlers run on that context, not on the thread that called Closed. PostClosed builds
 * ManagerApprovalFinishedArgs from the dialog's result and manager id plus the controller's stored
 * state. Aborted does nothing.
 */
using System;
using System.Threading;
using TelteBex;
using RalreTia.POS;
using RalreTia.POS.UI;
using DrariRio;

namespace ManagerApprovals
{
    class ManagerApprovalController<TContext> : IManagerApprovalController
    {
        /// <summary>
        /// Raised once per posted Closed call; with no subscribers the result is dropped.
        /// </summary>
        public event ManagerApprovalFinishedDelegate<TContext> Finished;

        private IPresenter _presenter;

        private ILogWriter _log;

        private TContext _context;

        /// <summary>
        /// Optional; stays null unless SetMemberItem is called, and is passed through unchanged in
        /// the finished args.
        /// </summary>
        private MemberListItem _memberItem;

        public string Caption { get; set; }

        public ManagerFunctionTypes AccessLevel { get; set; }

        public IPresenter GetPresenter()
        {
            return _presenter;
        }

        private void SetPresenter(IPresenter presenter)
        {
            _presenter = presenter;
        }

        public ILogWriter GetLogWriter()
        {
            return _log;
        }

        private void SetLogWriter(ILogWriter log)
        {
            _log = log;
        }

        public TContext GetContext()
        {
            return _context;
        }

        public void SetContext(TContext value)
        {
            _context = value;
        }

        public MemberListItem GetMemberItem()
        {
            return _memberItem;
        }

        public void SetMemberItem(MemberListItem memberItem)
        {
            _memberItem = memberItem;
        }

#region Ctor

        public ManagerApprovalController(IPresenter presenter, TContext context, ILogWriter log)
        {
            SetPresenter(presenter);
            // This overload defaults the access level to None; the other constructor takes it as
            // an argument.
            this.AccessLevel = ManagerFunctionTypes.None;
            SetContext(context);
            SetLogWriter(log);
        }

        /// <summary>Constructs a ManagerApprovalController.</summary>
        public ManagerApprovalController(IPresenter presenter, ManagerFunctionTypes priviledge, TContext context, ILogWriter log)
        {
            SetPresenter(presenter);
            this.AccessLevel = priviledge;
            SetContext(context);
            SetLogWriter(log);
        }

#endregion

#region IManagerApprovalController
        
        /// <summary>
        /// Deliberately empty; an abort raises no Finished event.
        /// </summary>
        public void Aborted(object sender) { }

        public void Closed(object sender, ManagerConfirmationDialogClosedEventArgs e)
        {
            // The event args object is passed as the post state and cast back in PostClosed.
            GetPresenter().SynchronizationContext.Post(p => PostClosed(p), e);
        }
#endregion


        #region PostClose
        private void PostClosed(object paramObject)
        {
            try
            {
                ManagerConfirmationDialogClosedEventArgs e = (ManagerConfirmationDialogClosedEventArgs)paramObject;
                // Reads the stored context and member item at post time, so values set after
                // Closed but before the post runs are the ones reported.
                if (Finished != null)
                {
                    Finished(new ManagerApprovalFinishedArgs<TContext>() { DialogResult = e.DialogResult, ManagerId = e.ManagerId, AccessLevel = this.AccessLevel, Context = GetContext(), MemberItem = GetMemberItem() });
                }
            }
            catch (Exception e)
            {
                // Exceptions from the cast or from any Finished handler are logged here and not
                // rethrown.
                GetLogWriter().WriteException("JIT.Closed", e);
            }
        }
        #endregion
    }
}
