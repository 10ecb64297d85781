/*
 * Sends lock, confirm and void requests to a remote processor connection as XML, and builds
 * responses locally when the remote side is unreachable or returns nothing, marking those items as
 * handled offline. Each public entry point first calls Initialize, which reads sleep times from
 * settings, loads stored records from a file and subscribes to the connection's online and offline
 * events. Items handled offline are written to a shared static store keyed by serial number. When
 * the connection comes back, a background thread copies the store, replays its entries in lock,
 * confirm, void order, raises the static events for items now handled online, and removes entries
 * that need no more work.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using TelteBex;
using LorroVel.CEMessages;

using SybeDorWSHttpService;

namespace LorroVel
{
    /// <summary>
    /// All members are static and the constructor is private, so the class is used only through its
    /// static methods and events.
    /// </summary>
    [ComVisible(false)]
	public class BraretecCeProcessor
	{
		public delegate void LockResponseChangedEventHandler(LockCodeResponse response);
		public delegate void ConfirmResponseChangedEventHandler(ConfirmCodeResponse response);
		public delegate void VoidResponseChangedEventHandler(VoidLockResponse response);
		
		/// <summary>
		/// These static events are raised only from the batch thread started by RunBatchProcess,
		/// never from the POS methods themselves.
		/// </summary>
		public static event LockResponseChangedEventHandler LockResponseChanged;
		public static event ConfirmResponseChangedEventHandler ConfirmResponseChanged;
		public static event VoidResponseChangedEventHandler VoidResponseChanged;
		
        /// <summary>
        /// Single shared log writer for every method here, including the batch thread.
        /// </summary>
        private static readonly ILogWriter Debout = DeboutWriter.ProvideLogWriter("AlviNor",
                                                                                  "DEBOUT.AlviNor");
        
        /// <summary>
        /// Processor is null while the remote side is unavailable, which the POS methods treat as
        /// offline; Online gates the batch thread.
        /// </summary>
        private static readonly ProcessorConnection<IBraretecCeProcessor> BraretecCeService
            = new ProcessorConnection<IBraretecCeProcessor>("ZallenixWSHttpService.BraretecCeProcessor.rem", Debout);

        /// <summary>
        /// Shared store of offline items, keyed by SerialNumber in StoreCode and tagged with the
        /// terminal number on load and update.
        /// </summary>
        private static readonly DataStorage<string, BaseMessagePackage> BraretecDataStorage = DataStorage<string, BaseMessagePackage>.Instance();
        
        /// <summary>
        /// Set only after Initialize has finished, so settings, the file load and the event hookup
        /// run on the first call and are skipped after that.
        /// </summary>
        private static bool _initialized = false;
        
        private BraretecCeProcessor() {}
        
        /// <summary>
        /// Creates the DataRecord class used to store the transfer protocol
        /// data members so that a CEBaseMessage object can have additional
        /// information from the processor stored with it.
        /// 
        /// NOTE: This class is only used inside BraretecCeProcessor, so making it
        /// a nested class.
        /// </summary>
        public class BaseMessagePackage
        {
            /// <summary>
            /// Leaves _ceMessage null, so CheckId, CheckEntryId and StatusBits throw until
            /// BaseMessage is assigned.
            /// </summary>
            public BaseMessagePackage() {}
            
            public BaseMessagePackage(CEBaseMessage baseMessage)
            {
                BaseMessage = baseMessage;
            }
            
            /// <summary>
            /// The setter keeps a new CEBaseMessage constructed from the given value, not the given
            /// object itself.
            /// </summary>
            public CEBaseMessage BaseMessage {
                get { return _ceMessage; }
                set {
                    _ceMessage = new CEBaseMessage(value);
                }
            }
            
            /// <summary>
            /// CheckId, CheckEntryId and StatusBits read and write the wrapped message, so they
            /// need BaseMessage set first.
            /// </summary>
            public int CheckId {
                get { return _ceMessage.CheckId; }
                set { _ceMessage.CheckId = value; }
            }
            
            public int CheckEntryId {
                get { return _ceMessage.CheckEntryId; }
                set { _ceMessage.CheckEntryId = value; }
            }
            
            public uint StatusBits {
                get { return _ceMessage.StatusBits; }
                set { _ceMessage.StatusBits = value; }
            }
            
            private CEBaseMessage _ceMessage;
        }
        
		/// <summary>
		/// Initialize must run first so the store is loaded and the online/offline handlers are
		/// attached before monitoring starts.
		/// </summary>
		public static void StartMonitor()
		{
            Initialize();
            
			BraretecCeService.StartMonitor();
		}
		
		/// <summary>
		/// Sends the lock request and checks the reply; when there is no reply the lock is approved
		/// locally as offline and stored for later replay, and the result is null only if a reply
		/// came back but could not be turned into an approved-or-not response.
		/// </summary>
		public static LockCodeResponse POSLockCode(LockCodeRequest requestCode)
		{
		    Initialize();
		    
            // Stays empty when there is no processor or the remote call throws, which sends
            // control to the offline branch below.
            string xmlResponse = string.Empty;

		    try {
                Debout.Write(LogSeverityLevel.Details, "POSLockCode(...) called");

                // With a null processor nothing is sent and xmlResponse remains empty.
                if (BraretecCeService.Processor != null) {
                    string xmlCode;
                    Debout.Write(LogSeverityLevel.Sensitive, "Converting LockCodeRequest Object to XML");
                    xmlCode = requestCode.ToXmlString();
                    
                    Debout.Write(LogSeverityLevel.Details, "Sending LockCodeRequest");
                    
                    try {
                        xmlResponse = BraretecCeService.Processor.POSLockCode(xmlCode, true);

                    } catch (Exception ex) {
                        Debout.Write("POSLockCode : Remote processor call to POSLockCode Failed");
                        Debout.WriteException("POSLockCode", ex);
                    }
                }
            } catch (Exception ex) {
                Debout.WriteException("POSLockCode", ex);
            }
		    
			LockCodeResponse response = null;

            // Null or empty both mean no reply: the response is built by CreateFakeCode with
            // ApprovalStatus "True" and then flagged ApprovedOffline.
            if (xmlResponse == null || xmlResponse.Length == 0) {
                Debout.Write(LogSeverityLevel.Sensitive, "POSLockCode : Setting Lock Code state to offline");
                response = new LockCodeResponse();
                response.LockCode = CreateFakeCode<LockCode>(EnumFakeCodeType.LockCode, requestCode.LockCode, true);
                response.LockCode.ApprovedOffline = true;
				
            } else {
                try {
                    Debout.Write(LogSeverityLevel.Details, "Received LockCodeResponse : {0}", xmlResponse.Replace("\n", ""));

                    response = LockCodeResponse.FromXmlString(xmlResponse, Debout);

                    if (response != null) {
                        
                        // The status bits are taken from the request, not from the reply.
                        response.LockCode.StatusBits = requestCode.LockCode.StatusBits;

                        // Approved starts false so a reply that fails IsValidResponse is reported
                        // as not approved.
                        response.LockCode.Approved = false;

                        bool approved = false;
                        
                        // When the reply is invalid the response is still returned, with Approved
                        // false and nothing logged here beyond what IsValidResponse writes.
                        if (IsValidResponse(requestCode.LockCode, response.LockCode, out approved)) {

                            response.LockCode.Approved = approved;
                            
                            if (string.IsNullOrEmpty(response.LockCode.ResponseText)) {
                                Debout.Write(
                                    LogSeverityLevel.Details,
                                    "POSLockCode : Request was {0} approved - No Explanation given",
                                    approved ? "" : "NOT"
                                );

                            } else {
                                Debout.Write(
                                    LogSeverityLevel.Details,
                                    "POSLockCode : Request was {0} approved : \"{1}\"",
                                    approved ? "" : "NOT", response.LockCode.ResponseText
                                );
                            }
                        }
                    } else {
                        Debout.Write(LogSeverityLevel.Normal, "POSLockCode : Could not convert xmlResponse to LockCodeResponse Object");
                    }

                } catch (Exception ex) {
                    Debout.WriteException("POSLockCode", ex);
                }
            }

			// response is null here when parsing failed or threw, and then the null is returned to
			// the caller.
			if (response != null) {
			    // The check ids always come from the request, whichever branch produced the
			    // response.
			    response.LockCode.CheckId = requestCode.LockCode.CheckId;
			    response.LockCode.CheckEntryId = requestCode.LockCode.CheckEntryId;
			    
				// Only offline approvals are stored; for example an empty reply gives
				// ApprovedOffline true, the request takes the response's status bits and StoreCode
				// keeps it under its serial number for the batch thread.
				if (response.LockCode.ApprovedOffline) {
                    requestCode.LockCode.StatusBits = response.LockCode.StatusBits;
				    
				    StoreCode(requestCode.LockCode);
				}
			}

			return response;
		}

        /// <summary>
        /// Sends the confirm request without reading a reply, then builds the response locally from
        /// both the request and offlineList, storing any item handled offline.
        /// </summary>
        public static ConfirmCodeResponse POSConfirmCode(ConfirmCodeRequest requestCode, List<ConfirmCode> offlineList)
		{
		    Initialize();
		    
			ConfirmCodeResponse response = null;

		    try {
                Debout.Write(LogSeverityLevel.Details, "POSConfirmCode(...) called");

                // isOffline starts true when there is no processor and also becomes true when the
                // send throws.
                bool isOffline = (BraretecCeService.Processor == null);
                
                // A null request skips the send but still lets CreateFakeConfirmResponse handle
                // offlineList.
                if (!isOffline && requestCode != null) {
                    string xmlCode;
                    Debout.Write(LogSeverityLevel.Sensitive, "Converting ConfirmCodeRequest Object to XML");
                    xmlCode = requestCode.ToXmlString();
                    
                    Debout.Write(LogSeverityLevel.Details, "Sending ConfirmCodeRequest : {0}", xmlCode);
                    
                    try {
                        // The returned value is not read; whether the items count as online
                        // depends only on this call not throwing.
                        BraretecCeService.Processor.POSConfirmCode(xmlCode, false);

                    } catch (Exception ex) {
                        // Marking offline here makes CreateFakeConfirmResponse store every request
                        // item for replay.
                        isOffline = true;
                        Debout.Write("POSConfirmCode : Remote processor call to POSConfirmCode Failed");
                        Debout.WriteException("POSConfirmCode", ex);
                    }
                }
                
                Debout.Write(LogSeverityLevel.Details, "POSConfirmCode : Creating Fake Confirm Code Response");
                // response stays null only if something in this block throws.
                response = CreateFakeConfirmResponse(requestCode, isOffline, offlineList);

            } catch (Exception ex) {
                Debout.WriteException("POSConfirmCode", ex);
            }
            
            return response;
		}

        /// <summary>
        /// Same flow as POSConfirmCode for voids: send without reading a reply, then build the
        /// response locally and store offline items.
        /// </summary>
        public static VoidLockResponse POSVoidLock(VoidLockRequest requestCode, List<VoidLock> offlineList)
		{
		    Initialize();
		    
			VoidLockResponse response = null;
		    
		    try {
		        
                Debout.Write(LogSeverityLevel.Details, "POSVoidLock(...) called");
                
                // Offline when there is no processor; set again below when the remote call throws.
                bool isOffline = (BraretecCeService.Processor == null);
                
                if (!isOffline && requestCode != null) {
                    string xmlCode;
                    Debout.Write(LogSeverityLevel.Sensitive, "Converting VoidLockRequest Object to XML");
                    xmlCode = requestCode.ToXmlString();
                    
                    Debout.Write(LogSeverityLevel.Details, "Sending VoidLockRequest : {0}", xmlCode);
                    
                    try {
                        BraretecCeService.Processor.POSVoidLock(xmlCode, false);

                    } catch (Exception ex) {
                        isOffline = true;
                        Debout.Write("POSVoidLock : Remote processor call to POSVoidLock Failed");
                        Debout.WriteException("POSVoidLock", ex);
                    }
                }
                
                Debout.Write(LogSeverityLevel.Details, "POSVoidLock : Creating Fake Void Code Response");
                // Request items count as offline only when isOffline is true, while offlineList
                // items are always stored as offline.
                response = CreateFakeVoidLockResponse(requestCode, isOffline, offlineList);

            } catch (Exception ex) {
                Debout.WriteException("POSConfirmCode", ex);
			}

			return response;
		}

		/// <summary>
		/// Non-null while a batch thread is running; BatchProcess sets it back to null when it
		/// ends.
		/// </summary>
		private static Thread _MyBatchThread = null;
		
		/// <summary>
		/// Starts the batch thread only when none is running and the connection reports online;
		/// otherwise it does nothing.
		/// </summary>
		public static void RunBatchProcess()
		{
		    Initialize();
            
			if (_MyBatchThread == null && BraretecCeService.Online) {
				Debout.Write(LogSeverityLevel.Details, "RunBatchProcess : Starting Batch Process Thread");
				
				_MyBatchThread = new Thread(new ThreadStart(BatchProcess));
				_MyBatchThread.Start();
			}
		}

        /// <summary>
        /// Attached to the connection in Initialize, so a return to online starts a replay of
        /// stored items.
        /// </summary>
        public static void BackOnlineHandler(object sender)
        {
            Debout.Write("BraretecCeService is back online : Starting batch processor");
            RunBatchProcess();
        }

        public static void WentOfflineHandler(object sender)
        {
            Debout.Write(LogSeverityLevel.Sensitive, "BraretecCeService is offline");
        }

		/// <summary>
		/// Keeps or removes a message's entry depending on its offline flags, keyed by
		/// SerialNumber.
		/// </summary>
		private static void StoreCode(CEBaseMessage baseMessage)
		{
			// An item approved offline and then voided offline needs nothing sent later, so its
			// entry is dropped; for example a lock approved offline then voided offline is removed
			// here rather than updated.
			if (baseMessage.ApprovedOffline && baseMessage.VoidedOffline) {
				BraretecDataStorage.Remove(baseMessage.SerialNumber);
				return;
			}

			// Any single offline flag means there is still work to replay, so the entry is added
			// or replaced.
			if (baseMessage.ApprovedOffline || baseMessage.ConfirmedOffline || baseMessage.VoidedOffline) {
				string key = baseMessage.SerialNumber;
				
			    BaseMessagePackage package = new BaseMessagePackage(baseMessage);
				
				BraretecDataStorage.Update(key, package, AtgSettings.Instance.TermNum);
				return;
			}

			// With no offline flags set the entry is removed.
			BraretecDataStorage.Remove(baseMessage.SerialNumber);
		}

		/// <summary>
		/// Works on a copy of the store so the loops do not walk the live collection; the order
		/// lock, confirm, void matters because the confirm and void filters check flags the earlier
		/// steps leave behind.
		/// </summary>
		private static void BatchProcess()
		{
			if (BraretecCeService.Online) {
				Dictionary<string, DataStorage<string, BaseMessagePackage>.Record> copyDictionary = BraretecDataStorage.GetCopyOfDictionary();

				// An empty or null copy skips all work, but the thread field is still cleared
				// below.
				if (copyDictionary != null && copyDictionary.Count > 0) {
					BatchSendLockCode(ref copyDictionary);
					
					BatchConfirmLock(ref copyDictionary);

					BatchVoidLock(ref copyDictionary);

					// Only keys chosen by BatchBuildDeletionList are removed; the rest stay for
					// the next batch.
					BraretecDataStorage.Remove(BatchBuildDeletionList(copyDictionary));
				}
			}

			// Clearing the field lets the next RunBatchProcess start a new thread.
			_MyBatchThread = null;
		}
		
		/// <summary>
		/// Builds a lock request only for entries flagged ApprovedOffline, copying the message
		/// fields plus the package's check ids and status bits; any other entry, or an exception,
		/// returns null.
		/// </summary>
		private static LockCodeRequest BatchBuildLockCodeRequest(BaseMessagePackage package)
		{
			Debout.Write(LogSeverityLevel.Details, "BatchBuildLockCodeRequest(...) called");

			LockCodeRequest requestCode = null;
			
			try {

				CEBaseMessage baseMessage = package.BaseMessage;
				
                if (baseMessage.ApprovedOffline) {
					Debout.Write(LogSeverityLevel.Sensitive, "Creating LockCode Object");
					LockCode lockCode = new LockCode();

					lockCode.BusinessDate = baseMessage.BusinessDate;
					lockCode.TransactionDateTime = baseMessage.TransactionDateTime;
					lockCode.TerminalID = baseMessage.TerminalID;
					lockCode.POSStationID = baseMessage.POSStationID;
					lockCode.RequestID = baseMessage.RequestID;
					lockCode.POSType = baseMessage.POSType;
					lockCode.POSTransactionID = baseMessage.POSTransactionID;
					lockCode.SerialNumber = baseMessage.SerialNumber;
					lockCode.TrackData = baseMessage.TrackData;
					lockCode.EntryMethod = baseMessage.EntryMethod;
					lockCode.EmployeeID = baseMessage.EmployeeID;
					lockCode.EmployeeName = baseMessage.EmployeeName;

					lockCode.CheckId = package.CheckId;
					lockCode.CheckEntryId = package.CheckEntryId;
					lockCode.StatusBits = package.StatusBits;
					
					Debout.Write(LogSeverityLevel.Sensitive, "Creating LockCodeRequest Object");
					requestCode = new LockCodeRequest();
					requestCode.LockCode = lockCode;
				}

			} catch (Exception ex) {
				Debout.WriteException("BatchBuildLockCodeRequest", ex);
			}

			if (requestCode == null) {
				Debout.Write(LogSeverityLevel.Details, "BatchBuildLockCodeRequest() returning null");
			} else {
				Debout.Write(LogSeverityLevel.Details, "BatchBuildLockCodeRequest() returning LockCodeRequest");
			}

			return requestCode;
		}
		
        /// <summary>
        /// Gathers every stored item that was approved online, not yet confirmed and not approved
        /// by the batch lock step, into one void request; returns null when nothing qualifies.
        /// </summary>
        private static VoidLockRequest BatchBuildVoidLockRequest(IDictionary<string, DataStorage<string, BaseMessagePackage>.Record> dictionary)
        {
            Debout.Write(LogSeverityLevel.Details, "BatchBuildVoidLockRequest(...) called");

            VoidLockRequest requestCode = null;

            try {
                ICollection<DataStorage<string, BaseMessagePackage>.Record> values = dictionary.Values;

                List<VoidLock> list = new List<VoidLock>();

                // Views the valus in the dictionary as voidlock objects and loads them into a list.
                foreach (DataStorage<string, BaseMessagePackage>.Record r in values) {
                    BaseMessagePackage package = r.Value;
                    CEBaseMessage baseMessage = package.BaseMessage;

                    // FakeApproved excludes entries whose approval came from BatchSendLockCode.
                    if (baseMessage.Approved && !baseMessage.ApprovedOffline && !baseMessage.Confirmed && !baseMessage.FakeApproved) {
                        // An item is picked if it was voided offline, or if it is not voided at
                        // all.
                        if (baseMessage.VoidedOffline || !baseMessage.Voided) {
                            VoidLock voidLock = new VoidLock();

                            voidLock.BusinessDate = baseMessage.BusinessDate;
                            voidLock.TransactionDateTime = baseMessage.TransactionDateTime;
                            voidLock.TerminalID = baseMessage.TerminalID;
                            voidLock.POSStationID = baseMessage.POSStationID;
                            voidLock.RequestID = baseMessage.RequestID;
                            voidLock.POSType = baseMessage.POSType;
                            voidLock.POSTransactionID = baseMessage.POSTransactionID;
                            voidLock.SerialNumber = baseMessage.SerialNumber;
                            voidLock.CheckId = package.CheckId;
                            voidLock.CheckEntryId = package.CheckEntryId;
                            voidLock.StatusBits = package.StatusBits;

                            list.Add(voidLock);
                        }
                    }
                }

                // If there were items in the list then create the voidLockRequest object
                if (list.Count > 0) {
                    requestCode = new VoidLockRequest();
                    requestCode.VoidLocks = list.ToArray();
                }

            } catch (Exception ex) {
                Debout.WriteException("BatchBuildVoidLockRequest", ex);
            }

            if (requestCode == null) {
                Debout.Write(LogSeverityLevel.Details, "BatchBuildVoidLockRequest() returning null");
            } else {
                Debout.Write(LogSeverityLevel.Details, "BatchBuildVoidLockRequest() returning LockCodeRequest");
            }

            return requestCode;
        }

        /// <summary>
        /// Gathers every stored item approved online and not voided into one confirm request;
        /// returns null when nothing qualifies.
        /// </summary>
        private static ConfirmCodeRequest BatchBildConfirmCodeRequest(IDictionary<string, DataStorage<string, BaseMessagePackage>.Record> dictionary)
        {
            Debout.Write(LogSeverityLevel.Details, "BatchBildConfirmCodeRequest(...) called");

            ConfirmCodeRequest requestCode = null;

            try {
                ICollection<DataStorage<string, BaseMessagePackage>.Record> values = dictionary.Values;

                List<ConfirmCode> list = new List<ConfirmCode>();

                // Views the values in the dictionary as confirm code objects and loads them into a list.
                foreach (DataStorage<string, BaseMessagePackage>.Record r in values) {
                    BaseMessagePackage package = r.Value;
                    CEBaseMessage baseMessage = package.BaseMessage;

                    if (baseMessage.Approved && !baseMessage.ApprovedOffline && !baseMessage.Voided) {
                        // An item is picked if it was confirmed offline, or if it is not confirmed
                        // at all.
                        if (baseMessage.ConfirmedOffline || !baseMessage.Confirmed) {
                            ConfirmCode confirmCode = new ConfirmCode();

                            confirmCode.BusinessDate = baseMessage.BusinessDate;
                            confirmCode.TransactionDateTime = baseMessage.TransactionDateTime;
                            confirmCode.TerminalID = baseMessage.TerminalID;
                            confirmCode.POSStationID = baseMessage.POSStationID;
                            confirmCode.RequestID = baseMessage.RequestID;
                            confirmCode.POSType = baseMessage.POSType;
                            confirmCode.POSTransactionID = baseMessage.POSTransactionID;
                            confirmCode.SerialNumber = baseMessage.SerialNumber;
                            // Offline is a string field and is set to "True" on every item in a
                            // batch confirm.
                            confirmCode.Offline = "True";
                            confirmCode.CheckId = package.CheckId;
                            confirmCode.CheckEntryId = package.CheckEntryId;
                            confirmCode.StatusBits = package.StatusBits;

                            list.Add(confirmCode);
                        }
                    }
                }

                // If there were items in the list then create the confirmCodeRequest object
                if (list.Count > 0) {
                    requestCode = new ConfirmCodeRequest();
                    requestCode.ConfirmCodes = list.ToArray();
                }

            } catch (Exception ex) {
                Debout.WriteException("BatchBildConfirmCodeRequest", ex);
            }

            if (requestCode == null) {
                Debout.Write(LogSeverityLevel.Details, "BatchBildConfirmCodeRequest() returning null");
            } else {
                Debout.Write(LogSeverityLevel.Details, "BatchBildConfirmCodeRequest() returning LockCodeRequest");
            }

            return requestCode;
        }

        /// <summary>
        /// Does not call the remote processor; for each entry approved offline it builds a lock
        /// response locally, flagged FakeApproved, and passes it to LockResponseChanged subscribers
        /// one item at a time.
        /// </summary>
        private static bool BatchSendLockCode(ref Dictionary<string, DataStorage<string, BaseMessagePackage>.Record> dictionary)
        {
            bool sendNotification = false;
            
            foreach (DataStorage<string, BaseMessagePackage>.Record r in dictionary.Values) {
                BaseMessagePackage package = r.Value;

                LockCodeRequest requestCode = BatchBuildLockCodeRequest(package);
                
                if (requestCode != null) {
                    Debout.Write(LogSeverityLevel.Details, "BatchSendLockCode : Creating Fake Online Lock Code Approved Response");
                    LockCodeResponse lockResponse = new LockCodeResponse();
                    lockResponse.LockCode = CreateFakeCode<LockCode>(EnumFakeCodeType.LockCode, requestCode.LockCode, true);
                    lockResponse.LockCode.FakeApproved = true;

                    if (lockResponse != null) {
						if (!lockResponse.LockCode.ApprovedOffline) {
							sendNotification = true;
							
							package.StatusBits = lockResponse.LockCode.StatusBits;
							
							// A static event with no subscriber is null, so it is raised only when
							// a listener is attached.
							LockResponseChangedEventHandler handler = LockResponseChanged;
							if (handler != null) {
								handler(lockResponse);
							}
						}
                    }
                }
            }

            return sendNotification;
        }
		
        /// <summary>
        /// Sends one void request for all qualifying entries through POSVoidLock; if that call
        /// fails the items are stored again as voided offline.
        /// </summary>
        private static bool BatchVoidLock(ref Dictionary<string, DataStorage<string, BaseMessagePackage>.Record> dictionary)
        {
            VoidLockRequest voidRequest = BatchBuildVoidLockRequest(dictionary);
			bool sendNotification = false;
			
            if (voidRequest != null) {
                // A null offline list means only the batch items are handled.
                VoidLockResponse response = POSVoidLock(voidRequest, null);

                if (response != null) {
					foreach (VoidLock vl in response.VoidLocks) {
						if (!vl.VoidedOffline) {
							sendNotification = true;
							// The serial number is copied from request to response by
							// CreateFakeCode, so it matches a key in the copied dictionary.
							dictionary[vl.SerialNumber].Value.BaseMessage.StatusBits = vl.StatusBits;
						}
					}
					
					VoidResponseChangedEventHandler handler = VoidResponseChanged;
					// The event fires once with the whole response, and only if at least one item
					// was voided online.
					if (sendNotification && handler != null) {
						handler(response);
					}
                }
            }
			
			return sendNotification;
        }

        /// <summary>
        /// Sends one confirm request for all qualifying entries through POSConfirmCode; items are
        /// stored again as confirmed offline if the call fails.
        /// </summary>
        private static bool BatchConfirmLock(ref Dictionary<string, DataStorage<string, BaseMessagePackage>.Record> dictionary)
        {
			bool sendNotification = false;
			
            ConfirmCodeRequest requestCode = BatchBildConfirmCodeRequest(dictionary);

            if (requestCode != null) {
                ConfirmCodeResponse response = POSConfirmCode(requestCode, null);

                if (response != null) {
                    foreach (ConfirmCode confirmCode in response.ConfirmCodes) {
						if (!confirmCode.ConfirmedOffline) {
							sendNotification = true;
							// The serial number is carried over unchanged by CreateFakeCode, so
							// this lookup uses a key from the copied dictionary.
							dictionary[confirmCode.SerialNumber].Value.BaseMessage.StatusBits = confirmCode.StatusBits;
						}
                    }
					
					ConfirmResponseChangedEventHandler handler = ConfirmResponseChanged;
					// Subscribers get the full response once, and only when some item was
					// confirmed online.
					if (sendNotification && handler != null) {
						handler(response);
					}
                }
            }
			
			return sendNotification;
        }
        
		/// <summary>
		/// Chooses the keys to remove after a batch, using each message's flags as the steps above
		/// left them.
		/// </summary>
		private static List<string> BatchBuildDeletionList(Dictionary<string, DataStorage<string, BaseMessagePackage>.Record> dictionary)
		{
			List<string> keyList = new List<string>();
			
			foreach (DataStorage<string, BaseMessagePackage>.Record r in dictionary.Values) {
				CEBaseMessage baseMessage = r.Value.BaseMessage;
				
                // Zero status bits, or no approval at all, mean nothing is pending for the entry.
                if (baseMessage.StatusBits == 0) {
				    keyList.Add(baseMessage.SerialNumber);
				
				} else if (!baseMessage.Approved) {
					keyList.Add(baseMessage.SerialNumber);
					
				} else if (baseMessage.ApprovedOffline && baseMessage.VoidedOffline) {
					keyList.Add(baseMessage.SerialNumber);

				} else {
					// Otherwise an entry is removed only when no offline flag remains and it has
					// been confirmed or voided; for example approved online and confirmed online
					// is removed, while confirmed offline is kept.
					bool isOffline = (baseMessage.ApprovedOffline || baseMessage.ConfirmedOffline || baseMessage.VoidedOffline);
					
					if (!isOffline) {
						if (baseMessage.Confirmed || baseMessage.Voided) {
							keyList.Add(baseMessage.SerialNumber);
						}
					}
				}
			}
            
            return keyList;
		}

		/// <summary>
		/// Null or empty never matches, so Equal("", "") and Equal(null, null) are false.
		/// </summary>
		private static bool Equal(string s1, string s2)
		{
			return (!string.IsNullOrEmpty(s1) && !string.IsNullOrEmpty(s2) && s1 == s2);
		}
		
		/// <summary>
		/// Valid means the reply has an ApprovalStatus and its terminal id, transaction id and
		/// serial number all match the request; approved is true only for a valid "TRUE", and any
		/// exception leaves both results false.
		/// </summary>
		private static bool IsValidResponse(CEBaseMessage requestCode, CEBaseMessage responseCode, out bool approved)
		{
			bool isValid = false;
			approved = false;
			
			Debout.Write(LogSeverityLevel.Details, "IsValidResponse(...) called");

			try {
                // A missing status makes the reply invalid before the fields are compared.
                if (responseCode.ApprovalStatus == null || responseCode.ApprovalStatus.Length == 0) {
                    Debout.Write(
                        LogSeverityLevel.Details,
                        "Response to Request is missing Required ApprovalStatus field"
                    );
				} else if (!Equal(requestCode.TerminalID, responseCode.TerminalID)
                           || !Equal(requestCode.POSTransactionID, responseCode.POSTransactionID)
				           || !Equal(requestCode.SerialNumber, responseCode.SerialNumber)
				          ) {
					Debout.Write(LogSeverityLevel.Details, "Request data does not match Response Data");
					
					Debout.Write("Request Data : TerminalID = {0}, POSTransactionID = {1}, SerialNumber = {2}",
					             requestCode.TerminalID, requestCode.POSTransactionID, requestCode.SerialNumber);
					
					Debout.Write("Response Data : TerminalID = {0}, POSTransactionID = {1}, SerialNumber = {2}",
					             responseCode.TerminalID, responseCode.POSTransactionID, responseCode.SerialNumber);
					
				} else {
					// The comparison ignores case, so "true" and "True" both approve; any other
					// text leaves the reply invalid.
					switch (responseCode.ApprovalStatus.ToUpper()) {
						case "TRUE" : isValid = approved = true; break;
						case "FALSE" : isValid = true; break;
						default : Debout.Write(LogSeverityLevel.Details,
							"Unknown Response to Request : ApprovalStatus = \"{0}\"",
							responseCode.ApprovalStatus
						);
						break;
					}
				}
				
			} catch (Exception ex) {
				Debout.WriteException("IsValidResponse", ex);
			}
			
			Debout.Write(LogSeverityLevel.Details, "IsValidResponse(...) returning {0}", isValid);
			
			return isValid;
		}

        /// <summary>
        /// Picks the response text in CreateFakeCode.
        /// </summary>
        private enum EnumFakeCodeType {
            LockCode, ConfirmCode, VoidLock
        }
        
        /// <summary>
        /// Builds a new message of the same type that copies the request's ids, serial number,
        /// check ids and status bits, and always carries ApprovalStatus "True"; the offline flag
        /// only changes ResponseText.
        /// </summary>
        private static CodeType CreateFakeCode<CodeType>(EnumFakeCodeType codeType, CodeType requestCode, bool offline) where CodeType : CEBaseMessage, new()
        {
            CodeType code = new CodeType();

            code.TerminalID = requestCode.TerminalID;
            code.POSStationID = requestCode.POSStationID;
            code.RequestID = requestCode.RequestID;
            code.SerialNumber = requestCode.SerialNumber;
            code.POSTransactionID = requestCode.POSTransactionID;

            code.ApprovalStatus = "True";
            
            switch (codeType) {
                case EnumFakeCodeType.LockCode : code.ResponseText = !offline ? "Locked Online" : "Locked Offline"; break;
                case EnumFakeCodeType.ConfirmCode : code.ResponseText = !offline ? "Confirmed Online" : "Confirmed Offline"; break;
                // The default branch handles VoidLock, so any value other than the first two gives
                // void text.
                default : code.ResponseText = !offline ? "Voided Online" : "Voided Offline"; break;
            }

            code.CheckId = requestCode.CheckId;
            code.CheckEntryId = requestCode.CheckEntryId;
            code.StatusBits = requestCode.StatusBits;
            
            return code;
        }

        /// <summary>
        /// Builds one confirm per request item and one per offlineList item, in that order; request
        /// items are stored only when offline, while offlineList items are always stored as
        /// confirmed offline.
        /// </summary>
        private static ConfirmCodeResponse CreateFakeConfirmResponse(ConfirmCodeRequest requestCode, bool offline, List<ConfirmCode> offlineList)
        {
            ConfirmCodeResponse response = new ConfirmCodeResponse();

            // The capacity is the sum of both sources; for example three request items and two
            // offline items give five.
            int totalCodes = requestCode != null ? requestCode.ConfirmCodes.Length : 0;
            totalCodes += offlineList != null ? offlineList.Count : 0;
            
            List<ConfirmCode> confirmList = new List<ConfirmCode>(totalCodes);

            if (requestCode != null) {
                if (offline) {
                    Debout.Write(LogSeverityLevel.Sensitive, "Confirming Lock Codes Offline that were Approved Online!");
                }

                foreach (ConfirmCode code in requestCode.ConfirmCodes) {
                    ConfirmCode confirmCode = CreateFakeCode<ConfirmCode>(EnumFakeCodeType.ConfirmCode, code, offline);

                    confirmCode.Confirmed = true;
                    confirmCode.ConfirmedOffline = offline;

                    confirmList.Add(confirmCode);

                    // Confirms made online are not stored, so StoreCode never sees them here.
                    if (offline) {
                        code.StatusBits = confirmCode.StatusBits;
                        
                        StoreCode(code);
                    }
                }
            }

            if (offlineList != null) {
                Debout.Write("Confirming Lock Codes Offline that were Approved Offline!");

                foreach (ConfirmCode code in offlineList) {
                    ConfirmCode confirmCode = CreateFakeCode<ConfirmCode>(EnumFakeCodeType.ConfirmCode, code, true);

                    confirmCode.Confirmed = true;
                    confirmCode.ConfirmedOffline = true;

                    confirmList.Add(confirmCode);

                    // The offline item takes the status bits of its built confirm before being
                    // stored.
                    code.StatusBits = confirmCode.StatusBits;
                    
                    StoreCode(code);
                }
            }

            response.ConfirmCodes = confirmList.ToArray();

            return response;
        }
        
        /// <summary>
        /// Same as CreateFakeConfirmResponse but for voids, setting Voided and VoidedOffline
        /// instead of the confirm flags.
        /// </summary>
        private static VoidLockResponse CreateFakeVoidLockResponse(VoidLockRequest requestCode, bool offline, List<VoidLock> offlineList)
        {
             VoidLockResponse response = new VoidLockResponse();

            int totalCodes = requestCode != null ? requestCode.VoidLocks.Length : 0;
            totalCodes += offlineList != null ? offlineList.Count : 0;

            List<VoidLock> voidList = new List<VoidLock>(totalCodes);

            if (requestCode != null) {
                if (offline) {
                    Debout.Write(LogSeverityLevel.Sensitive, "Voiding Lock Codes Offline that were Approved Online!");
                }

                foreach (VoidLock code in requestCode.VoidLocks) {
                    VoidLock voidLock = CreateFakeCode<VoidLock>(EnumFakeCodeType.VoidLock, code, offline);

                    voidLock.Voided = true;
                    voidLock.VoidedOffline = offline;

                    voidList.Add(voidLock);

                    // Only request items voided while offline are written to the store.
                    if (offline) {
                        code.StatusBits = voidLock.StatusBits;
                        
                        StoreCode(code);
                    }
                }
            }

            if (offlineList != null) {
                Debout.Write("Voiding Lock Codes Offline that were Approved Offline!");

                foreach (VoidLock code in offlineList) {
                    VoidLock voidLock = CreateFakeCode<VoidLock>(EnumFakeCodeType.VoidLock, code, true);

                    voidLock.Voided = true;
                    voidLock.VoidedOffline = true;

                    voidList.Add(voidLock);

                    // offlineList items are always stored as voided offline, so one already
                    // approved offline is removed by StoreCode.
                    code.StatusBits = voidLock.StatusBits;
                    
                    StoreCode(code);
                }
            }

            response.VoidLocks = voidList.ToArray();

            return response;
        }
        
        /// <summary>
        /// One-time setup run by every public entry point.
        /// </summary>
        private static void Initialize()
        {
            if (!_initialized) {
                try {
                    // Walks the settings path ZallenixLoyalty/LoyaltyProviders/BRARETEC/Client; if
                    // any step throws, the connection keeps its current sleep times.
                    AtgSetting ceNode = AtgSettings.Instance.GetSettingByKey("ZallenixLoyalty");
                    ceNode = ceNode.GetSettingByKey("LoyaltyProviders");
                    ceNode = ceNode.GetSettingByKey("BRARETEC");
                    ceNode = ceNode.GetSettingByKey("Client");
                    
                    // 1000 is used when the key is absent.
                    BraretecCeService.OfflineSleepTime = ceNode.GetIntValue("RemoteConnStatusOfflineSleepTime", 1000);
                    BraretecCeService.OnlineSleepTime = ceNode.GetIntValue("RemoteConnStatusOnlineSleepTime", 1000);
                    
                } catch (Exception ex) {
                    Debout.WriteException("BraretecCeProcessor", ex);
                    Debout.Write(LogSeverityLevel.Details, "BraretecCeProcessor : Could not read ZallenixLoyalty/LoyaltyProviders/Client setting : using default sleep time settings");
                }
                
                // The store loads even when reading settings failed.
                BraretecDataStorage.LoadFile(Path.Combine(AtgSettings.Instance.ExtDataDir, "CEStorage.xml"), AtgSettings.Instance.TermNum);
    		    // The handlers are attached once, so BackOnline starts a single replay per event.
    		    BraretecCeService.BackOnline += new ProcessorConnection<IBraretecCeProcessor>.BackOnlineEventHandler(BackOnlineHandler);
                BraretecCeService.WentOffline += new ProcessorConnection<IBraretecCeProcessor>.WentOfflineEventHandler(WentOfflineHandler);

                _initialized = true;
            }
        }
    }
}
