/*
 * Adapter with a settable Module that reports recorder availability and recording state and
 * records DTOs.
 */
using Aloha.Automation.Integration.Dtos;

namespace Aloha.Automation.Integration
{
    public interface IRecorderAdapter
    {
        Module Product { get; set; }

        bool IsRecording {get;}

        bool IsRecorderAvaliable { get; }

        /// <summary>
        /// Takes a plain array, not params as IRecorder.Record does.
        /// </summary>
        void Record(ActivityDto[] activityOccurred);
    }
}
