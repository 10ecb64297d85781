/*
 * Contract for scanning one log file and reporting the events it finds to an event log.
 */
using SybeDorRserInterface;


namespace SybeDorRserInterface
{
    public interface ILogFileReader
    {
        void GetEventsFromFile(string fileName, RserScanFileType fileType, SybeDorRserEventLog eventLog);
    }
}
