/*
 * Holds magnetic card details in one serializable DTO and converts between that DTO and raw input:
 * first and last four digits, cardholder name, service code, expiry, card type, length and track
 * order. Parsing goes one of three ways: from swipe track data through TrackData, from a bare card
 * number, or from a set of "$Card...$" token parameters. During recording, ScrubParameter swaps
 * card values in COM parameters for placeholder tokens and collects the originals, and ParseFrom
 * then rebuilds a MagcardData from them. For playback, PlayableTrack builds track one and track
 * two strings from the stored parts, with the full number rebuilt through CardType.
 */
using System;
using System.Collections.Generic;
using Aloha.Automation.Integration.CodeAnnotationAttributes;
using Aloha.Automation.Integration.Dtos;
using Aloha.Automation.Integration.Magcards;
using Aloha.Automation.Integration.Serialization;
using log4net;

namespace Aloha.Automation.Integration.Com
{
    [Serializable]
    public class MagcardData : IDataTransferObjectContainer
    {
        /// <summary>
        /// Placeholders that ScrubParameter writes into COM parameter values in place of captured
        /// track data and card numbers.
        /// </summary>
        public const string TrackDataPlaceholderToken = "$TrackInfo$";
        public const string CardIdPlaceholderToken = "$CardId$";
        public const string ExpirationDatePlaceholderToken = "$ExpDate$";
        public const string ServiceCodePlaceHolderToken = "$SecurityCode$";

        public const string ApplyPaymentInterface = "IFenviviaFuncs";
        public const string ApplyPaymentMethod = "ApplyPayment";

        private static readonly ILog Log = LoggerRetriever.GetLogger(typeof (MagcardData));

        /// <summary>
        /// Names of parameters that carry card details as separate values. ParseFrom reads all of
        /// them once a "$CardName$" parameter is present.
        /// </summary>
        public const string CardNameToken = "$CardName$";
        public const string CardFirstFourToken = "$CardFirstFour$";
        public const string CardLastFourToken = "$CardLastFour$";
        public const string CardExpDateToken = "$CardExpDate$";
        public const string CardServiceCodeToken = "$CardServiceCode$";
        public const string CardPartialToken = "$CardPartial$";
        public const string Track1PositionToken = "$Track1Position$";
        public const string Track2PositionToken = "$Track2Position$";
        public const string CardTypeToken = "$CardType$";
        public const string CardLengthToken = "$CardLength$";
        /// <summary>
        /// Eleven '0' characters appended after the service code in both playable tracks.
        /// </summary>
        private static readonly string s_ElevenZeroes = string.Empty.PadRight(11, '0');

        /// <summary>
        /// Every property reads from or writes to this DTO, and UnderlyingDataTransferObject
        /// returns this same object, so changes made through either one show in the other.
        /// </summary>
        readonly MagcardDataDto m_UnderlyingDto = new MagcardDataDto();
        public MagcardData() { }

        /// <summary>
        /// Splits the expiration string year first through ExpirationDateYear and
        /// ExpirationDateMonth, so "2512" becomes year 25 and month 12.
        /// </summary>
        public MagcardData(string firstFourDigits, string lastFourDigits, string cardholderName, string serviceCode, bool isPartialCreditCardSwipe, string expirationDate, CreditCardType creditCardType, int creditCardLength, TrackPosition firstTrackPosition = TrackPosition.First, TrackPosition secondTrackPosition = TrackPosition.Second, bool shouldIgnorePropertyDifferences = false)
            : this(firstFourDigits, lastFourDigits, cardholderName, serviceCode, isPartialCreditCardSwipe, ExpirationDateYear(expirationDate), ExpirationDateMonth(expirationDate), creditCardType, creditCardLength, firstTrackPosition, secondTrackPosition, shouldIgnorePropertyDifferences)
        {
        }

        public MagcardData(MagcardDataDto dto)
        {
            // A service code of "000" is stored as empty. This changes the caller's DTO, which
            // then becomes the backing store itself.
            dto.ServiceCode = EmptyIfZeroes(dto.ServiceCode);
            m_UnderlyingDto = dto;
        }

