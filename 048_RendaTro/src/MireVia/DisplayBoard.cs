/*
 * Drives a MireVia confirmation display by turning check entries into command records, encoding
 * them in code page 1252 and sending them through DisplayRoutes. CancelOrder, EndOfOrder and
 * UpdateDisplay only hand a delegate to a SocketCommandQueueProcessor and return, so their sends
 * happen when that processor runs the delegate. An order on the display is opened lazily: the
 * first update with entries calls StartOfOrder, which sets the inherited OrderStarted flag. Ending
 * or cancelling clears that flag and resets the EntryTracker that records what has been sent.
 * StopUpdating, when set, makes queued updates return early or stop between entries.
 */
using System;
using System.Text;
using TelteBex;
using RendaTro;

namespace RendaTro.MireVia
{
    /// <summary>
    /// Drives an MireVia confirmation display
    /// </summary>
    internal sealed class DisplayBoard : DisplayBoardBase
    {
        /// <summary>
        /// Receives every delegate built by CancelOrder, EndOfOrder and UpdateDisplay.
        /// </summary>
        private readonly SocketCommandQueueProcessor scq;
        /// <summary>
        /// Set on the first GetTdsVersion call, so the version query is sent at most once per
        /// board, whether or not it succeeds.
        /// </summary>
        private bool TdsVersionRequested = false;

        /// <summary>
        /// Converts a single character into a readable representation
        /// </summary>
        private static string ControlCharToString(char c)
        {
            string result;
            // Four cases by code: below 32 uses the CtrlStrings name, 127 is DEL, 32 to 126 print
            // as themselves, and anything above 127 prints as hex with at least two digits, so a
            // carriage return becomes "<CR>" and char 233 becomes "<0xE9>".
            if (c < ' ')
            {
                result = string.Format("<{0}>", DisplayBoardBase.CtrlStrings[(int)c]);
            }
            else if (c == 127)
            {
                result = "<DEL>";
            }
            else if (c < 127)
            {
                result = string.Format("{0}", c);
            }
            else
            {
                result = string.Format("<0x{0:X2}>", (int)c);
            }
            return result;
        }

        /// <summary>
        /// Builds a readable dump of a message received from the display
        /// </summary>
        private static string SerialMsgDump(string msg)
        {
            StringBuilder dump = new StringBuilder(256);
            // Each character is rendered separately, so an empty reply yields an empty string.
            foreach (char c in msg)
            {
                dump.Append(ControlCharToString(c));
            }
            return dump.ToString();
        }

        /// <summary>
        /// Constructor
        /// </summary>        
        public DisplayBoard(DisplayRoutes displayRoutes, int terminal, ILogWriter debout) 
            : base(displayRoutes, terminal, debout)
        {            
            DisplayBoardBase.Debout.Write(LogSeverityLevel.Debug, "MireVia.DisplayBoard : Finished Creating DisplayBoard processor");
            // Created after the base constructor has checked displayRoutes, so it never receives
            // null routes.
            scq = new SocketCommandQueueProcessor(debout, displayRoutes);
        }

        public override DisplayBoardTypes ProcessorType
        {
            // Overrides the base getter, which throws.
            get { return DisplayBoardTypes.MireVia; }
        }

        /// <summary>
        /// Cache used to track items sent to the MireVia confirmation display
        /// There should only be one instance of this class used per terminal.
        /// </summary>
        private EntryTracker Tracker
        {
            get
            {
                // Created on first access and then kept for the life of this board;
                // ClearDisplayTracker resets it rather than replacing it.
                if (tracker == null)
                {
                    tracker = new EntryTracker(DisplayBoardBase.Debout);
                    DisplayBoardBase.Debout.Write(LogSeverityLevel.Debug, "MireVia.DisplayTracker : Created new DisplayBoard Tracker");
                }
                return tracker;
            }
        }
        private EntryTracker tracker = null;

        /// <summary>
        /// Function that encodes a string into a byte array
        /// </summary>
        /// <param name="line">String that should be encoded in a byte array</param>
        /// <returns>Returns a byte array</returns>
        private byte[] EncodeBytes(string line)
        {
            // Code page 1252 is a single-byte encoding, so each character becomes one byte;
            // characters it cannot represent are replaced by the encoder's default fallback.
            return Encoding.GetEncoding(1252).GetBytes(line);
        }

