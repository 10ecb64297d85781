/*
 * Recorder that records activity DTOs for a Module. It exposes its serializer, an overall
 * IsRecording flag, and separate flags for a local recorder's recording state and a store
 * recorder's availability and recording state.
 */
using Aloha.Automation.Integration.Dtos;
using Aloha.Automation.Integration.Serialization;

namespace Aloha.Automation.Integration
{
    public interface IRecorder
    {
        ISerializer Serializer { get; }

        bool IsRecording { get; }

        Module Product { get; }

        bool IsStoreRecorderAvailable { get; }
        bool IsLocalRecorderRecording { get; }
        bool IsStoreRecorderRecording { get; }

        void Record(params ActivityDto[] activities);
    }
}
