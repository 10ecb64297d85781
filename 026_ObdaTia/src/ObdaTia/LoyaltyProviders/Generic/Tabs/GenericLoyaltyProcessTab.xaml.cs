namespace ObdaTia.LoyaltyProviders.Generic.Tabs
{
    /// <summary>Generic Loyalty Process Tab</summary>
    public partial class GenericLoyaltyProcessTab
    {
        #region Constructor

        /// <summary>Initializes a new instance of the GenericLoyaltyProcessTab class.</summary>
        public GenericLoyaltyProcessTab()
        {
            // InitializeComponent loads the XAML. Controls and bindings do not exist before it
            // runs.
            this.InitializeComponent();
        }

        #endregion // Constructor
    }
}