        /// <summary>
        /// Retrives the MireVia TDS Protocol from the MireVia Confirmation Board
        /// </summary>
        private void GetTdsVersion()
        {
            if (TdsVersionRequested == false)
            {
                // The flag is set before sending, so a failed query is not retried on later
                // orders.
                TdsVersionRequested = true;

                string query = Record.ATCommand("~pt");
                string rply = string.Empty;

                // Uses the SendToClient overload that returns the reply text; the reply is logged
                // as a readable dump only when the send succeeds.
                bool success = DisplayRoutes.SendToClient(EncodeBytes(query), out rply);
                if (success)
                {
                    DisplayBoardBase.Debout.Write(LogSeverityLevel.Debug, SerialMsgDump(rply));
                }
                else
                {
                    DisplayBoardBase.Debout.Write(LogSeverityLevel.Error, "Could not retrieve TDS Protocol from MireVia Confirmation Board");
                }
            }
        }

        /// <summary>
        /// Sends MireVia command record
        /// </summary>
        /// <param name="cmdStr">MireVia command string</param>
        /// <returns>True if successful</returns>
        private bool SendRecord(string cmdStr)
        {
            DisplayBoardBase.Debout.WriteFunctionStart("SendRecord", cmdStr);

            // The byte 6 goes to the SendToClient overload that reports only success; that result
            // is logged and passed back through WriteFunctionReturning.
            bool sent = DisplayRoutes.SendToClient(EncodeBytes(cmdStr), (byte)6);

            return DisplayBoardBase.Debout.WriteFunctionReturning("SendRecord", sent);
        }

        /// <summary>
        /// When an order is already marked started, this sends nothing and returns true. Otherwise
        /// it sends the start record, and on failure reopens the client, sends a cancel and
        /// resends once.
        /// </summary>
        private bool StartOfOrder()
        {
            DisplayBoardBase.Debout.WriteFunctionStart("StartOfOrder");
            if (!OrderStarted)
            {
                // The version query is tried only when an order is about to start, and at most
                // once per board.
                GetTdsVersion();
                
                // Kept in val so the retry below resends the identical start record.
                string val = Record.StartOrder(0);
                DisplayBoardBase.Debout.Write(LogSeverityLevel.Debug, "Sending Start Order Record");
                OrderStarted = this.SendRecord(val);

                if (!OrderStarted)
                {
                    // Log the possible causes of an error
                    
                    DisplayBoardBase.Debout.Write(LogSeverityLevel.Warning, "MireVia.SendRecord() failed to send record");
                    DisplayBoardBase.Debout.Write("Possible Causes:");
                    DisplayBoardBase.Debout.Write("  1. Communications between terminal and display may be down");
                    DisplayBoardBase.Debout.Write("  2. The display already has an active order");

                    // Reopen the serial port to the client display to clean up any possible problems
                    if (DisplayRoutes.ReopenClient())
                    {
                        DisplayBoardBase.Debout.Write(LogSeverityLevel.Warning, "MireVia.StartOfOrder : Canceling any previously displayed order");
                        // The cancel record is sent directly, so it goes out before the resend.
                        this.SendRecord(Record.CancelOrder());

                        // The display board may have had an active order, Resend the StartOrder Record and hope for the best
                        DisplayBoardBase.Debout.Write(LogSeverityLevel.Warning, "MireVia.StartOfOrder : Resending Start Of Order");
                        // A second failure leaves OrderStarted false; if ReopenClient itself
                        // fails, no retry is made.
                        OrderStarted = this.SendRecord(val);
                    }
                }

                // Reached by both the first attempt and the retry path, so one error line covers
                // any final failure.
                if (OrderStarted == false)
                {
                    DisplayBoardBase.Debout.Write(LogSeverityLevel.Error, "MireVia.StartOfOrder : Failed to send Start Of Order");
                }
            }
            return DisplayBoardBase.Debout.WriteFunctionReturning("StartOfOrder", OrderStarted);
        }

        public override void ClearDisplayTracker()
        {
            // Both the cancel and end paths call this after clearing OrderStarted, so tracker
            // history and the order flag are reset together.
            Tracker.Reset();

            // Re-enables updates that were stopped, so the next queued UpdateDisplay is not
            // skipped.
            if (StopUpdating)
            {
                DisplayBoardBase.Debout.Write(LogSeverityLevel.Debug, "Started update processing of check {0}");
                StopUpdating = false;
            }
        }

