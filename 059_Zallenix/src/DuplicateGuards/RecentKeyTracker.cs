/*
 * Remembers when each (low, high) integer pair was last recorded and lets a caller ask once
 * whether it was recorded within the past 60 seconds. Record stamps the pair with local time, and
 * ConsumeIfRecent removes the stamp whether or not it is still fresh, so each Record answers at
 * most one check. Both methods lock the same object around the shared dictionary.
 */
namespace DuplicateGuards
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    internal class RecentKeyTracker
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static long MakeKey(int low, int high)
        {
            // Shifts high into the upper 32 bits and XORs in low; e.g. low 5, high 2 gives
            // 8589934592 ^ 5 = 8589934597.
            return ((long)high << 32) ^ low;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Record(int low, int high)
        {
            lock (syncRoot)
            {
                var key = MakeKey(low, high);
                timestamps[key] = DateTime.Now;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ConsumeIfRecent(int low, int high)
        {
            lock (syncRoot)
            {
                var key = MakeKey(low, high);
                DateTime recordedAt;
                const double maxAgeSeconds = 60;
                bool isRecent;
                if (timestamps.TryGetValue(key, out recordedAt))
                {
                    // Removed before the age test, so a stale stamp is discarded too.
                    timestamps.Remove(key);
                    isRecent = (DateTime.Now - recordedAt).TotalSeconds < maxAgeSeconds;
                }
                else
                {
                    isRecent = false;
                }
                return isRecent;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public RecentKeyTracker()
        {
            timestamps = new Dictionary<long, DateTime>();
            syncRoot = new object();
        }

        private Dictionary<long, DateTime> timestamps;
        private object syncRoot;
    }
}