        [DeserializationConstructor]
        public MagcardData(string firstFourDigits, string lastFourDigits, string cardholderName, string serviceCode, bool isPartialCreditCardSwipe, int expirationYear, int expirationMonth, CreditCardType creditCardType, int creditCardLength, TrackPosition firstTrackPosition = TrackPosition.First, TrackPosition secondTrackPosition = TrackPosition.Second, bool shouldIgnorePropertyDifferences = false)
            : this(new MagcardDataDto
            {
                FirstFourDigits = firstFourDigits,
                LastFourDigits = lastFourDigits,
                CardholderName = cardholderName,
                ServiceCode = serviceCode,
                IsPartialCreditCardSwipe = isPartialCreditCardSwipe,
                ExpirationYear = expirationYear,
                ExpirationMonth = expirationMonth,
                CreditCardType = creditCardType,
                CreditCardLength = creditCardLength,
                FirstTrackPosition = (int)firstTrackPosition,
                SecondTrackPosition = (int)secondTrackPosition,
                ShouldIgnorePropertyDifferences = shouldIgnorePropertyDifferences,
            })
        {
            Log.DebugFormat("Creating magcard data for card type {0} first four {1}", creditCardType, firstFourDigits);
        }

        /// <summary>
        /// A partial swipe has no card details, a zero expiry, type Unknown and both tracks
        /// Missing. With both positions Missing, PlayableTrack falls through to track one only.
        /// </summary>
        private MagcardData(bool isPartialCreditCardSwipe)
            : this(null, null, null, null, isPartialCreditCardSwipe, 0, 0, CreditCardType.Unknown, 0, TrackPosition.Missing, TrackPosition.Missing) { }

        public string FirstFourDigits
        {
            get { return m_UnderlyingDto.FirstFourDigits; }
        }

        [UsedImplicitly]
        public bool ShouldIgnorePropertyDifferences
        {
            get { return m_UnderlyingDto.ShouldIgnorePropertyDifferences; }
            set { m_UnderlyingDto.ShouldIgnorePropertyDifferences = value; }
        }

        public string LastFourDigits
        {
            get { return m_UnderlyingDto.LastFourDigits; }
        }

        public string CardholderName
        {
            get { return m_UnderlyingDto.CardholderName; }
        }

        public string ServiceCode
        {
            get { return m_UnderlyingDto.ServiceCode; }
        }

        public bool IsPartialCreditCardSwipe
        {
            get { return m_UnderlyingDto.IsPartialCreditCardSwipe; }
        }

        public int ExpirationYear
        {
            get { return m_UnderlyingDto.ExpirationYear; }
        }

        public int ExpirationMonth
        {
            get { return m_UnderlyingDto.ExpirationMonth; }
        }

        public TrackPosition FirstTrackPosition
        {
            get { return (TrackPosition)m_UnderlyingDto.FirstTrackPosition; }
            set { m_UnderlyingDto.FirstTrackPosition = (int)value; }
        }

        public TrackPosition SecondTrackPosition
        {
            get { return (TrackPosition)m_UnderlyingDto.SecondTrackPosition; }
            set { m_UnderlyingDto.SecondTrackPosition = (int)value; }
        }

        public int CreditCardLength
        {
            get { return m_UnderlyingDto.CreditCardLength; }
        }

        public CreditCardType CreditCardType
        {
            get { return m_UnderlyingDto.CreditCardType; }
        }

        public static MagcardData CreatePartialSwipeMagcardData()
        {
            return new MagcardData(true);
        }

        /// <summary>
        /// Only the exact string "000" is cleared; null, "0" and other values are kept as they are.
        /// </summary>
        private static string EmptyIfZeroes(string serviceCode)
        {
            return serviceCode == "000" ? string.Empty : serviceCode;
        }

