using System.Collections.Generic;

namespace TrackingSupport
{
    /// <summary>
    /// The checks this module is changing itself (between PreModifyItem and ModifyItem or
    /// AddItem), so the delete events those changes raise are not sent to loyalty again.
    /// </summary>
    internal static class CheckTracker
    {
        private static readonly HashSet<int> trackedChecks = new HashSet<int>();

        public static void StartTracking(int checkId)
        {
            lock (trackedChecks)
            {
                trackedChecks.Add(checkId);
            }
        }

        public static void EndTracking(int checkId)
        {
            lock (trackedChecks)
            {
                trackedChecks.Remove(checkId);
            }
        }

        public static bool IsTracking(int checkId)
        {
            lock (trackedChecks)
            {
                return trackedChecks.Contains(checkId);
            }
        }
    }
}
