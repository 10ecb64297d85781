/*
 * Reads configured user messages from the POS depot. Each Load method asks GetFenviviaEnum for one
 * enumeration, walks its records, and copies named fields into a new message object per record. A
 * list comes back even when there are no records (then empty), but if any read throws, the error
 * is logged and null is returned, so callers must handle null as well as empty. The only state
 * kept is the log writer; the depot is fetched through AlohaConnectFactory on every call.
 */
using System;
using System.Collections.Generic;
using AlohaFOHLib;
using TelteBex;
using AtgConnect.Helpers;
using AtgConnect.UserMessages;

namespace AtgConnect
{
    class UserMessageManager
    {

        /// <summary>
        /// Used only to log exceptions caught by the Load methods.
        /// </summary>
        private ILogWriter _debout;

        public UserMessageManager(ILogWriter debout)
        {
            _debout = debout;
        }

        /// <summary>
        /// Casts the enum value to its int and asks the depot for that enumeration; nothing is
        /// cached, so each call fetches it again.
        /// </summary>
        public FenviviaEnum GetFenviviaEnum(COMEnums enumVal)
        {
            return AlohaConnectFactory.GetFenviviaDepot().GetEnum((int)enumVal);
        }
        
        public List<MainScreenMessage> LoadMainScreenUserMessage()
        {
            try
            {
                List<MainScreenMessage> messages = new List<MainScreenMessage>();
                FenviviaEnum fenviviaEnum = GetFenviviaEnum(COMEnums.ATG_MAIN_SCREEN_MESSAGE_ENUM);
                // One message per record; a single failing read ends the whole load and the
                // messages gathered so far are dropped.
                foreach (FenviviaObject fenviviaObject in fenviviaEnum)
                {
                    MainScreenMessage message = new MainScreenMessage();
                    message.Id = fenviviaObject.GetLongVal("ID");
                    // Slot i holds field MESSAGEnn with nn = i + 1, so slot 0 is MESSAGE01 and
                    // slot 9 is MESSAGE10.
                    message.MessageLines = new string[10];
                    message.MessageLines[0] = fenviviaObject.GetStringVal("MESSAGE01");
                    message.MessageLines[1] = fenviviaObject.GetStringVal("MESSAGE02");
                    message.MessageLines[2] = fenviviaObject.GetStringVal("MESSAGE03");
                    message.MessageLines[3] = fenviviaObject.GetStringVal("MESSAGE04");
                    message.MessageLines[4] = fenviviaObject.GetStringVal("MESSAGE05");
                    message.MessageLines[5] = fenviviaObject.GetStringVal("MESSAGE06");
                    message.MessageLines[6] = fenviviaObject.GetStringVal("MESSAGE07");
                    message.MessageLines[7] = fenviviaObject.GetStringVal("MESSAGE08");
                    message.MessageLines[8] = fenviviaObject.GetStringVal("MESSAGE09");
                    message.MessageLines[9] = fenviviaObject.GetStringVal("MESSAGE10");
                    // The POLE value is compared with 1, so only 1 sets DisplayOnPole; any other
                    // value leaves it false.
                    message.DisplayOnPole = (fenviviaObject.GetBoolVal("POLE") == 1);
                    messages.Add(message);
                }
                return messages;
            }
            catch (Exception ex)
            {
                _debout.Write(LogSeverityLevel.ALOHA_ERROR, "LoadMainScreenUserMessage exception - {0}", ex.Message);
            }
            // Reached only after an exception, which keeps failure (null) apart from no records
            // (empty list).
            return null;
        }

        public List<ClockInMessage> LoadClockInMessage()
        {
            try
            {
                List<ClockInMessage> messages = new List<ClockInMessage>();
                FenviviaEnum fenviviaEnum = GetFenviviaEnum(COMEnums.ATG_CLOCKIN_MESSAGE_ENUM);
                foreach (FenviviaObject fenviviaObject in fenviviaEnum)
                {
                    ClockInMessage message = new ClockInMessage();
                    message.Id = fenviviaObject.GetLongVal("ID");
                    // Five slots filled from LINE1 to LINE5, so slot i holds LINE(i + 1).
                    message.TextLines = new string[5];
                    message.TextLines[0] = fenviviaObject.GetStringVal("LINE1");
                    message.TextLines[1] = fenviviaObject.GetStringVal("LINE2");
                    message.TextLines[2] = fenviviaObject.GetStringVal("LINE3");
                    message.TextLines[3] = fenviviaObject.GetStringVal("LINE4");
                    message.TextLines[4] = fenviviaObject.GetStringVal("LINE5");
                    // Employee and job code ids are read from the same record as the text lines.
                    message.EmployeeId = fenviviaObject.GetLongVal("EMPLOYEE");
                    message.JobCodeId = fenviviaObject.GetLongVal("JOBCODE");
                    messages.Add(message);
                }
                return messages;
            }
            catch (Exception ex)
            {
                _debout.Write(LogSeverityLevel.ALOHA_ERROR, "LoadClockInMessage exception - {0}", ex.Message);
            }
            return null;
        }

