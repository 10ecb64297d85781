/*
 * Ties the generic verifier to a loyalty Connection. The base class receives the connection's
 * local terminal, and manager ids are resolved through the connection's entities and that
 * terminal. Approval is needed when the state has no current employee or that employee lacks the
 * verifier's function type. Concrete subclasses still decide how the state changes.
 */
using System.Runtime.InteropServices;
using AccessVerification;
using AtgConnect;
using BraviRel;

namespace LoyaltyAccessVerification
{
	[ComVisible(false)]
    internal abstract partial class LoyaltyAccessLevelVerifier : AccessLevelVerifier<LoyaltyVerificationState>
    {
		private Connection connection;

		public Connection GetConnection()
		{
			return connection;
		}

		private void SetConnection( Connection value )
		{
			connection = value;
		}

		/// <summary>Checks employees on the connection's local terminal for the given manager function.</summary>
		protected LoyaltyAccessLevelVerifier( TelteBex.ManagerFunctionTypes managerFunctionType, Connection loyaltyConnection, TelteBex.ILogWriter logWriter )
			: base( managerFunctionType, loyaltyConnection.LocalTerminal, logWriter )
		{
			SetConnection( loyaltyConnection );
		}

		protected override bool NeedsManagerApproval(LoyaltyVerificationState state)
		{
			// The null test short-circuits first, so a missing employee needs approval without
			// HasEmployeeAccess logging an error for it.
			return null == state.CurrentEmployee || !HasEmployeeAccess( state.CurrentEmployee, GetFunctionType() );
		}

		protected override IEmployeeOps FindEmployeeOps(int employeeId)
		{
			// When the connection is not ready this returns null, which an OK dialog turns into
			// Failure.
			if (false == GetConnection().IsReady)
			{
                return null;
			}

			IEmployeeOps result = null;
            GetConnection().LocalTerminal.GetEmployeeOps(GetConnection().AlohaEntities.FindEmployee(employeeId), out result);

			return result;
		}
    }
}
