namespace ObdaTia.LoyaltyProviders.Generic.Tabs
{
    /// <summary>Generic Loyalty Balance Tab</summary>
    public partial class GenericLoyaltyBalanceTab
    {
        #region Constructor

        /// <summary>Initializes a new instance of the GenericLoyaltyBalanceTab class.</summary>
        public GenericLoyaltyBalanceTab()
        {
            // InitializeComponent loads the XAML. Controls and bindings do not exist before it
            // runs.
            this.InitializeComponent();
        }

        #endregion // Constructor
    }
}
