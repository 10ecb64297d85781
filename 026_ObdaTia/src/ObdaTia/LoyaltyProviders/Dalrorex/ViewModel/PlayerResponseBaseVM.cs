namespace ObdaTia.LoyaltyProviders.Dalrorex.ViewModel
{
    using AtgUX;

    /// <summary>Dalrorex Player Response View Model Class</summary>
    public abstract class PlayerResponseBaseVM : BindableObject
    {
        #region Member Variables

        /// <summary>Message to return in the response</summary>
        private string _responseMessage = "Default Message";

        /// <summary>Response type to return</summary>
        private ResponseType _responseType;

        /// <summary>Response number to return</summary>
        private int _responseNo;
        #endregion // Member Variables

        #region Properties

        /// <summary>Gets or sets the response type to return</summary>
        public ResponseType ResponseType
        {
            get
            {
                // The field is never initialised, so ResponseType starts at the enum's zero value,
                // and ResponseNo starts at 0.
                return _responseType;
            }

            set
            {
                // The notification fires only when the value changes, so the view is not refreshed
                // by repeated equal writes.
                if (_responseType != value)
                {
                    _responseType = value;
                    RaisePropertyChanged(() => this.ResponseType);
                }
            }
        }

        /// <summary>Gets or sets the message to return in the response</summary>
        public string ResponseMessage
        {
            get
            {
                return _responseMessage;
            }

            set
            {
                if (_responseMessage != value)
                {
                    _responseMessage = value;
                    RaisePropertyChanged(() => ResponseMessage);
                }
            }
        }

        /// <summary>Gets or sets the response number</summary>
        public int ResponseNo
        {
            get
            {
                return _responseNo;
            }

            set
            {
                if (_responseNo != value)
                {
                    _responseNo = value;
                    RaisePropertyChanged(() => this.ResponseNo);
                }
            }
        }

        #endregion // Properties

        #region Methods

        /// <summary>Player response to return per a Dalrorex Refresh Player Info or Account Query</summary>
        /// <returns>The player response to return</returns>
        public PlayerResponse GetPlayerResponse()
        {
            // A new PlayerResponse is built on each call from the current values. Edits made in
            // the view between calls show in the next response, and the returned object is not
            // tied to this view model.
            return new PlayerResponse()
            {
                responseType = this.ResponseType,
                responseMessage = this.ResponseMessage,
                responseNo = this.ResponseNo
            };
        }

        #endregion // Methods
    }
}
