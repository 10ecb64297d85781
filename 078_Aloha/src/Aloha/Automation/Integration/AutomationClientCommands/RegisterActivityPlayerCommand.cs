/*
 * Holds an activity player and, when run, registers it with the player passed to Execute and
 * reports success.
 */
namespace Aloha.Automation.Integration.AutomationClientCommands
{
    public class RegisterActivityPlayerCommand : AutomationCommand
    {
        private readonly IActivityPlayer m_ActivityPlayer;

        public RegisterActivityPlayerCommand(IActivityPlayer activityPlayer) : base(false,true)
        {
            m_ActivityPlayer = activityPlayer;
        }

        public override bool Execute(IRecorder recorder, IPlayer player)
        {
            // The recorder is not used; true is returned whenever this call does not throw.
            player.RegisterActivityPlayer(m_ActivityPlayer);
            return true;
        }
    }
}
