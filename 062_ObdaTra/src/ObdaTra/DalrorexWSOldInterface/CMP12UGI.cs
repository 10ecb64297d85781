namespace ObdaTra.DalrorexWSOldInterface {
    using System.Data;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="CMP12UGISoap", Namespace="http://CMP12UGI.org/")]
    public class CMP12UGI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetPlayerInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback RegisterNewPatronOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdatePlayerInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetOpenPromoDetailsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetOpenCompDetailsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAuthorizedAmountOperationCompleted;
        
        private System.Threading.SendOrPostCallback RedeemPointPrizeOperationCompleted;
        
        private System.Threading.SendOrPostCallback RedeemPromoOperationCompleted;
        
        private System.Threading.SendOrPostCallback RedeemPromoPrizeOperationCompleted;
        
        private System.Threading.SendOrPostCallback RedeemPromos2PosOperationCompleted;
        
        private System.Threading.SendOrPostCallback RedeemPromosPosOperationCompleted;
        
        private System.Threading.SendOrPostCallback SettleCompOperationCompleted;
        
        private System.Threading.SendOrPostCallback SettlePromo2OperationCompleted;
        
        private System.Threading.SendOrPostCallback SettlePromoOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPlayerAcctBalanceOperationCompleted;
        
        private System.Threading.SendOrPostCallback AdjustStubsOperationCompleted;
        
        private System.Threading.SendOrPostCallback AdjustPromoOperationCompleted;
        
        private System.Threading.SendOrPostCallback AuthorizeCompPrizeOperationCompleted;
        
        private System.Threading.SendOrPostCallback AuthorizePromoOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreditPointsOperationCompleted;
        
        private System.Threading.SendOrPostCallback DebitPointsOperationCompleted;
        
        private System.Threading.SendOrPostCallback RedeemCompsPosOperationCompleted;
        
        private System.Threading.SendOrPostCallback RedeemCompsOperationCompleted;
        
        private System.Threading.SendOrPostCallback VoidAwardsOperationCompleted;
        
        private System.Threading.SendOrPostCallback VoidAwardSettlementOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPlayerRatingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ValidatePINOperationCompleted;
        
        private System.Threading.SendOrPostCallback ChangePINOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGamingActivityOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetKioskPrizesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTableBuyinOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSlotBuyinOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTaxDocsByEmpOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTaxDocsByDateOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTableAccountingInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCreditInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPointsConvRateOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreditPromoOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreditCompsOperationCompleted;
        
        private System.Threading.SendOrPostCallback RedeemFreeParkingOperationCompleted;
        
        public CMP12UGI() {
            this.Url = "http://203.0.113.10/CMP12_UGI_V3_Lab/CMP12UGI.asmx";
        }
        
        public event GetPlayerInfoCompletedEventHandler GetPlayerInfoCompleted;
        
        public event RegisterNewPatronCompletedEventHandler RegisterNewPatronCompleted;
        
        public event UpdatePlayerInfoCompletedEventHandler UpdatePlayerInfoCompleted;
        
        public event GetOpenPromoDetailsCompletedEventHandler GetOpenPromoDetailsCompleted;
        
        public event GetOpenCompDetailsCompletedEventHandler GetOpenCompDetailsCompleted;
        
        public event GetAuthorizedAmountCompletedEventHandler GetAuthorizedAmountCompleted;
        
        public event RedeemPointPrizeCompletedEventHandler RedeemPointPrizeCompleted;
        
        public event RedeemPromoCompletedEventHandler RedeemPromoCompleted;
        
        public event RedeemPromoPrizeCompletedEventHandler RedeemPromoPrizeCompleted;
        
        public event RedeemPromos2PosCompletedEventHandler RedeemPromos2PosCompleted;
        
        public event RedeemPromosPosCompletedEventHandler RedeemPromosPosCompleted;
        
        public event SettleCompCompletedEventHandler SettleCompCompleted;
        
        public event SettlePromo2CompletedEventHandler SettlePromo2Completed;
        
        public event SettlePromoCompletedEventHandler SettlePromoCompleted;
        
        public event GetPlayerAcctBalanceCompletedEventHandler GetPlayerAcctBalanceCompleted;
        
        public event AdjustStubsCompletedEventHandler AdjustStubsCompleted;
        
        public event AdjustPromoCompletedEventHandler AdjustPromoCompleted;
        
        public event AuthorizeCompPrizeCompletedEventHandler AuthorizeCompPrizeCompleted;
        
        public event AuthorizePromoCompletedEventHandler AuthorizePromoCompleted;
        
        public event CreditPointsCompletedEventHandler CreditPointsCompleted;
        
        public event DebitPointsCompletedEventHandler DebitPointsCompleted;
        
        public event RedeemCompsPosCompletedEventHandler RedeemCompsPosCompleted;
        
        public event RedeemCompsCompletedEventHandler RedeemCompsCompleted;
        
        public event VoidAwardsCompletedEventHandler VoidAwardsCompleted;
        
        public event VoidAwardSettlementCompletedEventHandler VoidAwardSettlementCompleted;
        
        public event GetPlayerRatingsCompletedEventHandler GetPlayerRatingsCompleted;
        
        public event ValidatePINCompletedEventHandler ValidatePINCompleted;
        
        public event ChangePINCompletedEventHandler ChangePINCompleted;
        
        public event GetGamingActivityCompletedEventHandler GetGamingActivityCompleted;
        
        public event GetKioskPrizesCompletedEventHandler GetKioskPrizesCompleted;
        
        public event GetTableBuyinCompletedEventHandler GetTableBuyinCompleted;
        
        public event GetSlotBuyinCompletedEventHandler GetSlotBuyinCompleted;
        
        public event GetTaxDocsByEmpCompletedEventHandler GetTaxDocsByEmpCompleted;
        
        public event GetTaxDocsByDateCompletedEventHandler GetTaxDocsByDateCompleted;
        
        public event GetTableAccountingInfoCompletedEventHandler GetTableAccountingInfoCompleted;
        
        public event GetCreditInfoCompletedEventHandler GetCreditInfoCompleted;
        
        public event GetPointsConvRateCompletedEventHandler GetPointsConvRateCompleted;
        
        public event CreditPromoCompletedEventHandler CreditPromoCompleted;
        
        public event CreditCompsCompletedEventHandler CreditCompsCompleted;
        
        public event RedeemFreeParkingCompletedEventHandler RedeemFreeParkingCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/GetPlayerInfo", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetPlayerInfo(string Acct, string FirstName, string LastName, string BirthDt, string ID1Type, string ID1, string ID2Type, string ID2, string TaxId) {
            object[] results = this.Invoke("GetPlayerInfo", new object[] {
                        Acct,
                        FirstName,
                        LastName,
                        BirthDt,
                        ID1Type,
                        ID1,
                        ID2Type,
                        ID2,
                        TaxId});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetPlayerInfo(string Acct, string FirstName, string LastName, string BirthDt, string ID1Type, string ID1, string ID2Type, string ID2, string TaxId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPlayerInfo", new object[] {
                        Acct,
                        FirstName,
                        LastName,
                        BirthDt,
                        ID1Type,
                        ID1,
                        ID2Type,
                        ID2,
                        TaxId}, callback, asyncState);
        }
        
        public System.Data.DataSet EndGetPlayerInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void GetPlayerInfoAsync(string Acct, string FirstName, string LastName, string BirthDt, string ID1Type, string ID1, string ID2Type, string ID2, string TaxId) {
            this.GetPlayerInfoAsync(Acct, FirstName, LastName, BirthDt, ID1Type, ID1, ID2Type, ID2, TaxId, null);
        }
        
        public void GetPlayerInfoAsync(string Acct, string FirstName, string LastName, string BirthDt, string ID1Type, string ID1, string ID2Type, string ID2, string TaxId, object userState) {
            if ((this.GetPlayerInfoOperationCompleted == null)) {
                this.GetPlayerInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPlayerInfoOperationCompleted);
            }
            this.InvokeAsync("GetPlayerInfo", new object[] {
                        Acct,
                        FirstName,
                        LastName,
                        BirthDt,
                        ID1Type,
                        ID1,
                        ID2Type,
                        ID2,
                        TaxId}, this.GetPlayerInfoOperationCompleted, userState);
        }
        
        private void OnGetPlayerInfoOperationCompleted(object arg) {
            if ((this.GetPlayerInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPlayerInfoCompleted(this, new GetPlayerInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/RegisterNewPatron", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RegisterNewPatron(string firstName, string lastName, string BirthDt, string address1, string address2, string statecode, string city, string email, string postalCode, string phone, byte isUpdateHome, string pin, byte isUpdatePin) {
            object[] results = this.Invoke("RegisterNewPatron", new object[] {
                        firstName,
                        lastName,
                        BirthDt,
                        address1,
                        address2,
                        statecode,
                        city,
                        email,
                        postalCode,
                        phone,
                        isUpdateHome,
                        pin,
                        isUpdatePin});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginRegisterNewPatron(string firstName, string lastName, string BirthDt, string address1, string address2, string statecode, string city, string email, string postalCode, string phone, byte isUpdateHome, string pin, byte isUpdatePin, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RegisterNewPatron", new object[] {
                        firstName,
                        lastName,
                        BirthDt,
                        address1,
                        address2,
                        statecode,
                        city,
                        email,
                        postalCode,
                        phone,
                        isUpdateHome,
                        pin,
                        isUpdatePin}, callback, asyncState);
        }
        
        public bool EndRegisterNewPatron(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void RegisterNewPatronAsync(string firstName, string lastName, string BirthDt, string address1, string address2, string statecode, string city, string email, string postalCode, string phone, byte isUpdateHome, string pin, byte isUpdatePin) {
            this.RegisterNewPatronAsync(firstName, lastName, BirthDt, address1, address2, statecode, city, email, postalCode, phone, isUpdateHome, pin, isUpdatePin, null);
        }
        
        public void RegisterNewPatronAsync(string firstName, string lastName, string BirthDt, string address1, string address2, string statecode, string city, string email, string postalCode, string phone, byte isUpdateHome, string pin, byte isUpdatePin, object userState) {
            if ((this.RegisterNewPatronOperationCompleted == null)) {
                this.RegisterNewPatronOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegisterNewPatronOperationCompleted);
            }
            this.InvokeAsync("RegisterNewPatron", new object[] {
                        firstName,
                        lastName,
                        BirthDt,
                        address1,
                        address2,
                        statecode,
                        city,
                        email,
                        postalCode,
                        phone,
                        isUpdateHome,
                        pin,
                        isUpdatePin}, this.RegisterNewPatronOperationCompleted, userState);
        }
        
        private void OnRegisterNewPatronOperationCompleted(object arg) {
            if ((this.RegisterNewPatronCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegisterNewPatronCompleted(this, new RegisterNewPatronCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/UpdatePlayerInfo", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdatePlayerInfo(string account, string firstName, string lastName, string address1, string address2, string statecode, string email, string postalCode, string phone, byte isUpdateHome) {
            object[] results = this.Invoke("UpdatePlayerInfo", new object[] {
                        account,
                        firstName,
                        lastName,
                        address1,
                        address2,
                        statecode,
                        email,
                        postalCode,
                        phone,
                        isUpdateHome});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdatePlayerInfo(string account, string firstName, string lastName, string address1, string address2, string statecode, string email, string postalCode, string phone, byte isUpdateHome, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdatePlayerInfo", new object[] {
                        account,
                        firstName,
                        lastName,
                        address1,
                        address2,
                        statecode,
                        email,
                        postalCode,
                        phone,
                        isUpdateHome}, callback, asyncState);
        }
        
        public bool EndUpdatePlayerInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void UpdatePlayerInfoAsync(string account, string firstName, string lastName, string address1, string address2, string statecode, string email, string postalCode, string phone, byte isUpdateHome) {
            this.UpdatePlayerInfoAsync(account, firstName, lastName, address1, address2, statecode, email, postalCode, phone, isUpdateHome, null);
        }
        
        public void UpdatePlayerInfoAsync(string account, string firstName, string lastName, string address1, string address2, string statecode, string email, string postalCode, string phone, byte isUpdateHome, object userState) {
            if ((this.UpdatePlayerInfoOperationCompleted == null)) {
                this.UpdatePlayerInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdatePlayerInfoOperationCompleted);
            }
            this.InvokeAsync("UpdatePlayerInfo", new object[] {
                        account,
                        firstName,
                        lastName,
                        address1,
                        address2,
                        statecode,
                        email,
                        postalCode,
                        phone,
                        isUpdateHome}, this.UpdatePlayerInfoOperationCompleted, userState);
        }
        
        private void OnUpdatePlayerInfoOperationCompleted(object arg) {
            if ((this.UpdatePlayerInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdatePlayerInfoCompleted(this, new UpdatePlayerInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/GetOpenPromoDetails", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetOpenPromoDetails(int Acct, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> isPromo1, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> isPromo2) {
            object[] results = this.Invoke("GetOpenPromoDetails", new object[] {
                        Acct,
                        isPromo1,
                        isPromo2});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetOpenPromoDetails(int Acct, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> isPromo1, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> isPromo2, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetOpenPromoDetails", new object[] {
                        Acct,
                        isPromo1,
                        isPromo2}, callback, asyncState);
        }
        
        public System.Data.DataSet EndGetOpenPromoDetails(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void GetOpenPromoDetailsAsync(int Acct, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> isPromo1, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> isPromo2) {
            this.GetOpenPromoDetailsAsync(Acct, isPromo1, isPromo2, null);
        }
        
        public void GetOpenPromoDetailsAsync(int Acct, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> isPromo1, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> isPromo2, object userState) {
            if ((this.GetOpenPromoDetailsOperationCompleted == null)) {
                this.GetOpenPromoDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetOpenPromoDetailsOperationCompleted);
            }
            this.InvokeAsync("GetOpenPromoDetails", new object[] {
                        Acct,
                        isPromo1,
                        isPromo2}, this.GetOpenPromoDetailsOperationCompleted, userState);
        }
        
        private void OnGetOpenPromoDetailsOperationCompleted(object arg) {
            if ((this.GetOpenPromoDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetOpenPromoDetailsCompleted(this, new GetOpenPromoDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/GetOpenCompDetails", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetOpenCompDetails(int Acct) {
            object[] results = this.Invoke("GetOpenCompDetails", new object[] {
                        Acct});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetOpenCompDetails(int Acct, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetOpenCompDetails", new object[] {
                        Acct}, callback, asyncState);
        }
        
        public System.Data.DataSet EndGetOpenCompDetails(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void GetOpenCompDetailsAsync(int Acct) {
            this.GetOpenCompDetailsAsync(Acct, null);
        }
        
        public void GetOpenCompDetailsAsync(int Acct, object userState) {
            if ((this.GetOpenCompDetailsOperationCompleted == null)) {
                this.GetOpenCompDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetOpenCompDetailsOperationCompleted);
            }
            this.InvokeAsync("GetOpenCompDetails", new object[] {
                        Acct}, this.GetOpenCompDetailsOperationCompleted, userState);
        }
        
        private void OnGetOpenCompDetailsOperationCompleted(object arg) {
            if ((this.GetOpenCompDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetOpenCompDetailsCompleted(this, new GetOpenCompDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/GetAuthorizedAmount", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetAuthorizedAmount(string transactionID, out PlayerResponse pResponse) {
            object[] results = this.Invoke("GetAuthorizedAmount", new object[] {
                        transactionID});
            pResponse = ((PlayerResponse)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAuthorizedAmount(string transactionID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAuthorizedAmount", new object[] {
                        transactionID}, callback, asyncState);
        }
        
        public System.Data.DataSet EndGetAuthorizedAmount(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void GetAuthorizedAmountAsync(string transactionID) {
            this.GetAuthorizedAmountAsync(transactionID, null);
        }
        
        public void GetAuthorizedAmountAsync(string transactionID, object userState) {
            if ((this.GetAuthorizedAmountOperationCompleted == null)) {
                this.GetAuthorizedAmountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAuthorizedAmountOperationCompleted);
            }
            this.InvokeAsync("GetAuthorizedAmount", new object[] {
                        transactionID}, this.GetAuthorizedAmountOperationCompleted, userState);
        }
        
        private void OnGetAuthorizedAmountOperationCompleted(object arg) {
            if ((this.GetAuthorizedAmountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAuthorizedAmountCompleted(this, new GetAuthorizedAmountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/RedeemPointPrize", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RedeemPointPrize(string prizeId, int account, int quantity, string authEmpId) {
            object[] results = this.Invoke("RedeemPointPrize", new object[] {
                        prizeId,
                        account,
                        quantity,
                        authEmpId});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginRedeemPointPrize(string prizeId, int account, int quantity, string authEmpId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RedeemPointPrize", new object[] {
                        prizeId,
                        account,
                        quantity,
                        authEmpId}, callback, asyncState);
        }
        
        public bool EndRedeemPointPrize(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void RedeemPointPrizeAsync(string prizeId, int account, int quantity, string authEmpId) {
            this.RedeemPointPrizeAsync(prizeId, account, quantity, authEmpId, null);
        }
        
        public void RedeemPointPrizeAsync(string prizeId, int account, int quantity, string authEmpId, object userState) {
            if ((this.RedeemPointPrizeOperationCompleted == null)) {
                this.RedeemPointPrizeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRedeemPointPrizeOperationCompleted);
            }
            this.InvokeAsync("RedeemPointPrize", new object[] {
                        prizeId,
                        account,
                        quantity,
                        authEmpId}, this.RedeemPointPrizeOperationCompleted, userState);
        }
        
        private void OnRedeemPointPrizeOperationCompleted(object arg) {
            if ((this.RedeemPointPrizeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RedeemPointPrizeCompleted(this, new RedeemPointPrizeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/RedeemPromo", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RedeemPromo(string transactionID, string accountID, double value, out PlayerResponse pResponse) {
            object[] results = this.Invoke("RedeemPromo", new object[] {
                        transactionID,
                        accountID,
                        value});
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginRedeemPromo(string transactionID, string accountID, double value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RedeemPromo", new object[] {
                        transactionID,
                        accountID,
                        value}, callback, asyncState);
        }
        
        public bool EndRedeemPromo(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void RedeemPromoAsync(string transactionID, string accountID, double value) {
            this.RedeemPromoAsync(transactionID, accountID, value, null);
        }
        
        public void RedeemPromoAsync(string transactionID, string accountID, double value, object userState) {
            if ((this.RedeemPromoOperationCompleted == null)) {
                this.RedeemPromoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRedeemPromoOperationCompleted);
            }
            this.InvokeAsync("RedeemPromo", new object[] {
                        transactionID,
                        accountID,
                        value}, this.RedeemPromoOperationCompleted, userState);
        }
        
        private void OnRedeemPromoOperationCompleted(object arg) {
            if ((this.RedeemPromoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RedeemPromoCompleted(this, new RedeemPromoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/RedeemPromoPrize", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RedeemPromoPrize(string prizeId, int account, int quantity, string authEmpId) {
            object[] results = this.Invoke("RedeemPromoPrize", new object[] {
                        prizeId,
                        account,
                        quantity,
                        authEmpId});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginRedeemPromoPrize(string prizeId, int account, int quantity, string authEmpId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RedeemPromoPrize", new object[] {
                        prizeId,
                        account,
                        quantity,
                        authEmpId}, callback, asyncState);
        }
        
        public bool EndRedeemPromoPrize(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void RedeemPromoPrizeAsync(string prizeId, int account, int quantity, string authEmpId) {
            this.RedeemPromoPrizeAsync(prizeId, account, quantity, authEmpId, null);
        }
        
        public void RedeemPromoPrizeAsync(string prizeId, int account, int quantity, string authEmpId, object userState) {
            if ((this.RedeemPromoPrizeOperationCompleted == null)) {
                this.RedeemPromoPrizeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRedeemPromoPrizeOperationCompleted);
            }
            this.InvokeAsync("RedeemPromoPrize", new object[] {
                        prizeId,
                        account,
                        quantity,
                        authEmpId}, this.RedeemPromoPrizeOperationCompleted, userState);
        }
        
        private void OnRedeemPromoPrizeOperationCompleted(object arg) {
            if ((this.RedeemPromoPrizeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RedeemPromoPrizeCompleted(this, new RedeemPromoPrizeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/RedeemPromos2Pos", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RedeemPromos2Pos(string accountID, double value, string Outlet, out PlayerResponse pResponse) {
            object[] results = this.Invoke("RedeemPromos2Pos", new object[] {
                        accountID,
                        value,
                        Outlet});
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginRedeemPromos2Pos(string accountID, double value, string Outlet, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RedeemPromos2Pos", new object[] {
                        accountID,
                        value,
                        Outlet}, callback, asyncState);
        }
        
        public bool EndRedeemPromos2Pos(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void RedeemPromos2PosAsync(string accountID, double value, string Outlet) {
            this.RedeemPromos2PosAsync(accountID, value, Outlet, null);
        }
        
        public void RedeemPromos2PosAsync(string accountID, double value, string Outlet, object userState) {
            if ((this.RedeemPromos2PosOperationCompleted == null)) {
                this.RedeemPromos2PosOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRedeemPromos2PosOperationCompleted);
            }
            this.InvokeAsync("RedeemPromos2Pos", new object[] {
                        accountID,
                        value,
                        Outlet}, this.RedeemPromos2PosOperationCompleted, userState);
        }
        
        private void OnRedeemPromos2PosOperationCompleted(object arg) {
            if ((this.RedeemPromos2PosCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RedeemPromos2PosCompleted(this, new RedeemPromos2PosCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/RedeemPromosPos", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RedeemPromosPos(string accountID, double value, string Outlet, out PlayerResponse pResponse) {
            object[] results = this.Invoke("RedeemPromosPos", new object[] {
                        accountID,
                        value,
                        Outlet});
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginRedeemPromosPos(string accountID, double value, string Outlet, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RedeemPromosPos", new object[] {
                        accountID,
                        value,
                        Outlet}, callback, asyncState);
        }
        
        public bool EndRedeemPromosPos(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void RedeemPromosPosAsync(string accountID, double value, string Outlet) {
            this.RedeemPromosPosAsync(accountID, value, Outlet, null);
        }
        
        public void RedeemPromosPosAsync(string accountID, double value, string Outlet, object userState) {
            if ((this.RedeemPromosPosOperationCompleted == null)) {
                this.RedeemPromosPosOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRedeemPromosPosOperationCompleted);
            }
            this.InvokeAsync("RedeemPromosPos", new object[] {
                        accountID,
                        value,
                        Outlet}, this.RedeemPromosPosOperationCompleted, userState);
        }
        
        private void OnRedeemPromosPosOperationCompleted(object arg) {
            if ((this.RedeemPromosPosCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RedeemPromosPosCompleted(this, new RedeemPromosPosCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/SettleComp", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public decimal SettleComp(string transactionID, string accountID, decimal Value, out PlayerResponse pResponse) {
            object[] results = this.Invoke("SettleComp", new object[] {
                        transactionID,
                        accountID,
                        Value});
            pResponse = ((PlayerResponse)(results[1]));
            return ((decimal)(results[0]));
        }
        
        public System.IAsyncResult BeginSettleComp(string transactionID, string accountID, decimal Value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SettleComp", new object[] {
                        transactionID,
                        accountID,
                        Value}, callback, asyncState);
        }
        
        public decimal EndSettleComp(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((decimal)(results[0]));
        }
        
        public void SettleCompAsync(string transactionID, string accountID, decimal Value) {
            this.SettleCompAsync(transactionID, accountID, Value, null);
        }
        
        public void SettleCompAsync(string transactionID, string accountID, decimal Value, object userState) {
            if ((this.SettleCompOperationCompleted == null)) {
                this.SettleCompOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSettleCompOperationCompleted);
            }
            this.InvokeAsync("SettleComp", new object[] {
                        transactionID,
                        accountID,
                        Value}, this.SettleCompOperationCompleted, userState);
        }
        
        private void OnSettleCompOperationCompleted(object arg) {
            if ((this.SettleCompCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SettleCompCompleted(this, new SettleCompCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/SettlePromo2", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public decimal SettlePromo2(string transactionID, string accountID, decimal Value, out PlayerResponse pResponse) {
            object[] results = this.Invoke("SettlePromo2", new object[] {
                        transactionID,
                        accountID,
                        Value});
            pResponse = ((PlayerResponse)(results[1]));
            return ((decimal)(results[0]));
        }
        
        public System.IAsyncResult BeginSettlePromo2(string transactionID, string accountID, decimal Value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SettlePromo2", new object[] {
                        transactionID,
                        accountID,
                        Value}, callback, asyncState);
        }
        
        public decimal EndSettlePromo2(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((decimal)(results[0]));
        }
        
        public void SettlePromo2Async(string transactionID, string accountID, decimal Value) {
            this.SettlePromo2Async(transactionID, accountID, Value, null);
        }
        
        public void SettlePromo2Async(string transactionID, string accountID, decimal Value, object userState) {
            if ((this.SettlePromo2OperationCompleted == null)) {
                this.SettlePromo2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnSettlePromo2OperationCompleted);
            }
            this.InvokeAsync("SettlePromo2", new object[] {
                        transactionID,
                        accountID,
                        Value}, this.SettlePromo2OperationCompleted, userState);
        }
        
        private void OnSettlePromo2OperationCompleted(object arg) {
            if ((this.SettlePromo2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SettlePromo2Completed(this, new SettlePromo2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/SettlePromo", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public decimal SettlePromo(string transactionID, string accountID, decimal Value, out PlayerResponse pResponse) {
            object[] results = this.Invoke("SettlePromo", new object[] {
                        transactionID,
                        accountID,
                        Value});
            pResponse = ((PlayerResponse)(results[1]));
            return ((decimal)(results[0]));
        }
        
        public System.IAsyncResult BeginSettlePromo(string transactionID, string accountID, decimal Value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SettlePromo", new object[] {
                        transactionID,
                        accountID,
                        Value}, callback, asyncState);
        }
        
        public decimal EndSettlePromo(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((decimal)(results[0]));
        }
        
        public void SettlePromoAsync(string transactionID, string accountID, decimal Value) {
            this.SettlePromoAsync(transactionID, accountID, Value, null);
        }
        
        public void SettlePromoAsync(string transactionID, string accountID, decimal Value, object userState) {
            if ((this.SettlePromoOperationCompleted == null)) {
                this.SettlePromoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSettlePromoOperationCompleted);
            }
            this.InvokeAsync("SettlePromo", new object[] {
                        transactionID,
                        accountID,
                        Value}, this.SettlePromoOperationCompleted, userState);
        }
        
        private void OnSettlePromoOperationCompleted(object arg) {
            if ((this.SettlePromoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SettlePromoCompleted(this, new SettlePromoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/GetPlayerAcctBalance", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetPlayerAcctBalance(int Acct) {
            object[] results = this.Invoke("GetPlayerAcctBalance", new object[] {
                        Acct});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetPlayerAcctBalance(int Acct, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPlayerAcctBalance", new object[] {
                        Acct}, callback, asyncState);
        }
        
        public System.Data.DataSet EndGetPlayerAcctBalance(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void GetPlayerAcctBalanceAsync(int Acct) {
            this.GetPlayerAcctBalanceAsync(Acct, null);
        }
        
        public void GetPlayerAcctBalanceAsync(int Acct, object userState) {
            if ((this.GetPlayerAcctBalanceOperationCompleted == null)) {
                this.GetPlayerAcctBalanceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPlayerAcctBalanceOperationCompleted);
            }
            this.InvokeAsync("GetPlayerAcctBalance", new object[] {
                        Acct}, this.GetPlayerAcctBalanceOperationCompleted, userState);
        }
        
        private void OnGetPlayerAcctBalanceOperationCompleted(object arg) {
            if ((this.GetPlayerAcctBalanceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPlayerAcctBalanceCompleted(this, new GetPlayerAcctBalanceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/AdjustStubs", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AdjustStubs(int Acct, int Stubs) {
            object[] results = this.Invoke("AdjustStubs", new object[] {
                        Acct,
                        Stubs});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginAdjustStubs(int Acct, int Stubs, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AdjustStubs", new object[] {
                        Acct,
                        Stubs}, callback, asyncState);
        }
        
        public bool EndAdjustStubs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void AdjustStubsAsync(int Acct, int Stubs) {
            this.AdjustStubsAsync(Acct, Stubs, null);
        }
        
        public void AdjustStubsAsync(int Acct, int Stubs, object userState) {
            if ((this.AdjustStubsOperationCompleted == null)) {
                this.AdjustStubsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAdjustStubsOperationCompleted);
            }
            this.InvokeAsync("AdjustStubs", new object[] {
                        Acct,
                        Stubs}, this.AdjustStubsOperationCompleted, userState);
        }
        
        private void OnAdjustStubsOperationCompleted(object arg) {
            if ((this.AdjustStubsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AdjustStubsCompleted(this, new AdjustStubsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/AdjustPromo", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AdjustPromo(string transactionID, string accountID, double value, out PlayerResponse pResponse) {
            object[] results = this.Invoke("AdjustPromo", new object[] {
                        transactionID,
                        accountID,
                        value});
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginAdjustPromo(string transactionID, string accountID, double value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AdjustPromo", new object[] {
                        transactionID,
                        accountID,
                        value}, callback, asyncState);
        }
        
        public bool EndAdjustPromo(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void AdjustPromoAsync(string transactionID, string accountID, double value) {
            this.AdjustPromoAsync(transactionID, accountID, value, null);
        }
        
        public void AdjustPromoAsync(string transactionID, string accountID, double value, object userState) {
            if ((this.AdjustPromoOperationCompleted == null)) {
                this.AdjustPromoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAdjustPromoOperationCompleted);
            }
            this.InvokeAsync("AdjustPromo", new object[] {
                        transactionID,
                        accountID,
                        value}, this.AdjustPromoOperationCompleted, userState);
        }
        
        private void OnAdjustPromoOperationCompleted(object arg) {
            if ((this.AdjustPromoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AdjustPromoCompleted(this, new AdjustPromoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/AuthorizeCompPrize", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AuthorizeCompPrize(string prizeId, int account, int quantity, string authEmpId) {
            object[] results = this.Invoke("AuthorizeCompPrize", new object[] {
                        prizeId,
                        account,
                        quantity,
                        authEmpId});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginAuthorizeCompPrize(string prizeId, int account, int quantity, string authEmpId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AuthorizeCompPrize", new object[] {
                        prizeId,
                        account,
                        quantity,
                        authEmpId}, callback, asyncState);
        }
        
        public bool EndAuthorizeCompPrize(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void AuthorizeCompPrizeAsync(string prizeId, int account, int quantity, string authEmpId) {
            this.AuthorizeCompPrizeAsync(prizeId, account, quantity, authEmpId, null);
        }
        
        public void AuthorizeCompPrizeAsync(string prizeId, int account, int quantity, string authEmpId, object userState) {
            if ((this.AuthorizeCompPrizeOperationCompleted == null)) {
                this.AuthorizeCompPrizeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAuthorizeCompPrizeOperationCompleted);
            }
            this.InvokeAsync("AuthorizeCompPrize", new object[] {
                        prizeId,
                        account,
                        quantity,
                        authEmpId}, this.AuthorizeCompPrizeOperationCompleted, userState);
        }
        
        private void OnAuthorizeCompPrizeOperationCompleted(object arg) {
            if ((this.AuthorizeCompPrizeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AuthorizeCompPrizeCompleted(this, new AuthorizeCompPrizeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/AuthorizePromo", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AuthorizePromo(int Acct, string PrizeCode, int Quantity) {
            object[] results = this.Invoke("AuthorizePromo", new object[] {
                        Acct,
                        PrizeCode,
                        Quantity});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginAuthorizePromo(int Acct, string PrizeCode, int Quantity, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AuthorizePromo", new object[] {
                        Acct,
                        PrizeCode,
                        Quantity}, callback, asyncState);
        }
        
        public bool EndAuthorizePromo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void AuthorizePromoAsync(int Acct, string PrizeCode, int Quantity) {
            this.AuthorizePromoAsync(Acct, PrizeCode, Quantity, null);
        }
        
        public void AuthorizePromoAsync(int Acct, string PrizeCode, int Quantity, object userState) {
            if ((this.AuthorizePromoOperationCompleted == null)) {
                this.AuthorizePromoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAuthorizePromoOperationCompleted);
            }
            this.InvokeAsync("AuthorizePromo", new object[] {
                        Acct,
                        PrizeCode,
                        Quantity}, this.AuthorizePromoOperationCompleted, userState);
        }
        
        private void OnAuthorizePromoOperationCompleted(object arg) {
            if ((this.AuthorizePromoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AuthorizePromoCompleted(this, new AuthorizePromoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/CreditPoints", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int CreditPoints(string transactionID, string accountID, AwardBy awardBy, double value, out PlayerResponse pResponse) {
            object[] results = this.Invoke("CreditPoints", new object[] {
                        transactionID,
                        accountID,
                        awardBy,
                        value});
            pResponse = ((PlayerResponse)(results[1]));
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginCreditPoints(string transactionID, string accountID, AwardBy awardBy, double value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreditPoints", new object[] {
                        transactionID,
                        accountID,
                        awardBy,
                        value}, callback, asyncState);
        }
        
        public int EndCreditPoints(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((int)(results[0]));
        }
        
        public void CreditPointsAsync(string transactionID, string accountID, AwardBy awardBy, double value) {
            this.CreditPointsAsync(transactionID, accountID, awardBy, value, null);
        }
        
        public void CreditPointsAsync(string transactionID, string accountID, AwardBy awardBy, double value, object userState) {
            if ((this.CreditPointsOperationCompleted == null)) {
                this.CreditPointsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreditPointsOperationCompleted);
            }
            this.InvokeAsync("CreditPoints", new object[] {
                        transactionID,
                        accountID,
                        awardBy,
                        value}, this.CreditPointsOperationCompleted, userState);
        }
        
        private void OnCreditPointsOperationCompleted(object arg) {
            if ((this.CreditPointsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreditPointsCompleted(this, new CreditPointsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/DebitPoints", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int DebitPoints(string transactionID, string accountID, AwardBy awardBy, double value, out PlayerResponse pResponse) {
            object[] results = this.Invoke("DebitPoints", new object[] {
                        transactionID,
                        accountID,
                        awardBy,
                        value});
            pResponse = ((PlayerResponse)(results[1]));
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginDebitPoints(string transactionID, string accountID, AwardBy awardBy, double value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DebitPoints", new object[] {
                        transactionID,
                        accountID,
                        awardBy,
                        value}, callback, asyncState);
        }
        
        public int EndDebitPoints(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((int)(results[0]));
        }
        
        public void DebitPointsAsync(string transactionID, string accountID, AwardBy awardBy, double value) {
            this.DebitPointsAsync(transactionID, accountID, awardBy, value, null);
        }
        
        public void DebitPointsAsync(string transactionID, string accountID, AwardBy awardBy, double value, object userState) {
            if ((this.DebitPointsOperationCompleted == null)) {
                this.DebitPointsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDebitPointsOperationCompleted);
            }
            this.InvokeAsync("DebitPoints", new object[] {
                        transactionID,
                        accountID,
                        awardBy,
                        value}, this.DebitPointsOperationCompleted, userState);
        }
        
        private void OnDebitPointsOperationCompleted(object arg) {
            if ((this.DebitPointsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DebitPointsCompleted(this, new DebitPointsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/RedeemCompsPos", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RedeemCompsPos(string accountID, double value, string Outlet, out PlayerResponse pResponse) {
            object[] results = this.Invoke("RedeemCompsPos", new object[] {
                        accountID,
                        value,
                        Outlet});
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginRedeemCompsPos(string accountID, double value, string Outlet, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RedeemCompsPos", new object[] {
                        accountID,
                        value,
                        Outlet}, callback, asyncState);
        }
        
        public bool EndRedeemCompsPos(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void RedeemCompsPosAsync(string accountID, double value, string Outlet) {
            this.RedeemCompsPosAsync(accountID, value, Outlet, null);
        }
        
        public void RedeemCompsPosAsync(string accountID, double value, string Outlet, object userState) {
            if ((this.RedeemCompsPosOperationCompleted == null)) {
                this.RedeemCompsPosOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRedeemCompsPosOperationCompleted);
            }
            this.InvokeAsync("RedeemCompsPos", new object[] {
                        accountID,
                        value,
                        Outlet}, this.RedeemCompsPosOperationCompleted, userState);
        }
        
        private void OnRedeemCompsPosOperationCompleted(object arg) {
            if ((this.RedeemCompsPosCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RedeemCompsPosCompleted(this, new RedeemCompsPosCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/RedeemComps", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RedeemComps(string transactionID, string accountID, double value, out PlayerResponse pResponse) {
            object[] results = this.Invoke("RedeemComps", new object[] {
                        transactionID,
                        accountID,
                        value});
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginRedeemComps(string transactionID, string accountID, double value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RedeemComps", new object[] {
                        transactionID,
                        accountID,
                        value}, callback, asyncState);
        }
        
        public bool EndRedeemComps(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void RedeemCompsAsync(string transactionID, string accountID, double value) {
            this.RedeemCompsAsync(transactionID, accountID, value, null);
        }
        
        public void RedeemCompsAsync(string transactionID, string accountID, double value, object userState) {
            if ((this.RedeemCompsOperationCompleted == null)) {
                this.RedeemCompsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRedeemCompsOperationCompleted);
            }
            this.InvokeAsync("RedeemComps", new object[] {
                        transactionID,
                        accountID,
                        value}, this.RedeemCompsOperationCompleted, userState);
        }
        
        private void OnRedeemCompsOperationCompleted(object arg) {
            if ((this.RedeemCompsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RedeemCompsCompleted(this, new RedeemCompsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/VoidAwards", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool VoidAwards(int Acct, int TranId) {
            object[] results = this.Invoke("VoidAwards", new object[] {
                        Acct,
                        TranId});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginVoidAwards(int Acct, int TranId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("VoidAwards", new object[] {
                        Acct,
                        TranId}, callback, asyncState);
        }
        
        public bool EndVoidAwards(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void VoidAwardsAsync(int Acct, int TranId) {
            this.VoidAwardsAsync(Acct, TranId, null);
        }
        
        public void VoidAwardsAsync(int Acct, int TranId, object userState) {
            if ((this.VoidAwardsOperationCompleted == null)) {
                this.VoidAwardsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVoidAwardsOperationCompleted);
            }
            this.InvokeAsync("VoidAwards", new object[] {
                        Acct,
                        TranId}, this.VoidAwardsOperationCompleted, userState);
        }
        
        private void OnVoidAwardsOperationCompleted(object arg) {
            if ((this.VoidAwardsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.VoidAwardsCompleted(this, new VoidAwardsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/VoidAwardSettlement", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool VoidAwardSettlement(int TranId, int Acct, out PlayerResponse pResponse) {
            object[] results = this.Invoke("VoidAwardSettlement", new object[] {
                        TranId,
                        Acct});
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginVoidAwardSettlement(int TranId, int Acct, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("VoidAwardSettlement", new object[] {
                        TranId,
                        Acct}, callback, asyncState);
        }
        
        public bool EndVoidAwardSettlement(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void VoidAwardSettlementAsync(int TranId, int Acct) {
            this.VoidAwardSettlementAsync(TranId, Acct, null);
        }
        
        public void VoidAwardSettlementAsync(int TranId, int Acct, object userState) {
            if ((this.VoidAwardSettlementOperationCompleted == null)) {
                this.VoidAwardSettlementOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVoidAwardSettlementOperationCompleted);
            }
            this.InvokeAsync("VoidAwardSettlement", new object[] {
                        TranId,
                        Acct}, this.VoidAwardSettlementOperationCompleted, userState);
        }
        
        private void OnVoidAwardSettlementOperationCompleted(object arg) {
            if ((this.VoidAwardSettlementCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.VoidAwardSettlementCompleted(this, new VoidAwardSettlementCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/GetPlayerRatings", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetPlayerRatings(int Acct, System.DateTime GamingDt, string LocnCode) {
            object[] results = this.Invoke("GetPlayerRatings", new object[] {
                        Acct,
                        GamingDt,
                        LocnCode});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetPlayerRatings(int Acct, System.DateTime GamingDt, string LocnCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPlayerRatings", new object[] {
                        Acct,
                        GamingDt,
                        LocnCode}, callback, asyncState);
        }
        
        public System.Data.DataSet EndGetPlayerRatings(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void GetPlayerRatingsAsync(int Acct, System.DateTime GamingDt, string LocnCode) {
            this.GetPlayerRatingsAsync(Acct, GamingDt, LocnCode, null);
        }
        
        public void GetPlayerRatingsAsync(int Acct, System.DateTime GamingDt, string LocnCode, object userState) {
            if ((this.GetPlayerRatingsOperationCompleted == null)) {
                this.GetPlayerRatingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPlayerRatingsOperationCompleted);
            }
            this.InvokeAsync("GetPlayerRatings", new object[] {
                        Acct,
                        GamingDt,
                        LocnCode}, this.GetPlayerRatingsOperationCompleted, userState);
        }
        
        private void OnGetPlayerRatingsOperationCompleted(object arg) {
            if ((this.GetPlayerRatingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPlayerRatingsCompleted(this, new GetPlayerRatingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/ValidatePIN", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ValidatePIN(int account, string PIN) {
            object[] results = this.Invoke("ValidatePIN", new object[] {
                        account,
                        PIN});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginValidatePIN(int account, string PIN, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ValidatePIN", new object[] {
                        account,
                        PIN}, callback, asyncState);
        }
        
        public bool EndValidatePIN(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void ValidatePINAsync(int account, string PIN) {
            this.ValidatePINAsync(account, PIN, null);
        }
        
        public void ValidatePINAsync(int account, string PIN, object userState) {
            if ((this.ValidatePINOperationCompleted == null)) {
                this.ValidatePINOperationCompleted = new System.Threading.SendOrPostCallback(this.OnValidatePINOperationCompleted);
            }
            this.InvokeAsync("ValidatePIN", new object[] {
                        account,
                        PIN}, this.ValidatePINOperationCompleted, userState);
        }
        
        private void OnValidatePINOperationCompleted(object arg) {
            if ((this.ValidatePINCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ValidatePINCompleted(this, new ValidatePINCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/ChangePIN", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ChangePIN(int account, string newPIN, string oldPIN, bool isValidateOldPin) {
            object[] results = this.Invoke("ChangePIN", new object[] {
                        account,
                        newPIN,
                        oldPIN,
                        isValidateOldPin});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginChangePIN(int account, string newPIN, string oldPIN, bool isValidateOldPin, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ChangePIN", new object[] {
                        account,
                        newPIN,
                        oldPIN,
                        isValidateOldPin}, callback, asyncState);
        }
        
        public bool EndChangePIN(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void ChangePINAsync(int account, string newPIN, string oldPIN, bool isValidateOldPin) {
            this.ChangePINAsync(account, newPIN, oldPIN, isValidateOldPin, null);
        }
        
        public void ChangePINAsync(int account, string newPIN, string oldPIN, bool isValidateOldPin, object userState) {
            if ((this.ChangePINOperationCompleted == null)) {
                this.ChangePINOperationCompleted = new System.Threading.SendOrPostCallback(this.OnChangePINOperationCompleted);
            }
            this.InvokeAsync("ChangePIN", new object[] {
                        account,
                        newPIN,
                        oldPIN,
                        isValidateOldPin}, this.ChangePINOperationCompleted, userState);
        }
        
        private void OnChangePINOperationCompleted(object arg) {
            if ((this.ChangePINCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ChangePINCompleted(this, new ChangePINCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/GetGamingActivity", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetGamingActivity(int account, System.DateTime startDtm, System.DateTime endDtm) {
            object[] results = this.Invoke("GetGamingActivity", new object[] {
                        account,
                        startDtm,
                        endDtm});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetGamingActivity(int account, System.DateTime startDtm, System.DateTime endDtm, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetGamingActivity", new object[] {
                        account,
                        startDtm,
                        endDtm}, callback, asyncState);
        }
        
        public System.Data.DataSet EndGetGamingActivity(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void GetGamingActivityAsync(int account, System.DateTime startDtm, System.DateTime endDtm) {
            this.GetGamingActivityAsync(account, startDtm, endDtm, null);
        }
        
        public void GetGamingActivityAsync(int account, System.DateTime startDtm, System.DateTime endDtm, object userState) {
            if ((this.GetGamingActivityOperationCompleted == null)) {
                this.GetGamingActivityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGamingActivityOperationCompleted);
            }
            this.InvokeAsync("GetGamingActivity", new object[] {
                        account,
                        startDtm,
                        endDtm}, this.GetGamingActivityOperationCompleted, userState);
        }
        
        private void OnGetGamingActivityOperationCompleted(object arg) {
            if ((this.GetGamingActivityCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGamingActivityCompleted(this, new GetGamingActivityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/GetKioskPrizes", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetKioskPrizes(bool isActivePrizesOnly) {
            object[] results = this.Invoke("GetKioskPrizes", new object[] {
                        isActivePrizesOnly});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetKioskPrizes(bool isActivePrizesOnly, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetKioskPrizes", new object[] {
                        isActivePrizesOnly}, callback, asyncState);
        }
        
        public System.Data.DataSet EndGetKioskPrizes(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void GetKioskPrizesAsync(bool isActivePrizesOnly) {
            this.GetKioskPrizesAsync(isActivePrizesOnly, null);
        }
        
        public void GetKioskPrizesAsync(bool isActivePrizesOnly, object userState) {
            if ((this.GetKioskPrizesOperationCompleted == null)) {
                this.GetKioskPrizesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetKioskPrizesOperationCompleted);
            }
            this.InvokeAsync("GetKioskPrizes", new object[] {
                        isActivePrizesOnly}, this.GetKioskPrizesOperationCompleted, userState);
        }
        
        private void OnGetKioskPrizesOperationCompleted(object arg) {
            if ((this.GetKioskPrizesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetKioskPrizesCompleted(this, new GetKioskPrizesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/GetTableBuyin", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetTableBuyin(System.DateTime startDtm, System.DateTime endDtm, string GameId, string LocnId, string AreaId) {
            object[] results = this.Invoke("GetTableBuyin", new object[] {
                        startDtm,
                        endDtm,
                        GameId,
                        LocnId,
                        AreaId});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetTableBuyin(System.DateTime startDtm, System.DateTime endDtm, string GameId, string LocnId, string AreaId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTableBuyin", new object[] {
                        startDtm,
                        endDtm,
                        GameId,
                        LocnId,
                        AreaId}, callback, asyncState);
        }
        
        public string EndGetTableBuyin(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetTableBuyinAsync(System.DateTime startDtm, System.DateTime endDtm, string GameId, string LocnId, string AreaId) {
            this.GetTableBuyinAsync(startDtm, endDtm, GameId, LocnId, AreaId, null);
        }
        
        public void GetTableBuyinAsync(System.DateTime startDtm, System.DateTime endDtm, string GameId, string LocnId, string AreaId, object userState) {
            if ((this.GetTableBuyinOperationCompleted == null)) {
                this.GetTableBuyinOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTableBuyinOperationCompleted);
            }
            this.InvokeAsync("GetTableBuyin", new object[] {
                        startDtm,
                        endDtm,
                        GameId,
                        LocnId,
                        AreaId}, this.GetTableBuyinOperationCompleted, userState);
        }
        
        private void OnGetTableBuyinOperationCompleted(object arg) {
            if ((this.GetTableBuyinCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTableBuyinCompleted(this, new GetTableBuyinCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/GetSlotBuyin", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetSlotBuyin(System.DateTime startDtm, System.DateTime endDtm, string GameId, string LocnId) {
            object[] results = this.Invoke("GetSlotBuyin", new object[] {
                        startDtm,
                        endDtm,
                        GameId,
                        LocnId});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetSlotBuyin(System.DateTime startDtm, System.DateTime endDtm, string GameId, string LocnId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSlotBuyin", new object[] {
                        startDtm,
                        endDtm,
                        GameId,
                        LocnId}, callback, asyncState);
        }
        
        public string EndGetSlotBuyin(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetSlotBuyinAsync(System.DateTime startDtm, System.DateTime endDtm, string GameId, string LocnId) {
            this.GetSlotBuyinAsync(startDtm, endDtm, GameId, LocnId, null);
        }
        
        public void GetSlotBuyinAsync(System.DateTime startDtm, System.DateTime endDtm, string GameId, string LocnId, object userState) {
            if ((this.GetSlotBuyinOperationCompleted == null)) {
                this.GetSlotBuyinOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSlotBuyinOperationCompleted);
            }
            this.InvokeAsync("GetSlotBuyin", new object[] {
                        startDtm,
                        endDtm,
                        GameId,
                        LocnId}, this.GetSlotBuyinOperationCompleted, userState);
        }
        
        private void OnGetSlotBuyinOperationCompleted(object arg) {
            if ((this.GetSlotBuyinCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSlotBuyinCompleted(this, new GetSlotBuyinCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/GetTaxDocsByEmp", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetTaxDocsByEmp(System.DateTime startDtm, System.DateTime endDtm, string EmpId) {
            object[] results = this.Invoke("GetTaxDocsByEmp", new object[] {
                        startDtm,
                        endDtm,
                        EmpId});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetTaxDocsByEmp(System.DateTime startDtm, System.DateTime endDtm, string EmpId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTaxDocsByEmp", new object[] {
                        startDtm,
                        endDtm,
                        EmpId}, callback, asyncState);
        }
        
        public string EndGetTaxDocsByEmp(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetTaxDocsByEmpAsync(System.DateTime startDtm, System.DateTime endDtm, string EmpId) {
            this.GetTaxDocsByEmpAsync(startDtm, endDtm, EmpId, null);
        }
        
        public void GetTaxDocsByEmpAsync(System.DateTime startDtm, System.DateTime endDtm, string EmpId, object userState) {
            if ((this.GetTaxDocsByEmpOperationCompleted == null)) {
                this.GetTaxDocsByEmpOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTaxDocsByEmpOperationCompleted);
            }
            this.InvokeAsync("GetTaxDocsByEmp", new object[] {
                        startDtm,
                        endDtm,
                        EmpId}, this.GetTaxDocsByEmpOperationCompleted, userState);
        }
        
        private void OnGetTaxDocsByEmpOperationCompleted(object arg) {
            if ((this.GetTaxDocsByEmpCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTaxDocsByEmpCompleted(this, new GetTaxDocsByEmpCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/GetTaxDocsByDate", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetTaxDocsByDate(System.DateTime startDtm, System.DateTime endDtm) {
            object[] results = this.Invoke("GetTaxDocsByDate", new object[] {
                        startDtm,
                        endDtm});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetTaxDocsByDate(System.DateTime startDtm, System.DateTime endDtm, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTaxDocsByDate", new object[] {
                        startDtm,
                        endDtm}, callback, asyncState);
        }
        
        public string EndGetTaxDocsByDate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetTaxDocsByDateAsync(System.DateTime startDtm, System.DateTime endDtm) {
            this.GetTaxDocsByDateAsync(startDtm, endDtm, null);
        }
        
        public void GetTaxDocsByDateAsync(System.DateTime startDtm, System.DateTime endDtm, object userState) {
            if ((this.GetTaxDocsByDateOperationCompleted == null)) {
                this.GetTaxDocsByDateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTaxDocsByDateOperationCompleted);
            }
            this.InvokeAsync("GetTaxDocsByDate", new object[] {
                        startDtm,
                        endDtm}, this.GetTaxDocsByDateOperationCompleted, userState);
        }
        
        private void OnGetTaxDocsByDateOperationCompleted(object arg) {
            if ((this.GetTaxDocsByDateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTaxDocsByDateCompleted(this, new GetTaxDocsByDateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/GetTableAccountingInfo", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetTableAccountingInfo(System.DateTime startDtm, System.DateTime endDtm) {
            object[] results = this.Invoke("GetTableAccountingInfo", new object[] {
                        startDtm,
                        endDtm});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetTableAccountingInfo(System.DateTime startDtm, System.DateTime endDtm, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTableAccountingInfo", new object[] {
                        startDtm,
                        endDtm}, callback, asyncState);
        }
        
        public string EndGetTableAccountingInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetTableAccountingInfoAsync(System.DateTime startDtm, System.DateTime endDtm) {
            this.GetTableAccountingInfoAsync(startDtm, endDtm, null);
        }
        
        public void GetTableAccountingInfoAsync(System.DateTime startDtm, System.DateTime endDtm, object userState) {
            if ((this.GetTableAccountingInfoOperationCompleted == null)) {
                this.GetTableAccountingInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTableAccountingInfoOperationCompleted);
            }
            this.InvokeAsync("GetTableAccountingInfo", new object[] {
                        startDtm,
                        endDtm}, this.GetTableAccountingInfoOperationCompleted, userState);
        }
        
        private void OnGetTableAccountingInfoOperationCompleted(object arg) {
            if ((this.GetTableAccountingInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTableAccountingInfoCompleted(this, new GetTableAccountingInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/GetCreditInfo", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetCreditInfo(System.DateTime startDtm, System.DateTime endDtm, int acct) {
            object[] results = this.Invoke("GetCreditInfo", new object[] {
                        startDtm,
                        endDtm,
                        acct});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetCreditInfo(System.DateTime startDtm, System.DateTime endDtm, int acct, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCreditInfo", new object[] {
                        startDtm,
                        endDtm,
                        acct}, callback, asyncState);
        }
        
        public string EndGetCreditInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetCreditInfoAsync(System.DateTime startDtm, System.DateTime endDtm, int acct) {
            this.GetCreditInfoAsync(startDtm, endDtm, acct, null);
        }
        
        public void GetCreditInfoAsync(System.DateTime startDtm, System.DateTime endDtm, int acct, object userState) {
            if ((this.GetCreditInfoOperationCompleted == null)) {
                this.GetCreditInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCreditInfoOperationCompleted);
            }
            this.InvokeAsync("GetCreditInfo", new object[] {
                        startDtm,
                        endDtm,
                        acct}, this.GetCreditInfoOperationCompleted, userState);
        }
        
        private void OnGetCreditInfoOperationCompleted(object arg) {
            if ((this.GetCreditInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCreditInfoCompleted(this, new GetCreditInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/GetPointsConvRate", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public double GetPointsConvRate() {
            object[] results = this.Invoke("GetPointsConvRate", new object[0]);
            return ((double)(results[0]));
        }
        
        public System.IAsyncResult BeginGetPointsConvRate(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPointsConvRate", new object[0], callback, asyncState);
        }
        
        public double EndGetPointsConvRate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((double)(results[0]));
        }
        
        public void GetPointsConvRateAsync() {
            this.GetPointsConvRateAsync(null);
        }
        
        public void GetPointsConvRateAsync(object userState) {
            if ((this.GetPointsConvRateOperationCompleted == null)) {
                this.GetPointsConvRateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPointsConvRateOperationCompleted);
            }
            this.InvokeAsync("GetPointsConvRate", new object[0], this.GetPointsConvRateOperationCompleted, userState);
        }
        
        private void OnGetPointsConvRateOperationCompleted(object arg) {
            if ((this.GetPointsConvRateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPointsConvRateCompleted(this, new GetPointsConvRateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/CreditPromo", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public double CreditPromo(string transactionID, string accountID, AwardBy awardBy, double value, out PlayerResponse pResponse) {
            object[] results = this.Invoke("CreditPromo", new object[] {
                        transactionID,
                        accountID,
                        awardBy,
                        value});
            pResponse = ((PlayerResponse)(results[1]));
            return ((double)(results[0]));
        }
        
        public System.IAsyncResult BeginCreditPromo(string transactionID, string accountID, AwardBy awardBy, double value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreditPromo", new object[] {
                        transactionID,
                        accountID,
                        awardBy,
                        value}, callback, asyncState);
        }
        
        public double EndCreditPromo(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((double)(results[0]));
        }
        
        public void CreditPromoAsync(string transactionID, string accountID, AwardBy awardBy, double value) {
            this.CreditPromoAsync(transactionID, accountID, awardBy, value, null);
        }
        
        public void CreditPromoAsync(string transactionID, string accountID, AwardBy awardBy, double value, object userState) {
            if ((this.CreditPromoOperationCompleted == null)) {
                this.CreditPromoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreditPromoOperationCompleted);
            }
            this.InvokeAsync("CreditPromo", new object[] {
                        transactionID,
                        accountID,
                        awardBy,
                        value}, this.CreditPromoOperationCompleted, userState);
        }
        
        private void OnCreditPromoOperationCompleted(object arg) {
            if ((this.CreditPromoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreditPromoCompleted(this, new CreditPromoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/CreditComps", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public double CreditComps(string transactionID, string accountID, AwardBy awardBy, double value, out PlayerResponse pResponse) {
            object[] results = this.Invoke("CreditComps", new object[] {
                        transactionID,
                        accountID,
                        awardBy,
                        value});
            pResponse = ((PlayerResponse)(results[1]));
            return ((double)(results[0]));
        }
        
        public System.IAsyncResult BeginCreditComps(string transactionID, string accountID, AwardBy awardBy, double value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreditComps", new object[] {
                        transactionID,
                        accountID,
                        awardBy,
                        value}, callback, asyncState);
        }
        
        public double EndCreditComps(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((double)(results[0]));
        }
        
        public void CreditCompsAsync(string transactionID, string accountID, AwardBy awardBy, double value) {
            this.CreditCompsAsync(transactionID, accountID, awardBy, value, null);
        }
        
        public void CreditCompsAsync(string transactionID, string accountID, AwardBy awardBy, double value, object userState) {
            if ((this.CreditCompsOperationCompleted == null)) {
                this.CreditCompsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreditCompsOperationCompleted);
            }
            this.InvokeAsync("CreditComps", new object[] {
                        transactionID,
                        accountID,
                        awardBy,
                        value}, this.CreditCompsOperationCompleted, userState);
        }
        
        private void OnCreditCompsOperationCompleted(object arg) {
            if ((this.CreditCompsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreditCompsCompleted(this, new CreditCompsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/RedeemFreeParking", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RedeemParkingStatus RedeemFreeParking(int PlayerAccount) {
            object[] results = this.Invoke("RedeemFreeParking", new object[] {
                        PlayerAccount});
            return ((RedeemParkingStatus)(results[0]));
        }
        
        public System.IAsyncResult BeginRedeemFreeParking(int PlayerAccount, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RedeemFreeParking", new object[] {
                        PlayerAccount}, callback, asyncState);
        }
        
        public RedeemParkingStatus EndRedeemFreeParking(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RedeemParkingStatus)(results[0]));
        }
        
        public void RedeemFreeParkingAsync(int PlayerAccount) {
            this.RedeemFreeParkingAsync(PlayerAccount, null);
        }
        
        public void RedeemFreeParkingAsync(int PlayerAccount, object userState) {
            if ((this.RedeemFreeParkingOperationCompleted == null)) {
                this.RedeemFreeParkingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRedeemFreeParkingOperationCompleted);
            }
            this.InvokeAsync("RedeemFreeParking", new object[] {
                        PlayerAccount}, this.RedeemFreeParkingOperationCompleted, userState);
        }
        
        private void OnRedeemFreeParkingOperationCompleted(object arg) {
            if ((this.RedeemFreeParkingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RedeemFreeParkingCompleted(this, new RedeemFreeParkingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
