/*
 * Message-type codes held in the MSG element of a message. Every code except ERROR has a
 * counterpart formed by putting X in front of its value, such as AUTH and XAUTH or GCVOID and
 * XGCVOID. ERROR stands alone and is the value SetErrorMessage writes.
 */
using System;

namespace PrivoZo.Core
{
    /// <summary>
    /// Message types
    /// </summary>
    /// <remarks>Redundancy in denoting the request or response type.</remarks>
    [Obsolete("Refer to the SDK document.")]
    public class UpiMsgType
    {
        /// <summary>
        /// Set by UpiMessage.SetErrorMessage together with an ERR element that holds the error
        /// text.
        /// </summary>
        public const string Error = "ERROR";
        public const string Auth = "AUTH";
        public const string XAuth = "XAUTH";
        public const string PreAuth = "PREAUTH";
        public const string XPreAuth = "XPREAUTH";
        public const string CPAuth = "CPAUTH";
        public const string XCPAuth = "XCPAUTH";
        public const string CPin = "CPIN";
        public const string XCPin = "XCPIN";
        public const string CPCredit = "CPCRED";
        public const string XCPCredit = "XCPCRED";
        public const string Force = "FORCE";
        public const string XForce = "XFORCE";
        public const string Adjust = "ADJ";
        public const string XAdjust = "XADJ";
        public const string Void = "VOID";
        public const string XVoid = "XVOID";
        /// <summary>
        /// The same text, CRED, is also a field name in UpiField; here it is only a value of the
        /// MSG element.
        /// </summary>
        public const string Credit = "CRED";
        public const string XCredit = "XCRED";
        public const string BeginSettlement = "BS";
        public const string XBeginSettlement = "XBS";
        public const string SettlementDetail = "SD";
        public const string XSettlementDetail = "XSD";
        public const string EndSettlement = "ES";
        public const string XEndSettlement = "XES";
        public const string Balance = "BAL";
        public const string XBalance = "XBAL";
        public const string DebitSale = "DBSALE";
        public const string XDebitSale = "XDBSALE";
        public const string CPCancel = "CPCNCL";
        public const string XCPCancel = "XCPCNCL";

        /// <summary>
        /// In gift-card values the X comes before GC (XGCACTIVATE), while member names put it
        /// after, as in GC_XActivate.
        /// </summary>
        public const string GC_Activate = "GCACTIVATE";
        public const string GC_XActivate = "XGCACTIVATE";

        public const string GC_BlockActivate = "GCBLOCKACTIVATE";
        public const string GC_XBlockActivate = "XGCBLOCKACTIVATE";

        public const string GC_AddValue = "GCADDVALUE";
        public const string GC_XAddValue = "XGCADDVALUE";

        public const string GC_Redeem = "GCREDEEM";
        public const string GC_XRedeem = "XGCREDEEM";

        public const string GC_QueryBalance = "GCQUERYBALANCE";
        public const string GC_XQueryBalance = "XGCQUERYBALANCE";

        public const string GC_Void = "GCVOID";
        public const string GC_XVoid = "XGCVOID";

        /// <summary>
        /// The values spell PREAUTHORIZE and FINALAUTHORIZE in full, unlike the shorter member
        /// names.
        /// </summary>
        public const string GC_PreAuth = "GCPREAUTHORIZE";
        public const string GC_XPreAuth = "XGCPREAUTHORIZE";

        public const string GC_FinalAuth = "GCFINALAUTHORIZE";
        public const string GC_XFinalAuth = "XGCFINALAUTHORIZE";

        public const string GC_Reversal = "GCREVERSAL";
        public const string GC_XReversal = "XGCREVERSAL";

        public const string GC_ForceRedeem = "GCFORCEREDEEM";
        public const string GC_XForceRedeem = "XGCFORCEREDEEM";

        public const string GC_UnLock = "GCUNLOCK";
        public const string GC_XUnlock = "XGCUNLOCK";
    }
}
