namespace ObdaTia.LoyaltyProviders.Dalrorex.ViewModel
{
    using System.Linq.Expressions;
    using AtgUX;

    /// <summary>Dalrorex Redeem CompsPos ViewModel Class</summary>
    public class RedeemCompsPosVM : PlayerResponseBaseVM
    {
        #region Member Variables

        /// <summary>True if the Redeeem Comp is good, false otherwise</summary>
        private bool _redeemResult = true;

        #endregion // Member Variables

        #region Constructor

        /// <summary>Initializes a new instance of the RedeemCompsPosVM class.</summary>
        public RedeemCompsPosVM()
        {
        }

        #endregion // Constructor

        #region Properties

        /// <summary>Gets or sets a value indicating whether if the Redeemed Comp is Good</summary>
        public bool RedeemResult
        {
            get
            {
                // This defaults to true, so a redeem is reported good until it is unticked. The
                // response type, message and number come from the base class.
                return _redeemResult;
            }

            set
            {
                if (_redeemResult != value)
                {
                    _redeemResult = value;
                    RaisePropertyChanged(() => RedeemResult);
                }
            }
        }
        #endregion // Properties
    }
}