        /// <summary>
        /// Cancels the current order on the display
        /// </summary>
        /// <param name="checkId">A sales check ID : Not used</param>
        public override void CancelOrder(int checkId)
        {
            DisplayBoardBase.Debout.WriteFunctionStart("CancelOrder", checkId);

            // Only queues the work; the cancel record is sent when the queue processor runs this
            // delegate, not during this call.
            scq.QueueCommand(
                delegate()
                {
                    DisplayBoardBase.Debout.Write("MireVia.CancelOrder Queued Command Start");
                    string val = Record.CancelOrder();
                    DisplayBoardBase.Debout.Write("Sending Cancel Order Record");
                    // The cancel is sent even when no order is marked started; a failure is only
                    // logged as an error when one was.
                    if (!this.SendRecord(val) && OrderStarted)
                    {
                        DisplayBoardBase.Debout.Write(LogSeverityLevel.Error, "MireVia.CancelOrder : Failed to send Cancel Order");
                    }

                    // The flag and tracker are cleared whether or not the send succeeded, so the
                    // next update starts a fresh order.
                    OrderStarted = false;
                    ClearDisplayTracker();

                    DisplayBoardBase.Debout.Write("MireVia.CancelOrder Queued Command End");
                }
            );

            DisplayBoardBase.Debout.WriteFunctionEnd("CancelOrder");
        }

        public override void EndOfOrder(int checkId)
        {
            DisplayBoardBase.Debout.WriteFunctionStart("EndOfOrder", checkId);

            scq.QueueCommand(
                delegate()
                {
                    DisplayBoardBase.Debout.Write("MireVia.EndOfOrder Queued Command Start");
                    // Check that an order was actually started...
                    if (OrderStarted)
                    {
                        double tax, bal;
                        bool success = false;

                        // If possible, reuse Tax and Balance values from last update
                        if (Tracker.PreviousEntries != null)
                        {
                            // Tax and balance come from the tracker's last update when it has one;
                            // checkId is only used for the AlohaFOHObject lookup in the else
                            // branch.
                            tax = Tracker.PreviousEntries.Tax;
                            bal = Tracker.PreviousEntries.Balance;
                        }
                        else
                        {
                            AlohaFOHObject.GetBalanceAndTax(checkId, out bal, out tax);
                        }

                        // A balance of zero or less counts as failure, e.g. bal = 0.0 sends no end
                        // record and cancels the order instead.
                        success = (bal > 0.0);
                        if (!success)
                        {
                            DisplayBoardBase.Debout.Write(LogSeverityLevel.Error, "MireVia.EndOfOrder : Could not get Balance and Tax : Canceling order");
                            // CancelOrder queues another delegate rather than sending inline, so
                            // the cancel is sent when that delegate runs; OrderStarted stays true
                            // until then.
                            CancelOrder(0);     // We don't know what to display so cancel the order
                        }
                        else
                        {
                            string val = Record.EndOrder(tax, bal);   // finish the order with the calculated balance and tax
                            DisplayBoardBase.Debout.Write("Sending End Order Record");
                            success = this.SendRecord(val);

                            if (!success)
                            {
                                DisplayBoardBase.Debout.Write(LogSeverityLevel.Error, "MireVia.EndOfOrder : Failed to send End Of Order");
                            }

                            // Cleared even if the end record failed, as CancelOrder also does.
                            OrderStarted = false;
                            ClearDisplayTracker();
                        }
                    }
                    else
                    {
                        DisplayBoardBase.Debout.Write(LogSeverityLevel.Debug, "MireVia.EndOfOrder : Called before a successful Start Of Order occurred - Canceling invalid order");
                        // An end without a started order still queues a cancel, which also resets
                        // the tracker.
                        CancelOrder(0);
                    }
                    DisplayBoardBase.Debout.Write("MireVia.EndOfOrder Queued Command End");
                }
            );

            DisplayBoardBase.Debout.WriteFunctionEnd("EndOfOrder");
        }

