namespace ObdaTia.LoyaltyProviders.Generic.Tabs
{
    /// <summary>Generic Loyalty Activation Tab</summary>
    public partial class GenericLoyaltyActivationTab
    {
        #region Constructor

        /// <summary>Initializes a new instance of the GenericLoyaltyActivationTab class.</summary>
        public GenericLoyaltyActivationTab()
        {
            // InitializeComponent loads the XAML. Controls and bindings do not exist before it
            // runs.
            this.InitializeComponent();
        }

        #endregion // Constructor
    }
}
