/*
 * Holds the POS settings the loyalty client reads. These include message and text sources, colours
 * and font for its dialogs, input modes, comp and tender ids, and code mappings to POS ids. They
 * also cover connection status sleep times, feature switches, site, terminal and business date.
 * CheckWarnings writes what it finds to the given log writer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Zallenix.Loyalty.JALLAREL;
using TelteBex;
using TelteBex.Config.Loyalty;
using RalreTia;
using App.AccrualMessages;
using App.DiscountKinds;
using App.Texts;

namespace App.PosConfiguration
{
    internal interface IPosConfiguration
    {
        IAccrualMessages GetMessages();
        void CheckWarnings(ILogWriter logWriter);
        bool AllowMobilePayments { get; }
        bool AllowRegistrationOnBalanceInquiry { get; }
        bool AutoCloseOnMobileAppPayment { get; }
        Color BackColor { get; }
        /// <summary>
        /// The mappings go from string codes to int POS ids. Reading a missing key through the
        /// IDictionary indexer throws KeyNotFoundException, so TryGetValue suits codes that may not
        /// be mapped.
        /// </summary>
        IDictionary<string, int> DiscountCodeMapping { get; }
        Font Font { get; }
        /// <summary>
        /// DialogMode is Text, Numeric or AlphaNumeric, and it sets the input mode of the phone and
        /// coupon entry dialogs.
        /// </summary>
        DialogMode GetPhoneNumberInputType();
        DialogMode GetCouponInputType();
        int GetTerminalNumber();
        DiscountKind GetDefaultCompType();
        DateTime GetDateOfBusiness();
        string GetCarryoverPath();
        ITextResources GetTexts();
        Color GradientEnd { get; }
        Color GradientStart { get; }
        bool HasOpenItem();
        bool IsOfflineAllowed();
        bool IsTrainingMode();
        int ItemDiscountCompId { get; }
        int MobileAppPaymentTenderId { get; }
        IOfflineTexts OfflineMessages { get; }
        int OpenItemId { get; }
        int OrderDiscountCompId { get; }
        string PosGroup { get; }
        IDictionary<string, int> PromotionMapping { get; }
        int RemoteConnStatusOfflineSleepTime { get; }
        int RemoteConnStatusOnlineSleepTime { get; }
        bool RewardsOnPhoneNumberEnabled { get; }
        bool ShowMessageWhenAccrualLimitReached { get; }
        string SiteId { get; }
        Color TextColor { get; }
        bool UseWaitScreen { get; }
    }
}
