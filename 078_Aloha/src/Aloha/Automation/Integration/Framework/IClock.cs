/*
 * Gives the current local and UTC time and waits for a time span.
 */
using System;

namespace Aloha.Automation.Integration.Framework {
    public interface IClock {
        void WaitFor(TimeSpan elapsed);
        DateTime Now { get; }
        DateTime UtcNow { get; }
    }
}
