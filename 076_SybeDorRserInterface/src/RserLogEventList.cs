/*
 * Holds log events in a list that can skip duplicates on request and can save or load the whole
 * list as XML. AddUnique and AddUniqueRange decide what counts as a duplicate through Contains, so
 * RserLogEvent's equality rules apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;

namespace SybeDorRserInterface
{
    [Serializable()]
    public class RserLogEventList : List<RserLogEvent>
    {

        public void AddUnique(RserLogEvent ev)
        {
            if (!this.Contains(ev))
            {
                Add(ev);
            }
        }

        /// <summary>
        /// Each item is checked against the list as it grows, so repeats within the input are also
        /// added only once.
        /// </summary>
        public void AddUniqueRange(IEnumerable<RserLogEvent> collection)
        {
            foreach (RserLogEvent rserLogEvent in collection)
            {
                AddUnique(rserLogEvent);
            }

        }

        /// <summary>
        /// Overwrites any existing file at fileName with the serialized list.
        /// </summary>
        public static void SaveEvents(string fileName, RserLogEventList events)
        {
            XmlSerializer ser = new XmlSerializer(typeof(RserLogEventList));

            using (TextWriter writer = new StreamWriter(fileName))
            {
                ser.Serialize(writer, events);
            }
        }

        /// <summary>
        /// Reads a list written by SaveEvents; a missing file or invalid XML throws instead of
        /// returning null.
        /// </summary>
        public static RserLogEventList ReadEvents(string fileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(RserLogEventList));
            using (TextReader reader = new StreamReader(fileName))
            {
                RserLogEventList events = (RserLogEventList)serializer.Deserialize(reader);
                return events;
            }
        }
    }

}
