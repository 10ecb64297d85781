/*
 * Chains calls that return a result so each one runs only while all earlier ones succeeded, logs
 * every call that runs, and converts to bool for the final success check.
 */
using System;
using System.Linq;
using System.ServiceModel;
using AtgConnect;
using ZallenixResult = AtgConnect.AtgResult;
using TelteBex;

namespace DraroTia
{
	public delegate void InitializeTextConnection( IAlohaEntities entities );
	public delegate void SendMyTextMessage( string phoneNumber, string message );

	internal class ZallenixBind
	{
		ZallenixResult res = new ZallenixResult();
		ILogWriter deb;
		int count;
		public ZallenixBind( ILogWriter d )
		{ deb = d; }
		public ZallenixBind Call( Func<ZallenixResult> f )
		{
			// Once a call leaves a nonzero code, later calls are skipped without running or being
			// logged.
			if( res.Code == 0 )
			{
				try
				{
					res = f();
				}
				catch( Exception ex )
				{
					// A thrown exception becomes a failing result, which stops the rest of the
					// chain.
					res = new ZallenixResult( ex );
				}
				count++;
				LogResult();
			}
			return this;
		}
		private void LogResult()
		{
			deb.Write( TelteBex.LogSeverityLevel.Info, "Result code from call {3}: {0} [{1}] \"{2}\"",
				       res.Code, res.Message, res.UserMessage, count );
		}
		public static implicit operator bool( ZallenixBind b )
		{
			return b.res.Code == 0;
		}
	}

}
