/*
 * Base class for adapters that forward recorded activities to an external recorder client. Record
 * turns each activity into an EventDto through EventRecorder and hands the batch to ProcessEvents.
 * ProcessEvents calls the subclass's ProcessOnClient only when the recorder is available and
 * recording is on. IsRecording is first set in the constructor and is turned off when the client
 * rejects a batch. After that, later batches are skipped but still reported as successful.
 */
using System;
using System.Net.Sockets;
using Aloha.Automation.Integration.AutomationClientProcess;
using Aloha.Automation.Integration.Dtos;
using log4net;

namespace Aloha.Automation.Integration
{
    public abstract class RecorderAdapter : IRecorderAdapter
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof (RecorderAdapter));
        private readonly IEnvironment m_Environment;
        private readonly string m_Name;
        public bool IsRecording { get; protected set; }
        public Module Product { get; set; }

        /// <summary>
        /// Recording starts on only when the client exists and a connection is possible. A missing
        /// client leaves it off and logs the given warning.
        /// </summary>
        protected RecorderAdapter(IEnvironment environment, string name, bool clientExists, bool canConnect, string warningMessage)
        {
            m_Environment = environment;
            m_Name = name;

            if (clientExists)
            {
                IsRecording = canConnect;
                Log.InfoFormat("{0} recording is set to {1}", m_Name, IsRecording);
            }
            else
            {
                Log.Warn(warningMessage);
            }
        }

        public void Record(ActivityDto[] activityOccurred)
        {
            // One event per activity, in the same order.
            var events = new EventDto[activityOccurred.Length];
            for (var i = 0; i < activityOccurred.Length; i++)
            {
                EventDto eventDto = EventRecorder.CreateEventForActivity(activityOccurred[i], m_Environment);
                Log.DebugFormat("Adding event {0} to the queue to be sent to {1}", eventDto, m_Name);
                events[i] = eventDto;
            }
            ProcessEvents(events);
        }

        public bool ProcessEvents(params EventDto[] eventsOccurred)
        {
            Log.InfoFormat("Sending events to {0}.", m_Name);
            
            // An empty batch succeeds without touching the recorder.
            if (eventsOccurred.Length == 0)
            {
                Log.Info("There are no events so returning true");
                return true;
            }
            
            bool successfullyIncoporated = ProcessOnRecorder(eventsOccurred);
            // The success flag fills {2} and the name fills {3}. NotIfFalse inserts "NOT " when
            // the send failed.
            Log.InfoFormat("Sending ({0}) {1}to {3} (success: {2})", eventsOccurred.ToDelimitedList(", "), NotIfFalse(successfullyIncoporated), successfullyIncoporated, m_Name);
            return successfullyIncoporated;
        }

        private bool ProcessOnRecorder(params EventDto[] eventsOccurred)
        {
            try
            {
                // The result is true when the recorder is unavailable, when recording is off, or
                // when the client answered. It is false after a socket failure or any other
                // exception. A rejected batch also returns true, but it turns recording off.
                if (IsRecorderAvaliable)
                {
                    if (IsRecording)
                    {
                        Log.InfoFormat("Sending {0} to the {1} to record", eventsOccurred.ToDelimitedList(", "), m_Name);
                        try
                        {
                            // The client's answer becomes the recording flag, so one false
                            // response stops every later send.
                            IsRecording = ProcessOnClient(eventsOccurred);
                            if (!IsRecording)
                            {
                                Log.WarnFormat("Attempt to record {0} to the {2} client failed with response {1}, so recording is turned off", eventsOccurred, IsRecording, m_Name);
                            }
                        }
                        catch (SocketException ex)
                        {
                            // The subclass sees the socket error through ProcessException before
                            // logging, and the batch reports failure.
                            ProcessException(ex);
                            Log.Debug(string.Format("Lost connection with {0}. SocketException was thrown", m_Name), ex);
                            Log.ErrorFormat("Lost connection with the {0}, so recording will cease until the terminal is restarted", m_Name);
                            return false;
                        }
                    }
                    else
                    {
                        Log.InfoFormat("{0} is not recording, so we won't process that the event occurred", m_Name);
                    }
                }
                else
                {
                    Log.InfoFormat("{0} connection was not made when the terminal recorder first started, so nothing is recorded", m_Name);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any other exception, including one thrown by IsRecorderAvaliable, is passed to
                // ProcessException and turned into false.
                ProcessException(ex);
                Log.Error(ex);
                Log.Info(string.Format("Exception was thrown while processing the {0}", m_Name), ex);
                return false;
            }
        }

        protected abstract bool ProcessOnClient(params EventDto[] eventsOccurred);
        protected abstract void ProcessException(Exception e);

        private static string NotIfFalse(bool result)
        {
            return result ? string.Empty : "NOT ";
        }

        public abstract bool IsRecorderAvaliable { get; }
    }
}
