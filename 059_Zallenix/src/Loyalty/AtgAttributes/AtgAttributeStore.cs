/*
 * Adapts the terminal connection to the attribute-store interface. Each read or write of a check
 * attribute fetches the terminal operations object from the connection host and forwards the call.
 * When the result reports failure, it logs a warning, then reduces the outcome to a value or a
 * success flag. Only the check storage class is mapped, and no state is kept besides the two
 * injected dependencies.
 */
using System;
using TelteBex;
using AtgConnect;
using App.Connection;
using App.AttributeStores;
using Zallenix.Loyalty.JALLAREL;

namespace Loyalty.AtgAttributes
{
	internal class AtgAttributeStore : IAttributeStore
	{
		private readonly IConnectionHost _atgConnect;
		private readonly ILogWriter _logWriter;

		public AtgAttributeStore(IConnectionHost atgConnect, ILogWriter logWriter)
		{
			if (atgConnect == null)
				throw new ArgumentNullException("atgConnect");
			if (logWriter == null)
				throw new ArgumentNullException("logWriter");
			_atgConnect = atgConnect;
			_logWriter = logWriter;
		}

		public bool IsEnabled
		{
			// This is re-evaluated on every read, so it follows the live connection state.
			get { return _atgConnect.IsConnected(); }
		}

		public string GetObjectAttribute(StorageClassId storageClassId, int checkNumber, string key)
		{
			// The storage class is converted before the terminal operations are fetched, so an
			// unsupported class throws NotSupportedException even while disconnected.
			COMEnums objectType = ToObjectType(storageClassId);
			ITerminalOps terminalOps = _atgConnect.GetTerminalOps();
			if (terminalOps == null)
				return null;
			string value;
			AtgResult result = terminalOps.GetObjectAttribute(objectType, checkNumber, key, out value);
			// The warning depends on Failed, while the return below depends on Succeeded, so null
			// comes back for any result that is not a success.
			if (AtgResult.Failed(result))
				_logWriter.Write(LogSeverityLevel.Warning, "GetObjectAttribute failed: Code={0}, Message={1}, UserMessage={2}", new object[] { result.Code, result.Message, result.UserMessage });
			if (!AtgResult.Succeeded(result))
				return null;
			return value;
		}

		public bool SetObjectAttribute(StorageClassId storageClassId, int checkNumber, string key, string value)
		{
			COMEnums objectType = ToObjectType(storageClassId);
			ITerminalOps terminalOps = _atgConnect.GetTerminalOps();
			if (terminalOps == null)
				return false;
			AtgResult result = terminalOps.SetObjectAttribute(objectType, checkNumber, key, value);
			if (AtgResult.Failed(result))
				_logWriter.Write(LogSeverityLevel.Warning, "SetObjectAttribute failed: Code={0}, Message={1}, UserMessage={2}", new object[] { result.Code, result.Message, result.UserMessage });
			return AtgResult.Succeeded(result);
		}

		private static COMEnums ToObjectType(StorageClassId storageClassId)
		{
			if (storageClassId == StorageClassId.Check)
				return COMEnums.INTERNAL_CHECKS;
			throw new NotSupportedException("storageClassId");
		}
	}
}
