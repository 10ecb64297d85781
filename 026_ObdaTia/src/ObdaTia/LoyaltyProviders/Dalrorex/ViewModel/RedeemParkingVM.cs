namespace ObdaTia.LoyaltyProviders.Dalrorex.ViewModel
{
    using AtgUX;

    /// <summary>Dalrorex Redeem Parking ViewModel Class </summary>
    public class RedeemParkingVM : BindableObject
    {
        #region Member Variables

        /// <summary>Parking status to display in the View</summary>
        private string _status = "Parking Status";

        /// <summary>Parking status value to return </summary>
        private int _statusCode;

        #endregion // Member Variables

        #region Constructor

        /// <summary>Initializes a new instance of the RedeemParkingVM class.</summary>
        public RedeemParkingVM()
        {
        }

        #endregion // Constructor

        #region Properties

        /// <summary>Gets or sets the Redeem Parking status code</summary>
        public int StatusCode
        {
            get
            {
                // StatusCode starts at 0 and is kept apart from Status. Changing one never changes
                // the other.
                return _statusCode;
            }

            set
            {
                if (_statusCode != value)
                {
                    _statusCode = value;
                    RaisePropertyChanged(() => StatusCode);
                }
            }
        }

        /// <summary>Gets or sets the Redeem Parking status</summary>
        public string Status
        {
            get
            {
                // Status starts as the placeholder "Parking Status" until it is edited.
                return _status;
            }

            set
            {
                if (_status != value)
                {
                    _status = value;
                    RaisePropertyChanged(() => Status);
                }
            }
        }

        #endregion // Properties
    }
}
