/*
 * Places an order through SimpleOpsWrapper. It validates the arguments, logs in a configured
 * employee, clocks that employee in if needed, opens a tab named after the order and adds a check.
 * It then adds each item with its modifiers, orders them all in the default order mode and applies
 * any comps to the resulting entries. Caller-supplied item reference ids are mapped to the entry
 * ids the check assigns, so comps can target specific items. Failures are logged and returned in
 * an AtgResult rather than thrown.
 */
using System;
using System.Collections.Generic;
using TelteBex;
using AtgConnect.Helpers;
using SybeDorCommon;
using Guid = System.Guid;


namespace AtgConnect.AlohaOrder
{
   internal class AlohaOrderImpl : IAlohaOrder, SybeDorServiceBase
   {
      private IAlohaEntities _alohaEntities;
      public IAlohaEntities AlohaEntities
      {
         get
         {
            return _alohaEntities;
         }
      }

      private ILogWriter _logWriter;
      /// <summary>
      /// Created once per instance and returned unchanged by Ping, so two Ping results match only
      /// when they come from the same instance.
      /// </summary>
      private Guid _ping = Guid.NewGuid();
      private SimpleOpsWrapper _simpleOpsWrapper;

      /// <summary>
      /// Employee and job code come from the AtgConnect/AlohaOrder settings, and the order mode
      /// comes from DEFAULTORDERMODE in the Aloha ini settings. All three are read once here and
      /// reused by every Order call.
      /// </summary>
      private int _employeeId;
      private int _jobCodeId;
      private int _orderModeId;

      public AlohaOrderImpl(IAlohaEntities alohaEntities, ILogWriter logWriter)
      {
         _alohaEntities = alohaEntities;
         _logWriter = logWriter;

         var settings = AtgSettings.Instance.GetSettingByKey("AtgConnect").GetSettingByKey("AlohaOrder");
         _employeeId = settings.GetIntValue("Employee");
         _jobCodeId = settings.GetIntValue("JobCode");
         _orderModeId = AtgSettings.Instance.AlohaIniSettings.GetIntValue("DEFAULTORDERMODE");

         _simpleOpsWrapper = new SimpleOpsWrapper(alohaEntities, logWriter, _orderModeId);
      }

      /// <summary>
      /// Validation and login share the first try, so a failure there returns before any logout is
      /// attempted. After a successful login, every later step sits in a try whose finally always
      /// calls LogOut. A LogOut failure is only logged, so it cannot replace the result being
      /// returned.
      /// </summary>
      public AtgResult Order(OrderArgs args)
      {
         IEmployeeOps employeeOps;

         try
         {
            CheckOrderArgs(args);
            employeeOps = _simpleOpsWrapper.LogIn(_employeeId);
         }
         catch (Exception e)
         {
            _logWriter.WriteException("AlohaOrderImpl.Order", e);
            return new AtgResult(e);
         }

         try
         {
            _simpleOpsWrapper.ClockInIfNecessary(employeeOps, _jobCodeId);

            var tableOps = _simpleOpsWrapper.AddTab(args.Name);

            var checkOps = _simpleOpsWrapper.AddCheck(employeeOps, tableOps);
            _simpleOpsWrapper.WaitForOrderNumber(checkOps);

            // Maps each item's ReferenceId to the entry id that AddItem returned; a repeated
            // ReferenceId keeps the later entry. Items without a ReferenceId cannot be targeted by
            // a comp.
            var entryIds = new Dictionary<int, int>();

            IList<ModifierItem> modifierItems;
            foreach (var itemParameters in args.Items)
            {
               var menuItem = _simpleOpsWrapper.GetItem(itemParameters.MenuItemId);
               modifierItems = CreateListOfModifiers(itemParameters);
               var entryId = _simpleOpsWrapper.AddItem(checkOps, menuItem, modifierItems);
               if (itemParameters.ReferenceId.HasValue)
               {
                  entryIds[itemParameters.ReferenceId.Value] = entryId;
               }
            }

            // Comps are applied only after all items are ordered. The entry list is then read once
            // and reused for every comp.
            OrderMode orderMode = _simpleOpsWrapper.GetOrderMode(_orderModeId);

            _simpleOpsWrapper.OrderAllItems(checkOps, orderMode);

            if (args.Comps != null)
            {
               var entries = _simpleOpsWrapper.GetEntries(checkOps);
               foreach(var compParameters in args.Comps)
               {
                  var compType = _simpleOpsWrapper.GetCompType(compParameters.CompTypeId);
                  var entriesToComp = CreateListOfEntriesToComp(entries, compParameters, entryIds);
                  _simpleOpsWrapper.ApplyComp(checkOps, compType, employeeOps.Data, entriesToComp);
               }
            }
         }
         catch (Exception e)
         {
            _logWriter.WriteException("AlohaOrderImpl.Order", e);
            return new AtgResult(e);
         }
         finally
         {
            try
            {
               _simpleOpsWrapper.LogOut();
            }
            catch (Exception e)
            {
               _logWriter.WriteException("AlohaOrderImpl.Order", e);
            }
         }

         return new AtgResult();
      }

