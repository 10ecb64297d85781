/*
 * Builds the point-of-sale's item, order mode, reason, tender and modifier code objects from two
 * sources: deserialized DTO collections, which each loader maps one record at a time in its
 * Convert override, and the depot, whose enumerations are fetched by a numeric object-type code
 * and walked in LoadWithFenviviaDepot. Each depot pass fills a new dictionary keyed by the built
 * object's Id and yields the thread between records. GetItem fetches a single item by id. It tries
 * the Aloha data query first and falls back to the depot when that gives nothing. TenderLoader
 * keeps the currency table it is constructed with, so both of its mapping paths can resolve a
 * tender's foreign currency.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using AlohaFOHLib;
using Aloha;
using System.Xml.XPath;
using Newtonsoft.Json;

namespace AtgConnect.Helpers
{
    internal partial class FenviviaDepotConnection
    {
        /// <summary>
        /// Object-type codes passed to the depot's GetEnum and FindObjectFromId. Each loader uses
        /// one member, so changing a value makes that loader enumerate whatever the depot holds
        /// under the new code.
        /// </summary>
        private enum FenviviaObjectType
        {
            ItemEnum = 12,
            OrderModeEnum = 17,
            ReasonEnum = 24,
            TenderEnum = 32,
            ModifierCodeEnum = 236
        }

        internal partial class ItemsLoader : GenericLoader<ItemCollectionDto, ItemDto, Item>
        {
            /// <summary>
            /// Looks up one item by id, first in the data query and then in the depot. It returns
            /// null when item loading is suppressed, when neither source yields an item, or when
            /// the depot lookup throws, and the result alone doesn't tell these cases apart.
            /// </summary>
            internal static Item GetItem(int id, IDictionary<int, QuantityPricedItem> quantityPricedItems)
            {
                // The suppress check is made with the items loader's own SuppressName, so only a
                // setting that suppresses items stops them from loading here.
                if (SuppressLoad(GenericLoader<ItemCollectionDto, ItemDto, Item>.SuppressName))
                {
                    // This log line is the only sign that the null came from suppression rather
                    // than from an id that wasn't found.
                    AlohaEntities.Debout.Write("Items not loaded");
                    return null;
                }

                // GetData catches and logs its own exceptions, so exceptions that reach this
                // handler come from GetDepot, which has no handler of its own.
                try
                {
                    // The depot is queried only when GetData returns null. That happens when there
                    // is no data object, when the query or the deserialization gives null, when no
                    // record has the id, when the matched record maps to null, or when GetData hit
                    // an exception. For example, id 1001 missing from the query result falls
                    // through to FindObjectFromId with the item type code and 1001.
                    return GetData(id, quantityPricedItems) ?? GetDepot(id, quantityPricedItems);
                }
                catch (Exception ex)
                {
                AlohaEntities.Debout.WriteException("FenviviaDepotConnection.GetItem(id)", ex);
                }

                return null;
            }

            /// <summary>
            /// Scans the deserialized collection in order and returns the first record whose Id
            /// matches, so with duplicate ids only the earliest is used. Every failure along the
            /// way, including an exception, becomes null so the caller can fall back to the depot.
            /// </summary>
            private static Item GetData(int id, IDictionary<int, QuantityPricedItem> quantityPricedItems)
            {
                try
                {
                    var alohaData = GetAlohaData();
                    if (alohaData == null) return null;

                    // Fetches every object for Query in one call and filters here, so the cost
                    // grows with the size of the collection, not with the number of matches.
                    var all = alohaData.GetAllObjects(Query);
                    if (all == null) return null;

                    var items = ItemCollectionDto.Deserialize(all);
                    if (items == null) return null;

                    foreach (var i in items.Items)
                    {
                        // The comparison is done on long values: the record's Id is cast to long
                        // and the int id is promoted, so a record Id of 1001 matches id 1001.
                        if ((long)i.Id != id) continue;

                        // Hands the matching DTO and the quantity-priced item table to the DTO
                        // overload of GetItem. Its result is returned at once, even if it is null,
                        // and the scan stops.
                        return GetItem(i, quantityPricedItems);
                    }
                }
                catch (Exception ex)
                {
                    AlohaEntities.Debout.WriteException("FenviviaDepotConnection.GetData(id)", ex);
                }

                return null;
            }

            /// <summary>
            /// Has no try of its own, so a failure in the factory or in FindObjectFromId propagates
            /// to GetItem's handler. The loop returns on its first pass, so only the first object
            /// the depot gives for the id is mapped, and an empty result gives null.
            /// </summary>
            private static Item GetDepot(int id, IDictionary<int, QuantityPricedItem> quantityPricedItems)
            {

                var itemEnum = AlohaConnectFactory.GetFenviviaDepot().FindObjectFromId((int)FenviviaObjectType.ItemEnum, id);

                foreach (FenviviaObject item in itemEnum)
                {
                    return GetItem(item, quantityPricedItems, ValueLoader.Default);
                }

                return null;
            }
        }

        #region Loading helper classes
        /// <summary>
        /// Maps order modes. The three names go to the GenericLoader base, and both mapping paths
        /// delegate to the outer class's GetOrderMode overloads, one for depot objects and one for
        /// DTOs.
        /// </summary>
        public class OrderModeLoader : GenericLoader<OrderModeCollectionDto, OrderModeDto, OrderMode>
        {
            public OrderModeLoader()
                : base("OrderMode", "OrderMode", "OrderModes")
            {
            }

            /// <summary>
            /// Enumerates every order mode object in the depot into a dictionary created fresh on
            /// each call, keyed by Id. Duplicate ids are handed to CatchDuplicates rather than
            /// written straight into the dictionary. Nothing here catches exceptions, so a failing
            /// depot call or mapping ends the load in the caller.
            /// </summary>
            protected override IDictionary<int, OrderMode> LoadWithFenviviaDepot()
            {
                IDictionary<int, OrderMode> modes = new Dictionary<int, OrderMode>();
 
                    FenviviaEnum orderModeEnum = AlohaConnectFactory.GetFenviviaDepot().GetEnum((int)FenviviaObjectType.OrderModeEnum);
                    
                    foreach (FenviviaObject orderObject in orderModeEnum)
                    {
                        OrderMode mode = GetOrderMode(orderObject);
                        CatchDuplicates(modes, mode, mode.Id);
                        // Sleep(0) gives up the rest of the current time slice to any other ready
                        // thread, so a long enumeration doesn't hold the processor between
                        // records. It adds no fixed delay.
                        System.Threading.Thread.Sleep(0);
                    }
               

                return modes;
            }

            /// <summary>
            /// Thin instance wrapper over the outer class's static overload for depot objects.
            /// </summary>
            private OrderMode GetOrderMode(FenviviaObject orderObject)
            {
                return FenviviaDepotConnection.GetOrderMode(orderObject);
            }

            /// <summary>
            /// Calls the outer class's GetOrderMode by the same name the depot path uses; overload
            /// resolution on the DTO argument type picks the DTO mapping.
            /// </summary>
            protected override OrderMode Convert(OrderModeDto orderObject)
            {
                return FenviviaDepotConnection.GetOrderMode(orderObject);
            }
        }

        /// <summary>
        /// Maps reason codes from depot objects or DTOs into Reason objects, building the
        /// dictionary the same way the order mode loader does.
        /// </summary>
        class ReasonsLoader : GenericLoader<ReasonCodeCollectionDto, ReasonCodeDto, Reason>
        {
            public ReasonsLoader()
                : base("Reasons", "ReasonCode", "Reasons")
            {
            }

            /// <summary>
            /// Same shape as the order mode pass. Every depot reason is mapped and keyed by its Id
            /// through CatchDuplicates, with no exception handling here.
            /// </summary>
            protected override IDictionary<int, Reason> LoadWithFenviviaDepot()
            {
                IDictionary<int, Reason> modes = new Dictionary<int, Reason>();

                FenviviaEnum reasonEnum = AlohaConnectFactory.GetFenviviaDepot().GetEnum((int)FenviviaObjectType.ReasonEnum);

                foreach (FenviviaObject reasonObject in reasonEnum)
                {
                    Reason reason = GetReason(reasonObject);
                    CatchDuplicates(modes, reason, reason.Id);
                    System.Threading.Thread.Sleep(0);
                }

                return modes;
            }

            /// <summary>
            /// Each property is read from a named depot field. The key strings are the only link
            /// between a property and its field, so changing one changes which value is read. The
            /// Get*Val helper used sets the type the field is converted to.
            /// </summary>
            protected Reason GetReason(FenviviaObject reasonObject)
            {
                return new Reason
                {
                    Id = GetLongVal(reasonObject, "ID"),
                    Ownerid = GetLongVal(reasonObject, "OWNERID"),
                    Usernumber = GetLongVal(reasonObject, "USERNUMBER"),
                    Name = GetStringVal(reasonObject, "NAME"),
                    TrackByFoodCost = GetBoolVal(reasonObject, "TRACK"),
                    HiddenOnFoh = GetBoolVal(reasonObject, "COMONLY"),
                    HiddenOnReports = GetBoolVal(reasonObject, "NOREPORT")
                };
            }

            /// <summary>
            /// The DTO path fills only Id, Name and HiddenOnFoh. For reasons loaded this way,
            /// Ownerid, Usernumber, TrackByFoodCost and HiddenOnReports keep their default values.
            /// The Id is cast to int.
            /// </summary>
            protected override Reason Convert(ReasonCodeDto reasonObject)
            {
                return new Reason
                {
                    Id = (int)reasonObject.Id,
                    Name = reasonObject.Name,
                    HiddenOnFoh = reasonObject.IsHiddenOnFoh
                };
            }
        }

        /// <summary>
        /// Maps tenders. The currency table given to the constructor is kept for the life of the
        /// loader and used by both GetTender overloads.
        /// </summary>
        class TenderLoader : GenericLoader<TenderCollectionDto, TenderDto, Tender>
        {
            /// <summary>
            /// Used to resolve each tender's ForeignCurrencyId to a MultiCurrency. The constructor
            /// stores the dictionary reference, so entries added to that dictionary later are
            /// visible to later loads.
            /// </summary>
            IDictionary<int, MultiCurrency> _currencies;
            public TenderLoader(IDictionary<int, MultiCurrency> currencies)
                : base("Tenders", "Tender", "Tenders")
            {
                _currencies = currencies;
            }

            /// <summary>
            /// Same pattern as the other loaders: enumerate the depot tenders, map each with the
            /// stored currency table, and key it by Id through CatchDuplicates.
            /// </summary>
            protected override IDictionary<int, Tender> LoadWithFenviviaDepot()
            {
                IDictionary<int, Tender> modes = new Dictionary<int, Tender>();

                FenviviaEnum tenderEnum = AlohaConnectFactory.GetFenviviaDepot().GetEnum((int)FenviviaObjectType.TenderEnum);

                foreach (FenviviaObject tenderObject in tenderEnum)
                {
                    Tender tender = GetTender(tenderObject, _currencies);
                    CatchDuplicates(modes, tender, tender.Id);
                    System.Threading.Thread.Sleep(0);
                }

                return modes;
            }

            /// <summary>
            /// Reads the depot record field by field. Each string key names a depot field, and the
            /// Get*Val call used converts it to the property's type: long, string, bool or double.
            /// </summary>
            private Tender GetTender(FenviviaObject tenderObject, IDictionary<int, MultiCurrency> currencies)
            {
                var tender = new Tender();
                tender.Id = GetLongVal(tenderObject, "ID");
                tender.Ownerid = GetLongVal(tenderObject, "OWNERID");
                tender.Usernumber = GetLongVal(tenderObject, "USERNUMBER");
                tender.ButtonName = GetStringVal(tenderObject, "NAME");
                tender.Cash = GetBoolVal(tenderObject, "CASH");
                tender.GiftCertificate = GetBoolVal(tenderObject, "GCERT");
                tender.GiftCertificateId = GetLongVal(tenderObject, "GCERT_ID");
                tender.RemoveTipLineOnAutoGratuity = GetBoolVal(tenderObject, "RMVTIPLINE");
                tender.Change = GetBoolVal(tenderObject, "CHANGE");
                tender.ReportAsId = GetLongVal(tenderObject, "REPORTAS");
                tender.CombinePayments = GetBoolVal(tenderObject, "COMBINE");
                tender.ButtonPosition = GetLongVal(tenderObject, "BUTTONPOS");
                tender.DefaultAmount = GetDoubleVal(tenderObject, "DEFAULTAMT");
                tender.TrackForReports = GetBoolVal(tenderObject, "TRACK");
                tender.HouseAccount = GetBoolVal(tenderObject, "HOUSE");
                tender.Active = GetBoolVal(tenderObject, "ACTIVE");
                tender.PrintCheckOnClose = GetBoolVal(tenderObject, "PRINTCHK");
                tender.AutoOpenDrawer = GetBoolVal(tenderObject, "OPENDRAWER");
                tender.TrackTips = GetBoolVal(tenderObject, "TIPS");
                // Logs the TrackTips value at medium debug level right after it is read, so its
                // depot value can be checked in the debug output.
                AlohaEntities.Debout.Write(BrickDebugLevel.Medium,
                                           "Tender.TrackTips(iberobject) = {0}", new object[] {tender.TrackTips});
                tender.MaxTipPercent = GetDoubleVal(tenderObject, "MAXTIPPCT");
                tender.AskForExpiration = GetBoolVal(tenderObject, "EXPIRATION");
                tender.PrintExpiration = GetBoolVal(tenderObject, "PRINTEXP");
                tender.VerifyExpiration = GetBoolVal(tenderObject, "CHECKEXP");
                tender.Signature = GetBoolVal(tenderObject, "SIGNATURE");
                tender.JustifyExcessBalance = GetBoolVal(tenderObject, "JUSTIFY");
                tender.MustIdentify = GetBoolVal(tenderObject, "IDENTIFY");
                tender.Identname = GetStringVal(tenderObject, "IDENTNAME");
                tender.PrintIdentifier = GetBoolVal(tenderObject, "PRINTIDENT");
                tender.IdentifierNumeric = GetBoolVal(tenderObject, "IDENTNUMER");
                tender.MustValidate = GetBoolVal(tenderObject, "VALIDATE");
                tender.ValidateInclude = GetBoolVal(tenderObject, "VALINCLUDE");
                tender.IdentifierMinDigits = GetLongVal(tenderObject, "IDMINDIGIT");
                tender.IdentifierMaxDigits = GetLongVal(tenderObject, "IDMAXDIGIT");
                tender.Idprefix1 = GetStringVal(tenderObject, "IDPREFIX1");
                tender.Idprefix2 = GetStringVal(tenderObject, "IDPREFIX2");
                tender.Idprefix3 = GetStringVal(tenderObject, "IDPREFIX3");
                tender.Idprefix4 = GetStringVal(tenderObject, "IDPREFIX4");
                tender.MustBeAuthorized = GetBoolVal(tenderObject, "AUTHORIZE");
                tender.AuthorizationNumeric = GetBoolVal(tenderObject, "AUTHNUMER");
                tender.Authname = GetStringVal(tenderObject, "AUTHNAME");
                tender.PrintAuthorization = GetBoolVal(tenderObject, "PRINTAUTH");
                tender.AuthorizationEdc = GetBoolVal(tenderObject, "AUTHEDC");
                tender.AuthorizationLength = GetLongVal(tenderObject, "AUTHLENGTH");
                tender.Minauth = GetStringVal(tenderObject, "MINAUTH");
                tender.Maxauth = GetStringVal(tenderObject, "MAXAUTH");
                tender.ExcessBalance = GetBoolVal(tenderObject, "EXCESSBAL");
                tender.BalanceLimitPercent = GetDoubleVal(tenderObject, "XSBALBYPCT");
                // Read through GetBoolOrDefaultVal with an explicit false default, unlike the
                // GetBoolVal reads around it. The matching percentage comes from XSBALBYPCT as a
                // double, just above.
                tender.BalanceLimit = GetBoolOrDefaultVal(tenderObject, "BALLIMIT", false);
                tender.BalanceLimitManagerOverride = GetBoolVal(tenderObject, "MGROVERBAL");
                tender.TipReduxPercent = GetDoubleVal(tenderObject, "TIPREDUX");
                tender.Allownr = GetBoolVal(tenderObject, "ALLOWNR");
                tender.Preauth = GetBoolVal(tenderObject, "PREAUTH");
                tender.Cardtype = GetLongVal(tenderObject, "CARDTYPE");
                tender.MagcardOnly = GetBoolVal(tenderObject, "MAGONLY");
                tender.Printer = GetLongVal(tenderObject, "PRINTER");
                tender.ValidateDigits = GetLongVal(tenderObject, "VALDIGITS");
                tender.DontVerifyAmount = GetBoolVal(tenderObject, "NOVERIFY");
                tender.ForceClose = GetBoolVal(tenderObject, "FORCECLOSE");

                //pms
                tender.Pms = GetBoolVal(tenderObject, "PMS");
                tender.Cstprefix = GetBoolVal(tenderObject, "CSTPREFIX");
                tender.PmsTenderId = GetLongVal(tenderObject, "PMSTDRID");
                tender.PmsDefaultRoom = GetStringVal(tenderObject, "PMSROOM");
                tender.SmartCardDeviceId = GetLongVal(tenderObject, "SMARTCARD");
                tender.ForeignCurrencyId = GetLongVal(tenderObject, "FCURRNCYID");
                // Must stay after the ForeignCurrencyId assignment. The lookup reads
                // tender.ForeignCurrencyId, not the depot field, so moving it earlier would search
                // with the default id.
                tender.ForeignCurrency = HelperFunctions.FindMultiCurrencyById(tender.ForeignCurrencyId, currencies);
                tender.IsAccountReceivable = GetBoolVal(tenderObject, "ACCNTRCVBL");
                tender.Arverify = GetBoolVal(tenderObject, "ARVERIFY");
                tender.Arprntblnc = GetBoolVal(tenderObject, "ARPRNTBLNC");
                tender.Artdrid = GetLongVal(tenderObject, "ARTDRID");
                tender.Artprntfld = GetLongVal(tenderObject, "ARTPRNTFLD");
                tender.FirstAvailableButtonPosition = GetBoolVal(tenderObject, "FIRSTPOS");
                tender.UseCashCard = GetBoolVal(tenderObject, "CASHCARD");
                tender.UseCashCardToPutChange = GetBoolVal(tenderObject, "CSHCRDCHG");
                tender.IsSavedCreditCardInfo = GetBoolVal(tenderObject, "ISSAVEDCCI");
                tender.ReconVarianceAmount = GetDoubleVal(tenderObject, "VARIANCE");
                tender.ReconDetails = GetBoolVal(tenderObject, "RECONDET");
                tender.ReconAutoFill = GetBoolVal(tenderObject, "AUTOFILL");
                tender.IsCheck = GetBoolVal(tenderObject, "ISCHECK");
                tender.ExternalImplementation = GetBoolVal(tenderObject, "EXTERNAL");
                tender.IsDebit = GetBoolVal(tenderObject, "DEBIT");
                tender.CanRefund = GetBoolVal(tenderObject, "CANREFUND");
                tender.AffectsDeposit = GetBoolVal(tenderObject, "AFFECTDEP");
                tender.Arprtref = GetBoolVal(tenderObject, "ARPRTREF");
                tender.GiftCard = GetBoolVal(tenderObject, "GIFTCARD");
                tender.GiftCardHostType = GetLongVal(tenderObject, "GCHOST");
                tender.CreditCard = GetBoolVal(tenderObject, "ISCREDTCRD");
                tender.NoVouchers = GetBoolVal(tenderObject, "NOVOUCHERS");
                tender.DisableMaskingCardNumber = GetBoolVal(tenderObject, "NOMASKCARD");
                tender.Alwaysdisp = GetBoolVal(tenderObject, "ALWAYSDISP");
                tender.Ivrphoneno = GetStringVal(tenderObject, "IVRPHONENO");
                tender.VerifySignature = GetBoolVal(tenderObject, "VERIFYSIGN");
                tender.VerifyStartDate = GetBoolVal(tenderObject, "VERSTDATE");
                tender.VerifyStartDateAllCards = GetBoolVal(tenderObject, "VERALLDATE");
                tender.StartDatePrompt = GetStringVal(tenderObject, "DATEPROMPT");
                tender.VerifySecurityCode = GetBoolVal(tenderObject, "VERSECCODE");
                tender.VerifySecurityCodeAllCards = GetBoolVal(tenderObject, "VERALLCODE");
                tender.MaxSecurityCodeDigits = GetLongVal(tenderObject, "MAXSECDIG");
                tender.SecurityCodePrompt = GetStringVal(tenderObject, "SECPROMPT");
                tender.PmsOfflineAllowed = GetBoolVal(tenderObject, "PMSOFFLINE");
                tender.RequireChipPinReaderId = GetBoolVal(tenderObject, "CPREADERID");
                tender.RequireAvs = GetBoolVal(tenderObject, "VERIFYAVS");
                tender.RequireAvsAllCards = GetBoolVal(tenderObject, "VERALLAVS");
                tender.AvsNumericOnly = GetBoolVal(tenderObject, "AVSNUMERIC");
                tender.AvsLength = GetLongVal(tenderObject, "AVSLENGTH");
                tender.AvsPrompt = GetStringVal(tenderObject, "AVSPROMPT");
                tender.AutoFixOverpayment = GetBoolVal(tenderObject, "AUTOFIXPAY");
                tender.ApplySignatureRule = GetBoolVal(tenderObject, "APPLYCCSGN");
                tender.PrintSignatureLine = GetBoolVal(tenderObject, "PRTSGNLINE");
                tender.PrintVoucher = GetBoolVal(tenderObject, "PRTVOUCHER");
                tender.IsCheckDigits = GetBoolVal(tenderObject, "CHECKDIGIT");
                tender.IsVerifyValidationCode = GetBoolVal(tenderObject, "VERVALCODE");
                tender.VerifyValidationCodeAllCards = GetBoolVal(tenderObject, "VERALLVAL");
                tender.IsValidationCodeNumeric = GetBoolVal(tenderObject, "VALNUMERIC");
                tender.IsValidationCodePromptTwice = GetBoolVal(tenderObject, "VALPROMPT2");
                tender.ValidationCodePrompt = GetStringVal(tenderObject, "VALPROMPT");
                tender.IsValidationCodeRequired = GetBoolVal(tenderObject, "VALREQRD");
                tender.RoundingActive = GetBoolVal(tenderObject, "ROUNDACTIV");
                tender.RoundToAmount = GetDoubleVal(tenderObject, "ROUNDTO");
                tender.DisplayRoundingAdjustment = GetBoolVal(tenderObject, "DISPADJUST");
                tender.PrintRoundingIndicator = GetBoolVal(tenderObject, "PRTIND");
                tender.RoundingMethod = GetLongVal(tenderObject, "ROUNDMTHD");
                tender.GcForce = GetBoolVal(tenderObject, "GC_FORCE");
                tender.Idtwice = GetBoolVal(tenderObject, "IDTWICE");
                tender.IsElectronicBenefitTransfer = GetBoolVal(tenderObject, "EBT");
                tender.ElectronicBenefitTransferType = GetLongVal(tenderObject, "EBTTYPE");
                tender.IsTaxExempt = GetBoolVal(tenderObject, "TDRNOTAX");
                tender.ValidationCodeMinimumLength = GetLongVal(tenderObject, "VALMIN");
                tender.ValidationCodeMaximumLength = GetLongVal(tenderObject, "VALMAX");
                // Like BalanceLimit, read with GetBoolOrDefaultVal and an explicit false default.
                tender.DisableLoyalty = GetBoolOrDefaultVal(tenderObject, "DISLOYALTY", false);

                // Surcharge isn't assigned on this path; only the DTO overload sets it.
                return tender;
            }

            /// <summary>
            /// Delegates to the DTO overload of GetTender with the stored currency table, so
            /// Convert and the depot pass resolve currencies from the same dictionary.
            /// </summary>
            protected override Tender Convert(TenderDto tenderObject)
            {
                return GetTender(tenderObject, _currencies);
            }

            /// <summary>
            /// Maps a DTO into a Tender. It assigns fewer properties than the depot overload, so
            /// properties it never sets, such as Ownerid, Usernumber and Signature, keep their
            /// defaults. Several ids arrive as other numeric types and are cast to int.
            /// </summary>
            private Tender GetTender(TenderDto tenderObject, IDictionary<int, MultiCurrency> currencies)
            {
                var tender = new Tender();
                tender.Id = (int)tenderObject.Id;
                // Logs the id at medium debug level before any other field is mapped, so a later
                // exception in this method can be tied to the tender that caused it.
                AlohaEntities.Debout.Write(BrickDebugLevel.Medium, "Tender.Id = {0}", new object[] { tender.Id });
                tender.ButtonName = tenderObject.ButtonName;
                tender.Cash = tenderObject.IsCash;
                tender.GiftCertificate = tenderObject.IsGiftCertificate;
                tender.GiftCertificateId = (int)tenderObject.GiftCertificateId;
                tender.Change = tenderObject.CanReturnChange;
                tender.ReportAsId = (int)tenderObject.ReportAsId;
                // Reads ButtonPositionInfo, here and again for FirstAvailableButtonPosition below.
                // A DTO whose ButtonPositionInfo is null throws a NullReferenceException that ends
                // the conversion.
                tender.ButtonPosition = tenderObject.ButtonPositionInfo.PositionOffset;
                tender.DefaultAmount = tenderObject.DefaultAmount;
                tender.HouseAccount = tenderObject.IsHouseAccount;
                tender.Active = tenderObject.IsActive;
                tender.AutoOpenDrawer = tenderObject.ShouldOpenDrawerUponPayment;
                tender.TrackTips = tenderObject.TrackTips;
                tender.MaxTipPercent = tenderObject.MaxTipPercent;
                tender.AskForExpiration = tenderObject.MustAskForExpiration;
                tender.VerifyExpiration = tenderObject.MustVerifyExpiration;
                tender.JustifyExcessBalance = tenderObject.MustJustifyExcessBalance;
                tender.MustIdentify = tenderObject.MustIdentify;
                tender.IdentifierNumeric = tenderObject.IsIdentifierNumeric;
                tender.IdentifierMinDigits = tenderObject.IdentifierMinDigits;
                tender.IdentifierMaxDigits = tenderObject.IdentifierMaxDigits;
                tender.MustBeAuthorized = tenderObject.MustBeAuthorized;
                tender.AuthorizationNumeric = tenderObject.IsAuthorizationNumeric;
                tender.AuthorizationEdc = tenderObject.ShouldAuthorizeThroughEdc;
                tender.AuthorizationLength = tenderObject.AuthorizationLength;
                tender.ExcessBalance = tenderObject.CanExcessBalance;
                // The DTO's BalanceLimit fills the percentage and BalanceLimitType fills the flag,
                // which matches the XSBALBYPCT and BALLIMIT reads on the depot path.
                tender.BalanceLimitPercent = tenderObject.BalanceLimit;
                tender.BalanceLimit = tenderObject.BalanceLimitType;
                tender.BalanceLimitManagerOverride = tenderObject.CanManagerOverrideBalanceLimit;
                tender.Preauth = tenderObject.HasPreauth;
                tender.Cardtype = (int)tenderObject.CardType;
                tender.MagcardOnly = tenderObject.AllowMagcardOnly;
                tender.ValidateDigits = tenderObject.ValidateDigits;
                tender.DontVerifyAmount = tenderObject.CanSkipVerifyAmount;
                tender.ForceClose = tenderObject.ForceCloseCheckUponPayment;
                tender.Pms = tenderObject.IsPms;
                tender.PmsTenderId = (int)tenderObject.PmsTenderId;
                tender.PmsDefaultRoom = tenderObject.PmsDefaultRoom;
                tender.SmartCardDeviceId = (int)tenderObject.SmartCardDeviceId;
                tender.ForeignCurrencyId = (int)tenderObject.ForeignCurrencyId;
                // As on the depot path, this lookup must follow the ForeignCurrencyId assignment
                // because it reads the value just stored on the tender.
                tender.ForeignCurrency = HelperFunctions.FindMultiCurrencyById(tender.ForeignCurrencyId, currencies);
                tender.FirstAvailableButtonPosition = tenderObject.ButtonPositionInfo.UseFirstAvailablePosition;
                tender.UseCashCard = tenderObject.UseCashCard;
                tender.UseCashCardToPutChange = tenderObject.UseCashCardToPutChange;
                tender.IsSavedCreditCardInfo = tenderObject.IsSavedCreditCardInfo;
                tender.IsCheck = tenderObject.IsCheck;
                tender.ExternalImplementation = tenderObject.HasExternalImplementation;
                tender.IsDebit = tenderObject.IsDebit;
                tender.CanRefund = tenderObject.CanRefund;
                tender.AffectsDeposit = tenderObject.ShouldAffectDeposit;
                tender.GiftCard = tenderObject.IsGiftCard;

                tender.GiftCardHostType = tenderObject.GiftCardHostType;
                tender.CreditCard = tenderObject.IsCreditCard;
                tender.DisableMaskingCardNumber = tenderObject.PreventCardNumberMasking;
                tender.VerifySignature = tenderObject.MustVerifySignature;
                tender.VerifyStartDate = tenderObject.MustVerifyStartDate;
                tender.VerifyStartDateAllCards = tenderObject.MustVerifyStartDateAllCards;
                tender.StartDatePrompt = tenderObject.StartDatePrompt;
                tender.VerifySecurityCode = tenderObject.MustVerifySecurityCode;
                tender.VerifySecurityCodeAllCards = tenderObject.MustVerifySecurityCodeAllCards;
                tender.MaxSecurityCodeDigits = tenderObject.MaxSecurityCodeDigits;
                tender.SecurityCodePrompt = tenderObject.SecurityCodePrompt;
                tender.PmsOfflineAllowed = tenderObject.IsPmsAllowedOffline;
                tender.RequireChipPinReaderId = tenderObject.RequireChipPinReaderId;
                tender.RequireAvs = tenderObject.RequireAvs;
                tender.RequireAvsAllCards = tenderObject.RequireAvsAllCards;
                tender.AvsNumericOnly = tenderObject.IsAvsNumericOnly;
                tender.AvsLength = tenderObject.AvsLength;
                tender.AvsPrompt = tenderObject.AvsPrompt;
                tender.AutoFixOverpayment = tenderObject.ShouldAutoFixOverpayment;
                tender.ApplySignatureRule = tenderObject.MustApplySignatureRule;
                tender.IsVerifyValidationCode = tenderObject.MustVerifyValidationCode;
                tender.VerifyValidationCodeAllCards = tenderObject.MustVerifyValidationCodeAllCards;
                tender.IsValidationCodeNumeric = tenderObject.IsValidationCodeNumeric;
                tender.IsValidationCodePromptTwice = tenderObject.ShouldPromptValidationCodeTwice;
                tender.ValidationCodePrompt = tenderObject.ValidationCodePrompt;
                tender.IsValidationCodeRequired = tenderObject.MustRequireValidationCode;
                tender.RoundingActive = tenderObject.IsRoundingActive;
                tender.RoundToAmount = tenderObject.RoundToAmount;
                tender.DisplayRoundingAdjustment = tenderObject.MustDisplayRoundingAdjustment;
                tender.RoundingMethod = tenderObject.RoundingMethod;
                tender.IsElectronicBenefitTransfer = tenderObject.IsElectronicBenefitTransfer;
                tender.ElectronicBenefitTransferType = (int)tenderObject.electronic_benefit_transfer_type;
                tender.IsTaxExempt = tenderObject.IsTaxExempt;
                tender.ValidationCodeMinimumLength = tenderObject.ValidationCodeMinimumLength;
                tender.ValidationCodeMaximumLength = tenderObject.ValidationCodeMaximumLength;
                tender.DisableLoyalty = tenderObject.DisableLoyalty;
                AlohaEntities.Debout.Write(BrickDebugLevel.Medium,
                                           "Tender.DisableLoyalty = {0}, Tender.TrackTips = {1}",
                                           new object[] { tender.DisableLoyalty, tender.TrackTips });
                // Resolves the surcharge through the shared AlohaEntities instance, using the
                // DTO's SurchargeId cast to int. This is the only place either GetTender overload
                // sets Surcharge.
                tender.Surcharge = AlohaEntities.Instance.FindSurcharge((int)tenderObject.SurchargeId);
                return tender;
            }
        }

        private partial class ModifierCodeLoader : GenericLoader<ModifierCodeCollectionDto, ModifierCodeDto, ModifierCode>
        {
            /// <summary>
            /// The three names go to the GenericLoader base in the same way as for the other
            /// loaders.
            /// </summary>
            public ModifierCodeLoader() : base("ModifierCodes", "ModifierCode", "ModifierCodes") { }

            /// <summary>
            /// Unlike the other loaders, this one catches and discards every exception. A failure
            /// partway through returns only the codes mapped so far, and a failure in the first
            /// depot call returns an empty dictionary.
            /// </summary>
            protected override IDictionary<int, ModifierCode> LoadWithFenviviaDepot()
            {
                IDictionary<int,ModifierCode> modCodes = new Dictionary<int, ModifierCode>();
                try
                {
                    FenviviaEnum modCodeEnum = AlohaConnectFactory.GetFenviviaDepot().GetEnum((int)FenviviaObjectType.ModifierCodeEnum);
                    foreach (FenviviaObject modCodeObject in modCodeEnum)
                    {
                        ModifierCode modCode = GetModCode(modCodeObject);
                        // Indexer assignment replaces any earlier entry with the same Id, so with
                        // duplicates the last one enumerated wins. For example, two codes with
                        // user number 3 leave only the second. CatchDuplicates isn't used here.
                        modCodes[modCode.Id] = modCode;
                        System.Threading.Thread.Sleep(0);
                    }
                }
                catch (Exception)
                {
                }
                return modCodes;
            }

            /// <summary>
            /// Takes the Id from the USERNUMBER field rather than an ID field, unlike the reason
            /// and tender mappings, so the dictionary built above is indexed by user number.
            /// </summary>
            public ModifierCode GetModCode(FenviviaObject modCodeObject) 
            {
                return new ModifierCode { 
                    Id = GetLongVal(modCodeObject, "USERNUMBER"), 
                    Description = GetStringVal(modCodeObject, "DESC"),
                    DisplayName = GetStringVal(modCodeObject, "MOD_NAME"),
                    Indicator = GetStringVal(modCodeObject, "INDICATOR"),
                    IsVisible = GetBoolVal(modCodeObject, "ACTIVE"),
                    Quantity = GetDoubleVal(modCodeObject, "QUANTITY"),
                    BitMapFileName = GetStringVal(modCodeObject, "IMAGE")
                };
            }

            /// <summary>
            /// Maps the DTO's IsActive to IsVisible and ImageName to BitMapFileName, and casts the
            /// Id to int.
            /// </summary>
            protected override ModifierCode Convert(ModifierCodeDto modCodeObject)
            {
                return new ModifierCode
                {
                    Id = (int)modCodeObject.Id,
                    Description = modCodeObject.Description,
                    DisplayName = modCodeObject.DisplayName,
                    Indicator = modCodeObject.Indicator,
                    IsVisible = modCodeObject.IsActive,
                    Quantity = modCodeObject.Quantity,
                    BitMapFileName = modCodeObject.ImageName
                };
            }
        }
        #endregion
    }
}
