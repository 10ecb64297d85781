using System;
using System.Collections.Generic;

namespace AtgConnect
{
    /// <summary>
    /// Represents a set of different permissions available for employees.
    /// </summary>
    [Serializable]
    public class AccessLevel
    {
        /// <summary>
        /// The identifier of the access level. IsFunctionAllowed does not use it; permission checks
        /// read only the flags below.
        /// </summary>
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Can use the promotion manager function
        /// </summary>
        public bool AssignPromo { get; set; }
        /// <summary>
        /// Can use the complimentary manager function
        /// </summary>
        public bool AssignComp { get; set; }
        /// <summary>
        /// Can use the gratuity manager function
        /// </summary>
        public bool AssignGratuity { get; set; }
        /// <summary>
        /// Can use the menu change manager function
        /// </summary>
        public bool AssignMenu { get; set; }
        /// <summary>
        /// Can delete clock-out manager function
        /// </summary>
        public bool DeleteClockout { get; set; }
        /// <summary>
        /// Can use the delete check manager function
        /// </summary>
        public bool DeleteCheckout { get; set; }
        /// <summary>
        /// Can use the delete items manager function
        /// </summary>
        public bool DeleteItems { get; set; }
        /// <summary>
        /// Can use the reopen check manager function
        /// </summary>
        public bool ReopenCheck { get; set; }
        /// <summary>
        /// Can use the adjust payments manager function
        /// </summary>
        public bool AdjustPayments { get; set; }
        /// <summary>
        /// Can use the clear password manager function
        /// </summary>
        public bool ClearPassword { get; set; }
        /// <summary>
        /// Can use the bar drawer manager function
        /// </summary>
        public bool BarDrawer { get; set; }
        /// <summary>
        /// Can use the transfer table manager function
        /// </summary>
        public bool TransferTables { get; set; }
        /// <summary>
        /// Can use the certificate retail manager function
        /// </summary>
        public bool SellCertificates { get; set; }
        /// <summary>
        /// Can use the restaurant report manager function
        /// </summary>
        public bool RestaurantSales { get; set; }
        /// <summary>
        /// Can use the server sales report manager function
        /// </summary>
        public bool ServerSales { get; set; }
        /// <summary>
        /// Can use the clock-in-out time manager function
        /// </summary>
        public bool ClockInoutTimes { get; set; }
        /// <summary>
        /// Can use the reroute check manager function
        /// </summary>
        public bool Reroute { get; set; }
        /// <summary>
        /// Can use the re-print manager function
        /// </summary>
        public bool Reprint { get; set; }
        /// <summary>
        /// Can use the standalone manager function
        /// </summary>
        public bool Standalone { get; set; }
        /// <summary>
        /// Can use the end of day manager function
        /// </summary>
        public bool Eod { get; set; }
        /// <summary>
        /// Can use the scheduling manager function
        /// </summary>
        public bool Scheduling { get; set; }
        /// <summary>
        /// Can use the terminal dead manager function
        /// </summary>
        public bool TerminalDead { get; set; }
        /// <summary>
        /// Can use the calibrate track 1 and track 2 on the terminal
        /// </summary>
        public bool Calibrate { get; set; }
        /// <summary>
        /// Can use the view off site manager function
        /// </summary>
        public bool ViewTables { get; set; }
        /// <summary>
        /// Can use the refund off site manager function
        /// </summary>
        public bool Refund { get; set; }
        /// <summary>
        /// Can force authorization at the POS
        /// </summary>
        public bool ForceAuthorization { get; set; }
        /// <summary>
        /// Can manually enter a card number at the POS
        /// </summary>
        public bool ManualCardEntry { get; set; }
        /// <summary>
        /// Can use the availability manager function
        /// </summary>
        public bool Availability { get; set; }
        /// <summary>
        /// Can use the payment report manager function
        /// </summary>
        public bool PaymentReport { get; set; }
        /// <summary>
        /// Can use the manager flash report manager function
        /// </summary>
        public bool ManagerFlashReport { get; set; }
        /// <summary>
        /// Can use the server checkout report manager function
        /// </summary>
        public bool ServerFlashReport { get; set; }
        /// <summary>
        /// Can use the promotion delete manager function
        /// </summary>
        public bool DeletePromo { get; set; }
        /// <summary>
        /// Can use the complimentary delete manager function
        /// </summary>
        public bool DeleteComp { get; set; }
        /// <summary>
        /// Can use the refund table manager function
        /// </summary>
        public bool RefundTable { get; set; }
        /// <summary>
        /// Can use the assign period manager function
        /// </summary>
        public bool AssignPeriod { get; set; }
        /// <summary>
        /// Can use the checkout manager function
        /// </summary>
        public bool Checkout { get; set; }
        /// <summary>
        /// Can use the shutdown manager function
        /// </summary>
        public bool Shutdown { get; set; }
        /// <summary>
        /// Can use the quick count manager function
        /// </summary>
        public bool QuickCount { get; set; }
        /// <summary>
        /// Can use the open items manager function
        /// </summary>
        public bool OpenItems { get; set; }
        /// <summary>
        /// Can use the de-assign drawers manager function
        /// </summary>
        public bool DeassignDrawers { get; set; }
        /// <summary>
        /// Can assign the cash card
        /// </summary>
        public bool QueryCashCardBalance { get; set; }
        /// <summary>
        /// Can add cash to the cash card
        /// </summary>
        public bool AddCashCardBalance { get; set; }
        /// <summary>
        /// Can use the open drawer manager function
        /// </summary>
        public bool OpenAnyDrawer { get; set; }
        /// <summary>
        /// IsFunctionAllowed does not read this flag. It only travels with the serialized object.
        /// </summary>
        public bool Access44 { get; set; }
        /// <summary>
        /// Can delete gratuity expense
        /// </summary>
        public bool DeleteGratuity { get; set; }
        /// <summary>
        /// Can assist employee with open check
        /// </summary>
        public bool AssistEmployeeWithCheck { get; set; }
        /// <summary>
        /// Can use the barcode or mag card reader for employee
        /// </summary>
        public bool AssignPenIds { get; set; }
        /// <summary>
        /// Can use the manager wages entry function.
        /// </summary>
        public bool OtherWages { get; set; }
        /// <summary>
        /// Can view product mix report for now
        /// </summary>
        public bool ProductMixReport { get; set; }
        /// <summary>
        /// IsFunctionAllowed does not read Access50 through Access64. They are carried only so the
        /// level round-trips through serialization.
        /// </summary>
        public bool Access50 { get; set; }
        public bool Access51 { get; set; }
        public bool Access52 { get; set; }
        public bool Access53 { get; set; }
        public bool Access54 { get; set; }
        public bool Access55 { get; set; }
        public bool Access56 { get; set; }
        public bool Access57 { get; set; }
        public bool Access58 { get; set; }
        public bool Access59 { get; set; }
        public bool Access60 { get; set; }
        public bool Access61 { get; set; }
        public bool Access62 { get; set; }
        public bool Access63 { get; set; }
        public bool Access64 { get; set; }
        /// <summary>
        /// Can use the no sale manager function
        /// </summary>
        public bool NoSale { get; set; }
        /// <summary>
        /// Can force reconciliation if out of balance
        /// </summary>
        public bool ForceReconciliation { get; set; }
        /// <summary>
        /// Can use the split check manager function
        /// </summary>
        public bool SplitCheck { get; set; }
        /// <summary>
        /// Can clock out an employee
        /// </summary>
        public bool EmployeeClockout { get; set; }
        /// <summary>
        /// Can refund, to card, a 'non-ANET' payment
        /// </summary>
        public bool NonCashRefunds { get; set; }
        /// <summary>
        /// Can use the left or right thumb print reader with their employee id
        /// </summary>
        public bool ThumbScanner { get; set; }
        /// <summary>
        /// Can cash in more than one table for a guest
        /// </summary>
        public bool MemberOverride { get; set; }
        /// <summary>
        /// Can use the break start and end function
        /// </summary>
        public bool ApproveBreaks { get; set; }
        /// <summary>
        /// Can use the adjust gold points manager function
        /// </summary>
        public bool GoldPoints { get; set; }
        /// <summary>
        /// Applies restrictions of category limits.
        /// </summary>
        public bool OverrideCategoryLimits { get; set; }
        /// <summary>
        /// EFrequency max visits
        /// </summary>
        public bool EfrequencyMaxVisits { get; set; }
        /// <summary>
        /// EFrequency manual card entry
        /// </summary>
        public bool EfrequencyManualCard { get; set; }
        /// <summary>
        /// EFrequency multiple cards
        /// </summary>
        public bool EfrequencyCardUse { get; set; }

