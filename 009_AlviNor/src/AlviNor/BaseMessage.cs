using System;
using System.Xml;
using System.Xml.Serialization;
using TelteBex;

namespace AlviNor
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class BaseMessage
    {
        /// <summary>
        /// The getter always rebuilds the value from CardNumber as ";number=?", so whatever is
        /// assigned to the setter is stored in _trackData but never read back here.
        /// </summary>
        public string TrackData
        {
            get
            {
                if (string.IsNullOrEmpty(CardNumber))
                {
                    return "";
                }
                else
                {
                    // For example, card number 12345 produces ";12345=?", and an empty or null
                    // card number produces "".
                    return ";" + CardNumber + "=?";
                }
            }
            set {   _trackData = value;}
        }

        [XmlIgnore]
        public bool ApprovalStatus { get; set; }

        public string ResponseText { get; set; }

        public string TerminalID { get; set; }

        public string POSStationID { get; set; }

        public string TransactionID { get; set; }

        public string POSTransactionID { get; set; }

        // Globals
        [XmlIgnore]
        public DateTime BusinessDate { get; set; }

        [XmlIgnore]
        public DateTime TransactionDateTime { get; set; }

        public string GetBusinessDate()
        {
            // This always uses an eight-digit year-month-day form, so 5 March 2024 becomes
            // "20240305".
            return BusinessDate.ToString("yyyyMMdd");
        }

        public string GetTansactionDateTime()
        {
            return TransactionDateTime.ToString("yyyyMMddHHmmss");
        }

        /// <summary>
        /// Reads a date in the wire form that the two methods above write, else in any form that
        /// DateTime.Parse reads.
        /// </summary>
        protected static DateTime ParseWireDate(string value, string format)
        {
            DateTime parsed;
            if (DateTime.TryParseExact(value, format, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out parsed))
                return parsed;
            return DateTime.Parse(value);
        }

        /// <summary>
        /// cardnumber is track 2, at this time we don't care about any other tracks
        /// </summary>
        private string _CardNumber;
        private string _trackData; // entire track
        public string CardNumber
        {
            get { return _CardNumber; }
            // This setter also writes through TrackData, so _trackData always mirrors the latest
            // card number.
            set  { _CardNumber = value; TrackData = _CardNumber; }
        }

        /// <summary>
        /// Base message constructor
        /// </summary>
        public BaseMessage()
        {
            // The unit number from the settings is left-padded to four digits, so "7" becomes
            // "0007".
            TerminalID = GetFormattedUnitNumber(TelteBex.AtgSettings.Instance.AlohaIniSettings.GetStringValue("UnitNumber"));
            POSStationID = AtgSettings.Instance.TermNum.ToString();
            // CardNumber is set to empty rather than left null, so TrackData starts as "".
            CardNumber = string.Empty;
            BusinessDate = DateTime.Now;
            TransactionDateTime = DateTime.Now;
            ApprovalStatus = false;
            ResponseText = string.Empty;
            TransactionID = string.Empty;
            POSTransactionID = string.Empty;
        }

        /// <summary>
        /// Gets a formatted time stamp in YYYYMMDDHHMMSS format
        /// </summary>
        /// <returns></returns>
        public static string GetDateTimeFormatted()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        /// <summary>
        /// Gets a today formatted time stamp in YYYYMMDD format
        /// </summary>
        /// <returns></returns>
        public static string GetDateTimeTodayFormatted()
        {
            return DateTime.Today.ToString("yyyyMMdd");
        }

        /// <summary>
        /// Get a formatted unit number, i.e. pad the string with zeroes
        /// </summary>
        /// <param name="unitNumber"></param>
        /// <returns></returns>
        private string GetFormattedUnitNumber(string unitNumber)
        {
            // A null or empty value, or one of four or more characters, is returned unchanged and
            // is never truncated.
            if ((!string.IsNullOrEmpty(unitNumber)) && (unitNumber.Length < 4))
            {
                unitNumber = unitNumber.PadLeft(4, '0');
            }

            return unitNumber;
        }


        /// <summary>
        /// This will force us to add a tag for the Approval for XML.
        /// </summary>
        [XmlElement(ElementName = "ApprovalStatus")]
        public string ApprovalStatusXml
        {
            // XmlConvert writes lowercase "true" or "false", so outgoing XML always carries the
            // lowercase form.
            get { return XmlConvert.ToString(ApprovalStatus); }
            set
            {
                bool tmp;
                if (!System.Boolean.TryParse(value, out tmp))
                {
                    // Some legacy members responded with a capitalized value - for example "<ApprovalStatus>True</ApprovalStatus>"
                    // which could not be serialized with the above expression
                    // Let's retry after we have tried to convert it the conventional way
                    tmp = System.Xml.XmlConvert.ToBoolean(value);
                }
                ApprovalStatus = tmp;
            }
        }
    }
}
