/*
 * Serves point-of-sale loyalty requests for the Dalrorex provider by turning each one into a call
 * on one of two generated web service clients. Each call picks the client from the
 * IsOneCardInterface setting, which defaults to the newer Aloha client when the key is missing. A
 * single remotable instance is built by CreateObject and kept alive for the process. Most redeem,
 * settle and credit operations first load the stored transaction for the check and card, read
 * outlet or prize settings from the cached Client config section, call the chosen client, log
 * timing, and map the reply to a ZallenixLoyaltyResult. Player lookups read the returned DataSets
 * column by column into DalrorexCustomer objects. Failures are mostly logged and returned as
 * failure results rather than thrown.
 */
namespace ObdaTra
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using TelteBex;
    using TelteBex.Config.Loyalty;

    using DaltaDex;

    /// <summary>
    /// Runs as a remoting singleton. MarshalByRefObject lets clients call the instance through a
    /// proxy, and the attribute supplies the object URI and the service name. The constructor is
    /// private, so the only instance is the one CreateObject stores in self.
    /// </summary>
    [SybeDorServiceProxy.ZallenixRemoteSingleton("ObdaTra.DalrorexRequestProcessor.rem", "RalriNixLoyalty")]
    internal class DalrorexRequestProcessor : MarshalByRefObject, IDalrorexRequestProcessor, SybeDorCommon.SybeDorServiceBase
    {
        /// <summary>
        /// Client for the old interface. It is used whenever IsOneCardInterface is false, and
        /// several of its calls need account and transaction numbers as integers.
        /// </summary>
        private DalrorexWSOldInterface.CMP12UGI ws;
        /// <summary>
        /// Client for the one-card interface. It is used whenever IsOneCardInterface is true, and
        /// it takes card numbers as strings and transaction ids as longs.
        /// </summary>
        private DalrorexWS.Aloha AlohaWS;
        /// <summary>
        /// The shared instance handed out by CreateObject. It stays null until the license gate
        /// there lets creation happen.
        /// </summary>
        private static DalrorexRequestProcessor self;
        /// <summary>
        /// Set once per construction and returned by Ping. Two pings return the same value only if
        /// they reached the same instance.
        /// </summary>
        private Guid pingId;

        /// <summary>
        /// Cached Client config section, filled lazily by GetVelranexClient. It stays null while
        /// the lookup fails, so a later call tries the lookup again.
        /// </summary>
        private AtgSetting velranexClient;

        /// <summary>
        /// Both web service clients go to the Dalrorex provider's HostURL (the key the config check
        /// requires); without it they keep their generated addresses.
        /// </summary>
        private DalrorexRequestProcessor()
        {
            // A new Guid is made for each instance, so a caller can tell a recreated processor
            // from the one it pinged before.
            pingId = Guid.NewGuid();
            ws = new DalrorexWSOldInterface.CMP12UGI();
            AlohaWS = new DalrorexWS.Aloha();
            LoyaltyProviderItem provider = AtgSettings.Instance.GetLoyaltyServiceProvider("Dalrorex");
            if (provider != null && !string.IsNullOrEmpty(provider.HostURL))
            {
                ws.Url = provider.HostURL;
                AlohaWS.Url = provider.HostURL;
            }
        }

        /// <summary>
        /// Overrides the default lifetime 5 minutesinactivity timeout with infinite lifetime 
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

      
        /// <summary>
        /// Lazy singleton factory. It returns the stored instance when one exists. Otherwise it
        /// builds one only when the license check passes, so callers must handle a null return.
        /// </summary>
        public static DalrorexRequestProcessor CreateObject()
        {
            // Once self is set, later calls return it directly and skip the license check
            // entirely.
            if(self == null )
            {
                SybeDorCommon.SybeDorPlugInLicenseCallback callback = ZallenixLoyaltyLicense.LicenseObject;

                // When this condition is false, nothing is logged and self stays null. The check
                // is then repeated on the next call.
                if( (null != callback && callback.IsLicenseActive() == false) 
                    || TelteBex.LicenseUtils.Contains( callback.GetFeatures(), "velranex") )
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("Creating DalrorexRequestProcessor object");

                    self = new DalrorexRequestProcessor();
                }
            }

            return self;
        }

        /// <summary>
        /// Returns the per-instance Guid and makes no web service call, so it shows the remote
        /// object is reachable without touching the provider.
        /// </summary>
        public Guid Ping()
        {
            return pingId;
        }

        /// <summary>
        /// Every redeem, settle and credit method below calls this first. A null return makes them
        /// stop with a not-found result whose flag is false.
        /// </summary>
        public DaltaDex.DalrorexTransactionData GetTransactionData(int checkId, string cardNumber)
        {
            try
            {
                DalrorexTransactionMap velranexTransactionMap = DalrorexTransactionMap.CreateObject();
               
                return velranexTransactionMap.GetTransaction(checkId, cardNumber);
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("DalrorexTransactionData.GetTransactionData", e);
            }

            // Reached only when the map lookup threw. The exception is logged and null is
            // returned, so callers see the same outcome as a missing transaction.
            return null;
        }

        #region Implementation of SybeDorLoyaltyServerInterface
        /// <summary>
        ///This method gets player info corresponding to a player's first and last name. 
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult GetPlayerInfoByName(string playerFirstName, 
            string playerLastName, out System.Collections.Generic.IList<DalrorexCustomer> customer)
        {
            string msg = string.Format("GetPlayerInfoByName called with firstName={0}, lastName={1}",playerFirstName,playerLastName);
            global::ObdaTra.LoyaltyLog.Writer.Write(msg);
            DateTime start = DateTime.Now;
            // An empty account makes the web service search by name, and any number of matching
            // players may come back.
            customer = GetPlayerInfoFromWebService(string.Empty, playerFirstName, playerLastName);
            
            global::ObdaTra.LoyaltyLog.Writer.WriteTiming("GetPlayerInfoByName", start);

            // An empty list counts as not found, whether no player matched or
            // GetPlayerInfoFromWebService caught an exception before adding rows. The out list is
            // still set, so callers get an empty list, not null.
            if (customer.Count < 1)
                return new DaltaDex.ZallenixLoyaltyResult(-1, "Customer info couldn't be found.", true, TransactionType.Unknown);

            return new ZallenixLoyaltyResult();
        }

        /// <summary>
        ///This method gets player info corresponding to an Account number. 
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult GetPlayerInfoByAcct(string account, 
            out DaltaDex.DalrorexCustomer customer)
        {
            string msg = string.Format("GetPlayerInfoByAcct called with cardNumber={0}", account);
            global::ObdaTra.LoyaltyLog.Writer.Write(msg);

            // Set before the lookup so the out parameter holds null on the not-found path.
            customer = null;
            
            DateTime start = DateTime.Now;

            // Blank first and last names make this a search by account alone.
            IList<DalrorexCustomer> customers = GetPlayerInfoFromWebService(account, string.Empty, string.Empty);

            global::ObdaTra.LoyaltyLog.Writer.WriteTiming("GetPlayerInfoByAcct", start);

            // When the account matches several rows, only the first customer is returned.
            if (customers.Count > 0)
                customer = customers[0];
            else
                return new DaltaDex.ZallenixLoyaltyResult(-1, "Customer info couldn't be found.", true, TransactionType.Unknown);
            
            return new ZallenixLoyaltyResult();
        }

         /// <summary>
        ///This method gets confirmation tran Authorized Amount corresponding to an Confirmation Number. 
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult GetAuthorizedAmount(string tranID, out DaltaDex.DalrorexCustomer customer)
        {
          
            try
            {
              
                string msg = string.Format("GetAuthorizedAmount called with tranID={0}",tranID);
                global::ObdaTra.LoyaltyLog.Writer.Write(msg);

                // The customer is built up front with the requested id and an active voucher flag.
                // On success VoucherSlip holds the parsed amount; if anything throws, the catch
                // path replaces the customer with null.
                customer = new DaltaDex.DalrorexCustomer();
                customer.TransactionNumber = tranID;
                customer.VoucherSlipIsActive = true;

                // The id is parsed as a long before either branch. A non-numeric id such as "A12"
                // throws FormatException here, and the method returns the failure result with a
                // null customer.
                long ConfNum = Convert.ToInt64(tranID);

                              
                
                DataSet playerAuthTran;
                // The one-card client takes the parsed long and the old client the original
                // string. Neither branch reads the PlayerResponse that comes back.
                if (this.IsOneCardInterface)
                {
                    DalrorexWS.PlayerResponse responsePlayer = new DalrorexWS.PlayerResponse();
                    playerAuthTran = this.AlohaWS.GetAuthorizedAmount(ConfNum, out responsePlayer);
                }
                else
                {
                    DalrorexWSOldInterface.PlayerResponse responsePlayer = new DalrorexWSOldInterface.PlayerResponse();
                    playerAuthTran = this.ws.GetAuthorizedAmount(tranID, out responsePlayer);
                }

                
                // A null DataSet counts as not found. A non-null DataSet without a matching column
                // still succeeds, and VoucherSlip keeps its default.
                if (playerAuthTran != null)
                {
                    foreach (DataTable table in playerAuthTran.Tables)
                    {
                        foreach (DataRow r in table.Rows)
                        {
                            foreach (DataColumn dc in table.Columns)
                            {
                                // Both spellings of the column are accepted. If several rows carry
                                // it, the last row's value is the one kept.
                                if(dc.ColumnName == "Authorized Amount" || dc.ColumnName == "AuthorizedAmount")
                                {
                                    double i = 0.0;
                                    // TryParse sets 0 when parsing fails. A cell of "25.75" gives
                                    // 25.75, while a DBNull cell, whose text is empty, gives 0.
                                    double.TryParse(r[dc].ToString(), out i);
                                    customer.VoucherSlip = i;

                                }
                            }
                        }
                    }
                    return new ZallenixLoyaltyResult();
                }
                else
                {
                    return new DaltaDex.ZallenixLoyaltyResult(-1, "Transaction info couldn't be found.", true, TransactionType.Unknown);
                }
            }
            catch(Exception  e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("GetAuthorizedAmount", e);
            }
            // Only the catch path gets here. The customer is reset to null so the caller cannot
            // use the partly filled object.
            customer = null;
            return new DaltaDex.ZallenixLoyaltyResult(-1, "Transaction info couldn't be found.", true, TransactionType.Unknown);
            
        }
         /// <summary>
         /// Shared by both player lookups. It queries player data by account or name and builds one
         /// DalrorexCustomer per returned row. For each row it makes two more service calls, one
         /// for the points conversion rate and one for the balances. The six trailing search
         /// arguments are always sent as empty strings.
         /// </summary>
         private IList<DalrorexCustomer> GetPlayerInfoFromWebService(string account, string FirstName, string LastName)
        {
            global::ObdaTra.LoyaltyLog.Writer.Write("GetPlayerInfoFromWebService called.");
            // Created before the try, so rows added before an exception are still returned. An
            // exception therefore gives a partial, possibly empty list instead of null.
            IList<DalrorexCustomer> customers = new List<DalrorexCustomer>();
            
            try
            {
                
                
                DateTime start = DateTime.Now;           
                DataSet playerData;       
                // Both clients take the same nine string arguments here. Only the branch choice
                // differs.
                if (this.IsOneCardInterface)
                {
                    playerData = this.AlohaWS.GetPlayerInfo(account, FirstName, LastName, 
                                                            string.Empty, 
                                                            string.Empty, 
                                                            string.Empty, 
                                                            string.Empty, 
                                                            string.Empty, 
                                                            string.Empty);
                }
                else
                {
                    playerData = this.ws.GetPlayerInfo(account, FirstName, LastName, 
                                                       string.Empty, 
                                                       string.Empty, 
                                                       string.Empty, 
                                                       string.Empty, 
                                                       string.Empty, 
                                                       string.Empty);
                }
                
                
                global::ObdaTra.LoyaltyLog.Writer.WriteTiming("GetPlayerInfo", start);

                if (playerData == null)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.ERROR, "Dalrorex Web Service returned Null dataset");
                }

                // Rows from every table in the DataSet are treated as player rows.
                foreach (DataTable table in playerData.Tables)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("Received {0} rows.", table.Rows.Count); 
                    
                    foreach (DataRow r in table.Rows)
                    {
                        DalrorexCustomer customer = new DalrorexCustomer();

                        // The card number starts as the searched account. A row with an Acct
                        // column overrides it, which is how a name search with an empty account
                        // still gets each player's number.
                        customer.CardNumber = account;

                        // Column names are matched exactly and with case. For example, a column
                        // named FirstName would not match "Firstname" and would leave the first
                        // name unset.
                        foreach (DataColumn dc in table.Columns)
                        {
                            if (dc.ColumnName == "Firstname")
                                customer.FirstName = r[dc].ToString();
                            if (dc.ColumnName == "LastName")
                                customer.LastName = r[dc].ToString();
                            if (dc.ColumnName == "HomeTel1")
                                customer.TelNumber = r[dc].ToString();
                            if (dc.ColumnName == "Acct")
                                customer.CardNumber = r[dc].ToString();
                            if (dc.ColumnName == "HomeCity")
                                customer.City = r[dc].ToString();
                            if (dc.ColumnName == "HomeStateName")
                                customer.State = r[dc].ToString();
                        }

                        // The conversion rate is fetched once per row, so a search returning three
                        // players makes three rate calls.
                        if (this.IsOneCardInterface)
                        {
                            customer.ConversionRate = this.AlohaWS.GetPointsConvRate();
                        }
                        else
                        {
                            customer.ConversionRate = this.ws.GetPointsConvRate();
                        }
                        

                        // Balances are looked up by the card number settled above, which may come
                        // from the row's Acct column rather than the search argument.
                        DataSet balanceData = null;
                        if (this.IsOneCardInterface)
                        {
                            DalrorexWS.PlayerResponse pResp = new DalrorexWS.PlayerResponse();
                            balanceData = this.AlohaWS.GetPlayerAcctBalance(customer.CardNumber, out pResp);                 
                        }
                        else
                        {
                            // The old interface takes an integer account. "100234" parses and is
                            // queried, while text with letters or a value beyond int range fails
                            // TryParse. In that case no balance call is made and all balances keep
                            // their defaults.
                            int intcustoner = 0;
                            bool bRet = int.TryParse(customer.CardNumber, out intcustoner);
                            if (bRet)
                            {
                                balanceData = ws.GetPlayerAcctBalance(intcustoner);
                            }
                        }
                        
                        // As with the player data, when the balance DataSet has several rows the
                        // last row's values overwrite earlier ones.
                        if (balanceData != null)
                        {
                            foreach (DataTable bTable in balanceData.Tables)
                            {
                                foreach (DataRow bRow in bTable.Rows)
                                {
                                    foreach (DataColumn bColumn in bTable.Columns)
                                    {
                                        // The comp and promo balances are parsed as double. The
                                        // stubs and points balances below are parsed as int, so a
                                        // value like "120.5" there fails TryParse and stores 0.
                                        if (bColumn.ColumnName == "CompBal")
                                        {
                                            double i = 0.0;
                                            double.TryParse(bRow[bColumn].ToString(), out i);
                                            customer.CompBalance = i;
                                        }
                                        if (bColumn.ColumnName == "Promo1Bal")
                                        {
                                            double i = 0.0;
                                            double.TryParse(bRow[bColumn].ToString(), out i);
                                            customer.Promo1Balance = i;
                                        }
                                        if (bColumn.ColumnName == "Promo2Bal")
                                        {
                                            double i = 0.0;
                                            double.TryParse(bRow[bColumn].ToString(), out i);
                                            customer.Promo2Balance = i;
                                        }
                                        if (bColumn.ColumnName == "StubsBal")
                                        {
                                            int i = 0;
                                            int.TryParse(bRow[bColumn].ToString(), out i);
                                            customer.StubsBalance = i;
                                        }
                                        if (bColumn.ColumnName == "PtsBal")
                                        {
                                            int i = 0;
                                            int.TryParse(bRow[bColumn].ToString(), out i);
                                            customer.PointsBalance = i;
                                        }
                                    }
                                }
                            }
                        }

                        // A customer is added only after its balances are filled. An exception
                        // during one row's balance lookup leaves that row out and ends the loop.
                        customers.Add(customer);
                    }
                }
            }
             catch (Exception e)
            {
                 global::ObdaTra.LoyaltyLog.Writer.WriteException("Exception in GetPlayerInfoFromWebService : ", e);
            }

            return customers;
        }

        /// <summary>
        /// This method redeem the Point Prize for the given item and accountId
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult RedeemPointPrize(int checkId, string cardNumber)
        {
            try
            {
                string msg = string.Format("RedeemPointPrize called with checkId = {0}, cardNumber={1}", checkId, cardNumber);
                global::ObdaTra.LoyaltyLog.Writer.Write(msg);

                // Loads the stored transaction, which supplies the points quantity sent to the
                // service.
                DalrorexTransactionData data = this.GetTransactionData(checkId, cardNumber);

                if (data == null)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("RedeemPointPrize couldn't find the transaction");
                    return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not redeem Point prize", false, TransactionType.Unknown);
                }

                // Both values come from the Client config section. They are empty strings when the
                // keys or the section are missing.
                string empId = this.DalrorexAuthorizingEmp;
                string bpPrizeId = this.DalrorexPointsPrizeId;

                DateTime start = DateTime.Now;

                bool retVal = false;
                // The one-card client takes the card number as a string. The old client needs it
                // as an int.
                if (this.IsOneCardInterface)
                {
                    retVal = this.AlohaWS.RedeemPointPrize(bpPrizeId, cardNumber, data.PointsQuantity, empId);
                }
                else
                {
                    // If the card number does not parse, retVal stays false and the method reaches
                    // the failure result without calling the service.
                    int intcardNumber = 0;
                    bool bret = int.TryParse(cardNumber, out intcardNumber);
                    if (bret)
                    {
                        retVal = this.ws.RedeemPointPrize(bpPrizeId, intcardNumber, data.PointsQuantity, empId);
                    }
                }

                global::ObdaTra.LoyaltyLog.Writer.WriteTiming("RedeemPointPrize", start);
                global::ObdaTra.LoyaltyLog.Writer.Write("RedeemPointPrize retVal == {0}", retVal);
                
                // A false reply and an exception both end at the shared failure return below. Only
                // the not-found path returns a result with the flag set to false.
                if (retVal)
                    return new ZallenixLoyaltyResult();


            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Exception in RedeemPointPrize :", e);
            }

            return new ZallenixLoyaltyResult(-1, "Could not redeem Point prize", true, TransactionType.Unknown);
        }
        /// <summary>
        /// A null section yields null instead of throwing, so the chained lookups in
        /// GetVelranexClient collapse to null when any level is missing. Lookup errors are logged
        /// and also give null.
        /// </summary>
        private static AtgSetting GetSettingByKey(AtgSetting section, string key)
        {
            if (section != null)
            {
                try
                {
                    return section.GetSettingByKey(key);
                }
                catch (Exception e)
                {
                    string msg = string.Format("DalrorexRequestProcessor.GetSettingByKey({0})", key);
                    global::ObdaTra.LoyaltyLog.Writer.WriteException(msg, e);
                }
            }

            return null;
        }

        /// <summary>
        /// Reads a string setting with an empty default. Any exception from the lookup, including
        /// the NullReferenceException a null section causes, is logged and yields an empty string.
        /// </summary>
        private string GetStringValue(AtgSetting section, string key)
        {
            try
            {
                return section.GetStringValue(key, string.Empty);
            }
            catch (Exception e)
            {
                string msg = string.Format("DalrorexRequestProcessor.GetStringValue({0})", key);
                global::ObdaTra.LoyaltyLog.Writer.WriteException(msg, e);
            }

            return string.Empty;
        }

        /// <summary>
        /// Walks AtgLoyalty, then LoyaltyProviders, then Dalrorex, then Client. Each step goes
        /// through GetSettingByKey, so a missing level makes the whole chain return null instead of
        /// throwing.
        /// </summary>
        private AtgSetting GetVelranexClient()
        {
            // The section is cached after the first successful walk. The config tree is then not
            // read again for the life of the singleton.
            if (velranexClient == null)
            {
                
                AtgSetting loyalty = null;

                try
                {
                    // A failure here is only logged. loyalty stays null and the chained lookups
                    // below then return null.
                    loyalty = AtgSettings.Instance.GetSettingByKey("AtgLoyalty");
                }
                catch (Exception e)
                {
                    global::ObdaTra.LoyaltyLog.Writer.WriteException( "DalrorexRequestProcessor.GetVelranexClient()", e);
                }

                AtgSetting loyaltyProviders = GetSettingByKey(loyalty, "LoyaltyProviders");
                AtgSetting dalrorex = GetSettingByKey(loyaltyProviders, "Dalrorex");

                velranexClient = GetSettingByKey(dalrorex, "Client");
            }

            return velranexClient;
        }

        //IsOneCardInterface
        bool IsOneCardInterface
        {
            get
            {
                // Read from the cached section on each access, with true as the default when the
                // key is absent. Every public service operation branches on this value to choose
                // AlohaWS or ws.
                return GetVelranexClient().GetBoolValue("IsOneCardInterface", true);
            }
        }
        
        // DalrorexOutlet
        string DalrorexOutlet
        {
            get
            {
                // Like the prize id and employee properties below, this goes through
                // GetStringValue. A missing key or section gives an empty string, not an
                // exception.
                return GetStringValue(GetVelranexClient(), "DalrorexOutlet");
            }
        }

        //VelranexAuthorizingEmp
        string DalrorexAuthorizingEmp
        {
            get
            {
                return GetStringValue(GetVelranexClient(), "DalrorexAuthorizingEmp");
            }
        }

        //DalrorexPointsPrizeId
        string DalrorexPointsPrizeId
        {
            get
            {
                return GetStringValue(GetVelranexClient(), "DalrorexPointsPrizeId");
            }
        }

        //DalrorexPromoPrizeId
        string DalrorexPromoPrizeId
        {
            get
            {
                return GetStringValue(GetVelranexClient(), "DalrorexPromoPrizeId");
            }
        }

        //DalrorexCompPrizeId
        string DalrorexCompPrizeId
        {
            get
            {
                return GetStringValue(GetVelranexClient(), "DalrorexCompPrizeId");
            }
        }

        /// <summary>
        /// Returns the VelranexOutlets child of the Client section, or null when the section or the
        /// key is missing.
        /// </summary>
        private AtgSetting GetTermVelranexOutlets()
        {
            return GetSettingByKey(GetVelranexClient(), "VelranexOutlets"); 
        }

        /// <summary>
        /// Maps a terminal id to an outlet code. It uses the terminal's own entry when there is
        /// one, otherwise the first configured outlet. The empty string comes back when the lookup
        /// throws, and the redeem methods reject that as an invalid outlet.
        /// </summary>
        private string GetTerminalOutlet(int termId)
        {
            string ret = string.Empty;
            try
            {
                // The terminal-to-outlet list comes from the settings' Dalrorex terminal outlets,
                // not from the Client section.
                IList<OutletDetail> Outlets = AtgSettings.Instance.GetTerminalOutlets("Dalrorex");

                bool bFound = false;
                // The loop does not stop at the first match, so if a terminal is listed twice the
                // later entry's outlet is used.
                foreach (OutletDetail detail in Outlets)
                {
                    if (detail.TermId == termId)
                    {
                        string dbg = string.Format("(GetTerminalOutlet) The terminal [ {0} ] is using the outlet [ {1} ]", detail.TermId, detail.Outlet);
                        global::ObdaTra.LoyaltyLog.Writer.Write(dbg);

                        ret = detail.Outlet;
                        bFound = true;
                    }
                }

                // Fallback for an unlisted terminal: the first configured outlet is used. For
                // example, terminal 7 with entries only for terminals 3 and 4 gets terminal 3's
                // outlet.
                if (!bFound)
                {
                    OutletDetail detail = Outlets[0];
                    if (detail != null)
                    {
                        string dbg = string.Format("(GetTerminalOutlet) The terminal [ {0} ] is using the outlet [ {1} ]" +
                            ", since we could not find the configured value for this terminal", termId, detail.Outlet);
                        global::ObdaTra.LoyaltyLog.Writer.Write(dbg);

                        ret = detail.Outlet;
                    }
                    else
                    {
                        global::ObdaTra.LoyaltyLog.Writer.Write(
                            "GetTerminalOutlet returning [empty] outlet value for Term {0} " +
                            "since there are no values found in VelranexOutlets section in the cfg file", termId);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception while reading the outlet list ends here with ret still empty. The
                // redeem methods that call this then return their Outlet is invalid result.
                global::ObdaTra.LoyaltyLog.Writer.Write(
                    "GetTerminalOutlet returning [empty] outlet value for Term {0} " +
                    "since there are no values found in VelranexOutlets section in the cfg file", termId);
                global::ObdaTra.LoyaltyLog.Writer.WriteException("GetTerminalOutlet", e);
            }

            return ret;
        }

        /// <summary>
        /// This method Authorize the Comp Prize for the given item and accountId for the amount
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult AuthorizeCompPrize(int termId, int checkId, string cardNumber)
        {
            try
            {
                string msg = string.Format("AuthorizeCompPrize called with checkId = {0}, cardNumber={1}", checkId, cardNumber);
                global::ObdaTra.LoyaltyLog.Writer.Write(msg);

                // Loads the stored transaction, whose Amount is what gets authorized.
                DalrorexTransactionData data = this.GetTransactionData(checkId, cardNumber);

                if (data == null)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("AuthorizeCompPrize couldn't find the transaction");
                    return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not redeem Comp prize", false, TransactionType.Unknown);
                }

                AtgSetting velranexClient = this.GetVelranexClient();

                // The outlet is resolved per terminal. An empty outlet stops the request before
                // any service call.
                string outlet = GetTerminalOutlet(termId);
                if(string.IsNullOrEmpty(outlet))
                {
                     return new DaltaDex.ZallenixLoyaltyResult(-1, "Outlet is invalid", true, TransactionType.Unknown);
                }
                
                string authEmp = this.DalrorexAuthorizingEmp;
                string bpPrizeId = this.DalrorexPointsPrizeId;

                DateTime start = DateTime.Now;

                bool retVal = false;
                // Authorization uses the same RedeemCompsPos service call as the RedeemCompsPos
                // method below. It sends the stored amount and the terminal's outlet, and only the
                // Boolean reply decides the outcome.
                if (this.IsOneCardInterface)
                {
                    DalrorexWS.PlayerResponse responsePlayer = new DalrorexWS.PlayerResponse();
                    retVal = this.AlohaWS.RedeemCompsPos(cardNumber, data.Amount, outlet, out responsePlayer);
                }
                else
                {
                    DalrorexWSOldInterface.PlayerResponse responsePlayer = new DalrorexWSOldInterface.PlayerResponse();
                    retVal = this.ws.RedeemCompsPos(cardNumber, data.Amount, outlet, out responsePlayer);
                }

                global::ObdaTra.LoyaltyLog.Writer.WriteTiming("RedeemCompsPos", start);
                global::ObdaTra.LoyaltyLog.Writer.Write("RedeemCompsPos retVal == {0}", retVal);

                // True gives the default success result. False falls out of the try to the shared
                // failure return.
                if (retVal)
                    return new ZallenixLoyaltyResult();


            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Exception in AuthorizeCompPrize :", e);
            }

            return new ZallenixLoyaltyResult(-1, "Could not redeem Comp prize", true, TransactionType.Unknown);
        }


        /// <summary>
        /// This method Redeem the Comp prize for the given item and accountId for the amount
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult RedeemCompsPos(int termId, int checkId, string cardNumber)
        {
            try
            {
                string msg = string.Format("RedeemCompsPos called with checkId = {0}, cardNumber={1}", checkId, cardNumber);
                global::ObdaTra.LoyaltyLog.Writer.Write(msg);

                DalrorexTransactionData data = this.GetTransactionData(checkId, cardNumber);

                if (data == null)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("RedeemCompsPos couldn't find the transaction");
                    return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not redeem RedeemCompsPos prize", false, TransactionType.Unknown);
                }

                // Same outlet rule as AuthorizeCompPrize: the terminal's own outlet, else the
                // first configured one, else a rejection.
                string outlet = GetTerminalOutlet(termId);
                if (string.IsNullOrEmpty(outlet))
                {
                    return new DaltaDex.ZallenixLoyaltyResult(-1, "Outlet is invalid", true, TransactionType.Unknown);
                }

                DateTime start = DateTime.Now;

                bool retVal = false;
                // Unlike AuthorizeCompPrize, this variant logs the response type and message
                // returned by either client.
                if (this.IsOneCardInterface)
                {
                    DalrorexWS.PlayerResponse responsePlayer = new DalrorexWS.PlayerResponse();
                    retVal = this.AlohaWS.RedeemCompsPos(cardNumber, data.Amount, outlet, out responsePlayer);
                    global::ObdaTra.LoyaltyLog.Writer.Write("RedeemCompsPos retVal == {0}, PlayerResponse Type = {1}, PlayerResponse Message = {2}", 
                        retVal, responsePlayer.responseType, responsePlayer.responseMessage);
                }
                else
                {
                    DalrorexWSOldInterface.PlayerResponse responsePlayer = new DalrorexWSOldInterface.PlayerResponse();
                    retVal = this.ws.RedeemCompsPos(cardNumber, data.Amount, outlet, out responsePlayer);
                    global::ObdaTra.LoyaltyLog.Writer.Write("RedeemCompsPos retVal == {0}, PlayerResponse Type = {1}, PlayerResponse Message = {2}", 
                        retVal, responsePlayer.responseType, responsePlayer.responseMessage);
                }
                global::ObdaTra.LoyaltyLog.Writer.Write("RedeemCompsPos Amount={0}", data.Amount);
                global::ObdaTra.LoyaltyLog.Writer.WriteTiming("RedeemCompsPos", start);                

                // Success here carries an explicit code 0 and a message instead of the default
                // result.
                if (retVal)
                    return new ZallenixLoyaltyResult(0, "RedeemCompsPos succeeded", false, TransactionType.Unknown);


            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Exception in RedeemCompsPos :", e);
            }

            return new ZallenixLoyaltyResult(-1, "Could not redeem Comp prize", true, TransactionType.Unknown);
        }

        /// <summary>
        /// This method Redeem the Promo prize for the given item and accountId for the amount
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult RedeemPromosPos(int termId, int checkId, string cardNumber)
        {
            try
            {
                string msg = string.Format("RedeemPromosPos called with checkId = {0}, cardNumber={1}", checkId, cardNumber);
                global::ObdaTra.LoyaltyLog.Writer.Write(msg);

                DalrorexTransactionData data = this.GetTransactionData(checkId, cardNumber);

                if (data == null)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("RedeemPromosPos couldn't find the transaction");
                    return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not redeem Promo prize", false, TransactionType.Unknown);
                }


                // An empty outlet rejects the request before the service is called.
                string outlet = GetTerminalOutlet(termId);
                if (string.IsNullOrEmpty(outlet))
                {
                    return new DaltaDex.ZallenixLoyaltyResult(-1, "Outlet is invalid", true, TransactionType.Unknown);
                }     

                DateTime start = DateTime.Now;

                bool retVal = false;
                if (this.IsOneCardInterface)
                {
                    DalrorexWS.PlayerResponse responsePlayer = new DalrorexWS.PlayerResponse();
                    // Sends the stored amount for the terminal's outlet. Only the Boolean reply
                    // decides success; the out response is not inspected.
                    retVal = this.AlohaWS.RedeemPromosPos(cardNumber, data.Amount, outlet, out responsePlayer);
                }
                else
                {
                    DalrorexWSOldInterface.PlayerResponse responsePlayer = new DalrorexWSOldInterface.PlayerResponse();
                    retVal = this.ws.RedeemPromosPos(cardNumber, data.Amount, outlet, out responsePlayer);
                }

                global::ObdaTra.LoyaltyLog.Writer.Write("RedeemPromosPos Amount={0}", data.Amount);
                global::ObdaTra.LoyaltyLog.Writer.WriteTiming("RedeemPromosPos", start);
                global::ObdaTra.LoyaltyLog.Writer.Write("RedeemPromosPos retVal == {0}", retVal);

                if (retVal)
                    return new ZallenixLoyaltyResult();


            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Exception in RedeemPromosPos :", e);
            }

            return new ZallenixLoyaltyResult(-1, "Could not redeem Promo POS", true, TransactionType.Unknown);
        }

        /// <summary>
        /// This method Redeem the Promo2 prize for the given item and accountId for the amount.
        /// This method should send over TermId so that if the outlet is not configured for the TermId
        /// use the hard coded value from the cfg file. 
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult RedeemPromos2Pos(int termId, int checkId, string cardNumber)
        {
            try
            {
                string msg = string.Format("RedeemPromos2Pos called with checkId = {0}, cardNumber={1}", checkId, cardNumber);
                global::ObdaTra.LoyaltyLog.Writer.Write(msg);

                DalrorexTransactionData data = this.GetTransactionData(checkId, cardNumber);

                if (data == null)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("RedeemPromos2Pos couldn't find the transaction");
                    return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not redeem Promo prize", false, TransactionType.Unknown);
                }


                // The terminal id passed in is what lets GetTerminalOutlet fall back to the first
                // configured outlet.
                string outlet = GetTerminalOutlet(termId);
                if (string.IsNullOrEmpty(outlet))
                {
                    return new DaltaDex.ZallenixLoyaltyResult(-1, "Outlet is invalid", true, TransactionType.Unknown);
                }     

                DateTime start = DateTime.Now;

                bool retVal = false;
                if (this.IsOneCardInterface)
                {
                    DalrorexWS.PlayerResponse responsePlayer = new DalrorexWS.PlayerResponse();
                    // Same flow as RedeemPromosPos, but with the Promo2 service call on each
                    // interface.
                    retVal = this.AlohaWS.RedeemPromos2Pos(cardNumber, data.Amount, outlet, out responsePlayer);
                }
                else
                {
                    DalrorexWSOldInterface.PlayerResponse responsePlayer = new DalrorexWSOldInterface.PlayerResponse();
                    retVal = this.ws.RedeemPromos2Pos(cardNumber, data.Amount, outlet, out responsePlayer);
                }

                global::ObdaTra.LoyaltyLog.Writer.Write("RedeemPromos2Pos Amount={0}", data.Amount);
                global::ObdaTra.LoyaltyLog.Writer.WriteTiming("RedeemPromos2Pos", start);
                global::ObdaTra.LoyaltyLog.Writer.Write("RedeemPromos2Pos retVal == {0}", retVal);

                if (retVal)
                    return new ZallenixLoyaltyResult();


            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Exception in RedeemPromos2Pos :", e);
            }

            return new ZallenixLoyaltyResult(-1, "Could not redeem Promo POS", true, TransactionType.Unknown);
        }

        /// <summary>
        /// This method Settle the Comp prize for the given item and accountId for the amount
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult SettleComp(int checkId, string cardNumber, string transactionId)
        {
            try
            {
                string msg = string.Format("SettleComp called with checkId = {0}, cardNumber={1}, transactionId={2}", checkId, cardNumber, transactionId);
                global::ObdaTra.LoyaltyLog.Writer.Write(msg);

                DalrorexTransactionData data = this.GetTransactionData(checkId, cardNumber);

                if (data == null)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("SettleComp couldn't find the transaction");
                    return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not redeem Promo prize", false, TransactionType.Unknown);
                }


                string outlet = this.DalrorexOutlet;

                DateTime start = DateTime.Now;

                // The settle calls return a decimal. Any value of 0 or more counts as success, for
                // example 0 or 12.50, while -1 falls through to the failure result.
                decimal retVal = 0;
                if (this.IsOneCardInterface)
                {
                    // On the one-card interface the comp is settled through the general
                    // SettleAward call, with the id as a long. A non-numeric id throws
                    // FormatException, which this method's catch turns into a result carrying the
                    // stack trace.
                    long lTransactionId = Convert.ToInt64(transactionId);
                    DalrorexWS.PlayerResponse responsePlayer = new DalrorexWS.PlayerResponse();
                    retVal = this.AlohaWS.SettleAward(lTransactionId, cardNumber, Convert.ToDecimal(data.Amount), out responsePlayer);
                }
                else
                {
                    DalrorexWSOldInterface.PlayerResponse responsePlayer = new DalrorexWSOldInterface.PlayerResponse();
                    // The old interface has its own comp settle call, which takes the transaction
                    // id as the original string.
                    retVal = this.ws.SettleComp(transactionId, cardNumber, Convert.ToDecimal(data.Amount), out responsePlayer);
                }

                global::ObdaTra.LoyaltyLog.Writer.Write("SettleComp Amount={0}", Convert.ToDecimal(data.Amount));
                global::ObdaTra.LoyaltyLog.Writer.WriteTiming("SettleComp", start);
                global::ObdaTra.LoyaltyLog.Writer.Write("SettleComp retVal == {0}", retVal);

                if (retVal >= 0)
                    return new ZallenixLoyaltyResult(0, "SettleComp success", false, TransactionType.Unknown);


            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Exception in SettleComp:", e);
                // Of the settle methods, only SettleComp returns from its catch block. The others
                // fall through to their generic failure result.
                return new DaltaDex.ZallenixLoyaltyResult(-1, "Exception in SettleComp -> " + e.StackTrace, true, TransactionType.Unknown);
            }

            // Reached when the settle call returned a negative value.
            return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not redeem SettleComp", true, TransactionType.Unknown);
        }


        /// <summary>
        /// This method Settle the Promo prize for the given item and accountId for the amount
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult SettlePromo(int checkId, string cardNumber, string transactionId)
        {
            try
            {
                string msg = string.Format("SettlePromo called with checkId = {0}, cardNumber={1}", checkId, cardNumber);
                global::ObdaTra.LoyaltyLog.Writer.Write(msg);

                DalrorexTransactionData data = this.GetTransactionData(checkId, cardNumber);

                if (data == null)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("SettlePromo couldn't find the transaction");
                    return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not redeem SettlePromo ", false, TransactionType.Unknown);
                }


                string outlet = this.DalrorexOutlet;

                DateTime start = DateTime.Now;

                decimal retVal = 0;
                if (this.IsOneCardInterface)
                {
                    DalrorexWS.PlayerResponse responsePlayer = new DalrorexWS.PlayerResponse();
                    // On the one-card interface this is the same SettleAward call that SettleComp
                    // makes. Only the old interface has a promo-specific settle call.
                    long lTransactionId = Convert.ToInt64(transactionId);
                    retVal = this.AlohaWS.SettleAward(lTransactionId, cardNumber, Convert.ToDecimal(data.Amount), out responsePlayer);

                }
                else
                {
                    DalrorexWSOldInterface.PlayerResponse responsePlayer = new DalrorexWSOldInterface.PlayerResponse();
                    retVal = this.ws.SettlePromo(transactionId, cardNumber, Convert.ToDecimal(data.Amount), out responsePlayer);

                }
                global::ObdaTra.LoyaltyLog.Writer.Write("SettlePromo Amount={0}", Convert.ToDecimal(data.Amount));
                global::ObdaTra.LoyaltyLog.Writer.WriteTiming("SettlePromo", start);
                global::ObdaTra.LoyaltyLog.Writer.Write("SettlePromo retVal == {0}", retVal);

                // The rule is the same as SettleComp's, a reply of 0 or more is success, but the
                // success result here is the default one.
                if (retVal >= 0)
                    return new ZallenixLoyaltyResult();


            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Exception in SettlePromo :", e);
            }

            return new ZallenixLoyaltyResult(-1, "Could not redeem Promo POS", true, TransactionType.Unknown);
        }

        /// <summary>
        /// This method Settle the Promo2 prize for the given item and accountId for the amount
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult SettlePromo2(int checkId, string cardNumber, string transactionId)
        {
            try
            {
                string msg = string.Format("SettlePromo2 called with checkId = {0}, cardNumber={1}", checkId, cardNumber);
                global::ObdaTra.LoyaltyLog.Writer.Write(msg);

                DalrorexTransactionData data = this.GetTransactionData(checkId, cardNumber);

                if (data == null)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("SettlePromo2 couldn't find the transaction");
                    return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not redeem SettlePromo2 ", false, TransactionType.Unknown);
                }


                string outlet = this.DalrorexOutlet;

                DateTime start = DateTime.Now;

                decimal retVal = 0;
                if (this.IsOneCardInterface)
                {
                    DalrorexWS.PlayerResponse responsePlayer = new DalrorexWS.PlayerResponse();
                    long lTransactionId = Convert.ToInt64(transactionId);
                    retVal = this.AlohaWS.SettleAward(lTransactionId, cardNumber, Convert.ToDecimal(data.Amount), out responsePlayer);

                }
                else
                {
                    DalrorexWSOldInterface.PlayerResponse responsePlayer = new DalrorexWSOldInterface.PlayerResponse();
                    // The old interface call gets an empty string where SettleComp and SettlePromo
                    // send the card number.
                    retVal = this.ws.SettlePromo2(transactionId, string.Empty, Convert.ToDecimal(data.Amount), out responsePlayer);

                }

                global::ObdaTra.LoyaltyLog.Writer.Write("SettlePromo2 Amount={0}", Convert.ToDecimal(data.Amount));
                global::ObdaTra.LoyaltyLog.Writer.WriteTiming("SettlePromo2", start);
                global::ObdaTra.LoyaltyLog.Writer.Write("SettlePromo2 retVal == {0}", retVal);

                // A negative decimal reply falls through to the failure result.
                if (retVal >= 0)
                    return new ZallenixLoyaltyResult();


            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Exception in SettlePromo2 :", e);
            }

            return new ZallenixLoyaltyResult(-1, "Could not redeem Promo POS", true, TransactionType.Unknown);
        }

        /// <summary>
        /// This method VoidAwardSettlement prize for the given item and accountId for the amount
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult VoidAwardSettlement(int checkId, string cardNumber, string transactionId)
        {
            try
            {
                string msg = string.Format("VoidAwardSettlement called with checkId = {0}, cardNumber={1}, transactionId={2}", checkId, cardNumber, transactionId);
                global::ObdaTra.LoyaltyLog.Writer.Write(msg);

                DalrorexTransactionData data = this.GetTransactionData(checkId, cardNumber);

                if (data == null)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("VoidAwardSettlement couldn't find the transaction");
                    return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not credit Voucher prize", false, TransactionType.Unknown);
                }


                string outlet = this.DalrorexOutlet;

                DateTime start = DateTime.Now;

                bool retVal = false;
                // The one-card interface takes the transaction id as a long and the card number as
                // a string.
                if (this.IsOneCardInterface)
                {
                    DalrorexWS.PlayerResponse responsePlayer = new DalrorexWS.PlayerResponse();
                    retVal = this.AlohaWS.VoidAwardSettlement(Convert.ToInt64(transactionId), cardNumber, out responsePlayer);

                }
                else
                {
                    DalrorexWSOldInterface.PlayerResponse responsePlayer = new DalrorexWSOldInterface.PlayerResponse();
                    // The old interface needs both values as int. Convert.ToInt32 throws on
                    // non-numeric text or on values above 2147483647, for example an eleven-digit
                    // card number, and the catch turns that into the failure result.
                    retVal = this.ws.VoidAwardSettlement(Convert.ToInt32(transactionId), Convert.ToInt32(cardNumber), out responsePlayer);

                }
                global::ObdaTra.LoyaltyLog.Writer.WriteTiming("VoidAwardSettlement", start);
                global::ObdaTra.LoyaltyLog.Writer.Write("VoidAwardSettlement retVal == {0}", retVal);

                // Success carries an explicit code 0 and message. A false reply falls through to
                // the failure return.
                if (retVal)
                    return new ZallenixLoyaltyResult(0, "VoidAwardSettlement succeeded", false, TransactionType.Unknown);
                
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Exception in VoidAwardSettlement :", e);
            }

            return new ZallenixLoyaltyResult(-1, "VoidAwardSettlement failed", true, TransactionType.Unknown);
        }

        /// <summary>
        /// This method redeem the Promo Price for the given item and accountId
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult RedeemPromoPrice(int checkId, string cardNumber)
        {
            try
            {
                string msg = string.Format("RedeemPromoPrice called with checkId = {0}, cardNumber={1}", checkId, cardNumber);
                global::ObdaTra.LoyaltyLog.Writer.Write(msg);

                DalrorexTransactionData data = this.GetTransactionData(checkId, cardNumber);

                if (data == null)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("RedeemPromoPrice couldn't find the transaction");
                    return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not redeem Promo prize", false, TransactionType.Unknown);
                }

                string empId = this.DalrorexAuthorizingEmp;
                // Uses the promo prize id where RedeemPointPrize uses the points prize id. The
                // quantity sent is still the stored PointsQuantity.
                string bpPrizeId = this.DalrorexPromoPrizeId;

                DateTime start = DateTime.Now;

                bool retVal = false;
                if (this.IsOneCardInterface)
                {
                    // The one-card client takes the card number as a string, as in
                    // RedeemPointPrize.
                    retVal = this.AlohaWS.RedeemPromoPrize(bpPrizeId, cardNumber, data.PointsQuantity, empId);
                }
                else
                {
                    int intcardNumber = 0;
                    // A card number that is not an int skips the old interface call, leaving
                    // retVal false and the result a failure.
                    bool bret = int.TryParse(cardNumber, out intcardNumber);
                    if (bret)
                    {
                        
                        retVal = this.ws.RedeemPromoPrize(bpPrizeId, intcardNumber, data.PointsQuantity, empId);
                    }
                }

                global::ObdaTra.LoyaltyLog.Writer.WriteTiming("RedeemPromoPrize", start);
                global::ObdaTra.LoyaltyLog.Writer.Write("RedeemPromoPrize retVal == {0}", retVal);

                if (retVal)
                    return new ZallenixLoyaltyResult();


            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Exception in RedeemPromoPrize :", e);
            }

            return new ZallenixLoyaltyResult(-1, "Could not redeem Promo prize", true, TransactionType.Unknown);
        }

        /// <summary>
        /// This method refund the Point Prize for the given item and accountId
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult CreditPoints(int checkId, string cardNumber)
        {
            try
            {
                string msg = string.Format("RefundPointPrize called with checkId = {0}, cardNumber={1}", checkId, cardNumber);
                global::ObdaTra.LoyaltyLog.Writer.Write(msg);

                DalrorexTransactionData data = this.GetTransactionData(checkId, cardNumber);

                if (data == null)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("RefundPointPrize couldn't find the transaction");
                    return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not refund Point prize", false, TransactionType.Unknown);
                }

                string empId = this.DalrorexAuthorizingEmp;
                string bpPrizeId = this.DalrorexPointsPrizeId;

                DateTime start = DateTime.Now;

                // The reply is an integer code. Zero or more is success, and a negative code is
                // passed through in the result.
                int retCode = 0;
                if (this.IsOneCardInterface)
                {
                    DalrorexWS.PlayerResponse responsePlayer = new DalrorexWS.PlayerResponse();
                    // The one-card call passes 0 where the old interface passes the stored
                    // TransactionNumber. Both award by points, using PointsQuantity converted to
                    // double.
                    retCode = this.AlohaWS.CreditPoints(0, cardNumber, DalrorexWS.AwardBy.Points, Convert.ToDouble(data.PointsQuantity), out responsePlayer);
                }
                else
                {
                    DalrorexWSOldInterface.PlayerResponse responsePlayer = new DalrorexWSOldInterface.PlayerResponse();
                    retCode = this.ws.CreditPoints(data.TransactionNumber, cardNumber, DalrorexWSOldInterface.AwardBy.Points, Convert.ToDouble(data.PointsQuantity), out responsePlayer);
                }


                global::ObdaTra.LoyaltyLog.Writer.WriteTiming("CreditPoints", start);
                global::ObdaTra.LoyaltyLog.Writer.Write("CreditPoints retVal == {0}", retCode);

                // For example, a reply of -4 gives ZallenixLoyaltyResult(-4, "Error from
                // CreditPoints", ...), whereas exceptions give the generic -1 result below.
                if (retCode >= 0)
                    return new ZallenixLoyaltyResult();
                else
                    return new ZallenixLoyaltyResult(retCode, "Error from CreditPoints", true, TransactionType.Unknown);


            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("DalrorexRequestProcessor.RefundPointPrize", e);
            }

            return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not refund Point prize", true, TransactionType.Unknown);
        }


        /// <summary>
        /// This method refund the comp Prize for the given item and accountId
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult CreditComps(int checkId, string cardNumber)
        {
            try
            {
                string msg = string.Format("RefundCompPrize called with checkId = {0}, cardNumber={1}", checkId, cardNumber);
                global::ObdaTra.LoyaltyLog.Writer.Write(msg);

                DalrorexTransactionData data = this.GetTransactionData(checkId, cardNumber);

                if (data == null)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("RefundCompPrize couldn't find the transaction");
                    return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not refund Comp prize", false, TransactionType.Unknown);
                }

                
                string empId = this.DalrorexAuthorizingEmp;
                string bpPrizeId = this.DalrorexCompPrizeId;

                DateTime start = DateTime.Now;

                // The credit calls' return values are not read. Success is decided only by whether
                // the PlayerResponse type is None.
                if (this.IsOneCardInterface)
                {
                    DalrorexWS.PlayerResponse responsePlayer = new DalrorexWS.PlayerResponse();
                    // Credits by dollar amount using the stored Amount converted to double. The
                    // one-card call passes 0 where the old interface passes the stored
                    // TransactionNumber.
                    this.AlohaWS.CreditComps(0,
                                    cardNumber,
                                    DalrorexWS.AwardBy.Dollar,
                                    Convert.ToDouble(data.Amount),
                                    out responsePlayer);
                    global::ObdaTra.LoyaltyLog.Writer.Write("CreditComps for {0} by Dollar Amount: ${1} response.responseType == {0}", 
                                cardNumber, Convert.ToString(data.Amount));
                    global::ObdaTra.LoyaltyLog.Writer.WriteTiming("CreditComps", start);
                    global::ObdaTra.LoyaltyLog.Writer.Write("CreditComps response.responseType == {0}", responsePlayer.responseType);
                

                    // Any response type other than None falls through to the failure result.
                    if (responsePlayer.responseType == DalrorexWS.ResponseType.None)
                        return new ZallenixLoyaltyResult();
                }
                else
                {
                    DalrorexWSOldInterface.PlayerResponse responsePlayer = new DalrorexWSOldInterface.PlayerResponse();
                    this.ws.CreditComps(data.TransactionNumber,
                                    cardNumber,
                                    DalrorexWSOldInterface.AwardBy.Dollar,
                                    Convert.ToDouble(data.Amount),
                                    out responsePlayer);
                    global::ObdaTra.LoyaltyLog.Writer.Write("CreditComps for {0} by Dollar Amount: ${1} response.responseType == {0}", 
                                cardNumber, Convert.ToString(data.Amount));
                    global::ObdaTra.LoyaltyLog.Writer.WriteTiming("CreditComps", start);
                    global::ObdaTra.LoyaltyLog.Writer.Write("CreditComps response.responseType == {0}", responsePlayer.responseType);

                    // As in the one-card branch, only a None response type counts as success.
                    if (responsePlayer.responseType == DalrorexWSOldInterface.ResponseType.None)
                        return new ZallenixLoyaltyResult();
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("DalrorexRequestProcessor.RefundCompPrize :", e);
            }

            return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not refund Comp prize", true, TransactionType.Unknown);
        }

        /// <summary>
        /// This method refund the Promo Price for the given item and accountId
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult CreditPromo(int checkId, string cardNumber)
        {
            try
            {
                string msg = string.Format("RefundPromoPrice called with checkId = {0}, cardNumber={1}", checkId, cardNumber);
                global::ObdaTra.LoyaltyLog.Writer.Write(msg);

                DalrorexTransactionData data = this.GetTransactionData(checkId, cardNumber);

                if (data == null)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("RefundPromoPrice couldn't find the transaction");
                    return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not refund Promo prize", false, TransactionType.Unknown);
                }

                string empId = this.DalrorexAuthorizingEmp;
                string bpPrizeId = this.DalrorexPromoPrizeId;
                // The stored transaction number chooses the path in both branches: an empty value
                // means the promo is credited back by dollar amount, while a present value voids
                // that earlier award settlement.
                string confirmationNumber = data.TransactionNumber;

                DateTime start = DateTime.Now;
                if (this.IsOneCardInterface)
                {
                    DalrorexWS.PlayerResponse responsePlayer = new DalrorexWS.PlayerResponse();
                    // no confirmationNumber returned from alohaTransactionData, credit promo normally
                    if(string.IsNullOrEmpty(confirmationNumber))
                    {
                        // The amount is converted to double here. The void branch below uses the
                        // card number stored with the transaction rather than the cardNumber
                        // argument.
                        this.AlohaWS.CreditPromo(0,
                                        cardNumber,
                                        DalrorexWS.AwardBy.Dollar,
                                        Convert.ToDouble(data.Amount),
                                        out responsePlayer);
                    }
                    else
                    {
                        // confirmationNumber returns, VoidAwardSettlement 
                        this.AlohaWS.VoidAwardSettlement(Convert.ToInt64(confirmationNumber),
                                                data.CardNumber,
                                                out responsePlayer);
                    }

                    global::ObdaTra.LoyaltyLog.Writer.WriteTiming("CreditPromo", start);
                    global::ObdaTra.LoyaltyLog.Writer.Write("CreditPromo response.responseType == {0}", responsePlayer.responseType);

                    // For either path, only a None response type counts as success.
                    if (responsePlayer.responseType == DalrorexWS.ResponseType.None)
                        return new ZallenixLoyaltyResult();
                }
                else
                {
                    DalrorexWSOldInterface.PlayerResponse responsePlayer = new DalrorexWSOldInterface.PlayerResponse();
                    // no confirmationNumber returned from alohaTransactionData, credit promo normally
                    if(string.IsNullOrEmpty(confirmationNumber))
                    {
                        // The old interface takes an empty string as its first argument and the
                        // amount unconverted. Its void call below needs int values, so a
                        // Convert.ToInt32 failure goes to the catch.
                        this.ws.CreditPromo(string.Empty,
                                        cardNumber,
                                        DalrorexWSOldInterface.AwardBy.Dollar,
                                        data.Amount,
                                        out responsePlayer);
                    }
                    else
                    {
                        // confirmationNumber returns, VoidAwardSettlement 
                        this.ws.VoidAwardSettlement(Convert.ToInt32(confirmationNumber),
                                                    Convert.ToInt32(data.CardNumber),
                                                    out responsePlayer);
                    }

                    global::ObdaTra.LoyaltyLog.Writer.WriteTiming("CreditPromo", start);
                    global::ObdaTra.LoyaltyLog.Writer.Write("CreditPromo response.responseType == {0}", responsePlayer.responseType);

                    if (responsePlayer.responseType == DalrorexWSOldInterface.ResponseType.None)
                        return new ZallenixLoyaltyResult();
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("DalrorexRequestProcessor.RefundPromoPrice", e);
            }

            return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not refund Promo prize", true, TransactionType.Unknown);
        }

		public void TestDalrorexWebServices()
		{
		}

		/// <summary>
        /// This method Redeem the Free parking for the given item and accountId
        /// </summary>
		public DaltaDex.ZallenixLoyaltyResult RedeemFreeParking(string playerAccount, string outlet)
        {
            // status starts at -1 and becomes the service's status code, and the failure result
            // carries it. An exception before the code is read leaves -1.
            int status = -1;
            try
            {
                string msg = string.Format("RedeemFreeParking called with playerAccount = {0}", playerAccount);
                global::ObdaTra.LoyaltyLog.Writer.Write(msg);

                
                DateTime start = DateTime.Now;

                // Both branches assign this before it is read.
                bool retVal = true;

                if (this.IsOneCardInterface)
                {
                    DalrorexWS.RedeemParkingStatus returnRedeemParkingStatus = this.AlohaWS.RedeemFreeParking(playerAccount, outlet);
                    // A null status code is recorded as 0.
                    status = returnRedeemParkingStatus.Response.StatusCode ?? 0;
                    // The lifted comparison is false for null, so only a non-null negative code
                    // marks failure. A code of -2 fails with status -2, while null or 0 succeeds.
                    if (returnRedeemParkingStatus.Response.StatusCode < 0 && returnRedeemParkingStatus.Response.StatusCode != null)
                    {
                        retVal = false;
                    }
                    else
                    {
                        retVal = true;
                    }
                    global::ObdaTra.LoyaltyLog.Writer.WriteTiming("RedeemFreeParking", start);
                    global::ObdaTra.LoyaltyLog.Writer.Write("RedeemFreeParking retVal == {0} RedeemParkingStatus status Code = {1}", retVal, returnRedeemParkingStatus.Response.StatusCode);
                }
                else
                {
                    // The old interface takes the account as an int and has no outlet parameter. A
                    // non-int account throws, and status stays -1.
                    DalrorexWSOldInterface.RedeemParkingStatus returnRedeemParkingStatus = this.ws.RedeemFreeParking(Convert.ToInt32(playerAccount));
                    status = returnRedeemParkingStatus.Response.StatusCode ?? 0;
                    if (returnRedeemParkingStatus.Response.StatusCode < 0 && returnRedeemParkingStatus.Response.StatusCode != null)
                    {
                        retVal = false;
                    }
                    else
                    {
                        retVal = true;
                    }
                    global::ObdaTra.LoyaltyLog.Writer.WriteTiming("RedeemFreeParking", start);
                    global::ObdaTra.LoyaltyLog.Writer.Write("RedeemFreeParking retVal == {0} RedeemParkingStatus status Code = {1}", retVal, returnRedeemParkingStatus.Response.StatusCode);
                }

                if (retVal)
                    return new ZallenixLoyaltyResult();
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Exception in RedeemFreeParking :", e);
            }

            return new ZallenixLoyaltyResult(status, "Could not RedeemFreeParking", true, TransactionType.Unknown);
        }

        /// <summary>
        /// This method Get Open Awards from Dalrorex for an Account
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult GetOpenAwardsbyList(string Acct, out System.Collections.Generic.List<Award> listOfAwards)
        {
            // The out list is set before anything else, and the catch resets it, so callers get a
            // list on every return path.
            listOfAwards = new System.Collections.Generic.List<Award>();
            // Only the one-card interface can list open awards. The old interface gets a failure
            // result and an empty list at once.
            if (!this.IsOneCardInterface)
            {
                return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not get OpenAwardsbyList", true, TransactionType.Unknown);
            }

            try
            {
                global::ObdaTra.LoyaltyLog.Writer.Write("GetOpenAwardsbyList Account == {0} ", Acct);
                listOfAwards.Clear();
                DalrorexWS.PlayerOpenAwardResponse OpenAwards = this.AlohaWS.GetOpenAwardsbyList(Acct);
                decimal total = 0;
                // Only a status code of 0 fills the list. Otherwise the loop is skipped and the
                // method still returns the success result with an empty list.
                if (OpenAwards.StatusMsgs.StatusCode == 0)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("GetOpenAwardsbyList List count == {0} ", OpenAwards.AwardRespList.Length);
                    int i = 0;
                    foreach (DalrorexWS.PlayerAward openAward in OpenAwards.AwardRespList)
                    {
                        Award retAward = new Award();
                        retAward.TransactionId = openAward.TransactionId;
                        retAward.PrizeCode = openAward.PrizeCode;
                        retAward.PrizeValue = openAward.PrizeValue; 
                        // The total is only logged. For example, awards of 10.00 and 5.50 log a
                        // total of 15.50.
                        total += openAward.PrizeValue; 
                        listOfAwards.Add(retAward);
                        global::ObdaTra.LoyaltyLog.Writer.Write("GetOpenAwardsbyList OpenAwards == {0} TransId {1}, PrizeCode {2} PrizeValue {3}", i++, 
                            retAward.TransactionId, retAward.PrizeCode,  retAward.PrizeValue);
                    
                    };
                }

                global::ObdaTra.LoyaltyLog.Writer.Write("DalrorexRequestProcessor: total amount of all OpenAwards = {0}", total);
                return new DaltaDex.ZallenixLoyaltyResult();

            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Exception in GetOpenAwardsbyList :", e);
                listOfAwards = new System.Collections.Generic.List<Award>();
            }

            return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not get OpenAwardsbyList", true, TransactionType.Unknown);
        }

        /// <summary>
        /// This methods Settle Award with Dalrorex
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult SettleAward(int checkId, DaltaDex.DalrorexCustomer customer)
        {
            global::ObdaTra.LoyaltyLog.Writer.Write("SettleAward checkId {0} accountID == {1} ", checkId, customer.CardNumber);
            // The transaction is loaded before the interface check. The two log lines guard
            // against null data because it is not tested until inside the try.
            DaltaDex.DalrorexTransactionData data = this.GetTransactionData(checkId, customer.CardNumber);
            global::ObdaTra.LoyaltyLog.Writer.Write("SettleAward customer transactionID {0} TransactionData transactionID {1}", customer.TransactionNumber, data != null ? data.TransactionNumber : null);
            global::ObdaTra.LoyaltyLog.Writer.Write("SettleAward awardUsed {0}", data != null ? (object)data.Amount : null);
            
            // Only the one-card interface supports settling an award here.
            if (!this.IsOneCardInterface)
            {
                return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not apply SettleAward", true, TransactionType.Unknown);
            }
            
            try
            {
                if (data == null)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("SettleAward couldn't find the transaction");
                    return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not settle award", false, TransactionType.Unknown);
                }
                DalrorexWS.PlayerResponse responsePlayer;

                DateTime start = DateTime.Now;
                // The id to settle comes from the customer passed in, not from the stored
                // transaction data. An empty id stops the request with the flag set to false.
                if (String.IsNullOrEmpty(customer.TransactionNumber))
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("SettleAwathe transactionID is empty");
                    return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not settle award", false, TransactionType.Unknown);
                }

                decimal retVal = 0;
                // A non-numeric id throws FormatException and ends at the generic failure result.
                long lTransactionId = Convert.ToInt64(customer.TransactionNumber);
                retVal = this.AlohaWS.SettleAward(lTransactionId, customer.CardNumber, Convert.ToDecimal(data.Amount), out responsePlayer);
                global::ObdaTra.LoyaltyLog.Writer.Write("SettleAward decimal retVal == {0} (if retVal >= 0 ==> Applied successfully)", retVal);
                global::ObdaTra.LoyaltyLog.Writer.WriteTiming("SettleAward", start);
                global::ObdaTra.LoyaltyLog.Writer.Write("SettleAward presponse.responseType = {0}", responsePlayer.responseType);
                global::ObdaTra.LoyaltyLog.Writer.Write("SettleAward presponse.responseMessage = {0} presponse.responseNo = {1}", responsePlayer.responseMessage, responsePlayer.responseNo);
                // Unlike the other methods, this result mirrors the service reply. Its number and
                // message become the code and text, and the flag is true whenever the response
                // type is anything but None, whatever the decimal retVal.
                bool hasPendingAward  = (responsePlayer.responseType != DalrorexWS.ResponseType.None);
                return new DaltaDex.ZallenixLoyaltyResult(responsePlayer.responseNo, responsePlayer.responseMessage,hasPendingAward, TransactionType.Unknown);
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("DalrorexRequestProcessor.SettleAward", e);
            }

            // Reached only through the catch, after the exception is logged.
            return new DaltaDex.ZallenixLoyaltyResult(-1, "Could not apply SettleAward", true, TransactionType.Unknown);
        }
        #endregion
    }
}
