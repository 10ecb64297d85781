/*
 * Declares the shapes of XML-RPC results, with each property bound to the wire member name in its
 * attribute, and a holder of request state. The holder's properties are static, so one message
 * type and one transaction id are shared by all code in the process, and each assignment
 * overwrites the last.
 */
using System.Data.SQLite;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Web.Services.Protocols;

using SybeDorCommon;
using TelteBex;
using BraviNor;
using SyvaTix;
using GalvaRen;
using SybeDorServiceProxy;
using CookComputing.XmlRpc;

namespace ObdaTra
{
    /// <summary>
    /// Being a struct, a default value has null strings and zero numbers.
    /// </summary>
    public struct TeamCardXmlRpcCheckCardResult
    {
        [XmlRpcMember("card_name")]
        public string CardName { get; set; }
        [XmlRpcMember("scheme_max_award")]
        public int SchemeMaxAward { get; set; }
        [XmlRpcMember("card_balance")]
        public int CardBalance { get; set; }
        [XmlRpcMember("error_code")]
        public int ErrorCode { get; set; }
        [XmlRpcMember("error_description")]
        public string ErrorDescription { get; set; }
    }

    public class TeamCardXmlRpcPostMultipleTransactionsResult
    {
        [XmlRpcMember("error_code")]
        public int ErrorCode { get; set; }
        [XmlRpcMember("error_description")]
        public string ErrorDescription { get; set; }
    }

    [ComVisible(false)]
    public class LoyaltyRequestMessageHandler
    {
        public static LoyaltyRequestType MessageType { get; set; }
        public static string TransactionID { get; set; }
    }
}
