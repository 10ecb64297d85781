/*
 * Meets the SybeDorConfigValidate contract without checking anything: the configuration always
 * passes and the error message is empty.
 */
using SybeDorCommon;

namespace RenvaVia
{
    public class RenvaViaConfigValidate : SybeDorConfigValidate
    {
        #region SybeDorConfigValidate Members

        public bool CheckConfig()
        {
            return true;
        }

        public string GetErrorMessage()
        {
            return string.Empty;
        }

        #endregion
    }
}