        public override void UpdateDisplay(int checkId)
        {
            DisplayBoardBase.Debout.WriteFunctionStart("UpdateDisplay", checkId);
            scq.QueueCommand(
                delegate()
                {
                    DisplayBoardBase.Debout.Write("MireVia.UpdateDisplay Queued Command Start");

                    // Checked inside the delegate, so a StopUpdating set after queueing still
                    // suppresses this update.
                    if (this.StopUpdating)
                    {
                        DisplayBoardBase.Debout.Write("\\ MireVia.UpdateDisplay(checkId = {0}) returning false because StopUpdating is true.", checkId);
                        return;
                    }

                    // See if any entries for the check require updating
                    TrackerEntries entries = Tracker.GetUpdatedEntries(this.Terminal, checkId);
                    // Returning before StartOfOrder means no order is opened on the display until
                    // a check has entries to show.
                    if (entries == null || entries.Count < 1)
                    {
                        DisplayBoardBase.Debout.Write("\\ MireVia.UpdateDisplay(checkId = {0}) returning false because no entries could be found on the check.", checkId);
                        return;
                    }

                    // Every delete, add and update record in this run carries the same tax and
                    // balance taken from the entries.
                    double tax = entries.Tax;
                    double bal = entries.Balance;
                    // A failure here ends the run before any delete or add record is sent.
                    if (!this.StartOfOrder())
                    {
                        DisplayBoardBase.Debout.Write("\\ MireVia.UpdateDisplay(checkId = {0}) returning false because StartOfOrder() returned false.", checkId);
                        return;    // The display may have a current order already
                    }

                    int errorCount = 0;
                    bool skipInvalidPLUValues = false;

                    #region Delete/Remove Items from Display

                    if (entries.Count > 0) DisplayBoardBase.Debout.Write("Deleting out-dated entry items from display board");
                    // Deletes run as a separate pass, from the last entry to the first, before any
                    // adds or updates.
                    for (int index = entries.Count - 1; index >= 0; index--)
                    {
                        // StopUpdating is rechecked per entry, so setting it mid-run stops the
                        // remaining sends but leaves earlier ones on the display.
                        if (this.StopUpdating) break;

                        TrackerEntry entry = entries[index];
                        if (entry.SendState == TrackerAction.DELETE_ITEM)
                        {
                            string val = string.Empty;

                            // IDs above 99 produce no record; the warning is logged for the first
                            // such entry in this pass only.
                            if (entry.ParentId > 99 || entry.ChildId > 99)
                            {
                                if (!skipInvalidPLUValues)
                                {
                                    skipInvalidPLUValues = true;    // Only print this once
                                    DisplayBoardBase.Debout.Write(LogSeverityLevel.Warning, "Skipping over invalid IDs (ParentId = {0}, ChildId = {1}) : Maximum ID value is 99",
                                        entry.ParentId.ToString(), entry.ChildId.ToString());
                                }
                            }
                            else
                            {
                                val = Record.DeleteItem(entry.ParentId, entry.ChildId, tax, bal);
                            }
                            // An empty val means the entry was skipped, so nothing is sent or
                            // counted as an error.
                            if (!string.IsNullOrEmpty(val))
                            {
                                // Send the delete record to the confirmation board
                                if (!this.SendRecord(val))
                                {
                                    errorCount++;
                                    // The error names the entry by its long name when present, as
                                    // the add pass does.
                                    string entryName = string.IsNullOrEmpty(entry.DisplayLongName) ? entry.DisplayName : entry.DisplayLongName;
                                    DisplayBoardBase.Debout.Write(LogSeverityLevel.Error, "Failed to send entry (action = {0}, ParentId = {1}, ChildId = {2}, Name = {3}, Type = {4})",
                                        entry.SendState.ToString(), entry.ParentId, entry.ChildId, entryName, entry.TypeValue);
                                }
                            }
                        }
                    }

                    #endregion

                    #region Build and Send Add Item to Display

                    // Reset so the second pass logs its own warning for the first out-of-range
                    // entry.
                    skipInvalidPLUValues = false;

                    if (entries.Count > 0) DisplayBoardBase.Debout.Write("Updating display board entry items");
                    foreach (TrackerEntry entry in entries)
                    {
                        if (this.StopUpdating) break;

                        if (entry.ParentId > 99 || entry.ChildId > 99)
                        {
                            if (!skipInvalidPLUValues)
                            {
                                skipInvalidPLUValues = true;    // Only print this once
                                DisplayBoardBase.Debout.Write(LogSeverityLevel.Warning, "Skipping over invalid IDs (ParentId = {0}, ChildId = {1}) : Maximum ID value is 99", 
                                    entry.ParentId.ToString(), entry.ChildId.ToString());
                            }
                        }
                        else if (entry.SendState != TrackerAction.DO_NOTHING && entry.SendState != TrackerAction.DELETE_ITEM)
                        {
                            // Build the PLU command string
                            uint quantity = (uint)((entry.Quantity > 1u) ? entry.Quantity : 0);
                            // The long name is used when present, otherwise the short one; the
                            // quantity above maps 1 or 0 to 0 and keeps larger values, e.g. 3
                            // stays 3.
                            string entryName = string.IsNullOrEmpty(entry.DisplayLongName) ? entry.DisplayName : entry.DisplayLongName;

                            // Append child entries with left padding
                            if (entry.ChildId > 0)
                            {
                                // Child names lose leading whitespace, then levels above 1 are
                                // indented by 1 + (Level - 1) * 2 spaces: Level 2 gets 3 spaces,
                                // Level 3 gets 5; a Level 1 child is only trimmed.
                                entryName = entryName.TrimStart(null);
                                if (entry.Level > 1)
                                {
                                    int subChildLevel = 1 + ((int)(entry.Level - 1) * 2);
                                    entryName = entryName.PadLeft(subChildLevel + entryName.Length);
                                }
                            }

                            string val = string.Empty;

                            // Only SEND_ITEM and UPDATE_ITEM build a record; any other state
                            // leaves val empty and is skipped below.
                            switch (entry.SendState)
                            {
                                case TrackerAction.SEND_ITEM:
                                    val = Record.AddItem(entry.ParentId, entry.ChildId, (int)quantity, entry.Price, tax, bal, entryName);
                                    break;
                                case TrackerAction.UPDATE_ITEM:
                                    val = Record.UpdateItem(entry.ParentId, entry.ChildId, (int)quantity, entry.Price, tax, bal, entryName);
                                    break;
                            }

                            if (!string.IsNullOrEmpty(val))
                            {
                                // Send the add item record to the confirmation board
                                if (!this.SendRecord(val))
                                {
                                    errorCount++;
                                    DisplayBoardBase.Debout.Write(LogSeverityLevel.Error, "Failed to send entry (action = {0}, ParentId = {1}, ChildId = {2}, Name = {3}, Type = {4})",
                                        entry.SendState.ToString(), entry.ParentId, entry.ChildId, entryName, entry.TypeValue);
                                }
                            }
                        }
                    }

                    #endregion

                    // The failure count is reported against entries.Count, which includes entries
                    // that needed no send.
                    if (errorCount > 0)
                    {
                        DisplayBoardBase.Debout.Write(LogSeverityLevel.Error,
                            "MireVia.UpdateDisplay : {0} out of {1} display commands failed", errorCount, entries.Count);
                        DisplayBoardBase.Debout.Write("\\ MireVia.UpdateDisplay(checkId = {0}) returning false due to errors.", checkId);
                    }
                    DisplayBoardBase.Debout.Write("MireVia.UpdateDisplay Queued Command End");
                }
            );

            DisplayBoardBase.Debout.WriteFunctionEnd("UpdateDisplay");
        }

