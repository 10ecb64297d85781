/*
 * Struct of public fields carrying one logging event's data, mostly strings plus Level,
 * LocationInfo and PropertiesDictionary. As a value type, assigning it copies every field.
 */
using System;

namespace log4net.Core {
    public struct LoggingEventData {
        public string LoggerName;
        public Level Level;
        public string Message;
        public string ThreadName;
        public DateTime TimeStamp;
        public Core.LocationInfo LocationInfo;
        public string UserName;
        public string Identity;
        public string ExceptionString;
        public string Domain;
        public Util.PropertiesDictionary Properties;
    }
}
