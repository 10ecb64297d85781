/*
 * Kinds of change a real-time update can report.
 */
namespace IQualaZa
{
	public enum RealTimeUpdateMode
	{
		New,
		Edit,
		Delete
	}
}
