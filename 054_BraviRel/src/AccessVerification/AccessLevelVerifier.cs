/*
 * Runs a manager-approval step over a generic state object and reports the outcome through a
 * callback. Verify asks the subclass whether approval is needed. If it is not, the subclass
 * updates the state and the step reports Success. If it is, a manager confirmation dialog is shown
 * for the required function type and caption. When the dialog closes, GetVerificationResult turns
 * the dialog result and the chosen manager's access into Success, Failure or Aborted, and the
 * subclass folds that into the state before the callback receives it. Every callback call goes
 * through InvokeCallbackSafely.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TelteBex;
using AtgConnect;
using RalreTia.POS.UI;
using VerificationCallbacks;
using LoyaltyResults;
using StateVerification;

namespace AccessVerification
{
	[ComVisible(false)]
	abstract internal class AccessLevelVerifier<TState> : IStateVerifier<TState>
	{
		private ILogWriter logWriter;
		private ManagerFunctionTypes functionType;
		private string caption;
		private ITerminalOps terminalOps;

		public ILogWriter GetLogWriter()
		{
			return logWriter;
		}

		private void SetLogWriter( ILogWriter value )
		{
			logWriter = value;
		}

		public ManagerFunctionTypes GetFunctionType()
		{
			return functionType;
		}

		private void SetFunctionType( ManagerFunctionTypes value )
		{
			functionType = value;
		}

		public string GetCaption()
		{
			return caption;
		}

		public void SetCaption( string value )
		{
			caption = value;
		}

		protected ITerminalOps GetTerminalOps()
		{
			return terminalOps;
		}

		private void SetTerminalOps( ITerminalOps value )
		{
			terminalOps = value;
		}
		
        #region IStateVerifier<TState> Members

		/// <summary>
		/// Decides the path Verify takes: true shows the dialog, false goes straight to
		/// UpdateStateWhenNotNeedingApproval and Success.
		/// </summary>
		protected abstract bool NeedsManagerApproval(TState state);
		/// <summary>
		/// Called from the DialogClosed handler for every result GetVerificationResult can give,
		/// Failure and Aborted included. Its return value is the state the callback receives.
		/// </summary>
		protected abstract TState UpdateStateWithDialogResult(VerificationResult result, ManagerConfirmationDialogClosedEventArgs args, TState state );
		protected abstract TState UpdateStateWhenNotNeedingApproval(TState state);
		/// <summary>
		/// A null return makes GetVerificationResult report Failure for an OK dialog.
		/// </summary>
		protected abstract IEmployeeOps FindEmployeeOps(int employeeId);

		/// <summary>
		/// Both null checks run before any field is set. The caption is not set here and stays null
		/// until a subclass calls SetCaption.
		/// </summary>
		public AccessLevelVerifier(ManagerFunctionTypes managerFunctionType, ITerminalOps terminalOps, ILogWriter debout)
		{
			if (terminalOps == null)
			{
				throw new ArgumentNullException( "terminalOps");														 
			}

			if (debout == null)
			{
				throw new ArgumentNullException("debout");
			}

			SetLogWriter(debout);
			SetFunctionType(managerFunctionType);
			SetTerminalOps(terminalOps);
		}

		/// <summary>
		/// The default leaves the state unchanged. It is only used by OnDialogAborted, not by an
		/// Aborted result from DialogClosed.
		/// </summary>
		protected virtual TState UpdateStateWhenAborted( TState state )
		{
			return state;
		}

		/// <summary>
		/// OK gives Success only if the manager id resolves and the access call both returns a
		/// Success code and sets the flag. For example, OK with a found manager whose flag comes
		/// back false gives Failure. Cancel gives Failure, and any other dialog result gives
		/// Aborted.
		/// </summary>
		protected virtual VerificationResult GetVerificationResult( ManagerConfirmationDialogClosedEventArgs args )
		{
			if( args.DialogResult == DialogResult.OK )
			{
				IEmployeeOps managerOps = FindEmployeeOps( args.ManagerId );
				if( null == managerOps )
				{
					return VerificationResult.Failure;
				}
				else
				{
					bool checkResult;
					AtgResult atgResult = managerOps.HasAccessLevelForFunction( GetFunctionType(), out checkResult );

					if( atgResult.Code != AtgConnect.ErrorCodes.ErrorCode.Success || !checkResult )
					{
						return VerificationResult.Failure;
					}
				}
				return VerificationResult.Success;
			}
			else if( args.DialogResult == DialogResult.Cancel )
			{
				return VerificationResult.Failure;
			}
			else
			{
				return VerificationResult.Aborted;
			}
		}

		/// <summary>
		/// Reached from the dialog's DialogAborted event, which is separate from DialogClosed. This
		/// path reports Aborted without calling UpdateStateWithDialogResult.
		/// </summary>
		protected virtual void OnDialogAborted( TState state, StateCallback<TState> callback )
		{
			TState newState = UpdateStateWhenAborted( state );
			InvokeCallbackSafely( VerificationResult.Aborted, newState, callback );
		}

		protected void ShowManagerDialog( TState state, StateCallback<TState> callback )
		{
			GetLogWriter().WriteFunctionStart( "RunManagerConfirmationDialog", state, callback );
		
            ManagerConfirmationDialog dialog = new ManagerConfirmationDialog(GetTerminalOps(), GetLogWriter()) { RequiredAccessLevel = GetFunctionType(), Caption = GetCaption()};

			// The handlers capture state and callback, so the dialog's outcome is delivered
			// through these events rather than returned from this method.
			dialog.DialogClosed += (sender, eventArgs)  => 
			{
				GetLogWriter().Write("ManagerConfirmationDialog.DialogClosed");
				VerificationResult result = GetVerificationResult( eventArgs );
				TState newState = UpdateStateWithDialogResult( result, eventArgs, state );
				InvokeCallbackSafely( result, newState, callback );
			};

			dialog.DialogAborted += (sender) =>
			{
				GetLogWriter().Write(LogSeverityLevel.Information, "RunManagerConfirmationDialog: Dialog Aborted");
				OnDialogAborted(state, callback);
			};

			dialog.StartDialog();

			GetLogWriter().WriteFunctionEnd("RunManagerConfirmationDialog");
		}

        /// <summary>
        /// A null callback is skipped. Exceptions from the callback are logged and not rethrown.
        /// Without this, a throwing callback at the Success call in Verify would land in Verify's
        /// catch and the callback would run a second time with Failure.
        /// </summary>
        protected void InvokeCallbackSafely(VerificationResult result, TState state, StateCallback<TState> callback)
        {
            if (callback != null)
            {
                try
                {
                    callback(result, state);
                }
                catch (Exception ex)
                {
                    GetLogWriter().WriteException("AccessLevelVerification.SafeInvokeCallback", ex, "SafeInvokeCallback", 126);
                }
            }
        }

	    #region IStateVerifier<TState> Members

		/// <summary>
		/// Any exception from the approval check, the state update or the dialog setup is logged
		/// and not rethrown. In that case the callback fires with Failure and the original state.
		/// </summary>
		public void Verify(TState state, StateCallback<TState> callback)
		{
			try
			{
                if (NeedsManagerApproval(state))
                {
                    GetLogWriter().Write("Verify NeedsManagerApproval");
                    ShowManagerDialog(state, callback);
                }
                else
                {
                    TState newState = UpdateStateWhenNotNeedingApproval(state);
                    GetLogWriter().Write("Verify UpdateStateWhenNotNeedingApproval");
                    InvokeCallbackSafely(VerificationResult.Success, newState, callback);
                }
			}
			catch (Exception ex)
			{
                GetLogWriter().WriteException("AccessLevelVerification.Verify", ex, "Verify", 149);
                InvokeCallbackSafely(VerificationResult.Failure, state, callback);
			}
		}

		#endregion

        /// <summary>
        /// Unlike GetVerificationResult, this logs why access was refused. A null employee or a
        /// non-Success code gives false, and otherwise the out flag decides.
        /// </summary>
        protected bool HasEmployeeAccess( IEmployeeOps employeeOps, ManagerFunctionTypes requiredFunction )
        {
            if( null == employeeOps )
            {
                GetLogWriter().Write(LogSeverityLevel.Error, "Did not get employee!" );
                return false;
            }
            else
            {
                bool checkResult;
                AtgResult atgResult = employeeOps.HasAccessLevelForFunction(requiredFunction, out checkResult);
                if (atgResult.Code != AtgConnect.ErrorCodes.ErrorCode.Success)
                {
                    GetLogWriter().Write("EmployeeHasAccessLevelForFunction: {0}", atgResult.Message);
                    return false;
                }
                else
                {
                    return checkResult;
                }
            }
        }

		#endregion
	}
}
