/*
 * Holds a Store Recorder status report: configuration flags, the recording file, an event counter,
 * a version, a start time and the terminals that reported starting. Each member is tagged with a
 * SerializedWithKey number for the keyed serializer. The parameterless constructor serves
 * deserialization and leaves StartedTerminals null. The version constructor sets the start time
 * from TimeProvider and begins with an empty terminal array. ToString renders everything as a
 * multi-line report.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Aloha.Automation.Integration.Framework;
using Aloha.Automation.Integration.Serialization;
using Aloha.Automation.Integration.Serialization.TypeSpecific;

namespace Aloha.Automation.Integration.StoreRecording
{
    [Serializable]
    [SerializedWithKey(Dtos.TypeCodes.StoreRecorderStatus)]
    public class StoreRecorderStatus
    {
        /// <summary>
        /// Leaves every property at its default, including a null StartedTerminals.
        /// </summary>
        [DeserializationConstructor]
        public StoreRecorderStatus()
        {
        }

        public StoreRecorderStatus(AVersion version)
        {
            Version = version.ToString();
            StartedTime = TimeProvider.Now;
            // An empty array rather than null, so ToString and LogStartedTerminal can enumerate it
            // at once.
            StartedTerminals = new StartedTerminal[] {};
        }

        /// <summary>
        /// These numbers identify each member in the stream; changing or reusing one stops older
        /// data from being read back into the same members.
        /// </summary>
        [SerializedWithKey(0)]
        public string LoggingFile { get; set; }

        /// <summary>
        /// Private setter: within this class only LogRecordedEvent changes it, adding one per call.
        /// </summary>
        [SerializedWithKey(1)]
        public long EventCount { get; private set; }

        [SerializedWithKey(2)]
        public bool IsComEnabled { get; set; }

        [SerializedWithKey(3)]
        public bool IsRecording { get; set; }

        [SerializedWithKey(4)]
        public StartedTerminal[] StartedTerminals { get; set; }

        [SerializedWithKey(5)]
        public int NumberOfDaysToKeep { get; set; }

        [SerializedWithKey(6)]
        public string Version { get; set; }

        [SerializedWithKey(7)]
        public DateTime StartedTime { get; set; }

        public override string ToString()
        {
            // Example: with IsRecording false and LoggingFile null, the report shows "Recording
            // (RADCAPRECORD) is Off" and the line "Not writing to a Recording file".
            return string.Format("Store Recorder version {0}" +
                                 "\r\nStarted {1}" +
                                 "\r\n{2}" +
                                 "\r\nRecorded {3} events in this session" +
                                 "\r\n\r\nTerminal Status:\r\n" + OutputAllTerminalStatuses() +
                                 "\r\n\r\nConfiguration:" +
                                 "\r\nRecording (RADCAPRECORD) is {4}" +
                                 "\r\nCOM (ACTIVATEFOHCOM) is {5}" +
                                 "\r\nNumber of days to keep cap files (FOHDEBOUTDAYS) is {6}",
                                 Version, StartedTime, LoggingFile != null ? String.Format("Writing to {0}", LoggingFile) : "Not writing to a Recording file", EventCount, IsRecording ? "On" : "Off", IsComEnabled ? "Enabled" : "Disabled", NumberOfDaysToKeep);
        }

        public string StartTime
        {
            // Formats with the current UI culture, so the same time prints differently on machines
            // with different culture settings.
            get { return StartedTime.ToString(CultureInfo.CurrentUICulture); }
        }

        private string OutputAllTerminalStatuses()
        {
            var sb = new StringBuilder();
            // Requires StartedTerminals to be set; an empty array produces the single "No
            // terminals" line.
            if (StartedTerminals.Length == 0)
                sb.Append("No terminals have reported to have started");
            foreach (var term in StartedTerminals)
            {
                // Example: terminal 3, registered, gives "3 was started on <date> and AlohaCap.tlb
                // is registered." followed by CRLF; an unregistered terminal inserts " NOT" before
                // "registered".
                sb.Append(term.TerminalNumber).Append(" was started on ").Append(term.DateOfBusiness).Append(" and AlohaCap.tlb is").Append(term.IsAlohaCapRegistered?"":" NOT").Append(" registered.").Append("\r\n");
            }
            return sb.ToString();
        }

        public void LogRecordedEvent()
        {
            EventCount += 1;
        }

        /// <summary>
        /// An entry whose terminal number already exists is updated in place, so adding only
        /// through this method keeps one entry per terminal number. A new terminal is appended by
        /// copying into a list and storing a fresh array, which replaces the array reference
        /// instead of growing the old one.
        /// </summary>
        public void LogStartedTerminal(int terminalNumber, DateTime now, bool isAlohaCapRegistered)
        {
            foreach (var starter in StartedTerminals)
            {
                if (starter.TerminalNumber == terminalNumber)
                {
                    starter.DateOfBusiness = now;
                    starter.IsAlohaCapRegistered = isAlohaCapRegistered;
                    return;
                }
            }
            var terminals = new List<StartedTerminal>(StartedTerminals);
            terminals.Add(new StartedTerminal(terminalNumber, now, isAlohaCapRegistered));
            StartedTerminals = terminals.ToArray();
        }
    }

    /// <summary>
    /// One terminal's start record. Its properties are public setters, because LogStartedTerminal
    /// updates existing records in place.
    /// </summary>
    [Serializable]
    [SerializedWithKey(Dtos.TypeCodes.StartedTerminal)]
    public class StartedTerminal
    {
        [DeserializationConstructor]
        public StartedTerminal()
        {
        }

        public StartedTerminal(int terminalNumber, DateTime dateOfBusiness, bool isAlohaCapRegistered)
        {
            TerminalNumber = terminalNumber;
            DateOfBusiness = dateOfBusiness;
            IsAlohaCapRegistered = isAlohaCapRegistered;
        }

        [SerializedWithKey(0)]
        public int TerminalNumber { get; set; }

        [SerializedWithKey(1)]
        public DateTime DateOfBusiness { get; set; }

        [SerializedWithKey(2)]
        public bool IsAlohaCapRegistered { get; set; }
    }
}
