/*
 * Holds point-of-sale configuration records in plain serializable classes: tenders, queues, labor
 * categories, panels and buttons, promotions, currencies, surcharges, terminals and more. Apart
 * from LaborCategory.JobIds, SmartPanel.PickItem and the ItemModifierGroup constructor, every
 * member only stores a value and checks nothing. Records link to each other in two ways. Some hold
 * the other record's object, as Tender does with MultiCurrency and Surcharge, and Surcharge with
 * Tax. Others hold a bare int id, as in Terminal.QueueId or TenderGroupTenders.TenderIds, and no
 * member resolves or cross-checks those ids. Collection properties also differ: some start as
 * empty lists through private fields, others stay null until set.
 */
using System;
using System.Collections.Generic;

namespace AtgConnect
{
    /// <summary>
    /// Configuration objects of the POS that IAlohaEntities lists, as the POS loaders fill them.
    /// </summary>
    [Serializable]
    public class Tender
    {
        /// <summary>
        /// Tender has no initializers, so a new instance has every bool false, every int and double
        /// 0, and every string and object reference null. Code reading a partly filled tender sees
        /// those defaults rather than an error.
        /// </summary>
        public bool Active { get; set; }
        public bool AffectsDeposit { get; set; }
        public bool Allownr { get; set; }
        public bool Alwaysdisp { get; set; }
        public bool ApplySignatureRule { get; set; }
        public bool Arprntblnc { get; set; }
        public bool Arprtref { get; set; }
        public int Artdrid { get; set; }
        public int Artprntfld { get; set; }
        public bool Arverify { get; set; }
        public bool AskForExpiration { get; set; }
        public string Authname { get; set; }
        public bool AuthorizationEdc { get; set; }
        public int AuthorizationLength { get; set; }
        public bool AuthorizationNumeric { get; set; }
        public bool AutoFixOverpayment { get; set; }
        public bool AutoOpenDrawer { get; set; }
        public int AvsLength { get; set; }
        public bool AvsNumericOnly { get; set; }
        public string AvsPrompt { get; set; }
        public bool BalanceLimit { get; set; }
        public bool BalanceLimitManagerOverride { get; set; }
        public double BalanceLimitPercent { get; set; }
        public string ButtonName { get; set; }
        public int ButtonPosition { get; set; }
        public bool CanRefund { get; set; }
        public int Cardtype { get; set; }
        public bool Cash { get; set; }
        public bool Change { get; set; }
        public bool CombinePayments { get; set; }
        public bool CreditCard { get; set; }
        public bool Cstprefix { get; set; }
        /// <summary>
        /// Money and rate values here are doubles, so sums of them carry binary rounding; 0.1 + 0.2
        /// is not exactly 0.3.
        /// </summary>
        public double DefaultAmount { get; set; }
        public bool DisableLoyalty { get; set; }
        public bool DisableMaskingCardNumber { get; set; }
        public bool DisplayRoundingAdjustment { get; set; }
        public bool DontVerifyAmount { get; set; }
        public int ElectronicBenefitTransferType { get; set; }
        public bool ExcessBalance { get; set; }
        public bool ExternalImplementation { get; set; }
        public bool FirstAvailableButtonPosition { get; set; }
        public bool ForceClose { get; set; }
        /// <summary>
        /// ForeignCurrency and ForeignCurrencyId are set separately, and nothing here makes the id
        /// equal ForeignCurrency.Id. A tender can carry a nonzero id with a null object, or the
        /// reverse.
        /// </summary>
        public MultiCurrency ForeignCurrency { get; set; }
        public int ForeignCurrencyId { get; set; }
        public bool GcForce { get; set; }
        public bool GiftCard { get; set; }
        public int GiftCardHostType { get; set; }
        public bool GiftCertificate { get; set; }
        public int GiftCertificateId { get; set; }
        public bool HouseAccount { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// IdentifierMinDigits and IdentifierMaxDigits are not checked against each other or
        /// against zero; any pair is stored as given.
        /// </summary>
        public int IdentifierMaxDigits { get; set; }
        public int IdentifierMinDigits { get; set; }
        public bool IdentifierNumeric { get; set; }
        public string Identname { get; set; }
        /// <summary>
        /// The four identifier prefixes are separate strings rather than a collection, so code that
        /// scans them reads Idprefix1 through Idprefix4 one by one. An unset prefix is null.
        /// </summary>
        public string Idprefix1 { get; set; }
        public string Idprefix2 { get; set; }
        public string Idprefix3 { get; set; }
        public string Idprefix4 { get; set; }
        public bool Idtwice { get; set; }
        public bool IsAccountReceivable { get; set; }
        public bool IsCheck { get; set; }
        public bool IsCheckDigits { get; set; }
        public bool IsDebit { get; set; }
        public bool IsElectronicBenefitTransfer { get; set; }
        public bool IsSavedCreditCardInfo { get; set; }
        public bool IsTaxExempt { get; set; }
        public bool IsValidationCodeNumeric { get; set; }
        public bool IsValidationCodePromptTwice { get; set; }
        public bool IsValidationCodeRequired { get; set; }
        public bool IsVerifyValidationCode { get; set; }
        public string Ivrphoneno { get; set; }
        public bool JustifyExcessBalance { get; set; }
        public bool MagcardOnly { get; set; }
        public int MaxSecurityCodeDigits { get; set; }
        public double MaxTipPercent { get; set; }
        /// <summary>
        /// Maxauth and Minauth are held as strings, not numbers, so comparing them as amounts needs
        /// a parse first. Compared as text, "100" sorts before "9".
        /// </summary>
        public string Maxauth { get; set; }
        public string Minauth { get; set; }
        public bool MustBeAuthorized { get; set; }
        public bool MustIdentify { get; set; }
        public bool MustValidate { get; set; }
        public bool NoVouchers { get; set; }
        public int Ownerid { get; set; }
        public bool Pms { get; set; }
        public string PmsDefaultRoom { get; set; }
        public bool PmsOfflineAllowed { get; set; }
        public int PmsTenderId { get; set; }
        public bool Preauth { get; set; }
        public bool PrintAuthorization { get; set; }
        public bool PrintCheckOnClose { get; set; }
        public bool PrintExpiration { get; set; }
        public bool PrintIdentifier { get; set; }
        public bool PrintRoundingIndicator { get; set; }
        public bool PrintSignatureLine { get; set; }
        public bool PrintVoucher { get; set; }
        public int Printer { get; set; }
        public bool ReconAutoFill { get; set; }
        public bool ReconDetails { get; set; }
        public double ReconVarianceAmount { get; set; }
        public bool RemoveTipLineOnAutoGratuity { get; set; }
        public int ReportAsId { get; set; }
        public bool RequireAvs { get; set; }
        public bool RequireAvsAllCards { get; set; }
        public bool RequireChipPinReaderId { get; set; }
        public double RoundToAmount { get; set; }
        public bool RoundingActive { get; set; }
        /// <summary>
        /// RoundingMethod is a bare int with no enum in this code, so its values carry no names
        /// here. RoundToAmount and RoundingActive are likewise only stored.
        /// </summary>
        public int RoundingMethod { get; set; }
        public string SecurityCodePrompt { get; set; }
        public bool Signature { get; set; }
        public int SmartCardDeviceId { get; set; }
        public string StartDatePrompt { get; set; }
        /// <summary>
        /// Surcharge is a full object, not an id. With its default of null there is nothing to
        /// read, so reaching Surcharge.Amount or Surcharge.Tax needs a null check first.
        /// </summary>
        public Surcharge Surcharge { get; set; }
        public double TipReduxPercent { get; set; }
        public bool TrackForReports { get; set; }
        public bool TrackTips { get; set; }
        public bool UseCashCard { get; set; }
        public bool UseCashCardToPutChange { get; set; }
        public int Usernumber { get; set; }
        public int ValidateDigits { get; set; }
        public bool ValidateInclude { get; set; }
        /// <summary>
        /// The validation-code length bounds are stored unchecked, as with the identifier digit
        /// counts above.
        /// </summary>
        public int ValidationCodeMaximumLength { get; set; }
        public int ValidationCodeMinimumLength { get; set; }
        public string ValidationCodePrompt { get; set; }
        public bool VerifyExpiration { get; set; }
        public bool VerifySecurityCode { get; set; }
        public bool VerifySecurityCodeAllCards { get; set; }
        public bool VerifySignature { get; set; }
        public bool VerifyStartDate { get; set; }
        public bool VerifyStartDateAllCards { get; set; }
        public bool VerifyValidationCodeAllCards { get; set; }
    }

