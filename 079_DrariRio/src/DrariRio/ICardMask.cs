namespace DrariRio
{
    /// <summary>
    /// Interface for sensitive data mask object.
    /// </summary>
    public interface ICardMask
    {
        /// <summary>
        /// Gets or sets a value indicating whether to hide all but the last 4 digits.
        /// </summary>
        bool HideNumberSetting { get; set; }

        /// <summary>
        /// Mask a credit card number.
        /// </summary>
        /// <param name="str">Text that needs masking.</param>
        /// <returns>Masked text part.</returns>
        string Mask(string str);
    }
}
