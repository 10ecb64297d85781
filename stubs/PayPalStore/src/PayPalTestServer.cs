// Stand-in for the PayPal store service that 033_PridaZo talks to with Server=Sim: the retail tabs,
// invoices and payments API behind IPayPalServerConnection, published by Program as
// PayPalDataSimulator.PayPalTestServer.rem. It keeps the store's state in memory: customers checked in
// at the location (typed on the program's input), their tabs, invoices with computed totals, payments of
// a checked-in tab's invoice, voids and partial refunds. As with the real API, each call only builds a
// request; the work is done when it is sent (GetResponse), which answers with a status code and the JSON
// body that PridaZo reads. Only the members 033 calls; it is not a payment service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using SybeDorPayPalServer;

namespace PayPalDataSimulator
{
    public class PayPalTestServer : MarshalByRefObject, IPayPalServerConnection
    {
        /// <summary>How long a check-in stays open.</summary>
        public static readonly TimeSpan CheckInTime = TimeSpan.FromHours(3);

        private readonly object m_Lock = new object();
        private readonly TextWriter m_Log;
        private readonly List<Tab> m_Tabs = new List<Tab>();
        private readonly Dictionary<string, Invoice> m_Invoices = new Dictionary<string, Invoice>();
        // Invoice id to the transaction that paid it.
        private readonly Dictionary<string, string> m_PaidBy = new Dictionary<string, string>();
        // Transaction id to the amount still charged (less refunds).
        private readonly Dictionary<string, double> m_Charged = new Dictionary<string, double>();
        private DateTime m_TabsChanged = DateTime.Now;
        private int m_LastId;
        private readonly Guid m_Guid = Guid.NewGuid();

        public PayPalTestServer(TextWriter log)
        {
            m_Log = log ?? TextWriter.Null;
        }

        public string LocationId { get; set; }

        /// <summary>A customer checks in at the location: a new open tab.</summary>
        public Tab CheckIn(string name)
        {
            lock (m_Lock)
            {
                DateTime now = DateTime.Now;
                Tab tab = new Tab
                {
                    id = NewId("TAB"),
                    customerId = NewId("CUST"),
                    customerName = name,
                    createDate = now.ToString("s"),
                    updateDate = now.ToString("s"),
                    expirationDate = (now + CheckInTime).ToString("s"),
                    status = "active"
                };
                m_Tabs.Add(tab);
                m_TabsChanged = now;
                m_Log.WriteLine("STORE: {0} checked in, tab {1}", name, tab.id);
                return tab;
            }
        }

        /// <summary>A checked-in customer leaves: the tab is listed as left and takes no payment.</summary>
        public Tab CheckOut(string name)
        {
            lock (m_Lock)
            {
                Tab tab = m_Tabs.FirstOrDefault(t => t.status == "active" && string.Equals(t.customerName, name, StringComparison.OrdinalIgnoreCase));
                if (tab != null)
                {
                    tab.status = "left";
                    tab.updateDate = DateTime.Now.ToString("s");
                    m_TabsChanged = DateTime.Now;
                    m_Log.WriteLine("STORE: {0} left, tab {1}", name, tab.id);
                }
                return tab;
            }
        }

        /// <summary>The tabs, invoices and payments, one a line.</summary>
        public string Describe()
        {
            lock (m_Lock)
            {
                StringBuilder b = new StringBuilder();
                foreach (Tab t in m_Tabs)
                    b.AppendLine(string.Format("tab {0} {1} {2} until {3}", t.id, t.customerName, t.status, t.expirationDate));
                foreach (Invoice i in m_Invoices.Values)
                    b.AppendLine(string.Format("invoice {0} total {1:0.00} {2}", i.invoiceID, i.total, m_PaidBy.ContainsKey(i.invoiceID) ? "paid by " + m_PaidBy[i.invoiceID] : "open"));
                foreach (KeyValuePair<string, double> p in m_Charged)
                    b.AppendLine(string.Format("payment {0} charged {1:0.00}", p.Key, p.Value));
                return b.ToString();
            }
        }

