/*
 * Serializable record of one system event: terminal id, event type, target id and the local time
 * it was created, with helpers that give its age in milliseconds.
 */
using System;


namespace SybeDorAlohaActivityReceiver
{
    [Serializable()]
    public class SystemEvent
    {
        public SystemEvent() : this(0, TelteBex.SystemEventTypes.None)
        {
        }

        public SystemEvent(int termId, TelteBex.SystemEventTypes eventType) : this(termId, eventType, 0)
        {
        }


        public SystemEvent(int termId, TelteBex.SystemEventTypes eventType, int eventTargetId)
        {
            this.TermId = termId;
            this.EventType = eventType;
            this.EventTargetId = eventTargetId;

            FiredTime = DateTime.Now;
        }

        public TelteBex.SystemEventTypes EventType { get; set; }
        public int EventTargetId { get; set; }
        public int TermId { get; set; }

        public DateTime FiredTime { get; set; }

        public int AgeInMilliseconds()
        {
            return AgeInMilliseconds(DateTime.Now);
        }

        public int AgeInMilliseconds(DateTime fromTime)
        {
            // Convert.ToInt32 rounds the double. A fromTime 1.5 seconds after FiredTime gives
            // 1500, an earlier fromTime gives a negative age, and gaps over about 24.8 days throw
            // OverflowException.
            return Convert.ToInt32(fromTime.Subtract(FiredTime).TotalMilliseconds);
        }

    }
}
