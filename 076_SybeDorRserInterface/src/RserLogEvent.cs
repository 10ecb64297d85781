/*
 * A serializable log event record whose constructor sets every string property to empty, every
 * number to zero and severity to Low, so no property starts out null. Child events sit in
 * RelatedEvents and can be stamped with a parent id through SetRelatedEventID. Equality and
 * hashing look only at timestamp, log data, related-event count and severity.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SybeDorRserInterface
{
    [Serializable]
    public class RserLogEvent : IEquatable<RserLogEvent>
    {
        public RserLogEvent()
        {
            EventTimeStamp = default(DateTime);
            LogData = string.Empty;
            LogVersion = string.Empty;
            SystemVersion = string.Empty;
            Severity = EventSeverity.Low;
            Category = string.Empty;
            RawLogSection = string.Empty;
            ProductName = string.Empty;
            UnitNumber = 0;
            HaspKeyNumber = 0;
            ID = 0;
            EventID = 0;
            Notes = string.Empty;
            FileName = string.Empty;
            RelatedEvents = new List<RserLogEvent>();
        }

        public DateTime EventTimeStamp { get; set; }

        public string LogData { get; set; }

        public string LogVersion { get; set; }

        public string SystemVersion { get; set; }

        public EventSeverity Severity { get; set; }

        public string Category { get; set; }

        public string RawLogSection { get; set; }

        public string ProductName { get; set; }

        public int UnitNumber { get; set; }

        public int HaspKeyNumber { get; set; }

        public string Notes { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// XmlIgnore keeps ID and EventID out of XML, so a deserialized event keeps the
        /// constructor's zero for both until they are set.
        /// </summary>
        [XmlIgnore]
        public int ID { get; set; }

        [XmlIgnore]
        public int EventID { get; set; }

        public List<RserLogEvent> RelatedEvents { get; set; }

        /// <summary>
        /// Only direct children get the id; events nested deeper inside a child's RelatedEvents
        /// keep their own EventID.
        /// </summary>
        public void SetRelatedEventID(int mainId)
        {
            foreach (RserLogEvent rle in RelatedEvents)
            {
                rle.EventID = mainId;
            }
        }

        public static bool operator ==(RserLogEvent left, RserLogEvent right)
        {
            if (ReferenceEquals(left, null) && ReferenceEquals(right, null))
            {
                return true;
            }

            if (ReferenceEquals(left, null))
            {
                return false;
            }

            if (ReferenceEquals(right, null))
            {
                return false;
            }

            // Related events are compared by count alone, so two events whose children differ but
            // number the same are equal; Category, Notes, ID and the other fields are not
            // compared.
            return left.EventTimeStamp == right.EventTimeStamp &&
                   left.LogData == right.LogData &&
                   left.RelatedEvents.Count == right.RelatedEvents.Count &&
                   left.Severity == right.Severity;
        }

        public static bool operator !=(RserLogEvent left, RserLogEvent right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }
            // The exact type match makes an instance of a derived type never equal to a plain
            // RserLogEvent.
            return obj.GetType() == typeof(RserLogEvent) && this == (RserLogEvent)obj;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Hashes the same four fields that == compares, so equal events hash alike;
                // unchecked lets the multiply-and-XOR steps wrap on overflow instead of throwing.
                int hash = EventTimeStamp.GetHashCode();
                hash = (hash * 397) ^ (LogData == null ? 0 : LogData.GetHashCode());
                hash = (hash * 397) ^ (RelatedEvents == null ? 0 : RelatedEvents.Count);
                hash = (hash * 397) ^ Severity.GetHashCode();
                return hash;
            }
        }

        public bool Equals(RserLogEvent other)
        {
            return this == other;
        }
    }
}
