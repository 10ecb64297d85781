/*
 * Static helpers over POS check operations. One obtains check ops for a terminal and check. The
 * others tell whether entries carry a minor-id attribute, which CheckAttrHelper stores for entries
 * the service added.
 */
using AlohaFOHLib;
using TelteBex;
using AtgConnect;
using ZallenixResult = AtgConnect.AtgResult;
using AtgConnect.Helpers;
using AlroLix.WebReference;
using System;
using System.Data.Common;
using System.Linq;

namespace Zallenix.Loyalty.TelteTor.Helpers
{
    public class AlohaPOSHelper
    {
        /// <summary>
        /// Any failure, a nonzero result code or a null result, is logged as critical and replaced
        /// by one generic exception; the original exception is not attached.
        /// </summary>
        public static ICheckOps GetCheckOps(int terminalId, int checkId)
        {
            try
            {
                IAlohaEntities alohaEntities = AlohaEntitiesFactory.GetAlohaEntities();
                ITerminalOps terminalOps = alohaEntities.FindTerminalOps(terminalId);

                ICheckOps checkOps;
                ZallenixResult result = terminalOps.GetCheckOps(checkId, out checkOps);

                if(result == null || result.Code != 0)
                {
                    // Thrown only to route this case into the shared catch below.
                    throw new Exception();
                }
                
                return checkOps;
            }
            catch(Exception ex)
            {
                Log.Write(LogSeverityLevel.Critical, "Plugin.GetCheckOps: " + ex.ToString());
                throw new Exception("Unable to get check details. System seems to be still initializing.");
            }
        }
        
#pragma warning disable 618
        /// <summary>
        /// With no entryId, it takes the current-check enumeration and keeps the last ENTRYID seen.
        /// If that enumeration is null, entryId stays empty and the result is false. Otherwise the
        /// answer is whether a non-empty MID attribute exists for the entry.
        /// </summary>
        public static bool IsEntryAddedByService(ICheckOps checkOps, int? entryId = null)
        {
            if (!entryId.HasValue)
            {
                IFenviviaDepot fenviviaDepot = AlohaConnectFactory.GetFenviviaDepot();
                FenviviaEnum SettingsEnum = fenviviaDepot.GetEnum((int)AlohaEnumC.ENT_BIF_SETTINGS);

                FenviviaObject setFenviviaObj = SettingsEnum.First();
                FenviviaEnum fenviviaObjEnum = setFenviviaObj.GetEnum((int)FenviviaSetA.EST_CURRENTCHECK);
                if (null != fenviviaObjEnum)
                {
                    foreach (FenviviaObject curCheckItem in fenviviaObjEnum)
                    {
                        entryId = curCheckItem.GetLongVal("ENTRYID");
                    }
                }
            }

            return entryId.HasValue && !string.IsNullOrEmpty(CheckAttrHelper.GetMinorId(checkOps, entryId.Value.ToString()));
        }

        /// <summary>
        /// Returns true at the first removed entry that still has a minor-id attribute. Returns
        /// false when the removed list is empty.
        /// </summary>
        public static bool IsAnyReq03EntryRemoved(ICheckOps checkOps)
        {
            RemovedEntryList removedEntryIdList = RemovedEntryList.GetRemovedEntries(checkOps);
            foreach (string entryId in removedEntryIdList)
            {
                if (!string.IsNullOrEmpty(CheckAttrHelper.GetMinorId(checkOps, entryId)))
                {
                    return true;
                }
            }
            return false;        
        }
#pragma warning restore 618
    
    }
}
