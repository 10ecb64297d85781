// Stand-in for the POS front-of-house API's data DTOs (namespace Aloha) that IAlohaData returns for a
// configuration or check query: only the members that the parts read.
using System;
using System.Collections.Generic;

namespace Aloha
{
    [Serializable]
    public partial class EmployeeDto : ProtoBufferIdDto<EmployeeDto>
    {
        public IList<string> Addresses { get; set; }
        public List<uint> AvailableJobcodeIds { get; set; }
        public bool CanHaveMealDiscount { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public ulong CountryCode { get; set; }
        public string County { get; set; }
        public List<EmployeeJobCodeDto> EmployeeJobCodes { get; set; }
        public string FirstName { get; set; }
        public bool HasTeamLimitRevenue { get; set; }
        public List<uint> IncomingTableIds { get; set; }
        public bool IsFemale { get; set; }
        public bool IsTerminated { get; set; }
        public string LastName { get; set; }
        public ulong LocaleId { get; set; }
        public int MealDiscountPercent { get; set; }
        public string MiddleName { get; set; }
        public bool MustLoginWithMagcard { get; set; }
        public string NickName { get; set; }
        public List<uint> OpenTableIds { get; set; }
        public string Phone { get; set; }
        public string Remarks { get; set; }
        public string State { get; set; }
        public int TeamTableSortType { get; set; }
        public bool UseQwertyKeyboard { get; set; }
        public string Zip { get; set; }
    }

    [Serializable]
    public class EmployeeCollectionDto : ProtoBufferCollectionDto<EmployeeCollectionDto, EmployeeDto>
    {
    }

    [Serializable]
    public partial class CompTypeDto : ProtoBufferIdDto<CompTypeDto>
    {
        public ButtonPositionInfoDto ButtonPositionInfo { get; set; }
        public int ButtonPositionOffset { get; set; }
        public string CardPrefix { get; set; }
        public string CheckName { get; set; }
        public bool FirstAvailablePosition { get; set; }
        public bool IsActive { get; set; }
        public bool IsEfrequencyComp { get; set; }
        public bool IsIdNumeric { get; set; }
        public bool IsIdRequired { get; set; }
        public bool IsManagerNeeded { get; set; }
        public uint ItemCategoryId { get; set; }
        public double MaximumValue { get; set; }
        public bool MustEnterAmount { get; set; }
        public bool MustEnterName { get; set; }
        public bool MustEnterRate { get; set; }
        public bool MustEnterUnit { get; set; }
        public bool MustPrintVoucherForInvalidCard { get; set; }
        public bool MustSelectItems { get; set; }
        public bool MustValidateMeminfo { get; set; }
        public bool MustValidateThroughEfrequency { get; set; }
        public string Name { get; set; }
        public uint ReportAsCompId { get; set; }
    }

    [Serializable]
    public class CompTypeCollectionDto : ProtoBufferCollectionDto<CompTypeCollectionDto, CompTypeDto>
    {
    }

    [Serializable]
    public partial class OrderModeDto : ProtoBufferIdDto<OrderModeDto>
    {
        public enum CategoryRestrictionType
        {
            Include,
            Exclude
        }

        public bool ExcludeAdditionalCharge { get; set; }
        public string Header { get; set; }
        public string Indicator { get; set; }
        public bool IsActive { get; set; }
        public bool IsDelivery { get; set; }
        public bool IsTippable { get; set; }
        public string Name { get; set; }
        public bool OrderAllItems { get; set; }
        public uint RestrictedToCategoryId { get; set; }
        public CategoryRestrictionType RestrictionType { get; set; }
        public string Trailer { get; set; }
    }

    [Serializable]
    public class OrderModeCollectionDto : ProtoBufferCollectionDto<OrderModeCollectionDto, OrderModeDto>
    {
    }

    [Serializable]
    public partial class TableDto : ProtoBufferIdDto<TableDto>
    {
        public List<CheckDto> OpenChecks { get; set; }
    }

