/*
 * Sends loyalty transactions to a remote server through an IVboServer and turns the property-bag
 * replies into typed responses. Each public Tx method builds PostOptions from the validated client
 * options, a function name and the transaction GUID as text. It then runs either a
 * post-and-acknowledge or a post-query-acknowledge exchange under one shared lock. Every exchange
 * connects, posts, optionally queries by the same id, acknowledges and disconnects, forcing a
 * disconnect on failure, and updates shared timing counters. Most query replies go through
 * CheckForErrors before mapping, with extra steps for voucher text, report text, lookup tables and
 * bonus plan attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Data;
using System.Reflection;
using NetTrace = System.Diagnostics.Trace;
using Fenvivia.Ixtafen.Loyalty.Server.Exceptions;
using Fenvivia.Ixtafen.Loyalty.Server.Net;
using Fenvivia.Ixtafen.Loyalty.Server.Network;
using Fenvivia.Ixtafen.Loyalty.Common.PropBag;
using Fenvivia.Ixtafen.Loyalty.Common.Extensions;

namespace Fenvivia.Ixtafen.Loyalty.Server.Api
{
    /// <summary>
    /// Holds one server and one options object for its lifetime. All exchanges on an instance share
    /// _lock, so concurrent calls on the same instance run one at a time.
    /// </summary>
    internal sealed class LoyaltyApi : ILoyaltyApi
    {
        private const string PROTOCOL = "vbo1.1";
        /// <summary>
        /// Function names sent as TxFunction in PostOptions; each public method posts exactly one
        /// of these per exchange.
        /// </summary>
        private const string METHOD_REPORT = "TxReport";
        private const string METHOD_ASSIGN = "TxAssign";
        private const string METHOD_COMPLETE_ASSIGNMENT = "TxCompleteAssignment";
        private const string METHOD_ACCEPT = "TxAccept";
        private const string METHOD_CLOSE = "TxClose";
        private const string METHOD_DELETE = "TxDelete";
        private const string METHOD_LOOKUP = "TxLookup";
        private const string METHOD_GET_CONFIGURATION = "TxGetStoreConfiguration";
        private const string METHOD_TRANSFER = "TxTransfer";
        private const string METHOD_TRANSFER_CREDIT = "TxTransferCredit";
        private const string METHOD_APPLY_COUPON = "TxApplyCoupon";
        private const string METHOD_RESET_COUPON = "TxResetCoupon";
        private const string METHOD_GET_CARD_OPEN_ASSIGNMENTS = "TxGetCardOpenAssignments";
        private const string METHOD_GET_BONUS_PLAN_STANDINGS = "TxGetBonusPlanStandings";
        private const string METHOD_ADJUST_CREDIT = "TxAdjustCredit";
        private const string METHOD_GET_MEMBER_PROFILE = "TxGetMemberProfile";
        private const string METHOD_ADD_MEMBER_PROFILE = "TxAddMemberProfile";
        private const string METHOD_ECHO = "TxEcho";
        private const string METHOD_DYNAMIC_COMP_REDEMPTION = "TxProcessDynamicCompRedemption";
        private const string METHOD_DYNAMIC_COMP_DEPOSIT = "TxProcessDynamicCompDeposit";
        private const string METHOD_DYNAMIC_COMP_GET_BALANCE = "TxGetDynamicCompBalance";
        private const string METHOD_DYNAMIC_COMP_GET_CONFIG = "TxGetDynamicCompConfig";
        /// <summary>
        /// Written into the caller's request messageFlag by ResetCoupons and ApplyCoupon just
        /// before posting.
        /// </summary>
        private const string RESET_COUPON_MESSAGE_FLAG = "RESET";
        private const string APPLY_COUPON_MESSAGE_FLAG = "VERIFY";
        /// <summary>
        /// Bag entry names read with ExtractLongString for voucher and report text.
        /// </summary>
        private const string VOUCHER_TEXT_BAG_ENTRY = "voucherText";
        private const string REPORT_TEXT_BAG_ENTRY = "reportText";

        /// <summary>
        /// Monitor locks are reentrant, so TxAcceptClose and TxAssignDelete can hold this lock
        /// while the single-call methods they invoke take it again on the same thread.
        /// </summary>
        private readonly object _lock = new object();
        private IVboServer _api;
        private LoyaltyApiOptions _options;
        /// <summary>
        /// getVouchersByType strips this wrapper from each voucher, and addEnclosingXml puts it
        /// back once around a combined group; the cached lengths below drive the Substring
        /// arithmetic.
        /// </summary>
        private const string voucherPrintHeader = "<PRINT><DOCTYPE>57</DOCTYPE><COMMANDS>";
        private const string voucherPrintFooter = "</COMMANDS></PRINT>";
        private readonly int printHeaderLength = voucherPrintHeader.Length;
        private readonly int printFooterLength = voucherPrintFooter.Length;

        /// <summary>
        /// The server is checked before the options, so a null server is reported first.
        /// ValidateOptions stores the options only when every check passes, and OperationCount
        /// starts at its default of zero.
        /// </summary>
        internal LoyaltyApi(LoyaltyApiOptions options, IVboServer server)
        {
            if (server == null)
                throw new ArgumentNullException("server");
            _api = server;
            ValidateOptions(options);
            LastRunTime = new TimeSpan();
            TotalRunTime = new TimeSpan();
        }

        /// <summary>
        /// Builds a TCP connector from the communication settings, wraps it in a socket server, and
        /// hands that server to the constructor, which then validates the client options.
        /// </summary>
        public static LoyaltyApi Create(LoyaltyApiOptions clientOptions, EFreqCommOptions commOptions)
        {
            var session = new EFreqTcpConnector(commOptions.ServerName,
                                                commOptions.Port,
                                                commOptions.ConnectionTimeout,
                                                commOptions.ReceiveTimeout);
            var server = new EFreqSocketServer(commOptions, session);
            return new LoyaltyApi(clientOptions, server);
        }

        /// <summary>
        /// LastRunTime is the elapsed time of the latest exchange, or of both exchanges after a
        /// paired call. TotalRunTime and OperationCount accumulate until ResetCounters is called.
        /// </summary>
        public TimeSpan LastRunTime { get; private set; }
        public TimeSpan TotalRunTime { get; private set; }
        public int OperationCount { get; private set; }
        /// <summary>
        /// Uses integer tick division; for example, 10,000,001 total ticks over 2 operations gives
        /// 5,000,000 ticks. With zero operations it returns zero rather than dividing by zero.
        /// </summary>
        public TimeSpan AverageRunTime
        {
            get
            {
                if (OperationCount == 0)
                    return new TimeSpan();
                return new TimeSpan(TotalRunTime.Ticks / OperationCount);
            }
        }

        /// <summary>
        /// Only the total and the count restart; LastRunTime keeps its value. This runs outside
        /// _lock.
        /// </summary>
        public void ResetCounters()
        {
            TotalRunTime = new TimeSpan();
            OperationCount = 0;
        }

        /// <summary>
        /// A null response gives an empty table with no columns. Any failure while building the
        /// table becomes an API response exception with code FQ_ERROR_LOOKUP_ERROR (1280).
        /// </summary>
        private DataTable GetLookupResults(Common.PropBag.PropertyBag queryResponse)
        {
            // The table name is fixed and all columns come from the response, so a null response
            // yields neither columns nor rows.
            var dt = new DataTable("TxLookupResults");
            if (queryResponse == null)
                return dt;
            try
            {
                ExtractDataTableFromPropertyBag(queryResponse, dt);
            }
            catch (Exception ex)
            {
                throw new EFreqApiResponseException(ApiConstants.FQ_ERROR_LOOKUP_ERROR, ex.Message);
            }
            return dt;
        }

        /// <summary>
        /// The first column is always MEMBER_ID, holding the row's cardNumber, followed by one
        /// column per columnNames entry in order. Each row's values are appended by position. Any
        /// exception here, including the 65280 errors from GetRequiredProperty, is rewrapped by
        /// GetLookupResults as code 1280 carrying the original message.
        /// </summary>
        private void ExtractDataTableFromPropertyBag(PropertyBag queryResponse, DataTable dt)
        {
            var columns = GetRequiredProperty<ReadOnlyPropertyBag[]>(queryResponse, "columnNames");
            var rows = GetRequiredProperty<ReadOnlyPropertyBag[]>(queryResponse, "rows");

            // use a column for the card number to help identify rows that may not have values for columns
            // matched by specified search text
            dt.Columns.Add("MEMBER_ID");
            foreach (var col in columns)
            {
                // Read directly rather than through GetRequiredProperty, so a failure here reaches
                // the caller only through the 1280 wrapper with the bag's own message.
                dt.Columns.Add(col.getProperty<string>("columnName"));
            }

            foreach (var row in rows)
            {
                var newRow = new List<object>();
                newRow.Add(GetRequiredProperty<string>(row, "cardNumber"));

                // Values are matched to columns by position only. A row with fewer values leaves
                // its trailing columns at their defaults, while one with more values than columns
                // makes Rows.Add throw.
                var values = row.getProperty<ReadOnlyPropertyBag[]>("values");
                newRow.AddRange(values.Select(x => x.getProperty<object>("value")));

                dt.Rows.Add(newRow.ToArray());
            }
        }

        /// <summary>
        /// Any failure reading the property, whether it is missing or of the wrong type, is
        /// reported as code FQ_ERROR_DELAYED_UNKNOWN (65280) naming the property.
        /// </summary>
        private T GetRequiredProperty<T>(ReadOnlyPropertyBag bag, string name)
        {
            try
            {
                return bag.getProperty<T>(name);
            }
            catch (Exception)
            {
                throw new EFreqApiResponseException(ApiConstants.FQ_ERROR_DELAYED_UNKNOWN, String.Format("Property '{0}' not found", name));
            }
        }

        /// <summary>
        /// A result of 0 means success; any other value throws with the server's errorCode and
        /// errorMessage. If result, errorCode or errorMessage cannot be read as the expected type,
        /// GetRequiredProperty throws code 65280 instead, so a malformed failure reply still
        /// throws.
        /// </summary>
        private void CheckForErrors(PropertyBag queryResponse)
        {
            var result = GetRequiredProperty<UInt32>(queryResponse, "result");
            if (result == 0)
                return;
            var code = GetRequiredProperty<int>(queryResponse, "errorCode");
            var message = GetRequiredProperty<string>(queryResponse, "errorMessage");
            throw new EFreqApiResponseException(code, message);
        }

        /// <summary>
        /// Checks run in order and stop at the first failure. For example, a StoreId of 0 throws
        /// before Terminal is examined, and _options stays unchanged.
        /// </summary>
        private void ValidateOptions(LoyaltyApiOptions options)
        {
            if (options == null)
                throw new ArgumentNullException("options");

            if (String.IsNullOrEmpty(options.Company))
                throw new EFreqApiException("Client option 'Company' cannot be null or empty");

            if (options.StoreId < 1)
                throw new EFreqApiException("Client option 'StoreId' must be greater than zero");

            if (String.IsNullOrEmpty(options.Terminal))
                throw new EFreqApiException("Client option 'Terminal' cannot be null or empty");

            if (String.IsNullOrEmpty(options.Module))
                throw new EFreqApiException("Client option 'Module' cannot be null or empty");

            if (String.IsNullOrEmpty(options.Source))
                throw new EFreqApiException("Client option 'Source' cannot be null or empty");

            _options = options;
        }

        /// <summary>
        /// These lock wrappers are used by every single-call public method, so one exchange's
        /// connect, post and acknowledge sequence is never interleaved with another's on this
        /// instance.
        /// </summary>
        private void PostAckLocked(PostOptions postParams, string txid)
        {
            lock (_lock)
            {
                PostAck(postParams, txid);
            }
        }

        private PropertyBag PostQueryAckLocked(PostOptions postParams, string txid)
        {
            lock (_lock)
            {
                return PostQueryAck(postParams, txid);
            }
        }

        /// <summary>
        /// Runs Connect, Post and Acknowledge by the same txid, in that order. On failure the
        /// connection is force-closed and the exception rethrown. The finally block still runs
        /// after that rethrow, so a failed exchange also updates the timing, increments
        /// OperationCount and calls Disconnect.
        /// </summary>
        private void PostAck(PostOptions postParams, string txid)
        {
            var timer = Stopwatch.StartNew();
            try
            {
                _api.Connect();
                _api.Post(postParams);
                _api.Acknowledge(txid);
            }
            catch
            {
                _api.ForceDisconnect();
                throw;
            }
            finally
            {
                timer.Stop();
                LastRunTime = timer.Elapsed;
                TotalRunTime += timer.Elapsed;
                OperationCount++;
                _api.Disconnect();
            }
        }

        /// <summary>
        /// Follows the same sequence as PostAck, with Query between Post and Acknowledge. The
        /// response is held until Acknowledge succeeds, so an acknowledge failure discards it and
        /// rethrows. A Profiler checkpoint is recorded after every disconnect, including failed
        /// ones.
        /// </summary>
        private PropertyBag PostQueryAck(PostOptions postParams, string txid)
        {
            var timer = Stopwatch.StartNew();
            try
            {
                _api.Connect();
                _api.Post(postParams);
                var response = _api.Query(txid);
                _api.Acknowledge(txid);
                return response;
            }
            catch
            {
                _api.ForceDisconnect();
                throw;
            }
            finally
            {
                timer.Stop();
                LastRunTime = timer.Elapsed;
                TotalRunTime += timer.Elapsed;
                OperationCount++;
                _api.Disconnect();
                Profiler.CheckPoint("Disconnected");
            }
        }

        /// <summary>
        /// Identity fields are copied from the options on each call. The parameters may be null, as
        /// TxGetStoreConfiguration passes them.
        /// </summary>
        private PostOptions CreatePostOptions(IBagExportable parameters, string txFunction, string txid)
        {
            return new PostOptions
            {
                CompanyId = _options.Company,
                StoreId = _options.StoreId,
                TerminalId = _options.Terminal,
                ModuleName = _options.Module,
                Source = _options.Source,
                TransactionId = txid,
                TxFunction = txFunction,
                TransactionParameters = parameters
            };
        }

        /// <summary>
        /// A null or empty mapped voucherText is normalised to empty before the reply's top-level
        /// voucherText entry is appended. Signup vouchers form immediateVoucherText. Check text,
        /// bonus plan multiplier and smart reward notification vouchers form otherVoucherText, in
        /// that order. For example, two wrapped signup vouchers with bodies A and B become a single
        /// wrapper around AB.
        /// </summary>
        private void UpdateVoucherText(TxAssignResponse response, PropertyBagImpl pb)
        {
            if (string.IsNullOrEmpty(response.voucherText))
                response.voucherText = "";
            response.voucherText += pb.ExtractLongString(VOUCHER_TEXT_BAG_ENTRY);
            string[] checkVouchers = getVouchersByType(pb, "checkTextVouchers");
            string[] signupVouchers = getVouchersByType(pb, "signupVouchers");
            string[] bonusPlanVouchers = getVouchersByType(pb, "bonusPlanMultiplierVouchers");
            string[] smartRewardVouchers = getVouchersByType(pb, "smartRewardNotificationVouchers");
            StringBuilder sbImmediate = new StringBuilder();
            sbImmediate.Append(String.Concat(signupVouchers));
            StringBuilder sbOther = new StringBuilder();
            sbOther.Append(String.Concat(checkVouchers));
            sbOther.Append(String.Concat(bonusPlanVouchers));
            sbOther.Append(String.Concat(smartRewardVouchers));
            response.immediateVoucherText = addEnclosingXml(sbImmediate).ToString();
            response.otherVoucherText = addEnclosingXml(sbOther).ToString();
        }

        /// <summary>
        /// Returns an empty array when the entry is absent. Each voucher's text comes from its own
        /// voucherText entry, and the wrapper is removed only when both header and footer are
        /// present: header+X+footer becomes X, while text with only the header is kept whole. The
        /// entry is cast straight to ReadOnlyPropertyBag[] and each bag to PropertyBagImpl, so
        /// other types throw InvalidCastException.
        /// </summary>
        private string[] getVouchersByType(PropertyBagImpl parentBag, string voucherType)
        {
            string[] vouchers = new string[] { };
            if (parentBag.ContainsEntry(voucherType))
            {
                ReadOnlyPropertyBag[] voucherBags = (ReadOnlyPropertyBag[])parentBag.getProperty(voucherType);
                vouchers = new string[voucherBags.Length];
                int i = 0;
                foreach (ReadOnlyPropertyBag bag in voucherBags)
                {
                    string voucherString = ((PropertyBagImpl)bag).ExtractLongString(VOUCHER_TEXT_BAG_ENTRY);
                    if (voucherString.StartsWith(voucherPrintHeader) && voucherString.EndsWith(voucherPrintFooter))
                    {
                        voucherString = voucherString
                            .Substring(printHeaderLength,
                                       voucherString.Length - printHeaderLength - printFooterLength);
                    }
                    vouchers[i++] = voucherString;
                }
            }
            return vouchers;
        }

        /// <summary>
        /// Modifies and returns the same builder. An empty group stays empty, so a group with no
        /// voucher text yields an empty string rather than a bare wrapper.
        /// </summary>
        private StringBuilder addEnclosingXml(StringBuilder innerXml)
        {
            if (innerXml != null && innerXml.Length > 0)
            {
                innerXml.Insert(0, voucherPrintHeader);
                innerXml.Append(voucherPrintFooter);
            }
            return innerXml;
        }

        /// <summary>
        /// Does nothing when the reply has no rewards entry or that entry is not a bag array.
        /// Otherwise every reward that ToObject already placed in response.rewards gets
        /// voucherText1 from its matching raw bag.
        /// </summary>
        private void UpdateRewardVoucherText(TxAssignResponse response, PropertyBagImpl pb)
        {
            if (!pb.ContainsEntry("rewards"))
                return;

            var rewards = pb.getProperty("rewards");

            if (rewards is ReadOnlyPropertyBag[] == false)
                return;

            var rewardInfo = (ReadOnlyPropertyBag[])rewards;

            foreach (var item in response.rewards)
            {
                item.voucherText1 = GetVoucherTextForReward(item, rewardInfo);
            }
        }

        /// <summary>
        /// Scans every bag without stopping early, so when several bags match, the last one wins.
        /// When none match, voucherText1 is set to empty, replacing any mapped value.
        /// </summary>
        private string GetVoucherTextForReward(RewardDetails item, ReadOnlyPropertyBag[] rewardBags)
        {
            var voucherText = "";
            for (int i = 0; i < rewardBags.Length; i++)
            {
                if (!IsSameReward(item, rewardBags[i])) continue;
                voucherText = ((PropertyBagImpl)rewardBags[i]).ExtractLongString(VOUCHER_TEXT_BAG_ENTRY);
            }
            return voucherText;
        }

        /// <summary>
        /// All six fields must be equal. The &amp;&amp; chain short-circuits, so after the first
        /// mismatch the remaining getProperty calls are skipped. tierName is compared with string
        /// ==, which is an ordinal value comparison.
        /// </summary>
        private bool IsSameReward(RewardDetails item, ReadOnlyPropertyBag bag)
        {
            var isSame = true;
            isSame = isSame && item.tierID == bag.getProperty<int>("tierID");
            isSame = isSame && item.rewardProgramID == bag.getProperty<int>("rewardProgramID");
            isSame = isSame && item.hstRewardProgramID == bag.getProperty<int>("hstRewardProgramID");
            isSame = isSame && item.tierName == bag.getProperty<string>("tierName");
            isSame = isSame && item.rewardType == bag.getProperty<int>("rewardType");
            isSame = isSame && item.iteration == bag.getProperty<int>("iteration");
            return isSame;
        }

        /// <summary>
        /// A null mapped reportText becomes empty. If the bag's reportText entry is empty the
        /// mapped value is kept; otherwise it is replaced by that entry passed through FormatXml.
        /// </summary>
        private void UpdateReportText(TxReportResponse response, PropertyBagImpl pb)
        {
            if (string.IsNullOrEmpty(response.reportText))
                response.reportText = "";
            var rptTxt = pb.ExtractLongString(REPORT_TEXT_BAG_ENTRY);
            if (string.IsNullOrEmpty(rptTxt))
                return;
            response.reportText = rptTxt.FormatXml();
        }

        private class ReportParameters : IBagExportable
        {
            public string cardNumber { get; set; }
            public DateTime dateOfBusiness { get; set; }
            public PropertyBag ToBag()
            {
                return this.ToPropertyBag();
            }
        }

        /// <summary>
        /// Wraps the caller's search text so TxLookup can post it as the transaction parameters.
        /// </summary>
        private class LookupParameters : IBagExportable
        {
            public string searchText { get; set; }
            public PropertyBag ToBag()
            {
                return this.ToPropertyBag();
            }
        }

        /// <summary>
        /// Post and acknowledge only. With no query there is no reply to check, so errors surface
        /// only as exceptions from the server calls.
        /// </summary>
        public void TxAccept(Guid transactionId, TxAcceptRequest parameters)
        {
            var txid = transactionId.ToString();
            var postParams = CreatePostOptions(parameters, METHOD_ACCEPT, txid);
            PostAckLocked(postParams, txid);
        }

        public void TxCompleteAssignment(Guid transactionId, TxCompleteAssignmentRequest parameters)
        {
            var txid = transactionId.ToString();
            var postParams = CreatePostOptions(parameters, METHOD_COMPLETE_ASSIGNMENT, txid);
            PostAckLocked(postParams, txid);
        }

        /// <summary>
        /// The outer Connect and ForceDisconnect bracket both calls. Each inner call still
        /// connects, disconnects and takes the lock on its own, and the lock is also held across
        /// the pair.
        /// </summary>
        public void TxAcceptClose(Guid acceptTransactionId, TxAcceptRequest acceptRequest, Guid closeTransactionId, TxCloseRequest closeRequest)
        {
            // The whole pair runs under one lock; if TxAccept throws, TxClose is never attempted
            // and the outer ForceDisconnect still runs.
            lock (_lock)
            try
            {
                _api.Connect();
                TxAccept(acceptTransactionId, acceptRequest);
                // After TxClose, LastRunTime covers only the close exchange, so the saved accept
                // time is added back. TotalRunTime and OperationCount already include both
                // exchanges, counted as two operations.
                var acceptRunTime = LastRunTime;
                TxClose(closeTransactionId, closeRequest);
                LastRunTime += acceptRunTime;
            }
            finally
            {
                _api.ForceDisconnect();
            }
        }

        /// <summary>
        /// The reply is checked before mapping. Voucher text is then rebuilt from the raw bag, and
        /// reward voucher text is filled only after ToObject has populated response.rewards, which
        /// UpdateRewardVoucherText iterates.
        /// </summary>
        public TxAssignResponse TxAssign(Guid transactionId, TxAssignRequest parameters)
        {
            var txid = transactionId.ToString();
            var postParams = CreatePostOptions(parameters, METHOD_ASSIGN, txid);
            var queryResponse = PostQueryAckLocked(postParams, txid);
            CheckForErrors(queryResponse);
            var txAssignResponse = ((PropertyBagImpl)queryResponse).ToObject<TxAssignResponse>();
            UpdateVoucherText(txAssignResponse, (PropertyBagImpl)queryResponse);
            UpdateRewardVoucherText(txAssignResponse, (PropertyBagImpl)queryResponse);
            return txAssignResponse;
        }

        /// <summary>
        /// Posts an assignment, then a delete built from the same request's assignmentIndex,
        /// cardNumber, checkID and dateOfBusiness. If the delete throws, the exception propagates
        /// and the already acknowledged assign response is not returned.
        /// </summary>
        public TxAssignResponse TxAssignDelete(Guid assignTransactionId, TxAssignRequest request, Guid deleteTransactionId)
        {
            lock (_lock)
            try
            {
                _api.Connect();
                var response = TxAssign(assignTransactionId, request);
                var assignRunTime = LastRunTime;
                var deleteRequest = new TxDeleteRequest()
                {
                    assignmentIndex = request.assignmentIndex,
                    cardNumber = request.cardNumber,
                    checkID = request.checkID,
                    dateOfBusiness = request.dateOfBusiness
                };
                TxDelete(deleteTransactionId, deleteRequest);
                // Adds the assign time so LastRunTime covers both exchanges.
                LastRunTime += assignRunTime;
                return response;
            }
            finally
            {
                _api.ForceDisconnect();
            }
        }

        /// <summary>
        /// Uses the same post-and-acknowledge pattern as TxAccept, with no reply to check.
        /// </summary>
        public void TxClose(Guid transactionId, TxCloseRequest parameters)
        {
            var txid = transactionId.ToString();
            var postParams = CreatePostOptions(parameters, METHOD_CLOSE, txid);
            PostAckLocked(postParams, txid);
        }

        public void TxDelete(Guid transactionId, TxDeleteRequest parameters)
        {
            var txid = transactionId.ToString();
            var postParams = CreatePostOptions(parameters, METHOD_DELETE, txid);
            PostAckLocked(postParams, txid);
        }

        /// <summary>
        /// StopTimer is reached only when no step throws. The profiler timer brackets the exchange,
        /// the error check and the table build.
        /// </summary>
        public TxLookupResponse TxLookup(Guid transactionId, string searchText)
        {
            Profiler.StartTimer(METHOD_LOOKUP);
            var parameters = new LookupParameters() { searchText = searchText };
            var txid = transactionId.ToString();
            var postParams = CreatePostOptions(parameters, METHOD_LOOKUP, txid);
            var queryResponse = PostQueryAckLocked(postParams, txid);
            CheckForErrors(queryResponse);
            // CheckForErrors has already passed at this point, so a failure while building the
            // table surfaces as code 1280.
            var response = new TxLookupResponse() { Results = GetLookupResults(queryResponse) };
            Profiler.StopTimer(METHOD_LOOKUP);
            return response;
        }

        public TxReportResponse TxReport(Guid transactionId, TxReportRequest parameters)
        {
            var txid = transactionId.ToString();
            var postParams = CreatePostOptions(parameters, METHOD_REPORT, txid);
            var queryResponse = PostQueryAckLocked(postParams, txid);
            CheckForErrors(queryResponse);
            var txReportResponse = ((PropertyBagImpl)queryResponse).ToObject<TxReportResponse>();
            UpdateReportText(txReportResponse, (PropertyBagImpl)queryResponse);
            return txReportResponse;
        }

        /// <summary>
        /// This overload generates a fresh transaction id on each call.
        /// </summary>
        public StoreConfiguration TxGetStoreConfiguration()
        {
            return TxGetStoreConfiguration(Guid.NewGuid());
        }

        public StoreConfiguration TxGetStoreConfiguration(Guid transactionId)
        {
            var txid = transactionId.ToString();
            // No parameters are sent; the store is identified only by the identity fields taken
            // from the options.
            var postParams = CreatePostOptions(null, METHOD_GET_CONFIGURATION, txid);
            var queryResponse = PostQueryAckLocked(postParams, txid);
            CheckForErrors(queryResponse);
            return ((PropertyBagImpl)queryResponse).ToObject<StoreConfiguration>();
        }

        /// <summary>
        /// Packs month, day and year into one integer: the year fills the lowest four decimal
        /// digits, the day the next two, and the month the rest. The largest such value,
        /// 12,319,999, shifted by 3 becomes 98,559,992, which stays within int range.
        /// </summary>
        public string GetClaimId(int storeId, int checkId, DateTime dateOfBusiness)
        {
            var claimId = "";

            // use a date that takes into account day/month transposition
            int date = dateOfBusiness.Month * 1000000 + dateOfBusiness.Day * 10000 + dateOfBusiness.Year;

            // shift all parts by the lowest two bits of the check ID
            int shift = checkId & 3;
            // The check ID is shifted by its own low bits. For example, checkId 6 gives shift 2,
            // so storeId 5 becomes 20 and checkId becomes 24.
            storeId <<= shift;
            checkId <<= shift;
            date <<= shift;

            // format the claim ID
            claimId = String.Format("*{0}-{1}-{2}",
                Extensions.DecimalToArbitrarySystem(storeId, 32),
                Extensions.DecimalToArbitrarySystem(checkId, 32),
                Extensions.DecimalToArbitrarySystem(date, 32));

            // substitute easily confused characters
            return claimId.Replace('0', 'w')
                .Replace('o', 'x')
                .Replace('O', 'x')
                .Replace('1', 'y')
                .Replace('l', 'z')
                .Replace('L', 'z')
                .ToLower();
        }

        /// <summary>
        /// No CheckForErrors call is made: a nonzero result in the reply raises no exception here,
        /// and the bag goes straight to ToObject.
        /// </summary>
        public TxProcessDynamicCompRedemptionResult TxProcessDynamicCompRedemption(Guid transId, TxProcessDynamicCompRedemptionRequest request)
        {
            var postParams = CreatePostOptions(request, METHOD_DYNAMIC_COMP_REDEMPTION, transId.ToString());
            var queryResponse = PostQueryAckLocked(postParams, transId.ToString());
            return ((PropertyBagImpl)queryResponse).ToObject<TxProcessDynamicCompRedemptionResult>();
        }

        /// <summary>
        /// Uses the same unchecked mapping as TxProcessDynamicCompRedemption.
        /// </summary>
        public TxProcessDynamicCompDepositResult TxProcessDynamicCompDeposit(Guid transId, TxProcessDynamicCompDepositRequest request)
        {
            var postParams = CreatePostOptions(request, METHOD_DYNAMIC_COMP_DEPOSIT, transId.ToString());
            var queryResponse = PostQueryAckLocked(postParams, transId.ToString());
            return ((PropertyBagImpl)queryResponse).ToObject<TxProcessDynamicCompDepositResult>();
        }

        /// <summary>
        /// Only the card number is sent in the request body; the reply is mapped without an error
        /// check.
        /// </summary>
        public TxDynamicCompStatus TxGetDynamicCompBalance(Guid transId, string card)
        {
            var request = new TxDynamicCompBalanceRequest()
            {
                cardNumber = card
            };

            var postParams = CreatePostOptions(request, METHOD_DYNAMIC_COMP_GET_BALANCE, transId.ToString());
            var queryResponse = PostQueryAckLocked(postParams, transId.ToString());
            return ((PropertyBagImpl)queryResponse).ToObject<TxDynamicCompStatus>();

        }

       /// <summary>
       /// The store id goes in the request body, separate from the StoreId that CreatePostOptions
       /// takes from the options. The reply is not error-checked.
       /// </summary>
       public TxGetDynamicCompConfigResult TxGetDynamicCompConfig(Guid transId, int store)
        {
            var request = new TxGetDynamicCompConfigRequest()
            {
                storeId = store
            };

            var postParams = CreatePostOptions(request, METHOD_DYNAMIC_COMP_GET_CONFIG, transId.ToString());
            var queryResponse = PostQueryAckLocked(postParams, transId.ToString());
            return ((PropertyBagImpl)queryResponse).ToObject<TxGetDynamicCompConfigResult>();
        }

        public TxTransferCreditResponse TxTransferCredit(Guid transactionId, TxTransferCreditRequest request)
        {
            var txid = transactionId.ToString();
            var postParams = CreatePostOptions(request, METHOD_TRANSFER_CREDIT, txid);
            var queryResponse = PostQueryAckLocked(postParams, txid);
            CheckForErrors(queryResponse);
            return ((PropertyBagImpl)queryResponse).ToObject<TxTransferCreditResponse>();
        }

        /// <summary>
        /// Queries and checks the reply for errors, but returns nothing from it.
        /// </summary>
        public void TxTransfer(Guid transactionId, TxTransferRequest request)
        {
            var txid = transactionId.ToString();
            var postParams = CreatePostOptions(request, METHOD_TRANSFER, txid);
            var queryResponse = PostQueryAckLocked(postParams, txid);
            CheckForErrors(queryResponse);
        }

        /// <summary>
        /// Overwrites the caller's messageFlag with VERIFY, so the passed request object is
        /// changed. Returns singleUseCardStatus; a missing or non-bool value throws code 65280.
        /// </summary>
        public bool ApplyCoupon(Guid transactionId, TxApplyCouponRequest request)
        {
            var txid = transactionId.ToString();
            request.messageFlag = APPLY_COUPON_MESSAGE_FLAG;
            var postParams = CreatePostOptions(request, METHOD_APPLY_COUPON, txid);
            var queryResponse = PostQueryAckLocked(postParams, txid);
            CheckForErrors(queryResponse);
            return GetRequiredProperty<bool>(queryResponse, "singleUseCardStatus");
        }

        /// <summary>
        /// Sets messageFlag to RESET on the caller's object. The reply is checked for errors but
        /// otherwise ignored.
        /// </summary>
        public void ResetCoupons(Guid transactionId, TxResetCouponRequest request)
        {
            var txid = transactionId.ToString();
            request.messageFlag = RESET_COUPON_MESSAGE_FLAG;
            var postParams = CreatePostOptions(request, METHOD_RESET_COUPON, txid);
            var queryResponse = PostQueryAckLocked(postParams, txid);
            CheckForErrors(queryResponse);
        }

        public TxGetOpenAssignmentsResponse TxGetOpenAssignments(Guid transactionId, TxGetOpenAssignmentsRequest request)
        {
            var txid = transactionId.ToString();
            var postParams = CreatePostOptions(request, METHOD_GET_CARD_OPEN_ASSIGNMENTS, txid);
            var queryResponse = PostQueryAckLocked(postParams, txid);
            CheckForErrors(queryResponse);
            return ((PropertyBagImpl)queryResponse).ToObject<TxGetOpenAssignmentsResponse>();
        }

        public TxGetMemberProfileResponse TxGetMemberProfile(Guid transactionId, TxGetMemberProfileRequest request)
        {
            var txid = transactionId.ToString();
            var postParams = CreatePostOptions(request, METHOD_GET_MEMBER_PROFILE, txid);
            var queryResponse = PostQueryAckLocked(postParams, txid);
            CheckForErrors(queryResponse);
            return ((PropertyBagImpl)queryResponse).ToObject<TxGetMemberProfileResponse>();
        }

        public TxAddMemberProfileResponse TxAddMemberProfile(Guid transactionId, TxAddMemberProfileRequest request)
        {
            var txid = transactionId.ToString();
            var postParams = CreatePostOptions(request, METHOD_ADD_MEMBER_PROFILE, txid);
            var queryResponse = PostQueryAckLocked(postParams, txid);
            CheckForErrors(queryResponse);
            return ((PropertyBagImpl)queryResponse).ToObject<TxAddMemberProfileResponse>();
        }

        public TxAdjustCreditResponse TxAdjustCredit(Guid transactionId, TxAdjustCreditRequest request)
        {
            var txid = transactionId.ToString();
            var postParams = CreatePostOptions(request, METHOD_ADJUST_CREDIT, txid);
            var queryResponse = PostQueryAckLocked(postParams, txid);
            CheckForErrors(queryResponse);
            return ((PropertyBagImpl)queryResponse).ToObject<TxAdjustCreditResponse>();
        }

        public TxGetBonusPlanStandingsResponse TxGetBonusPlanStandings(Guid transactionId, TxGetBonusPlanStandingsRequest request)
        {
            var txid = transactionId.ToString();
            var postParams = CreatePostOptions(request, METHOD_GET_BONUS_PLAN_STANDINGS, txid);
            var queryResponse = PostQueryAckLocked(postParams, txid);
            CheckForErrors(queryResponse);
            var response = ((PropertyBagImpl)queryResponse).ToObject<TxGetBonusPlanStandingsResponse>();
            MapBonusPlanAttributes(queryResponse, response);
            return response;
        }

        /// <summary>
        /// Walks the raw standings bags, skips those with no attribute entries, and attaches
        /// attributes to the mapped standing with the same BPID. BPID must be stored as a boxed
        /// uint and each attribute value as a string, or the casts throw. Find returns the first
        /// match, so duplicate BPIDs all write to that one standing.
        /// </summary>
        private static void MapBonusPlanAttributes(PropertyBag queryResponse, TxGetBonusPlanStandingsResponse response)
        {
            var standingBags = (ReadOnlyPropertyBag[])((ReadOnlyPropertyBag)queryResponse).getProperty("bonusPlanStandings");
            foreach (var standingBag in standingBags)
            {
                var attributeBag = (PropertyBagImpl)standingBag.getProperty("bonusPlanAttributes");
                var attributeEntries = attributeBag.getEntries();
                if (attributeEntries.Length == 0) continue;
                var bpid = (uint)standingBag.getProperty("BPID");
                var standing = response.bonusPlanStandings.Find(x => x.BPID == bpid);
                // A new list replaces whatever ToObject put there, for standings whose raw bag has
                // entries. Standings with no entries keep their mapped value.
                standing.bonusPlanAttributes = new List<BonusPlanAttribute>();
                foreach (var entry in attributeEntries)
                {
                    var attribute = new BonusPlanAttribute()
                                    {
                                        Name = entry.m_Name,
                                        Value = (string)entry.m_Value
                                    };
                    standing.bonusPlanAttributes.Add(attribute);
                }
            }
        }

        /// <summary>
        /// Reports the version of the assembly containing this class, read from its metadata rather
        /// than obtained from the server.
        /// </summary>
        public Version ApiVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version;
            }
        }
    }
}
