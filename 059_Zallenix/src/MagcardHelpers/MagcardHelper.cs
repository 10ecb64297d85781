using RalreTia;
using TelteBex;
using System.Windows.Forms;

namespace MagcardHelpers
{
    /// <summary>
    /// An implementation of the IMagCardHelper interface.
    /// In theory, this is needed for passing to NumberPad keyboards to validate magcard entries.
    /// </summary>
    internal class MagcardHelper : IMagCardHelper
    {
        /// <summary>
        /// Kept only for parity with the constructor; neither method here writes to it.
        /// </summary>
        private readonly ILogWriter m_LogWriter;

        /// <summary>
        /// Instantiates a new object of MagcardHelper
        /// </summary>
        /// <param name="logWriter"></param>
        public MagcardHelper(ILogWriter logWriter)
        {
            m_LogWriter = logWriter;
        }
        /// <summary>
        /// Validates a magcard entry as valid
        /// </summary>
        /// <param name="magTrack1"></param>
        /// <param name="magTrack2"></param>
        /// <param name="magTrack3"></param>
        /// <param name="dataField1"></param>
        /// <param name="dataField2"></param>
        /// <param name="dataField3"></param>
        /// <param name="fieldEntered"></param>
        /// <returns>1</returns>
        public int InterceptMagcard(string magTrack1, string magTrack2, string magTrack3, string dataField1, string dataField2, string dataField3, string fieldEntered)
        {
            // Returns 1 for every input, whatever the tracks or data fields contain.
            return 1;
        }
        

        public int InterceptBarcode(string text)
        {
            // Returns 0 for every barcode text, empty or not.
            return 0;
        }

    }
}
