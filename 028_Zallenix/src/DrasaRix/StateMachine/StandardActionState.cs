/*
 * Carries out a workflow's standard action on the open check once the web service call has
 * succeeded. That action is either adding a configured item or adding the items, promos and comps
 * the service picked. Handle wraps DoHandle so that any exception fails the request, and DoHandle
 * dispatches on the workflow's operation type and then refreshes the check display. Aloha item,
 * promo and comp lookups come from Id-keyed dictionaries that are built lazily from the context's
 * entities and kept in fields. For ResMsg03 replies, each entry's outcome is stored on the check,
 * and if any entry was not applied a confirmation request is pushed onto the state machine. The
 * handled paths end in PostActionState or, on failure, FailRequest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Zallenix.Loyalty.TelteTor;
using ZallenixLC = Zallenix.Loyalty.TelteTor;
using Zallenix.Loyalty.TelteTor.Entities;
using Zallenix.Loyalty.TelteTor.Helpers;
using AtgConnect;
using ZallenixResult = AtgConnect.AtgResult;
using AtgConnect.Helpers;
using TelteBex;
using AlroLix;
using AlroLix.WebReference;
using Item = AtgConnect.Item;

namespace DrasaRix.StateMachine
{
    internal class StandardActionState : BaseState
    {
        /// <summary>
        /// Read once, when the type is first used. It becomes the MinorId of the single entry that
        /// DoAddItem stores, and DoAddItem parses it with int.Parse when it builds a confirmation,
        /// so it must hold an integer.
        /// </summary>
        private static readonly string c_AddItemMinorId = AtgSettings.Instance.GetClientServiceProviderSetting("TelteTor").GetStringValue("AddItemMinorId");

        /// <summary>
        /// These lookups are built on first need and kept for as long as this state object lives.
        /// When StateContext's per-type cache reuses the object, entities added to AlohaEntities
        /// later are not seen.
        /// </summary>
        private IDictionary<long, Item> m_ItemDictionary;
        private IDictionary<long, PromoType> m_PromoDictionary;
        private IDictionary<long, CompType> m_CompDictionary;

        /// <summary>
        /// Dictionary.Add throws on a duplicate Id, so two entities sharing an Id make the build
        /// fail, and Handle then fails the request.
        /// </summary>
        IDictionary<long, Item> CreateItemDictionary(IAlohaEntities alohaEntities)
        {
            IDictionary<long, Item> itemDictionary = new Dictionary<long, Item>();
            foreach (Item item in alohaEntities.Items)
            {
                itemDictionary.Add(item.Id, item);
            }

            return itemDictionary;
        }

        /// <summary>
        /// Built the same way as the item dictionary, so duplicate promo Ids throw too.
        /// </summary>
        IDictionary<long, PromoType> CreatePromoTypeDictionary(IAlohaEntities alohaEntities)
        {
            IDictionary<long, PromoType> promoTypeDictionary = new Dictionary<long, PromoType>();
            foreach (PromoType promoType in alohaEntities.PromoTypes)
            {
                promoTypeDictionary.Add(promoType.Id, promoType);
            }

            return promoTypeDictionary;
        }

        IDictionary<long, CompType> CreateCompTypeDictionary(IAlohaEntities alohaEntities)
        {
            IDictionary<long, CompType> compTypeDictionary = new Dictionary<long, CompType>();
            foreach (CompType compType in alohaEntities.CompTypes)
            {
                compTypeDictionary.Add(compType.Id, compType);
            }

            return compTypeDictionary;
        }

        /// <summary>
        /// Any exception from the action, including lookups and ID parsing, is logged and turned
        /// into a failed request with a generic message rather than leaving the state machine.
        /// </summary>
        public override void Handle(StateContext context)
        {
            try
            {
                DoHandle(context);
            }
            catch (Exception ex)
            {
                m_Debout.WriteException("StandardActionState.Handle", ex);
                FailRequest(context, "Cannot execute standard action.");
            }
        }

        private void DoHandle(StateContext context)
        {
            StandardAction action = context.Workflow.StandardAction;

            // The action runs only when a response exists and reports Success. Otherwise the state
            // moves straight on, without touching the check or refreshing its display.
            if ((context.WebServiceResponse != null) && (context.WebServiceResponse.ServiceResult == ServiceCallResult.Success))
            {
                switch (context.Workflow.OperationType)
                {
                    case OperationType.AddItem:
                        DoAddItem(context, action);
                        break;
                    case OperationType.AddWebServiceSelection:
                        DoAddWebServiceSelection(context, action);
                        break;
                    case OperationType.RunNextAction:
                        GoToState<PostActionState>(context);
                        break;
                    case OperationType.ApplyPayment:
                        DoApplyPayment(context);
                        break;
                    case OperationType.RemovePayment:
                        DoRemovePayment(context);
                        break;
                }
                // Runs after the switch for every operation type, including RunNextAction and the
                // payment cases, which only change state.
                context.CheckOps.RefreshCheckDisplay();
                if (context.IsAlohaMobile && context.AlohaMobileNotifications != null)
                {
                    // Mobile clients are told to refresh only when running as mobile and a
                    // notifier was supplied.
                    context.AlohaMobileNotifications.RaiseRefreshCheck(context.TerminalId, context.CheckOps.Id);
                }
            }
            else
            {
                GoToState<PostActionState>(context);
            }
        }

        private void DoAddWebServiceSelection(StateContext context, StandardAction standardAction)
        {
            // All three dictionaries are built up front, even if the reply holds one kind of
            // entry, because the apply methods read the fields without null checks.
            if (m_PromoDictionary == null)
            {
                m_PromoDictionary = CreatePromoTypeDictionary(context.AlohaEntities);
                m_Debout.Write("Promo dictionary created");
            }
            if (m_ItemDictionary == null)
            {
                m_ItemDictionary = CreateItemDictionary(context.AlohaEntities);
                m_Debout.Write("Item dictionary created");
            }
            if (m_CompDictionary == null)
            {
                m_CompDictionary = CreateCompTypeDictionary(context.AlohaEntities);
                m_Debout.Write("Comp dictionary created");
            }

            // ResMsg02 entries are applied, but their outcomes are thrown away: nothing is stored
            // and no confirmation is sent. ResMsg02 wins if a reply holds both messages.
            if (context.WebServiceResponse.ResMsg02 != null)
            {
                m_Debout.Write("Processing ResMsg02");
                var resMsg = context.WebServiceResponse.ResMsg02;

                if (resMsg.ResItems != null)
                {
                    ApplyWebServiceSelectedItems(context, resMsg.ResItems);
                }
                if (resMsg.ResPromos != null)
                {
                    ApplyWebServiceSelectedPromos(context, resMsg.ResPromos);
                }
                if (resMsg.ResComps != null)
                {
                    ApplyWebServiceSelectedComps(context, resMsg.ResComps);
                }
            }
            else if (context.WebServiceResponse.ResMsg03 != null)
            {
                m_Debout.Write("Processing ResMsg03");

                // Each flag is set at most once per check, and only when the web service
                // definition asks for that notification.
                if (context.Workflow.WebServiceDefinition.RemoveItemNotification)
                {
                    if (CheckAttrHelper.HasRemoveNotificationFlag(context.CheckOps) == false)
                    {
                        m_Debout.Write("Set Remove message flag...");
                        CheckAttrHelper.SetRemoveNotificationFlag(context.CheckOps);
                    }
                }
                if (context.Workflow.WebServiceDefinition.CloseCheckNotification)
                {
                    if (CheckAttrHelper.HasCloseCheckNotificationFlag(context.CheckOps) == false)
                    {
                        m_Debout.Write("Set CloseCheck flag...");
                        CheckAttrHelper.SetCloseCheckNotificationFlag(context.CheckOps);
                    }
                }

                // These start as null so the finally block can pass on whatever was gathered if an
                // apply method throws partway, for example on a non-numeric ID. A kind the reply
                // does not contain also stays null.
                IList<AddEntryInfo> itemsInfo = null;
                IList<AddEntryInfo> promosInfo = null;
                IList<AddEntryInfo> compsInfo = null;

                ResMsg03 resMsg = context.WebServiceResponse.ResMsg03;

                try
                {
                    if (resMsg.ResItems != null)
                    {
                        itemsInfo = ApplyWebServiceSelectedItems(context, resMsg.ResItems);
                    }
                    if (resMsg.ResPromos != null)
                    {
                        promosInfo = ApplyWebServiceSelectedPromos(context, resMsg.ResPromos);
                    }
                    if (resMsg.ResComps != null)
                    {
                        compsInfo = ApplyWebServiceSelectedComps(context, resMsg.ResComps);
                    }
                }
                finally
                {
                    m_Debout.Write("Appending MinorIds to map...");
                    // The outcomes are kept on the check together with the reply's action code,
                    // even when applying was cut short by an exception.
                    CheckAttrHelper.Store(context.CheckOps, itemsInfo, promosInfo, compsInfo, resMsg.ResHdr.ActCd);

                    ICollection<MsgDetail> confirmMsgDetails = CreateMsgDetails(resMsg, itemsInfo, promosInfo, compsInfo);
                    foreach (var msgDetail in confirmMsgDetails) // if at least one application failed - send confirm message
                    {
                        if (msgDetail.Applied == false)
                        {
                            m_Debout.Write("Some entry was not applied to check - sending ConfirmationMessage.");
                            // One request carries the details of all entries, applied or not, so
                            // the loop stops after pushing it. The request runs without
                            // authentication and carries the current check and employee.
                            context.StateMachine.PushRequest(
                                new ConfirmationRequest(
                                    "_SendConfirmationMsg",
                                    resMsg.ResHdr.ResID,
                                    resMsg.ResHdr.ActCd,
                                    confirmMsgDetails,
                                    context.Workflow.WebServiceDefinition.Timeout
                                ) { 
                                    CheckId = context.AlohaRequest.CheckId, 
                                    EmployeeId = context.AlohaRequest.EmployeeId 
                                }, 
                                needsAuthentication: false
                            );

                            break;
                        }
                    }
                }
            }

            // Reached whether the reply held ResMsg02, ResMsg03 or neither.
            GoToState<PostActionState>(context);
        }

        /// <summary>
        /// Tries to add each selected item and records one outcome per item through
        /// AddEntryInfo.AddToCollection, whether the item was found, added or failed.
        /// </summary>
        private IList<AddEntryInfo> ApplyWebServiceSelectedItems(StateContext context, ResItem[] resItems)
        {
            var resItemInfos = new List<AddEntryInfo>();

            foreach (ResItem resItem in resItems)
            {
                m_Debout.Write(
                   $"Item: {resItem.ItmName},  ID: {resItem.ItmID}, amt: {resItem.ItmAmt}");

                Item alohaItem;
                // The ID arrives as a string and is widened to the long key, so "42" looks up 42.
                // int.Parse throws on a non-numeric or out-of-range value; because that is outside
                // the per-item try, it stops the whole batch. An unknown ID leaves alohaItem null.
                m_ItemDictionary.TryGetValue(int.Parse(resItem.ItmID), out alohaItem);

                // A missing item is shown on the terminal and recorded as not applied, and the
                // loop goes on with the next item.
                if (alohaItem == null)
                {
                    string errorMessage = $"Unable to find item '{resItem.ItmName}' with ID '{resItem.ItmID}'. Please check your configuration.";
                    DisplayMessage(context, errorMessage, null);
                    m_Debout.Write(LogSeverityLevel.Warn, errorMessage);
                    AddEntryInfo.AddToCollection(resItemInfos, false, resItem, null, errorMessage);
                    continue;
                }

                try
                {
                    // AddItemOnCheck retries failed results itself. This catch only covers
                    // exceptions, which are recorded as not applied.
                    AddEntryInfo info = AddItemOnCheck(context.CheckOps, alohaItem, resItem);
                    AddEntryInfo.AddToCollection(resItemInfos, resItem, info);
                }
                catch (Exception ex)
                {
                    Log.Write(LogSeverityLevel.Warn, string.Format("Couldnt add item {0} to check. Exception:{1}", resItem.ItmID, ex));
                    AddEntryInfo.AddToCollection(resItemInfos, false, resItem, null, ex.Message);
                }
            }
            return resItemInfos;
        }

        private IList<AddEntryInfo> ApplyWebServiceSelectedPromos(StateContext context, ResPromo[] promos)
        {
            List<AddEntryInfo> resPromoInfos = new List<AddEntryInfo>();
            ICheckOps checkOps = context.CheckOps;
            foreach (ResPromo resPromo in promos)
            {
                PromoType alohaPromo;
                // Same parsing rule as for items: a bad ProID throws out of the loop.
                m_PromoDictionary.TryGetValue(int.Parse(resPromo.ProID), out alohaPromo);

                if (alohaPromo == null)
                {
                    string errorMessage = $"Unable to find promo with ID '{resPromo.ProID}'. Please check your configuration.";
                    DisplayMessage(context, errorMessage, null);
                    m_Debout.Write(LogSeverityLevel.Warn, errorMessage);
                    AddEntryInfo.AddToCollection(resPromoInfos, false, resPromo, null, errorMessage);
                    continue;
                }

                // Created before the try so that the finally block records it whether the promo
                // was applied or threw.
                AddEntryInfo resInfo = new AddEntryInfo();

                try
                {
                    var fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
                    // Clearing the terminal's selection first keeps entries selected for an
                    // earlier promo or comp out of this one.
                    fenviviaFuncs.DeselectAllEntries(context.TerminalId);
                    // BOGO, COMBO and QCOMBO promos must tell qualifying entries, selected with
                    // value 0, apart from discounted ones, selected with value 1. Every other kind
                    // selects both lists with value 0. A null ReqEnts or DiscEnts list throws
                    // inside the try, and the promo is recorded as not applied.
                    bool isSpendGetPromo = alohaPromo.Kind == (int)PromoKind.PK_BOGO || alohaPromo.Kind == (int)PromoKind.PK_COMBO || alohaPromo.Kind == (int)PromoKind.PK_QCOMBO;
                    if (isSpendGetPromo)
                    {
                        foreach (ReqEnt reqEnt in resPromo.ReqEnts)
                        {
                            fenviviaFuncs.SelectEntryWithValue(context.TerminalId, checkOps.Id, reqEnt.ItmEntID, Value: 0);
                        }
                        foreach (DiscEnt discEnt in resPromo.DiscEnts)
                        {
                            fenviviaFuncs.SelectEntryWithValue(context.TerminalId, checkOps.Id, discEnt.ItmEntID, Value: 1);
                        }
                    }
                    else
                    {
                        foreach (ReqEnt reqEnt in resPromo.ReqEnts)
                        {
                            fenviviaFuncs.SelectEntryWithValue(context.TerminalId, checkOps.Id, reqEnt.ItmEntID, Value: 0);
                        }
                        foreach (DiscEnt discEnt in resPromo.DiscEnts)
                        {
                            fenviviaFuncs.SelectEntryWithValue(context.TerminalId, checkOps.Id, discEnt.ItmEntID, Value: 0);
                        }
                    }

                    // The entry id that ApplyPromo returns is kept as the promo's check entry for
                    // storage and confirmation.
                    resInfo.EntryId = fenviviaFuncs.ApplyPromo(context.TerminalId, 0, context.CheckOps.Id, alohaPromo.Id, 0, string.Empty);
                    resInfo.IsApplied = true;
                }
                catch (Exception ex)
                {
                    resInfo.IsApplied = false;
                    resInfo.Message = ex.Message;
                    Log.Write(LogSeverityLevel.Warn, string.Format("Couldnt add item {0} to check. Exception:{1}", resPromo.ProID, ex));
                }
                finally
                {
                    AddEntryInfo.AddToCollection(resPromoInfos, resPromo, resInfo);
                }

            }
            return resPromoInfos;
        }

        /// <summary>
        /// Comps follow the promo pattern, except that only the discounted entries are selected,
        /// each with value 0.
        /// </summary>
        private IList<AddEntryInfo> ApplyWebServiceSelectedComps(StateContext context, ResComp[] comps)
        {
            List<AddEntryInfo> resCompInfos = new List<AddEntryInfo>();
            ICheckOps checkOps = context.CheckOps;

            foreach (ResComp resComp in comps)
            {
                AtgConnect.CompType alohaComp;
                m_CompDictionary.TryGetValue(int.Parse(resComp.ComID), out alohaComp);

                if (alohaComp == null)
                {
                    string errorMessage = $"Unable to find comp with ID '{resComp.ComID}'. Please check your configuration.";
                    DisplayMessage(context, errorMessage, null);
                    m_Debout.Write(LogSeverityLevel.Warn, errorMessage);
                    AddEntryInfo.AddToCollection(resCompInfos, false, resComp, null, errorMessage);
                    continue;
                }

                AddEntryInfo resInfo = new AddEntryInfo();

                try
                {
                    var fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
                    fenviviaFuncs.DeselectAllEntries(context.TerminalId);

                    foreach (DiscEnt discEnt in resComp.DiscEnts)
                    {
                        fenviviaFuncs.SelectEntryWithValue(context.TerminalId, context.CheckOps.Id, discEnt.ItmEntID, Value: 0);
                    }
                    resInfo.EntryId = fenviviaFuncs.ApplyComp(context.TerminalId, 0, context.CheckOps.Id, alohaComp.Id, 0, string.Empty, string.Empty);
                    resInfo.IsApplied = true;
                }
                catch (Exception ex)
                {
                    resInfo.IsApplied = false;
                    resInfo.Message = ex.Message;
                    Log.Write(LogSeverityLevel.Warn, string.Format("Couldnt add item {0} to check. Exception:{1}", resComp.ComID, ex));
                }
                finally
                {
                    AddEntryInfo.AddToCollection(resCompInfos, resComp, resInfo);
                }

            }
            return resCompInfos;
        }

        /// <summary>
        /// Payments need no change to the check here; they only move on to PostActionState.
        /// </summary>
        private void DoApplyPayment(StateContext context)
        {
            GoToState<PostActionState>(context);
        }

        private void DoRemovePayment(StateContext context)
        {
            GoToState<PostActionState>(context);
        }

        /// <summary>
        /// The action is cast to AddItemAction, so any other action type throws, and Handle fails
        /// the request.
        /// </summary>
        private void DoAddItem(StateContext context, StandardAction standardAction)
        {
            if (m_ItemDictionary == null)
                m_ItemDictionary = CreateItemDictionary(context.AlohaEntities);

            AddItemAction addItemAction = (AddItemAction)standardAction;
            long itemId = addItemAction.ItemId;
            Item alohaItem = null;

            // An item ID that is not configured fails the request instead of moving on to
            // PostActionState.
            if (m_ItemDictionary.TryGetValue(itemId, out alohaItem))
            {
                // Called without a ResItem, so the item goes on at its configured price.
                AddEntryInfo info = AddItemOnCheck(context.CheckOps, alohaItem);
                ResMsg03 resMsg = context.WebServiceResponse.ResMsg03;
                // Without a ResMsg03 reply the item is added with no flags, storage or
                // confirmation.
                if (resMsg != null)
                {
                    if (context.Workflow.WebServiceDefinition.RemoveItemNotification)
                    {
                        if (CheckAttrHelper.HasRemoveNotificationFlag(context.CheckOps) == false)
                        {
                            m_Debout.Write("Set Remove message flag...");
                            CheckAttrHelper.SetRemoveNotificationFlag(context.CheckOps);
                        }
                    }
                    if (context.Workflow.WebServiceDefinition.CloseCheckNotification)
                    {
                        if (CheckAttrHelper.HasCloseCheckNotificationFlag(context.CheckOps) == false)
                        {
                            m_Debout.Write("Set CloseCheck flag...");
                            CheckAttrHelper.SetCloseCheckNotificationFlag(context.CheckOps);
                        }
                    }

                    // A success is only stored, under the configured MinorId; a failure is only
                    // confirmed back to the service.
                    if (info.IsApplied)
                    {
                        var itemsInfo = new List<AddEntryInfo>();
                        info.MinorId = c_AddItemMinorId;
                        itemsInfo.Add(info);
                        m_Debout.Write("Appending MinorIds to map...");
                        CheckAttrHelper.Store(context.CheckOps, itemsInfo, null, null, resMsg.ResHdr.ActCd);
                    }
                    else
                    {
                        // EntryId is null after a failed add, so EntID is sent as 0.
                        var confirmMsgDetails = new List<MsgDetail>() 
                        {
                            new MsgDetail()
                            {
                                Applied = info.IsApplied,
                                MinorID = int.Parse(c_AddItemMinorId),
                                EntID = info.EntryId ?? 0,
                                Reason = info.Message
                            }
                        };

                        context.StateMachine.PushRequest(
                            new ConfirmationRequest(
                                "_SendConfirmationMsg",
                                resMsg.ResHdr.ResID,
                                resMsg.ResHdr.ActCd,
                                confirmMsgDetails,
                                context.Workflow.WebServiceDefinition.Timeout
                            ),
                            needsAuthentication: false
                        );
                    }

                }
                GoToState<PostActionState>(context);
            }
            else
            {
                string errorMessage = $"Unable to find item with ID {itemId}. Please check your configuration.";
                m_Debout.Write(LogSeverityLevel.Warn, errorMessage);
                FailRequest(context, errorMessage);
            }
        }

        private AddEntryInfo AddItemOnCheck(ICheckOps checkOps, Item alohaItem, ResItem resItem = null)
        {
            AddEntryInfo resItemInfo = new AddEntryInfo();
            int newItemEntId;

            // An entry counts as an open item only when the service gives a nonzero amount and a
            // name, which it is added with. A zero amount or an empty name adds the item at its
            // configured price.
            bool isOpenItem = resItem != null && resItem.ItmAmt != 0 && !string.IsNullOrEmpty(resItem.ItmName);

            ZallenixResult result;
            // At most three tries are made. It waits 100 ms before the second and 200 ms before
            // the third, so a call that keeps failing adds 300 ms of waiting.
            int attempts = 0;
            do
            {
                if (attempts > 0)
                {
                    // Wait a little if not the first time
                    System.Threading.Thread.Sleep(100 * attempts);
                }
                if (isOpenItem)
                {
                    result = checkOps.AddOpenItem(alohaItem, resItem.ItmName, (double)resItem.ItmAmt, out newItemEntId);
                }
                else
                {
                    result = checkOps.AddItem(alohaItem, out newItemEntId);
                }

                attempts++;
            }
            while (ZallenixResult.Succeeded(result) == false && attempts < 3);

            // A failure records a null EntryId and the result's user message for the confirmation;
            // a success records the new entry id.
            if (ZallenixResult.Failed(result))
            {
                m_Debout.Write(LogSeverityLevel.Warn,
                               string.Format("Couldn't add item to check: {0}, ID: {1}, errorMsg {2}", alohaItem.ShortName, alohaItem.Id, result.Message));
                resItemInfo.EntryId = null;
                resItemInfo.Message = result.UserMessage;
                resItemInfo.IsApplied = false;
            }
            else
            {
                resItemInfo.EntryId = newItemEntId;
                resItemInfo.IsApplied = true;
            }

            return resItemInfo;
        }

        /// <summary>
        /// Builds one detail per entry of the ResMsg03 reply, in the order items, promos, comps.
        /// Each entry is matched to the outcome whose MinorId string equals its MinorID, so MinorID
        /// 7 matches "7", and a missing EntryId is sent as 0.
        /// </summary>
        private ICollection<MsgDetail> CreateMsgDetails(ResMsg03 resMsg, IList<AddEntryInfo> itemInfo, IList<AddEntryInfo> promoInfo, IList<AddEntryInfo> compInfo)
        {
            var msgDetails = new List<MsgDetail>();
            if (resMsg.ResItems != null)
            {
                foreach (ResItem03 resItem in resMsg.ResItems)
                {
                    string minorId = resItem.MinorID.ToString();
                    AddEntryInfo itemResult = itemInfo.FirstOrDefault(x => x.MinorId == minorId);
                    msgDetails.Add(new MsgDetail() { Applied = itemResult.IsApplied, MinorID = resItem.MinorID, EntID = itemResult.EntryId ?? 0, Reason = itemResult.Message });
                }
            }
            if (resMsg.ResPromos != null)
            {
                foreach (ResPromo03 resPromo in resMsg.ResPromos)
                {
                    string minorId = resPromo.MinorID.ToString();
                    AddEntryInfo promoResult = promoInfo.FirstOrDefault(x => x.MinorId == minorId);
                    msgDetails.Add(new MsgDetail() { Applied = promoResult.IsApplied, MinorID = resPromo.MinorID, EntID = promoResult.EntryId ?? 0, Reason = promoResult.Message });
                }
            }
            if (resMsg.ResComps != null)
            {
                foreach (ResComp03 resComp in resMsg.ResComps)
                {
                    string minorId = resComp.MinorID.ToString();
                    AddEntryInfo compResult = compInfo.FirstOrDefault(x => x.MinorId == minorId);
                    msgDetails.Add(new MsgDetail() { Applied = compResult.IsApplied, MinorID = resComp.MinorID, EntID = compResult.EntryId ?? 0, Reason = compResult.Message });
                }
            }
            return msgDetails;
        }
    }
}
