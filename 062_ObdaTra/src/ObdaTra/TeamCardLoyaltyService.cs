using System;
using System.Net.Sockets;
using TelteBex;
using SybeDorCommon;
using SyvaTix;
using BraviNor;

namespace ObdaTra
{
    /// <summary>
    /// TeamCardLoyaltyService, implements the TeamCard loyalty service interface
    /// </summary>
    public class TeamCardLoyaltyService : ITeamCardLoyaltyService, SybeDorServiceBase
    {
        private readonly string _url;
        private readonly string _userName;
        private readonly string _password;

        private readonly int _originatorId;
        private readonly string _departmentId;

        private ITeamCardXmlRpcProxy _xmlrpcProxy = null;

        /// <summary>
        /// Fixed for the life of this instance, so a changed Ping value means a different service
        /// instance.
        /// </summary>
        private readonly Guid _serviceGuid = Guid.NewGuid();

        /// <summary>
        /// Credentials and URL come from the loyalty provider settings. Originator and department
        /// come from the client provider's WebServiceParameters.
        /// </summary>
        public TeamCardLoyaltyService()
        {
            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionStart("TeamCardLoyaltyService: Initializing");
            TelteBex.Config.Loyalty.LoyaltyProviderItem loyaltySettings = TelteBex.AtgSettings.Instance.GetLoyaltyServiceProvider("TeamCard");

            _url = loyaltySettings.HostURL;
            _userName = loyaltySettings.WebServiceUserName;
            _password = loyaltySettings.WebServicePassWord;

            TelteBex.AtgSetting cColl = TelteBex.AtgSettings.Instance.GetClientServiceProvider("TeamCard").GetSettingByKey("WebServiceParameters");
            _originatorId = cColl.GetIntValue("OriginatorId");
            _departmentId = cColl.GetStringValue("DepartmentId");

            InitializeXmlRpcProxy();
            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionEnd("TeamCardLoyaltyService: Initializing");
        }

        private void InitializeXmlRpcProxy()
        {
            global::ObdaTra.LoyaltyLog.Writer.Write("TeamCardLoyaltyService: InitializeXmlRpcProxy");
            // Generates a proxy implementing the XML-RPC interface. Url must be set before any
            // call.
            _xmlrpcProxy = CookComputing.XmlRpc.XmlRpcProxyGen.Create<ITeamCardXmlRpcProxy>();
            _xmlrpcProxy.Url = _url;
        }

        public Guid Ping()
        {
            return _serviceGuid; ;
        }

        /// <summary>
        /// Main interface that is called by the client to look up a TeamCard/Customer
        /// </summary>
        /// <param name="request">Query request arguments</param>
        /// <returns>Result of the query</returns>
        public TeamCardCheckResponse CheckCard(TeamCardCheckRequest request)
        {
            global::ObdaTra.LoyaltyLog.Writer.Write("TeamCardLoyaltyService: CheckCard");

            try
            {
                // ErrorCode 0 means OK. Any other code maps to Error, and the code and description
                // are passed through.
                TeamCardXmlRpcCheckCardResult xmlResult =  _xmlrpcProxy.CheckCard(_userName, _password, request.CardNumber);

                TeamCardCheckResponse response = new TeamCardCheckResponse()
                {
                    Result = (xmlResult.ErrorCode == 0) ? ETeamCardResult.Success : ETeamCardResult.Fail,
                    CustomerName = xmlResult.CardName,
                    Balance = xmlResult.CardBalance,
                    ErrorCode = xmlResult.ErrorCode,
                    ErrorDescription = xmlResult.ErrorDescription
                };

                return response;
            }
            //Check if socket exception
            //Need to do this as the TC webservice wrapper is wrapping the original exception into an XML RPC one and is also changing the error message.			
            catch (Exception ex)
            {
                // Network failures become OfflineException so callers can treat the back office as
                // offline. The "Not Found" match is exact and case-sensitive. Every other
                // exception is turned into a generic Error response, not rethrown.
                if (ex is SocketException
                    || ex is System.Net.WebException
                    || (ex is CookComputing.XmlRpc.XmlRpcServerException && "Not Found".Equals(ex.Message)))
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("TeamCardLoyaltyService: CheckCard - OfflineException");
                    throw new OfflineException();
                }
                else
                {
                    global::ObdaTra.LoyaltyLog.Writer.WriteException("TeamCardLoyaltyService: CheckCard", ex);
                    TeamCardCheckResponse response = new TeamCardCheckResponse()
                        {
                            Result = ETeamCardResult.Fail,
                            ErrorDescription = "Error processing transaction"
                        };


                    return response;
                }
            }
        }