        /// <summary>All tabs; 304 when none changed since lastPoll.</summary>
        public IPayPalRequest GetTabs(DateTime? lastPoll = null)
        {
            return new StoreRequest(() =>
            {
                lock (m_Lock)
                {
                    if (lastPoll != null && m_TabsChanged <= lastPoll.Value)
                        return new StoreResponse(304, new byte[0]);
                    return Answer(200, new JObject(new JProperty("tabs", JArray.FromObject(m_Tabs))));
                }
            });
        }

        public IPayPalRequest CreateInvoice(Invoice invoice)
        {
            return new StoreRequest(() =>
            {
                if (invoice == null || invoice.items == null || invoice.items.Length == 0)
                    return Refusal(400, "VALIDATION_ERROR", "An invoice needs items");
                lock (m_Lock)
                {
                    invoice.invoiceID = NewId("INV");
                    invoice.number = invoice.invoiceID;
                    invoice.createdDate = DateTime.Now;
                    invoice.total = Math.Round(invoice.CalculateTotal(), 2);
                    m_Invoices[invoice.invoiceID] = invoice;
                    m_Log.WriteLine("STORE: invoice {0}, {1} items, gratuity {2:0.00}, total {3:0.00}", invoice.invoiceID, invoice.items.Length, invoice.gratuityAmount ?? 0, invoice.total);
                    return Answer(201, InvoiceJson(invoice));
                }
            });
        }

        public IPayPalRequest UpdateInvoice(string InvoiceId, Invoice invoice)
        {
            return new StoreRequest(() =>
            {
                lock (m_Lock)
                {
                    Invoice stored;
                    if (InvoiceId == null || !m_Invoices.TryGetValue(InvoiceId, out stored))
                        return Refusal(404, "INVOICE_NOT_FOUND", "No invoice " + InvoiceId);
                    if (invoice == null || invoice.items == null || invoice.items.Length == 0)
                        return Refusal(400, "VALIDATION_ERROR", "An invoice needs items");
                    stored.items = invoice.items;
                    stored.gratuityAmount = invoice.gratuityAmount;
                    stored.total = Math.Round(stored.CalculateTotal(), 2);
                    m_Log.WriteLine("STORE: invoice {0} updated, total {1:0.00}", stored.invoiceID, stored.total);
                    return Answer(200, InvoiceJson(stored));
                }
            });
        }

        /// <summary>Checked-in customers carry no photo here.</summary>
        public IPayPalRequest GetTabImage(string photoUrl, string size)
        {
            return new StoreRequest(() => new StoreResponse(404, new byte[0]));
        }

        /// <summary>Not called: PridaZo's location updates (LoginSite, LogoffSite) are not started.</summary>
        public IPayPalRequest UpdateLocation(Location loc)
        {
            throw new NotSupportedException();
        }

        /// <summary>Pays the invoice from the tab of a customer who is still checked in.</summary>
        public IPayPalRequest PerformPayment(string invoiceId, string tabId)
        {
            return new StoreRequest(() =>
            {
                lock (m_Lock)
                {
                    Tab tab = m_Tabs.FirstOrDefault(t => t.id == tabId);
                    if (tab == null || tab.status != "active" || DateTime.Parse(tab.expirationDate) <= DateTime.Now)
                        return Refusal(404, "TAB_NOT_FOUND", "No open tab " + tabId);
                    Invoice invoice;
                    if (invoiceId == null || !m_Invoices.TryGetValue(invoiceId, out invoice))
                        return Refusal(404, "INVOICE_NOT_FOUND", "No invoice " + invoiceId);
                    if (m_PaidBy.ContainsKey(invoiceId))
                        return Refusal(400, "INVOICE_ALREADY_PAID", "Invoice " + invoiceId + " was paid by " + m_PaidBy[invoiceId]);
                    string tranId = NewId("TX");
                    m_PaidBy[invoiceId] = tranId;
                    m_Charged[tranId] = invoice.total;
                    m_Log.WriteLine("STORE: {0} paid invoice {1}, {2:0.00}, transaction {3}", tab.customerName, invoiceId, invoice.total, tranId);
                    return Answer(200, new JObject(
                        new JProperty("transactionNumber", tranId),
                        new JProperty("invoiceId", invoiceId),
                        new JProperty("tabId", tabId),
                        new JProperty("total", invoice.total)));
                }
            });
        }

