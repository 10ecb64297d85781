using System;
using log4net;

namespace Aloha.Automation.Integration
{
    /// <summary>
    ///   Gives access to the environment of the current machine
    /// </summary>
    public class Environment : IEnvironment
    {
        private static readonly ILog Log = LoggerRetriever.GetLogger(typeof(Environment));

        /// <summary>
        ///   Gets a variable based on what type of environment variable is being sought after
        /// </summary>
        /// <param name="name">The name of the environment variable we are seeking</param>
        /// <param name="target">Whether it's machine or process, basically</param>
        /// <returns>Returns the variable in string format, or null if value doesn't exist</returns>
        public string GetEnvironmentVariable(string name, EnvironmentVariableTarget target)
        {
            // This returns null when the variable is not set for the given target.
            var environmentVariable = global::System.Environment.GetEnvironmentVariable(name, target);
            // The value is logged as read, so anything stored in a variable shows up in the debug
            // log.
            Log.DebugFormat("Getting environment variable {0} with value {1}", name, environmentVariable);
            return environmentVariable;
        }

        /// <summary>
        ///   Sets the environment variable for both the machine and the process
        /// </summary>
        /// <param name = "name">The name of the environment variable</param>
        /// <param name = "value">The value to set</param>
        public void SetEnvironmentVariable(string name, string value)
        {
            Log.DebugFormat("Setting environment variable {0} to value {1}", name, value);
            // Setting the variable at Machine level changes it for processes started later. The
            // Process-level write below makes it visible to this process straight away.
            global::System.Environment.SetEnvironmentVariable(name, value, EnvironmentVariableTarget.Machine);
            global::System.Environment.SetEnvironmentVariable(name, value, EnvironmentVariableTarget.Process);
        }

        /// <summary>
        ///   Explicitly ends this application
        /// </summary>
        /// <param name = "exitCode">The exit code of the application</param>
        public void Exit(int exitCode)
        {
            // This terminates the process at once; code after the call does not run.
            global::System.Environment.Exit(exitCode);
        }
    }
}
