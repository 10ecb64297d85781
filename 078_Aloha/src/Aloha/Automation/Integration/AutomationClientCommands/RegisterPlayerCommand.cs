/*
 * Wraps a typed playback action, its description and format arguments in a command whose Execute
 * passes them to the player's RegisterActivityPlayer for type T. It ignores the recorder and
 * always reports success.
 */
namespace Aloha.Automation.Integration.AutomationClientCommands
{
    public class RegisterPlayerCommand<T> : AutomationCommand where T : class
    {
        private readonly object[] m_FormatParameters;
        private readonly PlaybackAction<T> m_PlayAction;
        private readonly string m_Description;

        public RegisterPlayerCommand(PlaybackAction<T> playAction, string description, object[] formatParameters) : base(false, true)
        {
            m_FormatParameters = formatParameters;
            m_PlayAction = playAction;
            m_Description = description;
        }

        public override bool Execute(IRecorder recorder, IPlayer player)
        {
            player.RegisterActivityPlayer<T>(m_PlayAction, m_Description, m_FormatParameters);
            return true;
        }
    }
}
