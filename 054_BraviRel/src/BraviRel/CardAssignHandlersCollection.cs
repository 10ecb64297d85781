/*
 * Keeps at most one pending card-assignment handler per check ID and fires it once. Add stores a
 * handler, replacing any earlier one for the same check. NotifyAndRemoveHandlersForCheck calls the
 * check's handler and then drops it, and RemoveHandlersForCheck drops it without calling.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;



namespace BraviRel
{
    public class CardAssignHandlersCollection
    {
        private Dictionary<int, ICardAssignHandler> handlers;
        private TelteBex.ILogWriter Debout
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return logWriter;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                logWriter = value;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CardAssignHandlersCollection(TelteBex.ILogWriter debout)
        {
            handlers = new Dictionary<int, ICardAssignHandler>();
            if (debout == null)
            {
                throw new ArgumentNullException("debout");
            }
            Debout = debout;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(ICardAssignHandler observer)
        {
            // A null handler is ignored without logging.
            if (observer != null)
            {
                if (handlers.ContainsKey(observer.CheckId))
                {
                    Debout.Write("CardAssignObserver for check ID {0} already exists and will be replaced.", observer.CheckId);
                }

                // The indexer overwrites an existing entry instead of throwing as Dictionary.Add
                // would, so the latest handler for a check wins.
                handlers[observer.CheckId] = observer;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NotifyAndRemoveHandlersForCheck(int checkId, int termId, DaltaDex.eFreqTransactionData data, CashierActivity cashierActivity, AlohaFOHLib.LoyaltyMemberInfo[] loyaltyMemberInfo)
        {
            // When no handler is registered for checkId, nothing happens.
            if (handlers.ContainsKey(checkId))
            {
                try
                {
                    handlers[checkId].AssignCompleted(termId, data, cashierActivity, loyaltyMemberInfo);
                    // Removal comes after the call, so if AssignCompleted throws, the handler
                    // stays registered and a later notification for the same check calls it again.
                    handlers.Remove(checkId);
                }
                catch (Exception ex)
                {
                    Debout.WriteException("CardAssignHandlersCollection.NotifyAndRemoveObserversForCheck", ex, "NotifyAndRemoveHandlersForCheck", 96);
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveHandlersForCheck(int checkId)
        {
            // An absent check ID is harmless here; Dictionary.Remove just returns false.
            handlers.Remove(checkId);
        }
        /// <summary>
        /// Backing field for Debout, set once by the constructor, which rejects null.
        /// </summary>
        private TelteBex.ILogWriter logWriter;
    }
}