    [Serializable]
    public partial class ItemDto : ProtoBufferIdDto<ItemDto>
    {
        public int AutoMenuPriority { get; set; }
        public int BackgroundColorBlue { get; set; }
        public int BackgroundColorGreen { get; set; }
        public int BackgroundColorRed { get; set; }
        public string BitmapFilename { get; set; }
        public bool CanShowIndependently { get; set; }
        public IList<string> ChitNames { get; set; }
        public uint ConceptId { get; set; }
        public uint ContextPanelId { get; set; }
        public long DelayTimeInSeconds { get; set; }
        public bool DoNotShowModifierOnVideo { get; set; }
        public bool DoNotShowOnVideo { get; set; }
        public bool DoesActivateGiftCard { get; set; }
        public bool DoesAddValueToGiftCard { get; set; }
        public uint FractionType { get; set; }
        public uint FractionalPriceOverride { get; set; }
        public double GuestCountWeight { get; set; }
        public bool HasUserDefinedBackgroundColor { get; set; }
        public bool HasUserDefinedTextColor { get; set; }
        public uint InitialToppings { get; set; }
        public bool IsCashCard { get; set; }
        public bool IsFraction { get; set; }
        public bool IsGiftCard { get; set; }
        public bool IsGiftCertificate { get; set; }
        public bool IsPizza { get; set; }
        public bool IsRefill { get; set; }
        public bool IsTopping { get; set; }
        public bool IsUnavailable { get; set; }
        public IList<string> LongNames { get; set; }
        public List<uint> ModifierGroupIds { get; set; }
        public uint Multiplier { get; set; }
        public bool MustAutoDisplayRecipe { get; set; }
        public bool MustBeWhole { get; set; }
        public bool MustConsolidateFirstModifierGroup { get; set; }
        public bool MustDisplayModifierPanel { get; set; }
        public bool MustHideButtonText { get; set; }
        public int NumberAvailable { get; set; }
        public uint PizzaSizeId { get; set; }
        public double Price { get; set; }
        public string ShortName { get; set; }
        public bool ShouldAskForDescription { get; set; }
        public bool ShouldAskForPrice { get; set; }
        public bool ShouldBeCombinedOnCheck { get; set; }
        public bool ShouldDisplayBitmap { get; set; }
        public IList<string> Sku { get; set; }
        public int TextColorBlue { get; set; }
        public int TextColorGreen { get; set; }
        public int TextColorRed { get; set; }
        public uint TokenQuantity { get; set; }
    }

    [Serializable]
    public class ItemCollectionDto : ProtoBufferCollectionDto<ItemCollectionDto, ItemDto>
    {
    }

    [Serializable]
    public partial class TenderDto : ProtoBufferIdDto<TenderDto>
    {
        public bool AllowMagcardOnly { get; set; }
        public int AuthorizationLength { get; set; }
        public int AvsLength { get; set; }
        public string AvsPrompt { get; set; }
        public double BalanceLimit { get; set; }
        public bool BalanceLimitType { get; set; }
        public string ButtonName { get; set; }
        public ButtonPositionInfoDto ButtonPositionInfo { get; set; }
        public bool CanExcessBalance { get; set; }
        public bool CanManagerOverrideBalanceLimit { get; set; }
        public bool CanRefund { get; set; }
        public bool CanReturnChange { get; set; }
        public bool CanSkipVerifyAmount { get; set; }
        public uint CardType { get; set; }
        public double DefaultAmount { get; set; }
        public bool DisableLoyalty { get; set; }
        public bool ForceCloseCheckUponPayment { get; set; }
        public uint ForeignCurrencyId { get; set; }
        public int GiftCardHostType { get; set; }
        public uint GiftCertificateId { get; set; }
        public bool HasExternalImplementation { get; set; }
        public bool HasPreauth { get; set; }
        public int IdentifierMaxDigits { get; set; }
        public int IdentifierMinDigits { get; set; }
        public bool IsActive { get; set; }
        public bool IsAuthorizationNumeric { get; set; }
        public bool IsAvsNumericOnly { get; set; }
        public bool IsCash { get; set; }
        public bool IsCheck { get; set; }
        public bool IsCreditCard { get; set; }
        public bool IsDebit { get; set; }
        public bool IsElectronicBenefitTransfer { get; set; }
        public bool IsGiftCard { get; set; }
        public bool IsGiftCertificate { get; set; }
        public bool IsHouseAccount { get; set; }
        public bool IsIdentifierNumeric { get; set; }
        public bool IsPms { get; set; }
        public bool IsPmsAllowedOffline { get; set; }
        public bool IsRoundingActive { get; set; }
        public bool IsSavedCreditCardInfo { get; set; }
        public bool IsTaxExempt { get; set; }
        public bool IsValidationCodeNumeric { get; set; }
        public int MaxSecurityCodeDigits { get; set; }
        public double MaxTipPercent { get; set; }
        public bool MustApplySignatureRule { get; set; }
        public bool MustAskForExpiration { get; set; }
        public bool MustBeAuthorized { get; set; }
        public bool MustDisplayRoundingAdjustment { get; set; }
        public bool MustIdentify { get; set; }
        public bool MustJustifyExcessBalance { get; set; }
        public bool MustRequireValidationCode { get; set; }
        public bool MustVerifyExpiration { get; set; }
        public bool MustVerifySecurityCode { get; set; }
        public bool MustVerifySecurityCodeAllCards { get; set; }
        public bool MustVerifySignature { get; set; }
        public bool MustVerifyStartDate { get; set; }
        public bool MustVerifyStartDateAllCards { get; set; }
        public bool MustVerifyValidationCode { get; set; }
        public bool MustVerifyValidationCodeAllCards { get; set; }
        public string PmsDefaultRoom { get; set; }
        public uint PmsTenderId { get; set; }
        public bool PreventCardNumberMasking { get; set; }
        public uint ReportAsId { get; set; }
        public bool RequireAvs { get; set; }
        public bool RequireAvsAllCards { get; set; }
        public bool RequireChipPinReaderId { get; set; }
        public double RoundToAmount { get; set; }
        public int RoundingMethod { get; set; }
        public string SecurityCodePrompt { get; set; }
        public bool ShouldAffectDeposit { get; set; }
        public bool ShouldAuthorizeThroughEdc { get; set; }
        public bool ShouldAutoFixOverpayment { get; set; }
        public bool ShouldOpenDrawerUponPayment { get; set; }
        public bool ShouldPromptValidationCodeTwice { get; set; }
        public uint SmartCardDeviceId { get; set; }
        public string StartDatePrompt { get; set; }
        public uint SurchargeId { get; set; }
        public bool TrackTips { get; set; }
        public bool UseCashCard { get; set; }
        public bool UseCashCardToPutChange { get; set; }
        public int ValidateDigits { get; set; }
        public int ValidationCodeMaximumLength { get; set; }
        public int ValidationCodeMinimumLength { get; set; }
        public string ValidationCodePrompt { get; set; }
        public uint electronic_benefit_transfer_type { get; set; }
    }

