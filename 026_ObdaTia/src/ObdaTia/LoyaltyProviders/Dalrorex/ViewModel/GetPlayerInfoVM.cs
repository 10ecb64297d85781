namespace ObdaTia.LoyaltyProviders.Dalrorex.ViewModel
{
    using AtgUX;

    /// <summary>Dalrorex GetPlayerInfo ViewModel Class</summary>
    public class GetPlayerInfoVM : BindableObject
    {
        #region Member Variables

        /// <summary>Whether or not to return a GetPlayerInfo Response</summary>
        private bool _returnGetPlayerInfo = true;

        /// <summary>Customer's account number</summary>
        private string _acct = "111111";

        /// <summary>Customer's First Name</summary>
        private string _firstName = "CustomerFirstName";

        /// <summary>Customer's Last Name</summary>
        private string _lastName = "CustomerLastName";

        /// <summary>Home Telephone</summary>
        private string _homeTelphone = "123-456-7890";

        /// <summary>Home City</summary>
        private string _homeCity = "Plano";

        /// <summary>Home State</summary>
        private string _homeStateName = "Texas";
        #endregion // Member Variables

        #region Constructor

        /// <summary>Initializes a new instance of the GetPlayerInfoVM class.</summary>
        public GetPlayerInfoVM()
        {
        }
        #endregion // Constructor

        #region Properties

        /// <summary>Gets or sets a value indicating whether to return a GetPlayerInfo Response</summary>
        public bool ReturnGetPlayerInfo
        {
            get
            {
                // This defaults to true, so a GetPlayerInfo response is returned unless it is
                // switched off in the view.
                return _returnGetPlayerInfo;
            }

            set
            {
                // Notifications are raised only on a real change, so writing the same value back
                // does not refresh the bindings.
                if (_returnGetPlayerInfo != value)
                {
                    _returnGetPlayerInfo = value;
                    RaisePropertyChanged(() => ReturnGetPlayerInfo);
                }
            }
        }

        /// <summary>Gets or sets the Customer's account number</summary>
        public string Acct
        {
            get
            {
                // The defaults are sample values that the tab shows before any edit.
                return _acct;
            }

            set
            {
                // Strings compare by value, so null and empty count as different and raise a
                // notification.
                if (_acct != value)
                {
                    _acct = value;
                    RaisePropertyChanged(() => Acct);
                }
            }
        }

        /// <summary>Gets or sets the Customer's first name</summary>
        public string FirstName
        {
            get
            {
                return _firstName;
            }

            set
            {
                if (_firstName != value)
                {
                    _firstName = value;
                    RaisePropertyChanged(() => FirstName);
                }
            }
        }

        /// <summary>Gets or sets the Customer's Last name</summary>
        public string LastName
        {
            get
            {
                return _lastName;
            }

            set
            {
                if (_lastName != value)
                {
                    _lastName = value;
                    RaisePropertyChanged(() => LastName);
                }
            }
        }

        /// <summary>Gets or sets the Customer's Home Telphone</summary>
        public string HomeTelephone
        {
            get
            {
                return _homeTelphone;
            }

            set
            {
                if (_homeTelphone != value)
                {
                    _homeTelphone = value;
                    RaisePropertyChanged(() => HomeTelephone);
                }
            }
        }

        /// <summary>Gets or sets the Customer's Home City</summary>
        public string HomeCity
        {
            get
            {
                // The city and state are returned as they are typed. No format is checked here.
                return _homeCity;
            }

            set
            {
                if (_homeCity != value)
                {
                    _homeCity = value;
                    RaisePropertyChanged(() => HomeCity);
                }
            }
        }

        /// <summary>Gets or sets the Customer's Home State</summary>
        public string HomeStateName
        {
            get
            {
                return _homeStateName;
            }

            set
            {
                if (_homeStateName != value)
                {
                    _homeStateName = value;
                    RaisePropertyChanged(() => HomeStateName);
                }
            }
        }

        #endregion // Properties
    }
}
