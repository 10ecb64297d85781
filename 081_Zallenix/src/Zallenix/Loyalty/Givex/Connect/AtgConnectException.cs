/*
 * Exceptions that carry the AtgResult behind a failure. EntityNotFoundException also keeps the
 * missing entity's id, and its name-and-id constructor builds the result itself with the text
 * "<name> <id> not found".
 */
using System;
using AtgConnect;

namespace Zallenix.Loyalty.Givex.Connect
{
	partial class AtgConnectException : Exception
	{
		public AtgResult AtgResult { get; private set; }

		public AtgConnectException(AtgResult result, string message)
			:base(message)
		{
			AtgResult = result;
		}

		public AtgConnectException(AtgResult result)
			:this(result, result.Message)
		{
		}

	}
	partial class EntityNotFoundException : AtgConnectException
	{
		public int EntityId { get; private set; }

		public EntityNotFoundException(AtgResult result, int entityId) : base(result)
		{
			EntityId = entityId;
		}

		public EntityNotFoundException(string entityName, int entityId)
			: this(new AtgResult(-1, entityName + " " + entityId + " not found", string.Empty), entityId)
		{
		}
	}
	class InsufficientAccessLevelException : AtgConnectException
	{
		public InsufficientAccessLevelException(AtgResult result) : base(result)
		{ }
	}
}
