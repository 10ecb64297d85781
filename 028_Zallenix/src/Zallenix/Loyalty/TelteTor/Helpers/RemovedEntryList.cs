/*
 * Keeps a set of removed entry ids on a check, spread over numbered attributes "RmvdEnt001",
 * "RmvdEnt002" and so on. Each attribute holds ';'-joined ids of up to 40 characters. The
 * constructor loads records in order up to the first empty one. New ids go through Add(int) into
 * both the list and _newEntries. Save appends only the new ids to the last record, opening the
 * next record when the limit would be exceeded.
 */
using AlohaFOHLib;
using TelteBex;
using AtgConnect;
using ZallenixResult = AtgConnect.AtgResult;
using AtgConnect.Helpers;
using System.Collections.Generic;
using System.Globalization;

namespace Zallenix.Loyalty.TelteTor.Helpers
{
    public class RemovedEntryList : List<string>
    {
        /// <summary>
        /// "000" pads the record number: 1 gives "RmvdEnt001" and 12 gives "RmvdEnt012".
        /// </summary>
        private const string RemovedEntriesCheckAttrKey = "RmvdEnt{0:000}";
        private const char RecordDelimiter = ';';
        private const int RecordLengthLimit = 40;
        
        /// <summary>
        /// Text of the highest-numbered record, which Save extends.
        /// </summary>
        private string _lastRecord;
        private readonly List<string> _newEntries = new List<string>();
        /// <summary>
        /// After Load, the number of the last non-empty record, or 0 if there is none.
        /// </summary>
        private int _count = 1;

        private RemovedEntryList(ICheckOps checkOps) : base()
        {
            Load(checkOps);
        }

        /// <summary>
        /// Hides List.Add(string), so outside code can add only through the deduplicating Add(int).
        /// </summary>
        private new void Add(string entryId)
        {
            base.Add(entryId);
            _newEntries.Add(entryId);
        }

        private void Load(ICheckOps checkOps)
        {
            bool end = false;

            while (!end)
            {
                string recordData;
                ZallenixResult result = checkOps.RestoreTrans(string.Format(RemovedEntriesCheckAttrKey, _count), out recordData);

                // Loading stops at the first empty record, so records after a gap are not read.
                // The decrement undoes the step past the empty slot. Example: records 1 and 2
                // exist, the count reaches 3 on the empty one and drops back to 2.
                if (string.IsNullOrEmpty(recordData))
                {
                    end = true;
                    _count--;
                    continue;
                }
                
                _lastRecord = recordData;
                _count++;

                // Empty segments, as in "5;;7", are skipped.
                string[] idList = recordData.Split(RecordDelimiter);
                foreach (string singleEntryId in idList)
                {
                    if (!string.IsNullOrEmpty(singleEntryId))
                    {
                        base.Add(singleEntryId);
                    }
                }
            }
        }

#pragma warning disable 219
        private void Save(ICheckOps checkOps)
        {
            if (_newEntries.Count == 0)
            {
                return;
            }

            string recordData;
            foreach (string entryId in _newEntries)
            {
                // Example: last record "12;15" and new id "20" give "12;15;20".
                recordData = string.IsNullOrEmpty(_lastRecord)
                    ? entryId
                    : string.Join(RecordDelimiter.ToString(CultureInfo.InvariantCulture), new[] { _lastRecord ?? string.Empty, entryId });

                // Over 40 characters moves on to the next record, which starts with this id alone.
                // A single id is written even if it alone exceeds the limit.
                if (recordData.Length > RecordLengthLimit)
                {
                    _count++;
                    recordData = entryId;
                }

                // With nothing loaded, the count is 0, so the first record written is number 1.
                if (_count == 0)
                {
                    _count = 1;
                }

                // Rewrites the whole current record for each new id, carrying the growing text in
                // _lastRecord.
                ZallenixResult result = checkOps.SaveTrans(string.Format(RemovedEntriesCheckAttrKey, _count), recordData);
                _lastRecord = recordData;

            }
        }
#pragma warning restore 219

        #region Public Methods

        /// <summary>
        /// Skips ids already present, whether loaded or added earlier.
        /// </summary>
        public new void Add(int entryId)
        {
            string entryIdString = entryId.ToString(CultureInfo.InvariantCulture);
            if (!Contains(entryIdString))
            {
                Add(entryIdString);
            }
        }

        /// <summary>
        /// Fetches removed entry list from check attribute
        /// </summary>        
        public static RemovedEntryList GetRemovedEntries(ICheckOps checkOps)
        {
            return new RemovedEntryList(checkOps);
        }

        /// <summary>
        /// Saves entry id in removed entry list
        /// </summary> 
        public static void UpdateRemovedEntries(ICheckOps checkOps, int entryId)
        {
            // The collection initializer calls the public Add(int), so the id is saved only if it
            // is not already listed.
            var removedEntries = new RemovedEntryList(checkOps) { entryId };
            removedEntries.Save(checkOps);
        }

        /// <summary>
        /// Adds every entry of the current-check enumeration. It saves only when that enumeration
        /// is not null.
        /// </summary>
        public static void UpdateRemovedEntries(ICheckOps checkOps)
        {
#pragma warning disable 618
            IFenviviaDepot fenviviaDepot = AlohaConnectFactory.GetFenviviaDepot();
            FenviviaEnum settingsEnum = fenviviaDepot.GetEnum((int)AlohaEnumC.ENT_BIF_SETTINGS);

            FenviviaObject setFenviviaObj = settingsEnum.First();
            FenviviaEnum fenviviaObjEnum = setFenviviaObj.GetEnum((int)FenviviaSetA.EST_CURRENTCHECK);

            var removedEntries = new RemovedEntryList(checkOps);

            if (null != fenviviaObjEnum)
            {
                foreach (FenviviaObject curCheckItem in fenviviaObjEnum)
                {
                    int entryId = curCheckItem.GetLongVal("ENTRYID");
                    removedEntries.Add(entryId);
                }
                removedEntries.Save(checkOps);
            }
#pragma warning restore 618
        }
        #endregion


    }
}
