/*
 * Keeps one process-wide handle to the efreq native library. GetDllHandle starts the library on
 * first use, but only when feature flag 500 is enabled. Starting passes the log, notify and
 * store-update callbacks, a terminal serial string and the bin folder to FQ_StartEx. When the
 * notify callback fires, OnNotify calls FQ_Dispatch on the stored handle. Stop calls FQ_Stop and
 * clears the started flag so that a later GetDllHandle starts the library again.
 */
using System;
using System.Threading;
using TelteBex;
using EFreqLogCallbacks;
using efreqWrapper;

namespace EFreqDllWrapping
{
	internal class EFreqDllHandle
	{
		private static nint _hStart;

		private static EFreqDllHandle _eFreqDLLHandle;

		private bool _bHandleCreated;

		/// <summary>
		/// The callback delegates live in fields of the singleton, so they stay referenced for as
		/// long as the instance exists.
		/// </summary>
		private readonly FQ_Notify _callback;

		private readonly FQ_Log _logcallback;

		private readonly FQ_UpdateStoreConfiguration _updateStoreCallBack;

		/// <summary>
		/// The constructor sets this field, so the static OnNotify and Dispatch rely on GetInstance
		/// having run first.
		/// </summary>
		public static ILogWriter logWriter;

		private EFreqDllHandle()
		{
			this._logcallback = new FQ_Log(EFreqCallbackLogger.WriteLog);
			this._callback = new FQ_Notify(OnNotify);
			this._updateStoreCallBack = new FQ_UpdateStoreConfiguration(EFreqCallbackLogger.ConfigureStore);
			EFreqDllHandle.logWriter = DeboutWriter.ProvideLogWriter("BraviRel", "DEBOUT.BraviRel");
			EFreqDllHandle.logWriter.Write(LogSeverityLevel.LOG_VERBOSE, "EFreqDllHandle object is created...");
		}

		public static EFreqDllHandle GetInstance()
		{
			if (EFreqDllHandle._eFreqDLLHandle != null)
			{
				return EFreqDllHandle._eFreqDLLHandle;
			}
			EFreqDllHandle._eFreqDLLHandle = new EFreqDllHandle();
			return EFreqDllHandle._eFreqDLLHandle;
		}

		public void SetDllHandle(nint value)
		{
			EFreqDllHandle._hStart = value;
		}

		/// <summary>
		/// If the flag is off or starting fails, this returns the current _hStart. That value is
		/// zero unless SetDllHandle stored another one.
		/// </summary>
		public nint GetDllHandle()
		{
			if (!this._bHandleCreated)
			{
				this.Start();
			}
			return EFreqDllHandle._hStart;
		}

		public bool IsStarted()
		{
			return this._bHandleCreated;
		}

		public void SetStarted(bool status)
		{
			this._bHandleCreated = status;
		}

		private void Start()
		{
			if (FeatureFlags.FeatureFlags.IsEnabled(500))
			{
				if (!this.IsStarted())
				{
					try
					{
						int nDebug = 1;
						// The TERMSTR variable is joined with the terminal number, so "TERM" and 3
						// give "TERM3".
						string szPOSSerialNumber = Environment.GetEnvironmentVariable("TERMSTR") + AtgSettings.Instance.TermNum;
						EFreqDllHandle._hStart = EFreqDLLWrapper.FQ_StartEx(nDebug, this._logcallback, this._callback, this._updateStoreCallBack, szPOSSerialNumber, AtgSettings.Instance.FenviviaDir + "\\bin", (IntPtr)1);
						this.SetDllHandle(EFreqDllHandle._hStart);
						this.SetStarted(true);
						// After a successful start, the calling thread is blocked for 5 seconds.
						Thread.Sleep(5000);
					}
					catch (Exception ex)
					{
						// On failure the started flag stays false, so the next GetDllHandle tries
						// again.
						EFreqDllHandle.logWriter.WriteException("Start", ex, "Start", 82);
					}
					return;
				}
				EFreqDllHandle.logWriter.Write("Start called but EFreqTester already has an active start handle");
			}
		}

		public void Stop()
		{
			try
			{
				if (this.IsStarted())
				{
					EFreqDLLWrapper.FQ_Stop(EFreqDllHandle._hStart);
					EFreqDllHandle.GetInstance().SetStarted(false);
				}
			}
			catch (Exception ex)
			{
				EFreqDllHandle.logWriter.WriteException("Stop", ex, "Stop", 101);
			}
		}

		public static void OnNotify(nint hFQClick)
		{
			try
			{
				EFreqDllHandle.logWriter.Write("Notify callback called.  Calling dispatch...");
				EFreqDllHandle.Dispatch();
			}
			catch (Exception ex)
			{
				EFreqDllHandle.logWriter.WriteException("Notify", ex, "Notify", 114);
			}
		}

		public static void Dispatch()
		{
			try
			{
				EFreqDLLWrapper.FQ_Dispatch(EFreqDllHandle._hStart);
			}
			catch (Exception ex)
			{
				EFreqDllHandle.logWriter.WriteException("Dispatch", ex, "Dispatch", 126);
			}
		}
	}
}
