/*
 * Signature for notifications that carry only the name of the running method.
 */
namespace OperationNotifications
{
    internal delegate void OperationNameHandler(string methodName);
}
