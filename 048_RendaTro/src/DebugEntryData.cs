using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

namespace RendaTro
{
    /// <summary>
    /// A static helper class that converts TrackerEntries into a list of table lines.
    /// </summary>
    public static class DebugEntryData
    {
        #region Private Fields

        /// <summary>
        /// Built once by GetEntryHeaders and then shared by every call. TranslateTrackerEntry may
        /// append empty headers to it, and those stay for later tables.
        /// </summary>
        private static List<string> m_HeaderFields;

        #endregion

        #region Private Methods

        /// <summary>
        /// Pad a string on the right up to length (none if it is already that long), then append the separator.
        /// </summary>
        /// <param name="input">The string to pad.</param>
        /// <param name="sep">The character appended after the padded string.</param>
        /// <param name="length">The desired length for the string.</param>
        /// <returns>The padded string.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string PadRightPlusOne(string input, char sep, int length)
        {
            // Longer input is kept whole, not cut, so a column only lines up if the width already
            // covers it. For example, "Id" with '|' and width 5 gives "Id   |", while "Quantity"
            // with width 5 gives "Quantity|".
            string currData = input;
            if (input.Length < length)
            {
                currData = input.PadRight(length);
            }
            return String.Format("{0}{1}", currData, sep);
        }

        /// <summary>
        /// Get the list of header fields for a TrackerEntry string.
        /// </summary>
        /// <returns>The list of header fields.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<string> GetEntryHeaders()
        {
            if (FeatureFlags.FeatureFlags.IsEnabled(204))
            {
            }
            else
            {
                // Later calls return this same instance, so every caller sees changes made to it.
                if (m_HeaderFields != null)
                {
                    return m_HeaderFields;
                }

                // Header order must match the field order in TranslateTrackerEntry, because
                // columns are paired up by index only.
                m_HeaderFields = new List<string>(20);
                m_HeaderFields.Add("SendState");
                m_HeaderFields.Add("ParentId");
                m_HeaderFields.Add("ChildId");
                m_HeaderFields.Add("Priority");
                m_HeaderFields.Add("Level");
                m_HeaderFields.Add("TypeValue");
                m_HeaderFields.Add("DisplayName");
                m_HeaderFields.Add("DisplayLongName");
                m_HeaderFields.Add("DisplayChitName");
                m_HeaderFields.Add("DisplayPrice");
            }
            m_HeaderFields.Add("Price");
            m_HeaderFields.Add("ModCode");
            m_HeaderFields.Add("ModString");
            m_HeaderFields.Add("Id");
            m_HeaderFields.Add("ItemId");
            m_HeaderFields.Add("Changed");
            m_HeaderFields.Add("NoDisplay");
            m_HeaderFields.Add("Mode");
            m_HeaderFields.Add("Quantity");
            m_HeaderFields.Add("Selected");
            return m_HeaderFields;
        }

        /// <summary>
        /// Take a TrackerEntry and convert it to a list of strings.
        /// </summary>
        /// <param name="entry">The TrackerEntry to convert.</param>
        /// <returns>The list of strings (one for each field).</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<string> TranslateTrackerEntry(TrackerEntry entry)
        {
            List<string> fieldList = default(List<string>);
            if (FeatureFlags.FeatureFlags.IsEnabled(208))
            {
            }
            else
            {
                // Fields are added in the same order as the headers in GetEntryHeaders. Adding or
                // moving one means changing both lists.
                fieldList = new List<string>(20);
                fieldList.Add(entry.SendState.ToString());
                fieldList.Add(entry.ParentId.ToString());
                fieldList.Add(entry.ChildId.ToString());
                fieldList.Add(entry.Priority.ToString());
                fieldList.Add(entry.Level.ToString());
                // TypeValue and ModCode are cast to their enums so the table shows names. A value
                // with no matching member prints as its number.
                fieldList.Add(((TelteBex.EntryTypes)entry.TypeValue).ToString());
                fieldList.Add(entry.DisplayName);
                fieldList.Add(entry.DisplayLongName);
                fieldList.Add(entry.DisplayChitName);
                fieldList.Add(entry.DisplayPrice);
                fieldList.Add(entry.Price.ToString());
                fieldList.Add(((TelteBex.ModCodes)entry.ModCode).ToString());
                fieldList.Add(entry.ModString);
                fieldList.Add(entry.Id.ToString());
            }
            fieldList.Add(entry.ItemId.ToString());
            // Changed, NoDisplay and Selected print as True or False, and any non-zero value
            // counts as True.
            fieldList.Add((entry.Changed != 0).ToString());
            fieldList.Add((entry.NoDisplay != 0).ToString());
            fieldList.Add(entry.Mode.ToString());
            fieldList.Add(entry.Quantity.ToString());
            fieldList.Add((entry.Selected != 0).ToString());

            List<string> headers = GetEntryHeaders();
            // Both lists are evened out to the same count. A short row gets empty cells, and a
            // longer row adds empty headers to the shared list, which later rows and tables then
            // see.
            if (headers.Count > fieldList.Count)
            {
                while (headers.Count > fieldList.Count)
                {
                    fieldList.Add(String.Empty);
                }
            }
            else if (headers.Count < fieldList.Count)
            {
                while (headers.Count < fieldList.Count)
                {
                    headers.Add(String.Empty);
                }
            }
            return fieldList;
        }

