using System;
using System.Text;

namespace RendaTro.Delphi {

  /// <summary>
  /// Derived from DisplayBoardBase this class contains the implementation of the
  /// Delphi Panel.
  /// 
  ///   See:Topaz Interface Description for fields formats.
  /// 
  /// </summary>
  internal sealed class DisplayBoard : DisplayBoardBase {

    /// <summary>
    /// Converts a byte to a readable string for logging.
    /// </summary>
	  /// <param name="value"></param>
	  /// <returns></returns>
    static private string ToLogString(byte value) {
      // STX, ETX and TAB get names, printable ASCII 32..126 is shown as the character, and
      // anything else as two hex digits. For example, byte 65 becomes "A" and byte 10 becomes
      // "<0x0A>".
      String result = null;
      if ( value == 2 ) {
        result = "<STX>";
      } else if ( value == 3 ) {
        result = "<ETX>";
      } else if ( value == 9 ) {
        result = "<TAB>";
      } else if ( value > 31 && value < 127 ) {
        result = string.Format("{0}", (char)value);
      } else {
        result = string.Format("<0x{0:X2}>", (int)value);
      } // 
      return result;
    } // ToLogString()

    /// <summary>
    /// Converts a byte array to a readable string for logging.
    /// </summary>
	  /// <param name="data"></param>
	  /// <returns></returns>
    static private string DataArrayToLogString(byte[] data) {
		  StringBuilder sb = new StringBuilder(256);
      // foreach throws on a null array, so data must not be null.
      foreach ( var it1 in data ) {
		    sb.Append(ToLogString(it1));
      } // for
		  return sb.ToString();
		} // DataArrayToLogString()

    /// <summary>
    /// This is the queue we use to run all the commands so the display doesnt lock up
    /// </summary>
    private readonly DisplayCommandQueue commandQueue;

    public DisplayBoard(DisplayRoutes displayRoutes, int terminal, TelteBex.ILogWriter debout)
        : base(displayRoutes, terminal, debout) {
      DisplayBoardBase.Debout.Write(TelteBex.LogSeverityLevel.Info, "Delphi.DisplayBoard : Finished Creating DisplayBoard processor");

      // We don't need to create custom routes since the preset Socket handlers get the job done
      commandQueue = new SocketCommandQueueProcessor(debout, displayRoutes);
    } // DisplayBoard()

    public override TelteBex.DisplayBoardTypes ProcessorType { get { return TelteBex.DisplayBoardTypes.Delphi; } }

    private EntryTracker displayTracker;

    /// <summary>
    /// Returns a EntryTracker that supports this interface
    /// </summary>
    private EntryTracker DisplayTracker {
      get {
        // Created on first use and kept for the life of this board; ClearDisplayTracker resets it
        // rather than replacing it.
        if (displayTracker == null) {
          displayTracker = new EntryTracker(DisplayBoardBase.Debout);
          DisplayBoardBase.Debout.Write(TelteBex.LogSeverityLevel.Info, "Delphi.DisplayTracker : Created new Displaboard Tracker");
        } // if
        return displayTracker;
      }
    } // DisplayTracker

    /// <summary>
    /// Sends a display board packet to the display via the display routes.
    /// </summary>
    /// <param name="data"></param>
    /// <param name="sleepAfterSend"></param>
    private bool SendRecord(byte[] data, bool sleepAfterSend = false) {
      DisplayBoardBase.Debout.Write("/ Delphi.SendRecord() called : {0}", DataArrayToLogString(data));
      var result = DisplayRoutes.SendToClient(data);

      if (sleepAfterSend) {
        // A fixed 100 ms pause after the packet. Only the cancel and end-of-order sends ask for
        // it.
        System.Threading.Thread.Sleep(100);
      } // if

      DisplayBoardBase.Debout.Write("\\ Delphi.SendRecord() returning {0}", result);
      return result;
    } // SendRecord()

    /// <summary>
    /// Converts a string to a byte array UTF8 encoded
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    private byte[] ToBytes(string text) {
      return System.Text.Encoding.UTF8.GetBytes(text);
    }

