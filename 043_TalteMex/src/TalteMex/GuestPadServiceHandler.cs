/*
 * Connects a guest pad service to the guest module interface by subscribing to the service's
 * update and failure events. On each update it compares the reported waitlist and tables with its
 * own map of seated guests, then raises open, move or remove table events. That map from guest id
 * to table id is the only state kept between updates. Guests to drop are gathered in a separate
 * list and removed only after the scan. OpenChannel starts the service, and text messages are
 * passed to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelteBex;
using SybeDorGuestIntegratedInterface;
using AtgConnect;
using SybeDorAlohaActivityReceiver;

namespace TalteMex
{
    // This class implements the guest module interface for the guest pad service.
    public class GuestPadServiceHandler : MarshalByRefObject, IGuestModuleInterface
    {
        /// <summary>
        /// Builds a concrete GuestPadService from the settings and hands it to the other
        /// constructor, so event subscription happens the same way for both.
        /// </summary>
        public GuestPadServiceHandler(ILogWriter logWriter, AtgSetting settings) : 
                this(logWriter, new GuestPadService(logWriter, settings))
        {

        }

        private ILogWriter Debout;
        IGuestPadService GuestPad;

        /// <summary>
        /// Maps a guest's MainId to the MainId of the table they were last seen at; it is kept
        /// across updates and decides which event each guest gets.
        /// </summary>
        private Dictionary<long, long> SeatedGuests = new Dictionary<long,long>();
        /// <summary>
        /// Keys of guests that left the waitlist, gathered during a scan and removed from
        /// SeatedGuests afterwards; it is cleared at the start of every update.
        /// </summary>
        private List<long> InvalidGuestKey = new List<long>();

        // Constructor
        public GuestPadServiceHandler(ILogWriter logWriter, IGuestPadService guestPad)
        {
            // Setup our local logging object
            this.Debout = logWriter;

            GuestPad = guestPad;
            this.InitializeGuestPad();
        }
        /// <summary>
        /// Called by the constructor; calling it again adds a second subscription, and each update
        /// would then be handled twice.
        /// </summary>
        public void InitializeGuestPad()
        {
            GuestPad.FailureEvent += new FailureDelegate(guestPad_FailureEvent);
            GuestPad.UpdateEvent += new UpdateDelegate(guestPad_UpdateEvent);
        }
        /// <summary>
        /// Receives the service's full current waitlist and table list and turns the difference
        /// from the previous call into table events.
        /// </summary>
        void guestPad_UpdateEvent(object sender, List<GPWaitlist> waitlist, List<GPTable> tables)
        {
            Debout.WriteFunctionStart("guestPad_UpdateEvent");
            Debout.Write(LogSeverityLevel.Detail, " Wait list count {0}, table list count, {1}", waitlist.Count(), tables.Count());
            Debout.Write(LogSeverityLevel.Detail, "  SeatedGuest count = {0}", SeatedGuests.Count());

            int rcount = 0;
            //Clear the list of corrupted event
            this.InvalidGuestKey.Clear();
            
            //Log the currently seated guests
            foreach (long seatedGuest in SeatedGuests.Keys)
            {
                Debout.Write(LogSeverityLevel.Detail, " seatedGuest={0}, tableId={1}",
                    seatedGuest, SeatedGuests[seatedGuest]);

            }

            //Check on new guests (save to list for new table event trigger)
            OpenTableEventArgs optableEvent = null;
            // A guest absent from SeatedGuests is opened at the table whose MainId equals the
            // guest's TableId; if no such table is in the list, nothing is recorded and the guest
            // is tried again on the next update.
            foreach (GPWaitlist guest in waitlist)
            {
                Debout.Write(LogSeverityLevel.Detail, " guest.MainId {0}, guest.TableId {1}",
                    guest.MainId, guest.TableId);
                if (!SeatedGuests.Keys.Contains(guest.MainId))
                {
                    foreach (GPTable table in tables)
                    {
                        if (guest.TableId == table.MainId)
                        {
                            optableEvent = ExtractEventArgs(guest, table);
                            Debout.Write("Calling OpenTableEvent with args = {0}", optableEvent);
                            rcount++;
                            this.OpenTableEvent(this, optableEvent);
                            // The stored value is the table's MainId, while the events carry the
                            // table's Number.
                            SeatedGuests[guest.MainId] = guest.TableId;
                            break;
                        }
                    }
                }
            }

            // Check on existing guest see if move or remove event (delete from list when remove) 
            foreach (long seatedGuest in SeatedGuests.Keys)
            {
                // Guests opened in the loop above are checked here too, but they are found at
                // their recorded table, so they raise no event.
                Boolean isFound = false;

                foreach (GPWaitlist guest in waitlist)
                {
                    if ( guest.MainId == seatedGuest )
                    {
                        // if they are not present at the same table, send move table event
                        if (SeatedGuests[seatedGuest] != guest.TableId)
                        {
                            // The old table is looked up by the stored MainId and the new one by
                            // the waitlist's TableId; the scan stops once both are found.
                            GPTable oldTable = null;
                            GPTable newTable = null;
                            foreach (GPTable table in tables)
                            {
                                if (table.MainId == SeatedGuests[seatedGuest]) 
                                {
                                    oldTable = table;
                                }
                                if (table.MainId == guest.TableId) 
                                {
                                    newTable = table;
                                }
                                if ((oldTable != null) && (newTable != null)) 
                                {
                                    break;
                                }
                            }

                            // If either table is missing from this update's list, only warnings
                            // are logged and no move event is raised.
                            if ((oldTable == null) || (newTable == null))
                            {
                                if (oldTable == null)
                                {
                                    Debout.Write(LogSeverityLevel.Warning, 
                                        "Could not find info for old table for guest {0}",
                                        seatedGuest);
                                }
                                if (newTable == null)
                                {
                                    Debout.Write(LogSeverityLevel.Warning, 
                                        "Could not find info for new table for guest {0}",
                                        seatedGuest);
                                }
                            }
                            else
                            {
                                // For example, a guest recorded at table MainId 7 who now lists
                                // TableId 9 gets OldTableId set to table 7's Number and open-table
                                // info built for table 9.
                                MoveTableEventArgs moveTbEvt
                                    = new MoveTableEventArgs
                                    {
                                        OldTableId = oldTable.Number,
                                        NewTableInfo = ExtractEventArgs(guest, newTable)
                                    };

                                rcount++;
                                this.MoveTableEvent(this, moveTbEvt);
                            }
                        }
                      
                        // A guest still on the waitlist counts as found whether or not they moved,
                        // so only guests missing from the waitlist reach the removal step.
                        isFound = true;
                        break;
                    }
                }

                //If the guest is not found, mark the guest for removal
                if (!isFound)
                {
                    // A guest who left the waitlist raises a remove event for the Number of their
                    // stored table; if that table is not in the list, no event is raised and the
                    // guest stays in the map.
                    foreach (GPTable table in tables)
                    {
                        if (table.MainId == SeatedGuests[seatedGuest])
                        {
                            Debout.Write("Calling RemoveTableEvent with seatedGuest={0}, table id = {1}",
                                        seatedGuest, 
                                        table.Number);
                            rcount++;
                            this.RemoveTableEvent(table.Number);
                            // Save the guest within the temp list and remove it after the loop,
                            // so the seated guest collection is not modified while it is enumerated.
                             this.InvalidGuestKey.Add(seatedGuest);

                        }
                    }
                }
            }

            //Clear the corrupted guest from new seated
            foreach (long key in this.InvalidGuestKey)
            {
                try
                {
                    // Removal happens here, outside the enumeration of SeatedGuests, because
                    // changing a Dictionary while enumerating its keys throws; removing a key that
                    // is not present just returns false.
                    SeatedGuests.Remove(key);
                }
                catch (Exception ex)
                {
                    Debout.WriteException("Fail to clear seated guest ", ex);
                }
                finally
                {
                    Debout.Write("Clear seated guest={0}", key);
                }
            }
           
            // The count includes every open, move and remove event raised in this update.
            Debout.Write("Raised {0} events", rcount);

            Debout.WriteFunctionEnd("guestPad_UpdateEvent");
        }

        /// <summary>
        /// Strips parentheses, dashes and spaces from the phone, so "(555) 123-4567" becomes
        /// "5551234567"; GuestPhone must not be null because Replace is called on it.
        /// </summary>
        private OpenTableEventArgs ExtractEventArgs(GPWaitlist guest, GPTable table)
        {
            OpenTableEventArgs optableEvent
                = new OpenTableEventArgs()
                {
                    CellNumber = guest.GuestPhone.
                                    Replace("(", "").
                                    Replace(")", "").
                                    Replace("-", "").
                                    Replace(" ", ""),
                    GuestName = guest.GuestName,
                    PartySize = guest.PartySize,
                    TableId = table.Number
                };

            return optableEvent;
        }
        /// <summary>
        /// A failure from the service is only logged; the seated-guest map and the channel are left
        /// unchanged.
        /// </summary>
        void guestPad_FailureEvent(object sender)
        {
            Debout.Write(LogSeverityLevel.Warning, "Received Failure Event");
        }
        /// <summary>
        /// Each event starts with an empty delegate so it can be raised without a null check even
        /// when nothing has subscribed.
        /// </summary>
        public event OpenTable OpenTableEvent = delegate { };
        public event MoveTable MoveTableEvent = delegate { };
        public event RemoveTable RemoveTableEvent = delegate { };
        
        /// <summary>
        /// Returns true only if OnStart completes without throwing; otherwise it calls OnStop to
        /// stop the service, logs the exception and returns false.
        /// </summary>
        public bool OpenChannel()
        {
            bool ret = false;

            Debout.WriteFunctionStart("OpenChannel");

            try
            {
                GuestPad.OnStart();
                ret = true;
            }
            catch (Exception ex)
            {
                if (GuestPad != null)
                {
                    GuestPad.OnStop();
                }

                Debout.WriteException("OpenChannel", ex);
            }

            Debout.WriteFunctionEnd("OpenChannel");

            return ret;
        }

        /// <summary>
        /// The message is sent only when both phone and text are non-empty; GuestPad is cast to
        /// GuestPadService, so this path needs that concrete type.
        /// </summary>
        public void SendTextMessageToService(string toPhone, string message)
        {
            Debout.WriteFunctionStart("SendTextMessageToGuestPadService");

            if (!String.IsNullOrEmpty(toPhone) 
                && !String.IsNullOrEmpty(message))
            {
                ((GuestPadService)GuestPad).SendTextMessage(toPhone, message);
            }

            Debout.WriteFunctionEnd("SendTextMessageToGuestPadService");
        }

        /// <summary>
        /// Logs only its start and end; the entities argument is not read.
        /// </summary>
        public void InitializeTextConnectionIfRequired(IAlohaEntities entities) 
        {
            Debout.WriteFunctionStart("InitializeTextConnectionIfRequired");
            Debout.WriteFunctionEnd("InitializeTextConnectionIfRequired");
        }
    }
}
