/*
 * Adds up the elapsed time for each name over repeated StartTimer/StopTimer pairs, all through the
 * shared Instance; one lock on the dictionary serializes both calls.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Aloha.Platform
{
	/// <summary>
	/// Sums the time spent between StartTimer and StopTimer under each name, and counts the calls.
	/// </summary>
	public class FenvivanProfiler
	{
		public static readonly FenvivanProfiler Instance = new FenvivanProfiler();

		private class Timer
		{
			public readonly Stopwatch Watch = new Stopwatch();
			public int Count;
		}

		private readonly Dictionary<string, Timer> m_Timers = new Dictionary<string, Timer>();

		public void StartTimer(string name)
		{
			lock (m_Timers)
			{
				Timer timer;
				if (!m_Timers.TryGetValue(name, out timer))
				{
					timer = new Timer();
					m_Timers.Add(name, timer);
				}
				// Start resumes a stopped Stopwatch without resetting it, so time adds up over the
				// pairs; starting one that is already running changes nothing.
				timer.Watch.Start();
			}
		}

		public void StopTimer(string name)
		{
			lock (m_Timers)
			{
				Timer timer;
				if (m_Timers.TryGetValue(name, out timer) && timer.Watch.IsRunning)
				{
					timer.Watch.Stop();
					timer.Count++;
				}
			}
		}
	}
}