    /// <summary>
    /// This writes the new order packet so the display will start displaying items.
    /// </summary>
    /// <returns></returns>
    private bool StartOfOrder() {
      DisplayBoardBase.Debout.Write("/ Delphi.StartOfOrder() called");
      string newOrderPacket = null;

      // Only one New Order packet is sent per order. Once OrderStarted is true, later updates skip
      // straight to returning true until a cancel or end command clears it.
      if ( !OrderStarted ) {
        newOrderPacket = Packet.NewOrder();
        DisplayBoardBase.Debout.Write("Sending New Order Packet");
        OrderStarted = SendRecord(ToBytes(newOrderPacket), false);
        if ( !OrderStarted ) {
          DisplayBoardBase.Debout.Write("Delphi.SendRecord() failed to send packet");

          DisplayBoardBase.Debout.Write("Possible Causes:");
          DisplayBoardBase.Debout.Write("  1. Communications between terminal and display may be down");
        } // if
      } // if

      // We failed - reopen the connection and retry the order
      if ( !OrderStarted ) {
        // The packet is retried only once, and only if the route could be reopened. Otherwise the
        // failure stands and the caller drops this update.
        if ( DisplayRoutes.ReopenClient() ) {
          // Before we attempt a new order, delete what is in the display just to clean things up
          DisplayBoardBase.Debout.Write(TelteBex.LogSeverityLevel.Notice, "Delphi.StartOfOrder : Canceling any previously displayed order");
          SendRecord(ToBytes(Delphi.Packet.CancelOrder()), true);

          DisplayBoardBase.Debout.Write(TelteBex.LogSeverityLevel.Notice, "Delphi.StartOfOrder : Resending Start Of Order");
          OrderStarted = SendRecord(ToBytes(newOrderPacket), false);
        } // if
      } // if

      // Log it if it failed
      if ( !OrderStarted ) {
        DisplayBoardBase.Debout.Write(TelteBex.LogSeverityLevel.Warning, "Delphi.StartOfOrder : Failed to send New Order packet");
      } // if

      DisplayBoardBase.Debout.Write("\\ Delphi.StartOfOrder() returning {0}", OrderStarted);
      return OrderStarted;
    } // StartOfOrder()

    /// <summary>
    /// This resets the display tracking system
    /// </summary>
    public override void ClearDisplayTracker() {
      // Reset DisplayTracker
      DisplayTracker.Reset();

      // We can now continue so reset this
      if (StopUpdating) {
        DisplayBoardBase.Debout.Write(TelteBex.LogSeverityLevel.Info, "Started update processing of check {0}");
        // Clearing StopUpdating lets queued UpdateDisplay commands send packets again.
        StopUpdating = false;
      } // if
    } // ClearDisplayTracker()

    /// <summary>
    /// This is called by the DisplayBoard Task when an order is starting 
    /// and we want to cancel any previously displayed order.
    /// </summary>
    public override void CancelOrder(int checkId) {
      DisplayBoardBase.Debout.Write("/ Delphi.CancelOrder() called");
      // This only queues the work, and checkId is not used. The packet goes out later from the
      // command queue, so this returns before the panel is told anything.
      commandQueue.QueueCommand(CancelOrderCommand);
      DisplayBoardBase.Debout.Write("\\ Delphi.CancelOrder() returning");
    } // CancelOrder()

    /// <summary>
    /// Called when the check has ended
    /// </summary>
    /// <param name="checkId">Check id</param>
    public override void EndOfOrder(int checkId)
    {
      DisplayBoardBase.Debout.Write("/ Delphi.EndOfOrder() called");
      // Queued like CancelOrder, and checkId is not used.
      commandQueue.QueueCommand(EndOfOrderCommand);
      DisplayBoardBase.Debout.Write("\\ Delphi.EndOfOrder() returning");
    } // EndOfOrder()

    /// <summary>
    /// Returns the long name of the entry if set, otherwise its name.
    /// </summary>
    /// <param name="entry"></param>
    /// <returns></returns>
    string GetDisplayName(TrackerEntry entry) {
      // The long name wins when it is non-empty. For example, an empty DisplayLongName with
      // DisplayName "Burger" gives "Burger".
      if ( !string.IsNullOrEmpty(entry.DisplayLongName) ) {
        return entry.DisplayLongName;
      } // if
      return entry.DisplayName;
    } // GetDisplayName()

