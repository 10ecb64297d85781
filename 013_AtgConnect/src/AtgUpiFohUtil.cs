using AlohaFOHLib;
using Aloha.Automation.Integration.Dtos;

namespace AtgConnect
{
    /// <summary>
    /// Holds the base IUpiFohUtil but implements up to IUpiFohUtil5; later methods cast to the
    /// version they need at call time.
    /// </summary>
    class AtgUpiFohUtil : BaseComWrapper<AlohaFOHLib.IUpiFohUtil>, AlohaFOHLib.IUpiFohUtil5
    {
        public AtgUpiFohUtil( IUpiFohUtil comObject ) : base(comObject) {}

        public int ApplyDebitPayment( int TermId, int CheckId, int TenderId, double amount, double Tip, string TrackInfo, string PinBlock )
        {
            return ComPosRetryReturning<int>("ApplyDebitPayment", delegate
            {
                return _comObject.ApplyDebitPayment( TermId, CheckId, TenderId, amount, Tip, TrackInfo, PinBlock );
            } );
        }

        public int ApplyGiftCardPayment( int TermId, int CheckId, int TenderId, double amount, double Tip, string CardId, string ExpDate, string TrackInfo )
        {
            return ComPosRetryReturning<int>("ApplyGiftCardPayment", delegate
            {
                return _comObject.ApplyGiftCardPayment( TermId, CheckId, TenderId, amount, Tip, CardId, ExpDate, TrackInfo );
            } );
        }

        /// <summary>
        /// Sends request for PMSInquiry
        /// </summary>
        /// <param name="TermId">Terminal Id</param>
        /// <param name="AccountID">account id such as room number or key</param>
        /// <param name="xmlResponse">This is the XML response containing the relveant info</param>
        /// <returns>0 for success, Non-zero for failure</returns>
        public int PMSInquiry( int TermId, string AccountID, out string xmlResponse )
        {
            // The delegate can return only one value, so the XML text and the return code are
            // packed into a ComResponse and unpacked after the retry finishes.
            var o = ComPosRetryReturning<global::ComResponse<string, int>>("PmsInquiry", delegate
            {
                // Set to empty first so the variable has a value before the COM call fills it in.
                string result = "";
                int returnCode = (_comObject as IUpiFohUtil2).PMSInquiry(TermId, AccountID, out result);
                return new global::ComResponse<string, int>(result, returnCode);
            } );

            // The XML text comes from the final attempt only.
            xmlResponse = o.XmlResponse;
            return o.Result;
        }

        /// <summary>
        /// PMS Posting Transaction
        /// </summary>
        /// <param name="TermId">Terminal Id</param>
        /// <param name="CheckId">Check Id</param>
        /// <param name="TenderId">Tender Id</param>
        /// <param name="PostType">Entitiy to Post for, accepted values are 0 = for Account, 1 = for Guest</param>
        /// <param name="AccountID">account id such as room number or key</param>
        /// <param name="amount">Amount</param>
        /// <param name="Tip">Tip</param>
        /// <param name="xmlResponse">This is the XML response containing the relveant info</param>
        /// <returns>0 for success, Non-zero for failure</returns>

        public int PMSPostTxn( int TermId, int CheckId, int TenderId, int PostType, int PaymentId, string AccountID, string Selection, int SelectionNum, double amount, double Tip, out string xmlResponse )
        {
            // A retry after a busy error sends the posting again with the same arguments.
            var o = ComPosRetryReturning<global::ComResponse<string, int>>("PMSPostTxn", delegate
            {
                string result = "";
                int returnCode = (_comObject as IUpiFohUtil2).PMSPostTxn(TermId, CheckId, TenderId, PostType, PaymentId, AccountID, Selection, SelectionNum, amount, Tip, out result);
                return new global::ComResponse<string, int>(result, returnCode);
            } );
            xmlResponse = o.XmlResponse;
            return o.Result;
        }

        /// <summary>
        /// Sends a PMS pre-authorization request for the account supplied.
        /// </summary>
        /// <param name="TermId">Terminal Id</param>
        /// <param name="AccountID">account id such as room number or key</param>
        /// <param name="amount">Amount</param>
        /// <param name="xmlResponse">This is the XML response containing the relveant info</param>
        /// <returns>0 for success, Non-zero for failure</returns>
        public int PMSPreauth( int TermId, string AccountID, double amount, out string xmlResponse )
        {
            // Same packing as PMSInquiry: the XML and return code travel together through the
            // retry helper.
            var o = ComPosRetryReturning<global::ComResponse<string, int>>("PMSPreauth", delegate
            {
                string result = "";
                int returnCode = (_comObject as IUpiFohUtil2).PMSPreauth(TermId, AccountID, amount, out result);
                return new global::ComResponse<string, int>(result, returnCode);
            } );
            xmlResponse = o.XmlResponse;
            return o.Result;
        }

