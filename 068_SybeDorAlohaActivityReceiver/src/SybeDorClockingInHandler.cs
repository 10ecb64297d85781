namespace SybeDorAlohaActivityReceiver
{
	/// <summary>
	/// Defines the service required for intercepting employee clock requests and supplying an external method for performing them.
	/// </summary>
	public interface SybeDorClockingInHandler
	{
		/// <summary>
		/// Handles an employee clock-in request.
		/// </summary>
		bool ClockingIn(int empId, int? termId, int? jobCodeId);
	}
}
