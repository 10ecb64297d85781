namespace ObdaTia.LoyaltyProviders.Dalrorex.ViewModel
{
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Description;
    using System.Windows.Controls;
    using TelteBex;
    using TelteBex.Config.Loyalty;
    using ObdaTia.Core;
    using ObdaTia.LoyaltyProviders.Dalrorex.Tabs;

    /// <summary>Dalrorex Loyalty ViewModel Class</summary>
    public class DalrorexLoyaltyVM : LoyaltyVM
    {
        #region Member Variables

        /// <summary>List of Loyalty Tabs specific to Dalrorex</summary>
        private readonly List<LoyaltyTab> _loyaltyTabs = new List<LoyaltyTab>();

        /// <summary>Specific Dalrorex Connection Details</summary>
        private UserControl _connectionDetails;

        /// <summary>Dalrorex Loyalty provider Service</summary>
        private readonly OneCard_AlohaService _ballyServer;

        /// <summary>Host for the provider service</summary>
        private ServiceHost _dalrorexHost;

        /// <summary>Denotes if the service is running</summary>
        private bool _isRunning;

        /// <summary>Hosting URL to indicate which Porvider Service to expose</summary>
        private readonly string _hostURL;

        /// <summary>Dalrorex GetPlayerInfo ViewModel</summary>
        private readonly GetPlayerInfoVM _getPlayerInfoVM;

        /// <summary>Dalrorex RedeemCompsPos ViewModel</summary>
        private readonly RedeemCompsPosVM _redeemCompsPosVM;

        /// <summary>Dalrorex RedeemParking ViewModel</summary>
        private readonly RedeemParkingVM _redeemParkingVM;

        #endregion // Member Variables

        #region Constructor

        /// <summary>Initializes a new instance of the DalrorexLoyaltyVM class.</summary>
        /// <param name="mainWindow">The main LoyaltyHost View Model</param>
        public DalrorexLoyaltyVM(MainWindowVM mainWindow)
            : base(mainWindow)
        {
            // The provider entry is looked up by the name "Dalrorex", and its HostURL is read once
            // here. A later change to the setting takes effect only in a new view model.
            LoyaltyProviderItem loyaltyProvider = AtgSettings.Instance.GetLoyaltyServiceProvider("Dalrorex");
            _hostURL = loyaltyProvider.HostURL;

            // populate the connection details specific to Dalrorex
            _connectionDetails = new DalrorexLoyaltyConnectionDetails { DataContext = this };

            // The service gets this view model so it can read the hand-set answers from the tab
            // view models. Hosting an instance requires the service class to be marked
            // InstanceContextMode.Single, or Open throws.
            _ballyServer = new OneCard_AlohaService(this);

            _getPlayerInfoVM = new GetPlayerInfoVM();
            // Tabs appear in the order they are added to the list.
            _loyaltyTabs.Add(new LoyaltyTab("GetPlayerInfo", new GetPlayerInfo() { DataContext = _getPlayerInfoVM }));

            _redeemCompsPosVM = new RedeemCompsPosVM();
            _loyaltyTabs.Add(new LoyaltyTab("RedeemCompPos", new RedeemCompsPos { DataContext = _redeemCompsPosVM }));

            _redeemParkingVM = new RedeemParkingVM();
            _loyaltyTabs.Add(new LoyaltyTab("RedeemParking", new RedeemParking() { DataContext = _redeemParkingVM }));
        }

        #endregion // Constructor

        #region Properties

        /// <summary>Gets the Tabs specific to Dalrorex</summary>
        public override IEnumerable<LoyaltyTab> LoyaltyTabs
        {
            get { return _loyaltyTabs; }
        }

        /// <summary>Gets the connection details data context</summary>
        public override UserControl ConnectionDetails
        {
            get { return _connectionDetails; }
        }

        /// <summary>Gets the hosting URL to indicate which Provider Service to expose</summary>
        public string HostURL
        {
            get { return _hostURL; }
        }

        /// <summary>Gets the Dalrorex GetPlayerInfo ViewModel</summary>
        public GetPlayerInfoVM GetPlayerInfo
        {
            get { return _getPlayerInfoVM; }
        }

        /// <summary>Gets the Dalrorex RedeemCompsPos ViewModel</summary>
        public RedeemCompsPosVM RedeemCompsPos
        {
            get { return _redeemCompsPosVM; }
        }

        /// <summary>Gets the Dalrorex RedeemParking ViewModel</summary>
        public RedeemParkingVM RedeemParking
        {
            get { return _redeemParkingVM; }
        }

        /// <summary>Gets a value indicating whether if the service is running</summary>
        public override bool IsRunning
        {
            get { return _isRunning; }
            // The internal setter changes only the flag and never opens or closes the host.
            internal set { _isRunning = value; }
        }

        #endregion // Properties

        #region Methods

        /// <summary>Starts the listening service with the appropriate endpoints</summary>
        public override void StartListening()
        {
            // The flag is set only once the host is open. If parsing the Uri or opening the host
            // throws, IsRunning stays false.
            LogHandler.Debout.Write("Starting Dalrorex ServiceHost with URL: {0}", HostURL);

            // System.Uri throws UriFormatException for a malformed or relative HostURL.
            var baseAddress = new System.Uri(this.HostURL);

            // Create the ServiceHost.
            this._dalrorexHost = new ServiceHost(this._ballyServer, baseAddress);

            // Enable metadata publishing.
            var smb = new ServiceMetadataBehavior { HttpGetEnabled = true };
            // Exported metadata uses WS-Policy 1.5.
            smb.MetadataExporter.PolicyVersion = PolicyVersion.Policy15;

            // HttpGetEnabled with no HttpGetUrl needs an http base address. Without one, Open
            // throws.
            this._dalrorexHost.Description.Behaviors.Add(smb);
            // Open the ServiceHost to start listening for messages. Since
            // no endpoints are explicitly configured, the runtime will create
            // one endpoint per base address for each service contract implemented
            // by the service.
            this._dalrorexHost.Open();
            _isRunning = true;
        }

        /// <summary>Stops the listening service</summary>
        public override void StopListening()
        {
            _isRunning = false;
            // StartListening must have run first, because _dalrorexHost is null until then.
            this._dalrorexHost.Close();
        }

        #endregion // Methods
    }
}
