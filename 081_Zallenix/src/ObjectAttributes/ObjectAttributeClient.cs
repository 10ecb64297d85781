/*
 * Reads and writes string attributes on check objects through the provider's local terminal
 * operations. Both calls turn a missing terminal or a failed result into a plain null or false,
 * and failures are logged with their code and messages.
 */
namespace ObjectAttributes
{
    using System;
    using Zallenix.Loyalty.Givex.Connect;
    using TelteBex;
    using AtgConnect;
    using ZallenixResult = AtgConnect.AtgResult;
    using Provider;

    internal class ObjectAttributeClient
    {
        private AtgConnectProvider zallenixConnect;
        private ILogWriter logWriter;

        public ObjectAttributeClient(AtgConnectProvider zallenixConnect, ILogWriter logWriter)
        {
            if (zallenixConnect == null)
            {
                throw new ArgumentNullException("zallenixConnect");
            }
            else if (logWriter == null)
            {
                throw new ArgumentNullException("logWriter");
            }

            this.zallenixConnect = zallenixConnect;
            this.logWriter = logWriter;
        }

        public string GetObjectAttribute(Zallenix.Loyalty.Givex.Connect.StorageObject storageObject, int objectId, string key)
        {
            string value;
            // The conversion runs before the terminal lookup, so an unsupported object type throws
            // NotSupportedException even when no terminal is available.
            var comType = ToComEnum(storageObject);
            var terminalOps = this.zallenixConnect.GetLocalTerminalOps();
            if (terminalOps == null)
            {
                // Callers get the same null for "no terminal" as for a failed read, so the two
                // cases cannot be told apart.
                return null;
            }

            ZallenixResult result = terminalOps.GetObjectAttribute(comType, objectId, key, out value);
            bool succeeded = CheckResult(result, "GetObjectAttribute");            
            if (!succeeded)
            {
                return null;
            }

            return value;
        }

        public bool SetObjectAttribute(Zallenix.Loyalty.Givex.Connect.StorageObject storageObject, int objectId, string key, string value)
        {
            var comType = ToComEnum(storageObject);
            var terminalOps = this.zallenixConnect.GetLocalTerminalOps();
            if (terminalOps == null)
            {
                return false;
            }

            ZallenixResult result = terminalOps.SetObjectAttribute(comType, objectId, key, value);
            return CheckResult(result, "SetObjectAttribute");
        }

        private bool CheckResult(ZallenixResult result, string operation)
        {
            // Only failures are logged; a successful result passes through silently.
            if (ZallenixResult.Failed(result))
            {
                logWriter.Write(LogSeverityLevel.Error, "{0} failed: Code={1}, Message={2}, UserMessage={3}", operation, result.Code, result.Message, result.UserMessage);
            }

            return ZallenixResult.Succeeded(result);
        }

        private static COMEnums ToComEnum(Zallenix.Loyalty.Givex.Connect.StorageObject storageClassId)
        {
            Zallenix.Loyalty.Givex.Connect.StorageObject storageClass = storageClassId;
            if (storageClass == Zallenix.Loyalty.Givex.Connect.StorageObject.Check)
            {
                return COMEnums.INTERNAL_CHECKS;
            }

            // Check is the only storage object type mapped, and every other type throws.
            throw new NotSupportedException("storageClassId");
        }
    }
}
