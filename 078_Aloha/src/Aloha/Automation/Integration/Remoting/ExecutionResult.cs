/*
 * Immutable pair of a success flag and a response value; Failure carries default(T), which is what
 * RetryExecutor hands back when it returns a failed result.
 */
namespace Aloha.Automation.Integration.Remoting
{
    public class ExecutionResult<T>
    {
        private readonly bool m_Success;
        private readonly T m_Response;

        public ExecutionResult(bool success, T response)
        {
            m_Success = success;
            m_Response = response;
        }

        public bool IsSuccess
        {
            get { return m_Success; }
        }

        public T Response
        {
            get { return m_Response; }
        }

        public override string ToString()
        {
            // For Failure() with a reference-type T, the null response formats as empty text,
            // giving "Failure with response of ".
            return string.Format("{0} with response of {1}", IsSuccess ? "Success" : "Failure", Response);
        }

        public static ExecutionResult<T> Failure()
        {
            return new ExecutionResult<T>(false, default(T));
        }

        public static ExecutionResult<T> Success(T response)
        {
            return new ExecutionResult<T>(true, response);
        }
    }
}