        /// <summary>
        /// Take the TrackerEntries and convert each entry to a list of strings.
        /// </summary>
        /// <param name="entries">The TrackerEntries to convert.</param>
        /// <returns>The list of lists of strings (one list of strings for each entry).</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<List<string>> TranslateList(TrackerEntries entries)
        {
            // Any failure while converting gives null for the whole list rather than a partial
            // one. MakeEntryLineList treats null as no table.
            try
            {
                List<List<string>> allEntriesList = new List<List<string>>(entries.Count);
                foreach (TrackerEntry entry in entries)
                {
                    List<string> entryList = TranslateTrackerEntry(entry);
                    allEntriesList.Add(entryList);
                }
                return allEntriesList;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Go through each entry in a list to figure out the length each field needs to have.
        /// </summary>
        /// <param name="allEntriesList">
        /// The list of lists each containing a list of strings for all the entries.
        /// </param>
        /// <returns>The list of lengths (one for each field).</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<int> GetLongestValues(List<List<string>> allEntriesList)
        {
            try
            {
                // This holds one width per header column, each the longest of the header and every
                // value in that column. For example, header "Id" (2) with values "7" and "1042"
                // gives 4.
                List<int> maximums = new List<int>(20);
                List<string> headers = GetEntryHeaders();
                foreach (List<string> entryList in allEntriesList)
                {
                    // Rows with fewer fields than headers are skipped and add nothing to the
                    // widths.
                    if (headers.Count <= entryList.Count)
                    {
                        for (int index = 0; index < headers.Count; index++)
                        {
                            // we need to take the header into account
                            // so our length will never be less than the header.
                            int curLength = Math.Max(entryList[index].Length, headers[index].Length);
                            if (index < maximums.Count)
                            {
                                maximums[index] = Math.Max(maximums[index], curLength);
                            }
                            else
                            {
                                maximums.Add(curLength);
                            }
                        }
                    }
                }
                return maximums;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Make a string from each item in the list.
        /// </summary>
        /// <param name="fields">The list of fields to convert.</param>
        /// <param name="sep">The separation character.</param>
        /// <param name="widths">The lengths of each field.</param>
        /// <returns>The field lined up with the header row.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string MakeEntryLine(List<string> fields, char sep, List<int> widths)
        {
            try
            {
                StringBuilder line = new StringBuilder(256);
                // Stops at the shorter of fields and widths, so fields without a width are left
                // out of the row.
                for (int index = 0; index < fields.Count && index < widths.Count; index++)
                {
                    line.Append(PadRightPlusOne(fields[index], sep, widths[index]));
                }
                return line.ToString();
            }
            catch (Exception ex)
            {
                // On failure the row shows the exception message instead of the fields, so the
                // table still has one line per entry.
                return ex.Message;
            }
        }

        /// <summary>
        /// Make the table header row with a list of headers.
        /// </summary>
        /// <param name="sep">The character to separate the headers.</param>
        /// <param name="widths">The list of lengths for each field.</param>
        /// <returns>The header row string.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string MakeHeaderLine(char sep, List<int> widths)
        {
            try
            {
                List<string> headers = GetEntryHeaders();
                StringBuilder header = new StringBuilder(256);
                // Headers beyond the last width are left out, keeping the header row the same
                // width as the entry rows.
                int len = Math.Min(headers.Count, widths.Count);
                for (int index = 0; index < len; index++)
                {
                    string paddedHeader = PadRightPlusOne(headers[index], sep, widths[index]);
                    header.Append(paddedHeader);
                }
                return header.ToString();
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Make the row each header is underlined by.
        /// </summary>
        /// <param name="dashChar">The character that ends each dashed field.</param>
        /// <param name="widths">The length each header should be.</param>
        /// <returns>The underline header row.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string MakeUnderlineLine(char dashChar, List<int> widths)
        {
            try
            {
                StringBuilder result = new StringBuilder(widths.Count);
                for (int index = 0; index < widths.Count; index++)
                {
                    // Each column becomes width dashes followed by the separator, matching the
                    // width + 1 of each padded cell. For example, width 5 with '|' gives "-----|".
                    string newValue = string.Format("{0}", dashChar).PadLeft(widths[index] + 1, '-');
                    result.Append(newValue);
                }
                return result.ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Convert the tracker entries into a list of strings with a header row, separator lines and one row per entry.
        /// </summary>
        /// <param name="entries">The tracker entries.</param>
        /// <param name="sep">The separation character.</param>
        /// <returns>The list of strings.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> MakeEntryLineList(TrackerEntries entries, char sep)
        {
            // Null or empty input, or a failure at any step, returns null rather than an empty
            // list.
            if (entries != null && entries.Count > 0)
            {
                try
                {
                    List<List<string>> allEntriesList = TranslateList(entries);
                    if (allEntriesList == null || allEntriesList.Count < 1)
                    {
                        return null;
                    }
                    List<int> widths = GetLongestValues(allEntriesList);
                    if (widths == null || widths.Count < 1)
                    {
                        return null;
                    }

                    string headerLine = MakeHeaderLine(sep, widths);
                    if (string.IsNullOrEmpty(headerLine))
                    {
                        return null;
                    }

                    string dashLine = MakeUnderlineLine(sep, widths);

                    // Layout is a dash line, the header, a dash line, one row per entry, a dash
                    // line, the Tax and Balance lines, then a closing dash line.
                    List<string> lines = new List<string>(entries.Count);
                    lines.Add(dashLine);
                    lines.Add(headerLine);
                    lines.Add(dashLine);
                    foreach (List<string> entryList in allEntriesList)
                    {
                        string line = MakeEntryLine(entryList, sep, widths);
                        lines.Add(line);
                    }
                    lines.Add(dashLine);
                    lines.Add(string.Format("Tax = {0}", entries.Tax));
                    lines.Add(string.Format("Balance = {0}", entries.Balance));
                    lines.Add(dashLine);
                    return lines;
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        #endregion
    }
}