        //New for Access

        /// <summary>
        /// Can check signature when tendering 'Room Post' or 'Bill To' switchboard tender
        /// </summary>
        public bool TenderSecurityVerification { get; set; }
        /// <summary>
        /// Can unlock a locked terminal
        /// </summary>
        public bool ReleaseLockedEmployee { get; set; }
        /// <summary>
        /// Can apply tax exempt
        /// </summary>
        public bool ApplyTaxExempt { get; set; }
        /// <summary>
        /// Can force audit coupons
        /// </summary>
        public bool ForceAuditCoupons { get; set; }
        /// <summary>
        /// Can adjust tip shares
        /// </summary>
        public bool AdjustTipShare { get; set; }
        /// <summary>
        /// Ensures PMS is online or not
        /// </summary>
        public bool PmsAllowOffline { get; set; }
        /// <summary>
        /// Can override payment maximum refills restrictions
        /// </summary>
        public bool OverrideMaxRefills { get; set; }
        /// <summary>
        /// Defines payment type access levels
        /// </summary>
        public int TenderRestriction { get; set; }
        /// <summary>
        /// Can view the employee break report
        /// </summary>
        public bool EmployeeBreakReport { get; set; }
        /// <summary>
        /// Can open the drawer for checkout
        /// </summary>
        public bool DrawerCheckout { get; set; }
        /// <summary>
        /// Can delete payment expense
        /// </summary>
        public bool DeletePayment { get; set; }
        /// <summary>
        /// Can approve cash drops recorded as missing drops by a drawer checkout
        /// </summary>
        public bool ApproveCashDrop { get; set; }
        /// <summary>
        /// Can approve a message response
        /// </summary>
        public bool ApproveMessageResponse { get; set; }
        /// <summary>
        /// Can assign new price change overrides.
        /// </summary>
        public bool CanAssignPriceChange { get; set; }
        /// <summary>
        /// Is authorized to manually resend a check to the kitchen.
        /// </summary>
        public bool CanResendToKitchen { get; set; }
        /// <summary>
        /// Can view custom reports.
        /// </summary>
        public bool CanViewCustomReports { get; set; }
        /// <summary>
        /// Can override gift card restrictions
        /// </summary>
        public bool CanOverrideGiftCardRestrictions { get; set; }
        /// <summary>
        /// Can display Sales and Labor Statistics
        /// </summary>
        public bool CanDisplaySalesAndLaborStats { get; set; }
        /// <summary>
        /// Grants the ability to approve applying "Family Style" to checks of the configured order types.
        /// </summary>
        public bool CanApproveFamilyStyle { get; set; }
        /// <summary>
        /// Can view clocked in employees
        /// </summary>
        public bool CanViewLabor { get; set; }
        /// <summary>
        /// Can view alerts
        /// </summary>
        public bool CanViewAlerts { get; set; }
        /// <summary>
        /// Can dismiss alerts
        /// </summary>
        public bool CanDismissAlerts { get; set; }
        /// <summary>
        /// Can resend failed credit cards
        /// </summary>
        public bool CanResendFailedCreditCard { get; set; }
        /// <summary>
        /// Can override split check limits
        /// </summary>
        public bool CanOverrideSplitCheckLimits { get; set; }
        /// <summary>
        /// Can split a seat in check splitter
        /// </summary>
        public bool CanSplitSeat { get; set; }
        /// <summary>
        /// Can edit Price Change
        /// </summary>
        public bool CanEditPriceChange { get; set; }
        /// <summary>
        /// Can select the lookup loyalty members button when identifying a check
        /// </summary>
        public bool CanLookupLoyaltyMembers { get; set; }

