/*
 * Declares enums and the two higher-level server contracts. IPayPalDataInterface returns parsed
 * results such as tab arrays, strings and image bytes. SybeDorPayPalServer adds terminal login and
 * logout, end of day, invoice storage, locations, payments, voids and refunds.
 */
namespace SybeDorPayPalServer
{
    using System;

    using System.Runtime.CompilerServices;

	using TelteBex;
	using SybeDorCommon;

    public enum GetTabsResult{ NotModified, Modified }
	/// <summary>
	/// Gratuity compares its type string with these names through ToString, so renaming a member
	/// changes which gratuities count as percentages or amounts.
	/// </summary>
	public enum GratuityEnum {Percentage, Amount}
	public enum GratuityTypes { None, Standard }

	public enum MobilityTypes {Fixed,Mobile}
	public enum StatusEnum { Active, Cancelled, Expired, Paid, Left, Deleted }

	public interface IPayPalDataInterface : SybeDorServiceBase
    {
        /// <summary>
        /// The tabs are handed back through the out parameter, and the return value reports
        /// NotModified or Modified.
        /// </summary>
        GetTabsResult GetTabs(out Tab[] tabs, DateTime? lastPoll = null);
        string CreateInvoice(Invoice invoice);
        void UpdateInvoice(Invoice invoice);
        byte[] GetTabImage(string photoUrl, string size);
        string PerformPayment(string invoiceId, string tabId);
	}

	public interface SybeDorPayPalServer : SybeDorServiceBase
	{
		Tab[] Tabs { get; }
		byte[] GetSmallImage(string TabId);
		byte[] GetLargeImage(string TabId);

		/// <summary>
		/// Besides the returned string, the invoice total is passed back through the out parameter.
		/// </summary>
		string CreateInvoice(Item[] items, double gratuityAmount, out double total);
        bool UpdateInvoice(string InvoiceId, Item[] items, double gratuityAmount);

        void Login(int TerminalId);
		void Logout(int TerminalId);
		void EndOfDay();

		void StoreInvoice(string InvoiceId, string TabId, int CheckId, int SeatNumber);

        string[] PerformPayment(string TabId, string InvoiceId);

		Location[] Locations { get; }
        string CreateLocation(Location l);
		bool UpdateLocation(string locId, Location l);

		string PerformPaymentVoid(string tabId);
		string PerformPartialRefund(string tranId, double newAmt);
	}
}