        /// <summary>
        /// This function sends an Commune request to the Verifone device to do a pre-authorization on the Card supplied. When on the Verifone screens, this is called a Pre-Auth request.
        /// </summary>
        /// <param name="TermId">Terminal Id</param>
        /// <param name="CheckId">Check Id</param>
        /// <param name="TenderId">Tender Id</param>
        /// <param name="amount">Amount</param>
        /// <param name="CardId">Card number enter into the device. If the entry type is SWIPE, this field is blank</param>
        /// <param name="ExpDate">Exp date entered into the device. If the entry type is SWIPE, this field is blank</param>
        /// <param name="TrackInfo">If the entry type is swipe, this value is the track data. Otherwise this field is blank</param>
        /// <param name="startDate">Start Date</param>
        /// <param name="securityCode">Security Code</param>
        /// <param name="AVS">AVS - zip code for AVS authorization</param>
        /// <returns>0 for success, Non-zero for failure</returns>
        public int ApplyPreAuth( int TermId, int CheckId, int TenderId, double amount, string CardId, string ExpDate, string TrackInfo, string startDate, string securityCode, string AVS )
        {
            // The cast to IUpiFohUtil3 gives null on older POS versions, so the call then throws
            // inside the retry helper.
            return ComPosRetryReturning<int>("ApplyPreAuth", delegate
            {
                return (_comObject as IUpiFohUtil3).ApplyPreAuth(TermId, CheckId, TenderId, amount, CardId, ExpDate, TrackInfo, startDate, securityCode, AVS);
            } );
        }

        /// <summary>
        /// Closes out a previous PreAuth
        /// </summary>
        /// <param name="TermId">Terminal Id</param>
        /// <param name="CheckId">Check Id</param>
        /// <param name="amount">Amount</param>
        /// <param name="Tip">Tip Amount</param>
        /// <param name="PaymentId">PaymentId to correlate back to the preauth tender</param>
        public void ClosePreAuth( int TermId, int CheckId, double amount, double Tip, int PaymentId )
        {
            // The PaymentId given here must be the one that came back from the pre-authorization
            // being closed.
            ComPosRetryVoid("ClosePreAuth", delegate
            {
                (_comObject as IUpiFohUtil3).ClosePreAuth(TermId, CheckId, amount, Tip, PaymentId);
            } );
        }

        public int GetTenderIDFromCardNumber( int TermId, string CardNumber )
        {
            return ComPosRetryReturning<int>("GetTenderIDFromCardNumber", delegate
            {
                return (_comObject as IUpiFohUtil3).GetTenderIDFromCardNumber(TermId, CardNumber);
            } );
        }

        public void IncreasePreAuth( int TermId, int CheckId, double amount, int PaymentId )
        {
            ComPosRetryVoid("IncreasePreAuth", delegate
            {
                (_comObject as IUpiFohUtil3).IncreasePreAuth(TermId, CheckId, amount, PaymentId);
            } );
        }

        public void PrintPreAuth( int TermId, int CheckId, double amount, int PaymentId )
        {
            ComPosRetryVoid("PrintPreAuth", delegate
            {
                (_comObject as IUpiFohUtil3).PrintPreAuth(TermId, CheckId, amount, PaymentId);
            } );
        }

        #region IUpiFohUtil4 Members

        /// <summary>
        /// Needs IUpiFohUtil4; it differs from ApplyGiftCardPayment only in also passing ManagerId.
        /// </summary>
        public int ApplyGiftCardPaymentEx( int TermId, int ManagerId, int CheckId, int TenderId, double amount, double Tip, string CardId, string ExpDate, string TrackInfo )
        {
            return ComPosRetryReturning<int>("ApplyGiftCardPaymentEx", delegate
            {
                return (_comObject as IUpiFohUtil4).ApplyGiftCardPaymentEx( TermId, ManagerId, CheckId, TenderId, amount, Tip, CardId, ExpDate, TrackInfo );
            } );
        }

        #endregion


        #region IUpiFohUtil5 Members

        /// <summary>
        /// Needs IUpiFohUtil5; it also passes a validation code and a CVV presence indicator, which
        /// go on to the COM call unchanged.
        /// </summary>
        public int ApplyGiftCardPaymentEx2( int TermId, int ManagerId, int CheckId, int TenderId, double amount, double Tip, string CardId, string ExpDate, string TrackInfo, string validationCode, uint cvvPresenceIndicator )
        {
            return ComPosRetryReturning<int>( "ApplyGiftCardPaymentEx2", delegate
            {
                return (_comObject as IUpiFohUtil5).ApplyGiftCardPaymentEx2(TermId, ManagerId, CheckId, TenderId, amount, Tip, CardId, ExpDate, TrackInfo, validationCode, cvvPresenceIndicator);
            } );
        }

        #endregion
    }
}
