/*
 * Holds up to three manager numbers, one each for manual card entry, maximum visits and series
 * card use, where zero means no override. The values come from a constructor or from a
 * semicolon-separated string and can be written back to that string. Each nonzero value is copied
 * onto a transaction record, with one log line for each. Equality compares all three numbers.
 */
using System;
using System.Runtime.InteropServices;
using TelteBex;
using DaltaDex;

namespace BraviRel
{
    [Serializable]
    [ComVisible(false)]
    public class ManagerOverrides
    {
        public int ManagerForManualCardEntry;
        public int ManagerForMaxVisits;
        public int ManagerForSeriesCardUse;

        public ManagerOverrides()
        {
            ManagerForManualCardEntry = 0;
            ManagerForMaxVisits = 0;
            ManagerForSeriesCardUse = 0;
        }

        public ManagerOverrides(int manualCardEntry, int maxVisits, int seriesUse)
        {
            ManagerForManualCardEntry = 0;
            ManagerForMaxVisits = 0;
            ManagerForSeriesCardUse = 0;
            ManagerForManualCardEntry = manualCardEntry;
            ManagerForMaxVisits = maxVisits;
            ManagerForSeriesCardUse = seriesUse;
        }

        /// <summary>
        /// Only zero counts as unset, so a negative number still makes the object non-empty.
        /// </summary>
        public bool IsEmpty()
        {
            return ManagerForManualCardEntry == 0 && ManagerForMaxVisits == 0 && ManagerForSeriesCardUse == 0;
        }

        /// <summary>
        /// Only nonzero fields overwrite the transaction, so a zero here never clears an override
        /// the transaction already has. Logging is skipped when LogWriter is null.
        /// </summary>
        public void ApplyToTransactionData(ref eFreqTransactionData transactionData, ILogWriter LogWriter)
        {
            if (transactionData == null)
                return;
            if (ManagerForSeriesCardUse != 0)
            {
                transactionData.ManagerOverrideForSeriesCardUse = ManagerForSeriesCardUse;
                if (LogWriter != null)
                    LogWriter.Write(LogSeverityLevel.Sevlevelatg4, "Manager {0} overrided series card use", transactionData.ManagerOverrideForSeriesCardUse);
            }
            if (ManagerForManualCardEntry != 0)
            {
                transactionData.ManagerOverrideForManualCardEntry = ManagerForManualCardEntry;
                if (LogWriter != null)
                    LogWriter.Write(LogSeverityLevel.Sevlevelatg4, "Manager {0} overrided manual card entry", transactionData.ManagerOverrideForManualCardEntry);
            }
            if (ManagerForMaxVisits != 0)
            {
                transactionData.ManagerOverrideForMaxVisits = ManagerForMaxVisits;
                if (LogWriter != null)
                    LogWriter.Write(LogSeverityLevel.Sevlevelatg4, "Manager {0} overrided maximum visits", transactionData.ManagerOverrideForMaxVisits);
            }
        }

        /// <summary>
        /// For any other type, or for null, this falls back to object equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            ManagerOverrides managerOverrides = obj as ManagerOverrides;
            if (managerOverrides != null)
                return ManagerForManualCardEntry == managerOverrides.ManagerForManualCardEntry && ManagerForMaxVisits == managerOverrides.ManagerForMaxVisits && ManagerForSeriesCardUse == managerOverrides.ManagerForSeriesCardUse;
            return base.Equals(obj);
        }

        /// <summary>
        /// For example, (5, 0, 7) gives "5;0;7". All zeros give an empty string, which
        /// DeserializeFromString reads back as all zeros.
        /// </summary>
        public string SerializeToString()
        {
            if (IsEmpty())
                return string.Empty;
            return string.Format("{0};{1};{2}", ManagerForManualCardEntry, ManagerForMaxVisits, ManagerForSeriesCardUse);
        }

        public void DeserializeFromString(string str)
        {
            // Resetting first means every early return below leaves an empty override.
            ManagerForSeriesCardUse = ManagerForMaxVisits = ManagerForManualCardEntry = 0;
            if (string.IsNullOrEmpty(str))
                return;
            string[] strArray = str.Split(';');
            // With fewer than three parts, all fields stay zero. Parts after the third are
            // ignored.
            if (strArray.Length < 3)
                return;
            // A part that fails to parse becomes 0, because TryParse sets its output to zero on
            // failure, so "5;x;7" yields 5, 0 and 7.
            int.TryParse(strArray[0], out ManagerForManualCardEntry);
            int.TryParse(strArray[1], out ManagerForMaxVisits);
            int.TryParse(strArray[2], out ManagerForSeriesCardUse);
        }
    }
}
