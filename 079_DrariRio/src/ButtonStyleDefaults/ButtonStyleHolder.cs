namespace ButtonStyleDefaults
{
    using System.Windows.Forms;
    using TelteBex;
    using FancyButton;

    /// <summary>
    /// Holds the button style for Loyalty screens
    /// </summary>
    internal class ButtonStyleHolder
    {
        /// <summary>
        /// Gets or sets the style of button inside this screen
        /// </summary>        
        public static System.Nullable<FancyButton.AlohaFancyButton.FancyButtonStyle> DefaultButtonStyle;
    }
}
