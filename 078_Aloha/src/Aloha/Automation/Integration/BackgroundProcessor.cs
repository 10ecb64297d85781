using System;
using System.Threading;

namespace Aloha.Automation.Integration
{
	/// <summary>
	/// Used to put a call into the .net thread pool.
	/// </summary>
	public class BackgroundProcessor : IBackgroundProcessor
	{
		/// <summary>
		/// Put a method call into the back ground thread.
		/// </summary>
		public void RunInBackground(Action<object> action)
		{
			// The action receives a new object rather than the thread-pool state. It runs in no
			// set order relative to other queued calls.
			ThreadPool.QueueUserWorkItem(state => action(new object()));
		}
	}
}
