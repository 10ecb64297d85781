using System;
using AtgConnect;

namespace TalbeZo.ViewModels
{
    /// <summary>
    /// The ViewModel for the results of an ATG Call
    /// </summary>
    class AtgResultVM : AtgUX.BindableObject
    {
        /// <summary>
        /// The ATG Result this object is representing
        /// </summary>
        AtgResult _result;
        /// <summary>
        /// Each instance holds one of: a call result, a timing, or an event message, chosen by the
        /// constructor used.
        /// </summary>
        private TimeSpan _timing;
        private string _eventMessage;
        private string _caller;

        /// <summary>
        /// Constructs a new instance of AtgResultVM
        /// </summary>
        /// <param name="result">The ATG Result this object is representing</param>
        public AtgResultVM(string caller, AtgResult result)
        {
            _caller = caller;
            _result = result;
        }

        /// <summary>
        /// Constructs a new instance of AtgResultVM
        /// </summary>
        /// <param name="timing">The amount of time it took to execute</param>
        public AtgResultVM(string caller, TimeSpan timing)
        {
            _caller = caller;
            _timing = timing;
        }

        /// <summary>
        /// Constructs a new instance of AtgResultVM
        /// </summary>
        /// <param name="eventMessage">A message in the event</param>
        public AtgResultVM(string caller, string eventMessage)
        {
            _caller = caller;
            _eventMessage = eventMessage;
        }

        /// <summary>
        /// Gets if this result represents an OK result
        /// </summary>
        public bool IsOkResult
        {
            get
            {
                // Timing and event entries carry no result, so they count as OK.
                return (_result == null || _result.Code == 0);
            }
        }

        /// <summary>
        /// The name of the function or event that returned teh result
        /// </summary>
        public string Caller
        {
            get
            {
                return _caller;
            }
        }
        /// <summary>
        /// Gets the first line of the result message
        /// </summary>
        public string Message1
        {
            get
            {
                string rv;
                // Message1 follows the same precedence: result, then event message, then timing.
                if (_result != null)
                {
                    rv = string.Format("{0} {1}", _result.Code, _result.Message);
                }
                else if (_eventMessage != null)
                {
                    rv = "Event Data:" + _eventMessage;
                }
                else
                {
                    // With no result and no message, the default zero TimeSpan is shown if the
                    // timing constructor was not used.
                    rv = _timing.ToString();
                }
                return rv;
            }
        }

        /// <summary>
        /// Gets the details in the result
        /// </summary>
        public string Message2
        {
            get
            {
                string rv = string.Empty;
                if (_result != null)
                {
                    // Only real results have details; timing and event entries show an empty
                    // string.
                    rv = _result.UserMessage;
                }

                return rv;
            }
        }
    }
}
