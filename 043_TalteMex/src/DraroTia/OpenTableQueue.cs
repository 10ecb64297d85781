/*
 * Holds parties waiting for a table and puts them on checks when terminal activity arrives.
 * Parties enter the wait list through Add, which keeps one entry per table number, and can be
 * moved or removed. When automatic opening is on, login and clock-in events open a table and check
 * for each waiting party served by that clocked-in employee. An open-check event puts a waiting
 * party's items on the check just opened at its table. Each path removes the party before working
 * on it and re-adds it when a step fails, then assigns any loyalty card and texts the check's
 * MPCheckCode once it appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SybeDorGuestIntegratedInterface;
using AtgConnect;
using ZallenixResult = AtgConnect.AtgResult;
using SybeDorAlohaActivityReceiver;
using System.ServiceModel;
using DaltaDex;
using TelteBex;
namespace DraroTia
{
  [Serializable]
  public class OpenTableQueue : MarshalByRefObject, IDisposable
  {
    /// <summary>
    /// Raised with the cell number and the formatted text; the empty default handlers let both
    /// events be raised with no subscriber without a NullReferenceException.
    /// </summary>
    public event SendMyTextMessage SendTextMessageEvent = (param0, param1) => { };

    /// <summary>
    /// Raised with the terminal's entities object at the start of each terminal callback, before
    /// any wait-list work.
    /// </summary>
    public event InitializeTextConnection InitializeTextConnectionEvent = (param0) => { };

    /// <summary>
    /// Source of login, clock-in and open-check events; replaced when the activity connection comes
    /// back and set to null when it goes offline.
    /// </summary>
    private SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver recv;
    private ILogWriter debout;
    
    /// <summary>
    /// Parties waiting for a table; also the lock object for every change to the list.
    /// </summary>
    List<OpenTableEventArgs> WaitList = new List<OpenTableEventArgs>();
    /// <summary>
    /// Cache of table definitions by table number, filled by GetTable; a null lookup result is
    /// stored too and never looked up again.
    /// </summary>
    Dictionary<int, TableDefinition> Tables = new Dictionary<int, TableDefinition>();
    /// <summary>
    /// Entries currently handed out by WaitingEvents, so overlapping passes from different events
    /// skip them; guarded by locking the set itself.
    /// </summary>
    HashSet<OpenTableEventArgs> CurrentlyProcessing = new HashSet<OpenTableEventArgs>();
    AttributeWaitQueue attrWaitQueue;
    
    /// <summary>
    /// Composite format string whose {0} receives the check code; null or empty means no text is
    /// sent.
    /// </summary>
    string TextMessageFormat;

    RemotingConnection<SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver> activityConnection;

    TerminalConnectionManager<IAlohaEntities> Terms;
    TerminalConnectionManager<ILoyaltyClientIntegration> TermLoyaltys;

    /// <summary>
    /// When false, login and clock-in events are not subscribed, so apart from Remove and Move only
    /// open-check events take parties off the wait list.
    /// </summary>
    bool openTablesAutomatically;
    
    /// <summary>
    /// Every method here writes through the logger, which this constructor leaves null.
    /// </summary>
    public OpenTableQueue ()
    {
    }
    
    /// <summary>
    /// Builds its own connection managers and a monitored activity connection to this machine; the
    /// receiver is only set and subscribed when the connection reports BackOnline, so no activity
    /// events are handled before that.
    /// </summary>
    public OpenTableQueue(ILogWriter d, string TermStr, string txtMsg, bool openTablesAutomatically = true )
    {
      debout = d;
      Terms = new TerminalConnectionManager<IAlohaEntities>(d, TermStr, "AtgFOHConnect.rem", 7788);
      TermLoyaltys = new TerminalConnectionManager<ILoyaltyClientIntegration>(d, TermStr, "LoyaltyClientIntegration.rem", 7780);
      attrWaitQueue = new AttributeWaitQueue(d);
      TextMessageFormat = txtMsg;
      this.openTablesAutomatically = openTablesAutomatically;
      
      activityConnection = new RemotingConnection<SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver>("BelriLio.rem", 8899, debout);
      activityConnection.WentOffline += new RemotingConnection<SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver>.WentOfflineEventHandler(activityConnection_WentOffline);
      activityConnection.BackOnline += new RemotingConnection<SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver>.BackOnlineEventHandler(activityConnection_BackOnline);
      activityConnection.ServerAddress = System.Environment.MachineName;
      activityConnection.StartMonitor();
    }

    /// <summary>
    /// Subscribes to the supplied receiver at once; automatic opening is forced on and
    /// TextMessageFormat stays null, so instances built this way send no texts.
    /// </summary>
    public OpenTableQueue(ILogWriter d, TerminalConnectionManager<IAlohaEntities> terms, TerminalConnectionManager<ILoyaltyClientIntegration> termLoyaltys, SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver recv, AttributeWaitQueue q)
    {
      openTablesAutomatically = true;
      debout = d;
      this.recv = recv;
      Terms = terms;
      TermLoyaltys = termLoyaltys;
      attrWaitQueue = q;
      InitializeActivityReceiver();
    }

    public void Move(MoveTableEventArgs args)
    {
      debout.WriteFunctionStart("Move", args);
      try
      {
        // Returns right after changing the list, because continuing a foreach over a modified List
        // would throw InvalidOperationException. The new table info is appended directly, so
        // unlike Add it does not replace an entry already waiting for the new table.
        lock (WaitList)
        {
          foreach (var waitingTable in WaitList)
          {
            if (waitingTable.TableId == args.OldTableId)
            {
              debout.Write("Moved table before check was opened");
              WaitList.Remove(waitingTable);
              WaitList.Add(args.NewTableInfo);
              return;
            }
          }
          // Reached when no entry matches the old table, meaning the party is no longer waiting.
          debout.Write(LogSeverityLevel.Info, "A check for table {0} was already opened.", args.OldTableId);
        }
      }
      catch (Exception ex)
      {
        debout.WriteException("Move", ex);
      }
      finally
      {
        debout.WriteFunctionEnd("Move");
      }
    }

    void activityConnection_BackOnline(object sender)
    {
      debout.WriteFunctionStart("activityConnection_BackOnline");
      try
      {
        // Takes the new remote receiver and subscribes to its events again; handlers on the
        // previous receiver are not removed here.
        recv = activityConnection.Remote;
        if (recv == null)
          debout.Write(LogSeverityLevel.Error, "Activity connection remote is null ");

        InitializeActivityReceiver();
      }
      catch (Exception ex)
      {
        debout.WriteException("activityConnection_BackOnline", ex);
      }
      finally
      {
        debout.WriteFunctionEnd("activityConnection_BackOnline");
      }
    }

    void activityConnection_WentOffline(object sender)
    {
      debout.WriteFunctionStart("activityConnection_WentOffline");
      try
      {
        // Events resume only after BackOnline subscribes to a new receiver.
        recv = null;
      }
      catch (Exception ex)
      {
        debout.WriteException("activityConnection_WentOffline", ex);
      }
      finally
      {
        debout.WriteFunctionEnd("activityConnection_WentOffline");
      }
    }

    void InitializeActivityReceiver()
    {
      debout.WriteFunctionStart("InitializeActivityReceiver");
      debout.Write(LogSeverityLevel.Debug, "openTablesAutomatically = {0} ", openTablesAutomatically.ToString());

      if (openTablesAutomatically)
      {
        recv.LogInEvent += new SybeDorAlohaActivityReceiver.LogInDelegate(recv_LogInEvent);
        recv.ClockInEvent += new SybeDorAlohaActivityReceiver.ClockInDelegate(recv_ClockInEvent);
      }
      
      // Open-check events are subscribed whatever openTablesAutomatically is.
      recv.OpenCheckEvent += new SybeDorAlohaActivityReceiver.OpenCheckDelegate(recv_OpenCheckEvent);

      debout.WriteFunctionEnd("InitializeActivityReceiver");
    }

    string[] GetPartyNameText(OpenTableEventArgs a)
    {
      // Names over 24 characters that contain a space become two lines, split at the first space:
      // a 30-character name with its first space at index 5 yields a 5-character line and a
      // 24-character line. Shorter names, and long names without a space, stay one line; a null or
      // empty name yields no lines.
      if (!string.IsNullOrEmpty(a.GuestName))
      {
        if (a.GuestName.Length > 24 && a.GuestName.Contains(' '))
        {
          return new string[] { a.GuestName.Substring(0, a.GuestName.IndexOf(' ')), 
                                a.GuestName.Substring(a.GuestName.IndexOf(' ')+1)};
        }
        else
          return new string[] { a.GuestName };
      }
      else
        return new string[] { };
    }

    string GetPartySizeText(OpenTableEventArgs a)
    {
      // A zero or negative party size is reported as a guest-pad opening instead of a count.
      if (a.PartySize > 0)
        return string.Format("Party Size: {0}", a.PartySize);
      else
        return "Opened by Guest Pad";
    }

    ZallenixResult AddOpenItemsToCheck(OpenTableEventArgs a, IAlohaEntities alohaEntities, ICheckOps checkOps)
    {
      debout.WriteFunctionStartCustom("GMDebug", "AddOpenItemsToCheck");
      ZallenixResult result = new ZallenixResult();
      try
      {
        var nameText = this.GetPartyNameText(a);
        // Adds one open item per name line, each using the cached item for OpenItemId with zero
        // amounts; the first failure returns that result, so the size line is not added.
        foreach (var textLine in nameText)
        {
          debout.WriteCustom("GMDebug", "Adding open item with text {0}", textLine);
          int positionId;
          result = checkOps.AddOpenItem(GetItem(alohaEntities), textLine, 0, 0, out positionId);
          if (result.Code != AtgConnect.ErrorCodes.ErrorCode.Success)
            return debout.WriteFunctionReturningCustom("GMDebug", "AddOpenItemsToCheck", result);
        }


        var sizeText = GetPartySizeText(a);
        debout.WriteCustom("GMDebug", "Adding open item with text: {0}", sizeText);
        int positionId2;
        // When every name line succeeds, this size line's result is what the method returns.
        result = checkOps.AddOpenItem(GetItem(alohaEntities), sizeText, 0, 0, out positionId2);
      }
      catch (Exception ex)
      {
        debout.WriteException("AddOpenItemsToCheck", ex);
      }
      // If an exception is thrown, the result of the last completed call is returned. That result
      // starts as a fresh ZallenixResult.
      return debout.WriteFunctionReturningCustom("GMDebug", "AddOpenItemsToCheck", result);
    }

    IEnumerable<OpenTableEventArgs> WaitingEvents()
    {
      debout.WriteFunctionStartCustom("GMDebug", "WaitingEvents");
      List<OpenTableEventArgs> items;
      // Works over a copy so callers can remove and re-add entries while iterating; an entry
      // re-added during a pass is not seen again in that pass.
      lock (WaitList)
      {
        items = new List<OpenTableEventArgs>(WaitList);
      }
      debout.WriteCustom("GMDebug", "WaitList has {0} elements", items.Count);
      foreach (var item in items)
      {
        lock (CurrentlyProcessing)
        {
          // An entry already claimed by another running pass is skipped, not waited for.
          if (CurrentlyProcessing.Contains(item))
          {
            continue;
          }
          else
          {
            CurrentlyProcessing.Add(item);
          }
        }

        try
        {
          // Checked again because the entry may have left the list after the snapshot was taken,
          // for example through Remove or Move.
          if (WaitList.Contains(item))
          {
            debout.WriteCustom("GMDebug", "yielding {0}", item);
            yield return item;
          }
        }
        finally
        {
          // This is an iterator, so this runs only when the caller asks for the next item or
          // leaves its loop, by a break or an exception. The claim therefore lasts for the whole
          // body of the caller's loop for that party, and is released however that body ends.
          lock (CurrentlyProcessing)
          {
            CurrentlyProcessing.Remove(item);
          }
        }
      }
      // Logged only when the caller enumerates to the end.
      debout.WriteFunctionEndCustom("GMDebug", "WaitingEvents");
    }

    void recv_OpenCheckEvent(int termId, int EmployeeId, int QueueId, int TableId, int CheckId)
    {
      debout.WriteFunctionStartCustom("GMDebug", "recv_OpenCheckEvent", termId, EmployeeId, QueueId, TableId, CheckId);
      try
      {
        Terms.Get(termId,
        (alohaEntities) =>
        {
          InitializeTextConnectionEvent(alohaEntities);
          ITerminalOps termOps = alohaEntities.FindTerminalOps(termId);
          debout.WriteCustom("GMDebug", "termOps == null -> {0}", termOps == null);
          ITableOps tableOps = termOps.FindTable(TableId);
          debout.WriteCustom("GMDebug", "tableOps == null -> {0}", tableOps == null);
          // Waiting parties are matched on the table definition's id, not on the TableId the event
          // passes in, so that id is read from the table found on this terminal.
          int tableNum = tableOps.TableDef.Id;
          debout.WriteCustom("GMDebug", "tableNum == {0}", tableNum);
          Employee empDef = alohaEntities.FindEmployee(EmployeeId);
          debout.WriteCustom("GMDebug", "empDef == null -> {0}", empDef == null);

          debout.WriteCustom("GMDebug", "Find Table Number {0}", tableNum);

          // Each matching party is removed before work starts, so every failure path below must
          // put it back with Add.
          foreach (var waiting in WaitingEvents().Where(x => x.TableId == tableNum))
          {
            RemoveFromWaitList(waiting);
            ICheckOps checkOps = null;
            var bind = new ZallenixBind(debout);

            // If the check already holds an entry for OpenItemId, the party's items are taken to
            // be on it already and the party stays off the wait list without items being added
            // again.
            if (bind.Call(() => termOps.GetCheckOps(CheckId, out checkOps)))
            {
              try
              {
                var entries = checkOps.GetEntries();
                if (entries != null && entries.Count > 0)
                {
                  var alreadyThere = false;
                  foreach (var entry in entries)
                  {
                    if (entry.Itemdata.Id == OpenItemId)
                    {
                      debout.WriteCustom("GMDebug", LogSeverityLevel.Debug, "Item was already on check");
                      alreadyThere = true;
                      break;
                    }
                  }
                  if (alreadyThere)
                    continue;
                }
              }
              catch (Exception ex)
              {
                debout.WriteException("recv_OpenCheckEvent GetEntries", ex);
                // Failing to read the entries puts the party back on the wait list for a later
                // event.
                Add(waiting);
                continue;
              }
            }

            if (bind.Call(() => AddOpenItemsToCheck(waiting, alohaEntities, checkOps)))
            {
              // After the items are added the first seat is selected, any loyalty card is
              // assigned, and the check's MPCheckCode attribute is awaited with 300 passed to the
              // wait queue; the callback texts that code to the party.
              termOps.ChangeCurrentlySelectedSeat(1);
              this.AddLoyaltyCardToCheck(termOps.Id, empDef, checkOps, waiting.LoyaltyCard);
              this.attrWaitQueue.AddWaitEvent(termOps, checkOps.Id, "MPCheckCode", 300, (mpCheckCode) =>
              {
                this.SendSomeoneATextMessage(waiting.CellNumber, mpCheckCode);
              });
            }
            else
            {
              // When adding the items does not succeed, the party is re-queued.
              Add(waiting);
            }
          }
        });
      }
      catch (Exception ex)
      {
        debout.WriteException("recv_OpenCheckEvent", ex);
      }
      finally
      {
        debout.WriteFunctionEndCustom("GMDebug", "recv_OpenCheckEvent");
      }

    }


    /// <summary>
    /// Cached order mode 1, looked up on first use; a null result is looked up again on the next
    /// call.
    /// </summary>
    OrderMode mode;
    AtgConnect.OrderMode GetOrderMode(IAlohaEntities entities)
    {
      debout.WriteFunctionStart("GMDebug", "GetOrderMode");
      try
      {
        if (this.mode == null)
          mode = entities.FindOrderMode(1);

        return debout.WriteFunctionReturningCustom("GMDebug", "GetOrderMode", mode);
      }
      catch (Exception ex)
      {
        debout.WriteException("GetOrderMode", ex);
      }
      return debout.WriteFunctionReturningCustom("GMDebug", "GetOrderMode", (OrderMode)null);
    }

    Item item;


    /// <summary>
    /// Must be set before the first GetItem call, which caches the item; later changes do not
    /// refresh it, though recv_OpenCheckEvent's duplicate check compares entries against the
    /// current value.
    /// </summary>
    public int OpenItemId { get; set; }

    Item GetItem(IAlohaEntities entities)
    {
      debout.WriteFunctionStartCustom("GMDebug", "GetItem");
      try
      {
        if (this.item == null)
        {
          item = entities.FindItem(this.OpenItemId);
        }

        return debout.WriteFunctionReturningCustom("GMDebug", "GetItem", item);
      }
      catch (Exception ex)
      {
        debout.WriteException("GetItem", ex);
      }
      return debout.WriteFunctionReturningCustom("GMDebug", "GetItem", (Item)null);
    }

    TableDefinition GetTable(int tableNum, IAlohaEntities entities)
    {
      debout.WriteFunctionStartCustom("GMDebug", "GetTable", tableNum);
      
      try
      {
        // A null result is stored and returned from then on; an exception stores nothing and
        // returns null.
        if (!Tables.ContainsKey(tableNum))
        {
          Tables[tableNum] = entities.FindTableDefinition(tableNum);
        }
        return debout.WriteFunctionReturningCustom("GMDebug", "GetTable", Tables[tableNum]);
      }
      catch (Exception ex)
      {
        debout.WriteException("GetTable", ex);
      }
      return debout.WriteFunctionReturningCustom("GMDebug", "GetTable", (TableDefinition)null);
    }

    void recv_ClockInEvent(int termId, int EmployeeId, string EmpName, int JobcodeId, string JobName)
    {
      debout.WriteFunctionStartCustom("GMDebug", "recv_ClockInEvent", termId, EmployeeId, EmpName, JobcodeId, JobName);
      try
      {
        // Login and clock-in both retry the wait list for the employee who triggered them.
        TryToProcessWaitList(termId, EmployeeId);
      }
      catch (Exception ex)
      {
        debout.WriteException("recv_ClockInEvent", ex);
      }
      finally
      {
        debout.WriteFunctionEndCustom("GMDebug", "recv_ClockInEvent");
      }
    }

    void recv_LogInEvent(int termId, int EmployeeId, string Name)
    {
      debout.WriteFunctionStartCustom("GMDebug", "recv_LogInEvent", termId, EmployeeId, Name);
      try
      {
        TryToProcessWaitList(termId, EmployeeId);
      }
      catch (Exception ex)
      {
        debout.WriteException("recv_LogInEvent", ex);
      }
      finally
      {
        debout.WriteFunctionEndCustom("GMDebug", "recv_LogInEvent");
      }
    }

    void SendSomeoneATextMessage(string cellNumber, string code)
    {
      debout.WriteFunctionStart("SendSomeoneATextMessage");
      try
      {
        // Nothing is sent unless both the cell number and the format are present; the code fills
        // {0}, so a format without {0} sends fixed text.
        if (!string.IsNullOrEmpty(cellNumber)
            && !string.IsNullOrEmpty(this.TextMessageFormat))
        {
          var s = string.Format(TextMessageFormat, code);
          SendTextMessageEvent(cellNumber, s);
          debout.Write("Text Message Sent");
        }
        else
        {
          debout.Write(LogSeverityLevel.Warning, "No text message sent - either cellNumber was blank, TextMessageFormat was blank, or TextConnection was null");
          debout.Write(LogSeverityLevel.Warning, "cellNumber IsNullOrEmpty == {0}", string.IsNullOrEmpty(cellNumber));
          debout.Write(LogSeverityLevel.Warning, "TextMessageFormat == \"{0}\"", TextMessageFormat);
        }
      }
      catch (Exception ex)
      {
        debout.WriteException("SendSomeoneATextMessage", ex);
      }
      finally
      {
        debout.WriteFunctionEnd("SendSomeoneATextMessage");
      }
    }


    void AddLoyaltyCardToCheck(int termId, Employee employee, ICheckOps check, string loyaltyCard)
    {
      debout.WriteFunctionStart("AddLoyaltyCardToCheck", check.Id, loyaltyCard);
      try
      {
        // An empty card leaves the check unchanged.
        if (!string.IsNullOrEmpty(loyaltyCard))
        {
          var plugins = AtgSettings.Instance.GetSettingByKey("ZallenixPlugIns");

          // The plug-in setting picks the route: when TalleNoFreqLoyalty is true the card goes
          // through the loyalty client with a new GUID on every call; otherwise it is assigned on
          // the check with the employee id in all three employee fields.
          if (plugins.GetBoolValue("TalleNoFreqLoyalty", false))
          {
            debout.Write("Attempting to set loyalty card with Loyalty Interface");
            TermLoyaltys.Get(termId, (loyaltyClient) =>
            {
              try
              {
                loyaltyClient.AssignCard(Guid.NewGuid().ToString(),
                          check.Id, loyaltyCard, employee.Id,
                          new LoyaltyManagerOverride(),
                          new List<int>());
                debout.Write("AssignCard returned ");
              }
              catch (Exception ex)
              {
                debout.WriteException("AddLoyaltyCardToCheck.Get", ex);
              }
            });
          }
          else
          {
            debout.Write("Attempting to set loyalty card with ZallenixConnect");
            // The entities passed to this callback are not used; the assignment goes through the
            // check object given by the caller.
            Terms.Get(termId, (alohaEntities) =>
            {
              try
              {
                ZallenixResult result = check.AssignEFreqMember(loyaltyCard, string.Empty, employee.Id, employee.Id, employee.Id);
                debout.Write("AssignEFreqMember returned {0}", result);
              }
              catch (Exception ex)
              {
                debout.WriteException("AddLoyaltyCardToCheck.Get", ex);
              }
            });
          }
        }
      }
      catch (Exception ex)
      {
        debout.WriteException("AddLoyaltyCardToCheck", ex);
      }
      finally
      {
        debout.WriteFunctionEnd("AddLoyaltyCardToCheck");
      }
    }


    void TryToProcessWaitList(int termId, int EmployeeId)
    {
      Terms.Get(termId, (alohaEntities) =>
        {
          InitializeTextConnectionEvent(alohaEntities);
          debout.WriteFunctionStartCustom("GMDebug", "TryToProcessWaitList.Inner");
          ITerminalOps termOps = alohaEntities.FindTerminalOps(termId);
          debout.WriteCustom("GMDebug", "termOps == null -> {0}", termOps == null);
          Employee empDef = alohaEntities.FindEmployee(EmployeeId);
          debout.WriteCustom("GMDebug", "empDef == null -> {0}", empDef == null);

          IEmployeeOps empOps;
          ZallenixResult result = termOps.GetEmployeeOps(empDef, out empOps);
          debout.WriteCustom("GMDebug", "empOps == null -> {0}", empOps == null);
          debout.WriteCustom("GMDebug", "Result Code: {0}", result.Code);

          // Without employee ops for this employee nothing on the wait list is touched.
          if (result.Code != AtgConnect.ErrorCodes.ErrorCode.Success)
            return;

          int count = 0;
          // Only parties whose server resolves to this employee are taken, and only while that
          // employee is clocked in; ClockedIn is read again for each entry as it is filtered.
          foreach (OpenTableEventArgs waiting in WaitingEvents().Where(
            x => x.ServerInfo != null
             && x.ServerInfo.GetServerId(alohaEntities,debout) == EmployeeId
             && empOps.ClockedIn))
          {
            debout.WriteCustom("GMDebug", "In inner loop, count = {0}", count++);
            RemoveFromWaitList(waiting);
            ITableOps tabOps = null;
            ICheckOps checkOps = null;
            // A party whose table is already open is dropped from the wait list, not re-queued; an
            // error while checking counts as not open, so opening is attempted.
            if (!IsThisTableAlreadyOpen(waiting.TableId, alohaEntities, termOps))
            {
              TableDefinition tableDef = GetTable(waiting.TableId, alohaEntities);

              // The steps run in order: add the table, named from its lookup name and sized by the
              // party, add a check for this employee, add the items, select seat 1 and refresh the
              // display; the chain's result decides between finishing and re-queuing.
              if (new ZallenixBind(debout)
                .Call(() => termOps.AddTable(tableDef, string.Format("Table {0}", tableDef.LookupName), waiting.PartySize, out tabOps))
                .Call(() => empOps.AddCheck(tabOps, out checkOps))
                .Call(() => AddOpenItemsToCheck(waiting, alohaEntities, checkOps))
                .Call(() => termOps.ChangeCurrentlySelectedSeat(1))
                .Call(() => checkOps.RefreshCheckDisplay()))
              {
                debout.WriteCustom("GMDebug", "success was true.  yay.");
                // Loyalty assignment and the MPCheckCode text follow as in recv_OpenCheckEvent.
                AddLoyaltyCardToCheck(termOps.Id, empOps.Data, checkOps, waiting.LoyaltyCard);
                this.attrWaitQueue.AddWaitEvent(termOps, checkOps.Id, "MPCheckCode", 300, (mpCheckCode) =>
                {
                  this.SendSomeoneATextMessage(waiting.CellNumber, mpCheckCode);
                });
              }
              else
              {
                debout.WriteCustom("GMDebug", "success was false, will try again later");
                Add(waiting);
              }
            }
          }
          debout.WriteCustom("GMDebug", "Done after {0} times through loop", count);
          debout.WriteFunctionEndCustom("GMDebug", "TryToProcessWaitList.Inner");
        }
      );
    }


    public void Remove(int TableNumber)
    {
      debout.WriteFunctionStart("Remove", TableNumber);
      try
      {
        lock (WaitList)
        {
          // Removes only the first entry for the table number and returns at once, which also
          // keeps the foreach from running over a modified list.
          foreach (var item in WaitList)
          {
            if (item.TableId == TableNumber)
            {
              WaitList.Remove(item);
              return;
            }
          }
        }
      }
      catch (Exception ex)
      {
        debout.WriteException("Remove", ex);
      }
      finally
      {
        debout.WriteFunctionEnd("Remove");
      }
    }

    void RemoveFromWaitList(OpenTableEventArgs waiting)
    {
      debout.WriteFunctionStart("RemoveFromWaitList", waiting);
      try
      {
        lock (WaitList)
        {
          // Matches by the entry's Equals, so it removes that specific entry and is not keyed by
          // table number.
          if (WaitList.Contains(waiting))
          {
            debout.Write("Removed");
            WaitList.Remove(waiting);
          }
          else
          {
            debout.Write("Was not in list, did not remove");
          }

        }
      }
      catch (Exception ex)
      {
        debout.WriteException("RemoveFromWaitList", ex);
      }
      finally
      {
        debout.WriteFunctionEnd("RemoveFromWaitList");
      }
    }

    public virtual void Add(OpenTableEventArgs a)
    {
      debout.WriteFunctionStart("Add", a);
      try
      {
        lock (WaitList)
        {
          //I like this idea, but, if I need to support multiple parties at a table,
          //this will not work.
          foreach (var item in WaitList)
          {
            // Breaks right after removing so the foreach does not continue over the changed list;
            // the new entry always goes at the end.
            if (item.TableId == a.TableId)
            {
              WaitList.Remove(item);
              break;
            }
          }
          debout.Write("Added to the WaitList");
          WaitList.Add(a);
        }
      }
      catch (Exception ex)
      {
        debout.WriteException("Add", ex);
      }
      finally
      {
        debout.WriteFunctionEnd("Add");
      }
    }

    private bool IsThisTableAlreadyOpen(int TableId, IAlohaEntities alohaEntities, ITerminalOps termOps)
    {
      debout.WriteFunctionStart("IsThisTableAlreadyOpen", TableId);
      try
      {
        TableDefinition tableDef = GetTable(TableId, alohaEntities);
        // A missing table definition, an error result or an exception all report the table as not
        // open.
        if (tableDef != null)
        {
          Boolean isOpen;
          ZallenixResult results = termOps.IsTableOpen(tableDef, out isOpen);
          if (results.Code == AtgConnect.ErrorCodes.ErrorCode.Success)
            return debout.WriteFunctionReturning("IsThisTableAlreadyOpen", isOpen);
          else
            debout.Write(LogSeverityLevel.Error, "Error while checking if table is open: {0}", results.Message);
        }
      }
      catch (Exception ex)
      {
        debout.WriteException("IsThisTableAlreadyOpen", ex);
      }
      return debout.WriteFunctionReturning("IsThisTableAlreadyOpen", false);
    }


    public void Dispose()
    {
      // Stops the activity connection's monitor, then disposes both connection managers.
      this.activityConnection.StopMonitor();
      Terms.Dispose();
      TermLoyaltys.Dispose();
    }

  }
}
