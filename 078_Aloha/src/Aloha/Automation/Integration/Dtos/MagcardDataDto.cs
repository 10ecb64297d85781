using System;
using Aloha.Automation.Integration.Com;
using Aloha.Automation.Integration.Serialization;

namespace Aloha.Automation.Integration.Dtos
{
    /// <summary>
    ///   Information about a magcar swipe.  This is used by :
    ///   (1) the play cntroller to compare the following activities to verify or make sure that the play activity had the correct information
    ///   (2) the play controller to make an unencrypted magcard swipe call
    /// </summary>
    [Serializable]
    [SerializedWithKey(TypeCodes.MagcardData)]
    public class MagcardDataDto : DataTransferObject
    {
        /// <summary>
        ///   The first four digits of the card.  The only time this is populated in the verify is during an encrypted credit card
        ///   swipe 
        /// </summary>
        [SerializedWithKey(1)]
        public string FirstFourDigits { get; set; }

        /// <summary>
        ///   The last four digits of the card during a swipe
        /// </summary>
        [SerializedWithKey(2)]
        public string LastFourDigits { get; set; }

        /// <summary>
        ///   The name of the cardholder during a swipe
        /// </summary>
        [SerializedWithKey(3)]
        public string CardholderName { get; set; }

        /// <summary>
        ///   The service code on the card
        /// </summary>
        [SerializedWithKey(6)]
        public string ServiceCode { get; set; }

        /// <summary>
        ///   Whether or not this is a partial swipe because of the termcap
        /// </summary>
        [SerializedWithKey(7)]
        public bool IsPartialCreditCardSwipe { get; set; }

        /// <summary>
        ///   The year that the card expires
        /// </summary>
        [SerializedWithKey(4)]
        public int ExpirationYear { get; set; }

        /// <summary>
        ///   The month that the card expires
        /// </summary>
        [SerializedWithKey(5)]
        public int ExpirationMonth { get; set; }

        /// <summary>
        ///   The credit card type off of the card
        /// </summary>
        [SerializedWithKey(10)]
        public CreditCardType CreditCardType { get; set; }

        /// <summary>
        ///   The number of digits on the credit card, but not including the first four digits
        /// </summary>
        [SerializedWithKey(11)]
        public int CreditCardLength { get; set; }

        /// <summary>
        ///   The position in the data buffer for the first track
        /// </summary>
        [SerializedWithKey(8)]
        public int FirstTrackPosition { get; set; }

        /// <summary>
        ///   The position in the data buffer for the second track
        /// </summary>
        [SerializedWithKey(9)]
        public int SecondTrackPosition { get; set; }

        /// <summary>
        ///   When true, this magcard will have its text comparison ignored.  Defaults to false.
        ///   This is an ace up your sleeve if you know what the card number is going to be or otherwise don't need to check it and just want card swipe to work.
        /// </summary>
        [SerializedWithKey(12)]
        public bool ShouldIgnorePropertyDifferences { get; set; }

        /// <summary>
        ///   Returns information about the event so that reporting will be more descriptive with what event occurred
        /// </summary>
        public override string EntityDescription
        {
            // Month and year are padded to two digits: month 3, year 7 gives "03/07". A year of
            // 2027 prints in full, since the format only sets a minimum width.
            get
            {
                // A partial swipe ignores the card fields and always gets the same fixed text.
                return IsPartialCreditCardSwipe
                           ? "Swipe partial and invalid magcard"
                           : string.Format("Swipe {0} with last four of {1} and expiration date of {2:00}/{3:00}",
                                           CreditCardType, LastFourDigits, ExpirationMonth, ExpirationYear);
            }
        }

        /// <summary>
        ///   Creates a clone of this object with the same exact type and whose properties are all the same
        /// </summary>
        /// <returns>Returns the clone which contains the same property sets</returns>
        public override DataTransferObject Clone()
        {
            // Every serialized property is copied, including ShouldIgnorePropertyDifferences. A
            // new property must be added here too, or clones will silently drop it.
            return new MagcardDataDto
                       {
                           CardholderName = CardholderName,
                           CreditCardLength = CreditCardLength,
                           CreditCardType = CreditCardType,
                           IsPartialCreditCardSwipe = IsPartialCreditCardSwipe,
                           ExpirationMonth = ExpirationMonth,
                           ExpirationYear = ExpirationYear,
                           FirstTrackPosition = FirstTrackPosition,
                           LastFourDigits = LastFourDigits,
                           ServiceCode = ServiceCode,
                           FirstFourDigits = FirstFourDigits,
                           SecondTrackPosition = SecondTrackPosition,
                           ShouldIgnorePropertyDifferences = ShouldIgnorePropertyDifferences
                       };
        }
    }
}
