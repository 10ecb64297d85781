/*
 * Wraps each POS step of placing a remote order on this terminal so that every failure comes out
 * as an AlohaOrderException instead of a result code or a null. Step calls go through Check, and
 * catalogue look-ups throw when the entities return nothing. Every terminal call looks the
 * terminal up again through the Terminal property, using the terminal number in the settings. The
 * parameters set the order of calls: LogIn gives the employee that ClockInIfNecessary and AddCheck
 * need, and AddTab gives the table for AddCheck. The check then takes items, is ordered and may be
 * comped with entries from GetEntries before LogOut.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using TelteBex;

namespace AtgConnect.AlohaOrder
{
   /// <summary>
   /// The POS steps of one remote order on this terminal, each turning a failed AtgResult or a
   /// missing catalogue object into an AlohaOrderException.
   /// </summary>
   internal class SimpleOpsWrapper
   {
      /// <summary>
      /// WaitForOrderNumber reads the number at waited = 0, 100, …, 5000. That is 51 reads and 50
      /// sleeps, so it throws after about 5 seconds of sleeping.
      /// </summary>
      private const int OrderNumberWaitMs = 5000;
      private const int OrderNumberPollMs = 100;

      private IAlohaEntities _alohaEntities;
      private ILogWriter _logWriter;
      private int _orderModeId;

      public SimpleOpsWrapper(IAlohaEntities alohaEntities, ILogWriter logWriter, int orderModeId)
      {
         _alohaEntities = alohaEntities;
         _logWriter = logWriter;
         _orderModeId = orderModeId;
      }

      /// <summary>
      /// Not cached: each access asks the entities again, so a missing terminal fails the step that
      /// needed it rather than the constructor.
      /// </summary>
      private ITerminalOps Terminal
      {
         get
         {
            var terminal = _alohaEntities.FindTerminalOps(AtgSettings.Instance.TermNum);
            if (terminal == null)
            {
               throw new AlohaOrderException(string.Format("Terminal not found, terminalId = {0}", AtgSettings.Instance.TermNum));
            }
            return terminal;
         }
      }

      /// <summary>
      /// A null result fails the same way as a nonzero Code. For example, a failed login throws
      /// "LogIn failed: " followed by the result's message, or "no result" when the result is null.
      /// </summary>
      private static void Check(AtgResult result, string action)
      {
         if (result == null || result.Code != 0)
         {
            throw new AlohaOrderException(string.Format("{0} failed: {1}", action, result == null ? "no result" : result.Message));
         }
      }

      public IEmployeeOps LogIn(int employeeId)
      {
         IEmployeeOps employeeOps;
         // employeeOps is handed back only when Check passes; on failure the exception leaves
         // before the return.
         Check(Terminal.LogIn(employeeId, out employeeOps), "LogIn");
         return employeeOps;
      }

      /// <summary>
      /// Clocking in is skipped for an employee who is already clocked in, so only a clocked-out
      /// employee reaches ClockIn.
      /// </summary>
      public void ClockInIfNecessary(IEmployeeOps employeeOps, int jobCodeId)
      {
         if (!employeeOps.ClockedIn)
         {
            Check(employeeOps.ClockIn(jobCodeId), "ClockIn");
         }
      }

      public ITableOps AddTab(string name)
      {
         ITableOps tableOps;
         Check(Terminal.AddTab(name, out tableOps), "AddTab");
         return tableOps;
      }

      public ICheckOps AddCheck(IEmployeeOps employeeOps, ITableOps tableOps)
      {
         ICheckOps checkOps;
         Check(employeeOps.AddCheck(tableOps, out checkOps), "AddCheck");
         return checkOps;
      }

      /// <summary>
      /// The POS gives a new check its number shortly after it is added; items are added only
      /// once it has one.
      /// </summary>
      public void WaitForOrderNumber(ICheckOps checkOps)
      {
         // The number is re-read before each sleep. The throw test sits inside the loop, so a
         // number that turns positive on the last read at 5000 still succeeds.
         for (int waited = 0; checkOps.Number <= 0; waited += OrderNumberPollMs)
         {
            if (waited >= OrderNumberWaitMs)
            {
               throw new AlohaOrderException(string.Format("Check has no order number, checkId = {0}", checkOps.Id));
            }
            Thread.Sleep(OrderNumberPollMs);
         }
      }

      public AtgConnect.Item GetItem(int menuItemId)
      {
         var item = _alohaEntities.FindItem(menuItemId);
         if (item == null)
         {
            throw new AlohaOrderException(string.Format("Menu item not found, menuItemId = {0}", menuItemId));
         }
         return item;
      }

      /// <summary>
      /// A copy of the modifier item of the group, so the caller can set its modifier code without
      /// changing the catalogue.
      /// </summary>
      public ModifierItem GetModifierItem(int modGroupId, int menuItemId)
      {
         var group = _alohaEntities.FindModifierGroup(modGroupId);
         // A missing group and a missing item in a group both end in the same exception, which
         // names both ids.
         var modifier = group == null ? null : group.FindModifierItem(menuItemId);
         if (modifier == null)
         {
            throw new AlohaOrderException(string.Format("Modifier not found, modGroupId = {0}, menuItemId = {1}", modGroupId, menuItemId));
         }
         // ModGroupId comes from the argument rather than from the catalogue modifier; every other
         // field is copied from it.
         return new ModifierItem
         {
            ItemId = modifier.ItemId,
            Price = modifier.Price,
            Weight = modifier.Weight,
            PriceLevel = modifier.PriceLevel,
            PriceMethod = modifier.PriceMethod,
            NoSub = modifier.NoSub,
            ModCode = modifier.ModCode,
            OpenModName = modifier.OpenModName,
            ModGroupId = modGroupId,
            IsExceptionMod = modifier.IsExceptionMod,
            Index = modifier.Index
         };
      }

      public int AddItem(ICheckOps checkOps, AtgConnect.Item menuItem, IList<ModifierItem> modifierItems)
      {
         int entryId;
         Check(checkOps.AddItem(menuItem, modifierItems, out entryId), "AddItem");
         return entryId;
      }

      public OrderMode GetOrderMode(int orderModeId)
      {
         var orderMode = _alohaEntities.FindOrderMode(orderModeId);
         if (orderMode == null)
         {
            throw new AlohaOrderException(string.Format("Order mode not found, orderModeId = {0}", orderModeId));
         }
         return orderMode;
      }

      public void OrderAllItems(ICheckOps checkOps, OrderMode orderMode)
      {
         Check(checkOps.OrderAllItems(orderMode), "OrderAllItems");
      }

      public IList<Entry> GetEntries(ICheckOps checkOps)
      {
         // Unlike the other steps, there is no Check or null test here: the list is returned as
         // the check gives it.
         return checkOps.GetEntries();
      }

      public CompType GetCompType(int compTypeId)
      {
         var compType = _alohaEntities.FindComp(compTypeId);
         if (compType == null)
         {
            throw new AlohaOrderException(string.Format("Comp type not found, compTypeId = {0}", compTypeId));
         }
         return compType;
      }

      public void ApplyComp(ICheckOps checkOps, CompType compType, Employee manager, IList<Entry> entries)
      {
         // The comp type's name is passed as the last text argument; the numeric and text
         // arguments before it are fixed at 0 and an empty string.
         Check(checkOps.ApplyComp(compType, manager, 0, string.Empty, compType.Name, entries), "ApplyComp");
      }

      public void LogOut()
      {
         Check(Terminal.LogOut(), "LogOut");
      }
   }
}
