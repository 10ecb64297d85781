/*
 * Holds one board's stored route, made of the owning terminal, a connection flag and an optional
 * check id, and converts it to and from the comma-separated text used in storage.
 */
using System;
using System.Text;
using TelteBex;

namespace TelmeRix
{
    public class RouteInfo
    {
        /// <summary>
        /// Parses "term,flag[,check]"; null or empty input, and any parse failure, give null after
        /// logging. Flag 1 means connected and any other number means not connected. The check id
        /// is read only when there are exactly three fields and the third parses, so both "4,1,"
        /// and "4,1,9,2" give a null check.
        /// </summary>
        public static RouteInfo Deserialize(string storedData, ILogWriter debout)
        {
            try
            {
                if (string.IsNullOrEmpty(storedData))
                {
                    return null;
                }

                debout.Write(LogSeverityLevel.Debug, "Attempting to deserialize {0}", storedData);
                string[] items = storedData.Split(',');
                var term = int.Parse(items[0]);
                var isConnected = int.Parse(items[1]) == 1;
                int? checkNumber = null;

                int tempCheck;
                if (items.Length == 3 && !string.IsNullOrEmpty(items[2]) &&
                    int.TryParse(items[2], out tempCheck))
                {
                    checkNumber = tempCheck;
                }
                debout.Write(LogSeverityLevel.Debug, "Successfully deserialized {0}", storedData);
                return new RouteInfo(term, isConnected, checkNumber);
            }
            catch (Exception ex)
            {
                debout.WriteException("Deserializing Stored Route Info", ex);
            }
            return null;
        }

        public RouteInfo(int termId, bool isConnected, int? checkId)
        {
            TermId = termId;
            IsConnected = isConnected;
            CheckId = checkId;
        }

        /// <summary>
        /// Inverse of Deserialize: RouteInfo(4, true, 57) gives "4,1,57" and RouteInfo(4, false,
        /// null) gives "4,0".
        /// </summary>
        public override string ToString()
        {
            var result = new StringBuilder();
            result.Append(TermId);
            result.Append(",");
            result.Append(IsConnected ? 1 : 0);
            if (CheckId != null)
            {
                result.Append(",");
                result.Append(CheckId.Value);
            }
            return result.ToString();
        }

        public int TermId { get; private set; }

        public bool IsConnected { get; private set; }

        public int? CheckId { get; private set; }
    }
}
