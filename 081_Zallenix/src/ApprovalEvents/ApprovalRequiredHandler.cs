/*
 * Event signature raised with request info when manager approval is required.
 */
namespace ApprovalEvents
{
    internal delegate void ApprovalRequiredHandler(RequestModels.RequestInfo args);
}
