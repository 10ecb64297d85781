namespace Fenvivia.Ixtafen.Loyalty.Common.ChangeTracking.ChangeTracker
{
    /// <summary>
    /// Holds changed value information.
    /// </summary>
    public class ChangedValue
    {
        /// <summary>
        /// Original Value
        /// </summary>
        public object OriginalValue { get; set; }
        /// <summary>
        /// New Value
        /// </summary>
        public object ModifiedValue { get; set; }
        /// <summary>
        /// Property Name
        /// </summary>
        public string PropertyName { get; set; }
    }
}