    [Serializable]
    public class QueueDefinition
    {
        public bool AutoCloseOrder { get; set; }
        public bool AutoOpenOrder { get; set; }
        public bool AutoPrintOrder { get; set; }
        public string Bitmap { get; set; }
        public int DefaultOrderModeId { get; set; }
        public bool ExemptFromModifierFlow { get; set; }
        public int Id { get; set; }
        public int MaxOpen { get; set; }
        /// <summary>
        /// MinOrderNumber and MaxOrderNumber bound nothing by themselves, since no member here
        /// produces or checks an order number.
        /// </summary>
        public int MaxOrderNumber { get; set; }
        public int MinOrderNumber { get; set; }
        public string Name { get; set; }
        public string OrderPrefix { get; set; }
        public int OwnerId { get; set; }
        public bool PrintSeatChecks { get; set; }
        /// <summary>
        /// RedTime and YellowTime are plain ints whose unit this class does not fix, and nothing
        /// orders one relative to the other.
        /// </summary>
        public int RedTime { get; set; }
        /// <summary>
        /// Rertfrm1 to Rertfrm8 and Rertto1 to Rertto8 are two numbered series of eight separate
        /// ints. Code that loops over them has to name each one, as LaborCategory.JobIds does for
        /// its job slots.
        /// </summary>
        public int Rertfrm1 { get; set; }
        public int Rertfrm2 { get; set; }
        public int Rertfrm3 { get; set; }
        public int Rertfrm4 { get; set; }
        public int Rertfrm5 { get; set; }
        public int Rertfrm6 { get; set; }
        public int Rertfrm7 { get; set; }
        public int Rertfrm8 { get; set; }
        public int Rertto1 { get; set; }
        public int Rertto2 { get; set; }
        public int Rertto3 { get; set; }
        public int Rertto4 { get; set; }
        public int Rertto5 { get; set; }
        public int Rertto6 { get; set; }
        public int Rertto7 { get; set; }
        public int Rertto8 { get; set; }
        public int ReviewCheckPanelId { get; set; }
        public bool Training { get; set; }
        public bool UseReviewCheckToOverrideButtonBehavior { get; set; }
        public int UserNumber { get; set; }
        public int UsingSpeedOfService { get; set; }
        public int YellowTime { get; set; }
    }

