/*
 * Declares a WCF service contract whose three operations each take one string request and return
 * one string, matched by an explicit SOAP action name.
 */
namespace QuavoTra {
    using System;
    using System.ServiceModel;
    [ServiceContract()]
    public interface IValidationServiceProxy {
        /// <summary>
        /// Each Action value must match what the service expects for dispatch.
        /// </summary>
        [OperationContract(Action="POSLockCode")]
        string POSLockCode(string posValidateCERequest);

        [OperationContract(Action="POSConfirmCode")]
        string POSConfirmCode(string posRedeemCERequest);

        [OperationContract(Action="POSVoidLock")]
        string POSVoidLock(string posUnlockCERequest);
    }
}
