namespace Fenvivia.Ixtafen.Loyalty.Common.ChangeTracking.ChangeTracker
{
    /// <summary>
    /// An object that knows its own change state.
    /// </summary>
    public interface IChangeTracker
    {
        ChangeTrackerState ObjectState { get; }
    }
}
