namespace ObdaTia.LoyaltyProviders.Generic.Tabs
{
    /// <summary>Generic Loyalty Finalize Tab</summary>
    public partial class GenericLoyaltyFinalizeTab
    {
        #region Constructor

        /// <summary>Initializes a new instance of the GenericLoyaltyFinalizeTab class.</summary>
        public GenericLoyaltyFinalizeTab()
        {
            // InitializeComponent loads the XAML. Controls and bindings do not exist before it
            // runs.
            this.InitializeComponent();
        }

        #endregion // Constructor
    }
}