	  /// <summary>
    /// Called everytime the check changes in any way, but more importantly when items are added and removed, and checks are paid.
    /// Queues the update of the display board.
	  /// </summary>
	  /// <param name="checkId"></param>
	  public override void UpdateDisplay(int checkId)
    {
      DisplayBoardBase.Debout.Write("/ Delphi.UpdateDisplay(checkId = {0}) called", checkId);

      // Everything in this lambda runs later on the command queue. This method always logs success
      // because it only enqueues.
      commandQueue.QueueCommand(() =>
      {
        DisplayBoardBase.Debout.WriteFunctionStart("Delphi.UpdateDisplay Queued Command");
        try
        {
          // StopUpdating is checked here and again before each entry, so an update already running
          // stops part-way once it is set.
          if (StopUpdating)
          {
            DisplayBoardBase.Debout.Write("\\ Delphi.UpdateDisplay(checkId = {0}) returning false because StopUpdating is true.", checkId);
            return;
          } // if

          // Retrieve and prepare an updated list of DisplayBoard entries
          var updatedEntries = DisplayTracker.GetUpdatedEntries(Terminal, checkId);

          // If there are no entries return failure
          if ( (updatedEntries == null) || (updatedEntries.Count < 1) )
          {
            DisplayBoardBase.Debout.Write("\\ Delphi.UpdateDisplay(checkId = {0}) returning false because no entries could be found on the check.", checkId);
            return;
          } // if

          // Tax and balance are read from the entry list before any packet is sent, and are used
          // for the total packet.
          double previousTax = updatedEntries.Tax;
		      double previousBalance = updatedEntries.Balance;

          // Check if a new order has to be started
		      if (!StartOfOrder())
          {
            DisplayBoardBase.Debout.Write("\\ Delphi.UpdateDisplay(checkId = {0}) returning false because StartOfOrder() returned false.", checkId);
            return;
          } // if

          int errorCount = 0;

          // First process the entries which are out-dated
          if ( updatedEntries.Count > 0)
            DisplayBoardBase.Debout.Write("Deleting out-dated entry items from display board");
          // Deletes go out first, walking the list from the last entry to the first, before any
          // adds or updates.
          for (int i = updatedEntries.Count - 1; i >= 0; i--)
          {
            if ( StopUpdating )
              break;

            var entry = updatedEntries[i];

            if (entry.SendState != RendaTro.TrackerAction.DELETE_ITEM)
              continue;

            string strEntry = string.Empty;

            // build the packet body
            strEntry = RendaTro.Delphi.Packet.DeleteItem(entry.ParentId, entry.ChildId);

            // An empty packet string is skipped without counting as an error.
            if (!string.IsNullOrEmpty(strEntry) && !SendRecord(ToBytes(strEntry)))
            {
              ++errorCount;
              var entryName = string.IsNullOrEmpty(entry.DisplayLongName) ? entry.DisplayName : entry.DisplayLongName;
              DisplayBoardBase.Debout.Write(TelteBex.LogSeverityLevel.Warning, "Failed to send entry (action = {0}, ParentId = {1}, ChildId = {2}, Name = {3}, Type = {4})", entry.SendState.ToString(), entry.ParentId, entry.ChildId, entryName, entry.TypeValue);
            }
          } // for

          // Send all modified lines
          if (updatedEntries.Count > 0)
            DisplayBoardBase.Debout.Write("Updating display board entry items");
          foreach (var entry in updatedEntries)
          {
            if (StopUpdating)
            {
              break;
            } // if

            // Unchanged entries and the deletes already sent above are skipped.
            if (entry.SendState == RendaTro.TrackerAction.DO_NOTHING
                || entry.SendState == RendaTro.TrackerAction.DELETE_ITEM)
              continue;

            // A quantity of 1 or less is sent as 0. For example, 3 sends 3 and 1 sends 0.
            UInt32 quantity = (entry.Quantity > 1) ? (UInt32)entry.Quantity : 0;
            string name = GetDisplayName(entry);
            // For entry types 134 and 193 at level 0, the whole run of leading whitespace is
            // replaced by one tab. For example, "   NO ONIONS" becomes "\tNO ONIONS".
            if (entry.TypeValue == 134 || entry.TypeValue == 193)
            {
              // EM16US000000 - Fixed "Bad Formed Fields" when modifier text lines are child of item
              if (name[0] == ' ' && entry.Level == 0)
              {
                name = name.TrimStart();
                name = name.PadLeft(1 + name.Length, '\t');
              }
            }
            string strEntry = string.Empty;

            // build the packet body
            switch (entry.SendState)
            {
              case RendaTro.TrackerAction.SEND_ITEM:
                // New and changed lines both use the AddItem packet. Any other state leaves
                // strEntry empty, and nothing is sent.
                strEntry = RendaTro.Delphi.Packet.AddItem(entry.ParentId, entry.ChildId, (int)quantity, entry.Price, name);
                break;

              case RendaTro.TrackerAction.UPDATE_ITEM:
                strEntry = RendaTro.Delphi.Packet.AddItem(entry.ParentId, entry.ChildId, (int)quantity, entry.Price, name);
                break;
            } // switch

            if (!string.IsNullOrEmpty(strEntry) && !SendRecord(ToBytes(strEntry)))
            {
              ++errorCount;
              DisplayBoardBase.Debout.Write(TelteBex.LogSeverityLevel.Warning, "Failed to send entry (action = {0}, ParentId = {1}, ChildId = {2}, Name = {3}, Type = {4})", entry.SendState.ToString(), entry.ParentId, entry.ChildId, name, entry.TypeValue);
            }
          } // for

          // Set Tax and Totals
          var tax = updatedEntries.Balance - previousTax;

          // The total is sent even when line packets failed or StopUpdating broke a loop, and its
          // own send result is not counted in errorCount.
          var orderTotalPacket = RendaTro.Delphi.Packet.OrderTotal(tax, previousTax, previousBalance, 0);	// Used for second screen
          DisplayBoardBase.Debout.Write("Sending Order Total Packet");
          SendRecord(ToBytes(orderTotalPacket));

          // Returning here only ends the queued command; the errors are reported nowhere but the
          // log.
          if (errorCount > 0)
          {
            DisplayBoardBase.Debout.Write(TelteBex.LogSeverityLevel.Warning, "Delphi.UpdateDisplay : {0} out of {1} display commands failed", errorCount, updatedEntries.Count);
            DisplayBoardBase.Debout.Write(2, "\\ Delphi.UpdateDisplay(checkId = {0}) returning false due to errors.", checkId);
            return;
          }
        }
        catch (Exception ex)
        {
          DisplayBoardBase.Debout.WriteException("Delphi.UpdateDisplay", ex, "UpdateDisplay", 392);
          DisplayBoardBase.Debout.Write("\\ Delphi.UpdateDisplay(checkId = {0}) returning {1}", checkId, false);
        }
        finally
        {
          DisplayBoardBase.Debout.WriteFunctionEnd("Delphi.UpdateDisplay Queued Command");
        }
      });

      DisplayBoardBase.Debout.Write("\\ Delphi.UpdateDisplay(checkId = {0}) returning {1}", checkId, true);
    }// UpdateDisplay()

