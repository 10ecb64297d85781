/*
 * Adds three operations on the current check to CheckOps: flagging it as an injected cached future
 * order, storing its items, and reading it back as a CheckDto. The first two ask
 * AlohaConnectFactory whether the running POS exposes the needed interface. If it does not, they
 * return a -1 result or write a log line instead. Query builds a column set string, fetches bytes
 * by the check Id and deserializes them.
 */
using System;
using Aloha;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using AtgConnect.Helpers;

namespace AtgConnect
{
    internal partial class CheckOps : OpsBase, ICheckOps, ISaveTransData
    {
        /// <summary>
        /// Sets whether this check is being injected as a cached future order
        /// </summary>
        /// <param name="flag">True if the check is being injected as a cached future order</param>
        /// <returns>ATG Result</returns>

        public AtgResult SetInjectingFutureOrderFlag(bool flag)
        {
            Debout.WriteFunctionStart(FunctionTracing.Level.Public, MethodBase.GetCurrentMethod().Name, flag);
            try
            {
                // Null means the running Fenvivia build does not expose the future-order interface;
                // the caller gets a -1 result instead of an exception.
                var fenviviaFoh = AlohaConnectFactory.GetARadApi<AlohaFOHLib.IARadApiFutureOrder>();
                if (fenviviaFoh == null)
                    return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, MethodBase.GetCurrentMethod().Name, new AtgResult(-1, "Invalid Fenvivia Version", "The requested command is not available in this version of Fenvivia"));
                // The COM call takes an int, so the flag becomes 1 or 0.
                fenviviaFoh.InjectingCachedOrder(_terminal.Id, Id, flag ? 1 : 0);
                return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, MethodBase.GetCurrentMethod().Name, new AtgResult());
            }
            catch (Exception e)
            {
                Debout.WriteException(MethodBase.GetCurrentMethod().Name, e);
                // Any exception becomes an AtgResult carrying it, so callers receive a result
                // rather than a throw.
                return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, MethodBase.GetCurrentMethod().Name, new AtgResult(e));
            }
            finally
            {
                Debout.WriteFunctionEnd(FunctionTracing.Level.Public, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Invokes StoreItems on the COM API.
        /// </summary>
        private void StoreItems()
        {
            Debout.WriteFunctionStart(2, MethodBase.GetCurrentMethod().Name);
            bool completed = false;
            try
            {
                if (AlohaConnectFactory.GetARadApi<AlohaFOHLib.IARadStoreItems>() != null)
                {
                    var api = AlohaConnectFactory.GetARadApi();
                    var storeItemsApi = api as AlohaFOHLib.IARadStoreItems;
                    storeItemsApi.StoreItems(_terminal.Id, TableId, Id);
                }
                else
                {
                    Debout.Write(2, "CheckOps.StoreItems is not supported in this version of POS");
                }
                completed = true;
            }
            catch (COMException e)
            {
                // Only OpsCannotStoreItem is swallowed and counted as completed. Other COM errors
                // rethrow, and the log shows completed false.
                if (COMErrorCodeEquals(e.ErrorCode, TelteBex.COMErrorCode.OpsCannotStoreItem))
                {
                    // ignore
                    completed = true;
                    return;
                }
                throw;
            }
            finally
            {
                Debout.WriteFunctionReturning(2, MethodBase.GetCurrentMethod().Name, completed);
            }
        }

        private bool COMErrorCodeEquals(int code1, TelteBex.COMErrorCode code2)
        {
            // Bits 16 to 26 (mask 2047) are the HRESULT facility and must equal 6; the low 12 bits
            // are then compared with code2. For 0x80060005 the shift and mask give 6 and the low
            // bits give 5, so it matches a COMErrorCode of 5.
            var isCOMException = (((code1 >> 16) & 2047) == 6);
            return isCOMException && ((code1 & 0xFFF) == (int)code2); // and the bottom 12 bits should be our COMErrorCode
        }

        public CheckDto Query(string subQuery = null)
        {
            var columnSet = "Check";
            // Null or empty gives plain Check. A subQuery containing brackets is appended, so
            // [Items] gives Check[Items]. Anything else is wrapped, so Items also gives
            // Check[Items].
            if (!string.IsNullOrEmpty(subQuery))
            {
                if (Regex.IsMatch(subQuery, @"\[.*\]"))
                {
                    columnSet += subQuery;
                }
                else
                {
                    columnSet = string.Format("Check[{0}]", subQuery);
                }
            }

            var ad = AlohaEntitiesFactory.GetAlohaData();
            byte[] data = ad.GetObjectById(columnSet, Id);

            return CheckDto.Deserialize(data);
        }
    }
}
