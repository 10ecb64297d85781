namespace ObdaTia.LoyaltyProviders.Generic.Tabs
{
    /// <summary>Generic Loyalty Filter Account Tab</summary>
    public partial class GenericLoyaltyFilterAccountTab
    {
        #region Constructor

        /// <summary>Initializes a new instance of the GenericLoyaltyFilterAccountTab class.</summary>
        public GenericLoyaltyFilterAccountTab()
        {
            // InitializeComponent loads the XAML. Controls and bindings do not exist before it
            // runs.
            this.InitializeComponent();
        }

        #endregion // Constructor
    }
}
