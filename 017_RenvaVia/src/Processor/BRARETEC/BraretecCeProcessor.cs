/*
 * Sends lock, confirm and void requests for codes to a remote processor as XML and turns the
 * replies into response objects, falling back to locally built responses when there is no
 * processor or the call throws. Messages handled offline are kept in a storage keyed by
 * SerialNumber, which Initialize loads from CEStorage.xml on first use while also hooking the
 * connection's BackOnline and WentOffline events. When the connection returns, BackOnlineHandler
 * starts a background batch over a copy of that storage. The batch builds approvals for
 * offline-approved locks, resends confirms and voids through POSConfirmCode and POSVoidLock, and
 * then removes the entries it has finished with. StartMonitor, RunBatchProcess and the three POS
 * methods each call Initialize first, so any of them may be the first call.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading;

using TelteBex;
using AtgConnect;
using SybeDorWSHttpService;
using LorroVel;

namespace RenvaVia.Processor.BRARETEC
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class BraretecCeProcessor
  {
    private static TelteBex.ILogWriter Debout = TelteBex.DeboutWriter.ProvideLogWriter("BraretecCeProcessor", "DEBOUT.BraretecCeProcessor");
    /// <summary>
    /// Connection to the remote service. Each POS method treats a null Processor as offline, and
    /// Initialize sets this connection's sleep times and subscribes to its events.
    /// </summary>
    static ProcessorConnection<IBraretecCeProcessor> BraretecCeService = new ProcessorConnection<IBraretecCeProcessor>("ZallenixWSHttpService.BraretecCeProcessor.rem", Debout);
    /// <summary>
    /// Offline messages keyed by SerialNumber. StoreCode adds and removes entries here, and
    /// BatchProcess reads a copy and removes finished serials.
    /// </summary>
    static DataStorage<string, BaseMessagePackage> BraretecDataStorage = DataStorage<string, BaseMessagePackage>.Instance();
    /// <summary>
    /// Set only at the end of Initialize, after the storage file is loaded and the events are
    /// hooked, so a throw in those steps leaves it false and the next call runs them again.
    /// </summary>
    static bool _initialized = false;
    /// <summary>
    /// Non-null while a batch thread exists; BatchProcess clears it as its last step so
    /// RunBatchProcess can start another.
    /// </summary>
    private static Thread _MyBatchThread;

    /// <summary>
    /// Private, so the class is used only through its static members.
    /// </summary>
    private BraretecCeProcessor() { }

    // Sub classes and Delegates
    public delegate void LockResponseChangedEventHandler(LockCodeResponse response);
    public delegate void ConfirmResponseChangedEventHandler(ConfirmCodeResponse response);
    public delegate void VoidResponseChangedEventHandler(VoidLockResponse response);

    /// <summary>
    /// Chooses which ResponseText CreateFakeCode writes into a locally built reply.
    /// </summary>
    enum EnumFakeCodeType
    {
      LockCode,
      ConfirmCode,
      VoidLock
    }

    /// <summary>
    /// Value type of the storage: wraps one CEBaseMessage and exposes its check ids and StatusBits
    /// directly on the package.
    /// </summary>
    public class BaseMessagePackage
    {
      /// <summary>
      /// Stays null with the parameterless constructor until BaseMessage is assigned; until then
      /// the CheckId, CheckEntryId and StatusBits accessors throw.
      /// </summary>
      CEBaseMessage _ceMessage;

      public BaseMessagePackage() { }

      public BaseMessagePackage(CEBaseMessage baseMessage)
      {
        BaseMessage = baseMessage;
      }

      public CEBaseMessage BaseMessage
      {
        get { return _ceMessage; }
        // Keeps a new CEBaseMessage built from the assigned value rather than that reference. The
        // getter returns this inner instance, so changes made through it, as in BatchConfirmLock
        // and BatchVoidLock, land in the package.
        set { _ceMessage = new CEBaseMessage(value); }
      }

      public int CheckId { get { return _ceMessage.CheckId; } set { _ceMessage.CheckId = value; } }
      public int CheckEntryId { get { return _ceMessage.CheckEntryId; } set { _ceMessage.CheckEntryId = value; } }
      public uint StatusBits { get { return _ceMessage.StatusBits; } set { _ceMessage.StatusBits = value; } }
    }

    // Events
    public static event LockResponseChangedEventHandler LockResponseChanged;
    /// <summary>
    /// ConfirmResponseChanged and VoidResponseChanged are raised on the batch thread, once per
    /// batch response that holds at least one code not marked offline.
    /// </summary>
    public static event ConfirmResponseChangedEventHandler ConfirmResponseChanged;
    public static event VoidResponseChangedEventHandler VoidResponseChanged;

    // Methods
    public static void StartMonitor()
    {
      // Initialize runs first so the sleep times and event handlers are in place before monitoring
      // starts.
      Initialize();
      BraretecCeService.StartMonitor();
    }

    /// <summary>
    /// Returns the parsed remote reply when one arrives. With no processor or a failed call, it
    /// returns a locally built offline approval and hands the lock to StoreCode. Returns null when
    /// the reply cannot be parsed.
    /// </summary>
    public static LockCodeResponse POSLockCode(LockCodeRequest requestCode)
    {
      Initialize();
      // Stays empty when the processor is missing or the call throws, which selects the offline
      // branch below.
      string xmlResponse = string.Empty;

      try
      {
        Debout.Write(LogLevel.Verbose, "POSLockCode(...) called");
        if (BraretecCeService.Processor != null)
        {   // Send the request to the remote service
          Debout.Write(LogLevel.Debug3, "Converting LockCodeRequest Object to XML");
          string xml = requestCode.ToXmlString();
          Debout.Write(LogLevel.Verbose, "Sending LockCodeRequest : {0}", xml);

          // Send Request
          try { xmlResponse = BraretecCeService.Processor.POSLockCode(xml, true); }
          catch (Exception exc)
          {
            Debout.Write("POSLockCode : Remote processor call to POSLockCode Failed");
            Debout.WriteException("POSLockCode", exc);
          }
        }
      }
      catch (Exception exc) { Debout.WriteException("POSLockCode", exc); }


      // convert response to Response Object
      LockCodeResponse response = null;
      // Example: the processor is null, so xmlResponse stays empty. The reply is then a LockCode
      // with ApprovalStatus "True", ResponseText "Locked Offline" and ApprovedOffline set.
      if (string.IsNullOrEmpty(xmlResponse))
      { // Create Offline approved Lock Code
        Debout.Write(LogLevel.Debug3, "POSLockCode : Setting Lock Code state to offline");
        response = new LockCodeResponse();
        response.LockCode = CreateFakeCode<LockCode>(EnumFakeCodeType.LockCode, requestCode.LockCode, true);
        // ApprovedOffline is what makes the block at the end store this lock.
        response.LockCode.ApprovedOffline = true;
      }
      else
      {
        try
        {   // Create Object from Xml string
          Debout.Write(LogLevel.Verbose, "Received LockCodeResponse : {0}", xmlResponse.Replace("\n", ""));
          response = LockCodeResponse.FromXmlString(xmlResponse, Debout);
          if (response == null)
          {
            Debout.Write(LogLevel.Error, "POSLockCode : Could not convert xmlResponse to LockCodeResponse Object");
          }
          else
          {
            // The reply's StatusBits are replaced with the request's, and Approved is forced false
            // so that a reply failing IsValidResponse comes back unapproved.
            response.LockCode.StatusBits = requestCode.LockCode.StatusBits;
            response.LockCode.Approved = false;
            bool approved;
            // Only a reply whose ApprovalStatus is TRUE or FALSE, and whose TerminalID,
            // POSTransactionID and SerialNumber match the request, sets Approved.
            if (IsValidResponse(requestCode.LockCode, response.LockCode, out approved))
            {
              response.LockCode.Approved = approved;
              if (string.IsNullOrEmpty(response.LockCode.ResponseText))
              {
                Debout.Write(LogLevel.Verbose, "POSLockCode : Request was {0} approved - No Explanation given", approved ? "" : "NOT");
              }
              else
              {
                Debout.Write(LogLevel.Verbose, "POSLockCode : Request was {0} approved : \"{1}\"", approved ? "" : "NOT", response.LockCode.ResponseText);
              }
            }
          }
        }
        catch (Exception exc) { Debout.WriteException("POSLockCode", exc); }
      }

      if (response != null)
      {
        // The check ids come from the request whether the reply was parsed or built locally.
        response.LockCode.CheckId = requestCode.LockCode.CheckId;
        response.LockCode.CheckEntryId = requestCode.LockCode.CheckEntryId;

        // Only offline approvals are stored. The request's message first takes the reply's
        // StatusBits, and StoreCode then files it according to its own offline flags.
        if (response.LockCode.ApprovedOffline)
        {
          requestCode.LockCode.StatusBits = response.LockCode.StatusBits;
          StoreCode(requestCode.LockCode);
        }
      }
      return response;
    }

    /// <summary>
    /// Sends the request to the remote processor, but the returned string is not used and the
    /// response is always built locally. The call only decides whether the request's codes count as
    /// confirmed offline and get stored. Codes in offlineList are always confirmed offline and
    /// stored. Returns null only if an exception escapes.
    /// </summary>
    public static ConfirmCodeResponse POSConfirmCode(ConfirmCodeRequest requestCode, List<ConfirmCode> offlineList)
    {
      Initialize();

      ConfirmCodeResponse response = null;

      try
      {
        Debout.Write(LogLevel.Verbose, "POSConfirmCode(...) called");
        // Starts true only when there is no processor; a throwing remote call below also sets it.
        bool offline = BraretecCeService.Processor == null;

        // A null request skips sending, so only offlineList contributes to the response.
        if (!offline && requestCode != null)
        {   // Send the request to the remote service
          Debout.Write(LogLevel.Debug3, "Converting ConfirmCodeRequest Object to XML");
          string xml = requestCode.ToXmlString();
          Debout.Write(LogLevel.Verbose, "Sending ConfirmCodeRequest : {0}", xml);

          // Send Request
          try { BraretecCeService.Processor.POSConfirmCode(xml, false); }
          catch (Exception exc)
          {
            offline = true;
            Debout.Write("POSConfirmCode : Remote processor call to POSConfirmCode Failed");
            Debout.WriteException("POSConfirmCode", exc);
          }
        }

        // Offline, fake response
        Debout.Write(LogLevel.Verbose, "POSConfirmCode : Creating Fake Confirm Code Response");
        response = CreateFakeConfirmResponse(requestCode, offline, offlineList);
      }
      catch (Exception exc) { Debout.WriteException("POSConfirmCode", exc); }

      return response;
    }

    /// <summary>
    /// Same flow as POSConfirmCode for voids: the remote result is ignored, and offline decides
    /// VoidedOffline and storage for the request's codes.
    /// </summary>
    public static VoidLockResponse POSVoidLock(VoidLockRequest requestCode, List<VoidLock> offlineList)
    {
      Initialize();

      VoidLockResponse response = null;

      try
      {
        Debout.Write(LogLevel.Verbose, "POSVoidLock(...) called");
        bool offline = BraretecCeService.Processor == null;

        if (!offline && requestCode != null)
        {   // Send the request to the remote service
          Debout.Write(LogLevel.Debug3, "Converting VoidLockRequest Object to XML");
          string xml = requestCode.ToXmlString();
          Debout.Write(LogLevel.Verbose, "Sending VoidLockRequest : {0}", xml);

          // Send Request
          try { BraretecCeService.Processor.POSVoidLock(xml, false); }
          catch (Exception exc)
          {
            offline = true;
            Debout.Write("POSVoidLock : Remote processor call to POSVoidLock Failed");
            Debout.WriteException("POSVoidLock", exc);
          }
        }

        // Offline, fake response
        Debout.Write(LogLevel.Verbose, "POSVoidLock : Creating Fake Void Code Response");
        response = CreateFakeVoidLockResponse(requestCode, offline, offlineList);
      }
      catch (Exception exc) { Debout.WriteException("POSConfirmCode", exc); }

      return response;
    }

    /// <summary>
    /// Starts BatchProcess on a new thread only when no batch thread is recorded and the connection
    /// reports Online; otherwise it does nothing.
    /// </summary>
    public static void RunBatchProcess()
    {
      Initialize();
      if (_MyBatchThread == null && BraretecCeService.Online)
      { // Create and Run batch thread
        Debout.Write(LogLevel.Verbose, "RunBatchProcess : Starting Batch Process Thread");
        _MyBatchThread = new Thread(BatchProcess);
        _MyBatchThread.Start();
      }
    }

    /// <summary>
    /// Subscribed to BackOnline in Initialize, so a returning connection begins draining stored
    /// codes.
    /// </summary>
    public static void BackOnlineHandler(object sender)
    {
      Debout.Write("BraretecCeService is back online : Starting batch processor");
      RunBatchProcess();
    }

    public static void WentOfflineHandler(object sender)
    {
      Debout.Write(LogLevel.Debug3, "BraretecCeService is offline");
    }

    /// <summary>
    /// Keeps the storage in step with a message's offline flags. Approved and voided offline
    /// removes the entry, and so does having no offline flag at all. Any other offline flag stores
    /// the message under its SerialNumber for this terminal.
    /// </summary>
    private static void StoreCode(CEBaseMessage baseMessage)
    {
      if (baseMessage.ApprovedOffline && baseMessage.VoidedOffline)
      {   // Remove baseMessage from storage
        BraretecDataStorage.Remove(baseMessage.SerialNumber);
      }
      else if (baseMessage.ApprovedOffline || baseMessage.ConfirmedOffline || baseMessage.VoidedOffline)
      { // Store for possible update
        string key = baseMessage.SerialNumber;
        BaseMessagePackage package = new BaseMessagePackage(baseMessage);
        BraretecDataStorage.Update(key, package, AtgSettings.Instance.TermNum);
      }
      else
      {   // Should init and remove the data from storage
        BraretecDataStorage.Remove(baseMessage.SerialNumber);
      }
    }

    /// <summary>
    /// Works on the dictionary from GetCopyOfDictionary, not on the storage itself. The steps run
    /// in order: locks, then confirms, then voids. The confirm and void steps write new StatusBits
    /// into messages in that dictionary, and BatchBuildDeletionList reads them.
    /// </summary>
    private static void BatchProcess()
    {
      if (BraretecCeService.Online)
      {
        Dictionary<string, DataStorage<string, BaseMessagePackage>.Record> dictionary = BraretecDataStorage.GetCopyOfDictionary();

        if (dictionary != null && dictionary.Count > 0)
        {
          BatchSendLockCode(ref dictionary);

          BatchConfirmLock(ref dictionary);

          BatchVoidLock(ref dictionary);

          // Serials the batch resolved are removed; all other entries stay for the next batch.
          BraretecDataStorage.Remove(BatchBuildDeletionList(dictionary));
        }
      }
      // Cleared even when offline or when the storage was empty, so a later RunBatchProcess can
      // start a thread again.
      _MyBatchThread = null;
    }

    /// <summary>
    /// Returns a request only for a message approved offline, and null otherwise, which
    /// BatchSendLockCode skips. The lock copies the stored message's identity, track and employee
    /// fields, plus the package's check ids and StatusBits.
    /// </summary>
    private static LockCodeRequest BatchBuildLockCodeRequest(BaseMessagePackage package)
    {
      Debout.Write(LogLevel.Verbose, "BatchBuildLockCodeRequest(...) called");
      LockCodeRequest request = null;

      try
      {
        CEBaseMessage baseMessage = package.BaseMessage;

        if (baseMessage.ApprovedOffline)
        {
          Debout.Write(LogLevel.Debug3, "Creating LockCode Object");
          LockCode code = new LockCode();
          code.BusinessDate = baseMessage.BusinessDate;
          code.TransactionDateTime = baseMessage.TransactionDateTime;
          code.TerminalID = baseMessage.TerminalID;
          code.POSStationID = baseMessage.POSStationID;
          code.RequestID = baseMessage.RequestID;
          code.POSType = baseMessage.POSType;
          code.POSTransactionID = baseMessage.POSTransactionID;
          code.SerialNumber = baseMessage.SerialNumber;
          code.TrackData = baseMessage.TrackData;
          code.EntryMethod = baseMessage.EntryMethod;
          code.EmployeeID = baseMessage.EmployeeID;
          code.EmployeeName = baseMessage.EmployeeName;
          code.CheckId = package.CheckId;
          code.CheckEntryId = package.CheckEntryId;
          code.StatusBits = package.StatusBits;

          Debout.Write(LogLevel.Debug3, "Creating LockCodeRequest Object");
          request = new LockCodeRequest();
          request.LockCode = code;
        }
      }
      catch (Exception exc) { Debout.WriteException("BatchBuildLockCodeRequest", exc); }

      if (request == null)
      {
        Debout.Write(LogLevel.Verbose, "BatchBuildLockCodeRequest() returning null");
      }
      else
      {
        Debout.Write(LogLevel.Verbose, "BatchBuildLockCodeRequest() returning LockCodeRequest");
      }
      return request;
    }

    /// <summary>
    /// Gathers every qualifying stored message into a single VoidLockRequest, and returns null when
    /// none qualify.
    /// </summary>
    private static VoidLockRequest BatchBuildVoidLockRequest(IDictionary<string, DataStorage<string, BaseMessagePackage>.Record> dictionary)
    {
      Debout.Write(LogLevel.Verbose, "BatchBuildVoidLockRequest(...) called");
      VoidLockRequest request = null;

      try
      {
        var values = dictionary.Values;
        List<VoidLock> codeList = new List<VoidLock>(); ;

        foreach (DataStorage<string, BaseMessagePackage>.Record record in values)
        {
          BaseMessagePackage package = record.Value;
          CEBaseMessage baseMessage = package.BaseMessage;

          // Only messages approved online that are neither confirmed nor fake-approved qualify.
          // Example: Voided with VoidedOffline set is included and resent. Voided without
          // VoidedOffline is skipped as already voided online.
          if (baseMessage.Approved && !baseMessage.ApprovedOffline && !baseMessage.Confirmed && !baseMessage.FakeApproved)
          {
            if (baseMessage.VoidedOffline || !baseMessage.Voided)
            {
              VoidLock code = new VoidLock();
              code.BusinessDate = baseMessage.BusinessDate;
              code.TransactionDateTime = baseMessage.TransactionDateTime;
              code.TerminalID = baseMessage.TerminalID;
              code.POSStationID = baseMessage.POSStationID;
              code.RequestID = baseMessage.RequestID;
              code.POSType = baseMessage.POSType;
              code.POSTransactionID = baseMessage.POSTransactionID;
              code.SerialNumber = baseMessage.SerialNumber;
              code.CheckId = package.CheckId;
              code.CheckEntryId = package.CheckEntryId;
              code.StatusBits = package.StatusBits;
              codeList.Add(code);
            }
          }
        }

        if (codeList.Count > 0)
        {
          request = new VoidLockRequest();
          request.VoidLocks = codeList.ToArray();
        }
      }
      catch (Exception exc) { Debout.WriteException("BatchBuildVoidLockRequest", exc); }

      if (request == null)
      {
        Debout.Write(LogLevel.Verbose, "BatchBuildVoidLockRequest() returning null");
      }
      else
      {
        Debout.Write(LogLevel.Verbose, "BatchBuildVoidLockRequest() returning LockCodeRequest");
      }
      return request;
    }

    /// <summary>
    /// Same pattern for confirms: the message must be approved online and not voided, and either
    /// confirmed offline or not yet confirmed. This filter does not test FakeApproved.
    /// </summary>
    private static ConfirmCodeRequest BatchBildConfirmCodeRequest(IDictionary<string, DataStorage<string, BaseMessagePackage>.Record> dictionary)
    {
      Debout.Write(LogLevel.Verbose, "BatchBildConfirmCodeRequest(...) called");
      ConfirmCodeRequest request = null;

      try
      {
        var values = dictionary.Values;
        List<ConfirmCode> codeList = new List<ConfirmCode>(); ;

        foreach (DataStorage<string, BaseMessagePackage>.Record record in values)
        {
          BaseMessagePackage package = record.Value;
          CEBaseMessage baseMessage = package.BaseMessage;

          if (baseMessage.Approved && !baseMessage.ApprovedOffline && !baseMessage.Voided)
          {
            if (baseMessage.ConfirmedOffline || !baseMessage.Confirmed)
            {
              ConfirmCode code = new ConfirmCode();
              code.BusinessDate = baseMessage.BusinessDate;
              code.TransactionDateTime = baseMessage.TransactionDateTime;
              code.TerminalID = baseMessage.TerminalID;
              code.POSStationID = baseMessage.POSStationID;
              code.RequestID = baseMessage.RequestID;
              code.POSType = baseMessage.POSType;
              code.POSTransactionID = baseMessage.POSTransactionID;
              code.SerialNumber = baseMessage.SerialNumber;
              // Set on every code in the batch request, whatever that message's own flags are.
              code.Offline = "True";
              code.CheckId = package.CheckId;
              code.CheckEntryId = package.CheckEntryId;
              code.StatusBits = package.StatusBits;
              codeList.Add(code);
            }
          }
        }

        if (codeList.Count > 0)
        {
          request = new ConfirmCodeRequest();
          request.ConfirmCodes = codeList.ToArray();
        }
      }
      catch (Exception exc) { Debout.WriteException("BatchBildConfirmCodeRequest", exc); }

      if (request == null)
      {
        Debout.Write(LogLevel.Verbose, "BatchBildConfirmCodeRequest() returning null");
      }
      else
      {
        Debout.Write(LogLevel.Verbose, "BatchBildConfirmCodeRequest() returning LockCodeRequest");
      }
      return request;
    }

    /// <summary>
    /// Makes no remote call for locks. Each offline-approved entry gets a locally built approval
    /// marked FakeApproved. When that response is not itself marked ApprovedOffline, its StatusBits
    /// go to the package and LockResponseChanged receives it. Returns true if any response got that
    /// far.
    /// </summary>
    private static bool BatchSendLockCode(ref Dictionary<string, DataStorage<string, BaseMessagePackage>.Record> dictionary)
    {
      bool retVal = false;

      // Get a list of lock codes that still need to be approved
      IEnumerable<DataStorage<string, BaseMessagePackage>.Record> offlineList = dictionary.Values;

      foreach (var item in offlineList)
      {
        BaseMessagePackage package = item.Value;

        // Build a LockRequest from the item's baseMessage object
        LockCodeRequest request = BatchBuildLockCodeRequest(package);

        if (request != null)
        {   // Fake an approval
          Debout.Write(LogLevel.Verbose, "BatchSendLockCode : Creating Fake Online Lock Code Approved Response");
          LockCodeResponse response = new LockCodeResponse();
          response.LockCode = CreateFakeCode<LockCode>(EnumFakeCodeType.LockCode, request.LockCode, true);
          response.LockCode.FakeApproved = true;

          if (response != null && !response.LockCode.ApprovedOffline)
          {
            retVal = true;
            package.StatusBits = response.LockCode.StatusBits;

            // register with BraretecCeProcessor
            if (LockResponseChanged != null)
            {
              LockResponseChanged(response);
            }
          }
        }
      }

      return retVal;
    }

    /// <summary>
    /// Sends the void batch through POSVoidLock with no offlineList, so the response holds exactly
    /// the request's codes. Each code not voided offline writes its StatusBits into the matching
    /// message, and VoidResponseChanged fires once if any did.
    /// </summary>
    private static bool BatchVoidLock(ref Dictionary<string, DataStorage<string, BaseMessagePackage>.Record> dictionary)
    {
      VoidLockRequest request = BatchBuildVoidLockRequest(dictionary);
      bool responseValid = false;

      if (request != null)
      {
        VoidLockResponse response = BraretecCeProcessor.POSVoidLock(request, null);
        if (response != null)
        {
          foreach (VoidLock code in response.VoidLocks)
          {
            // A code voided offline means the processor was missing or the call failed, and
            // POSVoidLock has already passed it to StoreCode.
            if (!code.VoidedOffline)
            {
              responseValid = true;
              // The lookup finds each serial because the request was built from this dictionary
              // and CreateFakeCode copies SerialNumber into each returned code.
              BaseMessagePackage package = dictionary[code.SerialNumber].Value;
              CEBaseMessage baseMessage = package.BaseMessage;
              baseMessage.StatusBits = code.StatusBits;
            }
          }

          if (responseValid && VoidResponseChanged != null)
          {
            VoidResponseChanged(response);
          }
        }
      }

      return responseValid;
    }

    /// <summary>
    /// Confirm counterpart of BatchVoidLock. The response codes come only from the request built
    /// from this dictionary, so every serial lookup below finds its entry.
    /// </summary>
    private static bool BatchConfirmLock(ref Dictionary<string, DataStorage<string, BaseMessagePackage>.Record> dictionary)
    {
      bool responseValid = false;
      ConfirmCodeRequest request = BatchBildConfirmCodeRequest(dictionary);

      if (request != null)
      {

        ConfirmCodeResponse response = BraretecCeProcessor.POSConfirmCode(request, null);
        if (response != null)
        {
          foreach (ConfirmCode code in response.ConfirmCodes)
          {
            if (!code.ConfirmedOffline)
            {
              responseValid = true;
              BaseMessagePackage package = dictionary[code.SerialNumber].Value;
              CEBaseMessage baseMessage = package.BaseMessage;
              baseMessage.StatusBits = code.StatusBits;
            }
          }

          if (responseValid && ConfirmResponseChanged != null)
          {
            ConfirmResponseChanged(response);
          }
        }
      }

      return responseValid;
    }

    /// <summary>
    /// Picks serials to drop after a batch. Example: a message approved online, Confirmed, with no
    /// offline flag, is dropped; the same message with ConfirmedOffline set is kept for the next
    /// batch.
    /// </summary>
    private static List<string> BatchBuildDeletionList(Dictionary<string, DataStorage<string, BaseMessagePackage>.Record> dictionary)
    {
      var retVal = new List<string>();

      foreach (var record in dictionary.Values)
      {
        CEBaseMessage baseMessage = record.Value.BaseMessage;
        if (baseMessage.StatusBits == 0)
        { // Data was not dirty : could not have been changed
          retVal.Add(baseMessage.SerialNumber);
        }
        else if (!baseMessage.Approved)
        { // Approved (i.e. dirty) lock codes only
          retVal.Add(baseMessage.SerialNumber);
        }
        else if (baseMessage.ApprovedOffline && baseMessage.VoidedOffline)
        { // approved and voided offline
          retVal.Add(baseMessage.SerialNumber);
        }
        else
        {
          // Any remaining offline flag keeps the entry for a later batch.
          var needsUpdating = baseMessage.ApprovedOffline || baseMessage.ConfirmedOffline || baseMessage.VoidedOffline;
          if (!needsUpdating)
          {
            if (baseMessage.Confirmed || baseMessage.Voided)
            { // Confirmed or Voided online (i.e. and not confirmed or voided offline)
              retVal.Add(baseMessage.SerialNumber);
            }
          }
        }
      }

      return retVal;
    }

    /// <summary>
    /// Unlike ==, two null or empty strings count as unequal here, so a reply missing one of the
    /// compared fields never matches.
    /// </summary>
    private static bool Equal(string s1, string s2)
    {
      return !string.IsNullOrEmpty(s1) && !string.IsNullOrEmpty(s2) && s1 == s2;
    }

    /// <summary>
    /// The return value says whether the reply could be judged; approved says whether it was
    /// approved. Example: matching TerminalID, POSTransactionID and SerialNumber with
    /// ApprovalStatus "true" upper-cases to "TRUE", so both come back true. "maybe" leaves both
    /// false.
    /// </summary>
    private static bool IsValidResponse(CEBaseMessage requestCode, CEBaseMessage responseCode, out bool approved)
    {
      bool valid = false;
      approved = false;

      Debout.Write(LogLevel.Verbose, "IsValidResponse(...) called");

      try
      {
        // An empty status is rejected before the field comparisons.
        if (string.IsNullOrEmpty(responseCode.ApprovalStatus))
        {
          Debout.Write(LogLevel.Verbose, "Response to Request is missing Required ApprovalStatus field");
        }
        else if (!Equal(requestCode.TerminalID, responseCode.TerminalID) ||
                 !Equal(requestCode.POSTransactionID, responseCode.POSTransactionID) ||
                 !Equal(requestCode.SerialNumber, responseCode.SerialNumber))
        {
          Debout.Write(LogLevel.Verbose, "Request data does not match Response Data");
          Debout.Write("Request Data : TerminalID = {0}, POSTransactionID = {1}, SerialNumber = {2}", requestCode.TerminalID, requestCode.POSTransactionID, requestCode.SerialNumber);
          Debout.Write("Response Data : TerminalID = {0}, POSTransactionID = {1}, SerialNumber = {2}", responseCode.TerminalID, responseCode.POSTransactionID, responseCode.SerialNumber);
        }
        else
        {
          switch (responseCode.ApprovalStatus.ToUpper())
          {
            case "TRUE":
              valid = true;
              approved = true;
              break;
            case "FALSE":
              valid = true;
              break;
            default:
              Debout.Write(LogLevel.Verbose, "Unknown Response to Request : ApprovalStatus = \"{0}\"", responseCode.ApprovalStatus);
              break;
          }
        }
      }
      catch (Exception exc) { Debout.WriteException("IsValidResponse", exc); }

      Debout.Write(LogLevel.Verbose, "IsValidResponse(...) returning {0}", valid);
      return valid;
    }

    /// <summary>
    /// Builds a reply of the request's own type that always reports ApprovalStatus "True", copying
    /// the identity fields, check ids and StatusBits. offline changes only ResponseText; for
    /// example, a LockCode with offline false gets "Locked Online".
    /// </summary>
    private static CodeType CreateFakeCode<CodeType>(EnumFakeCodeType codeType, CodeType requestCode, bool offline)
      where CodeType : CEBaseMessage, new()
    {
      CodeType fake = new CodeType();
      fake.TerminalID = requestCode.TerminalID;
      fake.POSStationID = requestCode.POSStationID;
      fake.RequestID = requestCode.RequestID;
      fake.SerialNumber = requestCode.SerialNumber;
      fake.POSTransactionID = requestCode.POSTransactionID;
      fake.ApprovalStatus = "True";

      if (codeType == EnumFakeCodeType.LockCode)
        fake.ResponseText = offline ? "Locked Offline" : "Locked Online";
      else if (codeType == EnumFakeCodeType.ConfirmCode)
        fake.ResponseText = offline ? "Confirmed Offline" : "Confirmed Online";
      else
        fake.ResponseText = offline ? "Voided Offline" : "Voided Online";

      fake.CheckId = requestCode.CheckId;
      fake.CheckEntryId = requestCode.CheckEntryId;
      fake.StatusBits = requestCode.StatusBits;

      return fake;
    }

    /// <summary>
    /// Returns one response with a confirmed code for each request code, followed by one for each
    /// offlineList code. Request codes are stored only when offline. offlineList codes are always
    /// marked ConfirmedOffline and stored. Each source code takes its fake's StatusBits before
    /// StoreCode runs.
    /// </summary>
    private static ConfirmCodeResponse CreateFakeConfirmResponse(ConfirmCodeRequest requestCode, bool offline, List<ConfirmCode> offlineList)
    {
      ConfirmCodeResponse response = new ConfirmCodeResponse();

      // Combine both lists into one
      int size = requestCode != null ? requestCode.ConfirmCodes.Length : 0;
      size += offlineList != null ? offlineList.Count : 0;

      // Example: 3 request codes and 2 offline codes give capacity 5, which is also the final
      // length.
      List<ConfirmCode> fakeList = new List<ConfirmCode>(size);

      if (requestCode != null)
      {
        if (offline)
        {
          Debout.Write(LogLevel.Debug3, "Confirming Lock Codes Offline that were Approved Online!");
        }

        // Confirm Online codes 
        foreach (ConfirmCode code in requestCode.ConfirmCodes)
        {
          ConfirmCode fake = CreateFakeCode<ConfirmCode>(EnumFakeCodeType.ConfirmCode, code, offline);
          fake.Confirmed = true;
          fake.ConfirmedOffline = offline;
          fakeList.Add(fake);
          if (offline)
          {
            code.StatusBits = fake.StatusBits;
            StoreCode(code);
          }
        }
      }

      // add offline list and offline list to response
      if (offlineList != null)
      {
        Debout.Write("Confirming Lock Codes Offline that were Approved Offline!");

        // Confirm Offline codes
        foreach (ConfirmCode code in offlineList)
        {
          ConfirmCode fake = CreateFakeCode<ConfirmCode>(EnumFakeCodeType.ConfirmCode, code, true);
          fake.Confirmed = true;
          fake.ConfirmedOffline = true;
          fakeList.Add(fake);

          code.StatusBits = fake.StatusBits;
          StoreCode(code);
        }
      }

      response.ConfirmCodes = fakeList.ToArray();
      return response;
    }

    /// <summary>
    /// Void counterpart of CreateFakeConfirmResponse, setting Voided and VoidedOffline instead of
    /// the confirm flags.
    /// </summary>
    private static VoidLockResponse CreateFakeVoidLockResponse(VoidLockRequest requestCode, bool offline, List<VoidLock> offlineList)
    {
      VoidLockResponse response = new VoidLockResponse();

      // Combine both lists into one
      int size = requestCode != null ? requestCode.VoidLocks.Length : 0;
      size += offlineList != null ? offlineList.Count : 0;

      List<VoidLock> fakeList = new List<VoidLock>(size);

      if (requestCode != null)
      {
        // Void Online codes 
        if (offline)
        {
          Debout.Write(LogLevel.Debug3, "Voiding Lock Codes Offline that were Approved Online!");
        }

        foreach (VoidLock code in requestCode.VoidLocks)
        {
          VoidLock fake = CreateFakeCode<VoidLock>(EnumFakeCodeType.VoidLock, code, offline);
          fake.Voided = true;
          fake.VoidedOffline = offline;
          fakeList.Add(fake);
          if (offline)
          {
            code.StatusBits = fake.StatusBits;
            StoreCode(code);
          }
        }
      }

      // add offline list and offline list to response
      if (offlineList != null)
      {   // Void Offline codes 
        Debout.Write("Voiding Lock Codes Offline that were Approved Offline!");

        foreach (VoidLock code in offlineList)
        {
          VoidLock fake = CreateFakeCode<VoidLock>(EnumFakeCodeType.VoidLock, code, true);
          fake.Voided = true;
          fake.VoidedOffline = true;
          fakeList.Add(fake);

          code.StatusBits = fake.StatusBits;
          StoreCode(code);
        }
      }

      response.VoidLocks = fakeList.ToArray();
      return response;
    }

    /// <summary>
    /// The body runs until it completes once. It reads the connection's offline and online sleep
    /// times from the ZallenixLoyalty/LoyaltyProviders/BRARETEC/Client setting, with 1000 passed as
    /// the default. It then loads stored messages for this terminal from CEStorage.xml under
    /// ExtDataDir and hooks the connection events.
    /// </summary>
    private static void Initialize()
    {
      if (!_initialized)
      {
        try
        {
          AtgSetting settings = AtgSettings.Instance.GetSettingByKey("ZallenixLoyalty");
          settings = settings.GetSettingByKey("LoyaltyProviders");
          settings = settings.GetSettingByKey("BRARETEC");
          AtgSetting settingServer = settings.GetSettingByKey("Client");

          BraretecCeProcessor.BraretecCeService.OfflineSleepTime = settingServer.GetIntValue("RemoteConnStatusOfflineSleepTime", 1000);
          BraretecCeProcessor.BraretecCeService.OnlineSleepTime = settingServer.GetIntValue("RemoteConnStatusOnlineSleepTime", 1000);
        }
        catch (Exception exc)
        {
          // Any exception while reading the settings lands here and leaves the sleep times
          // unchanged; loading and event wiring still run.
          Debout.WriteException("BraretecCeProcessor", exc);
          Debout.Write(LogLevel.Verbose, "BraretecCeProcessor : Could not read ZallenixLoyalty/LoyaltyProviders/Client setting : using default sleep time settings");
        }

        // Load previous session messages
        BraretecDataStorage.LoadFile(Path.Combine(AtgSettings.Instance.ExtDataDir, "CEStorage.xml"), AtgSettings.Instance.TermNum);
        // The _initialized guard stops these subscriptions from being added again on later calls,
        // so each BackOnline raises one call to BackOnlineHandler.
        BraretecCeService.BackOnline += new ProcessorConnection<IBraretecCeProcessor>.BackOnlineEventHandler(BackOnlineHandler);
        BraretecCeService.WentOffline += new ProcessorConnection<IBraretecCeProcessor>.WentOfflineEventHandler(WentOfflineHandler);
        _initialized = true;
      }
    }
  }
}