        /// <summary>
        /// Used to quickly determine permissions based on a defined manager API function.
        /// </summary>
        public bool IsFunctionAllowed(TelteBex.ManagerFunctionTypes func)
        {
            // Each manager function maps to the matching flag on this level. A function with no
            // case here, including any value added to ManagerFunctionTypes later, falls through to
            // the false at the end, so it is denied.
            switch (func)
            {
                case TelteBex.ManagerFunctionTypes.AssignPromo:
                    return AssignPromo;
                case TelteBex.ManagerFunctionTypes.AssignComp:
                    return AssignComp;
                case TelteBex.ManagerFunctionTypes.AssignGratuity:
                    return AssignGratuity;
                case TelteBex.ManagerFunctionTypes.AssignMenu:
                    return AssignMenu;
                case TelteBex.ManagerFunctionTypes.DeleteClockout:
                    return DeleteClockout;
                case TelteBex.ManagerFunctionTypes.DeleteCheckout:
                    return DeleteCheckout;
                case TelteBex.ManagerFunctionTypes.DeleteItems:
                    return DeleteItems;
                case TelteBex.ManagerFunctionTypes.ReopenCheck:
                    return ReopenCheck;
                case TelteBex.ManagerFunctionTypes.AdjustPayments:
                    return AdjustPayments;
                case TelteBex.ManagerFunctionTypes.ClearPassword:
                    return ClearPassword;
                case TelteBex.ManagerFunctionTypes.BarDrawer:
                    return BarDrawer;
                case TelteBex.ManagerFunctionTypes.TransferTables:
                    return TransferTables;
                case TelteBex.ManagerFunctionTypes.SellCertificates:
                    return SellCertificates;
                case TelteBex.ManagerFunctionTypes.RestaurantSales:
                    return RestaurantSales;
                case TelteBex.ManagerFunctionTypes.ServerSales:
                    return ServerSales;
                case TelteBex.ManagerFunctionTypes.ClockInoutTimes:
                    return ClockInoutTimes;
                case TelteBex.ManagerFunctionTypes.Reroute:
                    return Reroute;
                case TelteBex.ManagerFunctionTypes.Reprint:
                    return Reprint;
                case TelteBex.ManagerFunctionTypes.Standalone:
                    return Standalone;
                case TelteBex.ManagerFunctionTypes.Eod:
                    return Eod;
                case TelteBex.ManagerFunctionTypes.Scheduling:
                    return Scheduling;
                case TelteBex.ManagerFunctionTypes.TerminalDead:
                    return TerminalDead;
                case TelteBex.ManagerFunctionTypes.Calibrate:
                    return Calibrate;
                case TelteBex.ManagerFunctionTypes.ViewTables:
                    return ViewTables;
                case TelteBex.ManagerFunctionTypes.Refund:
                    return Refund;
                case TelteBex.ManagerFunctionTypes.ForceAuthorization:
                    return ForceAuthorization;
                case TelteBex.ManagerFunctionTypes.ManualCardEntry:
                    return ManualCardEntry;
                case TelteBex.ManagerFunctionTypes.Availability:
                    return Availability;
                case TelteBex.ManagerFunctionTypes.PaymentReport:
                    return PaymentReport;
                case TelteBex.ManagerFunctionTypes.ManagerFlashReport:
                    return ManagerFlashReport;
                case TelteBex.ManagerFunctionTypes.ServerFlashReport:
                    return ServerFlashReport;
                case TelteBex.ManagerFunctionTypes.DeletePromo:
                    return DeletePromo;
                case TelteBex.ManagerFunctionTypes.DeleteComp:
                    return DeleteComp;
                case TelteBex.ManagerFunctionTypes.RefundTable:
                    return RefundTable;
                case TelteBex.ManagerFunctionTypes.AssignPeriod:
                    return AssignPeriod;
                case TelteBex.ManagerFunctionTypes.Checkout:
                    return Checkout;
                case TelteBex.ManagerFunctionTypes.Shutdown:
                    return Shutdown;
                case TelteBex.ManagerFunctionTypes.QuickCount:
                    return QuickCount;
                case TelteBex.ManagerFunctionTypes.OpenItems:
                    return OpenItems;
                case TelteBex.ManagerFunctionTypes.DeassignDrawers:
                    return DeassignDrawers;
                case TelteBex.ManagerFunctionTypes.QueryCashCardBalance:
                    return QueryCashCardBalance;
                case TelteBex.ManagerFunctionTypes.AddCashCardBalance:
                    return AddCashCardBalance;
                case TelteBex.ManagerFunctionTypes.OpenAnyDrawer:
                    return OpenAnyDrawer;
                case TelteBex.ManagerFunctionTypes.ForceReconciliation:
                    return ForceReconciliation;
                case TelteBex.ManagerFunctionTypes.DeleteGratuity:
                    return DeleteGratuity;
                case TelteBex.ManagerFunctionTypes.AssistEmployeeWithCheck:
                    return AssistEmployeeWithCheck;
                case TelteBex.ManagerFunctionTypes.AssignPenIds:
                    return AssignPenIds;
                case TelteBex.ManagerFunctionTypes.OtherWages:
                    return OtherWages;
                case TelteBex.ManagerFunctionTypes.ProductMixReport:
                    return ProductMixReport;

                //New for Access
                case TelteBex.ManagerFunctionTypes.NoSale:
                    return NoSale;
                case TelteBex.ManagerFunctionTypes.SplitCheck:
                    return SplitCheck;
                case TelteBex.ManagerFunctionTypes.NonCashRefunds:
                    return NonCashRefunds;
                case TelteBex.ManagerFunctionTypes.EmployeeClockout:
                    return EmployeeClockout;
                case TelteBex.ManagerFunctionTypes.ThumbScanner:
                    return ThumbScanner;
                case TelteBex.ManagerFunctionTypes.MemberOverride:
                    return MemberOverride;
                case TelteBex.ManagerFunctionTypes.ApproveBreaks:
                    return ApproveBreaks;
                case TelteBex.ManagerFunctionTypes.OverrideCategoryLimits:
                    return OverrideCategoryLimits;
                case TelteBex.ManagerFunctionTypes.EfrequencyMaxVisits:
                    return EfrequencyMaxVisits;
                case TelteBex.ManagerFunctionTypes.EfrequencyManualCard:
                    return EfrequencyManualCard;
                case TelteBex.ManagerFunctionTypes.EfrequencyCardUse:
                    return EfrequencyCardUse;
                case TelteBex.ManagerFunctionTypes.TenderSecurityVerification:
                    return TenderSecurityVerification;
                case TelteBex.ManagerFunctionTypes.ReleaseLockedEmployee:
                    return ReleaseLockedEmployee;
                case TelteBex.ManagerFunctionTypes.ForceAuditCoupons:
                    return ForceAuditCoupons;
                case TelteBex.ManagerFunctionTypes.PmsAllowOffline:
                    return PmsAllowOffline;
                case TelteBex.ManagerFunctionTypes.ApplyTaxExempt:
                    return ApplyTaxExempt;
                case TelteBex.ManagerFunctionTypes.AdjustTipShare:
                    return AdjustTipShare;
                case TelteBex.ManagerFunctionTypes.IsPmsAvailable:
                    // IsPmsAvailable is allowed for every access level because no flag is
                    // consulted. Adding a property for it changes nothing until this line reads
                    // that property.
                    return true;
                case TelteBex.ManagerFunctionTypes.OverrideMaxRefills:
                    return OverrideMaxRefills;
                case TelteBex.ManagerFunctionTypes.EmployeeBreakReport:
                    return EmployeeBreakReport;
                case TelteBex.ManagerFunctionTypes.DrawerCheckout:
                    return DrawerCheckout;
                case TelteBex.ManagerFunctionTypes.DeletePayment:
                    return DeletePayment;
                case TelteBex.ManagerFunctionTypes.ApproveCashDrop:
                    return ApproveCashDrop;
                case TelteBex.ManagerFunctionTypes.ApproveMessageResponse:
                    return ApproveMessageResponse;
                case TelteBex.ManagerFunctionTypes.CanAssignPriceChange:
                    return CanAssignPriceChange;
                case TelteBex.ManagerFunctionTypes.CanResendToKitchen:
                    return CanResendToKitchen;
                case TelteBex.ManagerFunctionTypes.CanViewCustomReports:
                    return CanViewCustomReports;
                case TelteBex.ManagerFunctionTypes.CanOverrideGiftCardRestrictions:
                    return CanOverrideGiftCardRestrictions;
                case TelteBex.ManagerFunctionTypes.CanDisplaySalesAndLaborStats:
                    return CanDisplaySalesAndLaborStats;
                case TelteBex.ManagerFunctionTypes.CanApproveFamilyStyle:
                    return CanApproveFamilyStyle;
                case TelteBex.ManagerFunctionTypes.CanViewLabor:
                    return CanViewLabor;
                case TelteBex.ManagerFunctionTypes.CanViewAlerts:
                    return CanViewAlerts;
                case TelteBex.ManagerFunctionTypes.CanDismissAlerts:
                    return CanDismissAlerts;
                // CanApproveCashDrop and ApproveCashDrop both read the ApproveCashDrop property,
                // so changing that one flag grants or revokes both functions together.
                case TelteBex.ManagerFunctionTypes.CanApproveCashDrop:
                    return ApproveCashDrop;
                case TelteBex.ManagerFunctionTypes.CanResendFailedCreditCard:
                    return CanResendFailedCreditCard;
                case TelteBex.ManagerFunctionTypes.CanOverrideSplitCheckLimits:
                    return CanOverrideSplitCheckLimits;
                case TelteBex.ManagerFunctionTypes.CanSplitSeat:
                    return CanSplitSeat;
                case TelteBex.ManagerFunctionTypes.CanEditPriceChange:
                    return CanEditPriceChange;
                case TelteBex.ManagerFunctionTypes.CanLookupLoyaltyMembers:
                    return CanLookupLoyaltyMembers;
            }
            // This is the deny-by-default path. GoldPoints, TenderRestriction and the numbered
            // Access flags have no case above and never affect the result here.
            return false;
        }
    }

