using PosKeypad;

namespace Printing
{
    /// <summary>
    /// Something that can print a receipt for a keypad input field.
    /// </summary>
    internal interface IPrintable
    {
        void PrintReceipt(InputField field);
    }
}
