/*
 * Loads configuration records into dictionaries keyed by integer id, using either a serialized
 * bulk read or a record-by-record read from the FenviviaDepot enumerations. GenericLoader.Load is
 * the shared path: it checks a per-section suppression setting through SuppressLoad, then TryLoad
 * tries TryLoadWithSerialization and falls back to the subclass's LoadWithFenviviaDepot, and the
 * result then goes through UpdateList. GetAlohaData and the static _serializationIsSupported flag
 * decide for the whole process whether the serialized read is attempted at all.
 * LoadTenderGroupTenders builds tender groups from a separate API and attaches their tender ids.
 * LoadLocalTerminals filters an already loaded terminal map down to the active terminal and its
 * children.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using AtgConnect;
using TelteBex;
using AlohaFOHLib;


namespace AtgConnect.Helpers
{
    internal partial class FenviviaDepotConnection
    {
        /// <summary>
        /// Starts true and is only changed by GetAlohaData, which clears it after the first failed
        /// lookup. Because it is static, every connection instance and every loader type shares the
        /// result.
        /// </summary>
        private static bool _serializationIsSupported = true;
        /// <summary>
        /// Read through on every access rather than cached, so it always returns whatever
        /// AlohaEntities.Debout holds at the time of the call.
        /// </summary>
        private static ILogWriter Debout { get { return AlohaEntities.Debout; } }

        /// <summary>
        /// Returns null when the "TenderGroupTenders" section is suppressed. Returns an empty
        /// dictionary when no IARadTenderGroups API is available. Otherwise it returns groups keyed
        /// by Id, each with the tender ids that name it as their group. Because result is filled
        /// while the loop runs, an exception part way through still returns the groups added before
        /// it.
        /// </summary>
        internal Dictionary<int, TenderGroupTenders> LoadTenderGroupTenders()
        {
            Debout.Write("Calling LoadTenderGroupTenders");
            if (SuppressLoad("TenderGroupTenders"))
            {
                Debout.Write("TenderGroupTenders not loaded");
                return null;
            }

            var result = new Dictionary<int, TenderGroupTenders>();
            try
            {
                // A second map over the same group objects. It is only used to look up a group by
                // GroupId in the second loop, so adding a tender id through it also changes the
                // object held in result.
                var tenderGroups = new Dictionary<int, TenderGroupTenders>();
                var gto = AlohaConnectFactory.GetARadApi<IARadTenderGroups>();
                if (gto != null) //functional ARad
                {
                    Debout.Write("acquired IARadTenderGroups. Now loading");
                    var tenderGroupsTask = gto.GetTenderGroups();
                    TenderGroupTenders tenderGroup;
                    foreach (var tgt in tenderGroupsTask)
                    {
                        tenderGroup = new TenderGroupTenders();
                        tenderGroup.Id = (int)tgt.Id;
                        tenderGroup.Name = tgt.Name;
                        tenderGroup.TenderIds = new List<int>();
                        // Both maps keep the first group seen for an Id, so tender ids are
                        // attached to the group that is returned.
                        if (!result.ContainsKey(tenderGroup.Id))
                        {
                            tenderGroups[tenderGroup.Id] = tenderGroup;
                            result.Add(tenderGroup.Id, tenderGroup);
                        }
                        else
                        {
                            Debout.Write(LogSeverityLevel.Information,
                                "Found duplicate key: Id {0}, skipping",
                                tenderGroup.Id);
                        }
                        // Sleep(0) gives up the rest of the thread's time slice on each group,
                        // letting other ready threads run during a long enumeration.
                        System.Threading.Thread.Sleep(0);
                    }

                    // Must run after the first loop, since it expects every GroupId to be a key
                    // already. A GroupId with no matching group makes the indexer throw. That
                    // exception is caught below, and the groups built so far are still returned.
                    foreach (var tgtt in gto.GetTenderGroupTenders())
                    {
                        tenderGroups[(int)tgtt.GroupId].TenderIds.Add((int)tgtt.TenderId);
                    }
                }
                Debout.Write(string.Format("Found {0} TenderGroups", result.Count));
            }
            catch (Exception ex)
            {
                Debout.WriteException("FenviviaDepotConnection.LoadTenderGroupTenders", ex);
            }

            return result;
        }

        /// <summary>
        /// Base for loaders that turn a protobuf collection (TCollection of TDto) into a map of
        /// TAtgObject keyed by the DTO's Id. Subclasses supply Convert for the serialized path and
        /// LoadWithFenviviaDepot for the fallback path. They may also override UpdateList to adjust
        /// the finished map.
        /// </summary>
        internal abstract class GenericLoader<TCollection, TDto, TAtgObject>
            where TCollection : class, Aloha.IProtoBufferCollection<TDto>
            where TDto : class, Aloha.IProtoBufferIdItem
            where TAtgObject : class
        {
            protected abstract TAtgObject Convert(TDto protoDto);
            protected abstract IDictionary<int, TAtgObject> LoadWithFenviviaDepot();

            /// <summary>
            /// These are static members of a generic class, so each closed type such as the
            /// AccessLevelLoader base keeps its own copy. Every instance of that closed type shares
            /// it, and the most recently run constructor decides the values used by Load.
            /// </summary>
            public static string Query { get; private set; }
            public static string Name { get; private set; }
            public static string SuppressName { get; private set; }

            /// <summary>
            /// Initializes the class.
            /// </summary>
            static GenericLoader()
            {
                // Empty strings until the first instance constructor runs, so Name and Query are
                // not null before a loader is created.
                Query = string.Empty;
                Name = string.Empty;
                SuppressName = string.Empty;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="GenericLoader{TCollection, TDto, TAtgObject}"/> class.
            /// </summary>
            /// <param name="repositoryName">Name of the repository.</param>
            /// <param name="serializationQuery">The serialization query.</param>
            /// <param name="suppressLoadName">Name of the suppress load.</param>
            public GenericLoader(string repositoryName, string serializationQuery, string suppressLoadName)
            {
                // Sets the shared static values. Two instances with the same type arguments built
                // with different arguments would overwrite each other's Query, Name and
                // SuppressName.
                Query = serializationQuery;
                Name = repositoryName;
                SuppressName = suppressLoadName;
            }

            /// <summary>
            /// Loads this instance.
            /// </summary>
            /// <returns></returns>
            public IDictionary<int, TAtgObject> Load()
            {

                // There are three outcomes: null when suppressed, the loaded map on success, and
                // an empty dictionary when TryLoad or UpdateList throws. Callers can therefore
                // tell "suppressed" (null) from "failed" (empty).
                Debout.Write("***Loading {0}", Name);
                // This return happens before the try block, so a suppressed load never writes the
                // "***Loaded" message from the finally block.
                if (IsSuppressed()) { Debout.Write("{0} is suppressed", Name); return null; }

                try
                {
                    // UpdateList runs on whichever dictionary TryLoad produced, whether it came
                    // from serialization or from FenviviaDepot. An exception thrown in either step is
                    // caught below.
                    var result = TryLoad();
                    UpdateList(result);
                    return result;
                }
                catch (Exception ex)
                {
                    Debout.WriteException("FenviviaDepotConnection",
                        ex);
                    return new Dictionary<int, TAtgObject>();
                }
                finally
                {
                    Debout.Write("***Loaded {0}", Name);
                }
            }

            /// <summary>
            /// Tries to load items.
            /// </summary>
            /// <returns></returns>
            private IDictionary<int, TAtgObject> TryLoad()
            {
                // The serialized read wins whenever it reports success. LoadWithFenviviaDepot is
                // only called when TryLoadWithSerialization returns false.
                IDictionary<int, TAtgObject> list;
                if (TryLoadWithSerialization(out list))
                {
                    Debout.Write("Loaded {0} with IAlohaData", Name);
                    return list;
                }

                Debout.Write("Loading {0} with FenviviaDepot", Name);
                return LoadWithFenviviaDepot();
            }

            /// <summary>
            /// Tries the load with serialization.
            /// </summary>
            /// <param name="list">The list.</param>
            /// <returns></returns>
            internal virtual bool TryLoadWithSerialization(out IDictionary<int, TAtgObject> list)
            {
                // The out list is always assigned, even on failure, but TryLoad discards it when
                // the method returns false.
                list = new Dictionary<int, TAtgObject>();

                try
                {
                    // A null result means serialization is disabled or unsupported in this
                    // process, and the method returns false without logging.
                    var aloha = GetAlohaData();
                    if (aloha == null)
                        return false;

                    var prot = new Atg.Core.Messaging.Reflection.ProtoBufDeserializerAccessor();
                    var deserialize =
                        prot.GetDeserializer<TCollection>();
                    // Query picks which object type is fetched. The returned bytes are handed to
                    // the deserializer obtained for TCollection.
                    var bytes = aloha.GetAllObjects(Query);
                    var dtoCollection = deserialize(bytes);
                    if (dtoCollection == null)
                    {
                        Debout.Write(LogSeverityLevel.Debug,
                            "Serialization returned null collection for {0}",
                            Name);
                        return false;
                    }
                    Debout.Write(LogSeverityLevel.Debug,
                        "Serialization found {0} objects for {1}",
                        dtoCollection.Items.Count, Name);

                    // Items for which Convert returns null are dropped. When ids repeat, the first
                    // converted item is kept and later ones are logged. For example, DTOs with ids
                    // 3, 5, 3 give a map with keys 3 and 5, holding the first id-3 object.
                    foreach (var dto in dtoCollection.Items)
                    {
                        var atgObject = Convert(dto);
                        if (atgObject != null)
                        {
                            // The DTO's Id is cast to int, and that value becomes the dictionary
                            // key. The Id set inside the converted object is not used for the key.
                            var id = (int)dto.Id;
                            if (list.ContainsKey(id))
                            {
                                Debout.Write(LogSeverityLevel.Information,
                                    "Duplicate id {0} for {1}, skipping",
                                    id, Name);
                            }
                            else
                            {
                                list.Add(id, atgObject);
                            }
                        }
                    }

                    // An empty result counts as failure, so a collection that deserializes to zero
                    // items, or where every Convert call returned null, falls back to
                    // LoadWithFenviviaDepot instead of returning an empty dictionary.
                    if (list.Count > 0) return true;
                }
                catch (System.Runtime.InteropServices.COMException comex)
                {
                    // The COMException handler has to come before the general Exception handler:
                    // C# rejects a catch clause that follows another catch clause for a base type.
                    unchecked
                    {
                        // COM reports its HRESULT as a signed int, so it is cast to uint before
                        // comparing with this code. Only this code is logged as an empty result;
                        // any other COM failure is logged as an error. Either way the method
                        // returns false and the caller falls back to the FenviviaDepot read.
                        const uint alohaErrCode = 3221651754u;
                        if ((uint)comex.ErrorCode == alohaErrCode)
                        {
                            Debout.Write(LogSeverityLevel.Information, "Serialization query did not find any objects for {0}", Name);
                        }
                        else
                        {
                            Debout.Write("Error when loading {0} with Serialization", Name);
                            Debout.WriteException("TryLoadWithSerialization", comex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debout.Write("Error when loading {0} with Serialization", Name);
                    Debout.WriteException("TryLoadWithSerialization", ex);
                }

                // Reached after an empty result or any caught exception. A false result sends
                // TryLoad to the FenviviaDepot path.
                return false;
            }

            /// <summary>
            /// Checks if the key is present already, and prevents exception
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <param name="dict"></param>
            /// <param name="obj"></param>
            /// <param name="id"></param>
            internal void CatchDuplicates<T>(IDictionary<int, T> dict, T obj, int id)
            {
                if (dict.ContainsKey(id))
                {
                    Debout.Write(LogSeverityLevel.Information,
                        "Found duplicate key: Id {0}, skipping",
                        id);
                }
                else
                {
                    dict.Add(id, obj);
                }
            }

            /// <summary>
            /// This method allows you to you easily modify your items.
            /// </summary>
            /// <param name="list"></param>

            protected virtual void UpdateList(IDictionary<int, TAtgObject> list)
            {
            }


            /// <summary>
            /// Reads the setting on every call, so a change to the suppression settings takes
            /// effect on the next Load without recreating the loader.
            /// </summary>
            private bool IsSuppressed()
            {
                return SuppressLoad(SuppressName);
            }
        }


        /// <summary>
        /// Loads access levels. The serialized path uses the "AccessLevel" query and the fallback
        /// path reads the FenviviaDepot enumeration. "AccessLevels" is used both for logging and as
        /// the suppression key.
        /// </summary>
        private class AccessLevelLoader : GenericLoader<Aloha.AccessLevelCollectionDto, Aloha.AccessLevelDto, AccessLevel>
        {
            public AccessLevelLoader() :
                base("AccessLevels", "AccessLevel", "AccessLevels") { }


            protected override IDictionary<int, AccessLevel> LoadWithFenviviaDepot()
            {
                var result = new Dictionary<int, AccessLevel>();

                // The enumeration is cast to FenviviaObject item by item in the foreach. Each
                // record becomes an AccessLevel through GetAccessLevel and is keyed by the Id read
                // from its "ID" field.
                var enume = AlohaConnectFactory.GetFenviviaDepot().GetEnum(1);
                foreach (FenviviaObject obj in enume)
                {
                    var access = GetAccessLevel(obj);
                    CatchDuplicates(result, access, access.Id);
                }

                return result;
            }


            /// <summary>
            /// Maps one FenviviaDepot record to an AccessLevel field by field. Most flags use
            /// GetBoolVal and TenderRestriction uses GetLongVal. The last group uses
            /// GetBoolOrDefaultVal with true, so those permissions come out as true when
            /// ValueLoader uses the default for that field. This path also sets Access44 and
            /// Access50 through Access64, which Convert does not assign.
            /// </summary>
            protected AccessLevel GetAccessLevel(FenviviaObject accessObject)
            {
                return new AccessLevel
                {
                    Id = GetLongVal(accessObject, "ID"),
                    Name = GetStringVal(accessObject, "NAME"),
                    AssignPromo = GetBoolVal(accessObject, "ACCESS01"),
                    AssignComp = GetBoolVal(accessObject, "ACCESS02"),
                    AssignGratuity = GetBoolVal(accessObject, "ACCESS03"),
                    AssignMenu = GetBoolVal(accessObject, "ACCESS04"),
                    DeleteClockout = GetBoolVal(accessObject, "ACCESS05"),
                    DeleteCheckout = GetBoolVal(accessObject, "ACCESS06"),
                    DeleteItems = GetBoolVal(accessObject, "ACCESS07"),
                    ReopenCheck = GetBoolVal(accessObject, "ACCESS08"),
                    AdjustPayments = GetBoolVal(accessObject, "ACCESS09"),
                    ClearPassword = GetBoolVal(accessObject, "ACCESS10"),
                    BarDrawer = GetBoolVal(accessObject, "ACCESS11"),
                    TransferTables = GetBoolVal(accessObject, "ACCESS12"),
                    SellCertificates = GetBoolVal(accessObject, "ACCESS13"),
                    RestaurantSales = GetBoolVal(accessObject, "ACCESS14"),
                    ServerSales = GetBoolVal(accessObject, "ACCESS15"),
                    ClockInoutTimes = GetBoolVal(accessObject, "ACCESS16"),
                    Reroute = GetBoolVal(accessObject, "ACCESS17"),
                    Reprint = GetBoolVal(accessObject, "ACCESS18"),
                    Standalone = GetBoolVal(accessObject, "ACCESS19"),
                    Eod = GetBoolVal(accessObject, "ACCESS20"),
                    Scheduling = GetBoolVal(accessObject, "ACCESS21"),
                    TerminalDead = GetBoolVal(accessObject, "ACCESS22"),
                    Calibrate = GetBoolVal(accessObject, "ACCESS23"),
                    ViewTables = GetBoolVal(accessObject, "ACCESS24"),
                    Refund = GetBoolVal(accessObject, "ACCESS25"),
                    ForceAuthorization = GetBoolVal(accessObject, "ACCESS26"),
                    ManualCardEntry = GetBoolVal(accessObject, "ACCESS27"),
                    Availability = GetBoolVal(accessObject, "ACCESS28"),
                    PaymentReport = GetBoolVal(accessObject, "ACCESS29"),
                    ManagerFlashReport = GetBoolVal(accessObject, "ACCESS30"),
                    ServerFlashReport = GetBoolVal(accessObject, "ACCESS31"),
                    DeletePromo = GetBoolVal(accessObject, "ACCESS32"),
                    DeleteComp = GetBoolVal(accessObject, "ACCESS33"),
                    RefundTable = GetBoolVal(accessObject, "ACCESS34"),
                    AssignPeriod = GetBoolVal(accessObject, "ACCESS35"),
                    Checkout = GetBoolVal(accessObject, "ACCESS36"),
                    Shutdown = GetBoolVal(accessObject, "ACCESS37"),
                    QuickCount = GetBoolVal(accessObject, "ACCESS38"),
                    OpenItems = GetBoolVal(accessObject, "ACCESS39"),
                    DeassignDrawers = GetBoolVal(accessObject, "ACCESS40"),
                    QueryCashCardBalance = GetBoolVal(accessObject, "ACCESS41"),
                    AddCashCardBalance = GetBoolVal(accessObject, "ACCESS42"),
                    OpenAnyDrawer = GetBoolVal(accessObject, "ACCESS43"),
                    Access44 = GetBoolVal(accessObject, "ACCESS44"),
                    DeleteGratuity = GetBoolVal(accessObject, "ACCESS45"),
                    AssistEmployeeWithCheck = GetBoolVal(accessObject, "ACCESS46"),
                    AssignPenIds = GetBoolVal(accessObject, "ACCESS47"),
                    OtherWages = GetBoolVal(accessObject, "ACCESS48"),
                    ProductMixReport = GetBoolVal(accessObject, "ACCESS49"),
                    Access50 = GetBoolVal(accessObject, "ACCESS50"),
                    Access51 = GetBoolVal(accessObject, "ACCESS51"),
                    Access52 = GetBoolVal(accessObject, "ACCESS52"),
                    Access53 = GetBoolVal(accessObject, "ACCESS53"),
                    Access54 = GetBoolVal(accessObject, "ACCESS54"),
                    Access55 = GetBoolVal(accessObject, "ACCESS55"),
                    Access56 = GetBoolVal(accessObject, "ACCESS56"),
                    Access57 = GetBoolVal(accessObject, "ACCESS57"),
                    Access58 = GetBoolVal(accessObject, "ACCESS58"),
                    Access59 = GetBoolVal(accessObject, "ACCESS59"),
                    Access60 = GetBoolVal(accessObject, "ACCESS60"),
                    Access61 = GetBoolVal(accessObject, "ACCESS61"),
                    Access62 = GetBoolVal(accessObject, "ACCESS62"),
                    Access63 = GetBoolVal(accessObject, "ACCESS63"),
                    Access64 = GetBoolVal(accessObject, "ACCESS64"),
                    NoSale = GetBoolVal(accessObject, "ACCESS65"),
                    ForceReconciliation = GetBoolVal(accessObject, "FORCERECON"),
                    SplitCheck = GetBoolVal(accessObject, "SPLITCHECK"),
                    EmployeeClockout = GetBoolVal(accessObject, "EMPCKOUT"),
                    NonCashRefunds = GetBoolVal(accessObject, "NONCASHREF"),
                    ThumbScanner = GetBoolVal(accessObject, "THUMBSC"),
                    MemberOverride = GetBoolVal(accessObject, "MEMBOVER"),
                    ApproveBreaks = GetBoolVal(accessObject, "APPBRKS"),
                    GoldPoints = GetBoolVal(accessObject, "GOLDPOINTS"),
                    OverrideCategoryLimits = GetBoolVal(accessObject, "CATLIMITS"),
                    PmsAllowOffline = GetBoolVal(accessObject, "PMSOFFLINE"),
                    OverrideMaxRefills = GetBoolVal(accessObject, "MAXREFILLS"),
                    EfrequencyMaxVisits = GetBoolVal(accessObject, "EFRQMAXVIS"),
                    EfrequencyManualCard = GetBoolVal(accessObject, "EFRQMANCRD"),
                    EfrequencyCardUse = GetBoolVal(accessObject, "EFRQCRDUSE"),
                    TenderSecurityVerification = GetBoolVal(accessObject, "SECVERIFY"),
                    ReleaseLockedEmployee = GetBoolVal(accessObject, "RELSLCKEMP"),
                    ApplyTaxExempt = GetBoolVal(accessObject, "TAXEXEMPT"),
                    ForceAuditCoupons = GetBoolVal(accessObject, "AUDITCPN"),
                    AdjustTipShare = GetBoolVal(accessObject, "ADJTIPSHAR"),
                    TenderRestriction = GetLongVal(accessObject, "TDRRSTRIT"),
                    EmployeeBreakReport = GetBoolVal(accessObject, "EMPBRKRPT"),
                    DrawerCheckout = GetBoolVal(accessObject, "DWRCHKOUT"),
                    DeletePayment = GetBoolVal(accessObject, "DELPAYMENT"),
                    ApproveCashDrop = GetBoolVal(accessObject, "APRVCSHDRP"),
                    ApproveMessageResponse = GetBoolVal(accessObject, "APRVMSGRES"),
                    CanAssignPriceChange = GetBoolVal(accessObject, "ASSGNPCCHG"),
                    CanResendToKitchen = GetBoolOrDefaultVal(accessObject, "RESENDKIT", true),
                    CanViewCustomReports = GetBoolOrDefaultVal(accessObject, "CUSTRPT", true),
                    CanOverrideGiftCardRestrictions = GetBoolOrDefaultVal(accessObject, "GCRESTRICT", true),
                    CanDisplaySalesAndLaborStats = GetBoolOrDefaultVal(accessObject, "SLSTATS", true),
                    CanApproveFamilyStyle = GetBoolOrDefaultVal(accessObject, "APPROVESFS", true),
                    CanViewLabor = GetBoolOrDefaultVal(accessObject, "VIEWLABOR", true),
                    CanViewAlerts = GetBoolOrDefaultVal(accessObject, "VIEWALERTS", true),
                    CanDismissAlerts = GetBoolOrDefaultVal(accessObject, "DISMALERTS", true),
                    CanResendFailedCreditCard = GetBoolOrDefaultVal(accessObject, "RESENDCC", true),
                    CanOverrideSplitCheckLimits = GetBoolOrDefaultVal(accessObject, "OVRSPLTCHK", true),
                    CanSplitSeat = GetBoolOrDefaultVal(accessObject, "SPLITSEAT", true),
                    CanEditPriceChange = GetBoolOrDefaultVal(accessObject, "EDTPCEVNT", true),
                    CanLookupLoyaltyMembers = GetBoolOrDefaultVal(accessObject, "LOYMEMLOOK", true)
                };
            }

            /// <summary>
            /// Serialized-path counterpart of GetAccessLevel, reading named properties from the
            /// DTO. Access44 and Access50 through Access64 are not set here, so on this path they
            /// keep whatever default AccessLevel gives them. Code reading those flags can see
            /// different values depending on which path loaded the data.
            /// </summary>
            protected override AccessLevel Convert(Aloha.AccessLevelDto accessObject)
            {
                return new AccessLevel
                {
                    Id = (int)accessObject.Id,
                    Name = accessObject.Name,
                    AssignPromo = accessObject.CanAssignPromo,
                    AssignComp = accessObject.CanAssignComp,
                    AssignGratuity = accessObject.CanAssignGratuity,
                    AssignMenu = accessObject.CanAssignMenu,
                    DeleteClockout = accessObject.CanDeleteClockout,
                    DeleteCheckout = accessObject.CanDeleteCheckout,
                    DeleteItems = accessObject.CanDeleteItems,
                    ReopenCheck = accessObject.CanReopenCheck,
                    AdjustPayments = accessObject.CanAdjustPayments,
                    ClearPassword = accessObject.CanClearPassword,
                    BarDrawer = accessObject.CanAssignBarDrawer,
                    TransferTables = accessObject.CanTransferTables,
                    SellCertificates = accessObject.CanSellCertificates,
                    RestaurantSales = accessObject.CanRunRestaurantSales,
                    ServerSales = accessObject.CanRunServerSales,
                    ClockInoutTimes = accessObject.CanRunClockInoutTimes,
                    Reroute = accessObject.CanReroute,
                    Reprint = accessObject.CanReprint,
                    Standalone = accessObject.CanSetStandalone,
                    Eod = accessObject.CanRunEod,
                    Scheduling = accessObject.CanDoScheduling,
                    TerminalDead = accessObject.CanSetTerminalDead,
                    Calibrate = accessObject.CanCalibrate,
                    ViewTables = accessObject.CanViewTables,
                    Refund = accessObject.CanDoRefund,
                    ForceAuthorization = accessObject.CanForceAuthorization,
                    ManualCardEntry = accessObject.CanApproveManualCardEntry,
                    Availability = accessObject.CanSetAvailability,
                    PaymentReport = accessObject.CanDoPaymentReport,
                    ManagerFlashReport = accessObject.CanDoManagerFlashReport,
                    ServerFlashReport = accessObject.CanDoServerFlashReport,
                    DeletePromo = accessObject.CanDeletePromo,
                    DeleteComp = accessObject.CanDeleteComp,
                    RefundTable = accessObject.CanRefundTable,
                    AssignPeriod = accessObject.CanAssignPeriod,
                    Checkout = accessObject.CanCheckout,
                    Shutdown = accessObject.CanShutdown,
                    QuickCount = accessObject.CanDoQuickCount,
                    OpenItems = accessObject.CanOpenItems,
                    DeassignDrawers = accessObject.CanDeassignDrawers,
                    QueryCashCardBalance = accessObject.CanQueryCashCardBalance,
                    AddCashCardBalance = accessObject.CanAddCashCardBalance,
                    OpenAnyDrawer = accessObject.CanOpenAnyDrawer,
                    DeleteGratuity = accessObject.CanDeleteGratuity,
                    AssistEmployeeWithCheck = accessObject.CanAssistEmployeeWithCheck,
                    AssignPenIds = accessObject.CanAssignPenIds,
                    OtherWages = accessObject.CanDoOtherWages,
                    ProductMixReport = accessObject.CanDoProductMixReport,
                    NoSale = accessObject.CanDoNoSale,
                    ForceReconciliation = accessObject.CanForceReconciliation,
                    SplitCheck = accessObject.CanSplitCheck,
                    EmployeeClockout = accessObject.CanClockoutEmployees,
                    NonCashRefunds = accessObject.CanDoNonCashRefunds,
                    ThumbScanner = accessObject.CanEnrollThumbScanner,
                    MemberOverride = accessObject.CanPerformMembershipFunctions,
                    ApproveBreaks = accessObject.CanApproveBreaks,
                    GoldPoints = accessObject.CanGoldPoints,
                    OverrideCategoryLimits = accessObject.CanOverrideCategoryLimits,
                    PmsAllowOffline = accessObject.CanAllowOfflinePms,
                    OverrideMaxRefills = accessObject.CanOverrideMaxRefills,
                    EfrequencyMaxVisits = accessObject.CanOverrideEfrequencyMaxVisits,
                    EfrequencyManualCard = accessObject.CanOverrideEfrequencyManualCard,
                    EfrequencyCardUse = accessObject.CanOverrideEfrequencyCardUse,
                    TenderSecurityVerification = accessObject.CanOverrideTenderSecurityVerification,
                    ReleaseLockedEmployee = accessObject.CanReleaseLockedEmployee,
                    ApplyTaxExempt = accessObject.CanApplyTaxExempt,
                    ForceAuditCoupons = accessObject.CanForceAuditCoupons,
                    AdjustTipShare = accessObject.CanAdjustTipShare,
                    TenderRestriction = (int)accessObject.RestrictToTenderGroup,
                    EmployeeBreakReport = accessObject.CanRunEmployeeBreakReport,
                    DrawerCheckout = accessObject.CanDoDrawerCheckout,
                    DeletePayment = accessObject.CanDeletePayment,
                    ApproveCashDrop = accessObject.CanApproveCashDrop,
                    ApproveMessageResponse = accessObject.CanApproveMessageResponse,
                    CanAssignPriceChange = accessObject.CanAssignPriceChange,
                    CanResendToKitchen = accessObject.CanResendToKitchen,
                    CanViewCustomReports = accessObject.CanViewCustomReports,
                    CanOverrideGiftCardRestrictions = accessObject.CanOverrideGiftCardRestrictions,
                    CanDisplaySalesAndLaborStats = accessObject.CanDisplaySalesAndLaborStats,
                    CanApproveFamilyStyle = accessObject.CanApproveFamilyStyle,
                    CanViewLabor = accessObject.CanViewLabor,
                    CanViewAlerts = accessObject.CanViewAlerts,
                    CanDismissAlerts = accessObject.CanDismissAlerts,
                    CanResendFailedCreditCard = accessObject.CanResendFailedCreditCard,
                    CanOverrideSplitCheckLimits = accessObject.CanOverrideSplitCheckLimits,
                    CanSplitSeat = accessObject.CanSplitSeat,
                    CanEditPriceChange = accessObject.CanEditPriceChange,
                    CanLookupLoyaltyMembers = accessObject.CanLookupLoyaltyMembers
                };
            }

        }

        private partial class HouseAccountLoader : GenericLoader<Aloha.HouseAccountCollectionDto, Aloha.HouseAccountDto, HouseAccount>
        {
            /// <summary>
            /// Passes "HouseAccounts" as the log name and suppression key and "HouseAccount" as the
            /// serialization query handed to GetAllObjects.
            /// </summary>
            public HouseAccountLoader() :
                base("HouseAccounts", "HouseAccount", "HouseAccounts") { }
        }

        /// <summary>
        /// Looks under AtgConnect, then SuppressLoading, for a boolean named after the section, and
        /// defaults to false. If either the AtgConnect or the SuppressLoading key is missing, it
        /// returns false and loading goes ahead. For example, an entry AccessLevels=true under
        /// SuppressLoading makes AccessLevelLoader.Load return null.
        /// </summary>
        internal static bool SuppressLoad(string section)
        {
            var settings = AtgSettings.Instance;
            if (settings.ContainsSettingKey("AtgConnect"))
            {
                var setting = settings.GetSettingByKey("AtgConnect");
                if (setting.ContainsSettingKey("SuppressLoading"))
                {
                    return setting.GetSettingByKey("SuppressLoading")
                        .GetBoolValue(section, false);
                }

            }

            return false;
        }

        /// <summary>
        /// Builds an id-keyed map sized to the list. It assigns through the indexer, so when two
        /// items share an Id the later one replaces the earlier. CatchDuplicates keeps the first
        /// instead.
        /// </summary>
        private static IDictionary<int, Item> CreateItemMap(IList<Item> items)
        {
            var result = new Dictionary<int, Item>(items.Count);
            foreach (var item in items)
            {
                result[(int)item.Id] = item;

            }
            return result;
        }



        /// <summary>
        /// Returns null without calling the factory when _useSerialization is false or an earlier
        /// lookup has already failed. Otherwise it asks the factory once per call and returns that
        /// object.
        /// </summary>
        internal static IAlohaData GetAlohaData()
        {
            if (_useSerialization && _serializationIsSupported)
            {
                IAlohaData aloha = null;
                try
                {
                    aloha = AlohaConnectFactory.GetAlohaData();
                }
                catch { }
                // The first failed lookup clears this static flag for the whole process. After
                // that, GetAlohaData returns null without trying again, and every loader goes
                // straight to the FenviviaDepot read. An exception thrown by the factory counts as a
                // failure too.
                _serializationIsSupported = aloha != null;
                if (!_serializationIsSupported)
                {
                    Debout.Write(LogSeverityLevel.Information, "Serialization is NOT supported!");
                }
                return aloha;
            }

            return null;
        }

        /// <summary>
        /// These helpers forward to ValueLoader with the same arguments, so the field-mapping code
        /// above can call them without the class prefix. Note that GetLongVal returns an int.
        /// </summary>
        private static int GetLongVal(FenviviaObject obj, string key)
        {
            return ValueLoader.GetLongVal(obj, key);
        }
        private static int GetLongVal(FenviviaObject obj, string key, bool logError)
        {

            return ValueLoader.GetLongVal(obj, key, logError);
        }

        private static string GetStringVal(FenviviaObject obj, string key)
        {
            return ValueLoader.GetStringVal(obj, key);
        }



        private static string GetStringVal(FenviviaObject obj, string key, bool logError)
        {
            return ValueLoader.GetStringVal(obj, key, logError);
        }

        private static bool GetBoolVal(FenviviaObject obj, string key)
        {

            return ValueLoader.GetBoolVal(obj, key);
        }
        /// <summary>
        /// Used for fields that may be absent from a record. ValueLoader decides when defaultValue
        /// is used instead of a stored value.
        /// </summary>
        private static bool GetBoolOrDefaultVal(FenviviaObject obj, string key, bool defaultValue)
        {
            return ValueLoader.GetBoolOrDefaultVal(obj, key, defaultValue);
        }

        private static double GetDoubleVal(FenviviaObject obj, string key)
        {
            return ValueLoader.GetDoubleVal(obj, key);
        }
        /// <summary>
        /// Returns null when terminals is null. Otherwise it returns the terminals whose Id or
        /// ParentTerminalId equals the active terminal's TERMINAL_ID, each wrapped in a
        /// TerminalOps. For example, with TERMINAL_ID 4 and terminals 4 (parent 0), 7 (parent 4)
        /// and 9 (parent 2), the result holds 4 and 7.
        /// </summary>
        public IDictionary<int, ITerminalOps> LoadLocalTerminals(IDictionary<int, Terminal> terminals)
        {
            Debout.Write("Calling LoadLocalTerminals");
            if (terminals == null)
            {
                Debout.Write("Terminals not loaded");
                return null;
            }
            var result = new Dictionary<int, ITerminalOps>();
            try
            {
                Debout.Write("Loading Local Terminals");
                IFenviviaDepot depot = AlohaConnectFactory.GetFenviviaDepot();
                var activeTermEnum = depot.GetEnum((int)COMEnums.clidTERMINAL);
                // The first entry of the terminal enumeration is taken to be the terminal this
                // process runs on, and its TERMINAL_ID drives the match below.
                var activeTerminal = activeTermEnum.First();
                var termId = activeTerminal.GetLongVal("TERMINAL_ID");
                Debout.Write(LogSeverityLevel.Debug, "Searching for TermId: {0}", termId);

                foreach (var term in terminals.Values)
                {
                    if (term.Id == termId || term.ParentTerminalId == termId)
                    {
                        Debout.Write("Found TermId: {0}, ParentTerm {1}",
                            term.Id, term.ParentTerminalId);
                        // The key is the terminal's own Id, not its key in the input map. Two
                        // matching terminals with the same Id would make Add throw, and that
                        // exception is handled by the catch below.
                        result.Add(term.Id, new TerminalOps(term));
                        System.Threading.Thread.Sleep(0);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, and whatever matches were added before the exception
                // are still returned.
                Debout.Write(LogSeverityLevel.Error, "Error in LoadLocalTerminals: {0}", ex.Message);
            }
            return result;
        }

        public IDictionary<int, Terminal> LoadTerminals()
        {
            // A new TerminalLoader is created on each call, which also resets its static Query,
            // Name and SuppressName. Load returns null when the terminal section is suppressed.
            var loader = new TerminalLoader();
            return loader.Load();
        }

        public FenviviaDepotConnection()
        {
            // Turns serialization on for GetAlohaData. The serialized read is still skipped once
            // _serializationIsSupported has been cleared, because GetAlohaData requires both
            // flags.
            _useSerialization = true;
        }
    }

}
