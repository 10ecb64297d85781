namespace Aloha.Automation.Integration
{
	/// <summary>
	/// A unit of work run in an automation client batch. Execute returns false when the command was
	/// not successful.
	/// </summary>
	public interface IAutomationCommand
	{
		/// <summary>
		/// Execute the command
		/// </summary>
		/// <param name="recorder">Used to record</param>
		/// <param name="player">Used to play</param>
		bool Execute(IRecorder recorder, IPlayer player);
		/// <summary>
		/// Whether this command requires a recorder to be operational. If false this will not be created (for performance reasons)
		/// </summary>
		bool RequiresRecorder { get; }
		/// <summary>
		/// Whether this command requires a player to be operational. If false this will not be created (for performance reasons)
		/// </summary>
		bool RequiresPlayer { get; }
	}

	public abstract class AutomationCommand : IAutomationCommand
	{
		private readonly bool m_RequiresRecorder;
		private readonly bool m_RequiresPlayer;

		/// <summary>
		/// The client reads these flags before Execute to decide what to create. A command may
		/// receive a null recorder or player it did not request.
		/// </summary>
		protected AutomationCommand(bool requiresRecorder, bool requiresPlayer)
		{
			m_RequiresRecorder = requiresRecorder;
			m_RequiresPlayer = requiresPlayer;
		}

		public abstract bool Execute(IRecorder recorder, IPlayer player);

		public bool RequiresRecorder
		{
			get { return m_RequiresRecorder; }
		}

		public bool RequiresPlayer
		{
			get { return m_RequiresPlayer; }
		}
	}
}
