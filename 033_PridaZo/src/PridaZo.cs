/*
 * Runs one shared remoting service that connects terminals to a PayPal server connection for
 * tab-based payments. The constructor loads settings, which choose either a simulator connection
 * over remoting or a live connection, and it wires UpdateTabs to a timer. Login and Logout start
 * and stop that timer as the count of online terminals moves between zero and one. Each timer tick
 * polls PayPal and caches the tab list under tabLock, and Tabs hands out only the unexpired ones.
 * Invoices are cached when they are created or updated, moved into Transactions when paid, and
 * adjusted or removed by partial refunds and voids; the Invoices object is the lock for all three
 * collections.
 */
using TelteBex;
using PridaZo.PayPal_Server_Communication;
using SybeDorPayPalServer;
using SybeDorServiceProxy;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PridaZo
{
    [ZallenixRemoteSingleton("ZallenixPayPal.rem", "ZallenixPayPal")]
    public class PridaZo: MarshalByRefObject, SybeDorPayPalServer.SybeDorPayPalServer, SybeDorCommon.SybeDorServiceBase
    {
        #region Singleton Methods
        // ***************  Singleton Methods ******************

        private ILogWriter debout;
        /// <summary>
        /// Null until a connection exists. In simulator mode the connection's events set and clear
        /// it, so every public method that needs it tests for null first and returns a neutral
        /// value.
        /// </summary>
        private IPayPalServerConnection paypal;
        /// <summary>
        /// Its TimerEvent drives UpdateTabs. Login starts it for the first online terminal, Logout
        /// stops it when none remain, and EndOfDay calls Finish on it.
        /// </summary>
        private AtgTimer emitter;
        private AtgSettings settings;

        /// <summary>
        /// Set by CreateObject only after the private constructor has returned; the test
        /// constructor never touches it.
        /// </summary>
        private static PridaZo _instance;

        /// <summary>
        /// Builds the instance through the private constructor on the first call and returns that
        /// same object on every later call.
        /// </summary>
        public static PridaZo CreateObject()
        {
            if (_instance == null)
                _instance = new PridaZo();

            return _instance;
        }

        /// <summary>
        /// Reading this property can construct the service, which loads settings and sets up the
        /// PayPal connection as a side effect.
        /// </summary>
        public static PridaZo Instance
        {
            get { return CreateObject(); }
        }

        #endregion

        #region Variables and Object members

        /// <summary>
        /// Read from the "LocationId" setting, defaulting to "". In live mode it selects the
        /// location passed to MerchantInfo.Load and is copied onto the connection.
        /// </summary>
        private String LocationID;


        /// <summary>
        /// LoginSite and LogoffSite send this object to PayPal; LoginSite replaces it with the
        /// server's copy, and only does so when it is already non-null.
        /// </summary>
        Location location;
        /// <summary>
        /// The latest tab array from a successful poll. It is null before the first success and
        /// after any failure, and it is read and written only under tabLock.
        /// </summary>
        Tab[] lastTabs;
        private object tabLock = new object();
        /// <summary>
        /// Optional override for CurrentTime; while it is null, expiry checks use the wall clock,
        /// so tests can pin the time.
        /// </summary>
        private DateTime? _currentTime = null;
        /// <summary>
        /// Passed to GetTabs on each poll. It is null after construction and after every failed
        /// poll, so the next request then goes out with no earlier timestamp.
        /// </summary>
        public DateTime? LastTabRequest = null;


        /// <summary>
        /// These defaults are replaced by LoadSettings during construction.
        /// </summary>
        String merchantEmail = "";
        MerchantInfo merchantInfo = new MerchantInfo();
        String currencyCode = "USD";


        /// <summary>
        /// Keyed by PayPal invoice ID. The dictionary object also serves as the lock for
        /// Transactions and Refunds.
        /// </summary>
        Dictionary<string, Invoice> Invoices = new Dictionary<string, Invoice>();

        /// <summary>
        /// Terminal ID mapped to an online flag. Logout keeps the entry and sets it to false, so
        /// counts must look at the values rather than the number of keys.
        /// </summary>
        Dictionary<int, bool> OnlineTerminals = new Dictionary<int, bool>();

        Dictionary<CheckAndSeat, InvoiceAndTab> InvoicesForCheckAndSeat = new Dictionary<CheckAndSeat, InvoiceAndTab>();

        /// <summary>
        /// Transaction number mapped to the amount currently charged. Payment sets it to the
        /// invoice total, a partial refund lowers it to the new amount, and a void removes it.
        /// </summary>
        Dictionary<string, double> Transactions = new Dictionary<string, double>();
        /// <summary>
        /// Refund ID mapped to the original transaction number, so a refund ID can stand in for its
        /// transaction in later refund calls.
        /// </summary>
        Dictionary<string, string> Refunds = new Dictionary<string, string>();

        Guid guid = Guid.NewGuid();
        // A guid that represents this PridaZo instance
        // Clients can ping this service and determine if
        // the generated guid matches the one they retrieved initially
        // if not, they will assume this service has been restarted
        // and reinitialize their state accordingly to the new service values


        #endregion



        // Constructor
        private PridaZo()
        {
            // The settings field is not assigned yet at this point, so the "Server" value is read
            // from AtgSettings.Instance directly; a value of "Live" turns off the "LogApi" custom
            // output.
            debout = DeboutWriter.ProvideLogWriter("PayPal", "DEBOUT.PayPal");
            if (AtgSettings.Instance.GetSettingByKey("ZallenixPayPal").GetStringValue("Server") == "Live")
                (debout as DeboutWriter).SetCustomDeboutOff("LogApi");

            debout.WriteFunctionStart("PridaZo.ctor");

            try
            {
                // The timer is created with a three-second TimeSpan and must exist before
                // InitializeEmitter subscribes to it; nothing here starts it.
                emitter = new AtgTimer(debout, new TimeSpan(0, 0, 3));

                settings = AtgSettings.Instance;

                // Settings load before the handler is attached, so the connection and location
                // fields are set before any tick can reach UpdateTabs.
                LoadSettings();
                InitializeEmitter();
            }
            catch (Exception ex)
            {
                debout.WriteException("PridaZo.ctor", ex);
                // Rethrowing lets the failure escape CreateObject while _instance stays null, so
                // the next call tries to construct again.
                throw;
            }
            finally
            {
                debout.WriteFunctionEnd("PridaZo.ctor");
            }
        }

        public void LoadSettings()
        {
            LocationID = settings.GetSettingByKey("ZallenixPayPal").GetStringValue("LocationId", "");

            merchantEmail = settings.GetSettingByKey("ZallenixPayPal").GetStringValue("MerchantEmail");

            currencyCode = settings.GetSettingByKey("ZallenixPayPal").GetStringValue("CurrencyCode");
            // Only the length is checked, so any three-character value is accepted; for example
            // "EURO" is logged and replaced by "USD".
            if (currencyCode.Length != 3)
            {
                debout.Write(LogSeverityLevel.Warning, "Read invalid currency code \"{0}\".  Assuming \"USD\" for currency code.", currencyCode);
                currencyCode = "USD";
            }

            // A connection is built only when none exists. The test constructor injects one, so
            // this branch is skipped there, and calling LoadSettings again refreshes the values
            // but keeps the current connection.
            if (paypal == null)
            {
                String env = settings.GetSettingByKey("ZallenixPayPal").GetStringValue("Server");
                // Only the exact value "Sim" selects the simulator; every other value is passed
                // through as the environment of the live connection.
                bool sim = (env == "Sim");

                if (sim)
                {
                    // Connects to the simulator over remoting on port 7799. The paypal field stays
                    // null until BackOnline fires and goes back to null on WentOffline, so it
                    // follows the simulator as it comes and goes.
                    RemotingConnection<IPayPalServerConnection> conn =
                        new RemotingConnection<IPayPalServerConnection>("PayPalDataSimulator.PayPalTestServer.rem", 7799, debout);                    
                    conn.BackOnline += (x) =>
                    {
                        debout.Write("Connected to PayPal Store Simulator!");
                        paypal = conn.Remote;
                    };
                    conn.WentOffline += (x) =>
                    {
                        debout.Write("Disconnected from PayPal Store Simulator!");
                        paypal = null;
                    };
                    conn.StartMonitor();
                }
                else
                {
                    // The connection must be assigned before the next line, because GetLocation
                    // queries through it. MerchantInfo.Load receives null if no location matches
                    // LocationID.
                    paypal = new PayPalServerConnection(env, new AccessManager(debout, settings),debout);
                    merchantInfo = MerchantInfo.Load(settings.GetSettingByKey("ZallenixPayPal"), GetLocation(LocationID));
                    paypal.LocationId = LocationID;                    
                }
            }
        }

        /// <summary>
        /// Each call adds one more subscription of UpdateTabs to the timer event.
        /// </summary>
        public void InitializeEmitter()
        {
            debout.WriteFunctionStart("InitializeEmitter");
            try
            {
                emitter.TimerEvent += new TimerEventHandler(UpdateTabs);
            }
            catch (Exception e)
            {
                debout.WriteException("InitializeEmitter", e);
            }
            finally
            {
                debout.WriteFunctionEnd("InitializeEmitter");
            }
        }


        /// <summary>
        /// Constructor for tests
        /// </summary>
        public PridaZo(ILogWriter d, IPayPalServerConnection conn, AtgTimer em, AtgSettings set)
        {
            // Takes the injected parts as they are; because paypal is already set, LoadSettings
            // keeps the injected connection instead of building one.
            debout = d;
            paypal = conn;
            emitter = em;
            settings = set;

            LoadSettings();
            InitializeEmitter();
        }

        public DateTime CurrentTime
        {
            // Falls back to DateTime.Now whenever no override has been set.
            get { return _currentTime ?? DateTime.Now; }
            set { _currentTime = value; }
        }

        /// <summary>
        /// Returns the most recent Tab list.  Any expired tabs
        /// are weeded out from the results.  
        /// </summary>
        public Tab[] Tabs
        {
            get
            {
                Tab[] result;
                lock (tabLock)
                {
                    // A null cache is passed on as null, so callers must test for it before
                    // iterating.
                    if (lastTabs == null)
                    {
                        result = null;
                    }
                    else
                    {
                        // Each read parses expirationDate with DateTime.Parse and returns a new
                        // array. A tab expiring at exactly CurrentTime is excluded; with
                        // CurrentTime at 12:00, a tab expiring at 12:00 is dropped and one
                        // expiring at 12:01 is kept.
                        result = lastTabs.Where(tab => CurrentTime < DateTime.Parse(tab.expirationDate)).ToArray();
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Sets the status of the location to "open" when 
        /// it needs to process orders.
        /// </summary>
        private bool LoginSite()
        {
            debout.WriteFunctionStart("LoginSite");
            try
            {
                if (paypal == null)
                {
                    debout.Write(LogSeverityLevel.Error, "Not connected to PayPal service yet");
                    return debout.WriteFunctionReturning("LoginSite", false);
                }
                // With no location loaded, PayPal is not called and the method falls through to
                // return false.
                if (location != null)
                {
                    location.availability = "open";
                    IPayPalResponse response = paypal.UpdateLocation(location).GetResponse();

                    // Replaces the local location with the server's response, so a later
                    // LogoffSite sends the updated object.
                    location = PayPalJsonConvert.DeserializeObject<Location>(
                        Encoding.UTF8.GetString(response.GetResponseData()));

                    return debout.WriteFunctionReturning("LoginSite", true);
                }
            }
            catch (Exception e)
            {
                debout.WriteException("LoginSite", e);
            }

            return debout.WriteFunctionReturning("LoginSite", false);
        }

        /// <summary>
        /// Sets the status of the location to "closed"
        /// when the site no longer processes orders.
        /// </summary>
        private void LogoffSite()
        {
            debout.WriteFunctionStart("LogoffSite");
            try
            {
                if (paypal == null)
                {
                    debout.Write(LogSeverityLevel.Error, "Not connected to PayPal service yet");
                    debout.WriteFunctionEnd("LogoffSite");
                    return;
                }

                location.availability = "closed";
                // The response is not inspected, so a failed update leaves nothing changed locally
                // apart from the availability field set just above.
                IPayPalResponse response = paypal.UpdateLocation(location).GetResponse();
            }
            catch (Exception e)
            {
                debout.WriteException("LogoffSite", e);
            }
            debout.WriteFunctionEnd("LogoffSite");
        }

        private Location GetLocation(string locationId)
        {
            debout.WriteFunctionStart("GetLocation", locationId);

            try
            {
                // GetLocations is reached through the concrete PayPalServerConnection type; this
                // method is called from the live branch of LoadSettings, which has just created
                // that type.
                PayPalServerConnection ppConn = paypal as PayPalServerConnection;

                IPayPalResponse locationCall = ppConn.GetLocations().GetResponse();
                if (locationCall.GetResponseData() != null)
                {
                    JObject locationsJson =
                    PayPalJsonConvert.DeserializeObject<JObject>(Encoding.UTF8.GetString(locationCall.GetResponseData()));

                    // Expects a JSON object holding a "locations" array. The first location whose
                    // id matches is returned, and null is returned when none matches or the call
                    // fails.
                    IList<Location> locations = new List<Location>(locationsJson["locations"].ToObject<Location[]>());
                    foreach (Location loc in locations)
                    {
                        if (loc.id == locationId)
                        {
                            return debout.WriteFunctionReturning("GetLocation", loc);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                debout.WriteException("GetLocation", e);
            }

            return debout.WriteFunctionReturning("GetLocation", (Location)null);
        }

        /// <summary>
        /// Asks PayPal for the tabs at the location that changed since the last
        /// successful request and caches them.  On failure the cache is cleared.
        /// </summary>
        private void UpdateTabs()
        {
            // Logged at level 3, the same level as the rest of the output from this frequently
            // polled method.
            debout.WriteFunctionStart(3, "UpdateTabs");

            IPayPalResponse paypalResponse = null;
            try
            {
                if (paypal == null)
                {
                    debout.Write(LogSeverityLevel.Error, "Not connected to PayPal service yet");
                    debout.WriteFunctionEnd(3, "UpdateTabs");
                    return; // we'll try again later
                }

                debout.Write(3, LogSeverityLevel.Info, "Updating Tabs list from server");

                DateTime requestTime = DateTime.Now;
                // Sends the timestamp of the last successful poll, which is null after a failure
                // or at startup.
                IPayPalRequest request = paypal.GetTabs(LastTabRequest);
                paypalResponse = request.GetResponse();

                // A 200 replaces the cache and advances the timestamp, a 304 keeps both as they
                // are, and any other code throws into the catch, which clears them.
                switch (paypalResponse.ResponseCode)
                {
                    case 200:
                        {
                            // Stamped with local time before the request, so changes made during
                            // the request window may be reported again next poll.
                            LastTabRequest = requestTime;
                            var json = PayPalJsonConvert.DeserializeObject<JObject>(Encoding.UTF8.GetString(paypalResponse.GetResponseData()));
                            lock (tabLock)
                            {
                                // The whole array is assigned from the response's "tabs" value; it
                                // is not merged with the previous array.
                                lastTabs = json.GetValue("tabs").ToObject<Tab[]>();
                            }
                            break;
                        }
                    case 304:
                        {
                            // NotModified, do nothing
                            break;
                        }
                    default:
                        {
                            // Some other error
                            throw new Exception("Problem with PayPal response");
                        }
                }

            }
            catch (Exception e)
            {
                debout.WriteException("UpdateTabs", e);

                // Logs the status code and the UTF-8 body, using an empty string when there is no
                // body.
                if (paypalResponse != null)
                {
                    debout.Write(LogSeverityLevel.Error, "Error with paypal response: Code {0}", paypalResponse.ResponseCode);
                    debout.Write(LogSeverityLevel.Error, "PayPal response data:");

                    var data = paypalResponse.GetResponseData();
                    string dataAsString = data == null ? "" : Encoding.UTF8.GetString(data);
                    debout.Write(LogSeverityLevel.Error, "{0}", dataAsString);
                }
                else
                {
                    debout.Write(LogSeverityLevel.Error, "Got null response object");
                }

                // Clearing both makes Tabs return null until the next successful poll, and makes
                // that poll go out without a timestamp.
                lock (tabLock)
                {
                    lastTabs = null;
                }
                LastTabRequest = null;
            }
            debout.WriteFunctionEnd(3, "UpdateTabs");

        }


        /// <summary>
        /// Finds a tab among the unexpired cached tabs by exact id. It returns null when the id is
        /// not found, when there is no cache, or when an exception is logged.
        /// </summary>
        private Tab GetTabById(string TabId)
        {
            debout.WriteFunctionStart("GetTabById", TabId);

            try
            {
                var tabs = this.Tabs;
                if (tabs != null)
                {
                    // this.Tabs is evaluated again here, which filters against CurrentTime once
                    // more and builds a fresh array.
                    foreach (Tab tab in this.Tabs)
                    {
                        if (tab.id == TabId)
                            return debout.WriteFunctionReturning("GetTabById", tab);
                    }
                }
            }
            catch (Exception e)
            {
                debout.WriteException("GetTabById", e);
            }

            return debout.WriteFunctionReturning("GetTabById", (Tab)null);
        }


        /// <summary>
        /// returns a byte stream representing the customers photo
        /// </summary>        
        public byte[] GetSmallImage(string TabId)
        {
            debout.WriteFunctionStart("GetSmallImage", TabId);

            // Stays null when the tab isn't found or the call throws; only the not-connected path
            // returns an empty array instead.
            byte[] img = null;

            try
            {
                if (paypal == null)
                {
                    debout.Write(LogSeverityLevel.Error, "Not connected to PayPal service yet");
                    return debout.WriteFunctionReturning("GetSmallImage", new byte[0]);
                }

                Tab tab = GetTabById(TabId);

                if (tab != null)
                {
                    // Requests the tab's photoUrl with the suffix argument "_0"; GetLargeImage
                    // differs only in passing "_16".
                    img = paypal.GetTabImage(tab.photoUrl, "_0").GetResponse().GetResponseData();
                }
            }
            catch (Exception e)
            {
                debout.WriteException("GetSmallImage", e);
            }
            debout.WriteFunctionEnd("GetSmallImage");

            return img;
        }

        /// <summary>
        /// returns a byte stream representing the customers photo
        /// </summary>        
        public byte[] GetLargeImage(string TabId)
        {
            debout.WriteFunctionStart("GetLargeImage", TabId);

            byte[] img = null;

            try
            {
                if (paypal == null)
                {
                    debout.Write(LogSeverityLevel.Error, "Not connected to PayPal service yet");
                    return debout.WriteFunctionReturning("GetLargeImage", new byte[0]);
                }

                Tab tab = GetTabById(TabId);

                if (tab != null)
                {
                    img = paypal.GetTabImage(tab.photoUrl, "_16").GetResponse().GetResponseData();
                }
            }
            catch (Exception e)
            {
                debout.WriteException("GetLargeImage", e);
            }
            debout.WriteFunctionEnd("GetLargeImage");

            return img;
        }


        // Logs the JSON form of an object in a "Function" debout message
        private void LogJson(String funcName, Object jsonObj)
        {
            // Serializes with PayPalJsonConvert, the same converter this class uses to read
            // PayPal's responses.
            String InvoiceAsJson = PayPalJsonConvert.SerializeObject(jsonObj);
            debout.Write("Function {0} sending {1}", funcName, InvoiceAsJson);
        }


        /// <summary>
        /// Called by the application cluster, returns an InvoiceID.  An invoice
        /// is a collection of items.  The computed total is returned from PayPal.
        /// 
        /// PayPal ties a single invoice to a single payment.
        /// </summary>
        public string CreateInvoice(Item[] items, double gratuityAmount, out double total)
        {
            debout.WriteFunctionStart("CreateInvoice", items, gratuityAmount);

            try
            {
                if (paypal == null)
                {
                    debout.Write(LogSeverityLevel.Error, "Not connected to PayPal service yet");

                    total = 0;
                    return debout.WriteFunctionReturning("CreateInvoice", "");
                }

                // The total is not set here; PayPal computes it and sends it back in the 201
                // response. The invoice date is in UTC.
                var inv = new Invoice
                {
                    merchantEmail = merchantEmail,
                    merchantInfo = merchantInfo,
                    currencyCode = currencyCode,
                    items = items,
                    gratuityAmount = gratuityAmount,
                    invoiceDate = DateTime.UtcNow,
                    paymentTerms = "DueOnReceipt"
                };

                LogJson("CreateInvoice", inv);

                IPayPalRequest request = paypal.CreateInvoice(inv);
                IPayPalResponse response = request.GetResponse();


                // Only 201 counts as success here; any other code, including other 2xx codes, is
                // logged and ends in the failure result.
                if (response.ResponseCode == 201)
                {
                    String resultAsJsonStr = Encoding.UTF8.GetString(response.GetResponseData());
                    debout.Write(LogSeverityLevel.Info, "Received invoice {0}", resultAsJsonStr);

                    Invoice invoice = PayPalJsonConvert.DeserializeObject<Invoice>(resultAsJsonStr);


                    total = invoice.total;   // this is how we get the computed total back from PayPal
                    debout.Write("Got response {0}", invoice);
                    lock (Invoices)
                    {
                        // Caches the invoice as PayPal returned it, including its total, under the
                        // server's invoiceID; an invoice with the same ID replaces the earlier
                        // entry.
                        Invoices[invoice.invoiceID] = invoice;
                    }

                    return debout.WriteFunctionReturning<string>("CreateInvoice", invoice.invoiceID);
                }
                else
                {
                    debout.Write(LogSeverityLevel.Error, "Got failure from API, ResponseCode = {0}", response.ResponseCode);
                    debout.Write(LogSeverityLevel.Error, "Response data: ");
                    var dataAsString = Encoding.UTF8.GetString(response.GetResponseData());
                    debout.Write(LogSeverityLevel.Error, "{0}", dataAsString);
                    // no invoiceID returned. error
                }



            }
            catch (Exception e)
            {
                debout.WriteException("CreateInvoice", e);
            }

            // Every failure path ends here or in the early return, with total 0 and an empty ID,
            // which is how callers can detect the failure.
            total = 0;
            return debout.WriteFunctionReturning<string>("CreateInvoiceName", "");
        }

        /// <summary>
        /// Called by the application cluster when a new item is added to a transaction, the details
        /// of the transaction need to be recomputed.  Returns whether PayPal accepted the update.
        /// </summary>
        public bool UpdateInvoice(string InvoiceId, Item[] items, double gratuityAmount)
        {
            debout.WriteFunctionStart("UpdateInvoice", InvoiceId, items, gratuityAmount);

            try
            {
                if (paypal == null)
                {
                    debout.Write(LogSeverityLevel.Error, "Not connected to PayPal service yet");
                    return debout.WriteFunctionReturning("UpdateInvoice", false);
                }

                // The invoice is rebuilt from the arguments rather than taken from the cache, so
                // the cached entry is replaced as a whole on success.
                var inv = new Invoice
                {
                    merchantEmail = merchantEmail,
                    merchantInfo = merchantInfo,
                    currencyCode = currencyCode,
                    items = items,
                    gratuityAmount = gratuityAmount,
                    invoiceDate = DateTime.UtcNow,
                    paymentTerms = "DueOnReceipt"
                };

                IPayPalRequest request = paypal.UpdateInvoice(InvoiceId, inv);
                IPayPalResponse response = request.GetResponse();

                // Any 2xx code is accepted here, while CreateInvoice requires exactly 201.
                if (response.ResponseCode >= 200 && response.ResponseCode < 300)     // Order updated successfully)                
                {
                    // Stores the locally built invoice with the total PayPal computed for the
                    // update, as CreateInvoice does, so a later PerformPayment records that total.
                    inv.total = PayPalJsonConvert.DeserializeObject<Invoice>(Encoding.UTF8.GetString(response.GetResponseData())).total;
                    lock (Invoices)
                    {
                        Invoices[InvoiceId] = inv;
                    }
                    return debout.WriteFunctionReturning("UpdateInvoice", true);
                }

            }
            catch (Exception e)
            {
                debout.WriteException("UpdateInvoice", e);
            }
            return debout.WriteFunctionReturning("UpdateInvoice", false);
        }


        /// <summary>
        /// Determines how many terminals are online, connected and logged on to the system
        /// so that we know whether to emit Tabs or not.
        /// </summary>
        public int NumberOnlineTerminals()
        {
            debout.WriteFunctionStart("AreAnyTerminalsOnline");

            try
            {
                // Counts true flags only; for example, terminal 1 true, 2 false and 3 true gives
                // 2.
                int numOnline = 0;
                lock (OnlineTerminals)
                {
                    foreach (var pair in OnlineTerminals)
                    {
                        if (pair.Value)
                            ++numOnline;
                    }

                    return debout.WriteFunctionReturning("NumberOnlineTerminals", numOnline);
                }

            }
            catch (Exception e)
            {
                debout.WriteException("AreAnyTerminalsOnline", e);
            }

            return debout.WriteFunctionReturning("NumberOnlineTerminals", 0);
        }

        public void Login(int TerminalId)
        {
            debout.WriteFunctionStart("Login", TerminalId);

            try
            {
                lock (OnlineTerminals)
                {
                    OnlineTerminals[TerminalId] = true;
                }

                // The count is taken after this terminal is marked online. If the only online
                // terminal logs in again, the count is still 1, so Start is called again.
                if (NumberOnlineTerminals() == 1)   // this is the first one.  we need to open shop
                {
                    emitter.Start();
                }
            }
            catch (Exception e)
            {
                debout.WriteException("Login", e);
            }
            debout.WriteFunctionEnd("Login");
        }

        public void Logout(int TerminalId)
        {
            debout.WriteFunctionStart("Logout", TerminalId);

            try
            {
                lock (OnlineTerminals)
                {
                    // A terminal that never logged in gets a new false entry here, rather than
                    // causing an error.
                    OnlineTerminals[TerminalId] = false;    // this one is now off
                }

                // Stop is called whenever the count is zero after the update, including when the
                // terminal logging out was already offline.
                if (NumberOnlineTerminals() == 0) // ... and it was the last one.  we can close shop
                {
                    emitter.Stop();
                }
            }
            catch (Exception e)
            {
                debout.WriteException("Logout", e);
            }
            debout.WriteFunctionEnd("Logout");
        }


        /// <summary>
        /// Called at the end of the day.
        /// </summary>
        public void EndOfDay()
        {
            debout.WriteFunctionStart("EndOfDay");
            try
            {
                //at end of day cease emission of new tabs
                emitter.Finish();
            }
            catch (Exception e)
            {
                debout.WriteException("EndOfDay", e);
            }
            debout.WriteFunctionEnd("EndOfDay");
        }


        /// <summary>
        /// To provide status for a transaction we need these values
        /// </summary>
        public void StoreInvoice(string InvoiceId, string TabId, int CheckId, int SeatNumber)
        {
            debout.WriteFunctionStart("StoreInvoice", InvoiceId, CheckId , SeatNumber);

            try
            {
                // The check and seat form the key, and the invoice and tab IDs form the value.
                var check = new CheckAndSeat
                {
                    CheckId = CheckId,
                    SeatNumber = SeatNumber
                };

                var inv = new InvoiceAndTab
                {
                    InvoiceId = InvoiceId,
                    TabId = TabId
                };

                // Indexer assignment replaces the value for an equal key instead of throwing, as
                // Add would.
                InvoicesForCheckAndSeat[check] = inv;
            }
            catch (Exception e)
            {
                debout.WriteException("StoreInvoice", e);
            }
            finally
            {
                debout.WriteFunctionEnd("StoreInvoice");
            }

        }


        /// <summary>
        /// Asks PayPal to finalize the transaction.   This returns a transaction ID if successful,
        /// otherwise an error message is returned.  
        /// 
        /// The PridaZo checks first if the tab is still active because the customer
        /// may have checked out or the tab may have changed in the meantime.
        /// </summary>
        public string[] PerformPayment(string TabId, string InvoiceId)
        {
            debout.WriteFunctionStart("PerformPayment", TabId, InvoiceId);

            try
            {
                // Payment goes ahead only if the tab is among the unexpired cached tabs and its
                // status is exactly "active".
                if (!TabIsActive(TabId))
                {
                    var errmsg = "Cust. not checked in";
                    return debout.WriteFunctionReturning("PerformPayment", new string[] { "", errmsg });
                }

                // The arguments go to the connection as invoice ID first, then tab ID.
                IPayPalRequest request = paypal.PerformPayment(InvoiceId, TabId);
                IPayPalResponse response = request.GetResponse();

                if (response.ResponseCode >= 200 && response.ResponseCode < 300)
                {
                    JObject orderJson =
                        PayPalJsonConvert.DeserializeObject<JObject>(Encoding.UTF8.GetString(response.GetResponseData()));

                    // The transaction number is read from the "transactionNumber" field of the
                    // response.
                    var tranId = orderJson.GetValue("transactionNumber").ToString();
                    lock (Invoices)
                    {
                        // Records the total from the last successful CreateInvoice or
                        // UpdateInvoice under the new transaction number, then drops the invoice,
                        // so it cannot be paid through this cache again.
                        Transactions[tranId] = Invoices[InvoiceId].total;

                        Invoices.Remove(InvoiceId);
                    }

                    // The result is a pair: the transaction ID plus an empty message on success,
                    // or an empty ID plus a message on failure.
                    return debout.WriteFunctionReturning("PerformPayment", new string[] { tranId, "" });
                }
            }
            catch (Exception e)
            {
                debout.WriteException("PerformPayment", e);
            }
            return debout.WriteFunctionReturning("PerformPayment", new string[] { "", "Error processing req" });
        }


        /// <summary>
        /// Uses the current Tab list to see if the tabId passed in is 
        /// still relevant.  Used to detect if the customer QR tab has been 
        /// abandoned because the customer walked out without his check.
        /// </summary>        
        private bool TabIsActive(string tabId)
        {
            debout.WriteFunctionStart("TabIsActive", tabId);

            try
            {
                // With no cached list, iterating null throws and the catch returns false; unknown
                // and expired IDs also give false.
                foreach (var tab in Tabs)
                {
                    if (tab.id == tabId)   // tabId is unique
                    {
                        debout.Write(LogSeverityLevel.Info, "Found Tab with id {0}", tabId);
                        return debout.WriteFunctionReturning("TabIsActive", tab.status == "active");
                    }
                }
            }
            catch (Exception e)
            {
                debout.WriteException("TabIsActive", e);
            }

            return debout.WriteFunctionReturning("TabIsActive", false);
        }


        /// <summary>
        /// clients can ping this service and determine if
        /// the generated guid matches the one they retrieved initially.
        /// If not, they will assume this service has been restarted
        /// and reinitialize their state accordingly to the new service values
        /// </summary>
        public Guid Ping()
        {
            return guid;
        }

        /// <summary>
        /// Returning null from InitializeLifetimeService gives the object an infinite remoting
        /// lifetime.
        /// </summary>
        public override Object InitializeLifetimeService()
        {
            // Overriding this method acts to prevent
            // remoting from assigning a lifetime to this object,
            // and by agreement makes this a Singleton object
            return null;
        }

        /// <summary>
        /// This service does not offer location management; these interface members always throw
        /// NotSupportedException.
        /// </summary>
        public Location[] Locations
        {
            get { throw new NotSupportedException(); }
        }


        public string CreateLocation(Location l)
        {
            throw new NotSupportedException();
        }

        public bool UpdateLocation(string locId, Location l)
        {
            throw new NotSupportedException();
        }

        // RequestRefundVoid
        public string PerformPaymentVoid(string tranId)
        {
            debout.WriteFunctionStart("PerformPaymentVoid", tranId);
            try
            {
                // PayPal is asked to void the given transaction ID exactly as it was passed in,
                // without resolving it through Refunds.
                IPayPalRequest request = paypal.PerformPaymentVoid(tranId);
                IPayPalResponse response = request.GetResponse();

                if (response.ResponseCode >= 200 && response.ResponseCode < 300)
                {
                    lock (Invoices)
                    {
                        // Only a key present in Transactions is removed, so voiding a refund ID
                        // leaves the recorded amounts unchanged.
                        if (Transactions.ContainsKey(tranId))
                        {
                            Transactions.Remove(tranId);
                        }
                    }
                    
                    JObject orderJson =
                        PayPalJsonConvert.DeserializeObject<JObject>(Encoding.UTF8.GetString(response.GetResponseData()));

                    // The void's ID is read from the "id" field of the response and returned; on
                    // failure the result is "".
                    var voidId = orderJson.GetValue("id").ToString();
                    return debout.WriteFunctionReturning("PerformPaymentVoid", voidId);
                }
            }
            catch (Exception e)
            {
                debout.WriteException("PerformPaymentVoid", e);
            }

            return debout.WriteFunctionReturning("PerformPaymentVoid", "");
        }


        /// <summary>
        /// Given a transaction number, returns the total amount of money it represents
        /// Fails if value cannot be uncovered
        /// </summary>
        private double FindTransactionAmt(string tranId)
        {
            // Throws KeyNotFoundException when the ID cannot be traced back to a recorded
            // transaction.
            return Transactions[OriginalTransactionId(tranId)];
        }

        /// <summary>
        /// Sometimes the chit contains a transaction that is in the refunds collection.
        /// 
        /// Trace backwards through the refunds mapping.
        /// 
        /// Fails if value cannot be uncovered
        /// </summary>
        private string OriginalTransactionId(string tranId)
        {
            // For example, with Refunds {"R2":"T1"} and Transactions {"T1":20}, "R2" resolves to
            // "T1". Refunds always map to an original transaction, so the recursion stops after
            // one step; an ID found in neither collection throws.
            if (Transactions.ContainsKey(tranId))
                return tranId;

            return OriginalTransactionId(Refunds[tranId]);
        }

        // RequestPartialRefund
        public string PerformPartialRefund(string tranId, double newAmt)
        {
            debout.WriteFunctionStart("PerformPartialRefund", tranId, newAmt);

            try
            {
                // A refund ID may be passed here; it is resolved so that PayPal always receives
                // the original transaction number.
                var origTranId = OriginalTransactionId(tranId);

                // newAmt is the amount that should stay charged, not the size of the refund. For
                // example, T1 at 50.00 with newAmt 35.00 refunds 15.00, and a later call with
                // 30.00 refunds 5.00; a newAmt above the current amount throws and returns "".
                var refundAmt = FindTransactionAmt(origTranId) - newAmt;
                
                if (refundAmt < 0)
                    throw new ArgumentOutOfRangeException();

                IPayPalRequest request = paypal.PerformPartialRefund(origTranId, refundAmt);
                IPayPalResponse response = request.GetResponse();

                if (response.ResponseCode >= 200 && response.ResponseCode < 300)
                {
                    lock (Invoices)
                    {
                        // Lowers the recorded amount, so the next partial refund is measured from
                        // the reduced amount.
                        Transactions[origTranId] = newAmt;
                    }

                    JObject orderJson =
                        PayPalJsonConvert.DeserializeObject<JObject>(Encoding.UTF8.GetString(response.GetResponseData()));

                    var refundId = orderJson.GetValue("id").ToString();

                    lock (Invoices)
                    {
                        // The new refund ID maps to the original transaction, not to the ID passed
                        // in, which keeps every lookup to a single step.
                        Refunds[refundId] = origTranId;
                    }

                    return debout.WriteFunctionReturning("PerformPartialRefund", refundId);
                }
            }
            catch (Exception e)
            {
                debout.WriteException("PerformPartialRefund", e);
            }

            return debout.WriteFunctionReturning("PerformPartialRefund", "");
        }
    }

}
