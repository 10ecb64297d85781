/*
 * Reports the result of a mobile payment query. IsValid tells whether the result can be used,
 * GetBalance gives the balance, and GetMessage gives its message text.
 */
using System;
using System.Collections.Generic;
using TelteBex;
using AtgConnect;
using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.WebService;
using Zallenix.Loyalty.JALLAREL.Helpers;
using Zallenix.Loyalty.JALLAREL.Client;
using App.Connection;
using App.DiscountAddedEvents;
using App.DiscountAppliers;
using App.DiscountKinds;
using App.DiscountRemovedEvents;
using App.MemberEntries;
using App.MemberHandlers;
using App.PosConfiguration;
using App.Promotions;
using CheckSession;
using CheckSnapshots;
using Checkout;
using Checkout.Contracts;
using Checkout.Events;
using Checkout.Payments;
using Checkout.Status;
using CompDiscounts;
using DiscountChangeEvents;
using DiscountRules;
using Errors;
using Checkout.Results;
using Loyalty.Client;
using Loyalty.SplitMembers;
using LoyaltyDiscounts;
using LoyaltyIntegration.Logging;
using LoyaltyOrderMapping;
using StoredMemberPayments;
using MemberCheck;
using MemberFlags;
using MemberProfiles;
using OfferApplication;
using CheckSessionCaching;
using SplitCheck;

namespace App.MobilePayments
{
    internal interface IMobilePaymentInfo
    {
        /// <summary>
        /// The balance is a double, but IPaymentService takes and returns int amounts. An explicit
        /// cast from double to int in C# truncates toward zero, so 12.99 becomes 12. A caller
        /// converting between them has to choose its rounding.
        /// </summary>
        double GetBalance();
        bool IsValid();
        string GetMessage();
    }
}
