/*
 * Persists arbitrary values as LogEntry records in a binary file and reads back those of a
 * requested type. The file begins with a LogHeader holding the signature, header length and
 * version constants. Add writes that header only when the factory reports an empty log. Readers
 * compare the first record against Header to decide whether a file is valid. FindAll reads entries
 * one by one until the stream ends.
 */
namespace Aloha.Automation.Integration.Serialization
{
    using System.Collections.Generic;

    using log4net;

    using Remoting;

    using TypeSpecific;

    public class ActivityLog : PropertyChangedNotifier, IActivityLog
    {
        private static readonly ILog log = LoggerRetriever.GetLogger(typeof(ActivityLog));
        private const uint Signature = 0x12212002;
        /// <summary>
        /// Also used as the minimum file length; a shorter file is rejected before any attempt to
        /// read its header.
        /// </summary>
        private const int HeaderLength = 12;
        private const int Version = 1;
        public static readonly LogHeader Header = new LogHeader(ActivityLog.Signature, HeaderLength, Version);
        private readonly IBinarySerializerFactory m_BinarySerializerFactory;
        private readonly ISerializer m_Serializer;

        public ActivityLog(IBinarySerializerFactory binarySerializerFactory, ISerializer serializer)
        {
            m_BinarySerializerFactory = binarySerializerFactory;
            m_Serializer = serializer;
        }

        #region IActivityLog Members

        public string SourcePath
        {
            get { return m_BinarySerializerFactory.SourcePath; }
            set
            {
                m_BinarySerializerFactory.SourcePath = value;
                // Both names are raised because IsSourcePathDefined is derived from SourcePath.
                OnPropertyChanged("SourcePath", "IsSourcePathDefined");
            }
        }

        public bool IsSourcePathDefined
        {
            get { return SourcePath != null; }
        }

        public void Add(object value)
        {
            bool isAppendingToEmptyLog;
            // The factory reports through the out flag whether the file had no content. The writer
            // is disposed after every single entry.
            using (IBinaryWriter binaryWriter = m_BinarySerializerFactory.CreateAppendingWriter(out isAppendingToEmptyLog))
            {
                if (isAppendingToEmptyLog)
                {
                    log.DebugFormat("Is at start of log, so writing header {0} to the log.", Header);
                    m_Serializer.WriteTo(binaryWriter, Header);
                }

                LogEntry entry = new LogEntry(value);
                log.DebugFormat("Writing entry {0} to the log", entry);
                m_Serializer.WriteTo(binaryWriter, entry);
            }
        }

        #endregion

        public bool IsSourceFileValidForReading()
        {
            int totalLength;
            using (IBinaryReader reader = m_BinarySerializerFactory.CreateReader(out totalLength))
            {
                // Checking the length first avoids reading past the end of a truncated file.
                if (totalLength < HeaderLength)
                {
                    log.DebugFormat("Total length of {0} is {1}, which is less than {2}, so this is not a valid log file.", SourcePath, totalLength, HeaderLength);

                    return false;
                }
                LogHeader actualHeader = m_Serializer.ReadFrom<LogHeader>(reader);

                // The file is valid only if every header field equals the expected constants.
                return Header.Equals(actualHeader);
            }
        }

        /// <summary>
        /// As an iterator, this reads nothing until enumeration starts, and the reader stays open
        /// until enumeration ends or is disposed. The header is read and skipped without being
        /// checked, so IsSourceFileValidForReading should be used first.
        /// </summary>
        public IEnumerable<T> FindAll<T>()
        {
            int totalLength;
            using (IBinaryReader reader = m_BinarySerializerFactory.CreateReader(out totalLength))
            {
                LogHeader actualHeader = m_Serializer.ReadFrom<LogHeader>(reader);
                log.DebugFormat("Read: {0}", actualHeader);

                // A PeekChar result of -1 marks the end of the stream. Entries whose Value is null
                // or of another type are skipped by the is test.
                while (reader.PeekChar() != -1)
                {
                    LogEntry actualEntry = m_Serializer.ReadFrom<LogEntry>(reader);
                    log.DebugFormat("Read: {0}", actualEntry);
                    if (actualEntry.Value is T)
                    {
                        yield return (T)actualEntry.Value;
                    }
                }
            }
        }
    }
}