    [Serializable]
    public class LaborCategory
    {
        public int Id { get; set; }
        /// <summary>
        /// The 99 job slots and the 20 Salescat slots are separate properties. JobIds below gathers
        /// the job slots, while the Salescat slots have no such helper and are read one by one.
        /// </summary>
        public int Job01 { get; set; }
        public int Job02 { get; set; }
        public int Job03 { get; set; }
        public int Job04 { get; set; }
        public int Job05 { get; set; }
        public int Job06 { get; set; }
        public int Job07 { get; set; }
        public int Job08 { get; set; }
        public int Job09 { get; set; }
        public int Job10 { get; set; }
        public int Job11 { get; set; }
        public int Job12 { get; set; }
        public int Job13 { get; set; }
        public int Job14 { get; set; }
        public int Job15 { get; set; }
        public int Job16 { get; set; }
        public int Job17 { get; set; }
        public int Job18 { get; set; }
        public int Job19 { get; set; }
        public int Job20 { get; set; }
        public int Job21 { get; set; }
        public int Job22 { get; set; }
        public int Job23 { get; set; }
        public int Job24 { get; set; }
        public int Job25 { get; set; }
        public int Job26 { get; set; }
        public int Job27 { get; set; }
        public int Job28 { get; set; }
        public int Job29 { get; set; }
        public int Job30 { get; set; }
        public int Job31 { get; set; }
        public int Job32 { get; set; }
        public int Job33 { get; set; }
        public int Job34 { get; set; }
        public int Job35 { get; set; }
        public int Job36 { get; set; }
        public int Job37 { get; set; }
        public int Job38 { get; set; }
        public int Job39 { get; set; }
        public int Job40 { get; set; }
        public int Job41 { get; set; }
        public int Job42 { get; set; }
        public int Job43 { get; set; }
        public int Job44 { get; set; }
        public int Job45 { get; set; }
        public int Job46 { get; set; }
        public int Job47 { get; set; }
        public int Job48 { get; set; }
        public int Job49 { get; set; }
        public int Job50 { get; set; }
        public int Job51 { get; set; }
        public int Job52 { get; set; }
        public int Job53 { get; set; }
        public int Job54 { get; set; }
        public int Job55 { get; set; }
        public int Job56 { get; set; }
        public int Job57 { get; set; }
        public int Job58 { get; set; }
        public int Job59 { get; set; }
        public int Job60 { get; set; }
        public int Job61 { get; set; }
        public int Job62 { get; set; }
        public int Job63 { get; set; }
        public int Job64 { get; set; }
        public int Job65 { get; set; }
        public int Job66 { get; set; }
        public int Job67 { get; set; }
        public int Job68 { get; set; }
        public int Job69 { get; set; }
        public int Job70 { get; set; }
        public int Job71 { get; set; }
        public int Job72 { get; set; }
        public int Job73 { get; set; }
        public int Job74 { get; set; }
        public int Job75 { get; set; }
        public int Job76 { get; set; }
        public int Job77 { get; set; }
        public int Job78 { get; set; }
        public int Job79 { get; set; }
        public int Job80 { get; set; }
        public int Job81 { get; set; }
        public int Job82 { get; set; }
        public int Job83 { get; set; }
        public int Job84 { get; set; }
        public int Job85 { get; set; }
        public int Job86 { get; set; }
        public int Job87 { get; set; }
        public int Job88 { get; set; }
        public int Job89 { get; set; }
        public int Job90 { get; set; }
        public int Job91 { get; set; }
        public int Job92 { get; set; }
        public int Job93 { get; set; }
        public int Job94 { get; set; }
        public int Job95 { get; set; }
        public int Job96 { get; set; }
        public int Job97 { get; set; }
        public int Job98 { get; set; }
        public int Job99 { get; set; }
        public string Name { get; set; }
        public int Ownerid { get; set; }
        public int Salescat01 { get; set; }
        public int Salescat02 { get; set; }
        public int Salescat03 { get; set; }
        public int Salescat04 { get; set; }
        public int Salescat05 { get; set; }
        public int Salescat06 { get; set; }
        public int Salescat07 { get; set; }
        public int Salescat08 { get; set; }
        public int Salescat09 { get; set; }
        public int Salescat10 { get; set; }
        public int Salescat11 { get; set; }
        public int Salescat12 { get; set; }
        public int Salescat13 { get; set; }
        public int Salescat14 { get; set; }
        public int Salescat15 { get; set; }
        public int Salescat16 { get; set; }
        public int Salescat17 { get; set; }
        public int Salescat18 { get; set; }
        public int Salescat19 { get; set; }
        public int Salescat20 { get; set; }
        public int Usage { get; set; }
        public int Usernumber { get; set; }

