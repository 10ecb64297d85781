/*
 * Remoted store recorder that records events and annotations, stops recording and reports its
 * status; Record returns a bool.
 */
using System.Collections.Generic;
using Aloha.Automation.Integration.Dtos;

namespace Aloha.Automation.Integration.StoreRecording {
    public interface IStoreRecorder : IRemotedService {
        bool Record(ICollection<EventDto> events);
        void StopRecording();
        StoreRecorderStatus ProvideStatus();
        void RecordAnnotation(AnnotationDto annotationDto);
    }
}
