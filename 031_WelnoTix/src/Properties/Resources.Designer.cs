namespace WelnoTix.Properties {
    /// <summary>
    ///   A strongly-typed resource class for the promo screen's scroll button images.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("WelnoTix.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static System.Drawing.Bitmap scrup {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("scrup"); }
        }
        
        internal static System.Drawing.Bitmap scrdown {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("scrdown"); }
        }
        
        internal static System.Drawing.Bitmap btnScrollPageDown_BackgroundImage {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btnScrollPageDown_BackgroundImage"); }
        }
    }
}