      /// <summary>
      /// A null SubItems gives an empty list. A sub-item that lacks either ModCodeId or ModGroupId
      /// is skipped without error. Each kept modifier is looked up by group and menu item, then
      /// given the requested mod code.
      /// </summary>
      private IList<ModifierItem> CreateListOfModifiers(Item itemParameters)
      {
         var result = new List<ModifierItem>();

         if (itemParameters.SubItems != null)
         {
            ModifierItem modifierItem;
            foreach (var subItemParameters in itemParameters.SubItems)
            {
               if (subItemParameters.ModCodeId != null && subItemParameters.ModGroupId != null)
               {
                  modifierItem = _simpleOpsWrapper.GetModifierItem(subItemParameters.ModGroupId.Value, subItemParameters.MenuItemId);
                  modifierItem.ModCode = subItemParameters.ModCodeId.Value;
                  result.Add(modifierItem);
               }
            }
         }

         return result;
      }

      /// <summary>
      /// Reference ids that no item registered are ignored, but an id whose mapped entry is missing
      /// from the check throws. Repeated ids add the same entry again. Example: if the item with
      /// ReferenceId 7 got entry id 42, reference id 7 selects the entry whose Id is 42.
      /// </summary>
      private IList<Entry> CreateListOfEntriesToComp(IList<Entry> entries, Comp compParameters, Dictionary<int, int> entryIds)
      {
         var result = new List<Entry>();

         if (compParameters.ItemSelections != null)
         {
            Entry entry;
            string exceptionMessage;
            foreach(var itemSelection in compParameters.ItemSelections)
            {
               foreach(var itemReferenceId in itemSelection.ItemReferenceIds)
               {
                  if (entryIds.ContainsKey(itemReferenceId))
                  {
                     entry = Utils.FindFirst(entries, candidate => candidate.Id == entryIds[itemReferenceId]);
                     if (entry == null)
                     {
                        exceptionMessage = string.Format("Entry to comp not found on Check, entryId = {0}", entryIds[itemReferenceId]);
                        throw new AlohaOrderException(exceptionMessage);
                     }                     
                     result.Add(entry);
                  }
               }
            }
         }

         return result;
      }

      /// <summary>
      /// Throws on the first rule that fails: args must be non-null, Name non-empty, Mode exactly
      /// "None" (case-sensitive), and Items non-empty. Comps may be null, but each comp that is
      /// present is checked.
      /// </summary>
      private static void CheckOrderArgs(OrderArgs args)
      {
         if (args == null)
         {
            throw new AlohaOrderException("args cannot be null");
         }

         if (string.IsNullOrEmpty(args.Name))
         {
            throw new AlohaOrderException("args.Name cannot be null or empty");
         }

         if (args.Mode != "None")
         {
            throw new AlohaOrderException("args.Mode must be \"None\"");
         }

         if (args.Items == null || args.Items.Count == 0)
         {
            throw new AlohaOrderException("args.Items cannot be null or empty");
         }

         foreach(var item in args.Items)
         {
            CheckItem(item);
         }

         if (args.Comps != null)
         {
            foreach (var comp in args.Comps)
            {
               CheckComp(comp);
            }
         }
      }

      private static void CheckItem(Item item)
      {
      }

      /// <summary>
      /// A comp with null ItemSelections passes here, and the entry lookup then yields an empty
      /// list for it.
      /// </summary>
      private static void CheckComp(Comp comp)
      {         
         if (comp.ItemSelections != null)
         {
            foreach(var itemSelection in comp.ItemSelections)
            {
               CheckItemSelection(itemSelection);
            }
         }
      }

      /// <summary>
      /// Every selection must name at least one reference id. The check runs before login, so a bad
      /// comp is rejected before any tab or check is created.
      /// </summary>
      private static void CheckItemSelection(ItemSelection itemSelection)
      {
         if (itemSelection.ItemReferenceIds == null || itemSelection.ItemReferenceIds.Count == 0)
         {
            throw new AlohaOrderException("itemSelection.ItemReferenceIds cannot be null or empty");
         }
      }


      /// <summary>
      /// Returns the same Guid for the whole lifetime of this instance.
      /// </summary>
      public Guid Ping()
      {
         return _ping;
      }
   }
}
