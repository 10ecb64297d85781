/*
 * Answers AlohaSoap calls by building replies from values set in DalrorexLoyaltyVM or from fixed
 * values, and records each call in that view model. Every operation follows the same pattern: it
 * logs its start with LogHandler.Debout, records the request, builds the reply, records the reply,
 * and returns it. On any exception it logs the error, records it in the view model and rethrows
 * it, and a finally block logs the end. Operations that are not supported throw
 * NotSupportedException inside that same pattern. Because the service runs as a single instance,
 * every call reads and writes the same view model, so changes made through it apply to the next
 * call.
 */
using ObdaTia.LoyaltyProviders.Dalrorex.ViewModel;
using System;
using System.Data;
using System.Linq;
using System.ServiceModel;
using ObdaTia.Core;

namespace ObdaTia.LoyaltyProviders.Dalrorex
{
    /// <summary>
    /// Mock OneCard / Aloha SOAP service implementation.
    /// Returns canned or UI-configured responses and records
    /// what it receives into the DalrorexLoyaltyVM so the mock UI
    /// can display diagnostic info.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class OneCard_AlohaService : AlohaSoap
    {
        //----------------------------------------------------------------------
        // Fields
        //----------------------------------------------------------------------

        private readonly DalrorexLoyaltyVM _dalrorexLoyaltyVM;

        //----------------------------------------------------------------------
        // Constructor
        //----------------------------------------------------------------------

        public OneCard_AlohaService(DalrorexLoyaltyVM dalrorexLoyaltyVM)
        {
            // The view model is stored as passed in, with no null check. Each operation later
            // reads its reply settings from it and adds its request, response and exception
            // messages to it.
            _dalrorexLoyaltyVM = dalrorexLoyaltyVM;
        }

        //----------------------------------------------------------------------
        // AlohaSoap members
        //----------------------------------------------------------------------

        // GetPlayerInfo()
        public DataSet GetPlayerInfo(string Acct, string FirstName, string LastName, string BirthDt, string ID1Type, string ID1, string ID2Type, string ID2, string TaxId)
        {
            // The start entry is written before the try block, and the finally block writes the
            // matching end entry, so each call leaves one start/end pair in the log whether it
            // returns or throws.
            LogHandler.Debout.WriteFunctionStart("GetPlayerInfo");
            try
            {
                // The request is recorded before any reply is built, so the call still shows up in
                // the view model if building the reply fails.
                _dalrorexLoyaltyVM.AddHostMessage(HostMessageVM.HostMessageType.Request, "", "GetPlayerInfo", Acct);

                // Each column is added with only a name, which gives it the default DataColumn
                // type. Row values are assigned by position through ItemArray, so the order of
                // these six columns must match the order of the values in the array below.
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add(new DataColumn("Firstname"));
                dataTable.Columns.Add(new DataColumn("LastName"));
                dataTable.Columns.Add(new DataColumn("HomeTel1"));
                dataTable.Columns.Add(new DataColumn("Acct"));
                dataTable.Columns.Add(new DataColumn("HomeCity"));
                dataTable.Columns.Add(new DataColumn("HomeStateName"));

                // When the flag is not set, no row is added. The caller then gets a DataSet whose
                // one table has the columns but zero rows, not a null result.
                if (_dalrorexLoyaltyVM.GetPlayerInfo.ReturnGetPlayerInfo == true)
                {
                    var row = dataTable.NewRow();
                    // The account is the caller's Acct unless it is null or empty, in which case
                    // the account set in the view model is returned. For example, Acct "" with a
                    // configured account "A1" yields "A1". Acct "B2" yields "B2" whatever is
                    // configured.
                    row.ItemArray = new object[]{
                        _dalrorexLoyaltyVM.GetPlayerInfo.FirstName ,
                        _dalrorexLoyaltyVM.GetPlayerInfo.LastName ,
                        _dalrorexLoyaltyVM.GetPlayerInfo.HomeTelephone,
                        String.IsNullOrEmpty(Acct) ? _dalrorexLoyaltyVM.GetPlayerInfo.Acct : Acct ,
                        _dalrorexLoyaltyVM.GetPlayerInfo.HomeCity,
                        _dalrorexLoyaltyVM.GetPlayerInfo.HomeStateName

                    };
                    // NewRow only creates a row matching the table's schema. The row becomes part
                    // of the table only once it is added here.
                    dataTable.Rows.Add(row);
                }

                // The contract returns a DataSet, so the single table is wrapped in one before it
                // is recorded and returned.
                DataSet dataSet = new DataSet();
                dataSet.Tables.Add(dataTable);

                // The recorded response is the same DataSet object that is returned, so the view
                // model shows exactly what the caller receives.
                _dalrorexLoyaltyVM.AddHostObjectMessage(
                    HostMessageVM.HostMessageType.Response,
                    dataSet,
                    "GetPlayerInfo", Acct);

                return dataSet;
            }
            catch (Exception e)
            {
                // Any failure while building the reply, including one raised by the view model, is
                // written to the debug log first.
                LogHandler.Debout.WriteException("GetPlayerInfo", e);
                _dalrorexLoyaltyVM.AddHostExceptionMessage(e, "GetPlayerInfo");
                // The bare throw rethrows the original exception with its stack trace, so the
                // failure still reaches the caller after being recorded.
                throw;
            }
            finally
            {
                // Runs on both the return path and the rethrow path.
                LogHandler.Debout.WriteFunctionEnd("GetPlayerInfo");
            }
        }

        // RedeemFreeParking
        public RedeemParkingStatus RedeemFreeParking(string Acct, string Outlet)
        {
            LogHandler.Debout.WriteFunctionStart("RedeemFreeParking");
            try
            {
                // The request is recorded with the account and outlet values passed in.
                _dalrorexLoyaltyVM.AddHostMessage(HostMessageVM.HostMessageType.Request, "RedeemFreeParking", Acct, Outlet);               

                // Status and StatusCode come straight from the view model's parking settings. The
                // account and outlet do not affect the reply.
                var result =
                    new RedeemParkingStatus()
                    {
                        Response = new Response()
                        {
                            Status = _dalrorexLoyaltyVM.RedeemParking.Status,
                            StatusCode = _dalrorexLoyaltyVM.RedeemParking.StatusCode
                        }
                    };

                // Only the account is attached to the recorded response; the outlet appears only
                // in the recorded request.
                _dalrorexLoyaltyVM.AddHostObjectMessage(
                    HostMessageVM.HostMessageType.Response,
                    result, "RedeemFreeParking", Acct);

                return result;
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException("RedeemFreeParking", e);
                _dalrorexLoyaltyVM.AddHostExceptionMessage(e, "RedeemFreeParking");
                throw;
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("RedeemFreeParking");
            }
        }
        // AuthorizeCompPrize
        public bool AuthorizeCompPrize(string prizeId, string Acct, int quantity, string authEmpId)
        {
            LogHandler.Debout.WriteFunctionStart("AuthorizeCompPrize");
            try
            {
                // The operation is not served: the exception goes through the catch block, so it
                // is logged, recorded in the view model as an exception message, and then rethrown
                // to the caller.
                throw new NotSupportedException();
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException("AuthorizeCompPrize", e);
                _dalrorexLoyaltyVM.AddHostExceptionMessage(e, "AuthorizeCompPrize");
                throw;
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("AuthorizeCompPrize");
            }
        }

        // CreditComps
        public CreditCompsResponse CreditComps(CreditCompsRequest request)
        {
            LogHandler.Debout.WriteFunctionStart("CreditComps");
            try
            {
                // If request is null, reading request.Acct throws here, before anything is
                // recorded as a request. The catch block then records that exception instead.
                _dalrorexLoyaltyVM.AddHostObjectMessage(HostMessageVM.HostMessageType.Request, request, "CreditComps", request.Acct);

                // The request's value is passed back unchanged as the first constructor argument.
                // The player response is fixed at ResponseType.None, number 0, with a constant
                // message, whatever the request holds.
                var result =
                    new CreditCompsResponse(request.value,
                    new PlayerResponse()
                    {
                        responseMessage = "Response Message",
                        responseType = ResponseType.None,
                        responseNo = 0
                    });

                // The recorded response is the object that is returned, tagged with the request's
                // account.
                _dalrorexLoyaltyVM.AddHostObjectMessage(
                    HostMessageVM.HostMessageType.Response,
                    result, "CreditComps", request.Acct);

                return result;
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException("CreditComps", e);
                _dalrorexLoyaltyVM.AddHostExceptionMessage(e, "CreditComps");
                throw;
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("CreditComps");
            }
        }

        // CreditPoints
        public CreditPointsResponse CreditPoints(CreditPointsRequest request)
        {
            LogHandler.Debout.WriteFunctionStart("CreditPoints");
            try
            {
                // Not served; the exception is logged, recorded and rethrown by the handlers
                // below.
                throw new NotSupportedException();
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException("CreditPoints", e);
                _dalrorexLoyaltyVM.AddHostExceptionMessage(e, "CreditPoints");
                throw;
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("CreditPoints");
            }
        }

        // CreditPromo
        public CreditPromoResponse CreditPromo(CreditPromoRequest request)
        {
            LogHandler.Debout.WriteFunctionStart("CreditPromo");
            try
            {
                // Not served; the caller receives the rethrown NotSupportedException.
                throw new NotSupportedException();
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException("CreditPromo", e);
                _dalrorexLoyaltyVM.AddHostExceptionMessage(e, "CreditPromo");
                throw;
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("CreditPromo");
            }
        }

        // GetAuthorizedAmount
        public GetAuthorizedAmountResponse GetAuthorizedAmount(GetAuthorizedAmountRequest request)
        {
            LogHandler.Debout.WriteFunctionStart("GetAuthorizedAmount");
            try
            {
                // Not served; the exception is logged, recorded and rethrown by the handlers
                // below.
                throw new NotSupportedException();
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException("GetAuthorizedAmount", e);
                _dalrorexLoyaltyVM.AddHostExceptionMessage(e, "GetAuthorizedAmount");
                throw;
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("GetAuthorizedAmount");
            }
        }

        // GetPlayerAcctBalance
        public GetPlayerAcctBalanceResponse GetPlayerAcctBalance(GetPlayerAcctBalanceRequest request)
        {
            LogHandler.Debout.WriteFunctionStart("GetPlayerAcctBalance");
            try
            {
                // The request is used only for this record and its account. The balances below do
                // not depend on anything in it.
                _dalrorexLoyaltyVM.AddHostObjectMessage(HostMessageVM.HostMessageType.Request, request, "GetPlayerAcctBalance", request.Acct);

                // The five columns are untyped, like those in GetPlayerInfo, so ItemArray must
                // supply the values in this same column order.
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add(new DataColumn("CompBal"));
                dataTable.Columns.Add(new DataColumn("Promo1Bal"));
                dataTable.Columns.Add(new DataColumn("Promo2Bal"));
                dataTable.Columns.Add(new DataColumn("StubsBal"));
                dataTable.Columns.Add(new DataColumn("PtsBal"));

                var row = dataTable.NewRow();

                // Fixed balances, one per column in order: three fractional amounts for comps and
                // the two promos, then whole numbers for stubs and points. Each value is stored in
                // its column's type when the row takes it.
                row.ItemArray = new object[]{
                    111.11, /*Comps Balance*/
                    222.22, /*Promo1 Balance*/
                    333.33, /*Promo2 Balance*/
                    444, /*Stubs Balance*/
                    555, /*Points Balance*/
                };

                dataTable.Rows.Add(row);

                DataSet dataSet = new DataSet();
                dataSet.Tables.Add(dataTable);

                // The same fixed player response shape as CreditComps: ResponseType.None, number 0
                // and a constant message.
                var playerResponse = new PlayerResponse()
                {
                    responseMessage = "Response Message",
                    responseType = ResponseType.None,
                    responseNo = 0
                };

                // The DataSet holding the one balance row and the player response are combined
                // into the reply that is both recorded and returned.
                var result = new GetPlayerAcctBalanceResponse(dataSet, playerResponse);

                _dalrorexLoyaltyVM.AddHostObjectMessage(
                    HostMessageVM.HostMessageType.Response,
                    result, "GetPlayerAcctBalance", request.Acct);

                return result;
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException("GetPlayerAcctBalance", e);
                _dalrorexLoyaltyVM.AddHostExceptionMessage(e, "GetPlayerAcctBalance");
                throw;
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("GetPlayerAcctBalance");
            }
        }

        // GetPointsConvRate
        public double GetPointsConvRate()
        {
            LogHandler.Debout.WriteFunctionStart("GetPointsConvRate");
            try
            {
                // There are no request parameters to record, so only the operation name is logged.
                _dalrorexLoyaltyVM.AddHostMessage(HostMessageVM.HostMessageType.Request, "", "GetPointsConvRate");

                // The rate is fixed and not read from the view model.
                double rate = 1.0;

                // The rate is recorded as text through interpolation. A double 1.0 formats as "1",
                // so the recorded value is "Rate: 1".
                _dalrorexLoyaltyVM.AddHostMessage(
                    HostMessageVM.HostMessageType.Response, "",
                    "GetPointsConvRate", $"Rate: {rate}");

                return rate;
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException("GetPointsConvRate", e);
                _dalrorexLoyaltyVM.AddHostExceptionMessage(e, "GetPointsConvRate");
                throw;
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("GetPointsConvRate");
            }
        }

        // RedeemCompsPos
        public RedeemCompsPosResponse RedeemCompsPos(RedeemCompsPosRequest request)
        {
            LogHandler.Debout.WriteFunctionStart("RedeemCompsPos");
            try
            {
                // The whole request object is recorded, tagged with its account.
                _dalrorexLoyaltyVM.AddHostObjectMessage(HostMessageVM.HostMessageType.Request, request, "RedeemCompsPos", request.Acct);

                // Both parts of the reply come from the view model's RedeemCompsPos settings: the
                // redeem result as set, and the player response built by its GetPlayerResponse
                // method. Changing those settings changes what the next call returns.
                var result = new RedeemCompsPosResponse(
                    _dalrorexLoyaltyVM.RedeemCompsPos.RedeemResult,
                    _dalrorexLoyaltyVM.RedeemCompsPos.GetPlayerResponse()
                    );

                _dalrorexLoyaltyVM.AddHostObjectMessage(
                    HostMessageVM.HostMessageType.Response,
                    result, "RedeemCompsPos", request.Acct);

                return result;
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException("RedeemCompsPos", e);
                _dalrorexLoyaltyVM.AddHostExceptionMessage(e, "RedeemCompsPos");
                throw;
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("RedeemCompsPos");
            }
        }

        // RedeemComps
        public RedeemCompsResponse RedeemComps(RedeemCompsRequest request)
        {
            LogHandler.Debout.WriteFunctionStart("RedeemComps");
            try
            {
                // Not served; the exception is logged, recorded and rethrown by the handlers
                // below.
                throw new NotSupportedException();
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException("RedeemComps", e);
                _dalrorexLoyaltyVM.AddHostExceptionMessage(e, "RedeemComps");
                throw;
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("RedeemComps");
            }
        }

        // RedeemPointPrize
        public bool RedeemPointPrize(string prizeId, string Acct, int quantity, string authEmpId)
        {
            LogHandler.Debout.WriteFunctionStart("RedeemPointPrize");
            try
            {
                // Not served, like the other prize operations; the caller receives the rethrown
                // exception.
                throw new NotSupportedException();
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException("RedeemPointPrize", e);
                _dalrorexLoyaltyVM.AddHostExceptionMessage(e, "RedeemPointPrize");
                throw;
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("RedeemPointPrize");
            }
        }

        // RedeemPromo
        public RedeemPromoResponse RedeemPromo(RedeemPromoRequest request)
        {
            LogHandler.Debout.WriteFunctionStart("RedeemPromo");
            try
            {
                // Not served; the exception is logged, recorded and rethrown by the handlers
                // below.
                throw new NotSupportedException();
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException("RedeemPromo", e);
                _dalrorexLoyaltyVM.AddHostExceptionMessage(e, "RedeemPromo");
                throw;
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("RedeemPromo");
            }
        }

        // RedeemPromoPrize
        public bool RedeemPromoPrize(string prizeId, string Acct, int quantity, string authEmpId)
        {
            LogHandler.Debout.WriteFunctionStart("RedeemPromoPrize");
            try
            {
                // Not served; the exception is logged, recorded and rethrown by the handlers
                // below.
                throw new NotSupportedException();
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException("RedeemPromoPrize", e);
                _dalrorexLoyaltyVM.AddHostExceptionMessage(e, "RedeemPromoPrize");
                throw;
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("RedeemPromoPrize");
            }
        }

        // RedeemPromos2Pos
        public RedeemPromos2PosResponse RedeemPromos2Pos(RedeemPromos2PosRequest request)
        {
            LogHandler.Debout.WriteFunctionStart("RedeemPromos2Pos");
            try
            {
                // Not served; the exception is logged, recorded and rethrown by the handlers
                // below.
                throw new NotSupportedException();
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException("RedeemPromos2Pos", e);
                _dalrorexLoyaltyVM.AddHostExceptionMessage(e, "RedeemPromos2Pos");
                throw;
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("RedeemPromos2Pos");
            }
        }

        // RedeemPromosPos
        public RedeemPromosPosResponse RedeemPromosPos(RedeemPromosPosRequest request)
        {
            LogHandler.Debout.WriteFunctionStart("RedeemPromosPos");
            try
            {
                // Not served; the exception is logged, recorded and rethrown by the handlers
                // below.
                throw new NotSupportedException();
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException("RedeemPromosPos", e);
                _dalrorexLoyaltyVM.AddHostExceptionMessage(e, "RedeemPromosPos");
                throw;
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("RedeemPromosPos");
            }
        }

        // SettleAward
        public SettleAwardResponse SettleAward(SettleAwardRequest request)
        {
            LogHandler.Debout.WriteFunctionStart("SettleAward");
            try
            {
                // The request is recorded with both its account and its transaction ID.
                _dalrorexLoyaltyVM.AddHostObjectMessage(HostMessageVM.HostMessageType.Request, request, "SettleAward", request.Acct, request.transactionID);

                // The player response is fixed: ResponseType.None, number 0, message "Message".
                var playerResponse = new PlayerResponse()
                {
                    responseType = ResponseType.None,
                    responseMessage = "Message",
                    responseNo = 0
                };

                // The basis returned is the fixed decimal 1, whatever the request holds.
                decimal basis = new decimal(1);

                var result = new SettleAwardResponse(basis, playerResponse);

                // The response record carries only the account, without the transaction ID used
                // for the request record.
                _dalrorexLoyaltyVM.AddHostObjectMessage(
                    HostMessageVM.HostMessageType.Response,
                    result, "SettleAward", request.Acct);

                return result;
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException("SettleAward", e);
                _dalrorexLoyaltyVM.AddHostExceptionMessage(e, "SettleAward");
                throw;
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("SettleAward");
            }
        }

        // VoidAwardSettlement
        public VoidAwardSettlementResponse VoidAwardSettlement(VoidAwardSettlementRequest request)
        {
            LogHandler.Debout.WriteFunctionStart("VoidAwardSettlement");
            try
            {
                // The request is recorded with its account and transaction ID.
                _dalrorexLoyaltyVM.AddHostObjectMessage(HostMessageVM.HostMessageType.Request, request, "VoidAwardSettlement", request.Acct, request.transactionID);

                var playerResponse = new PlayerResponse()
                {
                    responseType = ResponseType.None,
                    responseMessage = "Message",
                    responseNo = 0
                };
                // Every successful call reports true with a fixed player response, whatever
                // transaction is named in the request.
                var result = new VoidAwardSettlementResponse(true, playerResponse);


                // Unlike SettleAward, the response record also carries the transaction ID, so
                // request and response can be matched in the view model.
                _dalrorexLoyaltyVM.AddHostObjectMessage(
                    HostMessageVM.HostMessageType.Response,
                    result, "VoidAwardSettlement", request.Acct, request.transactionID);

                return result;
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException("VoidAwardSettlement", e);
                _dalrorexLoyaltyVM.AddHostExceptionMessage(e, "VoidAwardSettlement");
                throw;
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("VoidAwardSettlement");
            }
        }

        /// <summary>
        /// Not served: the catch block logs and records the NotSupportedException, then rethrows
        /// it.
        /// </summary>
        public bool VoidAwards(string Acct, long transactionID)
        {
            LogHandler.Debout.WriteFunctionStart("VoidAwards");
            try
            {
                // Not served; the exception is logged, recorded and rethrown by the handlers
                // below.
                throw new NotSupportedException();
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException("VoidAwards", e);
                _dalrorexLoyaltyVM.AddHostExceptionMessage(e, "VoidAwards");
                throw;
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("VoidAwards");
            }
        }

        /// <summary>
        /// Returns the same two open awards for any account; the account is used only to tag the
        /// recorded messages.
        /// </summary>
        public PlayerOpenAwardResponse GetOpenAwardsbyList(string Acct)
        {
            LogHandler.Debout.WriteFunctionStart("GetOpenAwardsbyList");
            try
            {
                // The account is recorded as the request's only parameter.
                _dalrorexLoyaltyVM.AddHostMessage(HostMessageVM.HostMessageType.Request, "", "GetOpenAwardsbyList", Acct);

                // Two fixed awards, each with a prize code, a decimal value and a transaction ID.
                // The array is rebuilt on each call, so no award data is shared between calls.
                var awards = new PlayerAward[]
                {
                    new PlayerAward() { PrizeCode = "TESTPRIZE1", PrizeValue = new decimal(3), TransactionId= 123123 },
                    new PlayerAward() { PrizeCode = "TESTPRIZE2", PrizeValue = new decimal(2), TransactionId= 321321 }
                };

                // StatusCode 0 with message "OK" is returned together with the award list, so
                // callers that check the status see a successful lookup.
                var result =
                    new PlayerOpenAwardResponse()
                    {
                        AwardRespList = awards,
                        StatusMsgs = new StatusMessage()
                        {
                            StatusCode = 0,
                            StatusMsg = "OK"
                        }
                    };

                // The recorded response is the same object that is returned, tagged with the
                // request's account.
                _dalrorexLoyaltyVM.AddHostObjectMessage(
                    HostMessageVM.HostMessageType.Response,
                    result, "GetOpenAwardsbyList", Acct);

                return result;
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException("GetOpenAwardsbyList", e);
                _dalrorexLoyaltyVM.AddHostExceptionMessage(e, "GetOpenAwardsbyList");
                throw;
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("GetOpenAwardsbyList");
            }
        }
    }
}
