using System;

namespace Aloha.Automation.Integration
{
    /// <summary>
    /// Interface for a running an action in some sort of background process
    /// </summary>
    public interface IBackgroundProcessor
    {
        /// <summary>
        /// Runs a method in a seperate thread
        /// </summary>
        /// <param name="action">The method to run</param>
        void RunInBackground(Action<object> action);
    }
}
