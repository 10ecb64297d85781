using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace TelteBex
{
    /// <summary>
    /// Helpers shared by the parts: Aloha check ids, card tracks and card masking, small sequence helpers.
    /// </summary>
    public static class Utils
    {
        /// <summary>True when the PayPal server setting is "Sandbox" (the PayPal setup tool logs its API traffic only then).</summary>
        public static bool Sandbox { get { AtgSetting s = AtgSettings.Instance.GetSettingByKey("ZallenixPayPal"); return s != null && s.GetStringValue("Server") == "Sandbox"; } }

        /// <summary>
        /// An Aloha check id holds the terminal in the bits above 20 and the check number in the low
        /// bits. The printed id is terminal * 10000 + check number.
        /// </summary>
        public static ulong GetHumanReadableId(int alohaId)
        {
            ulong termNum = (ulong)(alohaId >> 20);
            ulong checkNum = (ulong)alohaId & 0xFFFF;
            return termNum * 10000 + checkNum;
        }

        /// <summary>
        /// Waits the given milliseconds in short steps, ending early once quit turns true. True when
        /// the whole wait passed, false when it was quit.
        /// </summary>
        public static bool WaitForDuration(int milliseconds, ref bool quit)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!quit && DateTime.Now < end)
            {
                System.Threading.Thread.Sleep(Math.Max(1, Math.Min(100, (int)(end - DateTime.Now).TotalMilliseconds)));
            }
            return !quit;
        }

        /// <summary>The reverse of GetHumanReadableId.</summary>
        public static ulong GetAlohaIdFromHumanReadableId(int humanReadableId)
        {
            ulong termNum = (ulong)humanReadableId / 10000;
            ulong checkNum = (ulong)humanReadableId % 10000;
            return (termNum << 20) | checkNum;
        }

        /// <summary>
        /// The account number of a magnetic track: track 1 ("%B&lt;number&gt;^name^...") or track 2
        /// (";&lt;number&gt;=..."). Data with neither separator is taken as the number itself.
        /// </summary>
        public static string GetCardNumberFromTrack(string track)
        {
            if (string.IsNullOrEmpty(track))
            {
                return track;
            }
            string data = track.Trim().TrimStart('%', ';');
            int caret = data.IndexOf('^');
            if (caret >= 0)
            {
                return data.Substring(0, caret).TrimStart('B', 'b').Trim();
            }
            int equals = data.IndexOf('=');
            if (equals >= 0)
            {
                return data.Substring(0, equals).Trim();
            }
            return data.TrimEnd('?').Trim();
        }

        /// <summary>
        /// The account number on the given track of swipe data that may hold both tracks (track 1
        /// starts with '%', track 2 with ';', each ends with '?'); empty when that track is absent.
        /// </summary>
        public static string GetCardNumberFromTrack(string trackData, TrackNumber track)
        {
            if (string.IsNullOrEmpty(trackData))
            {
                return trackData;
            }
            int start = trackData.IndexOf(track == TrackNumber.Track1 ? '%' : ';');
            if (start < 0)
            {
                return string.Empty;
            }
            int end = trackData.IndexOf('?', start);
            return GetCardNumberFromTrack(end < 0 ? trackData.Substring(start) : trackData.Substring(start, end - start + 1));
        }

        /// <summary>The credit card brand of a card number by its number ranges; Unknown when none matches.</summary>
        public static CardType FindCardTypeFromCardNumber(string cardNumber)
        {
            Aloha.Automation.Integration.Magcards.CardType known = string.IsNullOrEmpty(cardNumber) ? null : Aloha.Automation.Integration.Magcards.CardType.FromCardNumber(cardNumber);
            return known == null ? CardType.Unknown : (CardType)(int)known.CreditCardType;
        }

        /// <summary>
        /// The expiry date (YYMM) of a magnetic track: the four digits after the name on track 1
        /// ("%B&lt;number&gt;^name^YYMM...") or after the '=' on track 2 (";&lt;number&gt;=YYMM..."); empty when absent.
        /// </summary>
        public static string GetExpDateFromTrack(string track)
        {
            if (string.IsNullOrEmpty(track))
            {
                return string.Empty;
            }
            string[] trackOne = track.Split('^');
            string rest = trackOne.Length >= 3 ? trackOne[2] : (track.IndexOf('=') >= 0 ? track.Substring(track.IndexOf('=') + 1) : string.Empty);
            return rest.Length >= 4 && IsDigits(rest.Substring(0, 4)) ? rest.Substring(0, 4) : string.Empty;
        }

        private static bool IsDigits(string text)
        {
            foreach (char c in text)
            {
                if (!char.IsDigit(c))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>The number a file holds (a terminal id in a lock file, for one).</summary>
        public static int ReadIntFromFile(string path, ILogWriter log)
        {
            string text = File.ReadAllText(path).Trim();
            if (log != null)
            {
                log.Write("{0} holds {1}", path, text);
            }
            return int.Parse(text);
        }

        /// <summary>All but the last four characters become '*'. Null stays null.</summary>
        public static string MaskCreditCardNumber(this string cardNumber)
        {
            if (cardNumber == null || cardNumber.Length <= 4)
            {
                return cardNumber;
            }
            return new string('*', cardNumber.Length - 4) + cardNumber.Substring(cardNumber.Length - 4);
        }

        /// <summary>Masks a whole track the same way, so no account number reaches a log.</summary>
        public static string MaskCardTrack(this string track)
        {
            return MaskCreditCardNumber(track);
        }

        public static bool IsNullOrEmpty<T>(IEnumerable<T> sequence)
        {
            if (sequence == null)
            {
                return true;
            }
            using (IEnumerator<T> e = sequence.GetEnumerator())
            {
                return !e.MoveNext();
            }
        }

        /// <summary>The first element that matches, or default(T) when none does.</summary>
        public static T FindFirst<T>(IEnumerable<T> sequence, Predicate<T> predicate)
        {
            if (sequence != null)
            {
                foreach (T item in sequence)
                {
                    if (predicate(item))
                    {
                        return item;
                    }
                }
            }
            return default(T);
        }

        /// <summary>Number of elements; a null sequence counts 0.</summary>
        public static int Count(IEnumerable sequence)
        {
            int count = 0;
            if (sequence != null)
            {
                foreach (object item in sequence)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>The count elements of a sequence from the start-th on (fewer at its end).</summary>
        public static IEnumerable<T> Range<T>(IEnumerable<T> sequence, int start, int count)
        {
            int index = 0;
            foreach (T item in sequence)
            {
                if (index >= start + count)
                {
                    yield break;
                }
                if (index++ >= start)
                {
                    yield return item;
                }
            }
        }

        public static List<T> ToList<T>(IEnumerable<T> sequence)
        {
            return new List<T>(sequence);
        }

        /// <summary>All the bytes of a stream read to its end (for streams whose length is not known).</summary>
        public static byte[] ReadByteStreamFully(Stream stream)
        {
            using (MemoryStream buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }

        /// <summary>
        /// Reads the check, day of business and assignment out of a loyalty server "card has an open
        /// assignment" message ("...|dob=yyyy-MM-dd|checkid=12|assignid=7", the form 079's
        /// MultipleAssignmentsException reads); true when all three are there. The card number is
        /// left as passed in.
        /// </summary>
        public static bool ParseErrorLoyaltyMultipleAssignments(ILogWriter log, string message, ref int checkId, ref DateTime dateOfBusiness, ref int assignId, ref string cardNumber)
        {
            string dob = ParseErrorValue(message, "|dob=");
            string check = ParseErrorValue(message, "|checkid=");
            string assign = ParseErrorValue(message, "|assignid=");
            DateTime day;
            int checkValue, assignValue;
            if (DateTime.TryParseExact(dob, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out day)
                && int.TryParse(check, out checkValue) && int.TryParse(assign, out assignValue))
            {
                dateOfBusiness = day;
                checkId = checkValue;
                assignId = assignValue;
                return true;
            }
            log.Write(LogSeverityLevel.Warning, "ParseErrorLoyaltyMultipleAssignments: no check/assignment in " + message);
            return false;
        }

        private static string ParseErrorValue(string message, string key)
        {
            int start = message == null ? -1 : message.IndexOf(key);
            if (start < 0)
            {
                return null;
            }
            start += key.Length;
            int end = message.IndexOf('|', start);
            return message.Substring(start, (end < 0 ? message.Length : end) - start);
        }
    }
}
