/*
 * Keeps a local copy of a site's table layout and waiting list in step with a remote service, and
 * reports changes to listeners through UpdateEvent and FailureEvent. OnStart checks the settings
 * and configures two channels: one for requests and one for pushed updates. It then starts a
 * loading chain in which each HTTP response callback, ContinueLoadingData, decides and sends the
 * next request. A 30-second timer restarts that chain when the connected flag is clear, the push
 * channel is down or the business date has rolled over; otherwise it re-authenticates the push
 * channel. Pushed table and waiting-list records are merged into the same lists in place, and
 * SendTextMessage reuses the request channel once loading has finished.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Timers;
using System.Collections.Generic;
using System.Linq;
using TelteBex;

namespace TalteMex
{
    /// <summary>
    /// The constructor only reads settings and wires callbacks, and no network traffic starts until
    /// OnStart. OnStop halts the timer and the push channel but leaves the loaded lists as they
    /// were.
    /// </summary>
    public class GuestPadService : IGuestPadService
    {
        #region Class Attributes
        private ILogWriter debout;
        private Object tableEventLock;
        private RemoteDataAccess remoteDataAccess = null;
        private RemoteUpdate remoteUpdate = null;
        /// <summary>
        /// Business date the loaded data belongs to, derived from the local clock by
        /// Utility.BusinessDate. The timer compares it with the current one to detect a day
        /// rollover, and it is sent with every load request after Auth.
        /// </summary>
        private DateTime businessDate;
        /// <summary>
        /// Created only in OnStart, and only once its checks pass. It is disabled while a loading
        /// chain runs and re-enabled when the chain ends, so its Enabled flag also tells
        /// DisconnectedCallback whether a sync is already under way.
        /// </summary>
        private System.Timers.Timer processTimer = null;
        /// <summary>
        /// Checked copy of the systemId setting, filled in only by OnStart after every
        /// configuration check passes; it is the value sent in the Auth request.
        /// </summary>
        string SystemId;

        /// <summary>
        /// Both lists are cleared and refilled by each completed load and patched in place by
        /// pushed updates; these same list objects are handed to every UpdateEvent.
        /// </summary>
        private List<GPWaitlist> waitListEntries;
        private List<GPTable> tableEntries;
        /// <summary>
        /// Single holding record for a table whose pushed updates must not be merged into
        /// tableEntries. UpdateTable diverts any update whose MainId matches it, and
        /// RestoreTableInfo treats a MainId of 0 as nothing held.
        /// </summary>
        private GPTable savedTableInfo;

        /// <summary>
        /// Upper 32 bits of locally generated ids, taken from the NextId value of the Auth
        /// response; nextId ORs the incrementing suffix into the low bits.
        /// </summary>
        private Int64 newIdPrefix;
        private Int64 newIdSuffix;
        /// <summary>
        /// TextingUsage value from the last load; a value of 0 only produces a log warning and
        /// stops neither texting nor loading.
        /// </summary>
        private int texting;

        #endregion // Class Attributes
        #region Event Handling and Delegates

        private Guid applicationId;
        /// <summary>
        /// True only after the WaitList step of a load succeeds. It is cleared at the start of each
        /// sync, on stop, and when a text reply looks undelivered. While it is false,
        /// SendTextMessage refuses to send and each timer tick resyncs.
        /// </summary>
        private bool isConnected;

        /// <summary>
        /// Both events start with an empty delegate, so they can be raised without a null check
        /// even when nobody has subscribed.
        /// </summary>
        public event UpdateDelegate UpdateEvent = delegate { };
        public event FailureDelegate FailureEvent = delegate { };

        /// <summary>
        /// Plain and secure port pairs for requests and pushed updates. Wherever a secure port is
        /// above 0 it wins over the plain one, so with the defaults both channels use 443.
        /// </summary>
        private int sendPort = 80;
        private int recvPort = 5080;

        private int sendPortSecure = 443;
        private int recvPortSecure = 443;
       
        /// <summary>
        /// Raw settings as read by LoadSettings; updateURL falls back to url when left empty.
        /// </summary>
        private string url = "";
        private string updateURL = "";
        private string systemId = "";
        private string userId = "";
        private string password = "";
        
        #endregion // Event Handling and Delegates



        #region IGuestPadService impl
        //  This is an implementation of the interface IGuestPadService

        private static class BuildConstants
        {
            public const bool BUILD_ENCRYPTED = false;
            public const bool BUILD_HTTPS = true;
        }
        /// <summary>
        /// Settings are loaded first, and that step also reads or creates the application id file.
        /// The three push callbacks are wired only here.
        /// </summary>
        public GuestPadService(ILogWriter d, AtgSetting settings)
        {
            debout = d;
            LoadSettings(settings);
            InitializeComponent();
            tableEventLock = new object();
            remoteDataAccess = new RemoteDataAccess();
            remoteUpdate = new RemoteUpdate();
            remoteUpdate.setDisconnectCallback(new disconnectCallback(DisconnectedCallback));
            remoteUpdate.setTableUpdateCallback(new tableCallback(UpdateTable));
            remoteUpdate.setWaitListUpdateCallback(new waitlistCallback(UpdateWaitList));
            businessDate = Utility.BusinessDate(DateTime.Now);
            SystemId = String.Empty;


            waitListEntries = new List<GPWaitlist>();
            tableEntries = new List<GPTable>();
            savedTableInfo = new GPTable();
            // Until the first Auth succeeds the prefix is 0, so nextId yields plain small numbers
            // starting at 2.
            newIdPrefix = 0;
            newIdSuffix = 1;
            isConnected = false;
        }
        private void InitializeComponent()
        {
        }
        /// <summary>
        /// Keeps a per-install id in a file beside the running assembly. If the file is missing, a
        /// new Guid is created and written as 32 hex digits without dashes; otherwise the file text
        /// is parsed back. Any write, read or parse failure is logged and yields Guid.Empty, which
        /// makes OnStart refuse to start.
        /// </summary>
        private Guid GetApplicationID()
        {
            debout.WriteFunctionStart("GetApplicationID");
            Guid id = Guid.Empty;
            try
            {
                // The id file sits in the assembly's folder, so each installed copy gets its own
                // id.
                String currentPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string fileName = Path.Combine(currentPath, "AGPMP.id");
                if (!File.Exists(fileName))
                {
                    id = Guid.NewGuid();
                    // create the file!
                    try
                    {
                        File.WriteAllText(fileName, id.ToString("N")); // "N" makes 32 chars no dashes
                    }
                    catch (Exception e)
                    {
                        // An id that could not be stored is discarded, so the service does not run
                        // under an id that the next start would not read back.
                        id = Guid.Empty;
                        debout.WriteException("GetApplicationID ", e);
                    }
                }
                else
                {
                    // read it from the file
                    string guidtext = File.ReadAllText(fileName);
                    // File text that is not a valid Guid throws here and is caught below, leaving
                    // id as Guid.Empty because the assignment never completes.
                    id = new Guid(guidtext);
                }
            }
            catch (Exception e)
            {
                debout.WriteException("GetApplicationID ", e);
            }
            return debout.WriteFunctionReturning("GetApplicationID", id);
        }
        /// <summary>
        /// Copies each setting into its field, using the given default when the setting is absent.
        /// It also fetches the application id, so building the object touches the id file even if
        /// OnStart is never called.
        /// </summary>
        private void LoadSettings(AtgSetting s)
        {
            //--------------- Load properties
            applicationId = GetApplicationID();
            systemId = s.GetStringValue("SystemId", "");
            userId = s.GetStringValue("UserId", "snafu");
            password = s.GetStringValue("Password", "foobar");
            sendPort = s.GetIntValue("SendPort", 80);
            sendPortSecure = s.GetIntValue("SendPortSecure", 443);
            recvPort = s.GetIntValue("ReceivePort", 5080);
            recvPortSecure = s.GetIntValue("ReceivePortSecure", 443);
            url = s.GetStringValue("URL", "");
            updateURL = s.GetStringValue("UpdateURL", "");
            // An empty UpdateURL means pushed updates come from the same host as data requests.
            if (updateURL.Length == 0)
            {
                updateURL = url;
            }
            isConnected = false;
        }

        /// <summary>
        /// Configuration problems become ApplicationExceptions that are caught and logged right
        /// here, so a bad setup never reaches the caller. On a first call the service then stays
        /// idle with no timer.
        /// </summary>
        public void OnStart()
        {
            debout.WriteFunctionStart("OnStart");
            try
            {
                if (applicationId != Guid.Empty)
                {
                    remoteDataAccess.SetGuid(applicationId);
                    remoteUpdate.SetGuid(applicationId);
                    debout.Write("Application ID: {0}", applicationId);

                    // All of these must hold: a system id, a data URL, at least one send port
                    // above 0 and at least one receive port above 0. For example, SendPort 0 with
                    // SendPortSecure 443 passes, while both at 0 ends in Invalid Configuration.
                    if (systemId.Length > 0 && url.Length > 0)
                    {
                        if (sendPort > 0 || sendPortSecure > 0)
                        {
                            if (recvPort > 0 || recvPortSecure > 0)
                            {
                                // SystemId is assigned only on this path, so a start that fails
                                // its checks leaves it empty.
                                SystemId = systemId;
                                debout.Write("Accessing data using [{0}] port {1}.", url, sendPort);
                                debout.Write("Using system id [{0}]", systemId);

                                if (sendPortSecure > 0)
                                {
                                    debout.Write("Accessing data using [{0}] secure port {1}.", url, sendPortSecure);
                                }
                                else
                                {
                                    debout.Write("Accessing data using [{0}] port {1}.", url, sendPort);
                                }

                                if (recvPortSecure > 0)
                                {
                                    debout.Write("Receiving remote updates via [{0}] secure port {1}.", updateURL, recvPortSecure);
                                }
                                else
                                {
                                    debout.Write("Receiving remote updates via [{0}] port {1}.", updateURL, recvPort);
                                }

                                // The Elapsed handler is attached only when the timer is created,
                                // so calling OnStart again does not add a second handler.
                                if (processTimer == null)
                                {
                                    processTimer = new System.Timers.Timer();
                                    processTimer.Elapsed += new ElapsedEventHandler(ProcessTimer_Elapsed);
                                }
                                // Enabled here, but SynchronizeData below switches it straight off
                                // again until the loading chain ends.
                                processTimer.Interval = 30 * 1000;
                                processTimer.Enabled = true;

                                 // A secure port above 0 selects HTTPS; the plain port is used
                                 // only when the secure one is 0 or negative.
                                 if (sendPortSecure > 0)
                                 {
                                     remoteDataAccess.configure(url, sendPortSecure);
                                     remoteDataAccess.httpRequest.UseHTTPS = true;
                                     
                                 }
                                 else
                                 {
                                     remoteDataAccess.configure(url, sendPort);
                                     remoteDataAccess.httpRequest.UseHTTPS = false;
                                 }
                                
                                
                                if (recvPortSecure > 0)
                                {
                                    remoteUpdate.Encrypted = true;
                                    remoteUpdate.configure(updateURL, recvPortSecure);
                                }
                                else
                                {
                                    remoteUpdate.Encrypted = false;
                                    remoteUpdate.configure(updateURL, recvPort);
                                }
                                remoteUpdate.SetSystemId(systemId);
                                
                                // Sends only the Auth request and returns; the rest of the load
                                // happens in ContinueLoadingData callbacks.
                                SynchronizeData();
                                return;
                            }
                        }
                    }
                    // Reached only when a check above fails; the catch below logs it.
                    throw new ApplicationException("Invalid Configuration");
                }
                throw new ApplicationException("Unable to get Application Id");

            }
            catch (Exception e)
            {
                debout.WriteException("OnStart", e);
            }

            finally
            {
                debout.WriteFunctionEnd("OnStart");
            }
        }
        /// <summary>
        /// Runs every 30 seconds while enabled and checks in priority order. A cleared connected
        /// flag or a down push channel forces a full resync, then a changed business date forces
        /// one. Only when both checks pass does it re-send authentication on the push channel.
        /// Connected is read from the RemoteUpdate type, not from the instance.
        /// </summary>
        void ProcessTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            debout.WriteFunctionStart("ProcessTimer_Elapsed");
            try
            {
                if (isConnected == false || RemoteUpdate.Connected == false)
                {
                    if (isConnected == false)
                    {
                        debout.Write("not connected - sync data");
                    }
                    else if (RemoteUpdate.Connected == false)
                    {
                        debout.Write("remote updates not connected - sync data");
                    }
                    SynchronizeData();
                }
                else if (businessDate.CompareTo(Utility.BusinessDate(DateTime.Now)) != 0)
                {
                    debout.Write("business date changed - sync data");
                    businessDate = Utility.BusinessDate(DateTime.Now);
                    SynchronizeData();
                }
                else if (RemoteUpdate.Connected == true)
                {
                    debout.Write("send auth data");
                    remoteUpdate.authenticate();
                }
            }
            catch (Exception ex)
            {
                debout.WriteException("ProcessTimer_Elapsed", ex);
            }

            finally
            {
                debout.WriteFunctionEnd("ProcessTimer_Elapsed");
            }

        }
        /// <summary>
        /// Disables the timer first so no tick can restart a sync, then stops the push channel.
        /// Clearing isConnected makes SendTextMessage refuse further texts.
        /// </summary>
        public void OnStop()
        {
            debout.WriteFunctionStart("OnStop");
            try
            {
                // The timer is null when OnStart never passed its checks.
                if (processTimer != null)
                {
                    processTimer.Enabled = false;
                }
                remoteUpdate.stop();
                ShutdownLogger();
                isConnected = false;
            }
            catch (Exception e)
            {
                debout.WriteException("OnStop", e);
            }

            finally
            {
                debout.WriteFunctionEnd("OnStop");
            }
        }

        /// <summary>
        /// This loads the table data and waitlist data. When the operation completes an event is triggered to
        /// indicate that the data has been loaded. Then, the timer thread is started again.
        /// 
        /// </summary>
        private void SynchronizeData()
        {
            debout.WriteFunctionStart("SynchronizeData");
            try
            {
                try
                {

                    // Clearing isConnected first keeps SendTextMessage from overwriting the shared
                    // request object and completion callback while the chain uses them. Disabling
                    // the timer keeps a tick from starting a second chain.
                    isConnected = false;
                    remoteUpdate.stop();
                    processTimer.Enabled = false;
                    // Every response in the chain lands in ContinueLoadingData until the chain
                    // finishes or SendTextMessage installs its own callback.
                    remoteDataAccess.SetCompletionCallback(new httpRequestCallback(this.ContinueLoadingData));
                    // Refreshed so the SecondAuth decision and every later request in this chain
                    // use the current day.
                    businessDate = Utility.BusinessDate(DateTime.Now);


                    remoteDataAccess.request.Request = (short)Requests.Auth;
                    remoteDataAccess.request.SystemId = SystemId;
                    remoteDataAccess.request.UserId = userId;
                    remoteDataAccess.request.Password = password;
                    remoteDataAccess.request.TimeZone = TimeZone.CurrentTimeZone.StandardName;
                    remoteDataAccess.request.Function = 3;
                    remoteDataAccess.request.Name = "Guest Pad Mobile Pay Integration";
                    remoteDataAccess.sendRequest();
                }
                catch (Exception e)
                {
                    debout.WriteException("SynchronizeData : send request", e);
                    // If sending fails the chain never starts, so the timer is re-enabled here;
                    // with isConnected already false, the next tick retries from Auth.
                    processTimer.Enabled = true;
                }
            }
            catch (Exception e)
            {
                debout.WriteException("SynchronizeData", e);
            }

            finally
            {
                debout.WriteFunctionEnd("SynchronizeData");
            }
        }
        /// <summary>
        /// Completion callback that drives the load as a small state machine: Auth, then SecondAuth
        /// only if the server's business date is earlier than the local one, then GetFloorUsage,
        /// TableLayout, GetTextingUsage and WaitList. Each good response picks nextRequest, and a
        /// value of 0 ends the chain, which then raises UpdateEvent and re-enables the timer. A bad
        /// response raises FailureEvent instead and re-enables the timer with isConnected still
        /// false, so the next tick starts over from Auth.
        /// </summary>
        private void ContinueLoadingData()
        {
            debout.WriteFunctionStart("ContinueLoadingData");

            // Read before processResponse so the branch below follows the request that was
            // actually sent.
            int currentRequest = remoteDataAccess.request.Request;
            remoteDataAccess.processResponse();

            debout.Write("Request: {0}", remoteDataAccess.request.Request);
            debout.Write("Response is good: {0}", remoteDataAccess.goodResponse());

            if (remoteDataAccess.goodResponse() == true)
            {
                bool continueLoad = true;
                int nextRequest = 0;		// no more items to load
                if (currentRequest == (int)Requests.Auth)
                {
                    debout.Write("finished auth");
                    // Example: NextId 5 shifted left by 32 gives 21474836480 (0x500000000), and
                    // nextId then yields 0x500000002, 0x500000003 and so on. The suffix is not
                    // reset here, so it keeps counting across resyncs.
                    newIdPrefix = remoteDataAccess.response.NextId;
                    newIdPrefix = newIdPrefix << 32;

                    // Connect to remote updates
                    remoteUpdate.connect();

                    // The push channel has just been opened, before tables and waiting list are
                    // loaded. A server business date earlier than the local one adds the
                    // SecondAuth step, which carries the local date.
                    if (remoteDataAccess.response.BusinessDate.CompareTo(businessDate) < 0)
                    {
                        nextRequest = (int)Requests.SecondAuth;
                    }
                    else
                    {
                        nextRequest = (int)Requests.GetFloorUsage;
                    }
                }
                else if (currentRequest == (int)Requests.SecondAuth)
                {
                    nextRequest = (int)Requests.GetFloorUsage;
                }
                else if (currentRequest == (int)Requests.GetFloorUsage)
                {
                    // Sites without floor plan usage stop here. No tables or waiting list are
                    // loaded, UpdateEvent fires with whatever lists are held, and isConnected
                    // stays false, so every timer tick repeats the chain.
                    if (remoteDataAccess.response.FloorUsage == 0)
                    {
                        debout.Write("Site is not configured for floor plan usage.");
                        continueLoad = false;
                    }
                    else
                    {
                        nextRequest = (int)Requests.TableLayout;
                    }
                }
                else if (currentRequest == (int)Requests.TableLayout)
                {
                    // The list is cleared and refilled rather than replaced, so the list object
                    // listeners got from earlier UpdateEvents is the one that now holds the new
                    // tables.
                    tableEntries.Clear();

                    foreach (GPTable entry in remoteDataAccess.response.ItemsList)
                    {
                        tableEntries.Add(entry);
                    }

                    debout.Write("Loaded {0} tables from remote data access", remoteDataAccess.response.ItemsList.Count());
                    remoteDataAccess.response.ItemsList.Clear();
                    nextRequest = (int)Requests.GetTextingUsage;
                }
                else if (currentRequest == (int)Requests.GetTextingUsage)
                {
                    texting = remoteDataAccess.response.TextingUsage;
                    if (texting == 0)
                    {
                        debout.Write("Texting is NOT enabled.  Please check!");
                    }
                    nextRequest = (int)Requests.WaitList;
                }
                else if (currentRequest == (int)Requests.WaitList)
                {
                    // Refilled the same way as the table list; the whole waiting list is replaced
                    // by the server's copy.
                    waitListEntries.Clear();

                    foreach (GPWaitlist waitEntry in remoteDataAccess.response.ItemsList)
                    {
                        waitListEntries.Add(waitEntry);
                    }

                    debout.Write("Loaded {0} waiting list entries from remote data access", remoteDataAccess.response.ItemsList.Count());
                    remoteDataAccess.response.ItemsList.Clear();
                    // The only place where isConnected becomes true. This unblocks SendTextMessage
                    // and lets the timer move on to date checks and re-authentication.
                    isConnected = true;
                    debout.Write("Successfully synchronized data.");
                }
                // nextRequest stays 0 after WaitList, after a floor-usage stop and after a good
                // response to any request not handled above; each of these finishes the chain.
                if (continueLoad == true && nextRequest != 0)
                {
                    SendNextDataRequest(nextRequest);
                }
                else
                {

                    foreach (GPWaitlist wEntry in waitListEntries)
                    {
                        debout.Write("WaitListEntry: MainId {0}, GuestId {1}, GuestName {2}, GuestPhone {3}, PartySize {4}, TableId {5}, SeatTime {6}", wEntry.MainId, wEntry.GuestId, wEntry.GuestName, wEntry.GuestPhone, wEntry.PartySize, wEntry.TableId, wEntry.SeatTime);
                    }

                    foreach (GPTable tEntry in tableEntries)
                    {
                        debout.Write("TableEntry: MainId {0}, Number {1}, Description {2}, ServerId {3}, Status {4}, PartyId {5}", tEntry.MainId, tEntry.Number, tEntry.Description, tEntry.ServerId, tEntry.Status, tEntry.PartyId);
                    }
                    // Listeners receive the live lists, not copies, so later pushed updates change
                    // the same objects they already hold.
                    UpdateEvent(this, waitListEntries, tableEntries);
                    processTimer.Enabled = true;
                    debout.Write(LogSeverityLevel.DEBUG, "UpdateEvent is done in ContinueLoadingData()");
                }
            }
            else
            {
                // first request is auth
                if (currentRequest == (int)Requests.Auth)
                {

                    // A server error message takes precedence, and the result codes are checked
                    // only when it is empty.
                    if (!String.IsNullOrEmpty(remoteDataAccess.response.ErrorMsg))
                    {
                        debout.Write(LogSeverityLevel.ZALLENIX_LOG_SEV_ERROR, remoteDataAccess.response.ErrorMsg);
                        debout.Write("Unable to authenticate: {0} {1} {2}", remoteDataAccess.response.ErrorMsg, remoteDataAccess.response.Result, remoteDataAccess.response.ErrorNo);

                    }
                    else if (remoteDataAccess.Result == (int)Results.BadTimezone)
                    {
                        debout.Write("Incorrect Time Zone.");
                    }
                    else if (remoteDataAccess.Result == (int)Results.PosNotAuth)
                    {
                        debout.Write(LogSeverityLevel.ZALLENIX_LOG_SEV_ERROR, "POS Integration not authorized.");
                    }
                    else if(remoteDataAccess.Result == (int)Results.BadSysId)
                    {
                        debout.Write(LogSeverityLevel.ZALLENIX_LOG_SEV_ERROR, "Invalid System ID.");
                    }
                    else
                    {
                        debout.Write(LogSeverityLevel.ZALLENIX_LOG_SEV_ERROR, "Unable to authenticate: result:{0} error:{1}, HTTP result:{2}", remoteDataAccess.Result, remoteDataAccess.ErrorNo, remoteDataAccess.HttpResult);
                    }
                }
                else
                {
                    debout.Write(LogSeverityLevel.ZALLENIX_LOG_SEV_ERROR, "Error for request {0}: {1}", currentRequest, remoteDataAccess.Result);
                }
                debout.Write(LogSeverityLevel.DEBUG, "starting process timer again");
                // start the timer
                debout.Write("About to call FailureEvent");
                // FailureEvent is raised before the timer is re-enabled, so its handlers finish
                // before any retry can begin.
                FailureEvent(this);
                processTimer.Enabled = true;
            }

            debout.WriteFunctionEnd("ContinueLoadingData");

            return;
        }
        /// <summary>
        /// Send the next data request
        /// </summary>
        /// <param name="nextRequest"></param>
        private void SendNextDataRequest(int nextRequest)
        {
            // Every request type of the chain after Auth gets the current business date, so
            // SecondAuth sends the local date that the server's date was found to be earlier than.
            if (nextRequest == (int)Requests.SecondAuth)
            {
                remoteDataAccess.request.BusinessDate = businessDate;
            }
            else if (nextRequest == (int)Requests.GetFloorUsage)
            {
                remoteDataAccess.request.BusinessDate = businessDate;
            }
            else if (nextRequest == (int)Requests.TableLayout)
            {
                remoteDataAccess.request.BusinessDate = businessDate;
            }
            else if (nextRequest == (int)Requests.GetTextingUsage)
            {
                remoteDataAccess.request.BusinessDate = businessDate;
            }
            else if (nextRequest == (int)Requests.WaitList)
            {
                remoteDataAccess.request.BusinessDate = businessDate;
            }

            // Requests.Unknown is never sent.
            if (nextRequest != (int)Requests.Unknown)
            {
                remoteDataAccess.setRequest((Int16)nextRequest);
                remoteDataAccess.sendRequest();
            }
        }
        /// <summary>
        /// Linear search that returns the first non-retired table with the given number, or null
        /// when none matches. Retired tables that share the number are skipped.
        /// </summary>
        private GPTable GetTableByNumber(int number)
        {
            GPTable result = null;

            foreach (GPTable table in tableEntries)
            {
                if (table.Retired == false && table.Number == number)
                {
                    result = table;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Increments before combining, so the first id after construction has suffix 2. The OR
        /// keeps prefix and suffix apart only while the suffix stays below 2^32.
        /// </summary>
        private Int64 nextId()
        {
            newIdSuffix += 1;
            return newIdPrefix | newIdSuffix;
        }
        private void ShutdownLogger()
        {
            
        }

        /// <summary>
        /// Completion callback for SendTextMessage. Only an undelivered result clears isConnected,
        /// which makes the next timer tick run a full resync; other failures are just logged.
        /// </summary>
        private void SendTextCompletion()
        {
            remoteDataAccess.processResponse();
            if (remoteDataAccess.goodResponse() == true)
            {
                debout.Write("Text message was sent.");
            }
            else
            {
                debout.Write("Text Message Response: {0}", remoteDataAccess.Result);
                if (remoteDataAccess.Result == RemoteDataAccess.undeliveredResults)
                {
                    debout.Write("Suspected disconnect, setting connected flag to false to restart connection process");
                    // clearing the connected flag makes the timer restart the synchronization and reload the
                    // tables and wait list
                    isConnected = false;
                }
            }
        }

        /// <summary>
        /// Returns 0 when the request was sent and -1 when not connected; the delivery outcome
        /// arrives later in SendTextCompletion. Because SendTextCompletion replaces the completion
        /// callback, responses on the shared request object go there until SynchronizeData installs
        /// ContinueLoadingData again.
        /// </summary>
        public Int32 SendTextMessage(string toPhone, string message)
        {
            debout.WriteFunctionStart("SendTextMessage");
            Int32 result = 0;

            if (isConnected == true)
            {
                remoteDataAccess.SetCompletionCallback(new httpRequestCallback(this.SendTextCompletion));
                remoteDataAccess.request.Phone = toPhone;
                remoteDataAccess.request.Text = message;
                remoteDataAccess.setRequest((short)Requests.SendText);


                remoteDataAccess.sendRequest();
            }
            else
            {
                result = -1;
                // Nothing is sent in this branch, so the logged value is the result of whichever
                // request last completed.
                debout.Write("Text Message Response: {0}", remoteDataAccess.Result);
            }

            debout.WriteFunctionEnd("SendTextMessage");
            return result;
        }

        /// <summary>
        /// A disabled timer means a loading chain is under way or the service has stopped. A
        /// push-channel drop is then only logged, instead of starting a second sync.
        /// </summary>
        private void DisconnectedCallback()
        {
            debout.Write("Remote updates disconnected.");
            if (processTimer.Enabled)
            {
                SynchronizeData();
            }
            else
            {
                debout.Write("Remote updates disconnected, but no POS messages being received.");
            }
        }
        /// <summary>
        /// Merges a pushed waiting-list record by MainId. A known entry has every field copied onto
        /// the existing object, is logged and triggers UpdateEvent. An unknown MainId gets a new
        /// copy appended, and this method raises no UpdateEvent for it. Copying fields instead of
        /// storing the pushed object keeps the instances already handed to listeners current.
        /// </summary>
        private void UpdateWaitList(GPWaitlist wait)
        {
            debout.WriteFunctionStart("UpdateWaitList");
            // search for the wait entry and update
            bool saveIt = false;
            foreach (GPWaitlist wEntry in waitListEntries)
            {
                if (wEntry.MainId == wait.MainId)
                {
                    wEntry.MainId = wait.MainId;
                    wEntry.GuestId = wait.GuestId;
                    wEntry.GuestName = wait.GuestName;
                    wEntry.GuestPhone = wait.GuestPhone;
                    wEntry.BusinessDate = wait.BusinessDate;
                    wEntry.ArrivalTime = wait.ArrivalTime;
                    wEntry.CreationTime = wait.CreationTime;
                    wEntry.ReservationTime = wait.ReservationTime;
                    wEntry.EntryType = wait.EntryType;
                    wEntry.PartySize = wait.PartySize;
                    wEntry.TableId = wait.TableId;
                    wEntry.Attributes = wait.Attributes;
                    wEntry.SeatingAttributes = wait.SeatingAttributes;
                    wEntry.AutoSuggestedWait = wait.AutoSuggestedWait;
                    wEntry.QuotedWait = wait.QuotedWait;
                    wEntry.SeatTime = wait.SeatTime;
                    wEntry.Status = wait.Status;
                    wEntry.Hold = wait.Hold;
                    wEntry.Unlisted = wait.Unlisted;
                    wEntry.OccasionId = wait.OccasionId;
                    wEntry.Pager = wait.Pager;
                    wEntry.PagedCount = wait.PagedCount;
                    wEntry.RemoveReasonId = wait.RemoveReasonId;
                    wEntry.ConfirmationNumber = wait.ConfirmationNumber;
                    wEntry.ConfirmTypeId = wait.ConfirmTypeId;
                    wEntry.ConfirmTime = wait.ConfirmTime;
                    wEntry.ReferralId = wait.ReferralId;
                    wEntry.Notes = wait.Notes;
                    wEntry.LastModifiedTime = wait.LastModifiedTime;
                    wEntry.HasPhoto = wait.HasPhoto;
                    wEntry.Version = wait.Version;

                    DumpWaitEntry(wait);
                    UpdateEvent(this, waitListEntries, tableEntries);
                    saveIt = true;
                    // MainId is treated as unique, so the search stops at the first match.
                    break;
                }
            }
            if (saveIt == false)
            {
                GPWaitlist waitEntry = new GPWaitlist();
                waitEntry.MainId = wait.MainId;
                waitEntry.GuestId = wait.GuestId;
                waitEntry.GuestName = wait.GuestName;
                waitEntry.GuestPhone = wait.GuestPhone;
                waitEntry.BusinessDate = wait.BusinessDate;
                waitEntry.ArrivalTime = wait.ArrivalTime;
                waitEntry.CreationTime = wait.CreationTime;
                waitEntry.ReservationTime = wait.ReservationTime;
                waitEntry.EntryType = wait.EntryType;
                waitEntry.PartySize = wait.PartySize;
                waitEntry.TableId = wait.TableId;
                waitEntry.Attributes = wait.Attributes;
                waitEntry.SeatingAttributes = wait.SeatingAttributes;
                waitEntry.AutoSuggestedWait = wait.AutoSuggestedWait;
                waitEntry.QuotedWait = wait.QuotedWait;
                waitEntry.SeatTime = wait.SeatTime;
                waitEntry.Status = wait.Status;
                waitEntry.Hold = wait.Hold;
                waitEntry.Unlisted = wait.Unlisted;
                waitEntry.OccasionId = wait.OccasionId;
                waitEntry.Pager = wait.Pager;
                waitEntry.PagedCount = wait.PagedCount;
                waitEntry.RemoveReasonId = wait.RemoveReasonId;
                waitEntry.ConfirmationNumber = wait.ConfirmationNumber;
                waitEntry.ConfirmTypeId = wait.ConfirmTypeId;
                waitEntry.ConfirmTime = wait.ConfirmTime;
                waitEntry.ReferralId = wait.ReferralId;
                waitEntry.Notes = wait.Notes;
                waitEntry.LastModifiedTime = wait.LastModifiedTime;
                waitEntry.HasPhoto = wait.HasPhoto;
                waitEntry.Version = wait.Version;
                waitListEntries.Add(waitEntry);
            }

            debout.WriteFunctionEnd("UpdateWaitList");
        }
        /// <summary>
        /// Pushed table updates are merged only into tables already loaded. An unknown MainId is
        /// logged and dropped, since tables enter the list only through a TableLayout load. Fields
        /// are copied onto the existing object, as in UpdateWaitList.
        /// </summary>
        private void UpdateTable(GPTable table)
        {
            debout.WriteFunctionStart("UpdateTable");
            debout.Write("received remote table update for number {0}", table.Number);

            bool tableSaved = false;

            // we do this because when you do save you get an immediate table update we cannot do a sync save because
            // the save request immediately triggers the response without allowing the save notification to return first
            if (table.MainId == savedTableInfo.MainId)
            {
                // The diverted update refreshes only the held record; tableEntries is not changed
                // and listeners are not told.
                SaveTableInfo(table);
                tableSaved = true;
            }
            else
            {
                foreach (GPTable tEntry in tableEntries)
                {
                    if (tEntry.MainId == table.MainId)
                    {
                        tEntry.Number = table.Number;
                        tEntry.Description = table.Description;
                        tEntry.TableTypeId = table.TableTypeId;
                        tEntry.ExtendTableId = table.ExtendTableId;
                        tEntry.Attributes = table.Attributes;
                        tEntry.SeatingAttributes = table.SeatingAttributes;
                        tEntry.NumSeats = table.NumSeats;
                        tEntry.NumSeatsMax = table.NumSeatsMax;
                        tEntry.JoinSeats = table.JoinSeats;
                        tEntry.PartySize = table.PartySize;
                        tEntry.ServerId = table.ServerId;
                        tEntry.Status = table.Status;
                        tEntry.StatusStartTime = table.StatusStartTime;
                        tEntry.SeatTime = table.SeatTime;
                        tEntry.CheckStartTime = table.CheckStartTime;
                        tEntry.PartyId = table.PartyId;
                        tEntry.NextPartyId = table.NextPartyId;
                        tEntry.Retired = table.Retired;
                        tableSaved = true;
                        DumpTable(table);
                        UpdateEvent(this, waitListEntries, tableEntries);
                        debout.Write("updated table {0}", table.Number);
                        break;
                    }
                }
            }

            if (tableSaved == false)
            {
                debout.Write("Remote update for table {0} - table not found.", table.Number);
            }
            debout.WriteFunctionEnd("UpdateTable");
        }
        /// <summary>
        /// Copies the table's fields into the single held record, overwriting whatever was held;
        /// the caller's object itself is not kept.
        /// </summary>
        private void SaveTableInfo(GPTable saveTable)
        {
            savedTableInfo.MainId = saveTable.MainId;
            savedTableInfo.Number = saveTable.Number;
            savedTableInfo.Description = saveTable.Description;
            savedTableInfo.TableTypeId = saveTable.TableTypeId;
            savedTableInfo.ExtendTableId = saveTable.ExtendTableId;
            savedTableInfo.Attributes = saveTable.Attributes;
            savedTableInfo.SeatingAttributes = saveTable.SeatingAttributes;
            savedTableInfo.NumSeats = saveTable.NumSeats;
            savedTableInfo.NumSeatsMax = saveTable.NumSeatsMax;
            savedTableInfo.JoinSeats = saveTable.JoinSeats;
            savedTableInfo.PartySize = saveTable.PartySize;
            savedTableInfo.ServerId = saveTable.ServerId;
            savedTableInfo.Status = saveTable.Status;
            savedTableInfo.StatusStartTime = saveTable.StatusStartTime;
            savedTableInfo.SeatTime = saveTable.SeatTime;
            savedTableInfo.CheckStartTime = saveTable.CheckStartTime;
            savedTableInfo.PartyId = saveTable.PartyId;
            savedTableInfo.NextPartyId = saveTable.NextPartyId;
            savedTableInfo.Retired = saveTable.Retired;
        }
        /// <summary>
        /// Copies the held record back onto the given table, but only when a record with a nonzero
        /// MainId is held; otherwise the table is left unchanged.
        /// </summary>
        private void RestoreTableInfo(GPTable saveTable)
        {
            if (savedTableInfo.MainId != 0)
            {
                saveTable.MainId = savedTableInfo.MainId;
                saveTable.Number = savedTableInfo.Number;
                saveTable.Description = savedTableInfo.Description;
                saveTable.TableTypeId = savedTableInfo.TableTypeId;
                saveTable.ExtendTableId = savedTableInfo.ExtendTableId;
                saveTable.Attributes = savedTableInfo.Attributes;
                saveTable.SeatingAttributes = savedTableInfo.SeatingAttributes;
                saveTable.NumSeats = savedTableInfo.NumSeats;
                saveTable.NumSeatsMax = savedTableInfo.NumSeatsMax;
                saveTable.JoinSeats = savedTableInfo.JoinSeats;
                saveTable.PartySize = savedTableInfo.PartySize;
                saveTable.ServerId = savedTableInfo.ServerId;
                saveTable.Status = savedTableInfo.Status;
                saveTable.StatusStartTime = savedTableInfo.StatusStartTime;
                saveTable.SeatTime = savedTableInfo.SeatTime;
                saveTable.CheckStartTime = savedTableInfo.CheckStartTime;
                saveTable.PartyId = savedTableInfo.PartyId;
                saveTable.NextPartyId = savedTableInfo.NextPartyId;
                saveTable.Retired = savedTableInfo.Retired;
            }
        }

        /// <summary>
        /// Writes one log line per table field, bracketed by function start and end entries.
        /// </summary>
        public void DumpTable(GPTable table)
        {
            debout.WriteFunctionStart("DumpTable");
            debout.Write("Table main Id={0}", table.MainId);
            debout.Write("Table number={0}", table.Number);
            debout.Write("Table description={0}", table.Description);
            debout.Write("Table type Id={0}", table.TableTypeId);
            debout.Write("Table extended table Id={0}", table.ExtendTableId);
            debout.Write("Table attribute={0}", table.Attributes);
            debout.Write("Table seating attribute={0}", table.SeatingAttributes);
            debout.Write("Table number of seats={0}", table.NumSeats);
            debout.Write("Table max seats={0}", table.NumSeatsMax);
            debout.Write("Table join seate={0}", table.JoinSeats);
            debout.Write("Table party size={0}", table.PartySize);
            debout.Write("Table server Id={0}", table.ServerId);
            debout.Write("Table status={0}", table.Status);
            debout.Write("Table status start time={0}", table.StatusStartTime);
            debout.Write("Table seat time={0}", table.SeatTime);
            debout.Write("Table check start time={0}", table.CheckStartTime);
            debout.Write("Table party Id={0}", table.PartyId);
            debout.Write("Table next party Id={0}", table.NextPartyId);
            debout.Write("Table party Id={0}", table.Retired);
            debout.Write("Table version={0}", table.Version);
            debout.WriteFunctionEnd("DumpTable");
        }
        /// <summary>
        /// Writes one log line per waiting-list field, so guest name and phone also go to the log.
        /// </summary>
        public void DumpWaitEntry(GPWaitlist wait)
        {
            debout.WriteFunctionStart("DumpWaitEntry");
            debout.Write("Wait main Id={0}", wait.MainId);
            debout.Write("Wait guset Id={0}", wait.GuestId);
            debout.Write("Wait guset name={0}", wait.GuestName);
            debout.Write("Wait guset phone={0}", wait.GuestPhone);
            debout.Write("Wait business date={0}", wait.BusinessDate);
            debout.Write("Wait arrive time={0}", wait.ArrivalTime);
            debout.Write("Wait creation time={0}", wait.CreationTime);
            debout.Write("Wait reservation time={0}", wait.ReservationTime);
            debout.Write("Wait entry type={0}", wait.EntryType);
            debout.Write("Wait party size={0}", wait.PartySize);
            debout.Write("Wait table Id={0}", wait.TableId);
            debout.Write("Wait attribute={0}", wait.Attributes);
            debout.Write("Wait seating attribute={0}", wait.SeatingAttributes);
            debout.Write("Wait auto suggested wait={0}", wait.AutoSuggestedWait);
            debout.Write("Wait quoted wait={0}", wait.QuotedWait);
            debout.Write("Wait seat time={0}", wait.SeatTime);
            debout.Write("Wait status={0}", wait.Status);
            debout.Write("Wait hold={0}", wait.Hold);
            debout.Write("Wait unlisted={0}", wait.Unlisted);
            debout.Write("Wait occasionId={0}", wait.OccasionId);
            debout.Write("Wait pager={0}", wait.Pager);
            debout.Write("Wait paged count={0}", wait.PagedCount);
            debout.Write("Wait remove reason Id={0}", wait.RemoveReasonId);
            debout.Write("Wait confirmation number={0}", wait.ConfirmationNumber);
            debout.Write("Wait confirmation type Id={0}", wait.ConfirmTypeId);
            debout.Write("Wait confirmation time={0}", wait.ConfirmTime);
            debout.Write("Wait referral Id={0}", wait.ReferralId);
            debout.Write("Wait note={0}", wait.Notes);
            debout.Write("Wait last modified time={0}", wait.LastModifiedTime);
            debout.Write("Wait has photo={0}", wait.HasPhoto);
            debout.Write("Wait version={0}", wait.Version);
            debout.WriteFunctionEnd("DumpWaitEntry");
        }


        #endregion
    }
}