        /// <summary>
        ///     Serves a hash function for a particular type. GetHashCode() is suitable for use in hashing algorithms
        ///     and data structures like a hash table.
        /// </summary>
        /// <returns>
        ///     A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        public override int GetHashCode()
        {
            // Uses only the first four digits, so objects that are equal also hash equal; a null
            // FirstFourDigits, as for a partial swipe, hashes to 0.
            return m_UnderlyingDto.FirstFourDigits == null ? 0 : m_UnderlyingDto.FirstFourDigits.GetHashCode();
        }

        public DataTransferObject UnderlyingDataTransferObject
        {
            get { return m_UnderlyingDto; }
        }

        public MagcardDataDto UnderlyingMagcardDataTransferObject
        {
            get { return m_UnderlyingDto; }
        }

        /// <summary>
        /// Compares eleven card fields; ShouldIgnorePropertyDifferences plays no part in equality.
        /// Null and non-MagcardData arguments are unequal.
        /// </summary>
        public override bool Equals(object other)
        {
            var otherAsMagcardData = other as MagcardData;
            if (otherAsMagcardData == null)
            {
                return false;
            }

            return FirstFourDigits == otherAsMagcardData.FirstFourDigits &&
                   LastFourDigits == otherAsMagcardData.LastFourDigits &&
                   CardholderName == otherAsMagcardData.CardholderName &&
                   ServiceCode == otherAsMagcardData.ServiceCode &&
                   IsPartialCreditCardSwipe == otherAsMagcardData.IsPartialCreditCardSwipe &&
                   ExpirationYear == otherAsMagcardData.ExpirationYear &&
                   ExpirationMonth == otherAsMagcardData.ExpirationMonth &&
                   CreditCardType == otherAsMagcardData.CreditCardType &&
                   CreditCardLength == otherAsMagcardData.CreditCardLength &&
                   FirstTrackPosition == otherAsMagcardData.FirstTrackPosition &&
                   SecondTrackPosition == otherAsMagcardData.SecondTrackPosition;
        }

        /// <summary>
        /// Expiration strings are year first, so "2512" gives month 12, read from index 2.
        /// </summary>
        public static int ExpirationDateMonth(string expirationDate)
        {
            return ReturnDatePortionAt(2, expirationDate);
        }

        /// <summary>
        /// Parses the two characters at startIndex as an int. A null or empty string, or
        /// non-numeric characters, give 0. A non-empty string must have at least startIndex + 2
        /// characters, or Substring throws ArgumentOutOfRangeException.
        /// </summary>
        private static int ReturnDatePortionAt(int startIndex, string expirationDate)
        {
            int expirationPart = 0;
            if (!string.IsNullOrEmpty(expirationDate))
            {
                int.TryParse((expirationDate.Substring(startIndex, 2)), out expirationPart);
            }

            return expirationPart;
        }

        /// <summary>
        /// Reads from index 0, so "2512" gives year 25.
        /// </summary>
        public static int ExpirationDateYear(string expirationDate)
        {
            return ReturnDatePortionAt(0, expirationDate);
        }

        /// <summary>
        /// Returns card data for a credit card swipe and null otherwise. persistedInput keeps the
        /// raw input only when no card data replaces it: when the input is not a credit card, or
        /// when its number is invalid. It is null whenever card data is returned.
        /// </summary>
        public static MagcardData Parse(string input, out string persistedInput)
        {
            Ensure.ArgumentIsNotNull(input, "input");

            Log.DebugFormat("Parsing magcard data from input");
            var trackData = new TrackData(input);
            Log.DebugFormat("TrackData created from input is {0}", trackData);
            if (!(trackData.IsCreditCard()))
            {
                Log.DebugFormat("Track data is credit card, setting persisted Input to input");
                persistedInput = input;
                return null;
            }

            // A credit card swipe without full tracks still counts as a card and yields
            // partial-swipe data instead of null.
            if (!trackData.IsFullSwipe())
            {
                Log.DebugFormat("Track data is not a full swipe, setting persisted Input to null and creating a partial magcard data swipe");
                persistedInput = null;
                return CreatePartialSwipeMagcardData();
            }
            // A full swipe is accepted only when its extracted number passes CardType's validity
            // check.
            if (CardType.IsValidCreditCardNumber(trackData.CardNumber()))
            {
                
                Log.DebugFormat("TrackData.CardNumber is a valid credit card number");
                MagcardData parsedData = trackData.ParseTrackData();
                Ensure.VariableIsNotNull(parsedData, "parsedData");
                persistedInput = null;
                Log.DebugFormat("Setting magcardData to parsed data of {0}", parsedData);
                return parsedData;
            }

            Log.DebugFormat("Credit Card number was not valid. Setting persisted input to input");
            persistedInput = input;
            return null;
        }