    [Serializable]
    public class TenderCollectionDto : ProtoBufferCollectionDto<TenderCollectionDto, TenderDto>
    {
    }

    [Serializable]
    public partial class PromoTypeDto : ProtoBufferIdDto<PromoTypeDto>
    {
        public ButtonPositionInfoDto ButtonPositionInfo { get; set; }
        public string HighCode { get; set; }
        public int IdDigits { get; set; }
        public bool IsActive { get; set; }
        public bool IsEfrequencyPromo { get; set; }
        public bool IsIdNumeric { get; set; }
        public bool IsIdRequired { get; set; }
        public bool IsManagerNeeded { get; set; }
        public string LowCode { get; set; }
        public bool MustValidateThroughEfrequency { get; set; }
        public string Name { get; set; }
        public PromotionDetailsDto PromotionDetails { get; set; }
        public uint ReportAsPromoTypeId { get; set; }
        public bool RequiresEfrequencyMember { get; set; }
        public uint Type { get; set; }
        public bool UseCompItems { get; set; }
        public bool UsePromoItems { get; set; }
    }

    [Serializable]
    public class PromoTypeCollectionDto : ProtoBufferCollectionDto<PromoTypeCollectionDto, PromoTypeDto>
    {
    }

    [Serializable]
    public partial class PromoDto : ProtoBufferIdDto<PromoDto>
    {
        public double Amount { get; set; }
        public List<uint> EntryIds { get; set; }
        public string Identifier { get; set; }
        public uint ManagerId { get; set; }
        public double NotRedeemed { get; set; }
        public uint PackageGroupSize { get; set; }
        public uint PromoTypeId { get; set; }
        public int QuickComboLevel { get; set; }
        public uint Time { get; set; }
        public PromoTypeDto PromoType { get; set; }
        public UpsellDto EffectiveUpsell { get; set; }
    }

    [Serializable]
    public partial class ModifierCodeDto : ProtoBufferIdDto<ModifierCodeDto>
    {
        public string Description { get; set; }
        public string DisplayName { get; set; }
        public string ImageName { get; set; }
        public string Indicator { get; set; }
        public bool IsActive { get; set; }
        public double Quantity { get; set; }
    }

    [Serializable]
    public class ModifierCodeCollectionDto : ProtoBufferCollectionDto<ModifierCodeCollectionDto, ModifierCodeDto>
    {
    }

    [Serializable]
    public partial class LaborCategoryDto : ProtoBufferIdDto<LaborCategoryDto>
    {
        public string Name { get; set; }
    }

    [Serializable]
    public class LaborCategoryCollectionDto : ProtoBufferCollectionDto<LaborCategoryCollectionDto, LaborCategoryDto>
    {
    }

    [Serializable]
    public partial class HouseAccountDto : ProtoBufferIdDto<HouseAccountDto>
    {
        public string AccountNumber { get; set; }
        public string Firstname { get; set; }
        public bool IsInactive { get; set; }
        public string Lastname { get; set; }
        public string Middlename { get; set; }
    }

    [Serializable]
    public class HouseAccountCollectionDto : ProtoBufferCollectionDto<HouseAccountCollectionDto, HouseAccountDto>
    {
    }

    [Serializable]
    public partial class ExceptionModifierGroupDto : ProtoBufferIdDto<ExceptionModifierGroupDto>
    {
        public List<uint> ItemIds { get; set; }
        public List<ItemDto> Items { get; set; }
        public List<ModifierGroupItemDto> ModifierItems { get; set; }
        public string Name { get; set; }
        public List<double> Prices { get; set; }
    }

