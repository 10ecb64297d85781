/*
 * Keeps a process-wide, lock-guarded count of outstanding loyalty operations for each check id.
 * Retain adds one, creating the entry at 1. Release subtracts one and drops the entry when the
 * count would reach zero. A check is pending while it has an entry with a positive count.
 * LoyaltyCheckScope pairs a Retain in its constructor with a Release in Dispose, so a using block
 * keeps the check pending for its duration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelteBex;

namespace Locking
{
    /// <summary>
    /// Tracks pending loyalty operations on checks with the eFrequency loyalty
    /// back-end system. Each check keeps a count of its outstanding operations.
    /// </summary>
    class LoyaltyCheckTracker
    {
        /// <summary>
        /// Maps each check id to its outstanding count; an absent id counts as zero. It is read and
        /// written only while holding lock_object.
        /// </summary>
        static private Dictionary<int, int> mPendingCounts = new Dictionary<int, int>();
        private static object lock_object = new object();

        private static ILogWriter mLogWriter;

        /// <summary>
        /// Creates the default writer on first use if none was set. After SetLogWriter(null), the
        /// next call creates a new one.
        /// </summary>
        public static ILogWriter GetLogWriter()
        {
            return mLogWriter = mLogWriter ?? DeboutWriter.ProvideLogWriter("BraviRel", "DEBOUT.BraviRel");
        }

        public static void SetLogWriter(ILogWriter value)
        {
            mLogWriter = value;
        }


        /// <summary>
        /// Increments the count of pending loyalty operations on a check.
        /// </summary>
        /// <param name="checkId">The ID of the check.</param>
        static public void RetainLoyaltyCheck(int checkId)
        {
            GetLogWriter().Write(LogSeverityLevel.DeepDebug, "RetainLoyaltyCheckOperation -ADD, checkId- {0}", checkId);
            try
            {
                bool first = false;
                lock (lock_object)
                {
                    int pendingCount = 0;
                    // Example: two Retains on check 7 give a count of 2, and first is true only
                    // for the first of them.
                    if (mPendingCounts.TryGetValue(checkId, out pendingCount))
                    {
                        mPendingCounts[checkId] = ++pendingCount;
                        GetLogWriter().Write(LogSeverityLevel.Debug, "RetainLoyaltyCheckOperation() CheckId- {0} ***COUNT = {1}", checkId, pendingCount);
                    }
                    else
                    {
                        mPendingCounts[checkId] = 1;
                        first = true;
                        GetLogWriter().Write(LogSeverityLevel.Debug, "RetainLoyaltyCheckOperation() CheckId- {0} ***COUNT = 1", checkId);
                    }
                }
                // first marks the change from not pending to pending and is logged after the lock
                // is released.
                if (first)
                {
                    GetLogWriter().Write(LogSeverityLevel.DeepDebug, "Loyalty on Check {0}: PENDING", checkId);
                }
            }
            catch (Exception er)
            {
                GetLogWriter().WriteException("RetainLoyaltyCheckOperation", er);
            }
        }

        /// <summary>
        /// Retains multiple check IDs.
        /// </summary>
        /// <param name="ids">The IDs of the checks to retain.</param>
        static public void RetainLoyaltyChecks(System.Collections.Generic.IList<int> ids)
        {
            // A null list is ignored. Each id is retained on its own, so an id that appears twice
            // is counted twice.
            if (null == ids) return;
            foreach (int id in ids) RetainLoyaltyCheck(id);
        }

        /// <summary>
        /// Decrements the count of pending loyalty operations on a check.
        /// </summary>
        /// <param name="checkId">The ID of the check.</param>
        static public void ReleaseLoyaltyCheck(int checkId)
        {
            // Releasing an id that has no entry changes nothing.
            try
            {
                GetLogWriter().Write(LogSeverityLevel.DeepDebug, "ReleaseLoyaltyCheckOperation -REMOVE, CheckId - {0}", checkId);

                // Remove it from the pending operations dictionary.
                bool last = false;
                lock (lock_object)
                {
                    int pendingCount = 0;
                    if ((mPendingCounts.TryGetValue(checkId, out pendingCount)))
                    {
                        // Continuing the example, the first Release leaves 1 and the second
                        // removes the entry, after which IsLoyaltyCheckPending(7) returns false.
                        if ((pendingCount - 1) <= 0)
                        {
                            mPendingCounts.Remove(checkId);
                            last = true;
                            GetLogWriter().Write(LogSeverityLevel.Debug, "ReleaseLoyaltyCheckOperation() CheckId- {0} ***COUNT = 0", checkId);
                        }
                        else
                        {
                            mPendingCounts[checkId] = --pendingCount;
                            GetLogWriter().Write(LogSeverityLevel.Debug, "ReleaseLoyaltyCheckOperation() CheckId- {0} ***COUNT = {1}", checkId, pendingCount);
                        }
                    }
                }

                if (last)
                {
                    GetLogWriter().Write(LogSeverityLevel.DeepDebug, "Loyalty on Check {0}: Ready", checkId);
                }
            }
            catch (Exception er)
            {
                GetLogWriter().WriteException("ReleaseLoyaltyCheckOperation", er);
            }
        }

        /// <summary>
        /// Releases multiple check IDs.
        /// </summary>
        /// <param name="ids">The IDs of the checks to release.</param>
        static public void ReleaseLoyaltyChecks(System.Collections.Generic.IList<int> ids)
        {
            if (null == ids) return;
            foreach (int id in ids) ReleaseLoyaltyCheck(id);
        }

        /// <summary>
        /// Returns false for an id with no entry, and also when the lookup throws.
        /// </summary>
        static public bool IsLoyaltyCheckPending(int checkId)
        {
            try
            {
                int pendingCount = 0;
                lock (lock_object)
                {
                    if (mPendingCounts.TryGetValue(checkId, out pendingCount))
                    {
                        return (pendingCount > 0);
                    }
                }
            }
            catch (Exception er)
            {
                GetLogWriter().WriteException("IsLoyaltyCheckOperationPending", er);
            }
            return false;
        }

        /// <summary>
        /// Meant for a using block: the check is retained on construction and released once for
        /// each Dispose call.
        /// </summary>
        public class LoyaltyCheckScope : IDisposable
        {
            int mCheckId;

            public LoyaltyCheckScope(int checkId)
            {
                mCheckId = checkId;

                LoyaltyCheckTracker.RetainLoyaltyCheck(checkId);
            }

            public void Dispose()
            {
                LoyaltyCheckTracker.ReleaseLoyaltyCheck(mCheckId);
            }
        }
    }
}
