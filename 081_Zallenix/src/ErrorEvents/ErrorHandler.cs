/*
 * Failure signature carrying the failed method's name and an error message.
 */
namespace ErrorEvents
{
    internal delegate void ErrorHandler(string methodName, string errorMessage);
}
