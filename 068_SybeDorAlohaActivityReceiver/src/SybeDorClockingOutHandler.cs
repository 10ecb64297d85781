namespace SybeDorAlohaActivityReceiver
{
	/// <summary>
	/// Defines the service required for intercepting employee clock requests and supplying an external method for performing them.
	/// </summary>
	public interface SybeDorClockingOutHandler
	{
		/// <summary>
		/// Handles an employee clock-out request.
		/// </summary>
		bool ClockingOut(int empId);
	}
}
