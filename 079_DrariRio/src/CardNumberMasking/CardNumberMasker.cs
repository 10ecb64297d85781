namespace CardNumberMasking
{
    using TelteBex;

    /// <summary>
    /// Used to mask Credit Cards numbers
    /// </summary>
    internal class CardNumberMasker : DrariRio.ICardMask
    {
        private bool hideNumber;

        /// <summary>
        /// Gets or sets a value indicating whether to hide all digits but last 4
        /// </summary>
        public bool HideNumberSetting
        {
            // The property and the Is/Set methods share one flag, so either way of setting it
            // affects Mask.
            get { return this.IsMaskingEnabled(); }
            set { this.SetMaskingEnabled(value); }
        }

        /// <summary>
        /// Gets a value indicating whether to hide all digits but last 4
        /// </summary>
        /// <returns>true if the number is masked</returns>
        public bool IsMaskingEnabled()
        {
            return this.hideNumber;
        }

        /// <summary>
        /// Sets a value indicating whether to hide all digits but last 4
        /// </summary>
        /// <param name="enabled">true to mask the number</param>
        public void SetMaskingEnabled(bool enabled)
        {
            this.hideNumber = enabled;
        }

        /// <summary>
        /// Mask the card number
        /// </summary>
        /// <param name="str">card number</param>
        /// <returns>masked card number</returns>
        public string Mask(string str)
        {
            // The flag starts false, so text passes through unmasked until masking is switched on.
            if (this.IsMaskingEnabled())
            {
                return Utils.MaskCreditCardNumber(str);
            }
            else
            {
                // With masking off the input is returned as given, including null.
                return str;
            }
        }
    }
}
