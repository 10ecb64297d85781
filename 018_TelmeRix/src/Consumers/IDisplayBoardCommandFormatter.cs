/*
 * Declares the kinds of display board command and a formatter interface that turns one CommandInfo
 * into bytes or into a string.
 */
namespace TelmeRix.Consumers
{
    public enum DisplayBoardCommand
    {
        Start,
        Finish,
        Cancel,
        AddItem,
        AddModifier,
        DeleteItem,
        DeleteModifier,
        UpdateItem,
        UpdateModifier
    }

    public interface IDisplayBoardCommandFormatter
    {
        byte[] Translate(CommandInfo cmd);
        string TranslateCommand(CommandInfo cmd);
    }
}