    [Serializable]
    public class ExceptionModifierGroupCollectionDto : ProtoBufferCollectionDto<ExceptionModifierGroupCollectionDto, ExceptionModifierGroupDto>
    {
    }

    [Serializable]
    public partial class TableDefinitionDto : ProtoBufferIdDto<TableDefinitionDto>
    {
        public string Description { get; set; }
        public bool IsUsed { get; set; }
        public string LookupName { get; set; }
        public string Name { get; set; }
    }

    [Serializable]
    public class TableDefinitionCollectionDto : ProtoBufferCollectionDto<TableDefinitionCollectionDto, TableDefinitionDto>
    {
    }

    [Serializable]
    public partial class ScreenDto : ProtoBufferIdDto<ScreenDto>
    {
        public List<uint> PanelIds { get; set; }
        public string Title { get; set; }
    }

    [Serializable]
    public class ScreenCollectionDto : ProtoBufferCollectionDto<ScreenCollectionDto, ScreenDto>
    {
    }

    [Serializable]
    public partial class ReasonCodeDto : ProtoBufferIdDto<ReasonCodeDto>
    {
        public bool IsHiddenOnFoh { get; set; }
        public string Name { get; set; }
    }

    [Serializable]
    public class ReasonCodeCollectionDto : ProtoBufferCollectionDto<ReasonCodeCollectionDto, ReasonCodeDto>
    {
    }

    [Serializable]
    public partial class QueueDto : ProtoBufferIdDto<QueueDto>
    {
        public string Bitmap { get; set; }
        public bool CanPrintSeatChecks { get; set; }
        public bool ExemptFromModifierFlow { get; set; }
        public bool IsTraining { get; set; }
        public int MaxOpenOrders { get; set; }
        public uint MaxOrderNumber { get; set; }
        public uint MinOrderNumber { get; set; }
        public bool MustAutoCloseOrder { get; set; }
        public bool MustAutoOpenOrder { get; set; }
        public string Name { get; set; }
        public string OrderPrefix { get; set; }
        public uint RedTime { get; set; }
        public uint ReviewCheckPanelId { get; set; }
        public bool UseReviewCheckToOverrideButtonBehavior { get; set; }
        public bool UsingSpeedOfService { get; set; }
        public uint YellowTime { get; set; }
    }

    [Serializable]
    public class QueueCollectionDto : ProtoBufferCollectionDto<QueueCollectionDto, QueueDto>
    {
    }

    [Serializable]
    public partial class QuantityPriceDto : ProtoBufferIdDto<QuantityPriceDto>
    {
        public bool AffectsInventory { get; set; }
        public int ItemId { get; set; }
        public double PricePerUnit { get; set; }
        public bool ShouldApplyQuantityToModifiers { get; set; }
        public int TareId { get; set; }
        public string UnitName { get; set; }
        public int UnitPrecision { get; set; }
        public new int Id
        {
            get { return (int)base.Id; }
            set { base.Id = (uint)value; }
        }
    }

    [Serializable]
    public class QuantityPriceCollectionDto : ProtoBufferCollectionDto<QuantityPriceCollectionDto, QuantityPriceDto>
    {
    }

    [Serializable]
    public partial class PaymentDto : ProtoBufferIdDto<PaymentDto>
    {
        public double Amount { get; set; }
        public double AmountForeignCurrency { get; set; }
        public uint AuthorizationStatus { get; set; }
        public double AuthorizedAmount { get; set; }
        public double GiftCertificateAmount { get; set; }
        public double GiftCertificateRedeem { get; set; }
        public uint GiftCertificateType { get; set; }
        public uint HouseId { get; set; }
        public string Identifier { get; set; }
        public bool IsComplete { get; set; }
        public uint ManagerId { get; set; }
        public string Name { get; set; }
        public double Surcharge { get; set; }
        public uint TenderId { get; set; }
        public uint TerminalId { get; set; }
        public int Time { get; set; }
        public double Tip { get; set; }
        public double TipForeignCurrency { get; set; }
    }

