/*
 * Carries one activity player, and when executed asks the player to unregister it; the recorder is
 * unused and the result is always true.
 */
namespace Aloha.Automation.Integration.AutomationClientCommands
{
    public class UnregisterPlayerCommand : AutomationCommand
    {
        private readonly IActivityPlayer m_ActivityPlayer;

        public UnregisterPlayerCommand(IActivityPlayer activityPlayer) : base(false,true)
        {
            m_ActivityPlayer = activityPlayer;
        }

        public override bool Execute(IRecorder recorder, IPlayer player)
        {
            player.Unregister(m_ActivityPlayer);
            return true;
        }
    }
}
