/*
 * Binds the approval flow to the Aloha connection, using a VerificationState as the state. The
 * state's employee and its manager-needed flag decide whether a dialog is shown. Employees are
 * looked up through the connector's entities and terminal ops. The approver recorded in the state
 * is either the manager entered in the dialog or, when no approval is needed, the employee. The
 * state object is changed in place and the same instance is returned.
 */
namespace PosApprovalBinding {
    using App.Verification;
    using AtgConnect;
    using Dalrorex.AlohaConnection;
    using ManagerApproval;
    using System.Runtime.InteropServices;
    using VerificationStates;

    [ComVisible(false)]
    internal class PosApprovalVerifier : AccessLevelVerifier<VerificationState>
    {
        private AlohaConnector terminalContext;

        /// <summary>
        /// The base receives the connector's terminal ops. The connector itself is kept for later
        /// employee lookups.
        /// </summary>
        public PosApprovalVerifier(TelteBex.ManagerFunctionTypes type, AlohaConnector terminalContext, TelteBex.ILogWriter debout)
            : base(type, terminalContext.GetTerminalOps(), debout) {
            SetTerminalContext(terminalContext);
        }

        public AlohaConnector GetTerminalContext() {
            return terminalContext;
        }

        private void SetTerminalContext(AlohaConnector context) {
            terminalContext = context;
        }

        /// <summary>
        /// With no employee, approval is always needed. With an employee, approval is skipped when
        /// the comp needs no manager, or when that employee already has access for this function.
        /// For example, a manager-needed comp and an employee without access gives true.
        /// </summary>
        protected override bool NeedsManagerApproval(VerificationState state) {
            if (state.GetEmployee() != null) {
                if (!state.GetManagerNeeded()) {
                    return false;
                } else if (state.GetEmployee() != null && (this.HasFunctionAccess(state.GetEmployee(), this.GetFunctionType()))) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns null while the connector is not ready, which the base maps to Failed after an
        /// OK.
        /// </summary>
        protected override IEmployeeOps FindEmployeeOps(int employeeId) {
            if (!GetTerminalContext().GetIsReady())
                return null;

            GetTerminalContext().GetTerminalOps().GetEmployeeOps(GetTerminalContext().GetAlohaEntities().FindEmployee(employeeId), out IEmployeeOps emp);
            return emp;
        }

        /// <summary>
        /// The manager id is looked up a second time here. On Failed or Aborted the approver is
        /// left as it was.
        /// </summary>
        protected override VerificationState UpdateStateWithDialogResult(VerificationOutcome result, RalreTia.POS.UI.ManagerConfirmationDialogClosedEventArgs eventArgs, VerificationState state) {
            if (result == VerificationOutcome.Success) {
                state.SetApproverEmployee(FindEmployeeOps(eventArgs.ManagerId));
            }
            return state;
        }

        protected override VerificationState UpdateStateWhenNotNeedingApproval(VerificationState state) {
            state.SetApproverEmployee(state.GetEmployee());
            return state;
        }
    }
}
