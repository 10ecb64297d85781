using ConnectExceptions;

namespace EmployeeExceptions
{
	internal partial class EmployeeNotFoundException : ConnectException
	{
		#region properties

		/// <summary>
		/// Set only inside this type; it identifies the employee that could not be found.
		/// </summary>
		public int EmployeeId { get; private set; }

		#endregion properties
	}
}