    /// <summary>
    /// The constructor argument is not stored, so the attribute only marks a member. Reflection can
    /// find the attribute but cannot read back which function it was given.
    /// </summary>
    class ManagerFunctionAttribute : Attribute //new for Access
    {
        /// <summary>
        /// The body is empty; the argument only has to be a valid ManagerFunctionTypes value for
        /// the attribute to compile.
        /// </summary>
        public ManagerFunctionAttribute(TelteBex.ManagerFunctionTypes function)
        { }
    }

    /// <summary>
    /// Represents the simple object of a result of an ZALLENIX action
    /// </summary>
    [Serializable]
    public class AtgResult
    {
        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public AtgResult()
        {
            // With Code 0, Succeeded returns true, so a default-constructed result always reports
            // success whatever the other fields hold.
            Code = 0;
            Message = "OK";
            UserMessage = String.Empty;
            // The default constructor sets this to true, while the exception constructor sets it
            // to false.
            ComError = true;
        }

        /// <summary>
        /// Alternate constructor used when exceptions occur.
        /// </summary>
        /// <param name="ex">The exception that occurred</param>
        public AtgResult(Exception ex)
        {
            // Code -1 makes Succeeded false. Reading ex.Message means a null exception throws
            // NullReferenceException here instead of producing a result.
            Code = -1;
            Message = ex.Message;
            // For example, an exception with the message "Timeout" gives the UserMessage "An error
            // has occurred: Timeout", while Message holds just "Timeout".
            UserMessage = "An error has occurred: " + ex.Message;
            ComError = false;
        }

        /// <summary>
        /// The values are stored exactly as given. Any code other than 0, including positive ones,
        /// counts as failure in Succeeded.
        /// </summary>
        /// <summary>
        /// A result with the given code and messages that did not come from a COM call.
        /// </summary>
        public AtgResult(long code, string message, string userMessage)
            : this(code, message, userMessage, false)
        {
        }

        public AtgResult(long code, string message, string userMessage, bool comError)
        {
            Code = code;
            Message = message;
            UserMessage = userMessage;
            ComError = comError;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Response code (0 if no error)
        /// </summary>
        public long Code { get; set; }

        /// <summary>
        /// Short verbose message explaining response
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Long verbose message meant to be shown to end users.
        /// </summary>
        public string UserMessage { get; set; }

        /// <summary>
        /// The shown constructors are the only places that set a value: true by default, false
        /// after an exception, or as passed to the full constructor.
        /// </summary>
        public bool ComError { get; set; }
        #endregion Properties

        /// <summary>
        /// Overridden ToString call for debugging.
        /// </summary>
        public override string ToString()
        {
            // A default result prints as "AtgResult: 0, OK".
            return String.Format("AtgResult: {0}, {1}", Code, Message);
        }

        #region Static Methods
        /// <summary>
        /// Is true if the result was successful.
        /// </summary>
        public static bool Succeeded(AtgResult result)
        {
            // A null result counts as failure, so callers can pass a missing result without
            // checking it first. Only Code 0 counts as success.
            return !(result == null || result.Code != 0);
        }

        /// <summary>
        /// Is true if the result was unsuccessful
        /// </summary>
        public static bool Failed(AtgResult result)
        {
            // This is the exact negation of Succeeded, so Failed(null) is true and any non-zero
            // Code fails.
            return !Succeeded(result);
        }
        #endregion Static Methods
    }

    /// <summary>
    /// Represents an Aloha POS Category
    /// </summary>
    [Serializable]
    public class Category
    {
        /// <summary>
        /// Category id
        /// </summary>
        public int Id { get; set; }


        /// <summary>
        /// Name of category
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Description of category (used as long name)
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Name of category's parent (if blank, no parent)
        /// </summary>
        public string Parent { get; set; }

        /// <summary>
        /// True if this is a category of sales items
        /// </summary>
        public bool Sales { get; set; }

        /// <summary>
        /// True if this is a category of retail items
        /// </summary>
        public bool Retail { get; set; }

        /// <summary>
        /// True if this is a suggestive category
        /// </summary>
        public bool Suggestive { get; set; }

        /// <summary>
        /// True if this is a tipshare category
        /// </summary>
        public bool Tipshare { get; set; }

        /// <summary>
        /// Maximum number of items priced out of this category per check (not implemented in Aloha POS as yet)
        /// </summary>
        public int MaxItemsPerCheck { get; set; }

        /// <summary>
        /// List of user numbers associated to this category
        /// </summary>
        public List<string> Users { get; set; }

        /// <summary>
        /// List of Item objects associated to this category
        /// </summary>
        public IList<Item> Items { get; set; }
    }

    /// <summary>
    /// Represents a comp amount on a check
    /// </summary>
    [Serializable]
    public class CheckComp
    {
        /// <summary>
        /// Net comp amount on the check
        /// </summary>
        public double Amount { get; set; }

        /// <summary>
        /// The comptype object
        /// </summary>
        public CompType CompType { get; set; }

        /// <summary>
        /// List of entry ids the comp applies to
        /// </summary>
        public List<int> EntryIds { get; set; }

        /// <summary>
        /// The id of the compobject
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Id of the manager number that authorized the comp
        /// </summary>
        public int MgrNumber { get; set; }

        /// <summary>
        /// Customer name on the comp
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Total number of items on the check
        /// </summary>
        public int NumItems { get; set; }

        /// <summary>
        /// Original comp value
        /// </summary>
        public double Original { get; set; }

        /// <summary>
        /// Value stored by the comptype
        /// </summary>
        public double Temp { get; set; }

        /// <summary>
        /// Time of day the comp was applied
        /// </summary>
        public long Time { get; set; }

        /// <summary>
        /// Unit/member id/card id on the comp
        /// </summary>
        public string Unit { get; set; }
    }

    /// <summary>
    /// Represents a promotion applied to a check, whether successfully or not
    /// </summary>
    [Serializable]
    public class CheckPromotion
    {
        /// <summary>
        /// Net promotion amount
        /// </summary>        
        public double Amount { get; set; }

        /// <summary>
        /// List of entrys this promotion applies to
        /// </summary>
        public List<int> EntryIds { get; set; }

        /// <summary>
        /// Id of the promotion
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Identifer on the card associated with the promotion
        /// </summary>
        public string Ident { get; set; }

