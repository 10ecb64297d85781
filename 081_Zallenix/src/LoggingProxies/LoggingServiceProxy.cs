/*
 * Wraps another ICheckOperations and forwards each call to it unchanged. Any exception the inner
 * call throws is caught and written to a log writer instead of reaching the caller. The log writer
 * is looked up through the inner object each time a call fails. A NullLogWriter is used when there
 * is no inner object or it supplies no writer, so these methods return normally whether or not the
 * inner call succeeded.
 */
using System;
using System.Runtime.CompilerServices;
using TelteBex;
using CheckOperations;

namespace LoggingProxies
{
	internal class LoggingServiceProxy : ICheckOperations
	{
		private ICheckOperations inner;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LoggingServiceProxy(ICheckOperations inner)
		{
			this.inner = inner;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ILogWriter GetLogWriter()
		{
			// A null inner object and a null writer from it both lead to a NullLogWriter, so the
			// catch blocks below still have a writer when the inner object supplies none.
			if (this.inner != null && this.inner.GetLogWriter() != null)
			{
				return this.inner.GetLogWriter();
			}
			return new NullLogWriter();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CloseCheck(QuadTypes.IntQuad check)
		{
			try
			{
				// Only the forwarded call sits inside the try. The first argument to
				// WriteException names the operation that failed.
				this.inner.CloseCheck(check);
			}
			catch (Exception e)
			{
				this.GetLogWriter().WriteException("CloseCheck", e, "CloseCheck", 37);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void EmployeeLoggedIn(int employeeId)
		{
			try
			{
				this.inner.EmployeeLoggedIn(employeeId);
			}
			catch (Exception e)
			{
				this.GetLogWriter().WriteException("EmployeeLoggedIn", e, "EmployeeLoggedIn", 49);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void EmployeeLoggedOut(int employeeId)
		{
			try
			{
				this.inner.EmployeeLoggedOut(employeeId);
			}
			catch (Exception e)
			{
				this.GetLogWriter().WriteException("EmployeeLoggedOut", e, "EmployeeLoggedOut", 61);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Initialize()
		{
			try
			{
				this.inner.Initialize();
			}
			catch (Exception e)
			{
				this.GetLogWriter().WriteException("Initialize", e, "Initialize", 73);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ProcessCustomActivity(string activityName)
		{
			try
			{
				this.inner.ProcessCustomActivity(activityName);
			}
			catch (Exception e)
			{
				this.GetLogWriter().WriteException("ProcessCustomActivity", e, "ProcessCustomActivity", 85);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ProcessEndOfDay(bool isMaster)
		{
			try
			{
				// isMaster is passed through as given, and the proxy adds no logic of its own to
				// this or any other operation.
				this.inner.ProcessEndOfDay(isMaster);
			}
			catch (Exception e)
			{
				this.GetLogWriter().WriteException("ProcessEndOfDay", e, "ProcessEndOfDay", 97);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdateItems(FourIntTypes.IntQuartet items)
		{
			try
			{
				this.inner.UpdateItems(items);
			}
			catch (Exception e)
			{
				this.GetLogWriter().WriteException("UpdateItems", e, "UpdateItems", 109);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DeletePromo(SevenIntTypes.SevenIntTuple promo)
		{
			try
			{
				this.inner.DeletePromo(promo);
			}
			catch (Exception e)
			{
				this.GetLogWriter().WriteException("DeletePromo", e, "DeletePromo", 121);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DeleteItems(SixIntTypes.SixIntTuple items)
		{
			try
			{
				this.inner.DeleteItems(items);
			}
			catch (Exception e)
			{
				this.GetLogWriter().WriteException("DeleteItems", e, "DeleteItems", 133);
			}
		}
	}
}
