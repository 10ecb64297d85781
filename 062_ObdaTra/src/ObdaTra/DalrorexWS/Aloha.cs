namespace ObdaTra.DalrorexWS {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AlohaSoap", Namespace="http://CMP12UGI.org/")]
    public class Aloha : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetPlayerInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback RedeemFreeParkingOperationCompleted;
        
        private System.Threading.SendOrPostCallback AuthorizeCompPrizeOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreditCompsOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreditPointsOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreditPromoOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAuthorizedAmountOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPlayerAcctBalanceOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPointsConvRateOperationCompleted;
        
        private System.Threading.SendOrPostCallback RedeemCompsPosOperationCompleted;
        
        private System.Threading.SendOrPostCallback RedeemCompsOperationCompleted;
        
        private System.Threading.SendOrPostCallback RedeemPointPrizeOperationCompleted;
        
        private System.Threading.SendOrPostCallback RedeemPromoOperationCompleted;
        
        private System.Threading.SendOrPostCallback RedeemPromoPrizeOperationCompleted;
        
        private System.Threading.SendOrPostCallback RedeemPromos2PosOperationCompleted;
        
        private System.Threading.SendOrPostCallback RedeemPromosPosOperationCompleted;
        
        private System.Threading.SendOrPostCallback SettleAwardOperationCompleted;
        
        private System.Threading.SendOrPostCallback VoidAwardSettlementOperationCompleted;
        
        private System.Threading.SendOrPostCallback VoidAwardsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetOpenAwardsbyListOperationCompleted;
        
        public Aloha() {
            this.Url = "http://10.20.26.109/CMP12UGIOneCard/Aloha.asmx";
        }
        
        public event GetPlayerInfoCompletedEventHandler GetPlayerInfoCompleted;
        
        public event RedeemFreeParkingCompletedEventHandler RedeemFreeParkingCompleted;
        
        public event AuthorizeCompPrizeCompletedEventHandler AuthorizeCompPrizeCompleted;
        
        public event CreditCompsCompletedEventHandler CreditCompsCompleted;
        
        public event CreditPointsCompletedEventHandler CreditPointsCompleted;
        
        public event CreditPromoCompletedEventHandler CreditPromoCompleted;
        
        public event GetAuthorizedAmountCompletedEventHandler GetAuthorizedAmountCompleted;
        
        public event GetPlayerAcctBalanceCompletedEventHandler GetPlayerAcctBalanceCompleted;
        
        public event GetPointsConvRateCompletedEventHandler GetPointsConvRateCompleted;
        
        public event RedeemCompsPosCompletedEventHandler RedeemCompsPosCompleted;
        
        public event RedeemCompsCompletedEventHandler RedeemCompsCompleted;
        
        public event RedeemPointPrizeCompletedEventHandler RedeemPointPrizeCompleted;
        
        public event RedeemPromoCompletedEventHandler RedeemPromoCompleted;
        
        public event RedeemPromoPrizeCompletedEventHandler RedeemPromoPrizeCompleted;
        
        public event RedeemPromos2PosCompletedEventHandler RedeemPromos2PosCompleted;
        
        public event RedeemPromosPosCompletedEventHandler RedeemPromosPosCompleted;
        
        public event SettleAwardCompletedEventHandler SettleAwardCompleted;
        
        public event VoidAwardSettlementCompletedEventHandler VoidAwardSettlementCompleted;
        
        public event VoidAwardsCompletedEventHandler VoidAwardsCompleted;
        
        public event GetOpenAwardsbyListCompletedEventHandler GetOpenAwardsbyListCompleted;
        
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/RedeemFreeParking", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RedeemParkingStatus RedeemFreeParking(string Acct, string Outlet) {
            object[] results = this.Invoke("RedeemFreeParking", new object[] {
                        Acct,
                        Outlet});
            return ((RedeemParkingStatus)(results[0]));
        }
        
        public System.IAsyncResult BeginRedeemFreeParking(string Acct, string Outlet, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RedeemFreeParking", new object[] {
                        Acct,
                        Outlet}, callback, asyncState);
        }
        
        public RedeemParkingStatus EndRedeemFreeParking(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RedeemParkingStatus)(results[0]));
        }
        
        public void RedeemFreeParkingAsync(string Acct, string Outlet) {
            this.RedeemFreeParkingAsync(Acct, Outlet, null);
        }
        
        public void RedeemFreeParkingAsync(string Acct, string Outlet, object userState) {
            if ((this.RedeemFreeParkingOperationCompleted == null)) {
                this.RedeemFreeParkingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRedeemFreeParkingOperationCompleted);
            }
            this.InvokeAsync("RedeemFreeParking", new object[] {
                        Acct,
                        Outlet}, this.RedeemFreeParkingOperationCompleted, userState);
        }
        
        private void OnRedeemFreeParkingOperationCompleted(object arg) {
            if ((this.RedeemFreeParkingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RedeemFreeParkingCompleted(this, new RedeemFreeParkingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/AuthorizeCompPrize", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AuthorizeCompPrize(string prizeId, string Acct, int quantity, string authEmpId) {
            object[] results = this.Invoke("AuthorizeCompPrize", new object[] {
                        prizeId,
                        Acct,
                        quantity,
                        authEmpId});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginAuthorizeCompPrize(string prizeId, string Acct, int quantity, string authEmpId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AuthorizeCompPrize", new object[] {
                        prizeId,
                        Acct,
                        quantity,
                        authEmpId}, callback, asyncState);
        }
        
        public bool EndAuthorizeCompPrize(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void AuthorizeCompPrizeAsync(string prizeId, string Acct, int quantity, string authEmpId) {
            this.AuthorizeCompPrizeAsync(prizeId, Acct, quantity, authEmpId, null);
        }
        
        public void AuthorizeCompPrizeAsync(string prizeId, string Acct, int quantity, string authEmpId, object userState) {
            if ((this.AuthorizeCompPrizeOperationCompleted == null)) {
                this.AuthorizeCompPrizeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAuthorizeCompPrizeOperationCompleted);
            }
            this.InvokeAsync("AuthorizeCompPrize", new object[] {
                        prizeId,
                        Acct,
                        quantity,
                        authEmpId}, this.AuthorizeCompPrizeOperationCompleted, userState);
        }
        
        private void OnAuthorizeCompPrizeOperationCompleted(object arg) {
            if ((this.AuthorizeCompPrizeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AuthorizeCompPrizeCompleted(this, new AuthorizeCompPrizeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/CreditComps", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public double CreditComps(long transactionID, string Acct, AwardBy awardBy, double value, out PlayerResponse pResponse) {
            object[] results = this.Invoke("CreditComps", new object[] {
                        transactionID,
                        Acct,
                        awardBy,
                        value});
            pResponse = ((PlayerResponse)(results[1]));
            return ((double)(results[0]));
        }
        
        public System.IAsyncResult BeginCreditComps(long transactionID, string Acct, AwardBy awardBy, double value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreditComps", new object[] {
                        transactionID,
                        Acct,
                        awardBy,
                        value}, callback, asyncState);
        }
        
        public double EndCreditComps(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((double)(results[0]));
        }
        
        public void CreditCompsAsync(long transactionID, string Acct, AwardBy awardBy, double value) {
            this.CreditCompsAsync(transactionID, Acct, awardBy, value, null);
        }
        
        public void CreditCompsAsync(long transactionID, string Acct, AwardBy awardBy, double value, object userState) {
            if ((this.CreditCompsOperationCompleted == null)) {
                this.CreditCompsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreditCompsOperationCompleted);
            }
            this.InvokeAsync("CreditComps", new object[] {
                        transactionID,
                        Acct,
                        awardBy,
                        value}, this.CreditCompsOperationCompleted, userState);
        }
        
        private void OnCreditCompsOperationCompleted(object arg) {
            if ((this.CreditCompsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreditCompsCompleted(this, new CreditCompsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/CreditPoints", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int CreditPoints(long transactionID, string Acct, AwardBy awardBy, double value, out PlayerResponse pResponse) {
            object[] results = this.Invoke("CreditPoints", new object[] {
                        transactionID,
                        Acct,
                        awardBy,
                        value});
            pResponse = ((PlayerResponse)(results[1]));
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginCreditPoints(long transactionID, string Acct, AwardBy awardBy, double value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreditPoints", new object[] {
                        transactionID,
                        Acct,
                        awardBy,
                        value}, callback, asyncState);
        }
        
        public int EndCreditPoints(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((int)(results[0]));
        }
        
        public void CreditPointsAsync(long transactionID, string Acct, AwardBy awardBy, double value) {
            this.CreditPointsAsync(transactionID, Acct, awardBy, value, null);
        }
        
        public void CreditPointsAsync(long transactionID, string Acct, AwardBy awardBy, double value, object userState) {
            if ((this.CreditPointsOperationCompleted == null)) {
                this.CreditPointsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreditPointsOperationCompleted);
            }
            this.InvokeAsync("CreditPoints", new object[] {
                        transactionID,
                        Acct,
                        awardBy,
                        value}, this.CreditPointsOperationCompleted, userState);
        }
        
        private void OnCreditPointsOperationCompleted(object arg) {
            if ((this.CreditPointsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreditPointsCompleted(this, new CreditPointsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/CreditPromo", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public double CreditPromo(long transactionID, string Acct, AwardBy awardBy, double value, out PlayerResponse pResponse) {
            object[] results = this.Invoke("CreditPromo", new object[] {
                        transactionID,
                        Acct,
                        awardBy,
                        value});
            pResponse = ((PlayerResponse)(results[1]));
            return ((double)(results[0]));
        }
        
        public System.IAsyncResult BeginCreditPromo(long transactionID, string Acct, AwardBy awardBy, double value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreditPromo", new object[] {
                        transactionID,
                        Acct,
                        awardBy,
                        value}, callback, asyncState);
        }
        
        public double EndCreditPromo(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((double)(results[0]));
        }
        
        public void CreditPromoAsync(long transactionID, string Acct, AwardBy awardBy, double value) {
            this.CreditPromoAsync(transactionID, Acct, awardBy, value, null);
        }
        
        public void CreditPromoAsync(long transactionID, string Acct, AwardBy awardBy, double value, object userState) {
            if ((this.CreditPromoOperationCompleted == null)) {
                this.CreditPromoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreditPromoOperationCompleted);
            }
            this.InvokeAsync("CreditPromo", new object[] {
                        transactionID,
                        Acct,
                        awardBy,
                        value}, this.CreditPromoOperationCompleted, userState);
        }
        
        private void OnCreditPromoOperationCompleted(object arg) {
            if ((this.CreditPromoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreditPromoCompleted(this, new CreditPromoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/GetAuthorizedAmount", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetAuthorizedAmount(long transactionID, out PlayerResponse pResponse) {
            object[] results = this.Invoke("GetAuthorizedAmount", new object[] {
                        transactionID});
            pResponse = ((PlayerResponse)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAuthorizedAmount(long transactionID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAuthorizedAmount", new object[] {
                        transactionID}, callback, asyncState);
        }
        
        public System.Data.DataSet EndGetAuthorizedAmount(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void GetAuthorizedAmountAsync(long transactionID) {
            this.GetAuthorizedAmountAsync(transactionID, null);
        }
        
        public void GetAuthorizedAmountAsync(long transactionID, object userState) {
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/GetPlayerAcctBalance", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetPlayerAcctBalance(string Acct, out PlayerResponse pResponse) {
            object[] results = this.Invoke("GetPlayerAcctBalance", new object[] {
                        Acct});
            pResponse = ((PlayerResponse)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetPlayerAcctBalance(string Acct, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPlayerAcctBalance", new object[] {
                        Acct}, callback, asyncState);
        }
        
        public System.Data.DataSet EndGetPlayerAcctBalance(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void GetPlayerAcctBalanceAsync(string Acct) {
            this.GetPlayerAcctBalanceAsync(Acct, null);
        }
        
        public void GetPlayerAcctBalanceAsync(string Acct, object userState) {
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/RedeemCompsPos", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RedeemCompsPos(string Acct, double value, string Outlet, out PlayerResponse pResponse) {
            object[] results = this.Invoke("RedeemCompsPos", new object[] {
                        Acct,
                        value,
                        Outlet});
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginRedeemCompsPos(string Acct, double value, string Outlet, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RedeemCompsPos", new object[] {
                        Acct,
                        value,
                        Outlet}, callback, asyncState);
        }
        
        public bool EndRedeemCompsPos(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void RedeemCompsPosAsync(string Acct, double value, string Outlet) {
            this.RedeemCompsPosAsync(Acct, value, Outlet, null);
        }
        
        public void RedeemCompsPosAsync(string Acct, double value, string Outlet, object userState) {
            if ((this.RedeemCompsPosOperationCompleted == null)) {
                this.RedeemCompsPosOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRedeemCompsPosOperationCompleted);
            }
            this.InvokeAsync("RedeemCompsPos", new object[] {
                        Acct,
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
        public bool RedeemComps(long transactionID, string Acct, double value, out PlayerResponse pResponse) {
            object[] results = this.Invoke("RedeemComps", new object[] {
                        transactionID,
                        Acct,
                        value});
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginRedeemComps(long transactionID, string Acct, double value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RedeemComps", new object[] {
                        transactionID,
                        Acct,
                        value}, callback, asyncState);
        }
        
        public bool EndRedeemComps(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void RedeemCompsAsync(long transactionID, string Acct, double value) {
            this.RedeemCompsAsync(transactionID, Acct, value, null);
        }
        
        public void RedeemCompsAsync(long transactionID, string Acct, double value, object userState) {
            if ((this.RedeemCompsOperationCompleted == null)) {
                this.RedeemCompsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRedeemCompsOperationCompleted);
            }
            this.InvokeAsync("RedeemComps", new object[] {
                        transactionID,
                        Acct,
                        value}, this.RedeemCompsOperationCompleted, userState);
        }
        
        private void OnRedeemCompsOperationCompleted(object arg) {
            if ((this.RedeemCompsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RedeemCompsCompleted(this, new RedeemCompsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/RedeemPointPrize", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RedeemPointPrize(string prizeId, string Acct, int quantity, string authEmpId) {
            object[] results = this.Invoke("RedeemPointPrize", new object[] {
                        prizeId,
                        Acct,
                        quantity,
                        authEmpId});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginRedeemPointPrize(string prizeId, string Acct, int quantity, string authEmpId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RedeemPointPrize", new object[] {
                        prizeId,
                        Acct,
                        quantity,
                        authEmpId}, callback, asyncState);
        }
        
        public bool EndRedeemPointPrize(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void RedeemPointPrizeAsync(string prizeId, string Acct, int quantity, string authEmpId) {
            this.RedeemPointPrizeAsync(prizeId, Acct, quantity, authEmpId, null);
        }
        
        public void RedeemPointPrizeAsync(string prizeId, string Acct, int quantity, string authEmpId, object userState) {
            if ((this.RedeemPointPrizeOperationCompleted == null)) {
                this.RedeemPointPrizeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRedeemPointPrizeOperationCompleted);
            }
            this.InvokeAsync("RedeemPointPrize", new object[] {
                        prizeId,
                        Acct,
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
        public bool RedeemPromo(long transactionID, string Acct, double value, out PlayerResponse pResponse) {
            object[] results = this.Invoke("RedeemPromo", new object[] {
                        transactionID,
                        Acct,
                        value});
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginRedeemPromo(long transactionID, string Acct, double value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RedeemPromo", new object[] {
                        transactionID,
                        Acct,
                        value}, callback, asyncState);
        }
        
        public bool EndRedeemPromo(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void RedeemPromoAsync(long transactionID, string Acct, double value) {
            this.RedeemPromoAsync(transactionID, Acct, value, null);
        }
        
        public void RedeemPromoAsync(long transactionID, string Acct, double value, object userState) {
            if ((this.RedeemPromoOperationCompleted == null)) {
                this.RedeemPromoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRedeemPromoOperationCompleted);
            }
            this.InvokeAsync("RedeemPromo", new object[] {
                        transactionID,
                        Acct,
                        value}, this.RedeemPromoOperationCompleted, userState);
        }
        
        private void OnRedeemPromoOperationCompleted(object arg) {
            if ((this.RedeemPromoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RedeemPromoCompleted(this, new RedeemPromoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/RedeemPromoPrize", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RedeemPromoPrize(string prizeId, string Acct, int quantity, string authEmpId) {
            object[] results = this.Invoke("RedeemPromoPrize", new object[] {
                        prizeId,
                        Acct,
                        quantity,
                        authEmpId});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginRedeemPromoPrize(string prizeId, string Acct, int quantity, string authEmpId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RedeemPromoPrize", new object[] {
                        prizeId,
                        Acct,
                        quantity,
                        authEmpId}, callback, asyncState);
        }
        
        public bool EndRedeemPromoPrize(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void RedeemPromoPrizeAsync(string prizeId, string Acct, int quantity, string authEmpId) {
            this.RedeemPromoPrizeAsync(prizeId, Acct, quantity, authEmpId, null);
        }
        
        public void RedeemPromoPrizeAsync(string prizeId, string Acct, int quantity, string authEmpId, object userState) {
            if ((this.RedeemPromoPrizeOperationCompleted == null)) {
                this.RedeemPromoPrizeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRedeemPromoPrizeOperationCompleted);
            }
            this.InvokeAsync("RedeemPromoPrize", new object[] {
                        prizeId,
                        Acct,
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
        public bool RedeemPromos2Pos(string Acct, double value, string Outlet, out PlayerResponse pResponse) {
            object[] results = this.Invoke("RedeemPromos2Pos", new object[] {
                        Acct,
                        value,
                        Outlet});
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginRedeemPromos2Pos(string Acct, double value, string Outlet, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RedeemPromos2Pos", new object[] {
                        Acct,
                        value,
                        Outlet}, callback, asyncState);
        }
        
        public bool EndRedeemPromos2Pos(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void RedeemPromos2PosAsync(string Acct, double value, string Outlet) {
            this.RedeemPromos2PosAsync(Acct, value, Outlet, null);
        }
        
        public void RedeemPromos2PosAsync(string Acct, double value, string Outlet, object userState) {
            if ((this.RedeemPromos2PosOperationCompleted == null)) {
                this.RedeemPromos2PosOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRedeemPromos2PosOperationCompleted);
            }
            this.InvokeAsync("RedeemPromos2Pos", new object[] {
                        Acct,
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
        public bool RedeemPromosPos(string Acct, double value, string Outlet, out PlayerResponse pResponse) {
            object[] results = this.Invoke("RedeemPromosPos", new object[] {
                        Acct,
                        value,
                        Outlet});
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginRedeemPromosPos(string Acct, double value, string Outlet, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RedeemPromosPos", new object[] {
                        Acct,
                        value,
                        Outlet}, callback, asyncState);
        }
        
        public bool EndRedeemPromosPos(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void RedeemPromosPosAsync(string Acct, double value, string Outlet) {
            this.RedeemPromosPosAsync(Acct, value, Outlet, null);
        }
        
        public void RedeemPromosPosAsync(string Acct, double value, string Outlet, object userState) {
            if ((this.RedeemPromosPosOperationCompleted == null)) {
                this.RedeemPromosPosOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRedeemPromosPosOperationCompleted);
            }
            this.InvokeAsync("RedeemPromosPos", new object[] {
                        Acct,
                        value,
                        Outlet}, this.RedeemPromosPosOperationCompleted, userState);
        }
        
        private void OnRedeemPromosPosOperationCompleted(object arg) {
            if ((this.RedeemPromosPosCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RedeemPromosPosCompleted(this, new RedeemPromosPosCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/SettleAward", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public decimal SettleAward(long transactionID, string Acct, decimal awardUsed, out PlayerResponse pResponse) {
            object[] results = this.Invoke("SettleAward", new object[] {
                        transactionID,
                        Acct,
                        awardUsed});
            pResponse = ((PlayerResponse)(results[1]));
            return ((decimal)(results[0]));
        }
        
        public System.IAsyncResult BeginSettleAward(long transactionID, string Acct, decimal awardUsed, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SettleAward", new object[] {
                        transactionID,
                        Acct,
                        awardUsed}, callback, asyncState);
        }
        
        public decimal EndSettleAward(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((decimal)(results[0]));
        }
        
        public void SettleAwardAsync(long transactionID, string Acct, decimal awardUsed) {
            this.SettleAwardAsync(transactionID, Acct, awardUsed, null);
        }
        
        public void SettleAwardAsync(long transactionID, string Acct, decimal awardUsed, object userState) {
            if ((this.SettleAwardOperationCompleted == null)) {
                this.SettleAwardOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSettleAwardOperationCompleted);
            }
            this.InvokeAsync("SettleAward", new object[] {
                        transactionID,
                        Acct,
                        awardUsed}, this.SettleAwardOperationCompleted, userState);
        }
        
        private void OnSettleAwardOperationCompleted(object arg) {
            if ((this.SettleAwardCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SettleAwardCompleted(this, new SettleAwardCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/VoidAwardSettlement", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool VoidAwardSettlement(long transactionID, string Acct, out PlayerResponse pResponse) {
            object[] results = this.Invoke("VoidAwardSettlement", new object[] {
                        transactionID,
                        Acct});
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginVoidAwardSettlement(long transactionID, string Acct, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("VoidAwardSettlement", new object[] {
                        transactionID,
                        Acct}, callback, asyncState);
        }
        
        public bool EndVoidAwardSettlement(System.IAsyncResult asyncResult, out PlayerResponse pResponse) {
            object[] results = this.EndInvoke(asyncResult);
            pResponse = ((PlayerResponse)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void VoidAwardSettlementAsync(long transactionID, string Acct) {
            this.VoidAwardSettlementAsync(transactionID, Acct, null);
        }
        
        public void VoidAwardSettlementAsync(long transactionID, string Acct, object userState) {
            if ((this.VoidAwardSettlementOperationCompleted == null)) {
                this.VoidAwardSettlementOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVoidAwardSettlementOperationCompleted);
            }
            this.InvokeAsync("VoidAwardSettlement", new object[] {
                        transactionID,
                        Acct}, this.VoidAwardSettlementOperationCompleted, userState);
        }
        
        private void OnVoidAwardSettlementOperationCompleted(object arg) {
            if ((this.VoidAwardSettlementCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.VoidAwardSettlementCompleted(this, new VoidAwardSettlementCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/VoidAwards", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool VoidAwards(string Acct, long transactionID) {
            object[] results = this.Invoke("VoidAwards", new object[] {
                        Acct,
                        transactionID});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginVoidAwards(string Acct, long transactionID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("VoidAwards", new object[] {
                        Acct,
                        transactionID}, callback, asyncState);
        }
        
        public bool EndVoidAwards(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void VoidAwardsAsync(string Acct, long transactionID) {
            this.VoidAwardsAsync(Acct, transactionID, null);
        }
        
        public void VoidAwardsAsync(string Acct, long transactionID, object userState) {
            if ((this.VoidAwardsOperationCompleted == null)) {
                this.VoidAwardsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVoidAwardsOperationCompleted);
            }
            this.InvokeAsync("VoidAwards", new object[] {
                        Acct,
                        transactionID}, this.VoidAwardsOperationCompleted, userState);
        }
        
        private void OnVoidAwardsOperationCompleted(object arg) {
            if ((this.VoidAwardsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.VoidAwardsCompleted(this, new VoidAwardsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://CMP12UGI.org/GetOpenAwardsbyList", RequestNamespace="http://CMP12UGI.org/", ResponseNamespace="http://CMP12UGI.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PlayerOpenAwardResponse GetOpenAwardsbyList(string Acct) {
            object[] results = this.Invoke("GetOpenAwardsbyList", new object[] {
                        Acct});
            return ((PlayerOpenAwardResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginGetOpenAwardsbyList(string Acct, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetOpenAwardsbyList", new object[] {
                        Acct}, callback, asyncState);
        }
        
        public PlayerOpenAwardResponse EndGetOpenAwardsbyList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((PlayerOpenAwardResponse)(results[0]));
        }
        
        public void GetOpenAwardsbyListAsync(string Acct) {
            this.GetOpenAwardsbyListAsync(Acct, null);
        }
        
        public void GetOpenAwardsbyListAsync(string Acct, object userState) {
            if ((this.GetOpenAwardsbyListOperationCompleted == null)) {
                this.GetOpenAwardsbyListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetOpenAwardsbyListOperationCompleted);
            }
            this.InvokeAsync("GetOpenAwardsbyList", new object[] {
                        Acct}, this.GetOpenAwardsbyListOperationCompleted, userState);
        }
        
        private void OnGetOpenAwardsbyListOperationCompleted(object arg) {
            if ((this.GetOpenAwardsbyListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetOpenAwardsbyListCompleted(this, new GetOpenAwardsbyListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
