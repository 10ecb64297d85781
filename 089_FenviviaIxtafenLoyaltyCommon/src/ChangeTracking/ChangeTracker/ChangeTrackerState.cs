namespace Fenvivia.Ixtafen.Loyalty.Common.ChangeTracking.ChangeTracker
{
    /// <summary>
    /// Life cycle of a tracked object: created, loaded from a store, or changed since then.
    /// </summary>
    public enum ChangeTrackerState
    {
        New,
        Loaded,
        Modified
    }
}
