namespace IQualaZa
{
	/// <summary>
	/// Real-time update categories stored as short; Unknown is zero.
	/// </summary>
	public enum RealTimeUpdateType : short
	{
		Unknown,
		Employee = 46,
		EOD = 152,
		DebugEvent = 494,
		EmployeeZALLENIX = 503
	}
}
