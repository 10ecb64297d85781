/*
 * Carries out entry-level operations on a check through the Aloha COM interfaces: holding items
 * for later firing, moving entries between seats, rebuilding and re-adding entries, adding,
 * replacing and deleting modifiers, voiding, repeating entries, and applying, deleting and reading
 * comps. Most multi-entry operations follow one pattern. They clear the terminal's entry
 * selection, select each target entry by id, then issue a call that acts on that selection, so the
 * selection is per-terminal state these calls overwrite. Most public methods trace their start and
 * build a default AtgResult. A COMException is handed to AlohaConnectError with that result, while
 * any other exception becomes a new AtgResult. The methods taking an Entry by ref reload the
 * check's entries afterwards and give back the fresh Entry found by id.
 */
using AtgConnect;
using TelteBex;
using AtgConnect.Helpers;
using AlohaFOHLib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace AtgConnect
{
  internal partial class CheckOps : OpsBase, ICheckOps
  {
    #region Methods

    #region Hold/Fire Items

    /// <summary>
    /// Hold all entries on the check for fire later.
    /// </summary>
    public AtgResult HoldAllItems()
    {
      // Holds the check's unordered entries without building a selection first; the final argument
      // is 0 here, while HoldItems(List<Entry>) passes 1 after selecting its entries.
      Debout.WriteFunctionStart(FunctionTracing.Level.Public, "HoldAllItems");
      AtgResult res = new AtgResult();
      IFenviviaFuncs17 fenvivia = AlohaConnectFactory.GetFenviviaFuncs();
      try
      {
        fenvivia.HoldUnorderedEntriesOnCheck(_terminal.Id, this.Id, 0);
      }
      catch (COMException ex)
      {
        // HandleExceptionResult is given res rather than replacing it, so the COM error is
        // reported on the same result object that the traced return below hands back.
        AlohaConnectError.HandleExceptionResult("CheckOps.HoldAllItems", res, ex);
      }
      catch (Exception ex)
      {
        Debout.WriteException("CheckOps.HoldAllItems", ex, "HoldAllItems", 660);

        // Non-COM failures replace res entirely with a result built from the exception.
        res = new AtgResult(ex);
      }
      return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "HoldAllItems", res);
    }

    /// <summary>
    /// Sets the Hold for a specific amount of time.
    /// </summary>
    public AtgResult HoldAllItems(int holdMinutes, OrderMode orderMode)
    {
      Debout.WriteFunctionStart(FunctionTracing.Level.Public, "HoldAllItems", new object[] { holdMinutes, orderMode });
      AtgResult res = new AtgResult();
      IFenviviaFuncs17 fenvivia = AlohaConnectFactory.GetFenviviaFuncs();
      // The as-cast yields null when the API object lacks IARadApi9; SetHoldTime then throws and
      // the general catch reports it as a failed result.
      IARadApi9 v2 = AlohaConnectFactory.GetARadApi() as IARadApi9;
      try
      {
        // Clears whatever the terminal had selected, so only the entries chosen below receive the
        // hold time.
        fenvivia.DeselectAllEntries(_terminal.Id);

        IList<Entry> entries = GetEntries();
        foreach (var entry in entries)
        {
          // Only entries in exactly the UNORDERED mode are selected; entries in UNORDEREDHOLD,
          // UNORDEREDHELD or any ordered mode are not.
          if (entry.Mode == (uint)Entry.EntryMode.Modetype.UNORDERED)
            fenvivia.SelectEntry(_terminal.Id, this.Id, (int)entry.Id);
        }


        // SetHoldTime acts on the selection just built, using the given minutes and the order
        // mode's Id.
        v2.SetHoldTime(_terminal.Id, Id, (int)holdMinutes, orderMode.Id);
      }
      catch (COMException ex)
      {
        AlohaConnectError.HandleExceptionResult("CheckOps.HoldAllItems", res, ex);
      }
      catch (Exception ex)
      {
        Debout.WriteException("CheckOps.HoldAllItems", ex, "HoldAllItems", 693);

        res = new AtgResult(ex);
      }
      return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "HoldAllItems", res);
    }

    /// <summary>
    /// Sets the selected entries to be held for fire later.
    /// </summary>
    public AtgResult HoldItems(List<Entry> entries)
    {
      Debout.WriteFunctionStart(FunctionTracing.Level.Public, "HoldItems", new object[]{ entries });
      AtgResult res = new AtgResult();
      IFenviviaFuncs17 fenvivia = AlohaConnectFactory.GetFenviviaFuncs();
      try
      {
        // The selection is reset, rebuilt from the caller's list, used by the hold call, and reset
        // again so no selection is left on the terminal for later operations.
        fenvivia.DeselectAllEntries(_terminal.Id);
        foreach (Entry entry in entries)
        {
          fenvivia.SelectEntry(_terminal.Id, Id, entry.Id);
        }
        fenvivia.HoldUnorderedEntriesOnCheck(_terminal.Id, Id, 1);
        fenvivia.DeselectAllEntries(_terminal.Id);
      }
      catch (COMException ex)
      {
        AlohaConnectError.HandleExceptionResult("CheckOps.HoldItems", res, ex);
      }
      catch (Exception ex)
      {
        Debout.WriteException("CheckOps.HoldItems", ex, "HoldItems", 721);

        res = new AtgResult(ex);
      }
      return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "HoldItems", res);
    }

    /// <summary>
    /// Sets the selected entries to be held for fire later for the specified holdMinutes in the specified Order mode
    /// </summary>
    public AtgResult HoldItems(List<Entry> entries, int holdMinutes, OrderMode orderMode)
    {

      Debout.WriteFunctionStart(FunctionTracing.Level.Public, "HoldItems", new object[] { entries, holdMinutes, orderMode });

      AtgResult res = new AtgResult();
      IFenviviaFuncs17 fenvivia = AlohaConnectFactory.GetFenviviaFuncs();
      IARadApi9 v2 = AlohaConnectFactory.GetARadApi() as IARadApi9;
      try
      {
        fenvivia.DeselectAllEntries(_terminal.Id);
        foreach (Entry entry in entries)
        {
          fenvivia.SelectEntry(_terminal.Id, Id, entry.Id);
        }
        // Unlike HoldAllItems(int, OrderMode), every listed entry is selected whatever its mode
        // before the hold time is set.
        v2.SetHoldTime(_terminal.Id, Id, (int)holdMinutes, orderMode.Id);
        fenvivia.DeselectAllEntries(_terminal.Id);
      }
      catch (COMException ex)
      {
        AlohaConnectError.HandleExceptionResult("CheckOps.HoldItems", res, ex);
      }
      catch (Exception ex)
      {
        Debout.WriteException("CheckOps.HoldItems", ex, "HoldItems", 750);

        res = new AtgResult(ex);
      }
      return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "HoldItems", res);

    }
    #endregion

    #region Move Entries

    /// <summary>
    /// Moves a single entry from its current seat to a new one given the new seat number
    /// </summary>
    public AtgResult MoveEntryToNewSeat(Entry entry, int newSeat)
    {
      Debout.WriteFunctionStart(FunctionTracing.Level.Public, "MoveEntryToNewSeat", new object[] { entry, newSeat });
      AtgResult res = new AtgResult();
      IARadApi9 v2 = AlohaConnectFactory.GetARadApi() as IARadApi9;
      try
      {
        Debout.Write(3, "Moving entry id {0} from seat {1} to seat {2}", entry.Id, entry.Seat, newSeat);
        // The entry's current seat is passed as the source seat alongside the entry id; Seat is
        // unsigned and cast to int for the call.
        v2.SplitSeatMoveSelection(_terminal.Id, this.Id, (int)entry.Seat, newSeat, entry.Id);
      }
      catch (COMException ex)
      {
        AlohaConnectError.HandleExceptionResult("CheckOps.MoveEntryToNewSeat", res, ex);
      }
      catch (Exception ex)
      {
        Debout.WriteException("CheckOps.MoveEntryToNewSeat", ex, "MoveEntryToNewSeat", 772);

        res = new AtgResult(ex);
      }
      return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "MoveEntryToNewSeat", res);
    }
    /// <summary>
    /// Moves the selected entries from their current seats to a new one given the new Seat number
    /// </summary>
    public AtgResult MoveEntriesToNewSeat(IList<Entry> entries, int newSeat)
    {
      Debout.WriteFunctionStart(FunctionTracing.Level.Public, "MoveEntriesToNewSeat", new object[] { entries, newSeat });
      AtgResult res = new AtgResult();
      IARadApi9 v2 = AlohaConnectFactory.GetARadApi() as IARadApi9;
      try
      {
        Debout.Write(3, "Processing {0} entries",entries.Count);
        // Each entry is moved by its own call; if one call throws, entries moved earlier stay
        // moved, the remaining ones are not attempted, and the result reports only that failure.
        foreach (Entry entry in entries)
        {
          Debout.Write(3, "Moving entry id {0} from seat {1} to seat {2}", entry.Id, entry.Seat, newSeat);
          v2.SplitSeatMoveSelection(_terminal.Id, Id, (int)entry.Seat, newSeat, entry.Id);
        }
      }
      catch (COMException ex)
      {
        AlohaConnectError.HandleExceptionResult("CheckOps.MoveEntriesToNewSeat", res, ex);
      }
      catch (Exception ex)
      {
        Debout.WriteException("CheckOps.MoveEntriesToNewSeat", ex, "MoveEntriesToNewSeat", 798);

        res = new AtgResult(ex);
      }
      return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "MoveEntriesToNewSeat", res);
    }
    #endregion

    #region Modify Entry
    /// <summary>
    /// Returns true as soon as one entry of Item type is found in any of the three unordered modes.
    /// An empty check gives false, and an exception while reading entries is logged and also gives
    /// false.
    /// </summary>
    public bool AreUnorderedItemsOnCheck()
    {
      Debout.WriteFunctionStart(FunctionTracing.Level.Public, "AreUnorderedItemsOnCheck");
      bool hasUnordered = false;
      try
      {
        IList<Entry> entries = GetEntries();
        foreach (Entry entry in entries)
        {
          // Modifier and other non-Item entries are ignored even when they are unordered.
          if (entry.Type == (uint)Entry.EntryType.Item && (entry.Mode == (uint)Entry.EntryMode.Modetype.UNORDERED || entry.Mode == (uint)Entry.EntryMode.Modetype.UNORDEREDHOLD || entry.Mode == (uint)Entry.EntryMode.Modetype.UNORDEREDHELD))
          {
            hasUnordered = true;
            break;
          }
        }
      }
      catch (Exception ex)
      {
        Debout.WriteException("AreUnorderedItemsOnCheck", ex, "AreUnorderedItemsOnCheck", 827);
      }
      return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "AreUnorderedItemsOnCheck", hasUnordered);
    }

    /// <summary>
    /// Prepares an Item for editing from a top-level entry, with its modifier list rebuilt from the
    /// entry's modifier entries. Entries with a nonzero Level are refused with code -1 and item
    /// left null; that early return skips the traced return. There is no try block, so exceptions
    /// from the rebuild reach the caller.
    /// </summary>
    public AtgResult GetEntryToModify(Entry entry, out Item item)
    {
      Debout.WriteFunctionStart(FunctionTracing.Level.Public, "GetEntryToModify");
      item = null;
      AtgResult res = new AtgResult();
      if (entry.Level != 0)
      {
        res.Code = -1;
        res.Message = "Must Select Parent Entry";
        res.UserMessage = res.Message;
        return res;
      }
      // The Item comes from entry.Itemdata, and its Modifiers list is emptied before the rebuild,
      // so anything it held beforehand is dropped.
      item = entry.Itemdata;
      item.Modifiers.Clear();
      AddEntryModifiers(item, entry.Modifiers);
      return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "GetEntryToModify", res);
    }

    /// <summary>
    /// Rebuilds item.Modifiers depth first: each modifier entry's own Item is filled from that
    /// entry's sub-modifiers before its ModifierItem, found on the parent item, takes those
    /// results. Example: one modifier entry with item id 12 and one sub-modifier first recurses to
    /// give the id-12 Item one ModifierItem. That one is then copied into the ModifierItem returned
    /// by FindModifierItem(12), which is added to the parent. A modifier with no sub-modifiers
    /// yields a ModifierItem with an empty list.
    /// </summary>
    private void AddEntryModifiers(Item item, IList<Entry> Modifiers)
    {
      item.Modifiers.Clear();
      foreach (Entry e in Modifiers)
      {
        Item cm = e.Itemdata;
        AddEntryModifiers(cm, e.Modifiers);
        // The lookup runs on the parent item by the modifier's item id; a null result makes the
        // next line throw.
        ModifierItem mi = item.FindModifierItem((int)e.Itemdata.Id);
        // Clearing first makes mi hold exactly the rebuilt sub-modifiers, whatever it held before.
        mi.Modifiers.Clear();
        mi.Modifiers.AddRange(cm.Modifiers);
        item.Modifiers.Add(mi);

      }
    }

    /// <summary>
    /// Replaces an entry by voiding it and adding item back as a new entry on the same seat, then
    /// points the caller's ref entry at the new one. The seat and open-item flag are captured
    /// before DeleteEntry because the later steps need to know how the old entry was entered.
    /// </summary>
    public AtgResult ModifyEntry(ref Entry entry, Item item)
    {
      Debout.WriteFunctionStart(FunctionTracing.Level.Public, "ModifyEntry", new object[] { entry, item });
      uint seat = entry.Seat;
      // An entry counts as an open item when its Itemdata asks for a description or a price; a
      // null Itemdata makes it not open, which also keeps the Itemdata reads in the open branch
      // from meeting null.
      bool bOpenItem = (entry.Itemdata != null) && (entry.Itemdata.AskForDescription || entry.Itemdata.AskPrice);
      // DeleteEntry runs outside the try; a nonzero code from it returns at once and nothing is
      // added.
      AtgResult res = DeleteEntry(entry); // Theory here, remove this item and put a new one on the seat.
      try
      {
        if (res.Code != 0)
          return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "ModifyEntry", res);

        int id;

        // Three ways to re-add are tried in order: open item, then a related item when Menu is
        // nonzero (re-added with its Menu and Origin), then a plain item on the seat; each sets id
        // to the new entry's id.
        if (bOpenItem) // Open Item
        {
          // Seat 0 takes the overload without a seat. The description is carried over only when
          // the item asks for one, and the old Price is reused: seat 3 with AskForDescription
          // false sends an empty description, the old Price and seat 3.
          if (seat > 0)
            res = AddOpenItem(item,
                              entry.Itemdata.AskForDescription ? entry.DispName : string.Empty,
                              entry.Price,
                              (int)seat,
                              out id);
          else
            res = AddOpenItem(item,
                              entry.Itemdata.AskForDescription ? entry.DispName : string.Empty,
                              entry.Price,
                              out id);
        }
        else if (entry.Menu != 0) // Related item
          res = AddItem(item,
                        (int)seat,
                        (int)entry.Menu,
                        (int)entry.Origin,
                        out id);
        else
          res = AddItem(item, (int)seat, out id); // Regular Item

        // When the re-add fails the old entry has already been voided, so the check is left
        // without it and entry still refers to the voided one.
        if (res.Code != 0)
          return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "ModifyEntry", res);

        // Entries are reloaded so entry is replaced by the freshly read object for the new id.
        IList<Entry> tentries = GetEntries();

        entry = HelperFunctions.FindEntryById(id, tentries);
      }
      catch (Exception ex)
      {
        Debout.WriteException("", ex, "ModifyEntry", 920);
        res = new AtgResult(ex);
      }

      return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "ModifyEntry", res);
    }

    #endregion

    #region Modifiers

    /// <summary>
    /// Convenience overload that discards the new modifier entry's id.
    /// </summary>
    public AtgResult AddModifier(ref Entry entry, ModifierItem newModifier)
    {
      int id;
      return AddModifier(ref entry, newModifier, out id);
    }
    /// <summary>
    /// Add a modifier
    /// </summary>
    public AtgResult AddModifier(ref Entry entry, ModifierItem newModifier, out int newEntryId)
    {
      Debout.WriteFunctionStart(FunctionTracing.Level.Public, "AddModifier", new object[] { entry, newModifier });
      AtgResult res = new AtgResult();
      newEntryId = 0;
      try
      {
        SybeDorModifiers md = AlohaConnectFactory.GetARadApi() as SybeDorModifiers;
        // A null cast means the loaded Aloha API lacks SybeDorModifiers, which is reported as code -1
        // rather than thrown.
        if (md != null)
        {
          // When PriceMethod is 0 the MAKE_FENVIVIA_FIND_THE_PRICE value is sent as the price; any
          // other PriceMethod sends newModifier.Price converted to double.
          double price = MAKE_FENVIVIA_FIND_THE_PRICE;
          if (newModifier.PriceMethod != 0)
          {
            price = Convert.ToDouble(newModifier.Price);
          }
          // The modifier is attached under entry.Id in newModifier's ModGroupId. The returned new
          // modifier entry id is stored before the reload, so it stays set even if the reload
          // throws.
          newEntryId = md.AddModifier(_terminal.Id, this.Id, entry.Id,
            newModifier.ModGroupId, newModifier.ItemId, newModifier.OpenModName,
            price, newModifier.ModCode);
          // The parent entry is reloaded by its own id, not the new modifier's, so the caller's
          // ref receives the parent with its modifier list as now read from the check.
          IList<Entry> tentries = GetEntries();
          int tid = entry.Id;
          entry = HelperFunctions.FindEntryById(tid, tentries);
        }
        else
        {
          Debout.Write(LogSeverityLevel.Warning, "SybeDorModifiers Interface not found!");
          res = new AtgResult(-1, "SybeDorModifers Interface not found", "Wrong Aloha Version", false);
        }
      }
      catch (COMException ex)
      {
        AlohaConnectError.HandleExceptionResult("CheckOps.AddModifier", res, ex);
      }
      catch (Exception ex)
      {
        Debout.WriteException("CheckOps.AddModifier", ex, "AddModifier", 969);

        res = new AtgResult(ex);
      }
      return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "AddModifier", res);
    }

    /// <summary>
    /// Removes the modifier entry identified by entry.Id. Unlike AddModifier and ReplaceModifier it
    /// takes no ref and does not reload, so a caller's Entry objects keep the old modifier list
    /// until reloaded.
    /// </summary>
    public AtgResult DeleteModifier(Entry entry)
    {
      Debout.WriteFunctionStart(FunctionTracing.Level.Public, "DeleteModifier", new object[] { entry });
      AtgResult res = new AtgResult();
      try
      {
        SybeDorModifiers md = AlohaConnectFactory.GetARadApi() as SybeDorModifiers;
        if (md != null)
        {
          md.DeleteModifier(_terminal.Id, this.Id, entry.Id);
        }
        else
        {
          Debout.Write(LogSeverityLevel.Warning, "SybeDorModifiers Interface not found!");
          res = new AtgResult(-1, "SybeDorModifers Interface not found", "Wrong Aloha Version", false);
        }

      }
      catch (COMException ex)
      {
        AlohaConnectError.HandleExceptionResult("CheckOps.DeleteModifier", res, ex);
      }
      catch (Exception ex)
      {
        Debout.WriteException("CheckOps.DeleteModifier", ex, "DeleteModifier", 1001);

        res = new AtgResult(ex);
      }
      return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "DeleteModifier", res);
    }

    public AtgResult ReplaceModifier(ref Entry entry, ModifierItem newModifier)
    {
      Debout.WriteFunctionStart(FunctionTracing.Level.Public, "AddModifier", new object[] { entry, newModifier });
      AtgResult res = new AtgResult();

      try
      {
        SybeDorModifiers md = AlohaConnectFactory.GetARadApi() as SybeDorModifiers;
        if (md != null)
        {
          // Same price choice as AddModifier: the MAKE_FENVIVIA_FIND_THE_PRICE value unless
          // PriceMethod is nonzero.
          double price = MAKE_FENVIVIA_FIND_THE_PRICE;
          if (newModifier.PriceMethod != 0)
          {
            price = Convert.ToDouble(newModifier.Price);
          }
          Item item = entry.Itemdata;
          if (item != null)
          {
            ModifierGroup mg = item.FindModifierGroup(newModifier.ItemId);
            if (mg == null)
            {
              Debout.Write(LogSeverityLevel.Debug, "Unable to find ModGroup for {0}", item.Id);
            }
          }
          else
          {
            Debout.Write(LogSeverityLevel.Debug, "Entry had no ItemData!");
          }            
          // The replacement is keyed by entry.Id and newModifier.ItemId; no mod group id is
          // passed, unlike AddModifier.
          md.ReplaceModifier(_terminal.Id, Id, entry.Id, newModifier.ItemId, newModifier.OpenModName, price, newModifier.ModCode);
          // entry is reloaded by the same id so the caller's ref reflects the replaced modifier.
          IList<Entry> tentries = GetEntries();
          int tid = entry.Id;
          entry = HelperFunctions.FindEntryById(tid, tentries);
        }
        else
        {
          Debout.Write(LogSeverityLevel.Warning, "SybeDorModifiers Interface not found!");
          res = new AtgResult(-1, "SybeDorModifers Interface not found", "Wrong Aloha Version", false);
        }
      }
      catch (COMException ex)
      {
        AlohaConnectError.HandleExceptionResult("CheckOps.AddModifier", res, ex);
      }
      catch (Exception ex)
      {
        Debout.WriteException("CheckOps.AddModifier", ex, "ReplaceModifier", 1063);

        res = new AtgResult(ex);
      }
      return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "AddModifier", res);
    }
    #endregion


    #region Void Entries

    /// <summary>
    /// Voids an entry with reason id 0; ModifyEntry relies on this result's code to decide whether
    /// to re-add. A non-COM exception returns a new result directly, skipping the traced return.
    /// </summary>
    public AtgResult DeleteEntry(Entry entry)
    {
      Debout.WriteFunctionStart(FunctionTracing.Level.Public, "DeleteEntry", new object[] { entry });
      AtgResult res = new AtgResult();
      IFenviviaFuncs fenvivia = AlohaConnectFactory.GetFenviviaFuncs();
      try
      {
        fenvivia.VoidItem(_terminal.Id, Id, entry.Id, 0);
      }
      catch (COMException ex)
      {
        AlohaConnectError.HandleExceptionResult("CheckOps.DeleteEntry", res, ex);
      }
      catch (Exception ex)
      {
        Debout.WriteException("CheckOps.DeleteEntry", ex, "DeleteEntry", 1085);

        return new AtgResult(ex);
      }
      return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "DeleteEntry", res);
    }

    /// <summary>
    /// Same void as DeleteEntry, but passes reason.Id instead of 0.
    /// </summary>
    public AtgResult VoidEntry(Entry entry, Reason reason)
    {
      Debout.WriteFunctionStart(FunctionTracing.Level.Public, "VoidEntry", new object[] { entry, reason });
      AtgResult res = new AtgResult();
      IFenviviaFuncs fenvivia = AlohaConnectFactory.GetFenviviaFuncs();
      try
      {
        fenvivia.VoidItem(_terminal.Id, Id, entry.Id, reason.Id);
      }
      catch (COMException ex)
      {
        AlohaConnectError.HandleExceptionResult("CheckOps.VoidEntry", res, ex);
      }
      catch (Exception ex)
      {
        Debout.WriteException("CheckOps.VoidEntry", ex, "VoidEntry", 1106);

        return new AtgResult(ex);
      }
      return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "VoidEntry", res);
    }
    /// <summary>
    /// Voids one entry under the manager's id. manager and reason are read inside the try, so a
    /// null either way ends in the general catch as a failed result.
    /// </summary>
    public AtgResult VoidEntryMgr(Entry entry, Employee manager, Reason reason)
    {
      Debout.WriteFunctionStart(FunctionTracing.Level.Public, "VoidEntryMgr", new object[] { entry, manager, reason });
      AtgResult res = new AtgResult();
      IFenviviaFuncs17 fenvivia = AlohaConnectFactory.GetFenviviaFuncs();
      try
      {
        fenvivia.ManagerVoidItem(_terminal.Id, manager.Id, Id, entry.Id, reason.Id);
      }
      catch (COMException ex)
      {
        AlohaConnectError.HandleExceptionResult("CheckOps.VoidEntryMgr", res, ex);
      }
      catch (Exception ex)
      {
        Debout.WriteException("CheckOps.VoidEntryMgr", ex, "VoidEntryMgr", 1127);

        return new AtgResult(ex);
      }
      return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "VoidEntryMgr", res);
    }
    /// <summary>
    /// Builds the terminal selection from the list and voids all of it in one VoidSelectedItems
    /// call. entries.Count is read for tracing before the try, so a null list throws to the caller
    /// instead of producing a result.
    /// </summary>
    public AtgResult VoidEntries(IList<Entry> entries, Reason reason)
    {
      Debout.WriteFunctionStart(FunctionTracing.Level.Public, "VoidEntry", new object[] { entries.Count, reason });
      AtgResult res = new AtgResult();
      // A null cast means the API lacks IFenviviaFuncs20, which is needed for voiding a selection in
      // one call.
      IFenviviaFuncs20 fenvivia = AlohaConnectFactory.GetFenviviaFuncs() as IFenviviaFuncs20;
      try
      {
        if (fenvivia != null)
        {
          fenvivia.DeselectAllEntries(_terminal.Id);
          foreach (Entry entry in entries)
          {
            fenvivia.SelectEntry(_terminal.Id, Id, entry.Id);
          }
          fenvivia.VoidSelectedItems(_terminal.Id, Id, reason.Id);
        }
        else
        {
          Debout.Write(LogSeverityLevel.Warning, "IFenviviaFuncs20 Interface not found!");
          res = new AtgResult(-1, "IFenviviaFuncs20 Interface not found", "Wrong Aloha Version", false);
        }

      }
      catch (COMException ex)
      {
        AlohaConnectError.HandleExceptionResult("CheckOps.VoidEntry", res, ex);
      }
      catch (Exception ex)
      {
        Debout.WriteException("CheckOps.VoidEntry", ex, "VoidEntries", 1163);

        return new AtgResult(ex);
      }
      return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "VoidEntry", res);
    }
    /// <summary>
    /// Manager form of VoidEntries: the same selection steps precede ManagerVoidSelectedItems with
    /// manager.Id, and entries must be non-null because its Count is read before the try.
    /// </summary>
    public AtgResult VoidEntriesMgr(IList<Entry> entries, Employee manager, Reason reason)
    {
      Debout.WriteFunctionStart(FunctionTracing.Level.Public, "VoidEntryMgr", new object[] { entries.Count, manager, reason });
      AtgResult res = new AtgResult();
      IFenviviaFuncs20 fenvivia = AlohaConnectFactory.GetFenviviaFuncs() as IFenviviaFuncs20;
      try
      {
        if (fenvivia != null)
        {
          fenvivia.DeselectAllEntries(_terminal.Id);
          foreach (Entry entry in entries)
          {
            fenvivia.SelectEntry(_terminal.Id, Id, entry.Id);
          }
          fenvivia.ManagerVoidSelectedItems(_terminal.Id, manager.Id, Id, reason.Id);
        }
        else
        {
          Debout.Write(LogSeverityLevel.Warning, "IFenviviaFuncs20 Interface not found!");
          res = new AtgResult(-1, "IFenviviaFuncs20 Interface not found", "Wrong Aloha Version", false);
        }
      }
      catch (COMException ex)
      {
        AlohaConnectError.HandleExceptionResult("CheckOps.VoidEntryMgr", res, ex);
      }
      catch (Exception ex)
      {
        Debout.WriteException("CheckOps.VoidEntryMgr", ex, "VoidEntriesMgr", 1199);

        return new AtgResult(ex);
      }
      return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "VoidEntryMgr", res);
    }
    #endregion

    #region Comps & Discounts
    /// <summary>
    /// Selects the listed entries, then asks IARadQuantityCheckItem to repeat the selection count
    /// times. The repeat call is keyed by TableId rather than the check Id used for selection, and
    /// a null cast makes it throw into the general catch.
    /// </summary>
    public AtgResult RepeatEntries(List<Entry> entries, int count)
    {
      Debout.WriteFunctionStart(FunctionTracing.Level.Public, "RepeatEntries", new object[] { entries, count });
      AtgResult res = new AtgResult();
      IFenviviaFuncs17 fenvivia = AlohaConnectFactory.GetFenviviaFuncs();
      IARadQuantityCheckItem qcheck = AlohaConnectFactory.GetARadApi() as IARadQuantityCheckItem;
      try
      {
        fenvivia.DeselectAllEntries(_terminal.Id);
        foreach (Entry entry in entries)
        {
          fenvivia.SelectEntry(_terminal.Id, Id, entry.Id);
        }
        qcheck.RepeatSelectedEntries(_terminal.Id, TableId, count);
      }
      catch (COMException ex)
      {
        AlohaConnectError.HandleExceptionResult("CheckOps.RepeatEntries", res, ex);
      }
      catch (Exception ex)
      {
        Debout.WriteException("CheckOps.RepeatEntries", ex, "RepeatEntries", 1227);

        res = new AtgResult(ex);
      }
      return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "RepeatEntries", res);
    }
    /// <summary>
    /// Overload that discards the comp id.
    /// </summary>
    public AtgResult ApplyComp(CompType comp, Employee manager, double amount, string unit, string name, IList<Entry> entries)
    {
      int id;
      return ApplyComp(comp, manager, amount, unit, name, entries, out id);
    }
    /// <summary>
    /// Applies a comp to the selection built from entries under the manager's id, passing amount,
    /// unit and name through unchanged. compId receives the value ApplyComp returns and stays 0 if
    /// any earlier step fails.
    /// </summary>
    public AtgResult ApplyComp(CompType comp, Employee manager, double amount, string unit, string name, IList<Entry> entries, out int compId)
    {
      Debout.WriteFunctionStart(FunctionTracing.Level.Public, "ApplyComp", new object[] { comp, manager, amount, unit, name, entries });
      AtgResult res = new AtgResult();
      IFenviviaFuncs17 fenvivia = AlohaConnectFactory.GetFenviviaFuncs();
      compId = 0;
      try
      {
        // StoreItems is called before the selection is touched; if it throws, no comp is applied.
        StoreItems();
        fenvivia.DeselectAllEntries(_terminal.Id);
        foreach (Entry entry in entries)
        {
          fenvivia.SelectEntry(_terminal.Id, Id, entry.Id);
        }
        compId = fenvivia.ApplyComp(_terminal.Id, manager.Id, Id, comp.Id, amount, unit, name);
      }
      catch (COMException ex)
      {
        AlohaConnectError.HandleExceptionResult("CheckOps.ApplyComp", res, ex);
      }
      catch (Exception ex)
      {
        Debout.WriteException("CheckOps.ApplyComp", ex, "ApplyComp", 1269);

        return new AtgResult(ex);
      }
      return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "ApplyComp", res);
    }
    /// <summary>
    /// Removes a comp from this check by the CheckComp's Id under the manager's id; GetComps fills
    /// that Id from each comp's ID value.
    /// </summary>
    public AtgResult DeleteComp(CheckComp comp, Employee manager)
    {
      Debout.WriteFunctionStart(FunctionTracing.Level.Public, "DeleteComp", new object[] {comp, manager});
      AtgResult res = new AtgResult();
      IFenviviaFuncs17 fenvivia = AlohaConnectFactory.GetFenviviaFuncs();
      try
      {
        fenvivia.DeleteComp(_terminal.Id, manager.Id, Id, comp.Id);
      }
      catch (COMException ex)
      {
        AlohaConnectError.HandleExceptionResult("CheckOps.DeleteComp", res, ex);
      }
      catch (Exception ex)
      {
        Debout.WriteException("CheckOps.DeleteComp", ex, "DeleteComp", 1290);

        return new AtgResult(ex);
      }
      return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "DeleteComp", res);
    }

    /// <summary>
    /// Collects the ID value of each object in obj's child enumeration named by comEnum. Any
    /// exception is swallowed and the ids gathered so far are returned, so a failure part way
    /// yields a partial list and one at the start an empty list.
    /// </summary>
    static List<int> GetInternalItemIds(AlohaFOHLib.FenviviaObject obj, COMEnums comEnum)
    {
      List<int> ids = new List<int>();
      try
      {
        FenviviaEnum enumeration = obj.GetEnum((int)comEnum);
        foreach (AlohaFOHLib.FenviviaObject entryObj in enumeration)
        {
          int id = entryObj.GetLongVal("ID");
          ids.Add(id);
        }
      }
      catch (Exception)
      {
      }
      return ids;
    }
    /// <summary>
    /// Reads every comp on the check into CheckComp objects. A COMException is dropped without
    /// logging and other exceptions are logged; either way the comps read before the failure are
    /// returned. A check with no comps yields an empty list.
    /// </summary>
    public IList<CheckComp> GetComps()
    {
      Debout.WriteFunctionStart(FunctionTracing.Level.Public, "GetComps");
      List<CheckComp> comps = new List<CheckComp>();
      try
      {
        FenviviaEnum fenviviaEnum = GetFenviviaObject().GetEnum((int)COMEnums.COM_ARCHECK_COMPS);
        foreach (AlohaFOHLib.FenviviaObject iObject in fenviviaEnum)
        {
          CheckComp c = new CheckComp();
          c.Amount = iObject.GetDoubleVal("AMOUNT");
          int compTypeId = iObject.GetLongVal("COMPTYPE_ID");
          // The comp type is resolved by id through the AlohaEntities singleton, and whatever
          // FindComp returns is stored as is.
          c.CompType = AlohaEntities.Instance.FindComp(compTypeId);
          c.Id = iObject.GetLongVal("ID");
          c.MgrNumber = iObject.GetLongVal("MGR_NUMBER");
          c.Name = iObject.GetStringVal("NAME");
          c.NumItems = iObject.GetLongVal("NUM_ITEMS");
          c.Original = iObject.GetDoubleVal("ORIGINAL");
          c.Temp = iObject.GetDoubleVal("TEMP");
          c.Time = iObject.GetLongVal("TIME");
          c.Unit = iObject.GetStringVal("UNIT");
          // GetInternalItemIds swallows its own errors, so a failure reading a comp's entries
          // leaves EntryIds partial without stopping this loop.
          c.EntryIds = GetInternalItemIds(iObject, COMEnums.COM_ARCHECK_COMP_ENTRIES);
          comps.Add(c);
        }
      }
      catch (COMException)
      {
      }
      catch (Exception ex)
      {
        Debout.WriteException("CheckOps.GetComps", ex, "GetComps", 1353);
      }
      return Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "GetComps", comps);
    }
    #endregion

    #endregion
  }
}
