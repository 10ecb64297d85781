namespace ObdaTia.LoyaltyProviders.Generic.Tabs
{
    /// <summary>Generic Loyalty Connection Details Tab</summary>
    public partial class GenericLoyaltyConnectionDetails
    {
        #region Constructor

        /// <summary>Initializes a new instance of the GenericLoyaltyConnectionDetails class.</summary>
        public GenericLoyaltyConnectionDetails()
        {
            // InitializeComponent loads the XAML. The connection controls and bindings do not
            // exist before it runs.
            this.InitializeComponent();
        }

        #endregion // Constructor
    }
}