        /// <summary>
        /// The job codes in this labor category: the Job01..Job99 slots that hold a job code id,
        /// in slot order. An empty slot holds 0 and is left out.
        /// </summary>
        public IList<int> JobIds
        {
            get
            {
                // A fresh list is built on every read, so a caller can change the returned list
                // without touching Job01 to Job99. Each read costs a pass over all 99 slots.
                List<int> ids = new List<int>();
                // The array literal fixes the order, Job01 first and Job99 last, so the result
                // follows slot order whatever ids the slots hold. With Job01 = 7, Job02 = 0, Job03
                // = 12 and every other slot 0, the result is [7, 12].
                foreach (int jobId in new[] { Job01, Job02, Job03, Job04, Job05, Job06, Job07, Job08, Job09, Job10, Job11, Job12, Job13, Job14, Job15, Job16, Job17, Job18, Job19, Job20, Job21, Job22, Job23, Job24, Job25, Job26, Job27, Job28, Job29, Job30, Job31, Job32, Job33, Job34, Job35, Job36, Job37, Job38, Job39, Job40, Job41, Job42, Job43, Job44, Job45, Job46, Job47, Job48, Job49, Job50, Job51, Job52, Job53, Job54, Job55, Job56, Job57, Job58, Job59, Job60, Job61, Job62, Job63, Job64, Job65, Job66, Job67, Job68, Job69, Job70, Job71, Job72, Job73, Job74, Job75, Job76, Job77, Job78, Job79, Job80, Job81, Job82, Job83, Job84, Job85, Job86, Job87, Job88, Job89, Job90, Job91, Job92, Job93, Job94, Job95, Job96, Job97, Job98, Job99 })
                {
                    // Only 0 counts as empty, so negative ids are kept and an id in two slots
                    // appears twice. A category with every slot 0 yields an empty list, not null.
                    if (jobId != 0)
                    {
                        ids.Add(jobId);
                    }
                }
                return ids;
            }
        }
    }

