/*
 * Handles offline orders. SubmitOrderRequest takes an order with its member session and employee
 * id. ProcessSavedTransactions takes no arguments and works through the saved transactions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TelteBex;
using Zallenix.Loyalty.JALLAREL.WebService;
using Newtonsoft.Json;
using Amib.Threading;
using Zallenix.Loyalty.JALLAREL.WebService.OfflineTransactions;
using Zallenix.Loyalty.JALLAREL;
using LoyaltyDiscounts;

namespace App.OfflineOrders
{
    internal interface IOfflineOrderManager
    {
        void ProcessSavedTransactions();
        void SubmitOrderRequest(Order order, IMemberSession session, int employeeId);
    }
}
