/*
 * Connects point-of-sale requests to a loyalty server API. It handles member lookup, card
 * assignment to checks, coupons, bonus-plan standings, member profiles, reports, transfers and
 * store configuration. Configuration is downloaded with a five-second limit. If that fails, a
 * stored copy from the file manager is published and a poller is started; the poller's first
 * result is published unless it matches the stored copy. The file manager's Configuration is
 * shared state: the download and the poller write it, and every assignment reads it to check the
 * card. Assignment always calls TxAssign and then TxAccept with the server's card number, and most
 * public entry points record the result locally through the data-access object.
 */
namespace LoyaltyService {
    using System;
    using Amib.Threading;
    using TelteBex;
    using AtgConnect;
    using IxtaRo.Interfaces;
    using SybeDorEnterpriseLoyaltyClient;
    using StoreConfigFile;
    using Fenvivia.Ixtafen.Loyalty.Common.DataTypes;
    using Fenvivia.Ixtafen.Loyalty.Server.Api;
    using Fenvivia.Ixtafen.Loyalty.Server.Exceptions;
    using StoreConfigPolling;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    /// <summary>
    /// One instance holds the API, the logging, data access and configuration objects, and keeps no
    /// per-check state of its own; per-check counters live behind the data-access object.
    /// </summary>
    internal class LoyaltyClientService {
        private ILoyaltyApi loyaltyApi;
        private ILogWriter logWriter;
        private ILoyaltyDataAccess dataAccess;
        /// <summary>
        /// Built in the constructor around the same API, but only subscribed and started when the
        /// initial download falls back to the stored configuration.
        /// </summary>
        private StoreConfigPoller configPoller;
        /// <summary>
        /// Set only when a stored default configuration was published; it holds that dictionary
        /// sorted by key so a later polled configuration can be compared with it regardless of
        /// dictionary order.
        /// </summary>
        private IOrderedEnumerable<KeyValuePair<string, string>> orderedDefaultConfig;
        /// <summary>
        /// Its Configuration property holds the most recent store configuration; downloads and poll
        /// results write it, and CallLoyaltyAssign reads it to check card numbers.
        /// </summary>
        private StoreConfigFileManager configFileManager;
        /// <summary>
        /// Used only to run the configuration download on another thread so that the caller can
        /// stop waiting after a timeout.
        /// </summary>
        private SmartThreadPool threadPool;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LoyaltyClientService(ILogWriter logWriter, ILoyaltyApi loyaltyApi, ILoyaltyDataAccess dataAccess, StoreConfigFileManager configFileManager, SmartThreadPool threadPool) {
            this.loyaltyApi = loyaltyApi;
            this.logWriter = logWriter;
            this.dataAccess = dataAccess;
            this.configPoller = new StoreConfigPoller(loyaltyApi);
            this.configFileManager = configFileManager;
            this.threadPool = threadPool;
        }

