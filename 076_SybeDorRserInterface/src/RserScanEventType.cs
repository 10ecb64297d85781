/*
 * Describes one pattern to look for in a log file: the regular-expression text, its severity,
 * counts of lines to skip and gather, and free notes. The compiled Regex is built on first use and
 * then cached.
 */
using System;
using System.Text.RegularExpressions;

namespace SybeDorRserInterface
{
    /// <summary>
    /// Numeric values rise with seriousness, from 0 for no error to 3 for severe.
    /// </summary>
    public enum EventSeverity
    {
        NoError = 0,
        Low = 1,
        Moderate = 2,
        Severe = 3
    }

    [Serializable()]
    public class RserScanEventType
    {
        public RserScanEventType()
        {
            this.Severty = EventSeverity.Low;
            this.TextToSearch = String.Empty;
            this.SkipLines = 0;
            this.GatherLines = 0;
            this.Notes = String.Empty;
        }

        public EventSeverity Severty
        {
            get;
            set;
        }

        public string TextToSearch
        {
            get;
            set;
        }

        public int SkipLines
        {
            get;
            set;
        }

        public int GatherLines
        {
            get;
            set;
        }

        public string Notes
        {
            get;
            set;
        }


        private Regex _searchRegex;

        /// <summary>
        /// Set TextToSearch before the first read, because the cached Regex is kept and later text
        /// changes are ignored. An invalid pattern throws when it is first compiled here.
        /// </summary>
        public Regex TextToSearchRegex
        {
            get
            {
                if (_searchRegex == null)
                {
                    _searchRegex = new Regex(TextToSearch);
                }

                return _searchRegex;
            }
        }
    }
}
