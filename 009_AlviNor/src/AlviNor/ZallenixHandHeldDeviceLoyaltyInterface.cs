/*
 * Publishes one process-wide object through .NET Remoting so that handheld devices can assign
 * loyalty cards to checks and read or write a check's session data. Each call is forwarded to a
 * CashierActivity that is fetched again from the bound AlohaActivityHandler on every access.
 * CreateObject binds that handler to the singleton, which Nested builds lazily. BeginRemoting
 * creates the channels and publishes the singleton on a separate thread, and EndRemoting
 * unregisters the channels; both work under one static lock and flag. Errors are logged and turned
 * into failed results, -1 or null instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SybeDorCommon;
using DaltaDex;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using TelteBex;


namespace AlviNor
{
    public class ZallenixHandHeldDeviceLoyaltyInterface : System.MarshalByRefObject, DaltaDex.IHandHeldDeviceLoyaltyInterface, SybeDorCommon.SybeDorServiceBase
    {
        private static ILogWriter _deboutObj = null; 
        /// <summary>
        /// The writer is created on first read; the setter lets a caller replace it.
        /// </summary>
        public static ILogWriter Debout { get { if (_deboutObj == null) _deboutObj = DeboutWriter.ProvideLogWriter("AlviNor", "DEBOUT.AlviNor"); return _deboutObj; } set { _deboutObj = value; } }

        /// <summary>
        /// These back the four events and change only through the compare-exchange add and remove
        /// accessors below.
        /// </summary>
        private DaltaDex.LoyaltyMessageDelegate _loyaltyMessageEvent;
        private DaltaDex.LoyaltyManagerJITDelegate _loyaltyManagerJITEvent;
        private DaltaDex.LoyaltyCheckChangedDelegate _loyaltyCheckChangedEvent;
        private DaltaDex.LoyaltyVoucherPrintDelegate _loyaltyVoucherPrintEvent;
        /// <summary>
        /// Set by CreateObject. While it is null, BusinessObject returns null and every forwarding
        /// method fails into its catch block.
        /// </summary>
        private AlohaActivityHandler _alohaActivity = null;

        /// <summary>
        /// Returns the single instance from Nested and rebinds it to alohaAct. Because only one
        /// instance exists, a later call switches the handler for every remote caller.
        /// </summary>
        public static ZallenixHandHeldDeviceLoyaltyInterface CreateObject (AlohaActivityHandler alohaAct)
        {
            Debout.WriteFunctionStart("ZallenixHandHeldDeviceLoyaltyInterface.CreateObject");
            // The first access to Nested.instance runs the private constructor, once per
            // AppDomain, through CLR type initialization.
            _instance = Nested.instance;
            _instance._alohaActivity = alohaAct;
            return Debout.WriteFunctionReturning("ZallenixHandHeldDeviceLoyaltyInterface.CreateObject", _instance);
        }

        //this prevents the tcp remoting objects from "timing" out after 5 min of inactivity
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Lock-free subscription works like this. Read the current delegate, build the combined or
        /// reduced list, and install it with CompareExchange only if the field still holds the
        /// value that was read. If another thread changed the field in between, CompareExchange
        /// returns the newer delegate and the loop tries again with it. Removing the last handler
        /// leaves the field null.
        /// </summary>
        public event LoyaltyMessageDelegate LoyaltyMessageEvent
        {
            add
            {
                LoyaltyMessageDelegate oldHandler;
                LoyaltyMessageDelegate currentHandler = _loyaltyMessageEvent;
                do
                {
                    oldHandler = currentHandler;
                    LoyaltyMessageDelegate newHandler = (LoyaltyMessageDelegate)Delegate.Combine(oldHandler, value);
                    currentHandler = Interlocked.CompareExchange<LoyaltyMessageDelegate>(ref _loyaltyMessageEvent, newHandler, oldHandler);
                } while (currentHandler != oldHandler);
            }
            remove
            {
                LoyaltyMessageDelegate oldHandler;
                LoyaltyMessageDelegate currentHandler = _loyaltyMessageEvent;
                do
                {
                    oldHandler = currentHandler;
                    LoyaltyMessageDelegate newHandler = (LoyaltyMessageDelegate)Delegate.Remove(oldHandler, value);
                    currentHandler = Interlocked.CompareExchange<LoyaltyMessageDelegate>(ref _loyaltyMessageEvent, newHandler, oldHandler);
                } while (currentHandler != oldHandler);
            }
        }

        /// <summary>
        /// This event uses the same compare-exchange retry loop as LoyaltyMessageEvent.
        /// </summary>
        public event LoyaltyManagerJITDelegate LoyaltyManagerJITEvent
        {
            add
            {
                LoyaltyManagerJITDelegate oldHandler;
                LoyaltyManagerJITDelegate currentHandler = _loyaltyManagerJITEvent;
                do
                {
                    oldHandler = currentHandler;
                    LoyaltyManagerJITDelegate newHandler = (LoyaltyManagerJITDelegate)Delegate.Combine(oldHandler, value);
                    currentHandler = Interlocked.CompareExchange<LoyaltyManagerJITDelegate>(ref _loyaltyManagerJITEvent, newHandler, oldHandler);
                } while (currentHandler != oldHandler);
            }
            remove
            {
                LoyaltyManagerJITDelegate oldHandler;
                LoyaltyManagerJITDelegate currentHandler = _loyaltyManagerJITEvent;
                do
                {
                    oldHandler = currentHandler;
                    LoyaltyManagerJITDelegate newHandler = (LoyaltyManagerJITDelegate)Delegate.Remove(oldHandler, value);
                    currentHandler = Interlocked.CompareExchange<LoyaltyManagerJITDelegate>(ref _loyaltyManagerJITEvent, newHandler, oldHandler);
                } while (currentHandler != oldHandler);
            }
        }

        /// <summary>
        /// This event uses the same compare-exchange retry loop as LoyaltyMessageEvent.
        /// </summary>
        public event LoyaltyCheckChangedDelegate LoyaltyCheckChangedEvent
        {
            add
            {
                LoyaltyCheckChangedDelegate oldHandler;
                LoyaltyCheckChangedDelegate currentHandler = _loyaltyCheckChangedEvent;
                do
                {
                    oldHandler = currentHandler;
                    LoyaltyCheckChangedDelegate newHandler = (LoyaltyCheckChangedDelegate)Delegate.Combine(oldHandler, value);
                    currentHandler = Interlocked.CompareExchange<LoyaltyCheckChangedDelegate>(ref _loyaltyCheckChangedEvent, newHandler, oldHandler);
                } while (currentHandler != oldHandler);
            }
            remove
            {
                LoyaltyCheckChangedDelegate oldHandler;
                LoyaltyCheckChangedDelegate currentHandler = _loyaltyCheckChangedEvent;
                do
                {
                    oldHandler = currentHandler;
                    LoyaltyCheckChangedDelegate newHandler = (LoyaltyCheckChangedDelegate)Delegate.Remove(oldHandler, value);
                    currentHandler = Interlocked.CompareExchange<LoyaltyCheckChangedDelegate>(ref _loyaltyCheckChangedEvent, newHandler, oldHandler);
                } while (currentHandler != oldHandler);
            }
        }

        /// <summary>
        /// This event uses the same compare-exchange retry loop as LoyaltyMessageEvent.
        /// </summary>
        public event LoyaltyVoucherPrintDelegate LoyaltyVoucherPrintEvent
        {
            add
            {
                LoyaltyVoucherPrintDelegate oldHandler;
                LoyaltyVoucherPrintDelegate currentHandler = _loyaltyVoucherPrintEvent;
                do
                {
                    oldHandler = currentHandler;
                    LoyaltyVoucherPrintDelegate newHandler = (LoyaltyVoucherPrintDelegate)Delegate.Combine(oldHandler, value);
                    currentHandler = Interlocked.CompareExchange<LoyaltyVoucherPrintDelegate>(ref _loyaltyVoucherPrintEvent, newHandler, oldHandler);
                } while (currentHandler != oldHandler);
            }
            remove
            {
                LoyaltyVoucherPrintDelegate oldHandler;
                LoyaltyVoucherPrintDelegate currentHandler = _loyaltyVoucherPrintEvent;
                do
                {
                    oldHandler = currentHandler;
                    LoyaltyVoucherPrintDelegate newHandler = (LoyaltyVoucherPrintDelegate)Delegate.Remove(oldHandler, value);
                    currentHandler = Interlocked.CompareExchange<LoyaltyVoucherPrintDelegate>(ref _loyaltyVoucherPrintEvent, newHandler, oldHandler);
                } while (currentHandler != oldHandler);
            }
        }

        /// <summary>
        /// Created once per instance. Since there is one instance per AppDomain, Ping returns the
        /// same Guid until the process restarts, and a client that sees a different value is
        /// talking to a new instance.
        /// </summary>
        private Guid _ping = Guid.NewGuid();

        /// <summary>
        /// The constructor is private, so the only instance comes from Nested.
        /// </summary>
        private ZallenixHandHeldDeviceLoyaltyInterface()
        {
            Debout.Write(LogSeverityLevel.Info, "....................................................");
            Debout.Write(LogSeverityLevel.Info, "ZallenixHandHeldDeviceLoyaltyInterface created");
            Debout.Write(LogSeverityLevel.Info, "");
        }

        public Guid Ping()
        {
            return _ping;
        }

        /// <summary>
        /// Fetched again on each access, never cached. It returns null when no handler is bound or
        /// when GetLoyaltyBusinessLogic throws. Callers dereference it directly, so a null becomes
        /// a NullReferenceException inside their own try blocks.
        /// </summary>
        private CashierActivity BusinessObject
        {
            get
            {
                try
                {
                    if (_alohaActivity != null)
                    {
                        return _alohaActivity.GetLoyaltyBusinessLogic();
                    }
                    else
                    {
                        Debout.Write("BusinessObject returning null for _alohaActivity object");
                        return null;
                    }

                }
                catch (Exception ex)
                {
                    Debout.WriteException("BusinessObject", ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Refuses the assignment if the check already carries a card number, and returns a
        /// readable error. Otherwise it sends an assign message, copies the reply into the result
        /// and, only on approval, writes the card onto the check and adds an item. Any exception
        /// produces ApprovalStatus false with the other fields at their defaults.
        /// </summary>
        public DaltaDex.AssignResult AssignCard(int terminalId, int employeeId, int checkId, int seatNum, string cardNumber)
        {
            var result = new DaltaDex.AssignResult();
            try
            {
                // The card number is masked before logging, while a null or empty value is logged
                // as it is.
                Debout.Write("ZallenixHandHeldDeviceLoyaltyInterface.AssignCard called with - terminalId={0}, employeeId={1}, checkId={2}, seatNum={3}, cardNumber={4}", terminalId, employeeId, checkId, seatNum, string.IsNullOrEmpty(cardNumber) ? cardNumber : TelteBex.Utils.MaskCreditCardNumber(cardNumber));
                // Each BusinessObject read here calls GetLoyaltyBusinessLogic again.
                var session = BusinessObject.GetSessionFromCheck(terminalId, checkId);
                var alreadyExistingCard = BusinessObject.GetAccountNumberFromCheck(checkId);

                //if this check already has a stubs card on it, return an error to the hand held device
                if (!string.IsNullOrEmpty(alreadyExistingCard))
                {
                    string alreadyMaskedCardNumber = TelteBex.Utils.MaskCreditCardNumber(alreadyExistingCard);
                    string newMaskedCardNumber = TelteBex.Utils.MaskCreditCardNumber(cardNumber);
                    string humanReadableCheckId = Convert.ToString(TelteBex.Utils.GetHumanReadableId(checkId));
                    string errorMessage = String.Format("The BRARETEC stubs card {0} is currently assigned to the check {1}\nPlease delete that item from check to assign card {2}", alreadyMaskedCardNumber, humanReadableCheckId, newMaskedCardNumber);

                    result.ApprovalStatus = false;
                    result.ResponseText = errorMessage;
                    return result;
                }

                var assignMsg = new AlviNor.Messages.AssignMessage();
                // The AssignMessage created above is replaced through the out parameter, so only
                // the returned one is read.
                BusinessObject.SendAssignMessage(terminalId, checkId, cardNumber, employeeId, session, out assignMsg);

                result.ApprovalStatus = assignMsg.ApprovalStatus;
                result.ResponseText = assignMsg.ResponseText;
                result.TerminalID = assignMsg.TerminalID;
                result.TransactionID = assignMsg.TransactionID;
                result.POSTransactionID = assignMsg.POSTransactionID;
                result.AccountStatus = assignMsg.AccountStatus;
                result.MemberName = assignMsg.MemberName;
                // Filled whether or not the assignment was approved.
                result.OpenItemId = BusinessObject.GetOpenItemId();
                
                if (result.ApprovalStatus)
                {
                    //the tran was approved and we must set the card on the check object 
                    //and add an item to the check.
                    BusinessObject.SetCardAttributeOnCheck(checkId, assignMsg.CardNumber);
                    BusinessObject.SetOpenItemOnCheck(terminalId, checkId, assignMsg.CardNumber, seatNum, 0);
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("AssignCard", ex);
                result.ApprovalStatus = false;
            }
            return result;
        }
        
        /// <summary>
        /// A null session, or no bound handler, throws inside the try block; the exception is
        /// logged and swallowed, so the caller gets no signal.
        /// </summary>
        public void SetSessionData(DaltaDex.SessionData session)
        {
            try
            {
                BusinessObject.SetSessionOnCheck(session.CheckId, session);
            }
            catch (Exception ex)
            {
                Debout.WriteException("SetSessionData", ex);
            }
        }

        /// <summary>
        /// Returns null on any failure, including when no handler is bound.
        /// </summary>
        public DaltaDex.SessionData GetSessionData(int terminalId, int checkId)
        {
            try
            {
                return BusinessObject.GetSessionFromCheck(terminalId, checkId);
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetSessionData", ex);
            }
            return null;
        }

        public int GetOpenItemId()
        {
            // -1 is what the caller receives when the lookup throws.
            var itemId = -1;
            try
            {
                itemId = BusinessObject.GetOpenItemId();
                return itemId;
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetOpenItemId", ex);
                return itemId;
            }
        }

        public IList<LoyaltyMember> FindLoyaltyMembers(int termId, int checkId, string memberName, string memberPhone, string memberEmail, int maxResults)
        {
            return null;
        }

        #region Networking
        #region Private

        /// <summary>
        /// Serializes the BeginRemoting and EndRemoting worker threads, so flag checks and channel
        /// changes never interleave.
        /// </summary>
        private static object _remotingLock = new object();

        static private bool _isRemoting = false;
        /// <summary>
        /// Every read and write of this flag in BeginRemoting and EndRemoting happens under
        /// _remotingLock.
        /// </summary>
        static private bool IsRemotingOn { get { return _isRemoting; } set { _isRemoting = value; Debout.Write(LogSeverityLevel.Debug3, "Setting IsRemoting to {0}", _isRemoting); } }

        /// <summary>
        /// Assigned by CreateObject and read by ExposeRemotingObjects.
        /// </summary>
        static private ZallenixHandHeldDeviceLoyaltyInterface _instance = null;

        #endregion

        #region Public
        /// <summary>
        /// Returns at once and does the work on a new foreground thread. Calling it while remoting
        /// is already on only logs a warning.
        /// </summary>
        public void BeginRemoting (AlohaActivityHandler alohaAct)
        {
            Debout.WriteFunctionStart("BeginRemoting");
            Thread t = new Thread(() =>
            {
                lock (_remotingLock)
                {
                    try
                    {
                        if (!IsRemotingOn)
                        {
                            Debout.Write("IsRemotingOn was false, starting remoting");
                            // Channels are created first; if this throws, nothing is published and
                            // the flag stays false. ExposeRemotingObjects catches its own errors,
                            // so the flag is set whenever channel creation succeeds.
                            TelteBex.TwoWaysServerTerminal.CreateChannels(7780, "ZALLENIX_HandHeldLoyalty", true, Debout);
                            ExposeRemotingObjects(alohaAct);
                            IsRemotingOn = true;
                        }
                        else
                        {
                            Debout.Write(LogSeverityLevel.Warning, "IsRemoting was true, not restarting remoting");
                        }
                    }
                    catch (Exception ex)
                    {
                        Debout.WriteException("BeginRemoting", ex);
                    }
                }
            });
            t.Start();
            Debout.WriteFunctionEnd("BeginRemoting");
        }

        private void ExposeRemotingObjects(AlohaActivityHandler alohaAct)
        {
            Debout.WriteFunctionStart("ExposeRemotingObjects");
            try
            {
                // If the singleton already exists, its current handler binding is kept and
                // alohaAct is not applied.
                if (_instance == null)
                {
                    _instance = ZallenixHandHeldDeviceLoyaltyInterface.CreateObject(alohaAct);
            	}
                // The instance is published under the URI
                // "ZallenixHandHeldDeviceLoyaltyInterface.rem".
                TelteBex.TwoWaysServerTerminal.StartServerActivateRemoteObject(_instance, "ZallenixHandHeldDeviceLoyaltyInterface.rem");
            }
            catch (Exception ex)
            {
                Debout.WriteException("ExposeRemotingObjects", ex);
            }
            Debout.WriteFunctionEnd("ExposeRemotingObjects");
        }

        /// <summary>
        /// Unregisters every channel in ChannelServices.RegisteredChannels, not only those that
        /// BeginRemoting created, and does so on a new thread.
        /// </summary>
        public void EndRemoting()
        {
            Debout.WriteFunctionStart("EndRemoting");
            Thread t = new Thread(() =>
            {
                lock (_remotingLock)
                {
                    try
                    {
                        if (IsRemotingOn)
                        {
                            Debout.Write("IsRemotingOn is true, disconnecting");
                            foreach (IChannel ichan in ChannelServices.RegisteredChannels)
                            {
                                ChannelServices.UnregisterChannel(ichan);
                            }
                            // Clearing the flag lets a later BeginRemoting create channels again,
                            // while the singleton and its binding stay in place.
                            IsRemotingOn = false;
                        }
                        else
                        {
                            Debout.Write(LogSeverityLevel.Warning, "IsRemotingOn was false, no need to stop");
                        }
                    }
                    catch (Exception ex)
                    {
                        Debout.WriteException("EndRemoting", ex);
                    }
                }
            });
            t.Start();
            Debout.WriteFunctionEnd("EndRemoting");
        }

        #endregion
        #endregion

        /// <summary>
        /// Holds the lazily built singleton. The empty static constructor stops the type from being
        /// marked beforefieldinit, so the instance is built only when first used.
        /// </summary>
        class Nested
        {
            static Nested()
            {
            }
            internal static readonly ZallenixHandHeldDeviceLoyaltyInterface instance = new global::AlviNor.ZallenixHandHeldDeviceLoyaltyInterface();
        }
    }
}
