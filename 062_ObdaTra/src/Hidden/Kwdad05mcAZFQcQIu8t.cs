namespace AEghgK5q7PXFsYnYhro
{
    /// <summary>
    /// Declared under the hidden name its callers (StoredValueService, SVCRequestProcessor) use:
    /// the code's own start-up call at the top of their constructors. What it did is not in the
    /// tree and nothing is decoded here; its callers use no result of it, so it does nothing.
    /// </summary>
    internal static class Kwdad05mcAZFQcQIu8t
    {
        internal static void BoWAJkpzMf1Bl()
        {
        }
    }
}
