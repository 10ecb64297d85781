namespace ObdaTia.LoyaltyProviders.Generic.Tabs
{
    /// <summary>Generic Loyalty Assign Tab</summary>
    public partial class GenericLoyaltyAssignTab
    {
        #region Constructor

        /// <summary>Initializes a new instance of the GenericLoyaltyAssignTab class.</summary>
        public GenericLoyaltyAssignTab()
        {
            // InitializeComponent loads the XAML. Controls and bindings do not exist before it
            // runs.
            this.InitializeComponent();
        }

        #endregion // Constructor
    }
}
