/*
 * Wraps either a value or an exception from an operation, together with a retry flag that the
 * receiver can set.
 */
using System;
namespace DrariRio
{
    public class OperationResult<T>
    {
        private T value;
        private Exception exception;
        private bool shouldRetry;

        public bool ShouldRetry
        {
            get
            {
                return shouldRetry;
            }
            set
            {
                shouldRetry = value;
            }
        }

        public void Retry()
        {
            shouldRetry = true;
        }

        public T GetResult()
        {
            // A failed result rethrows its stored exception on every call, so callers get the
            // value and learn of a failure through this one method.
            if (exception != null)
            {
                throw exception;
            }
            return value;
        }

        public OperationResult(T value)
        {
            this.value = value;
            exception = null;
        }
        public OperationResult(Exception ex)
        {
            value = default(T);
            exception = ex;
        }
    }
}
