/*
 * Enumerates activation states; a default-initialized value reads as Invalid.
 */
namespace DaltaDex
{
    public enum ActivationState
    {
        Invalid = 0,
        Activated = 1,
        Voided = 2,
        Finalized = 3
    }
}