    [Serializable]
    public partial class PanelDto : ProtoBufferIdDto<PanelDto>
    {
        public int Height { get; set; }
        public bool IsAlohaMobile { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public uint Type { get; set; }
        public int Width { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
    }

    [Serializable]
    public class PanelCollectionDto : ProtoBufferCollectionDto<PanelCollectionDto, PanelDto>
    {
    }

    [Serializable]
    public partial class PackagePromoDto : ProtoBufferIdDto<PackagePromoDto>
    {
        public List<PackagePromoComponentDto> Components { get; set; }
        public List<PackagePromoGroupComponentDto> GroupComponents { get; set; }
        public List<PackagePromoGroupPriceDto> GroupPrices { get; set; }
        public int MaxSize { get; set; }
        public int MinSize { get; set; }
        public int NumComponents { get; set; }
        public double Price { get; set; }
        public int PromoTypeId { get; set; }
    }

    [Serializable]
    public class PackagePromoCollectionDto : ProtoBufferCollectionDto<PackagePromoCollectionDto, PackagePromoDto>
    {
    }

    [Serializable]
    public partial class ModifierGroupDto : ProtoBufferIdDto<ModifierGroupDto>
    {
        public bool AllowDeferredModifiers { get; set; }
        public bool CanToggleModifier { get; set; }
        public bool ExemptQueueFromFlow { get; set; }
        public uint FreeItems { get; set; }
        public bool IgnoreFlowForBartenders { get; set; }
        public bool IsFlowRequired { get; set; }
        public bool IsRefill { get; set; }
        public string LongName { get; set; }
        public int MaxRefills { get; set; }
        public uint MaximumItems { get; set; }
        public uint MinimumItems { get; set; }
        public uint ModPanelId { get; set; }
        public List<ModifierGroupItemDto> ModifierItems { get; set; }
        public string Name { get; set; }
        public string RefillIndicator { get; set; }
        public int SubmenuIndex { get; set; }
        public uint SubstitutionGroupId { get; set; }
        public bool UseKeypadOnPanel { get; set; }
        public bool UseModPanel { get; set; }
    }

    [Serializable]
    public class ModifierGroupCollectionDto : ProtoBufferCollectionDto<ModifierGroupCollectionDto, ModifierGroupDto>
    {
    }

    [Serializable]
    public partial class MenuDto : ProtoBufferIdDto<MenuDto>
    {
        public string LongName { get; set; }
        public string ShortName { get; set; }
        public List<uint> SubmenuIds { get; set; }
    }

    [Serializable]
    public class MenuCollectionDto : ProtoBufferCollectionDto<MenuCollectionDto, MenuDto>
    {
    }

    [Serializable]
    public partial class JobCodeDto : ProtoBufferIdDto<JobCodeDto>
    {
        public bool CanAddItemViaLookup { get; set; }
        public bool CanApproveWoClockin { get; set; }
        public bool CanBreakWithOpenTables { get; set; }
        public bool CanDriverSelfAssign { get; set; }
        public bool CanGetCheck { get; set; }
        public bool CanGetIndirectTips { get; set; }
        public bool CanOrderEntry { get; set; }
        public bool CanSelfAssignDrawer { get; set; }
        public bool CanSelfVoid { get; set; }
        public bool CanTakePaidBreak { get; set; }
        public bool CanTakeUnpaidBreak { get; set; }
        public bool CanTipOut { get; set; }
        public bool CannotTenderCash { get; set; }
        public uint DefaultScreenId { get; set; }
        public bool DisableCloseCheckButton { get; set; }
        public bool GotoCloseSkipOrderScreen { get; set; }
        public bool HasTipShare { get; set; }
        public bool IsAssignableToDrawer { get; set; }
        public bool IsBartender { get; set; }
        public bool IsCashier { get; set; }
        public bool IsDeliveryDispatcher { get; set; }
        public bool IsDeliveryDriver { get; set; }
        public bool IsDeliveryOrderTaker { get; set; }
        public bool IsManagerCheckoutOnly { get; set; }
        public bool IsOrderTaker { get; set; }
        public bool IsSelfBanking { get; set; }
        public bool IsTraining { get; set; }
        public bool LacksDefaultScreen { get; set; }
        public uint LimitToLaborCategoryId { get; set; }
        public bool MustDeclareAtCheckout { get; set; }
        public bool MustDeclareCash { get; set; }
        public bool MustDeclareWages { get; set; }
        public bool MustDriverTrackMileage { get; set; }
        public bool MustEnterStartingBank { get; set; }
        public bool MustExcludeCashTips { get; set; }
        public bool MustRequireTabName { get; set; }
        public string Name { get; set; }
        public uint OrderQueueNumber { get; set; }
        public bool PreventFlashReportUpdate { get; set; }
        public bool PreventPrintOnReports { get; set; }
        public bool RequiresShift { get; set; }
        public uint RevenueCenterId { get; set; }
        public string ShortName { get; set; }
        public bool ShouldAutoReturnGetCheck { get; set; }
        public uint Tabs { get; set; }
        public bool UseFloorPlanInterface { get; set; }
        public bool UsePivotSeating { get; set; }
        public bool UseTeamGetCheck { get; set; }
        public bool UsesPassword { get; set; }
    }

    [Serializable]
    public class JobCodeCollectionDto : ProtoBufferCollectionDto<JobCodeCollectionDto, JobCodeDto>
    {
    }

    [Serializable]
    public partial class ItemCategoryDto : ProtoBufferIdDto<ItemCategoryDto>
    {
        public string Description { get; set; }
        public bool ExcludeFromTipShare { get; set; }
        public bool IsRetail { get; set; }
        public bool IsSales { get; set; }
        public bool IsSuggestive { get; set; }
        public List<uint> ItemIds { get; set; }
        public uint MaxItemsPerCheck { get; set; }
        public string Name { get; set; }
        public string Parent { get; set; }
        public List<string> Users { get; set; }
    }

    [Serializable]
    public class ItemCategoryCollectionDto : ProtoBufferCollectionDto<ItemCategoryCollectionDto, ItemCategoryDto>
    {
    }

    [Serializable]
    public partial class DrawerDto : ProtoBufferIdDto<DrawerDto>
    {
        public bool CanBeGlobalAccess { get; set; }
        public bool CanBePublicAccess { get; set; }
        public int CouponReconMaxAttempts { get; set; }
        public int DrawerReconMaxAttempts { get; set; }
        public bool MustPerformCouponRecon { get; set; }
        public int Number { get; set; }
        public uint PrinterId { get; set; }
        public uint TerminalId { get; set; }
    }

    [Serializable]
    public class DrawerCollectionDto : ProtoBufferCollectionDto<DrawerCollectionDto, DrawerDto>
    {
    }

    [Serializable]
    public partial class DayPartDto : ProtoBufferIdDto<DayPartDto>
    {
        public uint Begin { get; set; }
        public string Name { get; set; }
    }

    [Serializable]
    public class DayPartCollectionDto : ProtoBufferCollectionDto<DayPartCollectionDto, DayPartDto>
    {
    }

    [Serializable]
    public partial class ButtonDto : ProtoBufferIdDto<ButtonDto>
    {
        public int AlohaMobilePosition { get; set; }
        public List<int> BackgroundColor { get; set; }
        public int BkBlue { get; set; }
        public int BkGreen { get; set; }
        public int Blue { get; set; }
        public List<int> Color { get; set; }
        public uint Function { get; set; }
        public int Green { get; set; }
        public int Height { get; set; }
        public bool IsAlohaMobile { get; set; }
        public uint PanelId { get; set; }
        public string Parameters { get; set; }
        public string Text { get; set; }
        public int Width { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
    }

    [Serializable]
    public class ButtonCollectionDto : ProtoBufferCollectionDto<ButtonCollectionDto, ButtonDto>
    {
    }

    [Serializable]
    public partial class AccessLevelDto : ProtoBufferIdDto<AccessLevelDto>
    {
        public bool CanAddCashCardBalance { get; set; }
        public bool CanAdjustPayments { get; set; }
        public bool CanAdjustTipShare { get; set; }
        public bool CanAllowOfflinePms { get; set; }
        public bool CanApplyTaxExempt { get; set; }
        public bool CanApproveBreaks { get; set; }
        public bool CanApproveCashDrop { get; set; }
        public bool CanApproveFamilyStyle { get; set; }
        public bool CanApproveManualCardEntry { get; set; }
        public bool CanApproveMessageResponse { get; set; }
        public bool CanAssignBarDrawer { get; set; }
        public bool CanAssignComp { get; set; }
        public bool CanAssignGratuity { get; set; }
        public bool CanAssignMenu { get; set; }
        public bool CanAssignPenIds { get; set; }
        public bool CanAssignPeriod { get; set; }
        public bool CanAssignPriceChange { get; set; }
        public bool CanAssignPromo { get; set; }
        public bool CanAssistEmployeeWithCheck { get; set; }
        public bool CanCalibrate { get; set; }
        public bool CanCheckout { get; set; }
        public bool CanClearPassword { get; set; }
        public bool CanClockoutEmployees { get; set; }
        public bool CanDeassignDrawers { get; set; }
        public bool CanDeleteCheckout { get; set; }
        public bool CanDeleteClockout { get; set; }
        public bool CanDeleteComp { get; set; }
        public bool CanDeleteGratuity { get; set; }
        public bool CanDeleteItems { get; set; }
        public bool CanDeletePayment { get; set; }
        public bool CanDeletePromo { get; set; }
        public bool CanDismissAlerts { get; set; }
        public bool CanDisplaySalesAndLaborStats { get; set; }
        public bool CanDoDrawerCheckout { get; set; }
        public bool CanDoManagerFlashReport { get; set; }
        public bool CanDoNoSale { get; set; }
        public bool CanDoNonCashRefunds { get; set; }
        public bool CanDoOtherWages { get; set; }
        public bool CanDoPaymentReport { get; set; }
        public bool CanDoProductMixReport { get; set; }
        public bool CanDoQuickCount { get; set; }
        public bool CanDoRefund { get; set; }
        public bool CanDoScheduling { get; set; }
        public bool CanDoServerFlashReport { get; set; }
        public bool CanEditPriceChange { get; set; }
        public bool CanEnrollThumbScanner { get; set; }
        public bool CanForceAuditCoupons { get; set; }
        public bool CanForceAuthorization { get; set; }
        public bool CanForceReconciliation { get; set; }
        public bool CanGoldPoints { get; set; }
        public bool CanLookupLoyaltyMembers { get; set; }
        public bool CanOpenAnyDrawer { get; set; }
        public bool CanOpenItems { get; set; }
        public bool CanOverrideCategoryLimits { get; set; }
        public bool CanOverrideEfrequencyCardUse { get; set; }
        public bool CanOverrideEfrequencyManualCard { get; set; }
        public bool CanOverrideEfrequencyMaxVisits { get; set; }
        public bool CanOverrideGiftCardRestrictions { get; set; }
        public bool CanOverrideMaxRefills { get; set; }
        public bool CanOverrideSplitCheckLimits { get; set; }
        public bool CanOverrideTenderSecurityVerification { get; set; }
        public bool CanPerformMembershipFunctions { get; set; }
        public bool CanQueryCashCardBalance { get; set; }
        public bool CanRefundTable { get; set; }
        public bool CanReleaseLockedEmployee { get; set; }
        public bool CanReopenCheck { get; set; }
        public bool CanReprint { get; set; }
        public bool CanReroute { get; set; }
        public bool CanResendFailedCreditCard { get; set; }
        public bool CanResendToKitchen { get; set; }
        public bool CanRunClockInoutTimes { get; set; }
        public bool CanRunEmployeeBreakReport { get; set; }
        public bool CanRunEod { get; set; }
        public bool CanRunRestaurantSales { get; set; }
        public bool CanRunServerSales { get; set; }
        public bool CanSellCertificates { get; set; }
        public bool CanSetAvailability { get; set; }
        public bool CanSetStandalone { get; set; }
        public bool CanSetTerminalDead { get; set; }
        public bool CanShutdown { get; set; }
        public bool CanSplitCheck { get; set; }
        public bool CanSplitSeat { get; set; }
        public bool CanTransferTables { get; set; }
        public bool CanViewAlerts { get; set; }
        public bool CanViewCustomReports { get; set; }
        public bool CanViewLabor { get; set; }
        public bool CanViewTables { get; set; }
        public string Name { get; set; }
        public uint RestrictToTenderGroup { get; set; }
    }

    [Serializable]
    public class AccessLevelCollectionDto : ProtoBufferCollectionDto<AccessLevelCollectionDto, AccessLevelDto>
    {
    }

    [Serializable]
    public partial class SubMenuDto : ProtoBufferIdDto<SubMenuDto>
    {
        public uint ExceptionModifierGroupId { get; set; }
        public string LongName { get; set; }
        public uint PanelId { get; set; }
        public string ShortName { get; set; }
        public List<SubMenuItemDto> SubMenuItems { get; set; }
    }

    [Serializable]
    public class SubMenuCollectionDto : ProtoBufferCollectionDto<SubMenuCollectionDto, SubMenuDto>
    {
    }

    [Serializable]
    public partial class EntryDto : ProtoBufferIdDto<EntryDto>
    {
        public bool IsHeld { get; set; }
        public bool IsSentToKitchen { get; set; }
        public uint ItemId { get; set; }
        public string DisplayName { get; set; }
        public double Price { get; set; }
        public List<EntryDto> Children { get; set; }
    }

    [Serializable]
    public partial class TerminalDto : ProtoBufferIdDto<TerminalDto>
    {
        public bool IsExternalTerminal { get; set; }
        public bool IsInterfaceTerminal { get; set; }
        public bool IsServerTerminal { get; set; }
        public string Name { get; set; }
        public uint ParentTerminalId { get; set; }
        public uint QueueId { get; set; }
    }

    [Serializable]
    public class TerminalCollectionDto : ProtoBufferCollectionDto<TerminalCollectionDto, TerminalDto>
    {
    }

    [Serializable]
    public partial class TaxDto : ProtoBufferIdDto<TaxDto>
    {
        public string Name { get; set; }
        public double Rate { get; set; }
    }

    [Serializable]
    public class TaxCollectionDto : ProtoBufferCollectionDto<TaxCollectionDto, TaxDto>
    {
    }

    [Serializable]
    public partial class SurchargeDto : ProtoBufferIdDto<SurchargeDto>
    {
        public double Amount { get; set; }
        public bool IsPercentage { get; set; }
        public string Name { get; set; }
        public uint TaxId { get; set; }
    }

    [Serializable]
    public class SurchargeCollectionDto : ProtoBufferCollectionDto<SurchargeCollectionDto, SurchargeDto>
    {
    }

    [Serializable]
    public class ButtonPositionInfoDto
    {
        public int PositionOffset { get; set; }
        public bool UseFirstAvailablePosition { get; set; }
    }

    public partial class CheckDto
    {
        public List<EntryDto> Entries { get; set; }
        public List<PaymentDto> Payments { get; set; }
        public List<PromoDto> Promos { get; set; }
        public List<CompDto> Comps { get; set; }
        public double Subtotal { get; set; }
        public double Tax { get; set; }
        public double Total { get; set; }
    }

    /// <summary>A comp applied on a check, to the entries EntryIds names (none: to the whole check).</summary>
    [Serializable]
    public partial class CompDto : ProtoBufferIdDto<CompDto>
    {
        public double Amount { get; set; }
        public string Name { get; set; }
        public List<uint> EntryIds { get; set; }
        public CompTypeDto EffectiveCompType { get; set; }
    }

    /// <summary>The upsell (quick combo upsize) in effect on a promo.</summary>
    [Serializable]
    public partial class UpsellDto : ProtoBufferIdDto<UpsellDto>
    {
        public string Name { get; set; }
        public double Price { get; set; }
    }

    [Serializable]
    public class EffectivePriceDto
    {
        public double Price { get; set; }
    }

    [Serializable]
    public class EmployeeJobCodeDto
    {
        public uint AccessLevelId { get; set; }
        public uint JobcodeId { get; set; }
    }

    [Serializable]
    public class ModifierGroupItemDto
    {
        public ButtonPositionInfoDto ButtonPosition { get; set; }
        public EffectivePriceDto EffectivePrice { get; set; }
        public uint Index { get; set; }
        public uint ItemId { get; set; }
        public bool NotEligibleForSubstitution { get; set; }
        public double Price { get; set; }
        public uint PriceLevelId { get; set; }
        public uint PricingMethod { get; set; }
        public uint Sequence { get; set; }
        public int Weight { get; set; }
    }

    [Serializable]
    public class NewItemPriceDto
    {
        public uint ItemId { get; set; }
        public double NewPrice { get; set; }
    }

    [Serializable]
    public class PackagePromoComponentDto
    {
        public uint ApplyOrder { get; set; }
        public uint ComponentId { get; set; }
        public bool Exclude { get; set; }
        public uint ItemId { get; set; }
        public uint ModifierGroupId { get; set; }
        public uint PromoTypeId { get; set; }
    }

    [Serializable]
    public class PackagePromoGroupComponentDto
    {
        public uint ComponentId { get; set; }
        public uint GroupId { get; set; }
        public uint ItemQuantity { get; set; }
        public uint ModifierGroupQuantity { get; set; }
        public uint PromoTypeId { get; set; }
    }

    [Serializable]
    public class PackagePromoGroupPriceDto
    {
        public uint GroupId { get; set; }
        public double Price { get; set; }
        public uint PromoTypeId { get; set; }
    }

    [Serializable]
    public class PromotionBogoConfigDto
    {
        public uint ComponentOneCategoryId { get; set; }
        public uint ComponentOneRequiredCount { get; set; }
        public uint DiscountItemsCategoryId { get; set; }
        public uint ModifiersCategoryId { get; set; }
        public double PercentOff { get; set; }
        public uint RestrictionType { get; set; }
    }

    [Serializable]
    public class PromotionComboConfigDto
    {
        public List<uint> CategoryIds { get; set; }
        public List<uint> MaximumItemsPerCategory { get; set; }
        public List<uint> MinimumItemsPerCategory { get; set; }
        public uint ModifiersCategoryId { get; set; }
        public string Name { get; set; }
        public double Price { get; set; }
    }

    [Serializable]
    public class PromotionCouponConfigDto
    {
        public double Amount { get; set; }
        public bool CalculateByPercent { get; set; }
        public uint DiscountableCategoryId { get; set; }
        public int ItemCountLimit { get; set; }
        public uint ItemSelectionMethod { get; set; }
        public uint ModifiersCategoryId { get; set; }
        public bool MustDistributeAmountOverItems { get; set; }
        public uint MustIncludeItemsCategoryId { get; set; }
        public int MustIncludeItemsCount { get; set; }
    }

    [Serializable]
    public class PromotionDetailsDto
    {
        public PromotionBogoConfigDto Bogo { get; set; }
        public PromotionComboConfigDto Combo { get; set; }
        public PromotionCouponConfigDto Coupon { get; set; }
        public PromotionNewPriceConfigDto Newprice { get; set; }
        public PromotionReduxConfigDto Redux { get; set; }
    }

    [Serializable]
    public class PromotionNewPriceConfigDto
    {
        public uint FreeModifiersCategoryId { get; set; }
        public int ItemCountLimit { get; set; }
        public List<uint> ItemWithNewPriceIds { get; set; }
        public uint MustIncludeItemsCategoryId { get; set; }
        public int MustIncludeItemsCount { get; set; }
        public List<NewItemPriceDto> NewItemPrices { get; set; }
        public List<double> NewPrices { get; set; }
    }

    [Serializable]
    public class PromotionReduxConfigDto
    {
        public double Amount { get; set; }
        public bool CalculateByPercent { get; set; }
        public bool IsQualifiedByItems { get; set; }
        public uint ItemsCategoryId { get; set; }
        public double MinimumCheckTotal { get; set; }
        public uint QualifyItemsCategoryId { get; set; }
    }

    [Serializable]
    public class SubMenuItemDto
    {
        public uint Index { get; set; }
        public uint ItemId { get; set; }
    }
}
