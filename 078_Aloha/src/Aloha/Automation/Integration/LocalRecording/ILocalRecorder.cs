/*
 * Ping and Record each return a bool, and Record takes a batch of EventDto items.
 */
using System.Collections.Generic;
using Aloha.Automation.Integration.Dtos;

namespace Aloha.Automation.Integration.LocalRecording {
    public interface ILocalRecorder {
        bool Ping();
        bool Record(IEnumerable<EventDto> evt);
    }
}
