using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Web.Services.WebServiceBindingAttribute(Name="StoredValueWSEndPointBinding", Namespace="ejb.storedValue.micros.com")]
public class StoredValueService : System.Web.Services.Protocols.SoapHttpClientProtocol {

    private System.Threading.SendOrPostCallback processCRequestOperationCompleted;

    private System.Threading.SendOrPostCallback processERequestOperationCompleted;

    private System.Threading.SendOrPostCallback processRequestOperationCompleted;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public StoredValueService() {
        AEghgK5q7PXFsYnYhro.Kwdad05mcAZFQcQIu8t.BoWAJkpzMf1Bl();
        this.Url = "https://undefined.host:9443/ws/services/StoredValueService";
    }

    public event processCRequestCompletedEventHandler processCRequestCompleted;

    public event processERequestCompletedEventHandler processERequestCompleted;

    public event processRequestCompletedEventHandler processRequestCompleted;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="ejb.storedValue.micros.com", ResponseNamespace="ejb.storedValue.micros.com", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("result")]
    public string processCRequest(string in0, string in1, string in2, string in3) {
        object[] results = this.Invoke("processCRequest", new object[] {
                    in0,
                    in1,
                    in2,
                    in3});
        return ((string)(results[0]));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public System.IAsyncResult BeginprocessCRequest(string in0, string in1, string in2, string in3, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("processCRequest", new object[] {
                    in0,
                    in1,
                    in2,
                    in3}, callback, asyncState);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public string EndprocessCRequest(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((string)(results[0]));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void processCRequestAsync(string in0, string in1, string in2, string in3) {
        this.processCRequestAsync(in0, in1, in2, in3, null);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void processCRequestAsync(string in0, string in1, string in2, string in3, object userState) {
        if ((this.processCRequestOperationCompleted == null)) {
            this.processCRequestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnprocessCRequestOperationCompleted);
        }
        this.InvokeAsync("processCRequest", new object[] {
                    in0,
                    in1,
                    in2,
                    in3}, this.processCRequestOperationCompleted, userState);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnprocessCRequestOperationCompleted(object arg) {
        if ((this.processCRequestCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.processCRequestCompleted(this, new processCRequestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="ejb.storedValue.micros.com", ResponseNamespace="ejb.storedValue.micros.com", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("result")]
    public string processERequest(string in0, string in1, string in2, string in3) {
        object[] results = this.Invoke("processERequest", new object[] {
                    in0,
                    in1,
                    in2,
                    in3});
        return ((string)(results[0]));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public System.IAsyncResult BeginprocessERequest(string in0, string in1, string in2, string in3, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("processERequest", new object[] {
                    in0,
                    in1,
                    in2,
                    in3}, callback, asyncState);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public string EndprocessERequest(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((string)(results[0]));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void processERequestAsync(string in0, string in1, string in2, string in3) {
        this.processERequestAsync(in0, in1, in2, in3, null);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void processERequestAsync(string in0, string in1, string in2, string in3, object userState) {
        if ((this.processERequestOperationCompleted == null)) {
            this.processERequestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnprocessERequestOperationCompleted);
        }
        this.InvokeAsync("processERequest", new object[] {
                    in0,
                    in1,
                    in2,
                    in3}, this.processERequestOperationCompleted, userState);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnprocessERequestOperationCompleted(object arg) {
        if ((this.processERequestCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.processERequestCompleted(this, new processERequestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="ejb.storedValue.micros.com", ResponseNamespace="ejb.storedValue.micros.com", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("result")]
    public string processRequest(string in0, string in1, string in2, string in3) {
        object[] results = this.Invoke("processRequest", new object[] {
                    in0,
                    in1,
                    in2,
                    in3});
        return ((string)(results[0]));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public System.IAsyncResult BeginprocessRequest(string in0, string in1, string in2, string in3, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("processRequest", new object[] {
                    in0,
                    in1,
                    in2,
                    in3}, callback, asyncState);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public string EndprocessRequest(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((string)(results[0]));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void processRequestAsync(string in0, string in1, string in2, string in3) {
        this.processRequestAsync(in0, in1, in2, in3, null);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void processRequestAsync(string in0, string in1, string in2, string in3, object userState) {
        if ((this.processRequestOperationCompleted == null)) {
            this.processRequestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnprocessRequestOperationCompleted);
        }
        this.InvokeAsync("processRequest", new object[] {
                    in0,
                    in1,
                    in2,
                    in3}, this.processRequestOperationCompleted, userState);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnprocessRequestOperationCompleted(object arg) {
        if ((this.processRequestCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.processRequestCompleted(this, new processRequestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public new void CancelAsync(object userState) {
        base.CancelAsync(userState);
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class processCRequestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    private object[] results;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal processCRequestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        AEghgK5q7PXFsYnYhro.Kwdad05mcAZFQcQIu8t.BoWAJkpzMf1Bl();
        this.results = results;
    }

    public string Result {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            this.RaiseExceptionIfNecessary();
            return ((string)(this.results[0]));
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class processERequestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    private object[] results;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal processERequestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        AEghgK5q7PXFsYnYhro.Kwdad05mcAZFQcQIu8t.BoWAJkpzMf1Bl();
        this.results = results;
    }

    public string Result {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            this.RaiseExceptionIfNecessary();
            return ((string)(this.results[0]));
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class processRequestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    private object[] results;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal processRequestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        AEghgK5q7PXFsYnYhro.Kwdad05mcAZFQcQIu8t.BoWAJkpzMf1Bl();
        this.results = results;
    }

    public string Result {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            this.RaiseExceptionIfNecessary();
            return ((string)(this.results[0]));
        }
    }
}
