/*
 * Declares a callback that receives an AdjustmentRequiredArgs instance.
 */
namespace DrariRio
{
    public delegate void AdjustmentRequiredDelegate(AdjustmentRequiredArgs args);
}