        /// <summary>
        /// Id of the manager number or seat number that activated the prmotion
        /// </summary>
        public int MgrNumber { get; set; }

        /// <summary>
        /// Value not redeemed from the card yet.
        /// </summary>
        public double NotRedeemedAmount { get; set; }

        /// <summary>
        /// Number of qualified items on the check
        /// </summary>
        public int NumItems { get; set; }

        /// <summary>
        /// Original promotion amount
        /// </summary>
        public double Original { get; set; }

        /// <summary>
        /// Type of promotion (seat #, unit, item, etc)
        /// </summary>
        public PromoType PromoType { get; set; }

        /// <summary>
        /// Quick Combo level from 1-7
        /// </summary>
        public int QuickComboLevel { get; set; }

        /// <summary>
        /// Time of day the promotion was applied
        /// </summary>
        public int Time { get; set; }

        /// <summary>
        /// Size of the package group
        /// </summary>
        /// <remarks>Only applies to quick combos where the VTLQuickCombosApplyToSameDayparts
        /// licensing option is set.</remarks>
        public int PackageGroupSize { get; set; }
    }

    /// <summary>
    /// Represents a group of table/seats
    /// </summary>
    [Serializable]
    public class CombinedTableGroup
    {
        /// <summary>
        /// The table id of the first table in the combined group
        /// </summary>
        public int PrimaryTableDefinitionId { get; set; }

        /// <summary>
        /// The employee id of the server owning the group
        /// </summary>
        public int EmployeeOwnerId { get; set; }

        /// <summary>
        /// The unique table instance value
        /// </summary>
        public int TableInstanceId { get; set; }

        /// <summary>
        /// An array of all the tables and seats in the group
        /// </summary>
        public int[] TableDefinitionIdsInGroup { get; set; }
    }

    /// <summary>
    /// Represents an Aloha POS Comp Type
    /// </summary>
    [Serializable]
    public class CompType
    {
        /// <summary>
        /// The unique comptype id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// True if the comp type is active true
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// Name of the comp type
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// True if you must select items to use this comp type
        /// </summary>
        public bool MustSelectItems { get; set; }

        /// <summary>
        /// True if you must enter an amount with this comp type
        /// </summary>
        public bool MustEnterAmount { get; set; }

        /// <summary>
        /// True if you must enter a unit/member id/card id number with
        /// the use of this comp type
        /// </summary>
        public bool MustEnterUnit { get; set; }

        /// <summary>
        /// True if you must enter a name with the use of this comp type
        /// </summary>
        public bool MustEnterName { get; set; }

        /// <summary>
        /// True if the name entered is a member name
        /// </summary>
        public bool Namemgcrd { get; set; }

        /// <summary>
        /// True if a manager (1) is needed to use this comp type
        /// </summary>
        public bool ManagerNeeded { get; set; }

        /// <summary>
        /// True if supervisor information should be printed on the check
        /// </summary>
        public bool PrintManagerInfo { get; set; }

        /// <summary>
        /// True if the check should be reprinted after this comp
        /// </summary>
        public bool PrintCheck { get; set; }

        /// <summary>
        /// The maximum value this comp type can equal
        /// </summary>
        public double MaximumValue { get; set; }

        /// <summary>
        /// The % discount of the check if leaving discounted 
        /// or reducing the complimentary expense amounts in AVTs
        /// </summary>
        public double DiscountRate { get; set; }

        /// <summary>
        /// The screen position of where the button is present
        /// for the comp type.
        /// </summary>
        public int ButtonPosition { get; set; }

        /// <summary>
        /// The menuitem category(ies) that can be applied to the
        /// comp as items (e.g. waiver)
        /// </summary>
        public int ItemCategory { get; set; }

        /// <summary>
        /// The second comp type being used on the same check
        /// </summary>
        public int ReportAsCompId { get; set; }

        /// <summary>
        /// True if you would want to override the tax override
        /// of the comptype
        /// </summary>
        public bool TaxCompAmount { get; set; }

        /// <summary>
        /// The secondary tax setting of the comp type
        /// </summary>
        public int TaxOverrideId { get; set; }

        /// <summary>
        /// True if the guest would want to use the taxable
        /// options of the comp type
        /// </summary>
        public bool GuestPaysTax { get; set; }

        /// <summary>
        /// True if the comp type is applied to food cost/entry cost
        /// or a percentage of the comp
        /// </summary>
        public bool TaxFoodCostOnly { get; set; }

        /// <summary>
        /// The percentage of the food cost or comp amount being taxed.
        /// </summary>
        public double TaxFoodPercent { get; set; }

        public bool TaxCompAmountVendor { get; set; }

        public bool TaxFoodCostOnlyVendor { get; set; }

        public double TaxFoodVendorPercent { get; set; }

        /// <summary>
        /// True if you want to use item based promotions 
        /// (eg discount item for a coupon)
        /// </summary>
        public bool UsePromoItems { get; set; }

        /// <summary>
        /// True if you want to use item based promotions
        /// </summary>
        public bool UseCompItems { get; set; }

        /// <summary>
        /// Number of times you want to use this comp type
        /// on a single check
        /// </summary>
        public int NumAllowedPerCheck { get; set; }

        /// <summary>
        /// Number of times you want to use this comp type
        /// for a single table
        /// </summary>
        public int NumAllowedPerTable { get; set; }

        /// <summary>
        /// True if you want to allow the same comp in all checks
        /// on a table to be prior to the current check
        /// </summary>
        public bool AllowPriorPromoOnCheck { get; set; }

        /// <summary>
        /// True if you want to allow previous checks on a table
        /// to have the same comp type applied
        /// </summary>
        public bool AllowPriorPromoOnTable { get; set; }

        /// <summary>
        /// True if you want to allow multiple checks on a given table to 
        /// use the same comp type in those circumstances (prior to this check only)
        /// </summary>
        public bool AllowSubsequentPromoOnCheck { get; set; }

        /// <summary>
        /// True if you want to allow comps after a specific point on a table 
        /// (new promos on check # 3 for a 4 check table)
        /// </summary>
        public bool AllowSubsequentPromoOnTable { get; set; }

        /// <summary>
        /// True if you want to allow the same comp in all checks
        /// on a table to be prior to the current check
        /// </summary>
        public bool AllowPriorCompOnCheck { get; set; }

        /// <summary>
        /// True if you want to allow the same comp in all checks
        /// on a table to be prior to the current check
        /// </summary>
        public bool AllowPriorCompOnTable { get; set; }

        /// <summary>
        /// True if you want to allow subsequent promos on multiple checks (prior to this check)
        /// </summary>
        public bool AllowSubsequentCompOnCheck { get; set; }

        /// <summary>
        /// True if you want to allow this comp on subsequent checks on 
        /// a table after a specific check (new comps on check #3 for 4 check table)
        /// </summary>
        public bool AllowSubsequentCompOnTable { get; set; }

        /// <summary>
        /// True if the comp type can be applied to the drawer
        /// as a surcharge instead of a comp
        /// </summary>
        public bool Surcharge { get; set; }

