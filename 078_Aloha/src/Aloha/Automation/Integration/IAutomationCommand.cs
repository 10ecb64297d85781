/*
 * Command that states whether it needs a recorder or a player, then executes with both.
 */
namespace Aloha.Automation.Integration {
    public interface IAutomationCommand {
        bool RequiresRecorder {
            get ;
        }

        bool RequiresPlayer {
            get ;
        }

        bool Execute( IRecorder recorder , IPlayer player ) ;
    }
}