        /// <summary>
        /// With no raw input the card DTO describes itself; otherwise the raw input is shown as a
        /// non-credit-card swipe.
        /// </summary>
        public static string DescriptionOf(MagcardDataDto magcardData, string input)
        {
            if (input == null)
            {
                return magcardData.ToString();
            }

            // {0} (TOLOC note: do not translate) is a placeholder for a string and is used by programmers only. It does not need to be translated.
            return string.Format("Swipe non-credit card magcard {0}", input);
        }

        /// <summary>
        /// Example: last four 1234, month 3 and year 25 end in "last four of 1234 and expiration
        /// date of 03/25", with both expiry parts padded to two digits.
        /// </summary>
        public override string ToString()
        {
            // {0} (TOLOC note: do not translate) is a placeholder for a string and is used by programmers only. It does not need to be translated.
            return IsPartialCreditCardSwipe
                       ? "Swipe partial and invalid magcard"
                       : string.Format("Swipe {0} with last four of {1} and expiration date of {2:00}/{3:00}", CreditCardType, LastFourDigits, ExpirationMonth, ExpirationYear);
        }

        /// <summary>
        /// The two positions set the track order. First/Second gives track one then track two, and
        /// Second/First gives the reverse. In any other case, only track two is returned if it is
        /// marked First, and track one otherwise.
        /// </summary>
        public string PlayableTrack()
        {
            string trackOne = PlayableTrackOne();
            string trackTwo = PlayableTrackTwo();
            if (FirstTrackPosition == TrackPosition.First && SecondTrackPosition == TrackPosition.Second)
            {
                return trackOne + trackTwo;
            }
            if (SecondTrackPosition == TrackPosition.First && FirstTrackPosition == TrackPosition.Second)
            {
                return trackTwo + trackOne;
            }
            if (SecondTrackPosition == TrackPosition.First)
            {
                return trackTwo;
            }
            return trackOne;
        }

        private string PlayableTrackOne()
        {
            // Track one is "%B", the number, "^", the name, "^", the YYMM expiry, the service
            // code, eleven zeroes and "?". A null name or service code formats as empty.
            string expirationDate = ExpirationDate();
            string cardNumber = PlayableCardNumber();
            // {0}, {1}, etc. are all placeholders for strings and are used by programmers only. They do not need to be translated.
            return string.Format("%B{0}^{1}^{2}{3}{4}?", cardNumber, CardholderName, expirationDate, ServiceCode, s_ElevenZeroes);
        }

        /// <summary>
        /// Year first, two digits each: year 25 and month 3 give "2503".
        /// </summary>
        public string ExpirationDate()
        {
            return string.Format("{0:00}{1:00}", ExpirationYear, ExpirationMonth);
        }

        /// <summary>
        /// Month first: year 25 and month 3 give "0325".
        /// </summary>
        public string ExpirationDateAsMonthYear()
        {
            return string.Format("{0:00}{1:00}", ExpirationMonth, ExpirationYear);
        }

        /// <summary>
        /// Track two is ";number=YYMM", then the service code and eleven zeroes, then "?". An empty
        /// service code still adds the zeroes; only a null one leaves them out.
        /// </summary>
        private string PlayableTrackTwo()
        {
            string result = string.Format(";{0}={1}", PlayableCardNumber(), ExpirationDate());
            if (ServiceCode != null)
            {
                result = result + ServiceCode + s_ElevenZeroes;
            }
            result += '?';
            return result;
        }