        /// <summary>
        /// True if you want to override the secondary tax comp amount setting
        /// </summary>
        public bool TaxCompAmountSecondary { get; set; }

        /// <summary>
        /// True if you can leave the uncomped portion of the check
        /// as being taxable, subtract the discounted amount
        /// </summary>
        public bool Tippable { get; set; }

        /// <summary>
        /// If you want to print a unique name other than the comptype name on the check
        /// </summary>
        public string CheckName { get; set; }

        /// <summary>
        /// Mag card required validation. Check Efrequency (if installed) 
        /// to verify card number entered in Unit and name entered in agree
        /// This option doesn't work for Comp type numbers = 10 (coupon Comp)
        /// </summary>
        public bool ValidateMeminfoRequired { get; set; }

        /// <summary>
        /// True if the open drawer option is desired during the completion of
        /// transactions utilizing this comp type
        /// </summary>
        public bool OpenDrawerOnCloseCheck { get; set; }

        /// <summary>
        /// The type of potential the comp has for verifying its legitimacy.
        /// 
        /// 0 - No Authentication
        /// 1 - Check Certificate Building
        /// 2 - Limit to UNIT ONLY to each expense in the range (i.e. unit 1 - 100)
        /// 3 - Limit to UNIT ONLY to one expense per check
        /// </summary>
        public int VerificationType { get; set; }

        /// <summary>
        /// True if the comp should be listed in the first available button position
        /// </summary>
        public bool FirstAvailablePosition { get; set; }

        /// <summary>
        /// True if the auto-gratuity settings for the comp should be applied
        /// </summary>
        public bool ApplyAutoGratuity { get; set; }

        /// <summary>
        /// The minimum percentage required to apply auto gratuity on a check
        /// </summary>
        public int MinPercentage { get; set; }

        /// <summary>
        /// The maximum percentage required to apply auto gratuity on a check
        /// </summary>
        public int MaxPercenage { get; set; }

        /// <summary>
        /// True if a member ID is required. Also requires set Idlength
        /// </summary>
        public bool IdRequired { get; set; }

        /// <summary>
        /// True if the member ID needs to be only numeric
        /// </summary>
        public bool IdNumeric { get; set; }

        /// <summary>
        /// The number of characters needed for the Member ID
        /// </summary>
        public int Idlength { get; set; }

        /// <summary>
        /// True if the expense being posted requires the use of eFrequency
        /// </summary>
        public bool ValidateThroughEfrequency { get; set; }

        /// <summary>
        /// Should always be the opposite of ValidateThroughEfrequency, if it is not the 
        /// verification of check numbers windows for 'Post' amount will
        /// not report on-line.
        /// </summary>
        public bool EfrequencyComp { get; set; }

        /// <summary>
        /// True if the comp type is using cost plus percent
        /// </summary>
        public bool CostPlusPercent { get; set; }

        /// <summary>
        /// The markup amount to the cost used in "Cost plus percent" restrictions.
        /// </summary>
        public double CostPlusPercentMarkup { get; set; }

        /// <summary>
        /// True if the complimentary will be submitted to pms offline.
        /// </summary>
        public bool PostToPmsOffline { get; set; }

        /// <summary>
        /// Same as the card prefix identification number set up in the system options of EFT.
        /// </summary>
        public string CardPrefix { get; set; }


        /// <summary>
        /// Same as the identification  code set up in the system options of EFT.
        /// </summary>
        public string PmsAccount { get; set; }

        /// <summary>
        /// True if you want to print a voucher for an invalid comp verification
        /// </summary>
        public bool PrintVoucherForInvalidCard { get; set; }

        /// <summary>
        /// True if in rate or amount dlg, if the user has to enter a rate.
        /// </summary>
        public bool MustEnterRate { get; set; }

        /// <summary>
        /// For example, a type with Id 3 and Name "Staff" that is inactive prints as "CompType Id:
        /// 3, Name Staff, Active False".
        /// </summary>
        public override string ToString()
        {
            return String.Format("CompType Id: {0}, Name {1}, Active {2}", Id, Name, Active);
        }
    }

    /// <summary>
    /// Represents an Aloha POS Drawer
    /// </summary>
    [Serializable]
    public class Drawer
    {
        /// <summary>
        /// The unique drawer id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The ownerid of the device associated with the drawer
        /// </summary>
        public long Ownerid { get; set; }

        /// <summary>
        /// The user number of the device associated with the drawer
        /// </summary>
        public long Usernumber { get; set; }

        /// <summary>
        /// A description of the drawer
        /// </summary>
        public string Desc { get; set; }

        /// <summary>
        /// The unique device drawer number
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// Either wireless or not
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// If non-zero, then the receipt printer id from where this drawer receipts
        /// </summary>
        public int PrinterId { get; set; }

        /// <summary>
        /// The terminal id of the drawer
        /// </summary>
        public int TerminalId { get; set; }

        /// <summary>
        /// The port number of the terminal associated with the drawer
        /// </summary>
        public int Port { get; set; }

        public string OposName { get; set; }

        /// <summary>
        /// The serial port method selected for the drawer
        /// </summary>
        public int SerialCompulsoryMethod { get; set; }

        /// <summary>
        /// True if the access/use of terminal/drawer authority level = global/public
        /// </summary>
        public bool AccessCanBePublic { get; set; }

        /// <summary>
        /// True if the drawer needs to be reconciled
        /// </summary>
        public bool PerformDrawerRecon { get; set; }

        public int DrawerReconMaxAttempts { get; set; }

        /// <summary>
        /// Assigns the user a public drawer by default
        /// </summary>
        public bool PerformCouponRecon { get; set; }

        /// <summary>
        /// Tells the POS how often a user can reconcile a drawer on advance shift
        /// </summary>
        public int CouponReconMaxAttempts { get; set; }

        /// <summary>
        /// Tells whether or not an employee can access any drawer assigned to terminal
        /// based on their job code public property ignoring access level of assigned drawer.
        /// </summary>
        public bool AccessCanBeGlobal { get; set; }

        /// <summary>
        /// For example, a drawer with Id 2 and Desc "Bar" prints as "Drawer: 2, Bar".
        /// </summary>
        public override string ToString()
        {
            return String.Format("Drawer: {0}, {1}", Id, Desc);
        }
    }

    /// <summary>
    /// Represents an Aloha POS employee
    /// </summary>
    [Serializable]
    public class Employee
    {
        /// <summary>
        /// The terminal number if this employee in a drawer assignment, bartab, or checked-in employee
        /// is currently signed on to (0, if none)
        /// </summary>
        public uint DefaultTerminal { get; set; }

        /// <summary>
        /// True if the password has has been modified
        /// </summary>
        public bool PasswordChanged { get; set; }

        /// <summary>
        /// Used to keep track of whether the employee's password has been seen by the client software (so that they are only prompted once when they login)
        /// </summary>
        public bool PasswordProcessed { get; set; }

        /// <summary>
        /// The number of valid jobs associated to the employee
        /// </summary>
        public byte NumJobcodes { get; set; }

        /// <summary>
        /// True if the employee's name is selected on the POS server check-in/out screen. This is saved to the settings file then reloaded on POS application restart.
        /// </summary>
        public bool Selected { get; set; }

