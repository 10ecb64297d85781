/*
 * Reports every configuration as valid and returns an empty error message, so validation never
 * fails.
 */
namespace ZalraDor
{
    public class ZalraDorConfigValidate : SybeDorCommon.SybeDorConfigValidate
    {
        public bool CheckConfig()
        {
            //config validate assumes everything is correct
            return true;
        }

        public string GetErrorMessage()
        {
            return "";
        }
    }
}