    [Serializable]
    public class ModifierCode
    {
        public string BitMapFileName { get; set; }
        public string Description { get; set; }
        public string DisplayName { get; set; }
        public int Id { get; set; }
        public string Indicator { get; set; }
        public bool IsVisible { get; set; }
        /// <summary>
        /// Quantity is a double, so a modifier code can carry a fractional amount such as 0.5;
        /// nothing here limits its range.
        /// </summary>
        public double Quantity { get; set; }
    }

    [Serializable]
    public class FenviviaButton
    {
        public int AMobPosition { get; set; }
        /// <summary>
        /// Colour is held twice: as separate ints (Red, Green, Blue, plus BackRed, BackGreen,
        /// BackBlue) and as the Color list. Nothing ties the list to the ints, and Color is null
        /// until set.
        /// </summary>
        public int BackBlue { get; set; }
        public int BackGreen { get; set; }
        public int BackRed { get; set; }
        public int Blue { get; set; }
        public List<int> Color { get; set; }
        /// <summary>
        /// An unset Function is ITEM, the enum's 0 value, so a new button reads as an item button.
        /// </summary>
        public ButtonFunctions Function { get; set; }
        public int Green { get; set; }
        public int Height { get; set; }
        public int Id { get; set; }
        public bool IsAlohaMobile { get; set; }
        /// <summary>
        /// PanelId names a panel by number, while FenviviaPanel.Buttons holds the button objects.
        /// Nothing keeps a button's PanelId equal to the Id of the panel whose list holds it.
        /// </summary>
        public int PanelId { get; set; }
        public string Parameter { get; set; }
        public int Red { get; set; }
        public string Text { get; set; }
        public int Width { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
    }

    [Serializable]
    public class FenviviaPanel
    {
        /// <summary>
        /// Buttons has no initializer and stays null until set, unlike SmartPanel's Selects and
        /// Items, which start empty.
        /// </summary>
        public List<FenviviaButton> Buttons { get; set; }
        public int CX { get; set; }
        public int CY { get; set; }
        public int Id { get; set; }
        public bool IsAlohaMobile { get; set; }
        public string Name { get; set; }
        public int PanelType { get; set; }
        public string Title { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
    }

    [Serializable]
    public class QuantityPricedItem
    {
        public bool AffectInventory { get; set; }
        public bool ApplyQuantityToModifiers { get; set; }
        public int Id { get; set; }
        public int ItemId { get; set; }
        /// <summary>
        /// PricePerUnit and UnitPrecision are only stored; no member here multiplies a quantity by
        /// the price or rounds it to that precision.
        /// </summary>
        public double PricePerUnit { get; set; }
        public int TareId { get; set; }
        public string UnitName { get; set; }
        public int UnitPrecision { get; set; }
    }

    [Serializable]
    public class MultiCurrency
    {
        /// <summary>
        /// These currency formatting values are only stored; no member here formats an amount with
        /// them.
        /// </summary>
        public int DecimalPlaces { get; set; }
        public string DecimalSeparator { get; set; }
        public bool DisplayBalanceDue { get; set; }
        public bool DisplayChangeDue { get; set; }
        /// <summary>
        /// ExchangeRate defaults to 0, so dividing by it on an unset currency gives Infinity or NaN
        /// in double arithmetic rather than throwing.
        /// </summary>
        public double ExchangeRate { get; set; }
        public string ExchangeRatePrefix { get; set; }
        public string ExchangeRateSuffix { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public int NegativeFormat { get; set; }
        public string PaymentPrefix { get; set; }
        public string PaymentSuffix { get; set; }
        public int PositiveFormat { get; set; }
        public string Symbol { get; set; }
        public string ThousandsSeparator { get; set; }
    }

    [Serializable]
    public class Reason
    {
        /// <summary>
        /// HiddenOnFoh and HiddenOnReports are independent flags; setting one leaves the other as
        /// it was.
        /// </summary>
        public bool HiddenOnFoh { get; set; }
        public bool HiddenOnReports { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public int Ownerid { get; set; }
        public bool TrackByFoodCost { get; set; }
        public int Usernumber { get; set; }
    }

