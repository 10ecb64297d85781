/*
 * Contract for setting the system time, released through IDisposable.
 */
using System;

namespace Aloha.Automation.Integration.Framework {
    public interface ISystemTimeChanger : IDisposable {
        void ChangeSystemTime(DateTime newSystemTime);
    }
}
