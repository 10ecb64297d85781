/*
 * Names two ways a cancel can end: close, or return to the previous screen.
 */
namespace DrariRio
{
    public enum CancelType
    {
        Close,
        ReturnToPreviousScreen
    }
}
