namespace Fenvivia.Ixtafen.Loyalty.Common.ChangeTracking
{
    /// <summary>
    /// When the state of an object changes, an instance of ObjectStateChangedEventArgs is passed with the event
    /// to specify what the original state of the object was, and to what it was changed.
    /// </summary>
    public class ObjectStateChangedEventArgs
    {
        /// <summary>
        /// Gets the orignal state of the object.
        /// </summary>
        public ChangeTracker.ChangeTrackerState OriginalState { get; internal set; }

        /// <summary>
        /// Gets the changed state of the object
        /// </summary>
        public ChangeTracker.ChangeTrackerState NewState { get; internal set; }
    }
}
