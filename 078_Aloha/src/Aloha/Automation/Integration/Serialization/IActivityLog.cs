/*
 * Log with a source path and a readability check; it adds values and finds them by type.
 */
using System.Collections.Generic;

namespace Aloha.Automation.Integration.Serialization {
    public interface IActivityLog {
        string SourcePath { get; set; }
        bool IsSourceFileValidForReading();
        void Add(object value);
        IEnumerable<T> FindAll<T>();
    }
}
