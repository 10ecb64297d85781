namespace ObdaTia.LoyaltyProviders.Generic.Tabs
{
    /// <summary>Generic Loyalty Void Loyalty Tab</summary>
    public partial class GenericLoyaltyVoidLoyaltyTab
    {
        #region Constructor

        /// <summary>Initializes a new instance of the GenericLoyaltyVoidLoyaltyTab class.</summary>
        public GenericLoyaltyVoidLoyaltyTab()
        {
            // InitializeComponent loads the XAML. Controls and bindings do not exist before it
            // runs.
            this.InitializeComponent();
        }

        #endregion // Constructor
    }
}
