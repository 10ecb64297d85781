namespace DrariRio
{
    using System;
    using System.Globalization;
    using TelteBex;
    using SybeDorEnterpriseLoyaltyClient;

    /// <summary>
    /// Exception indicating that the enterprise system has determined that the card has already been assigned to a check.
    /// </summary>
    /// <preliminary/>
    public class MultipleAssignmentsException : LoyaltyException
    {
        /// <summary>
        /// Gets the day of business as returned from enterprise
        /// </summary>
        public DateTime DayOfBusiness { get; private set; }

        /// <summary>
        /// Gets the assignment id of the card that has been assigned twice
        /// </summary>
        public int AssignmentId { get; private set; }

        /// <summary>
        /// Gets the check id of the card that has been assigned twice
        /// </summary>
        public int CheckId { get; private set; }

        /// <summary>
        /// Gets the human readable printable check id
        /// </summary>
        public ulong PrintableCheckId { get; private set; }

        /// <summary>
        /// Gets the name of the member on the check that is requiring the manager override.
        /// </summary>
        public string MemberName { get; private set; }

        /// <summary>
        /// Initializes a new instance of the MultipleAssignmentsException class.
        /// </summary>
        /// <param name="message">message indicating why we did not get a member back</param>
        /// <param name="memberName">the name of the member on the check that is requiring the manager override</param>  
        public MultipleAssignmentsException(string message, string memberName)
            : base(message)
        {
            // With a null message the parse is skipped and the check, assignment and day of
            // business keep their defaults.
            if (message != null)
            {
                this.ParseMessage(message);
            }

            this.MemberName = memberName;
        }

        /// <summary>
        /// Takes our fake parse information and gets the info out
        /// this will be the combination of the day of business, check id, and assignment id split up by abars
        /// </summary>
        /// <param name="message">
        /// message information from enterprise client that parses duplicate card 
        /// exceptions from enterprise r6
        /// </param>
        private void ParseMessage(string message)
        {
            // The message is expected to look like "x|dob=2020-01-31|checkid=12|assignid=7"; each
            // key carries its leading bar.
            var day = this.ParseMessageValue(message, "|dob=");
            var check = this.ParseMessageValue(message, "|checkid=");
            var assign = this.ParseMessageValue(message, "|assignid=");

            DateTime dayOfBusiness;
            // The day must be in exactly yyyy-MM-dd form in invariant culture; any other form
            // leaves DayOfBusiness at its default.
            if (DateTime.TryParseExact(day, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dayOfBusiness))
            {
                this.DayOfBusiness = dayOfBusiness;
            }

            int assignmentId;
            if (int.TryParse(assign, out assignmentId))
            {
                this.AssignmentId = assignmentId;
            }

            int checkId;
            // PrintableCheckId is set only when the check id parses, so the two values always come
            // from the same number.
            if (int.TryParse(check, out checkId))
            {
                this.CheckId = checkId;
                this.PrintableCheckId = Utils.GetHumanReadableId(checkId);
            }
        }

        /// <summary>
        /// string gets the value from within the string.  e.g. assignid=7 give 7
        /// </summary>
        /// <param name="message">
        /// the message data
        /// </param>
        /// <param name="key">
        /// the key data
        /// </param>
        /// <returns>
        /// the single value between the = and the next abar
        /// </returns>
        private string ParseMessageValue(string message, string key)
        {
            // This is an ordinal, case-sensitive search for the first occurrence of the key.
            var keyStart = message.IndexOf(key);
            if (keyStart >= 0)
            {
                var dataStart = keyStart + key.Length;
                var dataEnd = message.IndexOf('|', dataStart);
                // The last value in the message has no closing bar, so it runs to the end of the
                // string.
                if (dataEnd < 0)
                {
                    dataEnd = message.Length;
                }

                return message.Substring(dataStart, dataEnd - dataStart);
            }

            // A missing key gives null, which the TryParse calls treat as a failed parse.
            return null;
        }
    }
}
