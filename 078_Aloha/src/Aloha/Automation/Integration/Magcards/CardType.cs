using System;
using System.Globalization;
using Aloha.Automation.Integration.Com;
using Aloha.Automation.Integration.Reflection;
using log4net;

namespace Aloha.Automation.Integration.Magcards
{
    public abstract class CardType
    {
        private static readonly ILog Log = LoggerRetriever.GetLogger(typeof (CardType));
        /// <summary>
        /// FromCardNumber returns the first entry whose Matches is true. UnknownCardType matches
        /// every number, so it must stay last or it would hide the types after it. These instances
        /// are shared by all callers.
        /// </summary>
        private static readonly CardType[] KnownTypes =
            {
                new MastercardCardType(),
                new VisaCardType(),
                new AmexCardType(),
                new DiscoverCardType(),
                new DinersCardType(),
                new EnrouteCardType(),
                new JcbCardType(),
                new UnknownCardType(),
            };

        /// <summary>
        /// This value is public because TrackTwo.ContainsANumber also uses it as the shortest span
        /// that can hold a number.
        /// </summary>
        public const int MinimumCreditCardLength = 13;
        protected const int MaximumCreditCardLength = 16;
        /// <summary>
        /// UnknownCardType passes no lengths, so LengthIsAcceptableFor is always false for it.
        /// </summary>
        private readonly int[] m_AcceptableLengths;
        private readonly CreditCardType m_CreditCardType;

        protected CardType(CreditCardType creditCardType, params int[] acceptableLengths)
        {
            m_CreditCardType = creditCardType;
            m_AcceptableLengths = acceptableLengths;
        }

        public abstract bool PrefixMatches(string cardNumber);

