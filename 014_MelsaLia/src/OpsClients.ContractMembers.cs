/*
 * Adds members to four partial Ops client classes that reach the POS through server endpoints. The
 * CheckOpsClient overloads that take a ManagerInfo pass only its Id on to the int managerId
 * overloads. DeleteGratuity, Query, SetInjectingFutureOrderFlag, GetOrderByCheckId and
 * PrintGiftCardBalance build their own requests: a JObject body for posts and a query string for
 * the get. DeleteGratuity, SetInjectingFutureOrderFlag and PrintGiftCardBalance turn any exception
 * into a ZallenixResult, while Query and GetOrderByCheckId let exceptions reach the caller. The
 * EmployeeOpsClient methods pair a table list with info bundles that are gathered table by table.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using AtgConnect;
using ZallenixResult = AtgConnect.AtgResult;
using Newtonsoft.Json.Linq;

namespace MelsaLia
{
    /// <summary>
    /// The ICheckOps members that take the manager as a ManagerInfo: the server takes the
    /// manager's id, as in the int managerId calls.
    /// </summary>
    partial class CheckOpsClient
    {
        /// <summary>
        /// Each overload from here through the last ApplyPaymentEx forwards to its int managerId
        /// twin with the other arguments in the same order. Only managerInfo.Id crosses over, so a
        /// null managerInfo throws a NullReferenceException here, outside any try.
        /// </summary>
        public ZallenixResult ApplyPayment(ManagerInfo managerInfo, Tender tend, double amount, double tip, string cardId, string expirationDate, string trackInfo, string authorizationCode, out Payment payment)
        {
            return ApplyPayment(managerInfo.Id, tend, amount, tip, cardId, expirationDate, trackInfo, authorizationCode, out payment);
        }

        public ZallenixResult ApplyPayment(ManagerInfo managerInfo, double amount, double tip, string cardId, string expirationDate, out Payment payment)
        {
            return ApplyPayment(managerInfo.Id, amount, tip, cardId, expirationDate, out payment);
        }

        public ZallenixResult ApplyPayment(ManagerInfo managerInfo, double amount, double tip, string trackInfo, out Payment payment)
        {
            return ApplyPayment(managerInfo.Id, amount, tip, trackInfo, out payment);
        }

        public ZallenixResult ApplyDebitPayment(ManagerInfo managerInfo, double amount, double tip, string trackInfo, string pinBlock, out Payment payment)
        {
            return ApplyDebitPayment(managerInfo.Id, amount, tip, trackInfo, pinBlock, out payment);
        }

        public ZallenixResult ApplyGiftCardPayment(ManagerInfo managerInfo, double amount, double tip, string trackInfo, out Payment payment)
        {
            return ApplyGiftCardPayment(managerInfo.Id, amount, tip, trackInfo, out payment);
        }

        public ZallenixResult ApplyGiftCardPayment(ManagerInfo managerInfo, double amount, double tip, string cardId, string expirationDate, out Payment payment)
        {
            return ApplyGiftCardPayment(managerInfo.Id, amount, tip, cardId, expirationDate, out payment);
        }

        public ZallenixResult ApplyCashPayment(ManagerInfo managerInfo, double amount, out Payment payment)
        {
            return ApplyCashPayment(managerInfo.Id, amount, out payment);
        }

        public ZallenixResult ApplyCashPaymentExact(ManagerInfo managerInfo, out Payment payment)
        {
            return ApplyCashPaymentExact(managerInfo.Id, out payment);
        }

        public ZallenixResult ApplyCashPaymentNext(ManagerInfo managerInfo, out Payment payment)
        {
            return ApplyCashPaymentNext(managerInfo.Id, out payment);
        }

        public ZallenixResult ApplyPaymentSavedCard(ManagerInfo managerInfo, Tender tend, double amount, double tip, out Payment payment)
        {
            return ApplyPaymentSavedCard(managerInfo.Id, tend, amount, tip, out payment);
        }

        public ZallenixResult ApplyPaymentSavedCard(ManagerInfo managerInfo, double amount, double tip, out Payment payment)
        {
            return ApplyPaymentSavedCard(managerInfo.Id, amount, tip, out payment);
        }

        public ZallenixResult AdjustPayment(ManagerInfo managerInfo, Payment payment, double amount, double tip)
        {
            return AdjustPayment(managerInfo.Id, payment, amount, tip);
        }

        public ZallenixResult DeletePayment(ManagerInfo managerInfo, Payment payment)
        {
            return DeletePayment(managerInfo.Id, payment);
        }

        public ZallenixResult ApplyPaymentEx(ManagerInfo managerInfo, Tender tend, double amount, double tip, string cardId, string expirationDate, string trackInfo, string authorizationCode, string zipCode, out Payment payment)
        {
            return ApplyPaymentEx(managerInfo.Id, tend, amount, tip, cardId, expirationDate, trackInfo, authorizationCode, zipCode, out payment);
        }

        public ZallenixResult ApplyPaymentEx(ManagerInfo managerInfo, double amount, double tip, string cardId, string expirationDate, string zipCode, out Payment payment)
        {
            return ApplyPaymentEx(managerInfo.Id, amount, tip, cardId, expirationDate, zipCode, out payment);
        }

        public ZallenixResult ApplyPaymentEx(ManagerInfo managerInfo, double amount, double tip, string trackInfo, string zipCode, out Payment payment)
        {
            return ApplyPaymentEx(managerInfo.Id, amount, tip, trackInfo, zipCode, out payment);
        }

        public ZallenixResult DeleteGratuity(ManagerInfo managerInfo)
        {
            // This method posts directly, and the try also covers reading managerInfo.Id. A null
            // managerInfo therefore comes back as a ZallenixResult built from the
            // NullReferenceException instead of being thrown.
            try
            {
                var jo = new JObject();
                jo["managerId"] = managerInfo.Id;
                return PostToServerZallenixResult("/DeleteGratuityManager", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }

        public Aloha.CheckDto Query(string subQuery = null)
        {
            var jo = new JObject();
            // The subQuery key is set even when subQuery is null, so the body always carries it.
            jo["subQuery"] = subQuery;
            // There is no try here, so a server or deserialization error reaches the caller
            // instead of being wrapped in a result.
            return PostToServer<Aloha.CheckDto>("/Query", jo);
        }

        public ZallenixResult SetInjectingFutureOrderFlag(bool flag)
        {
            try
            {
                var jo = new JObject();
                jo["flag"] = flag;
                return PostToServerZallenixResult("/SetInjectingFutureOrderFlag", jo);
            }
            catch (Exception e)
            {
                return new ZallenixResult(e);
            }
        }
    }

    /// <summary>
    /// The tables with their info bundles, one bundle a table in the same order, as the server
    /// builds them: each table's bundle comes from that table.
    /// </summary>
    internal partial class EmployeeOpsClient
    {
        private static IList<ITableOps> WithTableOpsInfoBundles(IList<ITableOps> tables, bool getEmployees, bool getHasHeldEntries, out IList<TableOpsInfoBundle> bundles)
        {
            // A fresh list is assigned before the loop, so an empty table list gives an empty
            // bundle list, not null.
            bundles = new List<TableOpsInfoBundle>();
            foreach (ITableOps table in tables)
            {
                TableOpsInfoBundle bundle;
                // There is one GetTableOpsInfoBundle call per table, made in list order, so bundle
                // i always belongs to table i.
                table.GetTableOpsInfoBundle(getEmployees, getHasHeldEntries, out bundle);
                bundles.Add(bundle);
            }
            // Returns the same list instance it was given, so callers can index it alongside
            // bundles.
            return tables;
        }

        public IList<ITableOps> GetOpenTablesWithTableOpsInfoBundles(bool getEmployees, bool getHasHeldEntries, out IList<TableOpsInfoBundle> bundles)
        {
            // The three public methods differ only in the table list property they pass:
            // OpenTables, TeamTables or SharedTables.
            return WithTableOpsInfoBundles(OpenTables, getEmployees, getHasHeldEntries, out bundles);
        }

        public IList<ITableOps> GetTeamTablesWithTableOpsInfoBundles(bool getEmployees, bool getHasHeldEntries, out IList<TableOpsInfoBundle> bundles)
        {
            return WithTableOpsInfoBundles(TeamTables, getEmployees, getHasHeldEntries, out bundles);
        }

        public IList<ITableOps> GetSharedTablesWithTableOpsInfoBundles(bool getEmployees, bool getHasHeldEntries, out IList<TableOpsInfoBundle> bundles)
        {
            return WithTableOpsInfoBundles(SharedTables, getEmployees, getHasHeldEntries, out bundles);
        }
    }

    internal partial class QueueOpsClient
    {
        /// <summary>
        /// Like GetOrder: the server returns the order's UUID, wrapped in a local TableOpsClient.
        /// </summary>
        public ITableOps GetOrderByCheckId(int checkId)
        {
            var qs = new NameValueCollection();
            // Sent as a query string on a GET, unlike the JSON bodies that the post calls use.
            qs.Add("checkId", checkId.ToString());
            string uuid = GetFromServer<string>("/GetOrderByCheckId", qs, null);
            return GetOpsObject<TableOpsClient>(uuid);
        }
    }

    partial class TerminalOpsClient
    {
        public ZallenixResult PrintGiftCardBalance(string giftCardData, bool isSwipe)
        {
            try
            {
                JObject param = new JObject();
                param["giftCardData"] = giftCardData;
                param["isSwipe"] = isSwipe;
                // As in DeleteGratuity, any exception from building or posting the request comes
                // back inside a ZallenixResult.
                return PostToServerZallenixResult("/PrintGiftCardBalance", param);
            }
            catch (Exception ex) { return new ZallenixResult(ex); }
        }
    }
}
