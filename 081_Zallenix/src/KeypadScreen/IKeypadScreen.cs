using System.Collections.Generic;
using TelteBex;

namespace KeypadScreen
{
    /// <summary>
    /// Keypad screen with position, size and the text lines for the keypad and confirmation.
    /// </summary>
    internal interface IKeypadScreen : ScreenLayout.IScreenElement
    {
        string GetWebServiceUserName();
        string GetWebServicePassword();
        int ScreenTop { get; }
        int ScreenLeft { get; }
        int ScreenWidth { get; }
        int ScreenHeight { get; }
        bool IsInteractive();
        IList<string> KeypadText { get; }
        IList<string> ConfirmationText { get; }
        string GetCarryoverPath();
        /// <summary>
        /// Works out whether the screen is interactive and logs missing service credentials.
        /// </summary>
        void CheckConfiguration(ILogWriter logWriter);
    }
}
