/*
 * Runs each request through the subclass's SendRequest on a two-thread SmartThreadPool and waits a
 * bounded time for its result. Dispatch serves live callers and turns any failure into
 * OfflineException. DispatchDelayedRequests drains queued requests from the store one by one. A
 * sent request is deleted, and a request that fails its checksum or throws is marked discarded.
 * Draining stops at the first offline or timeout result, so that request and later ones stay
 * stored.
 */
using System.Threading;
using Amib.Threading;
using TelteBex;
using BraviNor;

namespace FenbeRia
{
	public abstract class DispatcherBase<TRequest, TResponse> : IDispatcher<TRequest, TResponse>
		where TRequest : RequestBase
		where TResponse : ResponseBase
	{
		private const int MaxAuthorizationTimeout = 60000;
		private const int MinAuthorizationTimeout = 1000;

		/// <summary>
		/// Default wait in milliseconds when a request has no timeout of its own; the setter clamps
		/// it like any other timeout.
		/// </summary>
		private int m_AuthorizationTimeout = 10000;

		protected ILogWriter m_Debout;
		protected SmartThreadPool m_ThreadPool;
		private IStore<TRequest> m_Store;
		private bool m_Disposed = false;

		public int AuthorizationTimeout
		{
			get { return m_AuthorizationTimeout; }
			set { m_AuthorizationTimeout = RestrictTimeoutValue(value); }
		}
		
		/// <summary>
		/// The thread pool is created here, so every instance holds worker threads until it is
		/// disposed.
		/// </summary>
		protected DispatcherBase(IStore<TRequest> store, ILogWriter debout)
		{
			m_Store = store;
			m_Debout = debout;
			
			InitThreadPool(); 
		}

		private void InitThreadPool()
		{
			var startInfo = new STPStartInfo
			                	{
			                		MinWorkerThreads = 2,
			                		MaxWorkerThreads = 2,
			                		ThreadPriority = ThreadPriority.Normal
			                	};

			m_ThreadPool = new SmartThreadPool(startInfo);
		}

		public TResponse Dispatch(TRequest request)
		{
			if (m_Disposed)
			{
				throw new System.ObjectDisposedException(GetType().ToString());
			}

			try
			{
				return DoDispatch(request);
			}
			catch (System.Exception ex)
			{
				throw new OfflineException("Server is offline", ex);
			}
		}

		private TResponse DoDispatch(TRequest request)
		{
			// lock(this) lets only one SendRequest run at a time, even with two workers.
			IWorkItemResult<TResponse> workItem = m_ThreadPool.QueueWorkItem(() => { lock (this) { return SendRequest(request); } });

			System.Exception exception;
			// A RequestTimeout of 120000 is clamped to 60000, and a missing one uses
			// AuthorizationTimeout. A timeout surfaces as WorkItemTimeoutException.
			var response = workItem.GetResult(request.RequestTimeout.HasValue ? RestrictTimeoutValue(request.RequestTimeout.Value) : AuthorizationTimeout, false, out exception);

			if (exception != null)
			{
				// Rethrows the SendRequest failure; Dispatch wraps it, while the delayed path
				// sorts it by type.
				throw exception;
			}

			return response;
		}
		
		protected abstract TResponse SendRequest(TRequest request);

		protected void DispatchDelayedRequests()
		{
			TRequest request = m_Store.RetrieveFirst();

			// A false result (unreachable or timed out) ends the pass and leaves that request in
			// the store.
			while (request != null && DispatchDelayedRequest(request))
			{
				// Waits one second between requests.
				Thread.Sleep(MinAuthorizationTimeout);

				request = m_Store.RetrieveFirst();
			}
		}

		private bool DispatchDelayedRequest(TRequest request)
		{
			if (request is RequestCheckSumBase)
			{
				var requestWithChecksum = request as RequestCheckSumBase;

				try
				{
					requestWithChecksum.VerifyChecksum();
				}
				catch (CheckSumException ex)
				{
					m_Debout.Write(string.Format("Dispatcher: Exception while handling request: {0}, {1}", request, ex));
					SafeDiscardRequest(request);
					// Returning true lets the loop move on to the next request.
					return true;
				}
			}

			m_Debout.Write(string.Format("Dispatcher: About to process request [{0}]", request));

			try
			{
				var response = DoDispatch(request);

				m_Debout.Write(string.Format("Dispatcher: Request has been succesfully dispatched [{0}] with response [{1}]", request, response));

				SafeDeleteRequest(request);

				return true;
			}
			catch (OfflineException)
			{
				m_Debout.Write("Dispatcher: WebService is still unreachable");
				
				return false;
			}
			catch (WorkItemTimeoutException)
			{
				m_Debout.Write("Dispatcher: Request Timeout");

				return false;
			}
			catch (System.Exception ex)
			{
				m_Debout.Write(string.Format("Dispatcher: Exception while handling request: {0}, {1}", request, ex));

				SafeDiscardRequest(request);

				return true;
			}
		}

		/// <summary>
		/// Store errors are only logged, so one bad record cannot stop the draining loop.
		/// </summary>
		private void SafeDiscardRequest(TRequest request)
		{
			try
			{
				m_Store.MarkAsDiscarded(request);
			}
			catch (System.Exception ex)
			{
				m_Debout.WriteException("Dispatcher: SafeDiscardRequest",ex,"SafeDiscardRequest");
			}
		}

		private void SafeDeleteRequest(TRequest request)
		{
			try
			{
				m_Store.Delete(request);
			}
			catch (System.Exception ex)
			{
				m_Debout.WriteException("Dispatcher: SafeDeleteRequest", ex, "SafeDeleteRequest");
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!m_Disposed)
			{
				if (disposing)
				{
					if (m_ThreadPool != null)
					{
						m_ThreadPool.Dispose();
					}

					if (m_Store != null)
					{
						m_Store.Dispose();
					}
				}

				// The fields are cleared even when disposing is false, and later Dispatch calls
				// throw ObjectDisposedException.
				m_ThreadPool = null;
				m_Store = null;

				m_Disposed = true;
			}
		}

		/// <summary>
		/// Clamps to 1000..60000; for example, 500 becomes 1000.
		/// </summary>
		private int RestrictTimeoutValue(int value)
		{
			if(value > MaxAuthorizationTimeout)
			{
				return MaxAuthorizationTimeout;
			}

			if(value < MinAuthorizationTimeout)
			{
				return MinAuthorizationTimeout;
			}

			return value;
		}
	}
}