        /// <summary>
        /// True if the employee should receive page interrupt calls
        /// </summary>
        public bool FastRing { get; set; }

        /// <summary>
        /// True if tips (iscsum, ispnds, iscsccc, isother, istpshar, isdir, istap, isadt, isgtur, isgcps, isgccp) should be cleared at next end of day. Server-only.
        /// </summary>
        public bool ClearTips { get; set; }

        /// <summary>
        /// The unique employee id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The ownerid of the device (if applicable)
        /// </summary>
        public long Ownerid { get; set; }

        /// <summary>
        /// The user number of the device (if applicable)
        /// </summary>
        public long Usernumber { get; set; }

        /// <summary>
        /// The duplicate employee id
        /// </summary>
        public int SecondNum { get; set; }

        /// <summary>
        /// The logon number (bar/magcard scan number) for the employee
        /// </summary>
        public long SecNum { get; set; }

        /// <summary>
        /// The employee's first name
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// The employee's middle name
        /// </summary>
        public string MiddleName { get; set; }

        /// <summary>
        /// The employee's last name
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// The employee's nickname
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// The employee's street address (1-3 lines)
        /// </summary>
        public IList<string> Addresses { get { return _addresses; } set { _addresses = value; } }

        /// <summary>
        /// The employee's city
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// The employee's state
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// The employee's zip/postal code
        /// </summary>
        public string Zip { get; set; }

        /// <summary>
        /// The employee's phone number
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// The employee's home country
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// The employee's country code (UK only)
        /// </summary>
        public long CountryCode { get; set; }

        /// <summary>
        /// The POS server locale id that being used as this employee's default preferred locale id
        /// </summary>
        public long LocaleId { get; set; }

        /// <summary>
        /// The employee's date of birth
        /// </summary>
        public string Birthday { get; set; }

        /// <summary>
        /// The employee's initial date of hire
        /// </summary>
        public string DateOfHire { get; set; }

        /// <summary>
        /// The most recent date and time the employee logged on
        /// </summary>
        public string LastAccess { get; set; }

        /// <summary>
        /// The employee security level (0-255). This is generally not used, instead the jobcode associated
        /// to the employee as expressed as an access level is used instead.
        /// </summary>
        public uint Security { get; set; }

        /// <summary>
        /// The running total of tips that have been checked out
        /// </summary>
        public double Tips { get; set; }

        /// <summary>
        /// True if the employee should use the full keypad when logging on to the POS server
        /// </summary>
        public bool Qwerty { get; set; }

        /// <summary>
        /// True if the employee is on an employee meal discount
        /// </summary>
        public bool MealDisc { get; set; }

        /// <summary>
        /// The default employee meal discount percentage, as expressed as an integer
        /// </summary>
        public int MealPercent { get; set; }

        /// <summary>
        /// True if the employee has been terminated
        /// </summary>
        public bool Terminated { get; set; }

        /// <summary>
        /// True if employee can login using their magcard only
        /// </summary>
        public bool MagcardOnlyLogin { get; set; }

        /// <summary>
        /// The sex of the employee
        /// </summary>
        public bool Sex { get; set; }

        /// <summary>
        /// The current shift start time (server-only)
        /// </summary>
        public string StartTime { get; set; }

        /// <summary>
        /// The current shift end time (server-only)
        /// </summary>
        public string EndTime { get; set; }

        /// <summary>
        /// The most recent date and time the employee logged on
        /// </summary>
        public string LastPasswordChangedDate { get; set; }

        /// <summary>
        /// If this employee is a team leader (server-only), this attribute describes the sort order
        /// used below when the team leader checks in their team.
        ///  0 - Order ID Added
        ///  1 - Last First
        ///  2 - Alpha
        ///  3 - Team Leaders last
        /// </summary>
        public uint TeamTableSort { get; set; }

        /// <summary>
        /// If this employee is a team leader (server-only), this attribute describes whether or not the team leader should
        /// see revenue or revpsh on employee checkout screens. Their abilities can still be flavored by this employee's jobcode.
        /// </summary>
        public bool TeamLimitRevenue { get; set; }

        /// <summary>
        /// The custom EOD county value. This is not used by the POS server, but is rather an abritrarily defined value by the server
        /// by the installer which needs to store the value in the POS server database.
        /// </summary>
        public string County { get; set; }

        /// <summary>
        /// A value from the Aloha Workforce Management Console system indicating the type of edit being performed on the employee.
        /// </summary>
        public long TypeId { get; set; }

        /// <summary>
        /// A value from the Aloha Workforce Management Console system indicating the remarks being associated with the edit performed.
        /// </summary>
        public string Remarks { get; set; }

        /// <summary>
        /// Value cannot be set - Schedule first day of week for the employee(and the week to which the scheduled shift belongs).
        /// </summary>
        public string FirstScheduleDay { get; set; }

        /// <summary>
        /// Value cannot be set - Schedule last day of the week for the employee(and the week to which the scheduled shift belongs).
        /// </summary>
        public string LastScheduleDay { get; set; }

        public long Ncflogon { get; set; }

        /// <summary>
        /// Value cannot be set - is this an automation employee.  Can't be set, only retrieved.
        /// </summary>
        public bool IsAutomationEmployee { get; set; }

        /// <summary>
        /// A list of all associated jobcodes
        /// </summary>
        public IList<EmployeeJob> AvailableJobCodes
        {
            // The getter returns the same list instance every time and there is no setter. Callers
            // fill the list by adding to it, and the list starts empty rather than null.
            get
            {
                return m_JobCodes;
            }
        }

        /// <summary>
        /// Tempory variable to retrieve information about whom a team leader is currently checking in.
        /// </summary>
        public Dictionary<int, List<int>> TeamMembers { get { return _teamMembers; } }

        /// <summary>
        /// The list starts empty, but the public setter can replace it, including with null. Code
        /// reading Addresses cannot assume it is non-null after an assignment.
        /// </summary>
        private IList<string> _addresses = new List<string>();
        /// <summary>
        /// There is no setter for this field, so the list created here lasts for the life of the
        /// object.
        /// </summary>
        private IList<EmployeeJob> m_JobCodes = new List<EmployeeJob>();
        /// <summary>
        /// The field is readonly with a getter-only property, so the dictionary is never replaced
        /// and callers change only its contents.
        /// </summary>
        private readonly Dictionary<int, List<int>> _teamMembers = new Dictionary<int, List<int>>();

        public override string ToString()
        {
            // For example, Id 12 with the names Ann and Lee prints as "Employee: 12, Ann Lee".
            return String.Format("Employee: {0}, {1} {2}", Id, FirstName, LastName);
        }
    }

    /// <summary>
    /// A POS Exposed Employee Job Object
    /// </summary>
    [Serializable]
    public class EmployeeJob
    {
        /// <summary>
        /// The Aloha POS jobcode object
        /// </summary>
        public JobCode JobCode { get; set; }

        /// <summary>
        /// The access level associated with the employee for this job
        /// </summary>
        public AccessLevel AccessLevel { get; set; }
    }

    /// <summary>
    /// Represents an Aloha POS Entry on a check
    /// </summary>
    [Serializable]
    public class Entry
    {
        /// <summary>
        /// Entry types as the POS numbers them in Type.
        /// </summary>
        public enum EntryType
        {
            Item
        }