    /// <summary>
    /// We want to write some testing info to the display board to see if it is working.
    /// </summary>
    public override void DisplayBoardTest()
    {
      DisplayBoardBase.Debout.Write("Delphi.DisplayBoardTest : Starting Display Board Test");

      DisplayBoardBase.Debout.Write("Delphi.DisplayBoardTest : TESTING HAS NOT BEEN IMPLEMENTED FOR DELPHI");
      AlohaFOHObject.ShowMessageOnAloha("Display Board Test : HAS NOT BEEN IMPLEMENTED FOR DELPHI");
      return;
    } // DisplayBoardTest()

    void CancelOrderCommand() {
      DisplayBoardBase.Debout.WriteFunctionStart("Delphi.CancelOrder Queued Command");

      var cancelOrderPacket = Delphi.Packet.CancelOrder();

      DisplayBoardBase.Debout.Write(3, "Sending Cancel Order Packet");
      // The failure warning is logged only while an order was open, so a failed cancel with no
      // open order is silent.
      if ( !SendRecord(ToBytes(cancelOrderPacket), true) && OrderStarted)
        DisplayBoardBase.Debout.Write(TelteBex.LogSeverityLevel.Warning, "Delphi.CancelOrder : Failed to send Cancel Order");

      // OrderStarted is cleared whether or not the packet went out, so the next update sends a
      // fresh New Order packet.
      OrderStarted = false;

      ClearDisplayTracker();
      DisplayBoardBase.Debout.WriteFunctionEnd("Delphi.CancelOrder Queued Command");
    }

    void EndOfOrderCommand() {
      DisplayBoardBase.Debout.WriteFunctionStart("Delphi.EndOfOrder Queued Command");

      // An order that never started gets a queued cancel instead of an End Order packet.
      if (!OrderStarted)
      {
        DisplayBoardBase.Debout.Write(TelteBex.LogSeverityLevel.Info, "Delphi.EndOfOrder : Called before a successful Start Of Order occurred - Canceling invalid order");
        CancelOrder(0);
      }
      else
      {
        var endOrderPacket = RendaTro.Delphi.Packet.EndOrder();

        DisplayBoardBase.Debout.Write("Sending End Order Packet");
        bool _retValue = SendRecord(ToBytes(endOrderPacket), true);
        if (!_retValue)
          DisplayBoardBase.Debout.Write(TelteBex.LogSeverityLevel.Warning, "Delphi.EndOfOrder : Failed to send End Of Order");

        // As with cancel, OrderStarted is reset regardless of the send result, then the tracker is
        // cleared for the next order.
        OrderStarted = false;

        DisplayBoardBase.Debout.Write("Delphi.EndOfOrder : Calling DisplayTracker.Reset()");
        ClearDisplayTracker();
      }

      DisplayBoardBase.Debout.WriteFunctionEnd("Delphi.EndOfOrder Queued Command");
    }
  }
}
