/*
 * Holds fixed remoting endpoint settings and a service whose SendCall raises one static
 * TalroNexEvent, so every subscriber in the process hears calls made on any instance. It also
 * declares argument classes: three empty ones and one that carries print XML.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
    public class TalroNexService : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        public static event TalroNexDelegate TalroNexEvent;

        /// <summary>
        /// Any exception from a subscriber is caught and discarded, so SendCall does not throw from
        /// the event. Subscribers after the one that threw do not run.
        /// </summary>
        public void SendCall(string custom, int termId, int empNumber, int tableId, string server)
        {
            try
            {
                if (TalroNexEvent != null)
                {
                    TalroNexEvent(custom, termId, empNumber, tableId, server);
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Fixed port and object URI for the remoting endpoint.
    /// </summary>
    public static class Connection
    {
        public static string URI
        {
            get
            {
                return "BelriLio.rem";
            }
        }
        public static int Port
        {
            get
            {
                return 8899;
            }
        }
    }
    public class DeleteCompletedArgs
    {
        public DeleteCompletedArgs()
        {

        }
    }
    public class AssignArgs
    {
        public AssignArgs()
        {

        }
    }
    public class AssignCompletedArgs
    {
        public AssignCompletedArgs()
        {

        }
    }
    [Serializable()] public class PrintXMLArgs : EventArgs
    {
        /// <summary>
        /// OutXML is not set here and stays null until a caller assigns it.
        /// </summary>
        public PrintXMLArgs(int termId, TelteBex.FOHDocumentTypes docType, string inXML)
        {
            TerminalId = termId;
            InXML = inXML;
            FOHDocumentType = docType;
        }
        public string InXML { get; set; }
        public string OutXML { get; set; }
        public TelteBex.FOHDocumentTypes FOHDocumentType { get; set; }
        public int TerminalId { get; set; }
        public override string ToString()
        {
            // The XML strings are left out of this text.
            return string.Format("PrintXMLArgs - TerminalId: {0}, FOHDocumentType: {1}", TerminalId, FOHDocumentType);
        }
    }

}
