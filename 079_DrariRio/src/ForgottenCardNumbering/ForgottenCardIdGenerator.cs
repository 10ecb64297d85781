namespace ForgottenCardNumbering
{
    using System;
    using TelteBex;
    using DrariRio;

    /// <summary>
    /// Keeps track of how many forgotten card ids we have in a check
    /// </summary>
    internal class ForgottenCardIdGenerator
    {
        /// <summary>
        /// the writer to log to
        /// </summary>
        private ILogWriter logger;

        /// <summary>
        /// the highest forgotten card number we have on the current check
        /// </summary>
        private int HighestForgottenCardNumberForTheCurrentCheck;

        /// <summary>
        /// the check id of the current check
        /// </summary>
        private int CurrentCheckId;

        /// <summary>
        /// Initializes a new instance of the ForgottenCardIdGenerator class.
        /// </summary>
        /// <param name="writer">
        /// the writer to log to
        /// </param>
        public ForgottenCardIdGenerator(ILogWriter writer)
        {
            this.HighestForgottenCardNumberForTheCurrentCheck = 0;
            this.logger = writer;
        }

        /// <summary>
        /// tells the tracker the check has been updated
        /// </summary>
        /// <param name="context">
        /// the check data
        /// </param>
        public void ScanCheckMembers(LoyaltyContext context)
        {
            // Numbering restarts from what is already on the check, so ids stay unique after
            // reloads or check changes.
            this.CurrentCheckId = context.CheckId;
            this.HighestForgottenCardNumberForTheCurrentCheck = 0;

            foreach (var x in context.CheckData.Members)
            {
                if (x.IsForgottenCard)
                {
                    this.TrackForgottenCardId(x.CardNumber);
                }
            }
        }

        /// <summary>
        /// looks at the forgotten card number and sees if its bigger than the one we have now
        /// and if so will use it as the highest number we have seen for this check
        /// </summary>
        /// <param name="cardNumber">
        /// the forgotten card id
        /// </param>
        private void TrackForgottenCardId(string cardNumber)
        {
            if (string.IsNullOrEmpty(cardNumber))
            {
                return;
            }

            // Only the part after the last dash carries the per-check counter; ids without a dash
            // are ignored.
            var d = cardNumber.LastIndexOf('-');
            if (d >= 0)
            {
                var p = cardNumber.Substring(d + 1);
                int j;
                // Suffixes that do not decode to an integer are skipped rather than failing the
                // scan.
                if (int.TryParse(this.DecodeForgottenCardNumber(p), out j))
                {
                    this.HighestForgottenCardNumberForTheCurrentCheck = Math.Max(this.HighestForgottenCardNumberForTheCurrentCheck, j);
                }
            }
        }

        /// <summary>
        /// Gets the next forgotten card number in a check
        /// </summary>
        /// <param name="client">
        /// the enterprise loyalty client
        /// </param>
        /// <returns>
        /// the forgotten card id to use
        /// </returns>
        public string NextForgottenCardId(DrariRio.ILoyaltyClientAsync client)
        {
            // The counter goes up before use, so the first id on a check ends in 1, which encodes
            // to y.
            this.HighestForgottenCardNumberForTheCurrentCheck++;
            // CurrentCheckId comes from the last ScanCheckMembers call, so that must run for the
            // current check first.
            return client.GetForgottenCardId(this.CurrentCheckId) + "-" + this.EncodeForgottenCardNumber(this.HighestForgottenCardNumberForTheCurrentCheck);
        }

        /// <summary>
        /// encodes the card number to not conflict with existing card number interpretation
        /// </summary>
        /// <param name="number">
        /// the number to encode
        /// </param>
        /// <returns>
        /// the encoded card number
        /// </returns>
        private string EncodeForgottenCardNumber(int number)
        {
            // Digits 0 and 1 become w and y; for example 10 becomes yw and 21 becomes 2y.
            return number.ToString().Replace('0', 'w').Replace('1', 'y');
        }

        /// <summary>
        /// decodes the card number to a real card number
        /// </summary>
        /// <param name="number">
        /// the encoded card number
        /// </param>
        /// <returns>
        /// the decoded card number
        /// </returns>
        private string DecodeForgottenCardNumber(string number)
        {
            // This must stay the exact inverse of EncodeForgottenCardNumber, or the highest number
            // will not be found and ids will repeat.
            return number.Replace('w', '0').Replace('y', '1');
        }
    }
}
