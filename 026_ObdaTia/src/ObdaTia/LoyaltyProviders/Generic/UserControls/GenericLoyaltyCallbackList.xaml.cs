namespace ObdaTia.LoyaltyProviders.Generic.UserControls
{
    /// <summary>Generic Loyals callback List UserControl</summary>
    public partial class GenericLoyaltyCallbackList
    {
        #region Constructor

        /// <summary>Initializes a new instance of the GenericLoyaltyCallbackList class.</summary>
        public GenericLoyaltyCallbackList()
        {
            // InitializeComponent loads the XAML. The list and its bindings do not exist before it
            // runs.
            this.InitializeComponent();
        }

        #endregion // Constructor
    }
}
