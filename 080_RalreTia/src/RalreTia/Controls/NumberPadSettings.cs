/*
 * Holds button texts and a currency format; the controller labels the Next key with OkButtonText.
 */
using System.Runtime.InteropServices;

namespace RalreTia.Controls
{
    [ComVisible(false)]
    public class NumberPadSettings
    {
        public string OkButtonText { get; set; }
        public string ClearButtonText { get; set; }
        public string CurrencyFormat { get; set; }
    }
}
