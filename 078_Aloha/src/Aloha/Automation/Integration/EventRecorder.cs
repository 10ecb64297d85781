using Aloha.Automation.Integration.Dtos;
using Aloha.Automation.Integration.Framework;
using log4net;

namespace Aloha.Automation.Integration
{
    /// <summary>
    ///   Is used by various automation components to wrap activities into events for this terminal
    /// </summary>
    public static class EventRecorder
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof (EventRecorder));

        /// <summary>
        ///   Creates and returns an EventDto from the given activity
        /// </summary>
        /// <param name = "activity">The activity occuring which we will envelope in an event</param>
        /// <param name="environment">Gives access to the environment like what terminal number we are on</param>
        /// <returns>A nice shiny new event wrapping the activity</returns>
        public static EventDto CreateEventForActivity(ActivityDto activity, IEnvironment environment)
        {
            // When neither variable is set, this is null and the event is stamped with terminal 0.
            int? localTerminalNumber = GetLocalTerminalNumber(environment);
            var newEvt = new EventDto
                             {
                                 Activity = activity,
                                 TerminalNumber = localTerminalNumber ?? 0,
                                 OccurredOn = TimeProvider.Now
                             };
            return newEvt;
        }

        /// <summary>
        ///   Loads the terminal number from the environment
        /// </summary>
        /// <returns>Returns the terminal number if it is there; otherwise null</returns>
        public static int? GetLocalTerminalNumber(IEnvironment environment)
        {
            // The point-of-sale TERM variable takes priority. The kitchen variable is read only
            // when TERM is missing or empty.
            int? terminalNumber = GetTerminalNumberFrom("TERM", environment);

            if (!terminalNumber.HasValue)
            {
                Log.DebugFormat("Since there is no Point of Sale terminal, looking for the Kitchen terminal number");
                terminalNumber = GetTerminalNumberFrom("ALOHAKITCHENCONTROLLER", environment);
            }


            Log.DebugFormat("Terminal number is " + terminalNumber);
            return terminalNumber;
        }

        private static int? GetTerminalNumberFrom(string environmentVariable, IEnvironment environment)
        {
            Log.Debug("Getting terminal number");
            // Only the Machine-level variable is read. A value set just for this process is not
            // seen.
            var term = environment.GetEnvironmentVariable(environmentVariable, global::System.EnvironmentVariableTarget.Machine);
            Log.DebugFormat("Attempting to convert to terminal number: {0}", term);
            int? termNumber = null;
            // Only a null or empty value gives null. Any other value that is not an Int32, such as
            // "abc", makes Convert.ToInt32 throw, and nothing here catches it.
            if (!string.IsNullOrEmpty(term)) {termNumber = global::System.Convert.ToInt32(term);}
            return termNumber;
        }
    }
}
