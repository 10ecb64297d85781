/*
 * Reads the FOHFEAT hex field of a message as a feature bit set, and bit 0 reports partial
 * authorization support.
 */
namespace PrivoZo.Core
{
    public class FOHFeatures : AlohaBitBank
    {
        public FOHFeatures(UpiMessage msg)
        {
            FromASCIIHex( msg.GetNodeString("FOHFEAT") );
        }

        public bool SupportsPartialAuthorization
        {
            get
            {
                return terminalCaps.Get(0);
            }
        }

    }
}