        /// <summary>
        /// The full number is never stored; CardType rebuilds a playable number from the first
        /// four, last four, type and length.
        /// </summary>
        public string PlayableCardNumber()
        {
            Log.DebugFormat("Preparing to rebuild card number from: first four {0}, last four {1}, credit card type {2}, and a lenght of {3}", FirstTrackPosition, LastFourDigits, CreditCardType, CreditCardLength);
            var result = CardType.RebuildCardNumberFrom(FirstFourDigits, LastFourDigits, CreditCardType, CreditCardLength);
            Log.DebugFormat("After rebuilding card the playable number is {0}", result);
            return result;
        }

        /// <summary>
        /// Keeps only the first and last four digits, the length and the detected type; name,
        /// service code and expiry stay null or zero. Example: a 16-digit number gives length 16
        /// with its first and last four digits. A null number or one shorter than four characters
        /// throws.
        /// </summary>
        public static MagcardData ParseFromCardNumber(string cardNumber)
        {
            Log.DebugFormat(" Parse from card number card numbers before parsing");
            var magCardData =  new MagcardData(cardNumber.Substring(0, 4),
                                   cardNumber.Substring(cardNumber.Length - 4, 4),
                                   null, null, false,
                                   0, 0,
                                   CardType.FromCardNumber(cardNumber).CreditCardType,
                                   cardNumber.Length,
                                   TrackPosition.First, TrackPosition.Second);
            Log.DebugFormat("After parsing MagcardData, playable card number is {0}, with a first four of {1} and a last four of {2}",
                            magCardData.PlayableCardNumber(), magCardData.FirstFourDigits, magCardData.LastFourDigits);
            return magCardData;
        }

        /// <summary>
        /// Captured track data wins over a card number when both are present. With neither, the
        /// result is null.
        /// </summary>
        public static MagcardData ParseFrom(string trackInfo, string cardId)
        {
            if (trackInfo != null)
            {
                Log.DebugFormat("Parsing magcard data from track info");
                string persistedInput;
                return Parse(trackInfo, out persistedInput);
            }
            if (cardId != null)
            {
                Log.DebugFormat("Parsing magcard data from card number");
                var result = ParseFromCardNumber(cardId);
                Log.DebugFormat("ParseFrom: After parsing from card number the playable card number is {0} with a first four of {1} and a last four of {2}",
                                result.PlayableCardNumber(), result.FirstFourDigits, result.LastFourDigits);
                return result;
            }
            return null;
        }

        /// <summary>
        /// The card number test runs first, so a valid card number is never treated as track data.
        /// A matching value goes to the ref argument, and the parameter gets the placeholder token
        /// in its place.
        /// </summary>
        public static void ScrubParameter(IComActivityParameter parameter, ref string trackInfo, ref string cardId)
        {
            var value = parameter.Value;
            if (IsCreditCardNumber(value))
            {
                Log.DebugFormat("Parameter value {0} is a credit card, so replacing it with {1}", parameter.Name, CardIdPlaceholderToken);
                cardId = value;
                parameter.Value = CardIdPlaceholderToken;
            }
            else if (IsTrackData(value))
            {
                Log.DebugFormat("Parameter value {0} is track data, so replacing it with {1}", parameter.Name, TrackDataPlaceholderToken);
                trackInfo = value;
                parameter.Value = TrackDataPlaceholderToken;
            }
        }

        /// <summary>
        /// The card type is argument 10 but appears at the start of the text.
        /// </summary>
        public string ToLongDescription()
        {
            // {0}, {1}, etc. are all placeholders for strings and are used by programmers only. They do not need to be translated.
            return string.Format("{10} Card type with first four of {0} and last four of {1}, cardholder name of {2}, service code of {3}, partial credit card is {4}, expiration year is {5}, expiration month is {6}, card length is {7}, first track position is {8}, second track position is {9}",
                                 FirstFourDigits, LastFourDigits, CardholderName, ServiceCode, IsPartialCreditCardSwipe, ExpirationYear, ExpirationMonth, CreditCardLength, FirstTrackPosition, SecondTrackPosition, CreditCardType);
        }

