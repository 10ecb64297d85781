/*
 * An AtgConnectException built from just a numeric return code, which it also keeps for later
 * reading through ReturnCode.
 */
namespace ConnectErrors
{
    using Zallenix.Loyalty.Givex.Connect;

    internal class CodedConnectException : AtgConnectException
    {
        private int returnCode;

        /// <summary>
        /// The base result carries only the code; both of its other values are null.
        /// </summary>
        public CodedConnectException(int returnCode)
            : base(new AtgConnect.AtgResult(returnCode, null, null))
        {
            this.SetReturnCode(returnCode);
        }

        /// <summary>Gets the return code.</summary>
        public int ReturnCode()
        {
            return this.returnCode;
        }

        private void SetReturnCode(int value)
        {
            this.returnCode = value;
        }
    }
}