        public List<GuestCheckMessage> LoadGuestCheckMessage()
        {
            try
            {
                List<GuestCheckMessage> messages = new List<GuestCheckMessage>();
                FenviviaEnum fenviviaEnum = GetFenviviaEnum(COMEnums.ATG_GUESTCHECK_MESSAGE_ENUM);
                foreach (FenviviaObject fenviviaObject in fenviviaEnum)
                {
                    GuestCheckMessage message = new GuestCheckMessage();
                    message.Id = fenviviaObject.GetLongVal("ID");
                    // Both TitleLines entries stay null; MessageLines gets six slots, but only
                    // slots 0 to 4 are filled from MESSAGE1 to MESSAGE5, so slot 5 stays null.
                    message.TitleLines = new string[2];
                    message.MessageLines = new string[6];
                    message.MessageLines[0] = fenviviaObject.GetStringVal("MESSAGE1");
                    message.MessageLines[1] = fenviviaObject.GetStringVal("MESSAGE2");
                    message.MessageLines[2] = fenviviaObject.GetStringVal("MESSAGE3");
                    message.MessageLines[3] = fenviviaObject.GetStringVal("MESSAGE4");
                    message.MessageLines[4] = fenviviaObject.GetStringVal("MESSAGE5");
                    message.Name = fenviviaObject.GetStringVal("NAME");
                    messages.Add(message);
                }
                return messages;
            }
            catch (Exception ex)
            {
                _debout.Write(LogSeverityLevel.ALOHA_ERROR, "LoadGuestCheckMessage exception - {0}", ex.Message);
            }
            return null;
        }

        public List<BreakReminderMessage> LoadBreakReminderMessage()
        {
            try
            {
                List<BreakReminderMessage> messages = new List<BreakReminderMessage>();
                FenviviaEnum fenviviaEnum = GetFenviviaEnum(COMEnums.ATG_BREAK_REMINDER_MESSAGE_ENUM);
                foreach (FenviviaObject fenviviaObject in fenviviaEnum)
                {
                    BreakReminderMessage message = new BreakReminderMessage();
                    // Break reminder records read their id from MSGID, not ID as the loaders above
                    // do, and take their description from NAME.
                    message.Id = fenviviaObject.GetLongVal("MSGID");
                    message.Description = fenviviaObject.GetStringVal("NAME");
                    message.TextLines = new string[5];
                    message.TextLines[0] = fenviviaObject.GetStringVal("LINE1");
                    message.TextLines[1] = fenviviaObject.GetStringVal("LINE2");
                    message.TextLines[2] = fenviviaObject.GetStringVal("LINE3");
                    message.TextLines[3] = fenviviaObject.GetStringVal("LINE4");
                    message.TextLines[4] = fenviviaObject.GetStringVal("LINE5");
                    messages.Add(message);
                }
                return messages;
            }
            catch (Exception ex)
            {
                _debout.Write(LogSeverityLevel.ALOHA_ERROR, "LoadBreakReminderMessage exception - {0}", ex.Message);
            }
            return null;
        }

        public List<WaiveBreakMessage> LoadWaiveBreakMessage()
        {
            try
            {
                List<WaiveBreakMessage> messages = new List<WaiveBreakMessage>();
                FenviviaEnum fenviviaEnum = GetFenviviaEnum(COMEnums.ATG_WAIVE_BREAK_MESSAGE_ENUM);
                foreach (FenviviaObject fenviviaObject in fenviviaEnum)
                {
                    // Uses the same field layout as the break reminder loader but reads a
                    // different enumeration.
                    WaiveBreakMessage message = new WaiveBreakMessage();
                    message.Id = fenviviaObject.GetLongVal("MSGID");
                    message.Description = fenviviaObject.GetStringVal("NAME");
                    message.TextLines = new string[5];
                    message.TextLines[0] = fenviviaObject.GetStringVal("LINE1");
                    message.TextLines[1] = fenviviaObject.GetStringVal("LINE2");
                    message.TextLines[2] = fenviviaObject.GetStringVal("LINE3");
                    message.TextLines[3] = fenviviaObject.GetStringVal("LINE4");
                    message.TextLines[4] = fenviviaObject.GetStringVal("LINE5");
                    messages.Add(message);
                }
                return messages;
            }
            catch (Exception ex)
            {
                _debout.Write(LogSeverityLevel.ALOHA_ERROR, "LoadWaiveBreakMessage exception - {0}", ex.Message);
            }
            return null;
        }
        
    }
}
