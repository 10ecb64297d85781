/*
 * Read-only view of an input line (selection, raw and formatted value, emptiness) plus a
 * change-event signature that passes it along.
 */
using System.Runtime.InteropServices;

namespace Zallenix.Loyalty.Givex.UI.Forms
{
    [ComVisible(false)]
    public interface IInputLine
    {
        bool Selected { get; }
        string Value { get; }
        string FormattedValue { get; }
        bool IsEmpty { get; }
    }

    [ComVisible(false)]
    public delegate void InputChangedEvent(object sender, IInputLine input);
}
