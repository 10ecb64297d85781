/*
 * Event data carrying a new ready state and the reason for it; the constructor stores the reason
 * in Line1, which ToString prints in quotes.
 */
using System;

namespace AtgConnect
{
    [Serializable]
    public class ReadyStateChangedArgs : EventArgs
    {
        public ReadyStateChangedArgs(Boolean state, string reason)
        {
            NewState = state;
            Line1 = reason;
        }

        public Boolean NewState { get; set; }
        public string Line1 { get; set; }

        public override string ToString()
        {
            return string.Format("ReadyStateChangedArgs: {0}, '{1}'", NewState, Line1);
        }
    }
}
