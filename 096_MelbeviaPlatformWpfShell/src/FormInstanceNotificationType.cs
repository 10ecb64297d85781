namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// Defines the things that trigger notification to 
	/// be sent to all subscribed objects.
	/// </summary>
	public enum FormInstanceNotificationType
	{
		/// <summary>
		/// Value left by the default constructor of the event args until a type is set.
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// Raised after AddFormInstanceToStack, whether or not an entry was stored.
		/// </summary>
		FormAdded = 1,
		FormRemoved = 2,
	}
}
