using PosKeypad;

namespace Printing
{
    /// <summary>
    /// The host of keypad input fields, told when a field's value changes.
    /// </summary>
    internal interface IInputFieldHost
    {
        void OnInputChanged(InputField field);
    }
}
