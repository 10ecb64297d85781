/*
 * View model for the generic loyalty simulator. It owns the TCP server and the message handler
 * that answers requests, builds seven tabs and a connection-details control, and exposes the
 * handler's settings for data binding. Almost every property stores nothing of its own: it reads
 * and writes the matching member of the message handler and raises a change notification only on a
 * real change. As a result, the values the tabs bind to live in the same handler object the server
 * calls to answer requests. Listening starts only after the configured IP address parses.
 * ProcessPromoVM is a small bindable item for one promotion.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Controls;
using ObdaTia.Core;
using ObdaTia.LoyaltyProviders.Generic.Tabs;
using AtgUX;

namespace ObdaTia.LoyaltyProviders.Generic.ViewModel
{
    public class GenericLoyaltyVM : LoyaltyVM
    {
        /// <summary>
        /// This constructor passes no main view model and creates no server, message handler, tabs
        /// or connection details; only the other constructor sets those up.
        /// </summary>
        public GenericLoyaltyVM()
            : base(null)
        {
        }

        public GenericLoyaltyVM(MainWindowVM mainVm)
            : base(mainVm)
        {
            // The server receives this view model and reaches the message handler through it for
            // each request.
            _genericLoyaltyServer = new GenericLoyaltyServer(this);
            var gvLoyalty = TelteBex.AtgSettings.Instance.GetLoyaltyServiceProvider("AtgGenericLoyalty");
            if (gvLoyalty != null)
            {
                IpAddress = gvLoyalty.HostIP;
                PortNumber = gvLoyalty.HostPort;
            }
            else
            {
                IpAddress = "127.0.0.1";
                PortNumber = 11034;
            }
            // The handler is created before the tabs because every tab binds to this view model,
            // whose properties read through to the handler.
            _messageHandler = new GenericLoyaltyMessageHandler(this);
            // The connection-details control is created once and bound to this view model;
            // ConnectionDetails returns that same instance every time.
            _connectionDetails = new GenericLoyaltyConnectionDetails
            {
                DataContext = this
            };
            CreateLoyaltyTabControls();
        }

        /// <summary>
        /// Filled once by CreateLoyaltyTabControls and exposed as-is, so callers receive the tabs
        /// in the order they were added.
        /// </summary>
        private readonly List<LoyaltyTab> _loyaltyTabs = new List<LoyaltyTab>();
        public override IEnumerable<LoyaltyTab> LoyaltyTabs
        {
            get { return _loyaltyTabs; }
        }

        private readonly UserControl _connectionDetails;
        public override UserControl ConnectionDetails
        {
            get { return _connectionDetails; }
        }

        /// <summary>
        /// Backing field for IsRunning; StartListening sets it to true before starting the server.
        /// </summary>
        private bool _isRunning;
        public override void StartListening()
        {
            IPAddress ip;
            // An address that does not parse as an IP literal, such as a host name, does not start
            // the server; the error is reported with AddHostMessage instead, and IsRunning keeps
            // its value.
            if (IPAddress.TryParse(IpAddress, out ip))
            {
                // IsRunning becomes true before Start is called.
                IsRunning = true;
                _genericLoyaltyServer.Start(ip, PortNumber);
            }
            else
            {
                AddHostMessage(HostMessageVM.HostMessageType.Error, "Could not parse the IP Address",
                               "Could not parse address", IpAddress);
            }
        }

        public override void StopListening()
        {
            // This only stops the server and leaves IsRunning unchanged; its internal setter lets
            // other code in this assembly clear it.
            _genericLoyaltyServer.Stop();
        }

        public override bool IsRunning
        {
            get { return _isRunning; }
            internal set
            {
                // Nothing is raised when the value is unchanged; on a change,
                // RaiseCommandPropertyChanged is called in addition to the usual property
                // notification.
                if (_isRunning != value)
                {
                    _isRunning = value;
                    RaisePropertyChanged(() => IsRunning);
                    RaiseCommandPropertyChanged();
                }
            }
        }

        private string _ipAddress;
        public string IpAddress
        {
            get { return _ipAddress; }
            set
            {
                // Assigning the same string again raises no notification.
                if (_ipAddress != value)
                {
                    _ipAddress = value;
                    RaisePropertyChanged(() => IpAddress);
                }
            }
        }

        private int _portNumber;
        public int PortNumber
        {
            // No range check is done here; the value goes unchanged to the server's Start.
            get { return _portNumber; }
            set
            {
                if (_portNumber != value)
                {
                    _portNumber = value;
                    RaisePropertyChanged(() => PortNumber);
                }
            }
        }

        #region implementation

        private readonly GenericLoyaltyMessageHandler _messageHandler;
        private readonly GenericLoyaltyServer _genericLoyaltyServer;

        /// <summary>
        /// Seven tabs are created in a fixed order, each with this view model as its DataContext,
        /// so all tabs bind to the same state.
        /// </summary>
        private void CreateLoyaltyTabControls()
        {
            _loyaltyTabs.Add(new LoyaltyTab("Activation", new GenericLoyaltyActivationTab { DataContext = this }));
            _loyaltyTabs.Add(new LoyaltyTab("Assign", new GenericLoyaltyAssignTab { DataContext = this }));
            _loyaltyTabs.Add(new LoyaltyTab("Balance", new GenericLoyaltyBalanceTab { DataContext = this }));
            _loyaltyTabs.Add(new LoyaltyTab("Process", new GenericLoyaltyProcessTab { DataContext = this }));
            _loyaltyTabs.Add(new LoyaltyTab("Void", new GenericLoyaltyVoidLoyaltyTab { DataContext = this }));
            _loyaltyTabs.Add(new LoyaltyTab("Finalize", new GenericLoyaltyFinalizeTab { DataContext = this }));
            _loyaltyTabs.Add(new LoyaltyTab("FilterAccounts/MemberLookup", new GenericLoyaltyFilterAccountTab { DataContext = this }));
        }

        /// <summary>
        /// This is the path the server uses to reach the handler when it processes a request.
        /// </summary>
        public GenericLoyaltyMessageHandler MessageHandler
        {
            get { return _messageHandler; }
        }

        /// <summary>
        /// Like the properties below, this stores nothing in the view model; the value lives in the
        /// message handler. A notification is raised only when the value is set through this
        /// property, not when the handler's member is changed directly.
        /// </summary>
        public bool BlockProcessing
        {
            get { return _messageHandler.BlockProcessing; }
            set
            {
                if (_messageHandler.BlockProcessing != value)
                {
                    _messageHandler.BlockProcessing = value;
                    RaisePropertyChanged(() => BlockProcessing);
                }
            }
        }

        public bool ReturnLoyaltyActivation
        {
            get { return _messageHandler.ReturnLoyaltyActivation; }
            set
            {
                if (_messageHandler.ReturnLoyaltyActivation != value)
                {
                    _messageHandler.ReturnLoyaltyActivation = value;
                    RaisePropertyChanged(() => ReturnLoyaltyActivation);
                }
            }
        }

        public bool LoyaltyActivationApprovalStatus
        {
            get { return _messageHandler.LoyaltyActivationApprovalStatus; }
            set
            {
                if (_messageHandler.LoyaltyActivationApprovalStatus != value)
                {
                    _messageHandler.LoyaltyActivationApprovalStatus = value;
                    RaisePropertyChanged(() => LoyaltyActivationApprovalStatus);
                }
            }
        }

        public string LoyaltyActivationCardNumber
        {
            get { return _messageHandler.LoyaltyActivationCardNumber; }
            set
            {
                if (_messageHandler.LoyaltyActivationCardNumber != value)
                {
                    _messageHandler.LoyaltyActivationCardNumber = value;
                    RaisePropertyChanged(() => LoyaltyActivationCardNumber);
                }
            }
        }

        public string LoyaltyActivationResponseText
        {
            get { return _messageHandler.LoyaltyActivationResponseText; }
            set
            {
                if (_messageHandler.LoyaltyActivationResponseText != value)
                {
                    _messageHandler.LoyaltyActivationResponseText = value;
                    RaisePropertyChanged(() => LoyaltyActivationResponseText);
                }
            }
        }

        public double LoyaltyActivationBalance
        {
            get { return _messageHandler.LoyaltyActivationBalance; }
            set
            {
                // Doubles are compared with a tolerance of 0.0001: setting 5.00005 over 5.0
                // differs by 0.00005, so the value is neither stored nor announced, while 5.001 is
                // stored.
                if (Math.Abs(_messageHandler.LoyaltyActivationBalance - value) > .0001)
                {
                    _messageHandler.LoyaltyActivationBalance = value;
                    RaisePropertyChanged(() => LoyaltyActivationBalance);
                }
            }
        }

        /// <summary>
        /// Callback collections have no setter and return the handler's own instance, so bindings
        /// see the handler's contents directly.
        /// </summary>
        public GenericLoyaltyCallbackCollectionVM ActivationCallbacks
        {
            get { return _messageHandler.ActivationCallbacks; }
        }

        public bool ReturnAssignMessage
        {
            get { return _messageHandler.ReturnAssignMessage; }
            set
            {
                if (_messageHandler.ReturnAssignMessage != value)
                {
                    _messageHandler.ReturnAssignMessage = value;
                    RaisePropertyChanged(() => ReturnAssignMessage);
                }
            }
        }

        public bool AccountInGoodStanding
        {
            get { return _messageHandler.AccountInGoodStanding; }
            set
            {
                if (_messageHandler.AccountInGoodStanding != value)
                {
                    _messageHandler.AccountInGoodStanding = value;
                    RaisePropertyChanged(() => AccountInGoodStanding);
                }
            }
        }

        public bool AssignApprovalStatus
        {
            get { return _messageHandler.AssignApprovalStatus; }
            set
            {
                if (_messageHandler.AssignApprovalStatus != value)
                {
                    _messageHandler.AssignApprovalStatus = value;
                    RaisePropertyChanged(() => AssignApprovalStatus);
                }
            }
        }

        public string MemberName
        {
            get { return _messageHandler.MemberName; }
            set
            {
                if (_messageHandler.MemberName != value)
                {
                    _messageHandler.MemberName = value;
                    RaisePropertyChanged(() => MemberName);
                }
            }
        }

        public bool AddVoucherText
        {
            get { return _messageHandler.AddVoucherText; }
            set
            {
                if (_messageHandler.AddVoucherText != value)
                {
                    _messageHandler.AddVoucherText = value;
                    RaisePropertyChanged(() => AddVoucherText);
                }
            }
        }

        public string VoucherText
        {
            get { return _messageHandler.VoucherText; }
            set
            {
                if (_messageHandler.VoucherText != value)
                {
                    _messageHandler.VoucherText = value;
                    RaisePropertyChanged(() => VoucherText);
                }
            }
        }

        public GenericLoyaltyCallbackCollectionVM AssignCallbacks
        {
            get { return _messageHandler.AssignCallbacks; }
        }

        public bool ReturnBalanceInquiryMessage
        {
            get { return _messageHandler.ReturnBalanceInquiryMessage; }
            set
            {
                if (_messageHandler.ReturnBalanceInquiryMessage != value)
                {
                    _messageHandler.ReturnBalanceInquiryMessage = value;
                    RaisePropertyChanged(() => ReturnBalanceInquiryMessage);
                }
            }
        }

        public double Balance
        {
            get { return _messageHandler.Balance; }
            set
            {
                // Uses the same 0.0001 tolerance as LoyaltyActivationBalance, so very small edits
                // to the balance are dropped.
                if (Math.Abs(_messageHandler.Balance - value) > .0001)
                {
                    _messageHandler.Balance = value;
                    RaisePropertyChanged(() => Balance);
                }
            }
        }

        public bool BalanceApprovalStatus
        {
            get { return _messageHandler.BalanceApprovalStatus; }
            set
            {
                if (_messageHandler.BalanceApprovalStatus != value)
                {
                    _messageHandler.BalanceApprovalStatus = value;
                    RaisePropertyChanged(() => BalanceApprovalStatus);
                }
            }
        }

        public string BalanceResponseText
        {
            get { return _messageHandler.BalanceResponseText; }
            set
            {
                if (_messageHandler.BalanceResponseText != value)
                {
                    _messageHandler.BalanceResponseText = value;
                    RaisePropertyChanged(() => BalanceResponseText);
                }
            }
        }

        public bool ReturnProcessMessage
        {
            get { return _messageHandler.ReturnProcessMessage; }
            set
            {
                if (_messageHandler.ReturnProcessMessage != value)
                {
                    _messageHandler.ReturnProcessMessage = value;
                    RaisePropertyChanged(() => ReturnProcessMessage);
                }
            }
        }

        public bool ProcessApprovalStatus
        {
            get { return _messageHandler.ProcessApprovalStatus; }
            set
            {
                if (_messageHandler.ProcessApprovalStatus != value)
                {
                    _messageHandler.ProcessApprovalStatus = value;
                    RaisePropertyChanged(() => ProcessApprovalStatus);
                }
            }
        }

        public string ProcessResponseText
        {
            get { return _messageHandler.ProcessResponseText; }
            set
            {
                if (_messageHandler.ProcessResponseText != value)
                {
                    _messageHandler.ProcessResponseText = value;
                    RaisePropertyChanged(() => ProcessResponseText);
                }
            }
        }

        /// <summary>
        /// The promo list is the handler's own collection; items are ProcessPromoVM instances.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ProcessPromoVM> ProcessPromos
        {
            get { return _messageHandler.ProcessPromos; }
        }

        public ProcessPromoVM CurrentProcessPromo
        {
            get { return _messageHandler.CurrentProcessPromo; }
            set
            {
                // Compared by reference, so assigning a different ProcessPromoVM with the same Id
                // and Name still counts as a change.
                if (_messageHandler.CurrentProcessPromo != value)
                {
                    _messageHandler.CurrentProcessPromo = value;
                    RaisePropertyChanged(() => CurrentProcessPromo);
                }
            }
        }

        public GenericLoyaltyCallbackCollectionVM ProcessCallbacks
        {
            get { return _messageHandler.ProcessCallbacks; }
        }

        public bool ReturnVoidLoyaltyMessage
        {
            get { return _messageHandler.ReturnVoidLoyaltyMessage; }
            set
            {
                if (_messageHandler.ReturnVoidLoyaltyMessage != value)
                {
                    _messageHandler.ReturnVoidLoyaltyMessage = value;
                    RaisePropertyChanged(() => ReturnVoidLoyaltyMessage);
                }
            }
        }

        public bool VoidLoyaltyApprovalStatus
        {
            get { return _messageHandler.VoidLoyaltyApprovalStatus; }
            set
            {
                if (_messageHandler.VoidLoyaltyApprovalStatus != value)
                {
                    _messageHandler.VoidLoyaltyApprovalStatus = value;
                    RaisePropertyChanged(() => VoidLoyaltyApprovalStatus);
                }
            }
        }

        public string VoidLoyaltyResponseText
        {
            get { return _messageHandler.VoidLoyaltyResponseText; }
            set
            {
                if (_messageHandler.VoidLoyaltyResponseText != value)
                {
                    _messageHandler.VoidLoyaltyResponseText = value;
                    RaisePropertyChanged(() => VoidLoyaltyResponseText);
                }
            }
        }

        public bool ReturnFinalizeMessage
        {
            get { return _messageHandler.ReturnFinalizeMessage; }
            set
            {
                if (_messageHandler.ReturnFinalizeMessage != value)
                {
                    _messageHandler.ReturnFinalizeMessage = value;
                    RaisePropertyChanged(() => ReturnFinalizeMessage);
                }
            }
        }

        public bool FinalizeApprovalStatus
        {
            get { return _messageHandler.FinalizeApprovalStatus; }
            set
            {
                if (_messageHandler.FinalizeApprovalStatus != value)
                {
                    _messageHandler.FinalizeApprovalStatus = value;
                    RaisePropertyChanged(() => FinalizeApprovalStatus);
                }
            }
        }

        public string FinalizeResponseText
        {
            get { return _messageHandler.FinalizeResponseText; }
            set
            {
                if (_messageHandler.FinalizeResponseText != value)
                {
                    _messageHandler.FinalizeResponseText = value;
                    RaisePropertyChanged(() => FinalizeResponseText);
                }
            }
        }

        public bool ReturnFilterAccountMessage
        {
            get { return _messageHandler.ReturnFilterAccountMessage; }
            set
            {
                if (_messageHandler.ReturnFilterAccountMessage != value)
                {
                    _messageHandler.ReturnFilterAccountMessage = value;
                    RaisePropertyChanged(() => ReturnFilterAccountMessage);
                }
            }
        }

        /// <summary>
        /// Returns the handler's account collection directly, with no setter and no notification of
        /// its own.
        /// </summary>
        public GenericLoyaltyAccountCollectionVM Accounts
        {
            get { return _messageHandler.Accounts; }
        }
        #endregion
    }

    public class ProcessPromoVM : BindableObject
    {
        /// <summary>
        /// DiscountAmount starts at 1; because the field starts at 0, the setter sees a difference
        /// of 1, stores the value and raises a notification.
        /// </summary>
        public ProcessPromoVM(int id, string name)
        {
            Id = id;
            Name = name;
            DiscountAmount = 1;
        }

        /// <summary>
        /// Name and Id can only be set in the constructor, so a promo's identity is fixed once
        /// created.
        /// </summary>
        public string Name { get; private set; }
        public int Id { get; private set; }

        private double _discountAmount;
        public double DiscountAmount
        {
            get { return _discountAmount; }
            set
            {
                if (Math.Abs(_discountAmount - value) > .0001)
                {
                    _discountAmount = value;
                    RaisePropertyChanged(() => DiscountAmount);
                }
            }
        }
    }
}
