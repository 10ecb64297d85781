using System;
using Aloha.Automation.Integration.Dtos;

namespace Aloha.Automation.Integration
{
    public interface IAutomationClient
    {
        void Record(params ActivityDto[] activities);

        /// <summary>
        /// Two overloads: one hands over only the object, the other also a DateTime. The
        /// description is paired with format parameters.
        /// </summary>
        void RegisterActivityPlayer<T>(Action<T> playAction, string description, params object[] formatParameters) where T : class ;
        void RegisterActivityPlayer<T>(PlaybackAction<T> playAction, string description, params object[] formatParameters) where T : class ;

        /// <summary>
        /// Registers a player made by the caller, the same instance that it later passes to Unregister.
        /// </summary>
        void RegisterActivityPlayer(IActivityPlayer activityPlayer);

        void PerformActionOnRecorder(Action<IRecorder> action);

        void Unregister(IActivityPlayer activityPlayer);

        void FinishSendingEvents();
    }
}
