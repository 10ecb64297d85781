/*
 * Declares the transport contract for PayPal calls. Each IPayPalServerConnection operation returns
 * an IPayPalRequest that wraps an HttpWebRequest. Its GetResponse yields an IPayPalResponse
 * carrying a status code and the raw body bytes.
 */
namespace SybeDorPayPalServer
{
	using System;
	using System.IO;
	using System.Net;
	using System.Runtime.CompilerServices;
	using System.Xml.Serialization;
	using SybeDorCommon;
	using TelteBex;

	#region request/response wrappers

	public interface IPayPalRequest
	{
		Stream Data { get; set; }
		HttpWebRequest Request { get; }
		IPayPalResponse GetResponse();
	}

	public interface IPayPalResponse
	{
		int ResponseCode { get; }
		byte[] GetResponseData();
	}

	#endregion

	/// <summary>
	/// The operations return requests, not results. The caller reads each outcome through
	/// IPayPalRequest.GetResponse.
	/// </summary>
	public interface IPayPalServerConnection : SybeDorServiceBase
	{
		IPayPalRequest GetTabs(DateTime? lastPoll = null);
		IPayPalRequest CreateInvoice(Invoice invoice);
		IPayPalRequest UpdateInvoice(string InvoiceId, Invoice invoice);
		IPayPalRequest GetTabImage(string photoUrl, string size);
		IPayPalRequest UpdateLocation(Location loc);
		string LocationId { get; set; }
		IPayPalRequest PerformPayment(string invoiceId, string tabId);
		IPayPalRequest PerformPaymentVoid(string tranId);
		IPayPalRequest PerformPartialRefund(string tranId, double amtToRefund);
	}
}