        /// <summary>
        /// Main interface that is called by the client to process a TeamCard transaction
        /// </summary>
        /// <param name="request">Transaction array to send to back-office</param>
        /// <returns>Result of the operation</returns>
        public TeamCardPostTransactionsResponse PostTransactions(TeamCardPostTransactionsRequest request)
        {
            global::ObdaTra.LoyaltyLog.Writer.Write("TeamCardLoyaltyService: PostTransactions");

            try
            {
                // A null TransactionArray throws here and ends up as the generic Error response.
                String[] tcTransactions = new string[request.TransactionArray.Length];
                for (int i=0; i < request.TransactionArray.Length; i++)
                {
                    tcTransactions[i] = ConvertTeamCardTransactionToCsvString(request.TransactionArray[i]);
                }

                // The whole batch goes in one call, and the single result covers all of it.
                TeamCardXmlRpcPostMultipleTransactionsResult xmlResult = _xmlrpcProxy.PostMultipleTransactions(_userName, _password, _originatorId, _departmentId, tcTransactions);

                TeamCardPostTransactionsResponse response = new TeamCardPostTransactionsResponse()
                {
                    Result = (xmlResult.ErrorCode == 0) ? ETeamCardResult.Success : ETeamCardResult.Fail,
                    ErrorCode = xmlResult.ErrorCode,
                    ErrorDescription = xmlResult.ErrorDescription
                };

                return response;

            }
            //Check if socket exception
            //Need to do this as the TC webservice wrapper is wrapping the original exception into an XML RPC one and is also changing the error message.			
            catch (Exception ex)
            {
                if (ex is SocketException 
                    || ex is System.Net.WebException
                    || (ex is CookComputing.XmlRpc.XmlRpcServerException && "Not Found".Equals(ex.Message)))
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("TeamCardLoyaltyService: PostTransactions - OfflineException");
                    throw new OfflineException();
                }
                else
                {
                    global::ObdaTra.LoyaltyLog.Writer.WriteException("TeamCardLoyaltyService: PostTransactions", ex);
                    TeamCardPostTransactionsResponse response = new TeamCardPostTransactionsResponse()
                    {
                        Result = ETeamCardResult.Fail,
                        ErrorDescription = "Error processing transaction"
                    };

                    return response;
                }
            }
        }

        /// <summary>
        /// Columns are card, transaction id, type as int, promotion code, points, amount in cents,
        /// and local time. Values are neither quoted nor escaped, so a comma inside one shifts the
        /// later columns. Points stay positive only for SaleManual and Earn and are negated for
        /// every other type. The cents value is rounded to the nearest whole number, so a product
        /// of 1234.9999 becomes 1235.
        /// </summary>
        private string ConvertTeamCardTransactionToCsvString(TeamCardTransaction teamCardTransaction)
        {
            return String.Join(",", new string[] {
                teamCardTransaction.CardNumber,
                teamCardTransaction.TransactionId,
                ((int)teamCardTransaction.TransactionType).ToString(),
                teamCardTransaction.PromotionCode,
                (teamCardTransaction.TransactionType == ETeamCardTransactionType.SaleManual || teamCardTransaction.TransactionType == ETeamCardTransactionType.Award) ? teamCardTransaction.TransactionPoints.ToString() : (-teamCardTransaction.TransactionPoints).ToString(),
                ((int)Math.Round(teamCardTransaction.TransactionAmount * 100.0)).ToString(),
                teamCardTransaction.TransactionDateTime.ToString("yyyy-MM-dd HH:mm:ss")
            });
        }

    }
}