    [Serializable]
    public class Period
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// StartHour and StartMinute are separate ints with no range check. With StartHour 14 and
        /// StartMinute 30, minutes since midnight come out as 14 * 60 + 30 = 870.
        /// </summary>
        public int StartHour { get; set; }
        public int StartMinute { get; set; }
        public int UserNumber { get; set; }
    }

    [Serializable]
    public class PettyCash
    {
        public bool Deposit { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Ownerid and Usernumber are long here but int in Tender, Reason and LaborCategory.
        /// Copying them across needs an explicit narrowing cast, which in an unchecked context
        /// keeps only the low 32 bits.
        /// </summary>
        public long Ownerid { get; set; }
        public bool Startbank { get; set; }
        /// <summary>
        /// Tender is an int here, not a Tender object; it shares only its name with the class
        /// above.
        /// </summary>
        public int Tender { get; set; }
        public int Type { get; set; }
        public long Usernumber { get; set; }
    }

    /// <summary>
    /// The POS button functions that the loaders tell apart; a button's FUNC value is cast to
    /// this enum as it comes from the POS.
    /// </summary>
    [Serializable]
    public enum ButtonFunctions
    {
        /// <summary>
        /// ITEM takes the implicit value 0 and SMART_SELECT 1. Any other number cast to the enum
        /// matches neither member, and inserting or reordering members changes what each cast
        /// yields.
        /// </summary>
        ITEM,
        SMART_SELECT
    }

    /// <summary>
    /// A panel of smart buttons: its select buttons, and its item buttons that map a select code
    /// to an item.
    /// </summary>
    [Serializable]
    public class SmartPanel : FenviviaPanel
    {
        /// <summary>
        /// Both lists start empty, so a new SmartPanel can be filled with Add straight away. The
        /// setters still accept null, after which the getters return null.
        /// </summary>
        private List<SmartSelect> _selects = new List<SmartSelect>();
        private List<SmartItem> _items = new List<SmartItem>();

        public List<SmartSelect> Selects { get { return _selects; } set { _selects = value; } }
        public List<SmartItem> Items { get { return _items; } set { _items = value; } }

        /// <summary>
        /// The item that the chosen select button picks on the chosen item button, or null when
        /// either is missing or the item button has nothing for that select code.
        /// </summary>
        public Item PickItem(SmartSelect select, SmartItem item)
        {
            Item picked;
            // The checks stop at the first true one, so item.Items is not read when item is null,
            // and TryGetValue runs only when all parts are present. The match rests on SelectCode
            // alone; PanelId and position play no part. With item.Items holding {1: a, 2: b},
            // SelectCode 2 picks b and SelectCode 3 returns null.
            if (select == null || item == null || item.Items == null || !item.Items.TryGetValue(select.SelectCode, out picked))
            {
                // One null stands for every miss, so a caller cannot tell a null select, a null
                // button, a null map and an unmapped code apart.
                return null;
            }
            // A code that maps to a null Item also comes back as null, the same as a miss.
            return picked;
        }
    }

    [Serializable]
    public class SmartSelect
    {
        public int Id { get; set; }
        public int PanelId { get; set; }
        public string Text { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>
        /// SelectCode is the key PickItem looks up in SmartItem.Items, so two selects with the same
        /// code pick the same item from any one button.
        /// </summary>
        public int SelectCode { get; set; }
    }

    [Serializable]
    public class SmartItem
    {
        /// <summary>
        /// The map starts empty and keeps one Item per select code. Dictionary.Add throws on a code
        /// already present, while the indexer overwrites the earlier item.
        /// </summary>
        private Dictionary<int, Item> _items = new Dictionary<int, Item>();

        public int Id { get; set; }
        public int PanelId { get; set; }
        public string Text { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>The item that each select code picks on this button.</summary>
        public Dictionary<int, Item> Items { get { return _items; } set { _items = value; } }
    }

    [Serializable]
    public class Submenu
    {
        private List<SubmenuItem> _submenuItems = new List<SubmenuItem>();

