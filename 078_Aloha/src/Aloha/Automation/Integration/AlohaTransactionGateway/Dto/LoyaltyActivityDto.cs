/*
 * Holds one loyalty call as a serializable activity: the method name, the request and response
 * text, and the exception details when the call failed. Type key 5000 and property keys 1 to 8
 * identify the type and its fields to the keyed serializer. Encrypt and Decrypt change Request and
 * Response in place, and IsEncrypted records which state they are in. Clone copies that flag, so a
 * copy's flag still matches its text.
 */
using System;
using Aloha.Automation.Integration.Dtos;
using Aloha.Automation.Integration.Encryption;
using Aloha.Automation.Integration.Serialization;

namespace Aloha.Automation.Integration.AlohaTransactionGateway.Dto
{
    [Serializable]
    [SerializedWithKey(5000)]
    public class LoyaltyActivityDto : ActivityDto, IEncryptable
    {
        [SerializedWithKey(1)]
        public string MethodName { get; set; }

        [SerializedWithKey(2)]
        public string Request { get; set; }

        [SerializedWithKey(3)]
        public string Response { get; set; }

        [SerializedWithKey(4)]
        public bool ExceptionWasThrown { get; set; }

        [SerializedWithKey(5)]
        public string ExceptionMessage { get; set; }

        [SerializedWithKey(6)]
        public string ExceptionStackTrace { get; set; }

        [SerializedWithKey(7)]
        public byte[] SerializedException { get; set; }

        [SerializedWithKey(8)]
        public bool IsEncrypted { get; set; }

        public override Module Product
        {
            get { return Module.ATG; }
        }

        public override string EntityDescription
        {
            get
            {
                // When an exception was thrown, the description includes the message and the full
                // stack trace; otherwise a method name of X gives "Loyalty call X.".
                if (ExceptionWasThrown)
                {
                    return string.Format("Loyalty call {0} threw exception of {1} with stack trace {2}",
                                         MethodName,
                                         ExceptionMessage,
                                         ExceptionStackTrace);
                }

                return string.Format("Loyalty call {0}.", MethodName);
            }
        }

        public override DataTransferObject Clone()
        {
            // This is a shallow copy: the SerializedException array is shared with the original,
            // so changing its bytes changes both.
            return new LoyaltyActivityDto
                       {
                           MethodName= MethodName,
                           Request = Request,
                           Response = Response,
                           ExceptionWasThrown = ExceptionWasThrown,
                           ExceptionMessage = ExceptionMessage,
                           SerializedException = SerializedException,
                           ExceptionStackTrace = ExceptionStackTrace,
                           IsEncrypted = IsEncrypted
                       };
        }

        public void Encrypt()
        {
            // Only Request and Response are encrypted; the method name and the exception fields
            // stay readable.
            IsEncrypted = true;
            Request = EncryptionService.EncryptSensitiveData(Request);
            Response = EncryptionService.EncryptSensitiveData(Response);
        }

        public void Decrypt()
        {
            // Acts only when the flag is set and clears it afterwards, so a second call leaves the
            // text unchanged.
            if (IsEncrypted)
            {
                var encryptionService = new EncryptionService();
                Request = encryptionService.DecryptString(Request);
                Response = encryptionService.DecryptString(Response);
                IsEncrypted = false;
            }
        }
    }
}