        /// <summary>Refunds all that is still charged on the transaction.</summary>
        public IPayPalRequest PerformPaymentVoid(string tranId)
        {
            return new StoreRequest(() =>
            {
                lock (m_Lock)
                {
                    double charged;
                    if (tranId == null || !m_Charged.TryGetValue(tranId, out charged))
                        return Refusal(404, "TRANSACTION_NOT_FOUND", "No transaction " + tranId);
                    if (charged <= 0)
                        return Refusal(400, "TRANSACTION_REFUNDED", "Transaction " + tranId + " is refunded");
                    return Refund(tranId, charged);
                }
            });
        }

        public IPayPalRequest PerformPartialRefund(string tranId, double amtToRefund)
        {
            return new StoreRequest(() =>
            {
                lock (m_Lock)
                {
                    double charged;
                    if (tranId == null || !m_Charged.TryGetValue(tranId, out charged))
                        return Refusal(404, "TRANSACTION_NOT_FOUND", "No transaction " + tranId);
                    if (amtToRefund <= 0 || Math.Round(amtToRefund, 2) > Math.Round(charged, 2))
                        return Refusal(400, "REFUND_EXCEEDED_TRANSACTION_AMOUNT", string.Format("Cannot refund {0:0.00} of {1:0.00}", amtToRefund, charged));
                    return Refund(tranId, amtToRefund);
                }
            });
        }

        public Guid Ping()
        {
            return m_Guid;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        private StoreResponse Refund(string tranId, double amount)
        {
            m_Charged[tranId] = Math.Round(m_Charged[tranId] - amount, 2);
            string refundId = NewId("RF");
            m_Log.WriteLine("STORE: refund {0} of {1:0.00} on {2}, {3:0.00} still charged", refundId, amount, tranId, m_Charged[tranId]);
            return Answer(201, new JObject(
                new JProperty("id", refundId),
                new JProperty("state", "completed"),
                new JProperty("sale_id", tranId),
                new JProperty("amount", new JObject(new JProperty("total", amount.ToString("0.00")), new JProperty("currency", "USD")))));
        }

        private static JObject InvoiceJson(Invoice invoice)
        {
            JObject json = JObject.FromObject(invoice);
            // Invoice leaves its total out when serialized; the service sends the total it computed.
            json["total"] = invoice.total;
            return json;
        }

        private string NewId(string prefix)
        {
            return prefix + "-" + (++m_LastId);
        }

        private static StoreResponse Answer(int code, JObject body)
        {
            return new StoreResponse(code, Encoding.UTF8.GetBytes(body.ToString(Newtonsoft.Json.Formatting.None)));
        }

        private StoreResponse Refusal(int code, string name, string message)
        {
            m_Log.WriteLine("STORE: refused, {0}", message);
            return Answer(code, new JObject(new JProperty("name", name), new JProperty("message", message)));
        }
    }

    /// <summary>A request to the store: carried out when it is sent.</summary>
    public class StoreRequest : MarshalByRefObject, IPayPalRequest
    {
        private readonly Func<StoreResponse> m_Send;

        public StoreRequest(Func<StoreResponse> send)
        {
            m_Send = send;
        }

        public Stream Data { get; set; }

        /// <summary>No HTTP request: the store is in this process.</summary>
        public HttpWebRequest Request
        {
            get { return null; }
        }

        public IPayPalResponse GetResponse()
        {
            return m_Send();
        }
    }

    public class StoreResponse : MarshalByRefObject, IPayPalResponse
    {
        private readonly byte[] m_Data;

        public StoreResponse(int code, byte[] data)
        {
            ResponseCode = code;
            m_Data = data;
        }

        public int ResponseCode { get; private set; }

        public byte[] GetResponseData()
        {
            return m_Data;
        }
    }
}