        /// <summary>
        /// Entry modes as the POS numbers them in Mode.
        /// </summary>
        public static class EntryMode
        {
            public enum Modetype
            {
                UNORDERED,
                UNORDEREDHOLD,
                UNORDEREDHELD
            }
        }

        #region Properties
        /// <summary>
        /// The unique entry id for the item on the check
        /// </summary>
        public int Id { get; set; }

        public uint Type { get; set; }

        public uint Mode { get; set; }

        /// <summary>
        /// The quantity of the entry that is being ordered
        /// </summary>
        public uint Quantity { get; set; }

        /// <summary>
        /// The recursive entry level (0 = top parent, 1, 2 =  children, )
        /// </summary>
        public uint Level { get; set; }
        
        /// <summary>
        /// True if the entry is selected on the POS server's check detail screen
        /// </summary>
        public bool Selected { get; set; }

        /// <summary>
        /// The table instance seat number that this entry is assigned to
        /// </summary>
        public uint Seat { get; set; }

        /// <summary>
        /// The daypart that this entry should print out
        /// </summary>
        public uint Period { get; set; }

        public uint TaxId { get; set; }

        public ModifierCode ModCode { get; set; }

        /// <summary>
        /// The main menu (0) or retail menu (1) that the item is being ordered from
        /// </summary>
        public uint Menu { get; set; }

        public uint RevId { get; set; }

        /// <summary>
        /// The originating terminal id where the entry originated from
        /// </summary>
        public uint Origin { get; set; }

        /// <summary>
        /// The current price of the item being ordered based on the tax mode and
        /// inclusive tax settings
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        /// The original price of the item being ordered without modification
        /// of the tax mode and inclusive tax settings
        /// </summary>
        public double Oprice { get; set; }

        /// <summary>
        /// A blank field/reserved
        /// </summary>
        public int Time { get; set; }

        public bool Changed { get; set; }

        /// <summary>
        /// If this entry is a modifier to a parent entry, this 
        /// is the modifier's alternate name
        /// </summary>
        public string DispName { get; set; }

        /// <summary>
        /// If this entry is a modifier to a parent entry, this
        /// is the modifier's long name
        /// </summary>
        public string DispLongname { get; set; }

        /// <summary>
        /// A string describing all of this entry's available modifiers
        /// </summary>
        public string ModString { get; set; }

        //New for Access
        public int Foreground { get; set; }

        public int Background { get; set; }

        public bool ApplyItmQtyToMods { get; set; }

        public bool ExcludeFromDiscount { get; set; }

        public bool IsEntryQualifiedInQC { get; set; }

        public bool IsPLU { get; set; }

        public bool ManualWtUnitPrice { get; set; }

        public bool ModifierOverride { get; set; }

        public bool PrintedOnHardCheck { get; set; }

        public bool PrintedVoidOnHardCheck { get; set; }

        public bool Refill { get; set; }

        public uint CashcardAlreadySold { get; set; }

        public double EntryExemptInclusiveTaxable { get; set; }

        public double EntryInclusiveTax { get; set; }

        public double ModAmts { get; set; }

        public double Entry_disc { get; set; }

        public double Entry_inc_gst { get; set; }

        public double Entry_surcharge_disc { get; set; }

        public double Entry_surcharge_units { get; set; }

        public double Entry_surcharge { get; set; }

        public uint ExemptIncTaxId { get; set; }

        public double Amt { get; set; }

        public double OAmt { get; set; }

        public double OriginalOPriceBeforePackagePromo { get; set; }

        public double OriginalPriceBeforePackagePromo { get; set; }

        public double OTaxableAmt { get; set; }

        public double TaxableAmt { get; set; }

        public uint MenuItemId { get; set; }

        public bool ModChanged { get; set; }

        public uint ModGroupIdx { get; set; }

        public uint ModifierCode { get; set; }

        public int AutoSendOrderMode { get; set; }

        public uint CourseNumber { get; set; }

        public uint ModeOfRefillOnHold { get; set; }

        public int PlacedOnHoldCount { get; set; }

        public uint RefillCount { get; set; }

        public int OriginalId { get; set; }

        public uint PrintRefillCount { get; set; }

        public int PromoRealId { get; set; }

        public uint Routing { get; set; }

        public bool Split { get; set; }

        public uint TermId { get; set; }

        public double Units { get; set; }

        public double XPrice { get; set; }

        #region Computed Properties
        /// <summary>
        /// Item that matches the key field of MenuItemID from the database
        /// </summary>
        public Item Itemdata { get; set; }

        /// <summary>
        /// List of Entry objects that are modifiers to this menu item entry
        /// </summary>
        public IList<Entry> Modifiers
        {
            // The list is created once with the entry and has no setter. Modifiers are added to it
            // in place, and an entry with no modifiers gives an empty list, not null.
            get { return m_Modifiers; }
        }

        public int ModifierGroupId { get; set; }

        /// <summary>
        /// Gets the parent entry for this entry
        /// </summary>
        public Entry Parent { get; set; }

        /// <summary>
        /// Computed price including price + any modifiers
        /// </summary>
        public double TotalPrice
        {
            // The total is the entry's own Price plus the TotalPrice of each modifier, recursively
            // down the modifier tree. Quantity is not multiplied in. For example, Price 5.00 with
            // one modifier priced 1.00 that has its own modifier priced 0.50 gives 6.50.
            get
            {
                double total = Price;

                // The modifier graph must not contain a cycle. An entry that appears in its own
                // modifier chain would recurse until the stack overflows.
                foreach (Entry entry in Modifiers)
                {
                    total += entry.TotalPrice;
                }

                return total;
            }
        }
        #endregion Computed Properties
        #endregion Properties

        /// <summary>
        /// The list is created once with the entry; Modifiers exposes only this instance.
        /// </summary>
        private IList<Entry> m_Modifiers = new List<Entry>();

        public override string ToString()
        {
            // For example, Id 7 with DispName "Burger" prints as "7, Burger".
            return String.Format("{0}, {1}", Id, DispName);
        }
    }

    /// <summary>
    /// EventArgs object for Aloha POS Configuration Object Data Changed Event.
    /// </summary>
    [Serializable]
    public class ConfigurationObjectChangedArgs : EventArgs
    {
        /// <summary>
        /// Both values are fixed at construction because the setters are private, so handlers
        /// receive a change notification they cannot alter.
        /// </summary>
        public ConfigurationObjectChangedArgs(TelteBex.ConfigDataTypes type, int id)
        {
            DataType = type;
            Id = id;
        }

        /// <summary>
        /// Gets the configuration data type that was changed
        /// </summary>
        public TelteBex.ConfigDataTypes DataType { get; private set; }

        /// <summary>
        /// Gets the configuration object id of the object that was changed.
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// For example, a change to object 5 prints as "ConfigurationObjectChangedArgs-&gt;
        /// DataType: &lt;enum name&gt;, Id: 5".
        /// </summary>
        public override String ToString()
        {
            return String.Format("ConfigurationObjectChangedArgs-> DataType: {0}, Id: {1}", DataType, Id);
        }
    }
}
