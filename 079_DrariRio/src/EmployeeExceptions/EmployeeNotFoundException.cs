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

		/// <summary>
		/// objectName names what was looked up, for the message.
		/// </summary>
		public EmployeeNotFoundException (string objectName, int employeeId)
			: base (string.Format ("{0} {1} not found", objectName, employeeId))
		{
			EmployeeId = employeeId;
		}

		#endregion properties
	}
}