        public int Id { get; set; }
        public string Name { get; set; }
        public string LongName { get; set; }
        public int PanelId { get; set; }
        public ModifierGroup Exceptions { get; set; }
        /// <summary>
        /// SubmenuItems starts empty. Each entry carries its own Index, so list order and Index
        /// values can differ; nothing here sorts or checks them.
        /// </summary>
        public List<SubmenuItem> SubmenuItems { get { return _submenuItems; } set { _submenuItems = value; } }
    }

    [Serializable]
    public class SubmenuItem
    {
        /// <summary>One-based position of the item in its submenu.</summary>
        public int Index { get; set; }
        /// <summary>
        /// Item is null until set, so a submenu entry can exist without an item.
        /// </summary>
        public Item Item { get; set; }
    }

    [Serializable]
    public class QuickComboPromotion
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public double BasePrice { get; set; }
        public bool AutoApply { get; set; }
        public bool GroupDelete { get; set; }
        public bool PrintNameOnCheck { get; set; }
        public bool ConsolidateLikeComponents { get; set; }
        public bool UpsellAsModifier { get; set; }
        public bool AllowMixedUpsell { get; set; }
        public bool AutoSizeSurcharge { get; set; }
        /// <summary>
        /// Upsells, Components and Items have no initializer and are null until set, unlike the
        /// PackagePromo lists, which start empty.
        /// </summary>
        public List<QuickComboUpsell> Upsells { get; set; }
        public List<QuickComboComponent> Components { get; set; }
        public List<QuickComboItem> Items { get; set; }
    }

    [Serializable]
    public class QuickComboUpsell
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public double Price { get; set; }
    }

    [Serializable]
    public class QuickComboComponent
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool ExcludeFromDiscount { get; set; }
        public int CategoryId { get; set; }
        /// <summary>
        /// Minimum and Maximum are stored unchecked; nothing here requires Minimum &lt;= Maximum or
        /// non-negative values.
        /// </summary>
        public int Minimum { get; set; }
        public int Maximum { get; set; }
        /// <summary>
        /// SeparatePrice and CombinePrice are independent bools, and this class does not make them
        /// exclusive.
        /// </summary>
        public bool SeparatePrice { get; set; }
        public bool CombinePrice { get; set; }
        public int SubstituteCategoryId { get; set; }
        public bool IsPrimary { get; set; }
        public bool ExcludeMixedLevel { get; set; }
        public bool EnableItemSubstitution { get; set; }
    }

    [Serializable]
    public class QuickComboItem
    {
        /// <summary>
        /// Every link in this row is a bare int id; no member resolves one, so an id with no
        /// matching record is kept as is.
        /// </summary>
        public int UpsellId { get; set; }
        public int ComponentId { get; set; }
        public int RegularItemId { get; set; }
        public int UpsellItemId { get; set; }
        /// <summary>
        /// SizeSurcharge and UpsellSurcharge are separate doubles; this class neither adds them nor
        /// applies either to a price.
        /// </summary>
        public double SizeSurcharge { get; set; }
        public double UpsellSurcharge { get; set; }
        public int ItemGroupId { get; set; }
    }

    [Serializable]
    public class PackagePromo
    {
        /// <summary>
        /// The three lists start empty through their backing fields. NumComponents is a separate
        /// int that no member keeps equal to Components.Count.
        /// </summary>
        private List<PackagePromoComponent> _components = new List<PackagePromoComponent>();
        private List<PackagePromoGroupComponent> _groupComponents = new List<PackagePromoGroupComponent>();
        private List<PackagePromoGroupPricing> _groupPrices = new List<PackagePromoGroupPricing>();

        public int Id { get; set; }
        public double Price { get; set; }
        public int MinSize { get; set; }
        public int MaxSize { get; set; }
        public int NumComponents { get; set; }
        public int PromoTypeId { get; set; }
        public List<PackagePromoComponent> Components { get { return _components; } set { _components = value; } }
        public List<PackagePromoGroupComponent> GroupComponents { get { return _groupComponents; } set { _groupComponents = value; } }
        public List<PackagePromoGroupPricing> GroupPrices { get { return _groupPrices; } set { _groupPrices = value; } }
    }

    [Serializable]
    public class PackagePromoComponent
    {
        /// <summary>
        /// Each component row repeats a PromoTypeId; nothing here checks that it matches the
        /// PromoTypeId of the PackagePromo whose list holds it.
        /// </summary>
        public int PromoTypeId { get; set; }
        public int ComponentId { get; set; }
        public int ItemId { get; set; }
        public int ModifierGroupId { get; set; }
        public bool Exclude { get; set; }
        public int ApplyOrder { get; set; }
    }

