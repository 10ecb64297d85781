namespace ObdaTra.MemberLink_v14_5 {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="MemberLinkWSSoapBinding", Namespace="http://memberlink.ws.alohatechnologies.com/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Request))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Response))]
    public class MemberLinkWS : Microsoft.Web.Services3.WebServicesClientProtocol {
        
        private System.Threading.SendOrPostCallback getCheckDetailOperationCompleted;
        
        private System.Threading.SendOrPostCallback checkNetworkOperationCompleted;
        
        private System.Threading.SendOrPostCallback optOutOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCardBalanceOperationCompleted;
        
        private System.Threading.SendOrPostCallback getNewCardBatchIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCardStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback changeCardNumberOperationCompleted;
        
        private System.Threading.SendOrPostCallback getBonusPlanHistoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback optInOperationCompleted;
        
        private System.Threading.SendOrPostCallback getClaimCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback processDynamicCompDepositOperationCompleted;
        
        private System.Threading.SendOrPostCallback getBonusPlanStandingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback eMailExistsOperationCompleted;
        
        private System.Threading.SendOrPostCallback validatePassCodeOperationCompleted;
        
        private System.Threading.SendOrPostCallback eMailExistsAllOperationCompleted;
        
        private System.Threading.SendOrPostCallback addMemberProfileOperationCompleted;
        
        private System.Threading.SendOrPostCallback getMemberProfileOperationCompleted;
        
        private System.Threading.SendOrPostCallback combineAccountOperationCompleted;
        
        private System.Threading.SendOrPostCallback assignForgottenCardOperationCompleted;
        
        private System.Threading.SendOrPostCallback phoneNumberExistsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCreateNewCardStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCardNumberByPhoneOperationCompleted;
        
        private System.Threading.SendOrPostCallback phoneNumberExistsAllOperationCompleted;
        
        private System.Threading.SendOrPostCallback getDynamicCompBalanceOperationCompleted;
        
        private System.Threading.SendOrPostCallback combineAccountCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback getNewCardListOperationCompleted;
        
        private System.Threading.SendOrPostCallback createNewCardOperationCompleted;
        
        private System.Threading.SendOrPostCallback activateNewCardOperationCompleted;
        
        private System.Threading.SendOrPostCallback getDynamicCompConfigOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCardNumberByEmailOperationCompleted;
        
        private System.Threading.SendOrPostCallback validateEmailByPassCodeOperationCompleted;
        
        private System.Threading.SendOrPostCallback combineAccountGetParentOperationCompleted;
        
        private System.Threading.SendOrPostCallback setDeferRewardsSettingOperationCompleted;
        
        private System.Threading.SendOrPostCallback adjustCreditOperationCompleted;
        
        private System.Threading.SendOrPostCallback combineAccountGetChildrenOperationCompleted;
        
        private System.Threading.SendOrPostCallback deactivateNewCardOperationCompleted;
        
        private System.Threading.SendOrPostCallback unCombineAccountOperationCompleted;
        
        private System.Threading.SendOrPostCallback updateMemberProfileOperationCompleted;
        
        private System.Threading.SendOrPostCallback getSVHistoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback getDeferRewardsSettingOperationCompleted;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MemberLinkWS() {
            this.Url = "http://memberlinkws.alohaenterprise.com/insightws/MemberLinkWS";
        }

        public event getCheckDetailCompletedEventHandler getCheckDetailCompleted;
        
        public event checkNetworkCompletedEventHandler checkNetworkCompleted;

        public event optOutCompletedEventHandler optOutCompleted;
        
        public event getCardBalanceCompletedEventHandler getCardBalanceCompleted;
        
        public event getNewCardBatchIDCompletedEventHandler getNewCardBatchIDCompleted;
        
        public event getCardStatusCompletedEventHandler getCardStatusCompleted;
        
        public event changeCardNumberCompletedEventHandler changeCardNumberCompleted;
        
        public event getBonusPlanHistoryCompletedEventHandler getBonusPlanHistoryCompleted;
        
        public event optInCompletedEventHandler optInCompleted;

        public event getClaimCountCompletedEventHandler getClaimCountCompleted;
        
        public event processDynamicCompDepositCompletedEventHandler processDynamicCompDepositCompleted;

        public event getBonusPlanStandingsCompletedEventHandler getBonusPlanStandingsCompleted;
        
        public event eMailExistsCompletedEventHandler eMailExistsCompleted;
        
        public event validatePassCodeCompletedEventHandler validatePassCodeCompleted;
        
        public event eMailExistsAllCompletedEventHandler eMailExistsAllCompleted;
        
        public event addMemberProfileCompletedEventHandler addMemberProfileCompleted;
        
        public event getMemberProfileCompletedEventHandler getMemberProfileCompleted;
        
        public event combineAccountCompletedEventHandler combineAccountCompleted;
        
        public event assignForgottenCardCompletedEventHandler assignForgottenCardCompleted;
        
        public event phoneNumberExistsCompletedEventHandler phoneNumberExistsCompleted;

        public event getCreateNewCardStatusCompletedEventHandler getCreateNewCardStatusCompleted;
        
        public event getCardNumberByPhoneCompletedEventHandler getCardNumberByPhoneCompleted;
        
        public event phoneNumberExistsAllCompletedEventHandler phoneNumberExistsAllCompleted;
        
        public event getDynamicCompBalanceCompletedEventHandler getDynamicCompBalanceCompleted;
        
        public event combineAccountCountCompletedEventHandler combineAccountCountCompleted;
        
        public event getNewCardListCompletedEventHandler getNewCardListCompleted;
        
        public event createNewCardCompletedEventHandler createNewCardCompleted;
        
        public event activateNewCardCompletedEventHandler activateNewCardCompleted;

        public event getDynamicCompConfigCompletedEventHandler getDynamicCompConfigCompleted;
        
        public event getCardNumberByEmailCompletedEventHandler getCardNumberByEmailCompleted;
        
        public event validateEmailByPassCodeCompletedEventHandler validateEmailByPassCodeCompleted;
        
        public event combineAccountGetParentCompletedEventHandler combineAccountGetParentCompleted;
        
        public event setDeferRewardsSettingCompletedEventHandler setDeferRewardsSettingCompleted;
        
        public event adjustCreditCompletedEventHandler adjustCreditCompleted;
        
        public event combineAccountGetChildrenCompletedEventHandler combineAccountGetChildrenCompleted;
        
        public event deactivateNewCardCompletedEventHandler deactivateNewCardCompleted;
        
        public event unCombineAccountCompletedEventHandler unCombineAccountCompleted;
        
        public event updateMemberProfileCompletedEventHandler updateMemberProfileCompleted;
        
        public event getSVHistoryCompletedEventHandler getSVHistoryCompleted;

        public event getDeferRewardsSettingCompletedEventHandler getDeferRewardsSettingCompleted;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetCheckDetail", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GetCheckDetailResult getCheckDetail(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] GetCheckDetailRequest GetCheckDetailRequest) {
            object[] results = this.Invoke("getCheckDetail", new object[] {
                        GetCheckDetailRequest});
            return ((GetCheckDetailResult)(results[0]));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegingetCheckDetail(GetCheckDetailRequest GetCheckDetailRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getCheckDetail", new object[] {
                        GetCheckDetailRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetCheckDetailResult EndgetCheckDetail(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetCheckDetailResult)(results[0]));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getCheckDetailAsync(GetCheckDetailRequest GetCheckDetailRequest) {
            this.getCheckDetailAsync(GetCheckDetailRequest, null);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getCheckDetailAsync(GetCheckDetailRequest GetCheckDetailRequest, object userState) {
            if ((this.getCheckDetailOperationCompleted == null)) {
                this.getCheckDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCheckDetailOperationCompleted);
            }
            this.InvokeAsync("getCheckDetail", new object[] {
                        GetCheckDetailRequest}, this.getCheckDetailOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OngetCheckDetailOperationCompleted(object arg) {
            if ((this.getCheckDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCheckDetailCompleted(this, new getCheckDetailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("CheckNetworkResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CheckNetworkResult checkNetwork(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] CheckNetworkRequest CheckNetworkRequest) {
            object[] results = this.Invoke("checkNetwork", new object[] {
                        CheckNetworkRequest});
            return ((CheckNetworkResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegincheckNetwork(CheckNetworkRequest CheckNetworkRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("checkNetwork", new object[] {
                        CheckNetworkRequest}, callback, asyncState);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CheckNetworkResult EndcheckNetwork(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CheckNetworkResult)(results[0]));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void checkNetworkAsync(CheckNetworkRequest CheckNetworkRequest) {
            this.checkNetworkAsync(CheckNetworkRequest, null);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void checkNetworkAsync(CheckNetworkRequest CheckNetworkRequest, object userState) {
            if ((this.checkNetworkOperationCompleted == null)) {
                this.checkNetworkOperationCompleted = new System.Threading.SendOrPostCallback(this.OncheckNetworkOperationCompleted);
            }
            this.InvokeAsync("checkNetwork", new object[] {
                        CheckNetworkRequest}, this.checkNetworkOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OncheckNetworkOperationCompleted(object arg) {
            if ((this.checkNetworkCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.checkNetworkCompleted(this, new checkNetworkCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OptOutResult optOut(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] OptOutRequest optOutRequest) {
            object[] results = this.Invoke("optOut", new object[] {
                        optOutRequest});
            return ((OptOutResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BeginoptOut(OptOutRequest optOutRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("optOut", new object[] {
                        optOutRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public OptOutResult EndoptOut(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((OptOutResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void optOutAsync(OptOutRequest optOutRequest) {
            this.optOutAsync(optOutRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void optOutAsync(OptOutRequest optOutRequest, object userState) {
            if ((this.optOutOperationCompleted == null)) {
                this.optOutOperationCompleted = new System.Threading.SendOrPostCallback(this.OnoptOutOperationCompleted);
            }
            this.InvokeAsync("optOut", new object[] {
                        optOutRequest}, this.optOutOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnoptOutOperationCompleted(object arg) {
            if ((this.optOutCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.optOutCompleted(this, new optOutCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GetCardBalanceResult getCardBalance(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] GetCardBalanceRequest getCardBalanceRequest) {
            object[] results = this.Invoke("getCardBalance", new object[] {
                        getCardBalanceRequest});
            return ((GetCardBalanceResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegingetCardBalance(GetCardBalanceRequest getCardBalanceRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getCardBalance", new object[] {
                        getCardBalanceRequest}, callback, asyncState);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetCardBalanceResult EndgetCardBalance(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetCardBalanceResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getCardBalanceAsync(GetCardBalanceRequest getCardBalanceRequest) {
            this.getCardBalanceAsync(getCardBalanceRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getCardBalanceAsync(GetCardBalanceRequest getCardBalanceRequest, object userState) {
            if ((this.getCardBalanceOperationCompleted == null)) {
                this.getCardBalanceOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCardBalanceOperationCompleted);
            }
            this.InvokeAsync("getCardBalance", new object[] {
                        getCardBalanceRequest}, this.getCardBalanceOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OngetCardBalanceOperationCompleted(object arg) {
            if ((this.getCardBalanceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCardBalanceCompleted(this, new getCardBalanceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetNewCardBatchIDResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GetNewCardBatchIDResult getNewCardBatchID(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] GetNewCardBatchIDRequest GetNewCardBatchIDRequest) {
            object[] results = this.Invoke("getNewCardBatchID", new object[] {
                        GetNewCardBatchIDRequest});
            return ((GetNewCardBatchIDResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegingetNewCardBatchID(GetNewCardBatchIDRequest GetNewCardBatchIDRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getNewCardBatchID", new object[] {
                        GetNewCardBatchIDRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetNewCardBatchIDResult EndgetNewCardBatchID(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetNewCardBatchIDResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getNewCardBatchIDAsync(GetNewCardBatchIDRequest GetNewCardBatchIDRequest) {
            this.getNewCardBatchIDAsync(GetNewCardBatchIDRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getNewCardBatchIDAsync(GetNewCardBatchIDRequest GetNewCardBatchIDRequest, object userState) {
            if ((this.getNewCardBatchIDOperationCompleted == null)) {
                this.getNewCardBatchIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetNewCardBatchIDOperationCompleted);
            }
            this.InvokeAsync("getNewCardBatchID", new object[] {
                        GetNewCardBatchIDRequest}, this.getNewCardBatchIDOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OngetNewCardBatchIDOperationCompleted(object arg) {
            if ((this.getNewCardBatchIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getNewCardBatchIDCompleted(this, new getNewCardBatchIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GetCardStatusResult getCardStatus(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] GetCardStatusRequest getCardStatusRequest) {
            object[] results = this.Invoke("getCardStatus", new object[] {
                        getCardStatusRequest});
            return ((GetCardStatusResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegingetCardStatus(GetCardStatusRequest getCardStatusRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getCardStatus", new object[] {
                        getCardStatusRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetCardStatusResult EndgetCardStatus(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetCardStatusResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getCardStatusAsync(GetCardStatusRequest getCardStatusRequest) {
            this.getCardStatusAsync(getCardStatusRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getCardStatusAsync(GetCardStatusRequest getCardStatusRequest, object userState) {
            if ((this.getCardStatusOperationCompleted == null)) {
                this.getCardStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCardStatusOperationCompleted);
            }
            this.InvokeAsync("getCardStatus", new object[] {
                        getCardStatusRequest}, this.getCardStatusOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OngetCardStatusOperationCompleted(object arg) {
            if ((this.getCardStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCardStatusCompleted(this, new getCardStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("ChangeCardNumberResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ChangeCardNumberResult changeCardNumber(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] ChangeCardNumberRequest ChangeCardNumberRequest) {
            object[] results = this.Invoke("changeCardNumber", new object[] {
                        ChangeCardNumberRequest});
            return ((ChangeCardNumberResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BeginchangeCardNumber(ChangeCardNumberRequest ChangeCardNumberRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("changeCardNumber", new object[] {
                        ChangeCardNumberRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ChangeCardNumberResult EndchangeCardNumber(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ChangeCardNumberResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void changeCardNumberAsync(ChangeCardNumberRequest ChangeCardNumberRequest) {
            this.changeCardNumberAsync(ChangeCardNumberRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void changeCardNumberAsync(ChangeCardNumberRequest ChangeCardNumberRequest, object userState) {
            if ((this.changeCardNumberOperationCompleted == null)) {
                this.changeCardNumberOperationCompleted = new System.Threading.SendOrPostCallback(this.OnchangeCardNumberOperationCompleted);
            }
            this.InvokeAsync("changeCardNumber", new object[] {
                        ChangeCardNumberRequest}, this.changeCardNumberOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnchangeCardNumberOperationCompleted(object arg) {
            if ((this.changeCardNumberCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.changeCardNumberCompleted(this, new changeCardNumberCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetBonusPlanHistoryResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GetBonusPlanHistoryResult getBonusPlanHistory(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] GetBonusPlanHistoryRequest GetBonusPlanHistoryRequest) {
            object[] results = this.Invoke("getBonusPlanHistory", new object[] {
                        GetBonusPlanHistoryRequest});
            return ((GetBonusPlanHistoryResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegingetBonusPlanHistory(GetBonusPlanHistoryRequest GetBonusPlanHistoryRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getBonusPlanHistory", new object[] {
                        GetBonusPlanHistoryRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetBonusPlanHistoryResult EndgetBonusPlanHistory(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetBonusPlanHistoryResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getBonusPlanHistoryAsync(GetBonusPlanHistoryRequest GetBonusPlanHistoryRequest) {
            this.getBonusPlanHistoryAsync(GetBonusPlanHistoryRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getBonusPlanHistoryAsync(GetBonusPlanHistoryRequest GetBonusPlanHistoryRequest, object userState) {
            if ((this.getBonusPlanHistoryOperationCompleted == null)) {
                this.getBonusPlanHistoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetBonusPlanHistoryOperationCompleted);
            }
            this.InvokeAsync("getBonusPlanHistory", new object[] {
                        GetBonusPlanHistoryRequest}, this.getBonusPlanHistoryOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OngetBonusPlanHistoryOperationCompleted(object arg) {
            if ((this.getBonusPlanHistoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getBonusPlanHistoryCompleted(this, new getBonusPlanHistoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OptInResult optIn(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] OptInRequest optInRequest) {
            object[] results = this.Invoke("optIn", new object[] {
                        optInRequest});
            return ((OptInResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BeginoptIn(OptInRequest optInRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("optIn", new object[] {
                        optInRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public OptInResult EndoptIn(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((OptInResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void optInAsync(OptInRequest optInRequest) {
            this.optInAsync(optInRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void optInAsync(OptInRequest optInRequest, object userState) {
            if ((this.optInOperationCompleted == null)) {
                this.optInOperationCompleted = new System.Threading.SendOrPostCallback(this.OnoptInOperationCompleted);
            }
            this.InvokeAsync("optIn", new object[] {
                        optInRequest}, this.optInOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnoptInOperationCompleted(object arg) {
            if ((this.optInCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.optInCompleted(this, new optInCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GetClaimCountResult getClaimCount(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] GetClaimCountRequest getClaimCountRequest) {
            object[] results = this.Invoke("getClaimCount", new object[] {
                        getClaimCountRequest});
            return ((GetClaimCountResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegingetClaimCount(GetClaimCountRequest getClaimCountRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getClaimCount", new object[] {
                        getClaimCountRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetClaimCountResult EndgetClaimCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetClaimCountResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getClaimCountAsync(GetClaimCountRequest getClaimCountRequest) {
            this.getClaimCountAsync(getClaimCountRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getClaimCountAsync(GetClaimCountRequest getClaimCountRequest, object userState) {
            if ((this.getClaimCountOperationCompleted == null)) {
                this.getClaimCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetClaimCountOperationCompleted);
            }
            this.InvokeAsync("getClaimCount", new object[] {
                        getClaimCountRequest}, this.getClaimCountOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OngetClaimCountOperationCompleted(object arg) {
            if ((this.getClaimCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getClaimCountCompleted(this, new getClaimCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("ProcessDynamicCompDepositResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ProcessDynamicCompDepositResult processDynamicCompDeposit(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] ProcessDynamicCompDepositRequest ProcessDynamicCompDepositRequest) {
            object[] results = this.Invoke("processDynamicCompDeposit", new object[] {
                        ProcessDynamicCompDepositRequest});
            return ((ProcessDynamicCompDepositResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BeginprocessDynamicCompDeposit(ProcessDynamicCompDepositRequest ProcessDynamicCompDepositRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("processDynamicCompDeposit", new object[] {
                        ProcessDynamicCompDepositRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ProcessDynamicCompDepositResult EndprocessDynamicCompDeposit(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ProcessDynamicCompDepositResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void processDynamicCompDepositAsync(ProcessDynamicCompDepositRequest ProcessDynamicCompDepositRequest) {
            this.processDynamicCompDepositAsync(ProcessDynamicCompDepositRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void processDynamicCompDepositAsync(ProcessDynamicCompDepositRequest ProcessDynamicCompDepositRequest, object userState) {
            if ((this.processDynamicCompDepositOperationCompleted == null)) {
                this.processDynamicCompDepositOperationCompleted = new System.Threading.SendOrPostCallback(this.OnprocessDynamicCompDepositOperationCompleted);
            }
            this.InvokeAsync("processDynamicCompDeposit", new object[] {
                        ProcessDynamicCompDepositRequest}, this.processDynamicCompDepositOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnprocessDynamicCompDepositOperationCompleted(object arg) {
            if ((this.processDynamicCompDepositCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.processDynamicCompDepositCompleted(this, new processDynamicCompDepositCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GetBonusPlanStandingsResult getBonusPlanStandings(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] GetBonusPlanStandingsRequest getBonusPlanStandingsRequest) {
            object[] results = this.Invoke("getBonusPlanStandings", new object[] {
                        getBonusPlanStandingsRequest});
            return ((GetBonusPlanStandingsResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegingetBonusPlanStandings(GetBonusPlanStandingsRequest getBonusPlanStandingsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getBonusPlanStandings", new object[] {
                        getBonusPlanStandingsRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetBonusPlanStandingsResult EndgetBonusPlanStandings(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetBonusPlanStandingsResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getBonusPlanStandingsAsync(GetBonusPlanStandingsRequest getBonusPlanStandingsRequest) {
            this.getBonusPlanStandingsAsync(getBonusPlanStandingsRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getBonusPlanStandingsAsync(GetBonusPlanStandingsRequest getBonusPlanStandingsRequest, object userState) {
            if ((this.getBonusPlanStandingsOperationCompleted == null)) {
                this.getBonusPlanStandingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetBonusPlanStandingsOperationCompleted);
            }
            this.InvokeAsync("getBonusPlanStandings", new object[] {
                        getBonusPlanStandingsRequest}, this.getBonusPlanStandingsOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OngetBonusPlanStandingsOperationCompleted(object arg) {
            if ((this.getBonusPlanStandingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getBonusPlanStandingsCompleted(this, new getBonusPlanStandingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EMailExistsResult eMailExists(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] eMailExistsRequest eMailExistsRequest) {
            object[] results = this.Invoke("eMailExists", new object[] {
                        eMailExistsRequest});
            return ((EMailExistsResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegineMailExists(eMailExistsRequest eMailExistsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("eMailExists", new object[] {
                        eMailExistsRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public EMailExistsResult EndeMailExists(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((EMailExistsResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void eMailExistsAsync(eMailExistsRequest eMailExistsRequest) {
            this.eMailExistsAsync(eMailExistsRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void eMailExistsAsync(eMailExistsRequest eMailExistsRequest, object userState) {
            if ((this.eMailExistsOperationCompleted == null)) {
                this.eMailExistsOperationCompleted = new System.Threading.SendOrPostCallback(this.OneMailExistsOperationCompleted);
            }
            this.InvokeAsync("eMailExists", new object[] {
                        eMailExistsRequest}, this.eMailExistsOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OneMailExistsOperationCompleted(object arg) {
            if ((this.eMailExistsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.eMailExistsCompleted(this, new eMailExistsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ValidatePassCodeResult validatePassCode(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] ValidatePassCodeRequest validatePassCodeRequest) {
            object[] results = this.Invoke("validatePassCode", new object[] {
                        validatePassCodeRequest});
            return ((ValidatePassCodeResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BeginvalidatePassCode(ValidatePassCodeRequest validatePassCodeRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("validatePassCode", new object[] {
                        validatePassCodeRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ValidatePassCodeResult EndvalidatePassCode(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ValidatePassCodeResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void validatePassCodeAsync(ValidatePassCodeRequest validatePassCodeRequest) {
            this.validatePassCodeAsync(validatePassCodeRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void validatePassCodeAsync(ValidatePassCodeRequest validatePassCodeRequest, object userState) {
            if ((this.validatePassCodeOperationCompleted == null)) {
                this.validatePassCodeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnvalidatePassCodeOperationCompleted);
            }
            this.InvokeAsync("validatePassCode", new object[] {
                        validatePassCodeRequest}, this.validatePassCodeOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnvalidatePassCodeOperationCompleted(object arg) {
            if ((this.validatePassCodeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.validatePassCodeCompleted(this, new validatePassCodeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EMailExistsAllResult eMailExistsAll(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] EMailExistsAllRequest eMailExistsAllRequest) {
            object[] results = this.Invoke("eMailExistsAll", new object[] {
                        eMailExistsAllRequest});
            return ((EMailExistsAllResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegineMailExistsAll(EMailExistsAllRequest eMailExistsAllRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("eMailExistsAll", new object[] {
                        eMailExistsAllRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public EMailExistsAllResult EndeMailExistsAll(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((EMailExistsAllResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void eMailExistsAllAsync(EMailExistsAllRequest eMailExistsAllRequest) {
            this.eMailExistsAllAsync(eMailExistsAllRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void eMailExistsAllAsync(EMailExistsAllRequest eMailExistsAllRequest, object userState) {
            if ((this.eMailExistsAllOperationCompleted == null)) {
                this.eMailExistsAllOperationCompleted = new System.Threading.SendOrPostCallback(this.OneMailExistsAllOperationCompleted);
            }
            this.InvokeAsync("eMailExistsAll", new object[] {
                        eMailExistsAllRequest}, this.eMailExistsAllOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OneMailExistsAllOperationCompleted(object arg) {
            if ((this.eMailExistsAllCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.eMailExistsAllCompleted(this, new eMailExistsAllCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AddMemberProfileResult addMemberProfile(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] AddMemberProfileRequest addMemberProfileRequest) {
            object[] results = this.Invoke("addMemberProfile", new object[] {
                        addMemberProfileRequest});
            return ((AddMemberProfileResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BeginaddMemberProfile(AddMemberProfileRequest addMemberProfileRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("addMemberProfile", new object[] {
                        addMemberProfileRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AddMemberProfileResult EndaddMemberProfile(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AddMemberProfileResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void addMemberProfileAsync(AddMemberProfileRequest addMemberProfileRequest) {
            this.addMemberProfileAsync(addMemberProfileRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void addMemberProfileAsync(AddMemberProfileRequest addMemberProfileRequest, object userState) {
            if ((this.addMemberProfileOperationCompleted == null)) {
                this.addMemberProfileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddMemberProfileOperationCompleted);
            }
            this.InvokeAsync("addMemberProfile", new object[] {
                        addMemberProfileRequest}, this.addMemberProfileOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnaddMemberProfileOperationCompleted(object arg) {
            if ((this.addMemberProfileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.addMemberProfileCompleted(this, new addMemberProfileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GetMemberProfileResult getMemberProfile(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] GetMemberProfileRequest getMemberProfileRequest) {
            object[] results = this.Invoke("getMemberProfile", new object[] {
                        getMemberProfileRequest});
            return ((GetMemberProfileResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegingetMemberProfile(GetMemberProfileRequest getMemberProfileRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getMemberProfile", new object[] {
                        getMemberProfileRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetMemberProfileResult EndgetMemberProfile(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetMemberProfileResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getMemberProfileAsync(GetMemberProfileRequest getMemberProfileRequest) {
            this.getMemberProfileAsync(getMemberProfileRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getMemberProfileAsync(GetMemberProfileRequest getMemberProfileRequest, object userState) {
            if ((this.getMemberProfileOperationCompleted == null)) {
                this.getMemberProfileOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetMemberProfileOperationCompleted);
            }
            this.InvokeAsync("getMemberProfile", new object[] {
                        getMemberProfileRequest}, this.getMemberProfileOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OngetMemberProfileOperationCompleted(object arg) {
            if ((this.getMemberProfileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getMemberProfileCompleted(this, new getMemberProfileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("CombineAccountResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CombineAccountResult combineAccount(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] CombineAccountRequest CombineAccountRequest) {
            object[] results = this.Invoke("combineAccount", new object[] {
                        CombineAccountRequest});
            return ((CombineAccountResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegincombineAccount(CombineAccountRequest CombineAccountRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("combineAccount", new object[] {
                        CombineAccountRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CombineAccountResult EndcombineAccount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CombineAccountResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void combineAccountAsync(CombineAccountRequest CombineAccountRequest) {
            this.combineAccountAsync(CombineAccountRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void combineAccountAsync(CombineAccountRequest CombineAccountRequest, object userState) {
            if ((this.combineAccountOperationCompleted == null)) {
                this.combineAccountOperationCompleted = new System.Threading.SendOrPostCallback(this.OncombineAccountOperationCompleted);
            }
            this.InvokeAsync("combineAccount", new object[] {
                        CombineAccountRequest}, this.combineAccountOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OncombineAccountOperationCompleted(object arg) {
            if ((this.combineAccountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.combineAccountCompleted(this, new combineAccountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AssignForgottenCardResult assignForgottenCard(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] AssignForgottenCardRequest assignForgottenCardRequest) {
            object[] results = this.Invoke("assignForgottenCard", new object[] {
                        assignForgottenCardRequest});
            return ((AssignForgottenCardResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BeginassignForgottenCard(AssignForgottenCardRequest assignForgottenCardRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("assignForgottenCard", new object[] {
                        assignForgottenCardRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AssignForgottenCardResult EndassignForgottenCard(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AssignForgottenCardResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void assignForgottenCardAsync(AssignForgottenCardRequest assignForgottenCardRequest) {
            this.assignForgottenCardAsync(assignForgottenCardRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void assignForgottenCardAsync(AssignForgottenCardRequest assignForgottenCardRequest, object userState) {
            if ((this.assignForgottenCardOperationCompleted == null)) {
                this.assignForgottenCardOperationCompleted = new System.Threading.SendOrPostCallback(this.OnassignForgottenCardOperationCompleted);
            }
            this.InvokeAsync("assignForgottenCard", new object[] {
                        assignForgottenCardRequest}, this.assignForgottenCardOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnassignForgottenCardOperationCompleted(object arg) {
            if ((this.assignForgottenCardCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.assignForgottenCardCompleted(this, new assignForgottenCardCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("PhoneNumberExistsResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PhoneNumberExistsResult phoneNumberExists(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] PhoneNumberExistsRequest PhoneNumberExistsRequest) {
            object[] results = this.Invoke("phoneNumberExists", new object[] {
                        PhoneNumberExistsRequest});
            return ((PhoneNumberExistsResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BeginphoneNumberExists(PhoneNumberExistsRequest PhoneNumberExistsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("phoneNumberExists", new object[] {
                        PhoneNumberExistsRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PhoneNumberExistsResult EndphoneNumberExists(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((PhoneNumberExistsResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void phoneNumberExistsAsync(PhoneNumberExistsRequest PhoneNumberExistsRequest) {
            this.phoneNumberExistsAsync(PhoneNumberExistsRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void phoneNumberExistsAsync(PhoneNumberExistsRequest PhoneNumberExistsRequest, object userState) {
            if ((this.phoneNumberExistsOperationCompleted == null)) {
                this.phoneNumberExistsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnphoneNumberExistsOperationCompleted);
            }
            this.InvokeAsync("phoneNumberExists", new object[] {
                        PhoneNumberExistsRequest}, this.phoneNumberExistsOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnphoneNumberExistsOperationCompleted(object arg) {
            if ((this.phoneNumberExistsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.phoneNumberExistsCompleted(this, new phoneNumberExistsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetCreateNewCardStatusResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GetCreateNewCardStatusResult getCreateNewCardStatus(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] GetCreateNewCardStatusRequest GetCreateNewCardStatusRequest) {
            object[] results = this.Invoke("getCreateNewCardStatus", new object[] {
                        GetCreateNewCardStatusRequest});
            return ((GetCreateNewCardStatusResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegingetCreateNewCardStatus(GetCreateNewCardStatusRequest GetCreateNewCardStatusRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getCreateNewCardStatus", new object[] {
                        GetCreateNewCardStatusRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetCreateNewCardStatusResult EndgetCreateNewCardStatus(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetCreateNewCardStatusResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getCreateNewCardStatusAsync(GetCreateNewCardStatusRequest GetCreateNewCardStatusRequest) {
            this.getCreateNewCardStatusAsync(GetCreateNewCardStatusRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getCreateNewCardStatusAsync(GetCreateNewCardStatusRequest GetCreateNewCardStatusRequest, object userState) {
            if ((this.getCreateNewCardStatusOperationCompleted == null)) {
                this.getCreateNewCardStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCreateNewCardStatusOperationCompleted);
            }
            this.InvokeAsync("getCreateNewCardStatus", new object[] {
                        GetCreateNewCardStatusRequest}, this.getCreateNewCardStatusOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OngetCreateNewCardStatusOperationCompleted(object arg) {
            if ((this.getCreateNewCardStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCreateNewCardStatusCompleted(this, new getCreateNewCardStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetCardNumberByPhoneResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GetCardNumberByPhoneResult getCardNumberByPhone(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] GetCardNumberByPhoneRequest GetCardNumberByPhoneRequest) {
            object[] results = this.Invoke("getCardNumberByPhone", new object[] {
                        GetCardNumberByPhoneRequest});
            return ((GetCardNumberByPhoneResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegingetCardNumberByPhone(GetCardNumberByPhoneRequest GetCardNumberByPhoneRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getCardNumberByPhone", new object[] {
                        GetCardNumberByPhoneRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetCardNumberByPhoneResult EndgetCardNumberByPhone(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetCardNumberByPhoneResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getCardNumberByPhoneAsync(GetCardNumberByPhoneRequest GetCardNumberByPhoneRequest) {
            this.getCardNumberByPhoneAsync(GetCardNumberByPhoneRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getCardNumberByPhoneAsync(GetCardNumberByPhoneRequest GetCardNumberByPhoneRequest, object userState) {
            if ((this.getCardNumberByPhoneOperationCompleted == null)) {
                this.getCardNumberByPhoneOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCardNumberByPhoneOperationCompleted);
            }
            this.InvokeAsync("getCardNumberByPhone", new object[] {
                        GetCardNumberByPhoneRequest}, this.getCardNumberByPhoneOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OngetCardNumberByPhoneOperationCompleted(object arg) {
            if ((this.getCardNumberByPhoneCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCardNumberByPhoneCompleted(this, new getCardNumberByPhoneCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("PhoneNumberExistsAllResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PhoneNumberExistsAllResult phoneNumberExistsAll(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] PhoneNumberExistsAllRequest PhoneNumberExistsAllRequest) {
            object[] results = this.Invoke("phoneNumberExistsAll", new object[] {
                        PhoneNumberExistsAllRequest});
            return ((PhoneNumberExistsAllResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BeginphoneNumberExistsAll(PhoneNumberExistsAllRequest PhoneNumberExistsAllRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("phoneNumberExistsAll", new object[] {
                        PhoneNumberExistsAllRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PhoneNumberExistsAllResult EndphoneNumberExistsAll(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((PhoneNumberExistsAllResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void phoneNumberExistsAllAsync(PhoneNumberExistsAllRequest PhoneNumberExistsAllRequest) {
            this.phoneNumberExistsAllAsync(PhoneNumberExistsAllRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void phoneNumberExistsAllAsync(PhoneNumberExistsAllRequest PhoneNumberExistsAllRequest, object userState) {
            if ((this.phoneNumberExistsAllOperationCompleted == null)) {
                this.phoneNumberExistsAllOperationCompleted = new System.Threading.SendOrPostCallback(this.OnphoneNumberExistsAllOperationCompleted);
            }
            this.InvokeAsync("phoneNumberExistsAll", new object[] {
                        PhoneNumberExistsAllRequest}, this.phoneNumberExistsAllOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnphoneNumberExistsAllOperationCompleted(object arg) {
            if ((this.phoneNumberExistsAllCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.phoneNumberExistsAllCompleted(this, new phoneNumberExistsAllCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetDynamicCompBalanceResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GetDynamicCompBalanceResult getDynamicCompBalance(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] GetDynamicCompBalanceRequest GetDynamicCompBalanceRequest) {
            object[] results = this.Invoke("getDynamicCompBalance", new object[] {
                        GetDynamicCompBalanceRequest});
            return ((GetDynamicCompBalanceResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegingetDynamicCompBalance(GetDynamicCompBalanceRequest GetDynamicCompBalanceRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getDynamicCompBalance", new object[] {
                        GetDynamicCompBalanceRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetDynamicCompBalanceResult EndgetDynamicCompBalance(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetDynamicCompBalanceResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getDynamicCompBalanceAsync(GetDynamicCompBalanceRequest GetDynamicCompBalanceRequest) {
            this.getDynamicCompBalanceAsync(GetDynamicCompBalanceRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getDynamicCompBalanceAsync(GetDynamicCompBalanceRequest GetDynamicCompBalanceRequest, object userState) {
            if ((this.getDynamicCompBalanceOperationCompleted == null)) {
                this.getDynamicCompBalanceOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDynamicCompBalanceOperationCompleted);
            }
            this.InvokeAsync("getDynamicCompBalance", new object[] {
                        GetDynamicCompBalanceRequest}, this.getDynamicCompBalanceOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OngetDynamicCompBalanceOperationCompleted(object arg) {
            if ((this.getDynamicCompBalanceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDynamicCompBalanceCompleted(this, new getDynamicCompBalanceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("CombineAccountCountResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CombineAccountCountResult combineAccountCount(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] CombineAccountCountRequest CombineAccountCountRequest) {
            object[] results = this.Invoke("combineAccountCount", new object[] {
                        CombineAccountCountRequest});
            return ((CombineAccountCountResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegincombineAccountCount(CombineAccountCountRequest CombineAccountCountRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("combineAccountCount", new object[] {
                        CombineAccountCountRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CombineAccountCountResult EndcombineAccountCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CombineAccountCountResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void combineAccountCountAsync(CombineAccountCountRequest CombineAccountCountRequest) {
            this.combineAccountCountAsync(CombineAccountCountRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void combineAccountCountAsync(CombineAccountCountRequest CombineAccountCountRequest, object userState) {
            if ((this.combineAccountCountOperationCompleted == null)) {
                this.combineAccountCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OncombineAccountCountOperationCompleted);
            }
            this.InvokeAsync("combineAccountCount", new object[] {
                        CombineAccountCountRequest}, this.combineAccountCountOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OncombineAccountCountOperationCompleted(object arg) {
            if ((this.combineAccountCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.combineAccountCountCompleted(this, new combineAccountCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetNewCardListResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GetNewCardListResult getNewCardList(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] GetNewCardListRequest GetNewCardListRequest) {
            object[] results = this.Invoke("getNewCardList", new object[] {
                        GetNewCardListRequest});
            return ((GetNewCardListResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegingetNewCardList(GetNewCardListRequest GetNewCardListRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getNewCardList", new object[] {
                        GetNewCardListRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetNewCardListResult EndgetNewCardList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetNewCardListResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getNewCardListAsync(GetNewCardListRequest GetNewCardListRequest) {
            this.getNewCardListAsync(GetNewCardListRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getNewCardListAsync(GetNewCardListRequest GetNewCardListRequest, object userState) {
            if ((this.getNewCardListOperationCompleted == null)) {
                this.getNewCardListOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetNewCardListOperationCompleted);
            }
            this.InvokeAsync("getNewCardList", new object[] {
                        GetNewCardListRequest}, this.getNewCardListOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OngetNewCardListOperationCompleted(object arg) {
            if ((this.getNewCardListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getNewCardListCompleted(this, new getNewCardListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("CreateNewCardResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CreateNewCardResult createNewCard(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] CreateNewCardRequest CreateNewCardRequest) {
            object[] results = this.Invoke("createNewCard", new object[] {
                        CreateNewCardRequest});
            return ((CreateNewCardResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegincreateNewCard(CreateNewCardRequest CreateNewCardRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createNewCard", new object[] {
                        CreateNewCardRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CreateNewCardResult EndcreateNewCard(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CreateNewCardResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void createNewCardAsync(CreateNewCardRequest CreateNewCardRequest) {
            this.createNewCardAsync(CreateNewCardRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void createNewCardAsync(CreateNewCardRequest CreateNewCardRequest, object userState) {
            if ((this.createNewCardOperationCompleted == null)) {
                this.createNewCardOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateNewCardOperationCompleted);
            }
            this.InvokeAsync("createNewCard", new object[] {
                        CreateNewCardRequest}, this.createNewCardOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OncreateNewCardOperationCompleted(object arg) {
            if ((this.createNewCardCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createNewCardCompleted(this, new createNewCardCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("ActivateNewCardResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ActivateNewCardResult activateNewCard(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] ActivateNewCardRequest ActivateNewCardRequest) {
            object[] results = this.Invoke("activateNewCard", new object[] {
                        ActivateNewCardRequest});
            return ((ActivateNewCardResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BeginactivateNewCard(ActivateNewCardRequest ActivateNewCardRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("activateNewCard", new object[] {
                        ActivateNewCardRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ActivateNewCardResult EndactivateNewCard(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ActivateNewCardResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void activateNewCardAsync(ActivateNewCardRequest ActivateNewCardRequest) {
            this.activateNewCardAsync(ActivateNewCardRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void activateNewCardAsync(ActivateNewCardRequest ActivateNewCardRequest, object userState) {
            if ((this.activateNewCardOperationCompleted == null)) {
                this.activateNewCardOperationCompleted = new System.Threading.SendOrPostCallback(this.OnactivateNewCardOperationCompleted);
            }
            this.InvokeAsync("activateNewCard", new object[] {
                        ActivateNewCardRequest}, this.activateNewCardOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnactivateNewCardOperationCompleted(object arg) {
            if ((this.activateNewCardCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.activateNewCardCompleted(this, new activateNewCardCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetDynamicCompConfigResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GetDynamicCompConfigResult getDynamicCompConfig(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] GetDynamicCompConfigRequest GetDynamicCompConfigRequest) {
            object[] results = this.Invoke("getDynamicCompConfig", new object[] {
                        GetDynamicCompConfigRequest});
            return ((GetDynamicCompConfigResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegingetDynamicCompConfig(GetDynamicCompConfigRequest GetDynamicCompConfigRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getDynamicCompConfig", new object[] {
                        GetDynamicCompConfigRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetDynamicCompConfigResult EndgetDynamicCompConfig(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetDynamicCompConfigResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getDynamicCompConfigAsync(GetDynamicCompConfigRequest GetDynamicCompConfigRequest) {
            this.getDynamicCompConfigAsync(GetDynamicCompConfigRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getDynamicCompConfigAsync(GetDynamicCompConfigRequest GetDynamicCompConfigRequest, object userState) {
            if ((this.getDynamicCompConfigOperationCompleted == null)) {
                this.getDynamicCompConfigOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDynamicCompConfigOperationCompleted);
            }
            this.InvokeAsync("getDynamicCompConfig", new object[] {
                        GetDynamicCompConfigRequest}, this.getDynamicCompConfigOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OngetDynamicCompConfigOperationCompleted(object arg) {
            if ((this.getDynamicCompConfigCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDynamicCompConfigCompleted(this, new getDynamicCompConfigCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetCardNumberByEmailResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GetCardNumberByEmailResult getCardNumberByEmail(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] GetCardNumberByEmailRequest GetCardNumberByEmailRequest) {
            object[] results = this.Invoke("getCardNumberByEmail", new object[] {
                        GetCardNumberByEmailRequest});
            return ((GetCardNumberByEmailResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegingetCardNumberByEmail(GetCardNumberByEmailRequest GetCardNumberByEmailRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getCardNumberByEmail", new object[] {
                        GetCardNumberByEmailRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetCardNumberByEmailResult EndgetCardNumberByEmail(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetCardNumberByEmailResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getCardNumberByEmailAsync(GetCardNumberByEmailRequest GetCardNumberByEmailRequest) {
            this.getCardNumberByEmailAsync(GetCardNumberByEmailRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getCardNumberByEmailAsync(GetCardNumberByEmailRequest GetCardNumberByEmailRequest, object userState) {
            if ((this.getCardNumberByEmailOperationCompleted == null)) {
                this.getCardNumberByEmailOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCardNumberByEmailOperationCompleted);
            }
            this.InvokeAsync("getCardNumberByEmail", new object[] {
                        GetCardNumberByEmailRequest}, this.getCardNumberByEmailOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OngetCardNumberByEmailOperationCompleted(object arg) {
            if ((this.getCardNumberByEmailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCardNumberByEmailCompleted(this, new getCardNumberByEmailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("ValidateEmailByPassCodeResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ValidateEmailByPassCodeResult validateEmailByPassCode(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] ValidateEmailByPassCodeRequest ValidateEmailByPassCodeRequest) {
            object[] results = this.Invoke("validateEmailByPassCode", new object[] {
                        ValidateEmailByPassCodeRequest});
            return ((ValidateEmailByPassCodeResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BeginvalidateEmailByPassCode(ValidateEmailByPassCodeRequest ValidateEmailByPassCodeRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("validateEmailByPassCode", new object[] {
                        ValidateEmailByPassCodeRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ValidateEmailByPassCodeResult EndvalidateEmailByPassCode(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ValidateEmailByPassCodeResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void validateEmailByPassCodeAsync(ValidateEmailByPassCodeRequest ValidateEmailByPassCodeRequest) {
            this.validateEmailByPassCodeAsync(ValidateEmailByPassCodeRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void validateEmailByPassCodeAsync(ValidateEmailByPassCodeRequest ValidateEmailByPassCodeRequest, object userState) {
            if ((this.validateEmailByPassCodeOperationCompleted == null)) {
                this.validateEmailByPassCodeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnvalidateEmailByPassCodeOperationCompleted);
            }
            this.InvokeAsync("validateEmailByPassCode", new object[] {
                        ValidateEmailByPassCodeRequest}, this.validateEmailByPassCodeOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnvalidateEmailByPassCodeOperationCompleted(object arg) {
            if ((this.validateEmailByPassCodeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.validateEmailByPassCodeCompleted(this, new validateEmailByPassCodeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("CombineAccountGetParentResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CombineAccountGetParentResult combineAccountGetParent(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] CombineAccountGetParentRequest CombineAccountGetParentRequest) {
            object[] results = this.Invoke("combineAccountGetParent", new object[] {
                        CombineAccountGetParentRequest});
            return ((CombineAccountGetParentResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegincombineAccountGetParent(CombineAccountGetParentRequest CombineAccountGetParentRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("combineAccountGetParent", new object[] {
                        CombineAccountGetParentRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CombineAccountGetParentResult EndcombineAccountGetParent(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CombineAccountGetParentResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void combineAccountGetParentAsync(CombineAccountGetParentRequest CombineAccountGetParentRequest) {
            this.combineAccountGetParentAsync(CombineAccountGetParentRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void combineAccountGetParentAsync(CombineAccountGetParentRequest CombineAccountGetParentRequest, object userState) {
            if ((this.combineAccountGetParentOperationCompleted == null)) {
                this.combineAccountGetParentOperationCompleted = new System.Threading.SendOrPostCallback(this.OncombineAccountGetParentOperationCompleted);
            }
            this.InvokeAsync("combineAccountGetParent", new object[] {
                        CombineAccountGetParentRequest}, this.combineAccountGetParentOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OncombineAccountGetParentOperationCompleted(object arg) {
            if ((this.combineAccountGetParentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.combineAccountGetParentCompleted(this, new combineAccountGetParentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SetDeferRewardsSettingResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SetDeferRewardsSettingResult setDeferRewardsSetting(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] SetDeferRewardsSettingRequest SetDeferRewardsSettingRequest) {
            object[] results = this.Invoke("setDeferRewardsSetting", new object[] {
                        SetDeferRewardsSettingRequest});
            return ((SetDeferRewardsSettingResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BeginsetDeferRewardsSetting(SetDeferRewardsSettingRequest SetDeferRewardsSettingRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("setDeferRewardsSetting", new object[] {
                        SetDeferRewardsSettingRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SetDeferRewardsSettingResult EndsetDeferRewardsSetting(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SetDeferRewardsSettingResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void setDeferRewardsSettingAsync(SetDeferRewardsSettingRequest SetDeferRewardsSettingRequest) {
            this.setDeferRewardsSettingAsync(SetDeferRewardsSettingRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void setDeferRewardsSettingAsync(SetDeferRewardsSettingRequest SetDeferRewardsSettingRequest, object userState) {
            if ((this.setDeferRewardsSettingOperationCompleted == null)) {
                this.setDeferRewardsSettingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetDeferRewardsSettingOperationCompleted);
            }
            this.InvokeAsync("setDeferRewardsSetting", new object[] {
                        SetDeferRewardsSettingRequest}, this.setDeferRewardsSettingOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnsetDeferRewardsSettingOperationCompleted(object arg) {
            if ((this.setDeferRewardsSettingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setDeferRewardsSettingCompleted(this, new setDeferRewardsSettingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AdjustCreditResult adjustCredit(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] AdjustCreditRequest adjustCreditRequest) {
            object[] results = this.Invoke("adjustCredit", new object[] {
                        adjustCreditRequest});
            return ((AdjustCreditResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BeginadjustCredit(AdjustCreditRequest adjustCreditRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("adjustCredit", new object[] {
                        adjustCreditRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AdjustCreditResult EndadjustCredit(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AdjustCreditResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void adjustCreditAsync(AdjustCreditRequest adjustCreditRequest) {
            this.adjustCreditAsync(adjustCreditRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void adjustCreditAsync(AdjustCreditRequest adjustCreditRequest, object userState) {
            if ((this.adjustCreditOperationCompleted == null)) {
                this.adjustCreditOperationCompleted = new System.Threading.SendOrPostCallback(this.OnadjustCreditOperationCompleted);
            }
            this.InvokeAsync("adjustCredit", new object[] {
                        adjustCreditRequest}, this.adjustCreditOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnadjustCreditOperationCompleted(object arg) {
            if ((this.adjustCreditCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.adjustCreditCompleted(this, new adjustCreditCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("CombineAccountGetChildrenResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CombineAccountGetChildrenResult combineAccountGetChildren(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] CombineAccountGetChildrenRequest CombineAccountGetChildrenRequest) {
            object[] results = this.Invoke("combineAccountGetChildren", new object[] {
                        CombineAccountGetChildrenRequest});
            return ((CombineAccountGetChildrenResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegincombineAccountGetChildren(CombineAccountGetChildrenRequest CombineAccountGetChildrenRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("combineAccountGetChildren", new object[] {
                        CombineAccountGetChildrenRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CombineAccountGetChildrenResult EndcombineAccountGetChildren(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CombineAccountGetChildrenResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void combineAccountGetChildrenAsync(CombineAccountGetChildrenRequest CombineAccountGetChildrenRequest) {
            this.combineAccountGetChildrenAsync(CombineAccountGetChildrenRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void combineAccountGetChildrenAsync(CombineAccountGetChildrenRequest CombineAccountGetChildrenRequest, object userState) {
            if ((this.combineAccountGetChildrenOperationCompleted == null)) {
                this.combineAccountGetChildrenOperationCompleted = new System.Threading.SendOrPostCallback(this.OncombineAccountGetChildrenOperationCompleted);
            }
            this.InvokeAsync("combineAccountGetChildren", new object[] {
                        CombineAccountGetChildrenRequest}, this.combineAccountGetChildrenOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OncombineAccountGetChildrenOperationCompleted(object arg) {
            if ((this.combineAccountGetChildrenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.combineAccountGetChildrenCompleted(this, new combineAccountGetChildrenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("DeactivateNewCardResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DeactivateNewCardResult deactivateNewCard(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] DeactivateNewCardRequest DeactivateNewCardRequest) {
            object[] results = this.Invoke("deactivateNewCard", new object[] {
                        DeactivateNewCardRequest});
            return ((DeactivateNewCardResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegindeactivateNewCard(DeactivateNewCardRequest DeactivateNewCardRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deactivateNewCard", new object[] {
                        DeactivateNewCardRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DeactivateNewCardResult EnddeactivateNewCard(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DeactivateNewCardResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void deactivateNewCardAsync(DeactivateNewCardRequest DeactivateNewCardRequest) {
            this.deactivateNewCardAsync(DeactivateNewCardRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void deactivateNewCardAsync(DeactivateNewCardRequest DeactivateNewCardRequest, object userState) {
            if ((this.deactivateNewCardOperationCompleted == null)) {
                this.deactivateNewCardOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeactivateNewCardOperationCompleted);
            }
            this.InvokeAsync("deactivateNewCard", new object[] {
                        DeactivateNewCardRequest}, this.deactivateNewCardOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OndeactivateNewCardOperationCompleted(object arg) {
            if ((this.deactivateNewCardCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deactivateNewCardCompleted(this, new deactivateNewCardCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("UnCombineAccountResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public UnCombineAccountResult unCombineAccount(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] UnCombineAccountRequest UnCombineAccountRequest) {
            object[] results = this.Invoke("unCombineAccount", new object[] {
                        UnCombineAccountRequest});
            return ((UnCombineAccountResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BeginunCombineAccount(UnCombineAccountRequest UnCombineAccountRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("unCombineAccount", new object[] {
                        UnCombineAccountRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public UnCombineAccountResult EndunCombineAccount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((UnCombineAccountResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void unCombineAccountAsync(UnCombineAccountRequest UnCombineAccountRequest) {
            this.unCombineAccountAsync(UnCombineAccountRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void unCombineAccountAsync(UnCombineAccountRequest UnCombineAccountRequest, object userState) {
            if ((this.unCombineAccountOperationCompleted == null)) {
                this.unCombineAccountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunCombineAccountOperationCompleted);
            }
            this.InvokeAsync("unCombineAccount", new object[] {
                        UnCombineAccountRequest}, this.unCombineAccountOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnunCombineAccountOperationCompleted(object arg) {
            if ((this.unCombineAccountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unCombineAccountCompleted(this, new unCombineAccountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public UpdateMemberProfileResult updateMemberProfile(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] UpdateMemberProfileRequest updateMemberProfileRequest) {
            object[] results = this.Invoke("updateMemberProfile", new object[] {
                        updateMemberProfileRequest});
            return ((UpdateMemberProfileResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BeginupdateMemberProfile(UpdateMemberProfileRequest updateMemberProfileRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("updateMemberProfile", new object[] {
                        updateMemberProfileRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public UpdateMemberProfileResult EndupdateMemberProfile(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((UpdateMemberProfileResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void updateMemberProfileAsync(UpdateMemberProfileRequest updateMemberProfileRequest) {
            this.updateMemberProfileAsync(updateMemberProfileRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void updateMemberProfileAsync(UpdateMemberProfileRequest updateMemberProfileRequest, object userState) {
            if ((this.updateMemberProfileOperationCompleted == null)) {
                this.updateMemberProfileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateMemberProfileOperationCompleted);
            }
            this.InvokeAsync("updateMemberProfile", new object[] {
                        updateMemberProfileRequest}, this.updateMemberProfileOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnupdateMemberProfileOperationCompleted(object arg) {
            if ((this.updateMemberProfileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateMemberProfileCompleted(this, new updateMemberProfileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetSVHistoryResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GetSVHistoryResult getSVHistory(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] GetSVHistoryRequest GetSVHistoryRequest) {
            object[] results = this.Invoke("getSVHistory", new object[] {
                        GetSVHistoryRequest});
            return ((GetSVHistoryResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegingetSVHistory(GetSVHistoryRequest GetSVHistoryRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getSVHistory", new object[] {
                        GetSVHistoryRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetSVHistoryResult EndgetSVHistory(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetSVHistoryResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getSVHistoryAsync(GetSVHistoryRequest GetSVHistoryRequest) {
            this.getSVHistoryAsync(GetSVHistoryRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getSVHistoryAsync(GetSVHistoryRequest GetSVHistoryRequest, object userState) {
            if ((this.getSVHistoryOperationCompleted == null)) {
                this.getSVHistoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetSVHistoryOperationCompleted);
            }
            this.InvokeAsync("getSVHistory", new object[] {
                        GetSVHistoryRequest}, this.getSVHistoryOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OngetSVHistoryOperationCompleted(object arg) {
            if ((this.getSVHistoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSVHistoryCompleted(this, new getSVHistoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://memberlink.ws.alohatechnologies.com/", ResponseNamespace="http://memberlink.ws.alohatechnologies.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetDeferRewardsSettingResult", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GetDeferRewardsSettingResult getDeferRewardsSetting(
                    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] GetDeferRewardsSettingRequest GetDeferRewardsSettingRequest) {
            object[] results = this.Invoke("getDeferRewardsSetting", new object[] {
                        GetDeferRewardsSettingRequest});
            return ((GetDeferRewardsSettingResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IAsyncResult BegingetDeferRewardsSetting(GetDeferRewardsSettingRequest GetDeferRewardsSettingRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getDeferRewardsSetting", new object[] {
                        GetDeferRewardsSettingRequest}, callback, asyncState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetDeferRewardsSettingResult EndgetDeferRewardsSetting(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetDeferRewardsSettingResult)(results[0]));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getDeferRewardsSettingAsync(GetDeferRewardsSettingRequest GetDeferRewardsSettingRequest) {
            this.getDeferRewardsSettingAsync(GetDeferRewardsSettingRequest, null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getDeferRewardsSettingAsync(GetDeferRewardsSettingRequest GetDeferRewardsSettingRequest, object userState) {
            if ((this.getDeferRewardsSettingOperationCompleted == null)) {
                this.getDeferRewardsSettingOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDeferRewardsSettingOperationCompleted);
            }
            this.InvokeAsync("getDeferRewardsSetting", new object[] {
                        GetDeferRewardsSettingRequest}, this.getDeferRewardsSettingOperationCompleted, userState);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OngetDeferRewardsSettingOperationCompleted(object arg) {
            if ((this.getDeferRewardsSettingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDeferRewardsSettingCompleted(this, new getDeferRewardsSettingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
