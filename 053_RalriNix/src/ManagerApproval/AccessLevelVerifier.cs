/*
 * Decides whether an action needs a manager who holds the access level for one function, and
 * reports the outcome and an updated state through a callback. Verify asks the subclass whether
 * approval is needed. If it is not, the subclass updates the state and Success is reported at
 * once. If it is, a confirmation dialog opens, and its closed or aborted event works out the
 * outcome and the new state before the callback runs. The function type, terminal ops and logger
 * are fixed at construction and are passed to every dialog this verifier opens.
 */
namespace ManagerApproval {
    using App.Callbacks;
    using App.Verification;
    using TelteBex;
    using AtgConnect;
    using RalreTia.POS.UI;
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

   [ComVisible(false)]
    internal abstract class AccessLevelVerifier<TState> : IVerifier<TState> {
        private ILogWriter debout;
        private ManagerFunctionTypes managerFunction;
        private string dialogCaption;
        private ITerminalOps terminalOps;

        /// <summary>
        /// Subclass hooks: the approval decision, how a dialog outcome or a skipped approval
        /// changes the state, and how a manager id becomes an employee object.
        /// </summary>
        protected abstract bool NeedsManagerApproval(TState state);
        protected abstract TState UpdateStateWithDialogResult(VerificationOutcome result, ManagerConfirmationDialogClosedEventArgs eventArgs, TState state);
        protected abstract TState UpdateStateWhenNotNeedingApproval(TState state);
        protected abstract IEmployeeOps FindEmployeeOps(int employeeId);

        public ILogWriter GetLogger() {
            return debout;
        }

        public ManagerFunctionTypes GetFunctionType() {
            return managerFunction;
        }

        public string GetCaption() {
            return dialogCaption;
        }

        public void SetCaption(string caption) {
            dialogCaption = caption;
        }

        protected ITerminalOps GetTerminalOps() {
            return terminalOps;
        }

        /// <summary>
        /// Only terminalOps and debout are null-checked. The caption is not set here, so dialogs
        /// get a null caption until SetCaption is called.
        /// </summary>
        protected AccessLevelVerifier(ManagerFunctionTypes type, ITerminalOps terminalOps, ILogWriter debout) {
            if (terminalOps == null) {
                throw new ArgumentNullException("terminalOps");
            }

            if (debout == null) {
                throw new ArgumentNullException("debout");
            }

            this.debout = debout;
            this.managerFunction = type;
            this.terminalOps = terminalOps;
        }

        protected virtual TState UpdateStateWhenAborted(TState state) {
            return state;
        }

        /// <summary>
        /// OK gives Success only if the manager id resolves to an employee, the access query
        /// returns code 0, and the output flag is true. For example, OK with an id that
        /// FindEmployeeOps maps to null gives Failed. Cancel gives Failed, and any other dialog
        /// result gives Aborted.
        /// </summary>
        protected virtual VerificationOutcome GetVerificationResult(ManagerConfirmationDialogClosedEventArgs eventArgs) {
            switch (eventArgs.DialogResult) {
                case DialogResult.OK: IEmployeeOps employee = this.FindEmployeeOps(eventArgs.ManagerId);

                                      if (employee == null) {
                                          return VerificationOutcome.Failed;
                                      } else {
                                          bool result;
                                          AtgResult atgResult = employee.HasAccessLevelForFunction(GetFunctionType(), out result);

                                          if (atgResult.Code != 0 || !result)
                                              return VerificationOutcome.Failed;
                                      }
                                      return VerificationOutcome.Success;

                case DialogResult.Cancel: return VerificationOutcome.Failed;
                default: return VerificationOutcome.Aborted;
            }
        }

        /// <summary>
        /// By default the state passes through UpdateStateWhenAborted unchanged and the callback
        /// receives Aborted.
        /// </summary>
        protected virtual void OnDialogAborted(TState state, ResultCallback<TState> callback) {
            TState newState = UpdateStateWhenAborted(state);
            InvokeCallbackSafely(VerificationOutcome.Aborted, newState, callback);
        }

        protected void ShowConfirmationDialog(TState state, ResultCallback<TState> callback) {
            // A new dialog is built per call, carrying this verifier's function type and caption.
            var dialog = new ManagerConfirmationDialog(GetTerminalOps(), GetLogger()) { RequiredAccessLevel = GetFunctionType(), Caption = GetCaption() };

            // The handlers capture this call's state and callback, so the outcome reaches the
            // caller through whichever of the two events the dialog raises. They are attached
            // before StartDialog so that an event raised during it is still handled.
            dialog.DialogClosed += (sender, eventArgs) => {
                var result = GetVerificationResult(eventArgs);
                var newState = UpdateStateWithDialogResult(result, eventArgs, state);
                InvokeCallbackSafely(result, newState, callback);
            };

            dialog.DialogAborted += (sender) => {
                this.debout.Write(LogSeverityLevel.Info, "RunManagerConfirmationDialog: Dialog Aborted");
                OnDialogAborted(state, callback);
            };

            dialog.StartDialog();
        }

        /// <summary>
        /// A null callback is skipped. Exceptions thrown by the callback are logged and not
        /// rethrown, so a callback that fails inside Verify's try block does not make Verify invoke
        /// it a second time with Failed.
        /// </summary>
        protected void InvokeCallbackSafely(VerificationOutcome result, TState state, ResultCallback<TState> callback) {
            if (callback != null) {
                try {
                    callback(result, state);
                }
                catch (Exception eCallback) {
                    debout.WriteException("AccessLevelVerification.SafeInvokeCallback", eCallback, "SafeInvokeCallback", 121);
                }
            }
        }

        /// <summary>
        /// The callback fires synchronously with Success when no approval is needed. If approval is
        /// needed, it fires only from the dialog's events. When an exception is caught here, the
        /// callback fires with Failed and the original state.
        /// </summary>
        public void Verify(TState state, ResultCallback<TState> callback) {
            debout.WriteFunctionStart(LogSeverityLevel.Enter, "AccessLevelVerification.Verify", new object[] { state, callback });
            try {
                // An exception from NeedsManagerApproval, UpdateStateWhenNotNeedingApproval or
                // ShowConfirmationDialog ends in the catch below.
                if (NeedsManagerApproval(state)) {
                    debout.Write(LogSeverityLevel.Info, "Verify NeedsManagerApproval");
                    ShowConfirmationDialog(state, callback);
                } else {
                    var newState = UpdateStateWhenNotNeedingApproval(state);
                    debout.Write(LogSeverityLevel.Info, "Verify UpdateStateWhenNotNeedingApproval");
                    InvokeCallbackSafely(VerificationOutcome.Success, newState, callback);
                }
            }
            catch (Exception e) {
                debout.WriteException("AccessLevelVerification.Verify", e, "Verify", 145);
                InvokeCallbackSafely(VerificationOutcome.Failed, state, callback);
            }
            finally {
                debout.WriteFunctionEnd("AccessLevelVerification.Verify");
            }
        }

        /// <summary>
        /// A null employee gives false. A nonzero result code is logged with its message and gives
        /// false. Otherwise the output flag from the access query is returned.
        /// </summary>
        protected bool HasFunctionAccess(IEmployeeOps employee, ManagerFunctionTypes function) {
            if (employee == null)
                return false;

            bool accessLevel;
            AtgResult result = employee.HasAccessLevelForFunction(function, out accessLevel);

            if (result.Code != 0) {
                debout.Write("EmployeeHasAccessLevelForFunction: {0}", result.Message);
                return false;
            }
            return accessLevel;
        }
    }
}