        public override void DisplayBoardTest()
        {
            DisplayBoardBase.Debout.WriteFunctionStart("MireVia.DisplayBoardTest : Starting Display Board Test");
            // The test only runs when no order is marked started, so an order in progress is left
            // alone.
            if (!OrderStarted)
            {
                try
                {                    
                    // Unlike the other public operations, StartOfOrder runs directly in this call
                    // rather than through the queue.
                    if (!StartOfOrder())
                    {
                        DisplayBoardBase.Debout.Write(LogSeverityLevel.Error, "MireVia.DisplayBoardTest : Failed to send Start of Order");
                        AlohaFOHObject.ShowMessageOnAloha("Display Board Test : FAILED");
                    }
                    else
                    {
                        // The cleanup cancel is only queued, so PASSED is shown before the cancel
                        // record is necessarily sent.
                        CancelOrder(0);
                        DisplayBoardBase.Debout.Write("MireVia.DisplayBoardTest : PASSED");
                        AlohaFOHObject.ShowMessageOnAloha("Display Board Test : PASSED");
                    }
                }
                catch (Exception ex)
                {
                    // An exception is logged but shows no message, unlike the pass and fail
                    // branches.
                    DisplayBoardBase.Debout.Write(LogSeverityLevel.Error, "MireVia.DisplayBoardTest : FAILED");
                    DisplayBoardBase.Debout.WriteException("MireVia.DisplayBoardTest Exception : {1}", ex);
                }
            }
            else
            {
                DisplayBoardBase.Debout.Write("MireVia.DisplayBoardTest : No Test Required : An Order has already been started");
            }
            DisplayBoardBase.Debout.WriteFunctionEnd("MireVia.DisplayBoardTest : Ending Display Board Test");
        }
    }
}