        /// <summary>
        /// A value counts as track data only if Parse yields card data, including partial-swipe
        /// data. The whole value is parsed just to answer the question.
        /// </summary>
        public static bool IsTrackData(string parameterValue)
        {
            Log.DebugFormat("Determining whether parameter value is track data");
            if (parameterValue == null) { return false; }
            string persistedInput;
            var result = Parse(parameterValue, out persistedInput);
            var isTrackData = (result != null);
            Log.DebugFormat("Parameter value is track data: {0}", isTrackData);
            return isTrackData;
        }

        public static bool IsCreditCardNumber(string parameterValue)
        {
            return CardType.IsValidCreditCardNumber(parameterValue);
        }

        /// <summary>
        /// Any parameter named "$CardName$" switches to reading every card detail from the token
        /// parameters; otherwise the captured track data or card number are used.
        /// </summary>
        public static MagcardData ParseFrom(string trackInfo, string cardId, IEnumerable<IComActivityParameter> comActivityParameters)
        {
            foreach (var parameter in comActivityParameters)
            {
                var containsCardName = parameter.Name == CardNameToken;
                if (containsCardName)
                {
                    Log.DebugFormat("Parameters contain {0}, so parsing with all parameters", CardNameToken);
                    return ParseFrom(comActivityParameters);
                }
            }

            Log.DebugFormat("Parsing magcard data with track info present: {0}, card id present: {1}", trackInfo != null, cardId != null);
            return ParseFrom(trackInfo, cardId);
        }

        /// <summary>
        /// Every token from CardFirstFourToken through Track2PositionToken must be present, or the
        /// lookup throws KeyNotFoundException. Partial is true only for "1", and the type, length
        /// and positions must be integer strings.
        /// </summary>
        private static MagcardData ParseFrom(IEnumerable<IComActivityParameter> comActivityParameters)
        {
            Dictionary<string, string> parametersAsDictionary = CreateDictionaryFromParameters(comActivityParameters);
            return new MagcardData(
                parametersAsDictionary[CardFirstFourToken],
                parametersAsDictionary[CardLastFourToken],
                parametersAsDictionary[CardNameToken],
                parametersAsDictionary[CardServiceCodeToken],
                parametersAsDictionary[CardPartialToken] == "1",
                ExpirationDateYear(parametersAsDictionary[CardExpDateToken]),
                ExpirationDateMonth(parametersAsDictionary[CardExpDateToken]),
                ToEnum<CreditCardType>(parametersAsDictionary[CardTypeToken]),
                int.Parse(parametersAsDictionary[CardLengthToken]),
                ToEnum<TrackPosition>(parametersAsDictionary[Track1PositionToken]),
                ToEnum<TrackPosition>(parametersAsDictionary[Track2PositionToken]));
        }

        /// <summary>
        /// A duplicate parameter name makes Add throw ArgumentException.
        /// </summary>
        private static Dictionary<string, string> CreateDictionaryFromParameters(IEnumerable<IComActivityParameter> comActivityParameters)
        {
            var dictionary = new Dictionary<string, string>();
            foreach (var parameter in comActivityParameters)
            {
                dictionary.Add(parameter.Name, parameter.Value);

            }
            return dictionary;
        }

        /// <summary>
        /// The value must parse as an int; the number is converted to the enum even if no member
        /// has that value.
        /// </summary>
        private static T ToEnum<T>(string value)
        {
            int intValue = int.Parse(value);
            return (T)Enum.ToObject(typeof(T), intValue);
        }

        /// <summary>
        /// Gives the same text as ExpirationDate: year then month, two digits each.
        /// </summary>
        public string FullExpirationDateWithYearFirst()
        {
            return ExpirationYear.ToString("00") + ExpirationMonth.ToString("00");
        }
    }
}
