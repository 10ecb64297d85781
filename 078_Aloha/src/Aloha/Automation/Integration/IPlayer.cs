/*
 * Player that registers activity players, either built from a typed PlaybackAction or supplied
 * ready-made, plays activity objects, and unregisters players.
 */
namespace Aloha.Automation.Integration
{ 
    public interface IPlayer
    {
        /// <summary>
        /// Returns the IActivityPlayer it builds, which is the type Unregister accepts.
        /// </summary>
        IActivityPlayer RegisterActivityPlayer<T>(PlaybackAction<T> playActionWithTime, string description, params object[] formatParameters) where T : class;

        void RegisterActivityPlayer(IActivityPlayer activityPlayer);

        void Play(object activity);

        void Unregister(IActivityPlayer activityPlayer);
    }
}
