using System;

namespace RecordSetFilters
{
    /// <summary>
    /// Parses filter string in the format X;Y
    /// Where X is a RecordSet code and Y is the actual filter string.
    /// I.e. T;LastUpdated;20140404-001 where T is the Record Set code and "LastUpdated;20140404-001" is the filter string.
    /// </summary>
    internal struct RecordSetTypeFilter
    {
        /// <summary>
        /// Record Set Code
        /// </summary>
        private string recordSetTypeCode;

        /// <summary>
        /// Filter string.
        /// </summary>
        private string filterString;

        /// <summary>
        /// Gets or sets the Record Set Code.
        /// </summary>
        public string GetRecordSetTypeCode() { return recordSetTypeCode; }
        public void SetRecordSetTypeCode(string value) { recordSetTypeCode = value; }

        /// <summary>
        /// Gets or sets the filter string.
        /// </summary>
        public string GetFilterString() { return filterString; }
        public void SetFilterString(string value) { filterString = value; }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="recordSetTypeCode">Record Set Code</param>
        /// <param name="filterString">Filter string.</param>
        public RecordSetTypeFilter(string recordSetTypeCode, string filterString)
        :this()
        {
            // The :this() chain assigns both fields first, which a struct constructor needs before
            // it may call SetRecordSetTypeCode and SetFilterString.
            SetRecordSetTypeCode(recordSetTypeCode);
            SetFilterString(filterString);
        }

        /// <summary>
        /// String format: Record Set Code + ";" + Filter String.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return Join(GetRecordSetTypeCode(), GetFilterString());
        }

        /// <summary>
        /// Parses an X;Y string to the combined object.
        /// </summary>
        /// <param name="recordSetTypeFilter"></param>
        public static RecordSetTypeFilter Parse(string recordSetTypeFilter)
        {
            // Splits at the first ';' only, so "T;LastUpdated;20140404-001" gives code "T" and
            // filter "LastUpdated;20140404-001". A null input throws here.
            int pos = recordSetTypeFilter.IndexOf(';');
            string filter = string.Empty;
            string typeCode = string.Empty;

            // With no ';' both parts stay empty and the input text is dropped.
            if (pos >= 0)
            {
                // For "T;" pos + 1 equals the length, so Substring gives an empty filter rather
                // than throwing.
                filter = recordSetTypeFilter.Substring(pos + 1);
                typeCode = recordSetTypeFilter.Remove(pos);
            }

            return new RecordSetTypeFilter(typeCode, filter);
        }

        public static string Join(string recordSetTypeCode, string filterString)
        {
            // Null parts join as empty text; Parse recovers the same pair only when the code holds
            // no ';'.
            return recordSetTypeCode + ";" + filterString;
        }
    }
}