    [Serializable]
    public class PackagePromoGroupComponent
    {
        public int PromoTypeId { get; set; }
        public int ComponentId { get; set; }
        public int GroupId { get; set; }
        public int ItemQuantity { get; set; }
        public int ModifierGroupQuantity { get; set; }
    }

    [Serializable]
    public class PackagePromoGroupPricing
    {
        public int PromoTypeId { get; set; }
        public int GroupId { get; set; }
        public double Price { get; set; }
    }

    [Serializable]
    public class HouseAccount
    {
        public int Id { get; set; }
        /// <summary>
        /// AccountNumber is a string, so leading zeros and non-digit characters are kept as given.
        /// </summary>
        public string AccountNumber { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// A new account has IsInactive false, so it reads as active until the flag is set.
        /// </summary>
        public bool IsInactive { get; set; }
    }

    /// <summary>
    /// The screen mode of the POS (QSTSMODE), cast from the number the POS stores.
    /// </summary>
    [Serializable]
    public enum QsTsScreenType
    {
    }

    [Serializable]
    public class Screen
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public QsTsScreenType ScreenType { get; set; }
        /// <summary>
        /// PanelIds is null until set and lists panels by id only; nothing here checks that those
        /// panels exist.
        /// </summary>
        public List<int> PanelIds { get; set; }
    }

    [Serializable]
    public class Surcharge
    {
        /// <summary>
        /// How Amount applies: a flat amount, or a percentage given as a fraction (0.035 is 3.5%).
        /// </summary>
        public enum SurchargeCalculationType
        {
            /// <summary>
            /// Flat takes the value 0, so a new Surcharge, or one whose CalculationType was never
            /// set, reads as Flat.
            /// </summary>
            Flat,
            Percentage
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public double Amount { get; set; }
        public SurchargeCalculationType CalculationType { get; set; }
        /// <summary>
        /// Tax is an object reference that is null until set, so a surcharge with no tax has
        /// nothing to read there.
        /// </summary>
        public Tax Tax { get; set; }
    }

    [Serializable]
    public class Tax
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Rate is stored as given; this class does not fix whether it is a fraction or a
        /// percentage.
        /// </summary>
        public double Rate { get; set; }
    }

    [Serializable]
    public class Terminal
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsServerTerminal { get; set; }
        public bool IsExternalTerminal { get; set; }
        public bool IsMelbeviaInterfaceTerminal { get; set; }
        /// <summary>
        /// ParentTerminalId and QueueId are bare ids, 0 on a new terminal, and the three Is flags
        /// are independent of each other.
        /// </summary>
        public int ParentTerminalId { get; set; }
        public int QueueId { get; set; }
    }

    [Serializable]
    public class TableDefinition
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string LookupName { get; set; }
        public string Description { get; set; }
        public bool IsUsed { get; set; }
    }

    [Serializable]
    public class TenderGroupTenders
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// TenderIds is null until set, and as a List it may hold the same tender id more than
        /// once.
        /// </summary>
        public List<int> TenderIds { get; set; }
    }

    /// <summary>
    /// A modifier group in one of an item's ten modifier slots; Index is the zero-based slot.
    /// </summary>
    [Serializable]
    public class ItemModifierGroup
    {
        /// <summary>
        /// This is the only constructor, so building one always takes both values. modGroup may be
        /// null, and index is not range-checked, so numbers outside 0 to 9 are stored as given.
        /// </summary>
        public ItemModifierGroup(ModifierGroup modGroup, int index)
        {
            ModGroup = modGroup;
            Index = index;
        }

        public ModifierGroup ModGroup { get; set; }
        public int Index { get; set; }
    }

    [Serializable]
    public class IncludedModifier
    {
        public int ModifierGroupId { get; set; }
        public int ModifierItemId { get; set; }
        public bool IsImplied { get; set; }
        public bool AutoAdd { get; set; }
        public bool PrintInKitchen { get; set; }
        public int SequenceNumber { get; set; }
        /// <summary>
        /// Every link here is a bare id, and ChargeMode is a plain int with no enum in this code.
        /// SequenceNumber is stored as given; nothing here sorts by it.
        /// </summary>
        public int ChargeMode { get; set; }
    }
}
