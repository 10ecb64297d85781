/*
 * Reads the TERMCAP hex field of a message into a capability bit set. Bit 0 reports an RFID reader
 * and bit 1 a PIN pad, and a missing field leaves both false.
 */
namespace PrivoZo.Core
{
    public class TerminalCapacity : AlohaBitBank
    {
        #region Constructors and Destructors

        public TerminalCapacity(UpiMessage msg)
        {
            FromASCIIHex(msg.GetNodeString("TERMCAP"));
        }

        #endregion

        #region Public Properties

        public bool PinPadDeviceAvailable
        {
            get
            {
                return terminalCaps.Get(1);  // Is there a pin pad device?
            }
        }

        public bool RFIDReaderAvailable
        {
            get
            {
                return terminalCaps.Get(0);  // Is there a RFID reader?
            }
        }

        #endregion
    }
}
