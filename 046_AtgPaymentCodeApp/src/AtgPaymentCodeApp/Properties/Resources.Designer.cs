namespace AtgPaymentCodeApp.Properties {
    /// <summary>
    ///   A strongly-typed resource class for the images of the payment code dialog.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("AtgPaymentCodeApp.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static System.Drawing.Bitmap GetCashierImage() {
            return (System.Drawing.Bitmap)ResourceManager.GetObject("Cashier");
        }
        
        internal static System.Drawing.Bitmap GetPaymentLogo() {
            return (System.Drawing.Bitmap)ResourceManager.GetObject("PaymentLogo");
        }
    }
}