        /// <summary>
        /// Reads the first four characters as an integer and compares them with each listed prefix.
        /// Input shorter than four characters makes Substring throw, and a non-digit makes
        /// Convert.ToInt32 throw. For example, "2014..." gives 2014, which matches the Enroute
        /// list.
        /// </summary>
        protected static bool DetermineWhetherPrefixMatches(string cardNumber, params int[] validPrefixes)
        {
            var prefix = Convert.ToInt32(cardNumber.Substring(0, 4));
            foreach (var validPrefix in validPrefixes)
            {
                if (prefix == validPrefix)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The length check runs first, and &amp;&amp; stops the evaluation when it fails.
        /// PrefixMatches overrides that index into the string therefore only see numbers whose
        /// length their type accepts.
        /// </summary>
        protected virtual bool Matches(string cardNumber)
        {
            return LengthIsAcceptableFor(cardNumber) && PrefixMatches(cardNumber);
        }

        public bool LengthIsAcceptableFor(string cardNumber)
        {
            foreach (var acceptableLength in AcceptableLengths)
            {
                if (cardNumber.Length == acceptableLength)
                {
                    return true;
                }
            }

            return false;
        }

        public int[] AcceptableLengths
        {
            get { return m_AcceptableLengths; }
        }

        public CreditCardType CreditCardType
        {
            get { return m_CreditCardType; }
        }

        public virtual bool IsUnkown
        {
            get { return false; }
        }

        /// <summary>
        /// Subclasses differ only in the constants they pass to the base constructor, so any two
        /// instances of the same subclass count as equal. GetHashCode below agrees with this.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj != null && GetType() == obj.GetType();
        }

        public override int GetHashCode()
        {
            return GetType().GetHashCode();
        }

        /// <summary>
        /// Builds the prefix, then zeros, then the last four. For example, prefix "4111", last four
        /// "1234" and length 16 give "4111", eight zeros and "1234". If cardLength is less than the
        /// prefix length plus 4, the pad width is negative and PadRight throws.
        /// </summary>
        public virtual string FillerCardNumberFor(string prefix, string lastFourDigits, int cardLength)
        {
            return string.Format("{0}{1}{2}", prefix, ZeroMiddlePadding(prefix, cardLength), lastFourDigits);
        }

        static private string ZeroMiddlePadding(string prefix, int cardLength)
        {
            return string.Empty.PadRight(cardLength - prefix.Length - 4, '0');
        }

        /// <summary>
        /// Every listed type is tried in order. UnknownCardType accepts anything, so unless an
        /// earlier Matches throws, the loop returns before reaching the null.
        /// </summary>
        public static CardType FromCardNumber(string cardNumber)
        {
            foreach (var knownType in KnownTypes)
            {
                if (knownType.Matches(cardNumber))
                {
                    Log.DebugFormat("CardNumber matched a Known Type of {0}", knownType.CreditCardType);
                    return knownType;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first known type with that enum value. When there is none,
        /// Ensure.ThatFailureHappens is called, and null comes back if that call returns.
        /// </summary>
        public static CardType FromCreditCardType(CreditCardType creditCardType)
        {
            foreach (var knownType in KnownTypes)
            {
                if (knownType.CreditCardType == creditCardType)
                {
                    return knownType;
                }
            }

            Ensure.ThatFailureHappens("There is no card type associated with {0}", creditCardType);
            return null;
        }

        /// <summary>
        /// Fixes the Luhn sum by changing one digit. The character at Length-5 is offset 4 from the
        /// right, and CalculateLuhn10Sum does not double that offset, so its digit adds to the sum
        /// as it stands. In a filler number with padding, that character is the last padding zero,
        /// so setting it to 10 - remainder raises the sum to the next multiple of 10. For example,
        /// a sum of 37 gives remainder 7, the digit becomes 3, and the sum becomes 40.
        /// </summary>
        private static string FlipCardToValidNumber(string flippedCardNumber)
        {
            var currentLuhn10Value = CalculateLuhn10Sum(flippedCardNumber);
            var remainder = currentLuhn10Value%10;
            if (remainder != 0)
            {
                var fixedLuhnValue = 10 - remainder;
                var flipCardNumberAsCharArray = flippedCardNumber.ToCharArray();
                flipCardNumberAsCharArray[flipCardNumberAsCharArray.Length - 5] =
                    Convert.ToChar(fixedLuhnValue.ToString());

                flippedCardNumber = new string(flipCardNumberAsCharArray);
                Ensure.That(IsValidCardNumber(flippedCardNumber),
                            "Expecting for generated card number {0} to be a valid credit card", flippedCardNumber);
            }

            return flippedCardNumber;
        }

        /// <summary>
        /// The checks run in this order so that FromCardNumber and the Luhn sum only see strings of
        /// 13 to 16 characters that parse with NumberStyles.None. That style rejects signs, spaces
        /// and separators. A number that only UnknownCardType matches is rejected.
        /// </summary>
        public static bool IsValidCreditCardNumber(string cardNumber)
        {
            if (cardNumber == null)
            {
                return false;
            }

            long temp;
            return
                cardNumber.Length >= MinimumCreditCardLength &&
                cardNumber.Length <= MaximumCreditCardLength &&
                long.TryParse(cardNumber, NumberStyles.None, CultureInfo.InvariantCulture, out temp) &&
                !FromCardNumber(cardNumber).IsUnkown &&
                IsValidCardNumber(cardNumber);
        }

        /// <summary>
        /// Checks only the Luhn rule, with no test of length or brand. Any non-digit character
        /// makes int.Parse throw inside CalculateLuhn10Sum.
        /// </summary>
        public static bool IsValidCardNumber(string cardNumber)
        {
            return CalculateLuhn10Sum(cardNumber)%10 == 0;
        }

        /// <summary>
        /// Lengths under 8 are built by joining digits, with no Luhn fix. Longer lengths use the
        /// card type's filler, which for Discover may widen the prefix, and then
        /// FlipCardToValidNumber makes the result pass IsValidCardNumber.
        /// </summary>
        public static string RebuildCardNumberFrom(string firstFourDigits, string lastFourDigits, CreditCardType creditCardType, int cardLength)
        {
            Log.DebugFormat(
                "Rebuilding Card Number from first four {0}, last four {1}, card type {2}, and card length {3}",
                firstFourDigits,
                lastFourDigits, creditCardType, cardLength);

            var cardType = FromCreditCardType(creditCardType);
            Ensure.VariableIsNotNull(cardType, "cardType");

            string cardNumber;
            if (cardLength < 8)
            {
                Ensure.That(firstFourDigits != null, "Card number cannot be null");
                cardNumber = GenerateCardNumberWithLengthLessThanEight(firstFourDigits, lastFourDigits, cardLength);
            }
            else
            {
                var fillerCardNumber = cardType.FillerCardNumberFor(firstFourDigits, lastFourDigits, cardLength);
                Log.DebugFormat("Card number from filler card number is {0}", fillerCardNumber);
                cardNumber = FlipCardToValidNumber(fillerCardNumber);
                Log.DebugFormat("FlipCardToValidNumber returned {0}", cardNumber);
            }

            return cardNumber;
        }

        /// <summary>
        /// startIndex works out to cardLength - 4, and length to 8 - cardLength. For example,
        /// cardLength 6 takes "34" from "1234", and "4111" + "34" has 6 characters. For cardLength
        /// 5 to 7 the result has cardLength characters; for 0 or less, all eight are kept.
        /// </summary>
        private static string GenerateCardNumberWithLengthLessThanEight(string firstFourDigits, string lastFourDigits, int cardLength)
        {
            if (cardLength > 0)
            {
                var differenceBetweenEightAndCardLength = 8 - cardLength;
                var startIndex = 4 - differenceBetweenEightAndCardLength;
                var length = 4 - startIndex;
                lastFourDigits = lastFourDigits.Substring(startIndex, length);
            }

            return firstFourDigits + lastFourDigits;
        }

        /// <summary>
        /// Walks from the rightmost digit, doubling every second digit starting with the second
        /// from the right, and subtracts 9 from any doubled value over 9. For example, "79" adds 9,
        /// then 7*2 = 14 - 9 = 5, for a sum of 14.
        /// </summary>
        static private int CalculateLuhn10Sum(string cardNumber)
        {
            var sum = 0;
            var doubleValue = false;
            for (var index = cardNumber.Length - 1; index >= 0; --index, doubleValue = !doubleValue)
            {
                var digit = cardNumber[index];
                var digitAsInteger = int.Parse(digit.ToString());
                int currentLuhnValue;
                if (doubleValue)
                {
                    currentLuhnValue = digitAsInteger*2;
                    if (currentLuhnValue > 9)
                    {
                        currentLuhnValue = currentLuhnValue - 9;
                    }
                }
                else
                {
                    currentLuhnValue = digitAsInteger;
                }
                sum += currentLuhnValue;
            }
            return sum;
        }
    }

    /// <summary>
    /// Accepts 15-digit numbers that start with "34" or "37".
    /// </summary>
    public class AmexCardType : CardType
    {
        public AmexCardType() : base(CreditCardType.Amex, 15)
        {
        }

        public override bool PrefixMatches(string cardNumber)
        {
            return cardNumber[0] == '3' &&
                   (cardNumber[1] == '7' || cardNumber[1] == '4');
        }
    }

    public class DinersCardType : CardType
    {
        public DinersCardType() : base(CreditCardType.Diners, 14, 16)
        {
        }

        /// <summary>
        /// Reads the second character before checking the length. Numbers of 14 digits are tested
        /// by their first two characters, and numbers of 16 digits by their first eight digits read
        /// as an integer against three ranges.
        /// </summary>
        public override bool PrefixMatches(string cardNumber)
        {
            var digit = cardNumber[1];

            switch (cardNumber.Length)
            {
                case 14:
                    return cardNumber[0] == '3' &&
                           (digit == '0' || digit == '6' || digit == '8');
                case 16:
                    var prefix4 = Convert.ToInt32(cardNumber.Substring(0, 8));
                    return (prefix4 >= 30000000 && prefix4 <= 30599999) ||
                           (prefix4 >= 30950000 && prefix4 <= 30959999) ||
                           (prefix4 >= 38000000 && prefix4 <= 39999999);
            }

            return false;
        }
    }

    public class DiscoverCardType : CardType
    {
        /// <summary>
        /// This is the lower bound of one prefix range, and FillerCardNumberFor also uses it as a
        /// full eight-digit prefix.
        /// </summary>
        private const int minimumNonZeroedOutRange = 62212600;

        public DiscoverCardType() : base(CreditCardType.Discover, 16)
        {
        }

        /// <summary>
        /// Compares the first eight digits, read as one integer, with each range. The Ensure calls
        /// require a non-null number of at least 8 characters before Substring reads them.
        /// </summary>
        public override bool PrefixMatches(string cardNumber)
        {
            Ensure.ArgumentIsNotNull(cardNumber, "cardNumber");
            Ensure.That(cardNumber.Length >= 8, "Expecting a real card number to be used on prefix matches");
            var prefix6 = Convert.ToInt32(cardNumber.Substring(0, 8));

            return (prefix6 >= 60110000 && prefix6 <= 60110999) ||
                   (prefix6 >= 60112000 && prefix6 <= 60114999) ||
                   (prefix6 >= 60117400 && prefix6 <= 60117499) ||
                   (prefix6 >= 60117700 && prefix6 <= 60117999) ||
                   (prefix6 >= 60118600 && prefix6 <= 60119999) ||
                   (prefix6 >= minimumNonZeroedOutRange && prefix6 <= 62292599) ||
                   (prefix6 >= 62400000 && prefix6 <= 62699999) ||
                   (prefix6 >= 62820000 && prefix6 <= 62889999) ||
                   (prefix6 >= 64400000 && prefix6 <= 65999999);
        }

        /// <summary>
        /// A first four equal to this constant's first four digits would be padded with zeros into
        /// a prefix below the range's lower bound, so PrefixMatches would reject it. Using the
        /// whole eight-digit constant keeps the rebuilt number inside the range.
        /// </summary>
        public override string FillerCardNumberFor(string firstFourDigits, string lastFourDigits, int cardLength)
        {
            if (firstFourDigits == (minimumNonZeroedOutRange.ToString()).Substring(0, 4))
            {
                firstFourDigits = minimumNonZeroedOutRange.ToString();
            }

            return base.FillerCardNumberFor(firstFourDigits, lastFourDigits, cardLength);
        }
    }

    public class EnrouteCardType : CardType
    {
        public EnrouteCardType() : base(CreditCardType.Enroute, 15)
        {
        }

        public override bool PrefixMatches(string cardNumber)
        {
            return DetermineWhetherPrefixMatches(cardNumber, 2014, 2149);
        }
    }

    public class JcbCardType : CardType
    {
        public JcbCardType() : base(CreditCardType.Jcb, 16)
        {
        }

        /// <summary>
        /// Matches when the first four digits are one of the listed values or fall between 3528 and
        /// 3589, bounds included.
        /// </summary>
        public override bool PrefixMatches(string cardNumber)
        {
            var prefix4 = cardNumber.Substring(0, 4);
            return DetermineWhetherPrefixMatches(prefix4, 3088, 3096, 3112, 3158, 3337) ||
                   (Convert.ToInt32(prefix4) >= 3528 && Convert.ToInt32(prefix4) <= 3589);
        }
    }

    public class MastercardCardType : CardType
    {
        public MastercardCardType() : base(CreditCardType.MasterCard, 16)
        {
        }

        public override bool PrefixMatches(string cardNumber)
        {
            // Accepts numbers starting with "51" to "55".
            return cardNumber != null && cardNumber[0] == '5' && cardNumber[1] >= '1' && cardNumber[1] <= '5';
        }
    }

    /// <summary>
    /// Each subclass finds its own track inside the same full swipe string by its TrackIdentifier
    /// and reads fields from that string.
    /// </summary>
    public abstract class Track
    {
        protected const string TrackDelimiter = "?";
        private readonly string m_Input;

        protected Track(string input)
        {
            m_Input = input;
        }

        protected string Input
        {
            get { return m_Input; }
        }

        /// <summary>
        /// IsFirst is tested before Exists, so a track that starts the input is reported as First
        /// even if Exists would be false.
        /// </summary>
        public TrackPosition Position()
        {
            if (IsFirst())
            {
                return TrackPosition.First;
            }

            if (!Exists())
            {
                return TrackPosition.Missing;
            }

            return TrackPosition.Second;
        }

        public abstract bool IsFirst();
        public abstract bool Exists();

        public bool ExistsAndIsComplete()
        {
            return Exists() && IsCompleted();
        }

        public abstract string ServiceCode();
        public abstract string ExpirationDate();
        public abstract string CardNumber();
        public abstract string CardholderName();
        public abstract bool IsCompleted();

        protected abstract string TrackIdentifier { get; }

        /// <summary>
        /// Returns -1 when the identifier is absent, so the IsCompleted checks then accept a
        /// delimiter at any position.
        /// </summary>
        protected int TrackIdentifierPosition()
        {
            return Input.IndexOf(TrackIdentifier);
        }
    }

    /// <summary>
    /// Both tracks read the same input. TrackTwo keeps a reference to TrackOne because whether it
    /// counts as the first track depends on TrackOne.
    /// </summary>
    public class TrackData
    {
        public const int ExpirationLength = 4;
        public const int ServiceCodeLength = 3;
        private readonly Track m_TrackOne;
        private readonly Track m_TrackTwo;

        public TrackData(string input)
        {
            m_TrackOne = new TrackOne(input);
            m_TrackTwo = new TrackTwo(input, m_TrackOne);
        }

        public bool IsFullSwipe()
        {
            return m_TrackOne.ExistsAndIsComplete() || m_TrackTwo.ExistsAndIsComplete();
        }

        public bool IsCreditCard()
        {
            return m_TrackOne.IsFirst() || m_TrackTwo.IsFirst();
        }

        /// <summary>
        /// Returns null unless some track is complete and one track counts as first. The name and
        /// service code come from track one when it exists, and the card number and expiration come
        /// from track two when it exists. FromCardNumber must find a type before the MagcardData is
        /// built.
        /// </summary>
        public MagcardData ParseTrackData()
        {
            if (!IsFullSwipe() || !IsCreditCard())
            {
                return null;
            }

            var cardNumber = CardNumber();
            var firstFour = FirstFourDigits(cardNumber);
            var lastFour = LastFourDigits(cardNumber);
            var cardHolderName = CardholderName();
            var serviceCode = ServiceCode();
            var expirationDate = ExpirationDate();
            var year = MagcardData.ExpirationDateYear(expirationDate);
            var month = MagcardData.ExpirationDateMonth(expirationDate);

            var cardType = CardType.FromCardNumber(cardNumber);
            Ensure.VariableIsNotNull(cardType, "Expecting card type to exist when parsing the track data");

            return new MagcardData
                (
                    firstFour,
                    lastFour,
                    cardHolderName,
                    serviceCode,
                    false,
                    year,
                    month,
                    cardType.CreditCardType,
                    cardNumber.Length,
                    m_TrackOne.Position(),
                    m_TrackTwo.Position(),
                    false
                );
        }

        private string ServiceCode()
        {
            if (!m_TrackOne.Exists())
            {
                return m_TrackTwo.ServiceCode();
            }

            return m_TrackOne.ServiceCode();
        }

        private string ExpirationDate()
        {
            if (!m_TrackTwo.Exists())
            {
                return m_TrackOne.ExpirationDate();
            }

            return m_TrackTwo.ExpirationDate();
        }

        private string CardholderName()
        {
            if (!m_TrackOne.Exists())
            {
                return m_TrackTwo.CardholderName();
            }

            return m_TrackOne.CardholderName();
        }


        public string CardNumber()
        {
            if (!m_TrackTwo.Exists())
            {
                return m_TrackOne.CardNumber();
            }

            return m_TrackTwo.CardNumber();
        }

        /// <summary>
        /// Assumes at least four characters, or Substring throws; FirstFourDigits below has the
        /// same limit.
        /// </summary>
        private static string LastFourDigits(string cardNumber)
        {
            return cardNumber.Substring(cardNumber.Length - 4);
        }

        private static string FirstFourDigits(string cardNumber)
        {
            return cardNumber.Substring(0, 4);
        }
    }

    /// <summary>
    /// Reads a track laid out as "%B", the number, "^", the name, "^", a 4-character expiration, a
    /// 3-character service code and then "?". Every field is found from the positions of the two
    /// carets.
    /// </summary>
    public class TrackOne : Track
    {
        public TrackOne(string input) : base(input)
        {
        }

        public override bool IsFirst()
        {
            return Input.StartsWith(TrackIdentifier);
        }

        public override bool Exists()
        {
            // At least 8 characters must follow the second caret. A caret at index 0 does not
            // count, because both positions must be greater than 0.
            var lastTrackComponentsExist = Input.Length > NextCaretPosition() + TrackData.ExpirationLength + TrackData.ServiceCodeLength;
            var hasBothCarets = FirstCaretPosition() > 0 && NextCaretPosition() > 0;
            return Input.Contains(TrackIdentifier) && hasBothCarets && lastTrackComponentsExist;
        }

        public override string ServiceCode()
        {
            var nextCaretPosition = NextCaretPosition();
            return Input.Substring(nextCaretPosition + TrackData.ExpirationLength + 1, TrackData.ServiceCodeLength);
        }

        public override string ExpirationDate()
        {
            var nextCaretPosition = NextCaretPosition();
            return Input.Substring(nextCaretPosition + 1, TrackData.ExpirationLength);
        }

        public override string CardNumber()
        {
            var firstCaret = FirstCaretPosition();
            // Starts at index 2, just after a leading "%B", and stops before the first caret. For
            // example, with the caret at index 18 the number is Substring(2, 16).
            return Input.Substring(2, firstCaret - 2);
        }

        public override string CardholderName()
        {
            var firstCaret = FirstCaretPosition();
            var nextCaret = NextCaretPosition();
            return Input.Substring(firstCaret + 1, nextCaret - firstCaret - 1);
        }

        private int NextCaretPosition()
        {
            return Input.IndexOf('^', FirstCaretPosition() + 1);
        }

        private int FirstCaretPosition()
        {
            return Input.IndexOf('^');
        }

        /// <summary>
        /// The first "?" in the input must come after "%B".
        /// </summary>
        public override bool IsCompleted()
        {
            return Input.IndexOf(TrackDelimiter) > TrackIdentifierPosition();
        }

        protected override string TrackIdentifier
        {
            get { return "%B"; }
        }
    }

    /// <summary>
    /// Reads a track laid out as ";", the number, "=", a 4-character expiration, a 3-character
    /// service code and then "?". The number ends at the first "=", or at the last "?" when there
    /// is no "=".
    /// </summary>
    public class TrackTwo : Track
    {
        private readonly Track m_FirstTrack;

        public TrackTwo(string input, Track firstTrack) : base(input)
        {
            m_FirstTrack = firstTrack;
        }

        public override bool IsFirst()
        {
            // Track two counts as first only when track one does not start the input and track two
            // is present and complete.
            return !m_FirstTrack.IsFirst() && ExistsAndIsComplete();
        }

        public override bool Exists()
        {
            return Input.Contains(TrackDelimiter) && Input.Contains(TrackIdentifier) && ContainsANumber();
        }

        private bool ContainsANumber()
        {
            var lastDelimiterPosition = LastDelimiterPosition();
            var trackIdentifierPosition = Input.IndexOf(TrackIdentifier);
            // Counts from ";" to the last "?" with both ends included. For example,
            // ";4111111111111?" has ";" at 0 and "?" at 14, giving 15, which is at least 13.
            return lastDelimiterPosition - trackIdentifierPosition + 1 >= CardType.MinimumCreditCardLength;
        }

        /// <summary>
        /// Uses the first "=" anywhere in the input and skips the 4 expiration characters after it.
        /// Returns null when there is no "=" or the input is not long enough past it.
        /// </summary>
        public override string ServiceCode()
        {
            var firstEqualPosition = Input.IndexOf('=');
            if (firstEqualPosition >= 0)
            {
                if (Input.Length > firstEqualPosition + TrackData.ExpirationLength + 2)
                {
                    return Input.Substring(firstEqualPosition + TrackData.ExpirationLength + 1, TrackData.ServiceCodeLength);
                }
            }

            return null;
        }

        public override string ExpirationDate()
        {
            var expirationStarts = FirstEqualsPosition();
            if (expirationStarts >= 0)
            {
                return Input.Substring(expirationStarts + 1, TrackData.ExpirationLength);
            }

            return null;
        }

        public override string CardNumber()
        {
            var trackIdentifierPosition = FirstSemicolonPosition();
            var firstEqualsOrEndPosition = FirstEqualsOrDelimiterPosition();
            return Input.Substring(trackIdentifierPosition + 1, firstEqualsOrEndPosition - trackIdentifierPosition - 1);
        }

        private int FirstEqualsOrDelimiterPosition()
        {
            var firstEqualsPosition = FirstEqualsPosition();
            return firstEqualsPosition >= 0 ? firstEqualsPosition : LastDelimiterPosition();
        }

        private int LastDelimiterPosition()
        {
            return Input.LastIndexOf(TrackDelimiter);
        }

        public override string CardholderName()
        {
            return null;
        }

        private int FirstEqualsPosition()
        {
            return Input.IndexOf('=');
        }

        private int FirstSemicolonPosition()
        {
            return Input.IndexOf(TrackIdentifier);
        }

        public override bool IsCompleted()
        {
            return Input.LastIndexOf(TrackDelimiter) > TrackIdentifierPosition();
        }

        protected override string TrackIdentifier
        {
            get { return ";"; }
        }
    }

    /// <summary>
    /// Acts as the catch-all: Matches is overridden to return true, IsUnkown is true, and the empty
    /// length list means this type never passes LengthIsAcceptableFor.
    /// </summary>
    internal class UnknownCardType : CardType
    {
        public UnknownCardType() : base(CreditCardType.Unknown)
        {
        }

        public override bool IsUnkown
        {
            get { return true; }
        }

        protected override bool Matches(string cardNumber)
        {
            return true;
        }

        public override bool PrefixMatches(string cardNumber)
        {
            return false;
        }
    }

    public class VisaCardType : CardType
    {
        public VisaCardType() : base(CreditCardType.Visa, 16, 13)
        {
        }

        /// <summary>
        /// Accepts 16- or 13-digit numbers that start with "4".
        /// </summary>
        public override bool PrefixMatches(string cardNumber)
        {
            return cardNumber[0] == '4';
        }
    }
}
