using System;

namespace DaltaDex
{
    [Serializable]
    public class OpenUrlEventInfo
    {
        /// <summary>
        /// Type of event
        /// </summary>
        public OpenUrlEventType EventType { get; set; }

        public string Url { get; set; }
    } // public class OpenUrlEventInfo
} // namespace DaltaDex
