/*
 * Runs an action repeatedly between Start and Stop and exposes its running and stopped state.
 */
using System;

namespace Aloha.Automation.Integration.Remoting {
	public interface IRunRepeatedlyProcessor {
		void Start(Action<object> action);
		void Stop();
		bool IsRunning { get; }
		bool IsStopped { get; }
	}
}
