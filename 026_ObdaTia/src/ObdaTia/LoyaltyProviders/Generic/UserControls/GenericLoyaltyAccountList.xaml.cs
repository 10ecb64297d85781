namespace ObdaTia.LoyaltyProviders.Generic.UserControls
{
    /// <summary>Generic Loyals Account List UserControl</summary>
    public partial class GenericLoyaltyAccountList
    {
        #region Constructor

        /// <summary>Initializes a new instance of the GenericLoyaltyAccountList class.</summary>
        public GenericLoyaltyAccountList()
        {
            // InitializeComponent loads the XAML. The list and its bindings do not exist before it
            // runs.
            this.InitializeComponent();
        }

        #endregion // Constructor
    }
}
