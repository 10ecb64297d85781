/*
 * Holds an error flag and an error message, each set and read through its own method; nothing
 * links the two, so callers must set both themselves.
 */
namespace ObdaTra.eFreq.BugFixes
{
    internal class OperationStatus
    {
        private bool isError;
        private string errorMessage;

        public bool IsError()
        {
            return isError;
        }

        public string GetErrorMessage()
        {
            return errorMessage;
        }

        public void SetIsError(bool error)
        {
            isError = error;
        }

        public void SetErrorMessage(string errorMessage)
        {
            this.errorMessage = errorMessage;
        }
    }
}