        /// <summary>
        /// Initialised with an empty delegate, so it can be raised without a null check even when
        /// nobody has subscribed.
        /// </summary>
        public event LoyaltyOperationResult OperationResultReceived = delegate { };

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DataTable LookupMember(string requestId, string[] terms, MemberLookupType lookupType) {
            string searchValue;
            switch (lookupType) {
                case MemberLookupType.Email: {
                    searchValue = $"<email>{System.Security.SecurityElement.Escape(terms[0])}</email>";
                    break;
                }
                case MemberLookupType.FirstName: {
                    searchValue = $"<name><first>{System.Security.SecurityElement.Escape(terms[0])}</first></name>";
                    break;
                }
                case MemberLookupType.LastName: {
                    searchValue = $"<name><last>{System.Security.SecurityElement.Escape(terms[0])}</last></name>";
                    break;
                }
                case MemberLookupType.FirstThenLastName: {
                    searchValue = $"<name><first>{System.Security.SecurityElement.Escape(terms[0])}</first><last>{System.Security.SecurityElement.Escape(terms[1])}</last></name>";
                    break;
                }
                case MemberLookupType.Phone: {
                    searchValue = $"<phone>{System.Security.SecurityElement.Escape(terms[0])}</phone>";
                    break;
                }
                case MemberLookupType.Generic: {
                    searchValue = terms[0];
                    break;
                }
                default: {
                    throw new System.ArgumentOutOfRangeException("lookupType", lookupType, "lookupType was not a valid memberLookupType value");
                }
            }
            this.logWriter.Write("About to call lookup with searchValueString \"{0}\"", new object[] {
                searchValue
            });
            TxLookupResponse response = this.loyaltyApi.TxLookup(new System.Guid(requestId), searchValue);
            // A null response yields null rather than an empty table, so callers must handle both.
            return response?.Results;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MemberLookupType[] GetLookupTypes() {
            return new MemberLookupType[] {
            MemberLookupType.Generic,
            MemberLookupType.FirstName,
            MemberLookupType.LastName,
            MemberLookupType.FirstThenLastName,
            MemberLookupType.Phone,
            MemberLookupType.Email};
        }

        public event ConfigurationUpdated ConfigurationChanged = delegate { };

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RequestStoreConfiguration() {
            IDictionary<string, string> config = null;
            try {
                StoreConfiguration original = this.TryToDownloadConfig();
                // The downloaded value is stored before conversion, so a conversion failure still
                // leaves the new configuration in place for card checks.
                this.configFileManager.Configuration = original;
                config = this.ConvertConfiguration(original);
            }
            catch (System.Exception ex) {
                this.logWriter.WriteException("RequestStoreConfiguration", ex, "RequestStoreConfiguration", 114);
            }

            if (config == null) {
                config = this.GetDefaultConfig();
                this.logWriter.Write("Got Default Config: {0}", new object[] {
                    !(config == null)
                });
                if (config != null) {
                    this.ConfigurationChanged.Invoke(config, true);
                    this.orderedDefaultConfig = System.Linq.Enumerable.OrderBy(config, r => r.Key);
                }

                this.StartConfigPolling();
            }
            else {
                this.ConfigurationChanged.Invoke(config, false);
            }

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private StoreConfiguration TryToDownloadConfig() {
            StoreConfiguration config = null;
            try {
                AutoResetEvent autoResetEvent = new AutoResetEvent(false);
                threadPool.QueueWorkItem(() => {
                    config = loyaltyApi.TxGetStoreConfiguration();
                    autoResetEvent.Set();
                });
                if (!autoResetEvent.WaitOne(System.TimeSpan.FromSeconds(5.0))) {
                    logWriter.Write(LogSeverityLevel.Debug, "Unable to download initial configuration in time, will attempt to use default configuration.");
                }
            }
            catch (System.Exception exception) {
                this.logWriter.WriteException("TryToDownloadConfig", exception, "TryToDownloadConfig", 154);
            }
            return config;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private IDictionary<string, string> GetDefaultConfig() {
            if (this.configFileManager.Configuration != null) {
                return ConvertConfiguration(this.configFileManager.Configuration);
            }
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnStoreConfigurationChanged(StoreConfiguration config) {
            try {
                this.configFileManager.Configuration = config;
                IDictionary<string, string> dictionary = this.ConvertConfiguration(config);
                if (this.orderedDefaultConfig != null && System.Linq.Enumerable.SequenceEqual(this.orderedDefaultConfig, System.Linq.Enumerable.OrderBy(dictionary, r => r.Key))) {
                    return;
                }

                this.ConfigurationChanged.Invoke(dictionary, false);
            }
            finally {
                this.configPoller.ConfigurationChanged -= new Callbacks.StoreConfigChanged(this.OnStoreConfigurationChanged);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void StartConfigPolling() {
            // Subscribing before StartPolling ensures that a change reported as soon as polling
            // starts is not missed.
            this.configPoller.ConfigurationChanged += new Callbacks.StoreConfigChanged(this.OnStoreConfigurationChanged);
            this.configPoller.StartPolling();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private IDictionary<string, string> ConvertConfiguration(StoreConfiguration config) {
            if (config == null)
                return null;

            var configData = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
            try {
                foreach (PropertyInfo propInfo in config.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)) {
                    try {
                        if (propInfo.Name == null) {
                            continue;
                        }
                        object value = propInfo.GetValue(config, null);
                        if (value != null)
                            configData[propInfo.Name.ToUpper()] = value.ToString();
                    }
                    catch (System.Exception ex) {
                        string context = string.Format("ConvertConfiguration({0})", propInfo.Name);
                        this.logWriter.WriteException(context, ex, "ConvertConfiguration", 224);
                    }
                }
                // Written last, so the JSON form of the card series replaces any "SERIES" entry
                // produced by a property of that name.
                configData["SERIES"] = SerializeCardSeries(config.series);
            }
            catch (System.Exception ex) {
                this.logWriter.WriteException("ConvertConfiguration", ex, "ConvertConfiguration", 232);
                throw;
            }
            return configData;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string SerializeCardSeries(List<SeriesInfo> list) {
            var loyaltyList = new List<LoyaltyCardSeriesInfo>();
            foreach (var series in list ?? new List<SeriesInfo>()) {
                loyaltyList.Add(new LoyaltyCardSeriesInfo() {
                    Prefix = series.prefix,
                    RequireManagerApproval = series.requireManagerApproval,
                    SingleUseFlag = series.singleUseFlag
                });
            }

            try {
                return Newtonsoft.Json.JsonConvert.SerializeObject(loyaltyList);
            }
            catch (System.Exception ex) {
                this.logWriter.Write(LogSeverityLevel.Error, "Could not serialize card series to JSON: " + ex.Message);
            }
            return string.Empty;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IList<LoyaltyBonusPlanInfo> GetBonusPlanStandings(string requestId, string cardNumber, bool availableItemsReturn, bool purchasedItemsReturn) {
            var result = loyaltyApi.TxGetBonusPlanStandings(new System.Guid(requestId), new TxGetBonusPlanStandingsRequest() {
                availableItemsReturn = availableItemsReturn,
                cardNumber = cardNumber,
                purchasedItemsReturn = purchasedItemsReturn
            });
            return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(result.bonusPlanStandings ?? new List<BonusPlanStanding>(), ToBonusPlanInfo));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LoyaltyAssignmentInfo AssignForgottenCard(string requestId, int checkId, int employeeId, LoyaltyManagerApproval managerApproval, IList<int> entries) {
            string claimId = this.GetClaimId(checkId);
            var loyaltyInfo = this.CallLoyaltyAssign(requestId, checkId, claimId, employeeId, managerApproval, this.ToCheckItems(entries), true);
            loyaltyInfo.IsForgottenCard = true;
            this.dataAccess.AssignCard(checkId, employeeId, managerApproval, claimId, claimId, entries, loyaltyInfo);
            return loyaltyInfo;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LoyaltyAssignmentInfo AssignCardByNumber(string requestId, int checkId, string cardNumber, int employeeId, LoyaltyManagerApproval managerApproval, IList<int> entries, bool wasOnline) {
            this.EnforceVisitLimit(cardNumber, managerApproval);
            using (dataAccess.CheckFlagsManager.CacheCheckData((uint)checkId)) {
                LoyaltyMemberInfo memberInfo = this.GetMemberProfile(System.Guid.NewGuid().ToString(), cardNumber);
                string fullName = memberInfo.FullName;
                var info = this.CallLoyaltyAssign(requestId, checkId, cardNumber, employeeId, managerApproval, this.ToCheckItems(entries), wasOnline);
                this.dataAccess.AssignCard(checkId, employeeId, managerApproval, cardNumber, fullName, entries, info);
                return info;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LoyaltyAssignmentInfo AssignCardFromTrack(string requestId, int checkId, string track2, int employeeId, LoyaltyManagerApproval managerApproval, IList<int> entries, bool wasOnline) {
            string cardNumberFromTrack = TelteBex.Utils.GetCardNumberFromTrack(track2);
            this.EnforceVisitLimit(cardNumberFromTrack, managerApproval);
            using (dataAccess.CheckFlagsManager.CacheCheckData((uint)checkId)) {
                LoyaltyMemberInfo memberInfo = this.GetMemberProfile(System.Guid.NewGuid().ToString(), cardNumberFromTrack);
                string fullName = memberInfo.FullName;
                var info = this.CallLoyaltyAssign(requestId, checkId, cardNumberFromTrack, employeeId, managerApproval, this.ToCheckItems(entries), wasOnline);
                this.dataAccess.AssignCard(checkId, employeeId, managerApproval, cardNumberFromTrack, fullName, entries, info);
                return info;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<CheckItem> ToCheckItems(IList<int> entries) {
            return entries == null ? new List<CheckItem>() : System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(entries, d => new CheckItem() {
                itemID = d
            }));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool DeleteCard(string requestId, int checkId, string cardNumber, int employeeId, LoyaltyManagerApproval managerApproval) {
            dataAccess.DeleteCard(checkId, employeeId, managerApproval, cardNumber);
            return dataAccess.CheckFlagsManager.GetCheckOnlineFlag((uint)checkId);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static LoyaltyAssignmentInfo CreateAssignmentInfo(string fallbackMemberId, int assignmentId, TxAssignResponse result, LoyaltyManagerApproval managerApproval,
                                                              bool wasOnline, bool redeemRewards) {
            return new LoyaltyAssignmentInfo() {
            MemberId = result.cardNumber ?? fallbackMemberId,
            MemberText = result.memberText,
            PrintAsVoucher = result.printAsVoucher,
            WasOnline = wasOnline,
            ManagerApproval = managerApproval,
            IsForgottenCard = false,
            AssignmentId = assignmentId,
            RedeemRewards = redeemRewards,
            VoucherText = result.voucherText,
            HeadCheckText = result.headCheckText,
            TailCheckText = result.tailCheckText,
            RejectedHeadCheckText = result.rejectedHeadCheckText,
            RejectedTailCheckText = result.rejectedTailCheckText
            };
        }

        /// <summary>
        /// Copies the standing field by field and converts the four nested lists with
        /// Enumerable.Select, so each of those lists must be non-null or ArgumentNullException is
        /// thrown.
        /// </summary>
        private static LoyaltyBonusPlanInfo ToBonusPlanInfo(BonusPlanStanding bpStanding) {
            return new LoyaltyBonusPlanInfo() {
                availableItems = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(bpStanding.availableItems, ToCategoryItem)),
                availableSmartRewards = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(bpStanding.availableSmartRewards, ToSmartReward)),
                BPCredit = bpStanding.BPCredit,
                BPDescription = bpStanding.BPDescription,
                BPExpireDate = bpStanding.BPExpireDate,
                BPID = bpStanding.BPID,
                BPLifeTimeRewardCount = bpStanding.BPLifeTimeRewardCount,
                BPMemberExpireDate = bpStanding.BPMemberExpireDate,
                BPMeritEndDay = bpStanding.BPMeritEndDay,
                BPMeritStartDay = bpStanding.BPMeritStartDay,
                BPMetricType = bpStanding.BPMetricType,
                BPName = bpStanding.BPName,
                BPOccasionType = bpStanding.BPOccasionType,
                BPOccasionTypeName = bpStanding.BPOccasionTypeName,
                BPProfileQualification = bpStanding.BPProfileQualification,
                BPReward = bpStanding.BPReward,
                BPRewardPriority = bpStanding.BPRewardPriority,
                BPRewardResetDate = bpStanding.BPRewardResetDate,
                BPRewardThreshold = bpStanding.BPRewardThreshold,
                BPStartDate = bpStanding.BPStartDate,
                BPStatus = bpStanding.BPStatus,
                BPType = bpStanding.BPType,
                NextBirthdayReward = bpStanding.NextBirthdayReward,
                purchasedItems = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(bpStanding.purchasedItems, ToCategoryItem)),
                queuedRewards = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(bpStanding.queuedRewards, ToQueuedReward))
            };
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static LoyaltyQueuedReward ToQueuedReward(QueuedReward queuedReward) {
            return new LoyaltyQueuedReward() {expirationDate = queuedReward.expirationDate,
                                    issuedDate = queuedReward.issuedDate,
                                    rewardProgramId = queuedReward.rewardProgramID,
                                    tierId = queuedReward.tierID,
                                    tierName = queuedReward.tierName };
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static LoyaltyAvailableSmartReward ToSmartReward(AvailableSmartReward input) {
            return new LoyaltyAvailableSmartReward() {createDate = input.createDate,
                                      eligibleDate = input.eligibleDate,
                                      rewardProgramId = input.rewardProgramId,
                                      tierId = input.tierId,
                                      tierName = input.tierName };
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static LoyaltyCategoryItem ToCategoryItem(CategoryItem item) {
            return new LoyaltyCategoryItem() { ID = item.ID, name = item.name};
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ApplyCouponResultCode SubmitCouponApplication(string requestId, int checkId, LoyaltyCouponInfo coupon, string messageFlag, bool queued) {
            this.logWriter.WriteFunctionStart("ApplyCoupon", requestId, checkId, coupon, messageFlag, queued);
            try
            {
                var couponItems = coupon.ItemIds ?? new List<LoyaltyCouponItem>();
                this.logWriter.Write("Coupon Item Ids: {0}.", string.Join(", ", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(couponItems, d => d.ItemId.ToString()))));

                // requestId must parse as a Guid. When called from ApplyCouponToEntries,
                // CardNumber carries the coupon code.
                bool response = this.loyaltyApi.ApplyCoupon(new System.Guid(requestId), new TxApplyCouponRequest() { coupon = new CouponInfo() {cardNumber = coupon.CardNumber, checkID= coupon.CheckId, dateOfBusiness = coupon.DateOfBusiness, employeeID = coupon.EmployeeId, itemIDs = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(couponItems, d => new CouponItem() {itemID = d.ItemId})), timeStamp = coupon.TimeOfDay }, queued = queued});
                // A false reply from the server maps to Invalid rather than Unknown.
                return response ? ApplyCouponResultCode.Ok : ApplyCouponResultCode.Invalid;
            }
            catch (EFreqApiException eFreqException)
            {
                logWriter.WriteException("ApplyCoupon", eFreqException);
                logWriter.Write(LogSeverityLevel.Error, "Apply Coupon exception code: {0}", eFreqException.ErrorCode);

                // The error code is masked with 0xFF00, which keeps bits 8 to 15 and clears the
                // low byte, so every sub-code in a family maps to one ErrorCodes case. For
                // example, 769 & 65280 = 768. Any family without its own case here becomes
                // Unknown.
                switch ((ErrorCodes) ((uint)eFreqException.ErrorCode & 65280U)) {

                    case ErrorCodes.DuplicateCardUsage:
                        return ApplyCouponResultCode.Duplicate;
                    case ErrorCodes.CouponAlreadyUsedForStore:
                        return ApplyCouponResultCode.Used;
                    case ErrorCodes.NoCouponMatches:
                        return ApplyCouponResultCode.Invalid;
                    case ErrorCodes.CouponNotAllowed:
                        return ApplyCouponResultCode.CouponNotAllowed;
                    case ErrorCodes.OneCouponPerCheck:
                        return ApplyCouponResultCode.OneCouponPerCheck;
                    default:
                        return ApplyCouponResultCode.Unknown;
                }
            }
            catch (System.Exception ex)
            {
                logWriter.WriteException("ApplyCoupon", ex);
                // A bare throw rethrows the original exception with its stack trace after it has
                // been logged.
                throw;
            }
            finally
            {
                logWriter.WriteFunctionEnd("ApplyCoupon");
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ResetCouponItems(string requestId, int checkId, LoyaltyCouponInfo coupon, string messageFlag, bool queued) {
            this.logWriter.WriteFunctionStart("ResetCoupon", requestId, checkId, coupon, messageFlag, queued);
            try
            {
                this.loyaltyApi.ResetCoupons(new System.Guid(requestId), new TxResetCouponRequest() { coupons = new System.Collections.Generic.List<CouponInfo>() { new CouponInfo() { cardNumber = coupon.CardNumber, checkID = coupon.CheckId, dateOfBusiness = coupon.DateOfBusiness, employeeID = coupon.EmployeeId, itemIDs = coupon.ItemIds.Select(d => new CouponItem() {itemID = d.ItemId}).ToList(), timeStamp = coupon.TimeOfDay } }, queued = queued });
            }
            catch (System.Exception ex) {
                this.logWriter.WriteException("ResetCoupon", ex);
                throw;
            }
            finally {
                this.logWriter.WriteFunctionEnd("ResetCoupon");
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LoyaltyMemberInfo GetMemberProfile(string requestId, string cardNumber) {
            var result = this.loyaltyApi.TxGetMemberProfile(System.Guid.NewGuid(), new Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetMemberProfileRequest() { cardNumber = cardNumber });
            return ToMemberInfo(cardNumber, result);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private LoyaltyMemberInfo ToMemberInfo(string cardNumber, TxGetMemberProfileResponse result) {
            return new LoyaltyMemberInfo() {
                CardNumber = result.cardNumber,
                Address1 = result.profile.address1,
                Address2 = result.profile.address2,
                AnniversaryDate = ParseVanityDate(result.profile.anniversaryDate),
                City = result.profile.city,
                Company = result.profile.company,
                CompanyDefined = new string[] { result.profile.companyDefined1, result.profile.companyDefined2, result.profile.companyDefined3, result.profile.companyDefined4, result.profile.companyDefined5, result.profile.companyDefined6, result.profile.companyDefined7, result.profile.companyDefined8, result.profile.companyDefined9, result.profile.companyDefined10, result.profile.companyDefined11, result.profile.companyDefined12, result.profile.companyDefined13, result.profile.companyDefined14, result.profile.companyDefined15, result.profile.companyDefined16, result.profile.companyDefined17, result.profile.companyDefined18, result.profile.companyDefined19, result.profile.companyDefined20, result.profile.companyDefined21, result.profile.companyDefined22, result.profile.companyDefined23, result.profile.companyDefined24, result.profile.companyDefined25, result.profile.companyDefined26, result.profile.companyDefined27, result.profile.companyDefined28, result.profile.companyDefined29, result.profile.companyDefined30 },
                Country = result.profile.country,
                DateOfBirth = ParseVanityDate(result.profile.dateOfBirth),
                DriversLicense = result.profile.driversLicense,
                EmailAddress = result.profile.emailAddress,
                FirstName = result.profile.firstName,
                LastName = result.profile.lastName,
                MemberAccountId = result.profile.memberAccountId,
                PhoneNumbers = new string[] { result.profile.phoneNumber, result.profile.otherPhoneNumber },
                PostalCode = result.profile.postalCode,
                ProfileExists = result.profile.profileExists,
                StateProvince = result.profile.stateProvince
            };
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static System.Nullable<System.DateTime> ParseVanityDate(WSVanityDate date) {
            System.DateTime dateOnly;
            return (date != null && System.DateTime.TryParse(date.date, out dateOnly)) ? new System.Nullable<System.DateTime>(dateOnly) : new System.Nullable<System.DateTime>();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LoyaltyReport GetReport(string requestId, string cardNumber) {
            TxReportResponse response = this.loyaltyApi.TxReport(new System.Guid(requestId), new TxReportRequest() { cardNumber = cardNumber, dateOfBusiness = dataAccess.GetDOB() });
            string reportString = RalreTia.Messages.PrintHelper.PrintVoucherText(response.reportText, logWriter);
            return new LoyaltyReport() { ReportText = reportString };
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LoyaltyAssignmentInfo AssignCardToLoyalty(string requestId, int checkId, string cardNumber, int employeeId, LoyaltyManagerApproval managerApproval, AssignOptions options) {
            logWriter.WriteFunctionStart("AssignCardToLoyalty", requestId, checkId);
            // SkipMaxVisitsCheck skips the visit-limit check. Without it, this method enforces
            // the limit like the other assignment paths.
            if ((options & AssignOptions.SkipMaxVisitsCheck) == AssignOptions.None)
                this.EnforceVisitLimit(cardNumber, managerApproval);

            return this.CallLoyaltyAssign(requestId, checkId, cardNumber, employeeId, managerApproval, new List<CheckItem>(), true);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private LoyaltyAssignmentInfo CallLoyaltyAssign(string requestId, int checkId, string cardNumber, int employeeId, LoyaltyManagerApproval managerApproval, List<CheckItem> entries, bool online) {
            logWriter.WriteFunctionStart("CallLoyaltyAssign", requestId, checkId, cardNumber, employeeId);
            var config = this.configFileManager.Configuration;
            config?.CheckCard(cardNumber);

            int assignmentIndex = dataAccess.IncrementAssignmentIndex(checkId, cardNumber);
            using (dataAccess.CheckFlagsManager.CacheCheckData((uint)checkId))
            using (TerminalCheck checkOps = dataAccess.GetCheckOps(checkId)) {
                logWriter.Write("About to call TxAssign");
                TxAssignResponse response = this.loyaltyApi.TxAssign(new System.Guid(requestId), new TxAssignRequest() {
                    assignmentIndex = assignmentIndex,
                    cardNumber = cardNumber,
                    checkDetail = new CheckDetail() {
                        checkItems = entries,
                        openTime = new TimeOfDay(System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second),
                        currencyDesignator = TelteBex.AtgSettings.Instance.AlohaIniSettings.GetIntValue("COUNTRYCURRENCYCODE", 840),
                        dayPartID = System.DateTime.Now.Hour,
                        employeeID = employeeId,
                        employeeNickname = dataAccess.GetEmployeeNicknameFromId((uint)employeeId),
                        queueID = checkOps.CheckOps.QueueID,
                        revenueCenterID = checkOps.CheckOps.RevenueId,
                        tableDefID = checkOps.CheckOps.TableDefId,
                        tableID = checkOps.CheckOps.TableId,
                        total = (decimal)checkOps.CheckOps.CompleteTotal
                    },
                    checkID = checkId,
                    dateOfBusiness = dataAccess.GetDOB(),
                    magStripe = string.Format(";{0}?", cardNumber),
                    managerOverrideMagCardOnly = managerApproval.magCardOnly,
                    managerOverrideMaxChecks = managerApproval.maxChecks,
                    managerOverrideSeries = managerApproval.series
                }
                );
                // From here on the server's card number replaces the one passed in, so TxAccept
                // and the returned MemberId use the server's value.
                cardNumber = response.cardNumber;
                logWriter.Write("Assignment completed, calling Accept");
                //  auto-apply rewards
                List<AcceptedReward> acceptedRewards;
                List<RejectedReward> rejectedRewards;
                // In online mode every reward in the response is accepted with its summed item
                // discounts; otherwise every reward is rejected. TxAccept is then sent under a
                // fresh Guid with autoAssign set.
                if (online) {
                    rejectedRewards = new List<RejectedReward>();
                    acceptedRewards = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(response.rewards, ToAcceptedReward));
                }
                else {
                    acceptedRewards = new List<AcceptedReward>();
                    rejectedRewards = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(response.rewards, ToRejectedReward));
                }
                
                this.loyaltyApi.TxAccept(
                    System.Guid.NewGuid(),
                    new TxAcceptRequest() {
                        assignmentIndex = assignmentIndex,
                        autoAssign = true,
                        cardNumber = cardNumber,
                        checkID = checkId,
                        dateOfBusiness = dataAccess.GetDOB(),
                        rewardsAccepted = acceptedRewards,
                        rewardsRejected = rejectedRewards
                    });
                logWriter.Write("Accept completed");
                logWriter.Write("AssignInfo for Member ID {0} was null?  {1}", cardNumber, response == null);
                logWriter.WriteFunctionEnd("CallLoyaltyAssign");

                // WasOnline comes from the check's online flag as read now, while RedeemRewards
                // reflects the online argument that chose accept or reject above.
                return CreateAssignmentInfo(cardNumber, assignmentIndex, response, managerApproval, dataAccess.CheckFlagsManager.GetCheckOnlineFlag((uint)checkId), online);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object AssignCards(string requestId, int checkId, int employeeId, LoyaltyAssignmentInfo[] assignInfo) {
            dataAccess.AssignCards(checkId, employeeId, assignInfo);
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetClaimId(int checkId) {
            return loyaltyApi.GetClaimId(dataAccess.GetStoreId(), checkId, dataAccess.GetDOB());
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object DeleteCheckCard(string requestId, int checkId, string cardNumber, int assignmentId) {
            loyaltyApi.TxDelete(new System.Guid(requestId), new TxDeleteRequest() { dateOfBusiness = dataAccess.GetDOB(), assignmentIndex = assignmentId, cardNumber = cardNumber, checkID = checkId});
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void EnforceVisitLimit(string cardNumber, LoyaltyManagerApproval managerApproval) {
            if (managerApproval.maxChecks == 0) {
                if (this.dataAccess.ReachedMaximumVisitsLimit(cardNumber)) {
                    throw new EFreqApiException((int)ErrorCodes.ManagerOverrideRequiredMaxChecks, "The member has reached the maximum visit per day limit.");
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ApplyCouponResultCode ApplyCouponToEntries(string requestId, int checkId, int compTypeId, double amount, int employeeId, string couponCode, System.Collections.Generic.IList<int> entryIds, bool queued) {
            System.Collections.Generic.IList<int> itemIds = dataAccess.ItemIdsFromCheckEntries(checkId, entryIds);
            LoyaltyCouponInfo couponInfo = new LoyaltyCouponInfo() {CardNumber = couponCode, CheckId = checkId, DateOfBusiness = dataAccess.GetDOB(), EmployeeId = employeeId, ItemIds = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(itemIds, ToCouponItem)), TimeOfDay = System.DateTime.Now};
            
            ApplyCouponResultCode result = SubmitCouponApplication(requestId, checkId, couponInfo, string.Empty, queued);
            if (result == ApplyCouponResultCode.Ok)
                dataAccess.ApplyCouponToCheck(checkId, amount, compTypeId, employeeId, entryIds);
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LoyaltyAssignmentInfo AssignMemberlessCard(string requestId, int checkId, int employeeId) {
            string memberlessCard = dataAccess.GetMemberlessCard();
            return AssignCardByNumber(requestId, checkId, memberlessCard, employeeId, new LoyaltyManagerApproval(), new List<int>(), true);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object TransferCard(string requestId, int checkId, string cardNumber) {
            int assignIdx = dataAccess.GetAssignmentIndex(checkId, cardNumber);
            System.DateTime businessDate = dataAccess.GetDOB();
            System.DateTime businessDateYesterday = businessDate.AddDays(-1.0);
            logWriter.Write("Transfering card {0} from check {1}, DOB {2:yyyy/MM/dd} to check {3}, DOB {4:yyyy/MM/dd}. AssignmentID={5}", TelteBex.Utils.MaskCreditCardNumber(cardNumber), checkId, businessDateYesterday, checkId, businessDate, assignIdx);
            loyaltyApi.TxTransfer(new System.Guid(requestId), new TxTransferRequest() { cardNumber = cardNumber, oldAssignmentIndex = assignIdx, oldDateOfBusiness = businessDateYesterday, oldCheckID = checkId, newAssignmentIndex = 1, newDateOfBusiness = businessDate, newCheckID = checkId });
            dataAccess.ResetAssignmentIndex(checkId, cardNumber);
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DynamicCompConfig[] GetDynamicCompConfig(string requestId) {
            System.Threading.Thread.Sleep(2000);
            logWriter.Write(LogSeverityLevel.Error, "Dynamic Comp feature is not currently supported. GetDynamicCompConfig will return stub data.");

            var compReasons1 = new CompReason[3];
            compReasons1[0] = new CompReason {
                ActivationId = 0,
                ActivationReason = "Reason 1"
            };
            compReasons1[1] = new CompReason {
                ActivationId = 1,
                ActivationReason = "Reason 2"
            };
            compReasons1[2] = new CompReason {
                ActivationId = 2,
                ActivationReason = "Reason 3"
            };
            var compConfig1 = new DynamicCompConfig {
                CardSeries = "12345",
                CompReasons = compReasons1,
                MaxBalance = 100,
                MaxBalanceSpecified = true,
                MaxPerTransaction = 20,
                MaxPerTransactionSpecified = true
            };

            var compConfig2 = new DynamicCompConfig {
                CardSeries = "00000",
                CompReasons = new CompReason[0],
                MaxBalance = 100,
                MaxBalanceSpecified = true,
                MaxPerTransaction = 20,
                MaxPerTransactionSpecified = true
            };

            var compConfigs = new DynamicCompConfig[2];
            compConfigs[0] = compConfig1;
            compConfigs[1] = compConfig2;

            return compConfigs;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Decimal GetDynamicCompBalance(string requestId, string cardNumber) {
            System.Threading.Thread.Sleep(1000);
            logWriter.Write(LogSeverityLevel.Error, "Dynamic Comp feature is not currently supported. GetDynamicCompBalance will return stub data.");
            return 13.95M;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DynamicCompProcessResult ProcessDynamicComp(string requestId, string cardNumber, decimal amount, int reason) {
            System.Threading.Thread.Sleep(1000);
            logWriter.Write(LogSeverityLevel.Error, "Dynamic Comp feature is not currently supported. ProcessDynamicComp will return stub data.");
            DynamicCompProcessResult result = new DynamicCompProcessResult() {
                CardNumber = cardNumber,
                CardBalance = 13.95M + amount,
                AmountAdded = amount
            };
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static AcceptedReward ToAcceptedReward(RewardDetails d) {
            return EnterpriseLoyaltyMapping.RewardMapper.MapAcceptedReward(d, System.Linq.Enumerable.Sum(d.checkItemDiscounts, GetDiscount));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static RejectedReward ToRejectedReward(RewardDetails d) {
            return EnterpriseLoyaltyMapping.RewardMapper.MapRejectedReward(d, (null));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static System.Decimal GetDiscount(CheckItemDiscount d) {
            return d.discount;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static LoyaltyCouponItem ToCouponItem(int d) {
            return new LoyaltyCouponItem() { ItemId = d };
        }
    }
}
