/*
 * Replays recorded activities in this process. If the recorder is recording, the constructor
 * connects a subscribing client for the product, and each received entry's Value goes to Play.
 * Play offers an activity to every registered activity player whose ShouldPlay accepts it, in the
 * order they were registered. If connecting fails, this is only logged, and Play then runs only
 * when called directly.
 */
using System;
using System.Collections.Generic;
using Aloha.Automation.Integration.Remoting;
using Aloha.Automation.Integration.Reflection;
using Aloha.Automation.Integration.Serialization.TypeSpecific;
using log4net;

namespace Aloha.Automation.Integration
{
    public class Player : IPlayer
    {
        #region static Player CreatePlayer(IRecorder recorder)

        public static Player CreatePlayer(IRecorder recorder)
        {
            // Builds the client with the recorder's serializer, so entries are read with the same
            // serializer the recorder writes with.
            return new Player(product => new SubscribingClient(product, recorder.Serializer), recorder, new Environment());
        }

        #endregion

        private static readonly ILog Log = LogManager.GetLogger(typeof (Player));
        private readonly IList<IActivityPlayer> m_ActivityPlayers = new List<IActivityPlayer>();
        private readonly Function<Module, ISubscribingClient> m_SubscribingClientCreator;
        private readonly Module m_Product;
        private readonly IEnvironment m_Environment;

        public Player(Function<Module, ISubscribingClient> subscribingClientCreator, IRecorder recorder, IEnvironment environment)
        {
            m_SubscribingClientCreator = subscribingClientCreator;
            m_Product = recorder.Product;
            m_Environment = environment;

            // Only a recording product subscribes. Otherwise no EntryReceived handler is attached
            // and nothing is played automatically.
            if (recorder.IsRecording)
                ConnectToClient();
        }

        public IActivityPlayer RegisterActivityPlayer<T>(PlaybackAction<T> playActionWithTime, string description,
                                                         params object[] formatParameters) where T : class
        {
            // The new player is tied to this product. It is returned so the caller can pass it to
            // Unregister later.
            var activityPlayer = new ActivityPlayer<T>(m_Product, playActionWithTime, description, formatParameters);
            RegisterActivityPlayer(activityPlayer);
            return activityPlayer;
        }

        public void RegisterActivityPlayer(IActivityPlayer activityPlayer)
        {
            Log.DebugFormat("Registering {0}", activityPlayer);
            m_ActivityPlayers.Add(activityPlayer);
        }

        /// <summary>
        /// Any exception from creating or connecting the client is caught and logged: a short note
        /// at Info and the details at Debug. The handler is attached only after Connect returns
        /// true.
        /// </summary>
        private void ConnectToClient()
        {
            try
            {
                Log.DebugFormat("Creating connection as product {0} to the subscriber that will inform us of activities that need to be played", m_Product);
                var client = m_SubscribingClientCreator(m_Product);
                Log.DebugFormat("Connecting to the local publisher of activities that need to be played");
                var isConnectionEstablished = client.Connect();
                if (isConnectionEstablished)
                {
                    client.EntryReceived += SubscribingClientEntryReceived;
                }
                else
                {
                    Log.Info("Connection to the publishing server could not be established, so no playback is supported");
                }
            }
            catch (Exception e)
            {
                Log.Info("Client connection could not be established so playback is not supported");
                Log.Debug(e);
            }
        }

        private void SubscribingClientEntryReceived(object sender, EntryReceivedEventArgs entryReceivedEventArgs)
        {
            var entry = entryReceivedEventArgs.Entry;
            Log.InfoFormat("Received entry {0} to be played", entry);
            Play(entry.Value);
        }

        /// <summary>
        /// One activity may be played by several players. Registering or unregistering from inside
        /// a player's Play during this loop changes the List under its enumerator, and
        /// List&lt;T&gt; throws InvalidOperationException in that case.
        /// </summary>
        public void Play(object activity)
        {
            Log.InfoFormat("Playing {0}", activity);
            foreach (var activityPlayer in m_ActivityPlayers)
            {
                if (activityPlayer.ShouldPlay(activity))
                {
                    Log.InfoFormat("Playing {0} with {1}", activity, activityPlayer);
                    activityPlayer.Play(activity);
                }
            }

            Log.DebugFormat("Finished playing {0}", activity);
        }

        public void Unregister(IActivityPlayer activityPlayer)
        {
            Log.DebugFormat("Unregistering {0}", activityPlayer);
            // Removes the first equal entry, and does nothing if the player was never registered.
            m_ActivityPlayers.Remove(activityPlayer);
        }
    }
}
