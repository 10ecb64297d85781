using System.Drawing;
using System.Runtime.InteropServices;

namespace RalreTia
{
    /// <summary>
    /// Options class for Message Dialog windows
    /// </summary>
    [ComVisible(false)]
    public class AtgMessageBoxOptions : AtgDialogOptions
    {
        /// <summary>
        /// Default Constructor that sets message dialog with Cancel and Print  options to false
        /// </summary>
        public AtgMessageBoxOptions()
            : base()
        {
            // Both buttons are switched off explicitly so every new message dialog starts with
            // only the confirm button unless a caller turns the others on.
            EnablePrint = false;
            EnableCancel = false;
        }
        
        /// <summary>
        /// Constructor that sets the background and text color, as well as setting message dialog lines 1-5 to provided arguments
        /// </summary>
        /// <param name="backColorARGB">Background Color of Dialog DWORD, NOT A COLOR INDEX</param>
        /// <param name="textColorARGB">Text Color of Dialog DWORD, NOT A COLOR INDEX</param>
        /// <param name="logoFile">Location of logo for dialog png file</param>
        /// <param name="message1">First message line</param>
        /// <param name="message2">Second message line</param>
        /// <param name="message3">Third message line</param>
        /// <param name="message4">Fourth message line</param>
        /// <param name="message5">Fifth message line</param>
        public AtgMessageBoxOptions(int backColorARGB, int textColorARGB, string logoFile, string message1 = null, string message2 = null, string message3 = null, string message4 = null, string message5 = null)
            : base(backColorARGB, textColorARGB, logoFile)
        {
            // Only lines one to five can be given here; MessageLine6 keeps its default of null and
            // must be set through the property afterwards.
            MessageLine1 = message1;
            MessageLine2 = message2;
            MessageLine3 = message3;
            MessageLine4 = message4;
            MessageLine5 = message5;
            // Set after the lines so a dialog built from colours and a logo shows just its message
            // and confirm button by default.
            EnablePrint = false;
            EnableCancel = false;
        }
        
        /// <summary>
        /// Constructor that sets the dialog options from the argument, adn all message dialog lines to be the provided arguments
        /// </summary>
        /// <param name="opts">AtgDialogOptions class with the visual properties of a dialog</param>
        /// <param name="message1">First Message Line</param>
        /// <param name="message2">Second Message Line</param>
        /// <param name="message3">Third Message Line</param>
        /// <param name="message4">Fourth Message Line</param>
        /// <param name="message5">Fifth Message Line</param>
        public AtgMessageBoxOptions(AtgDialogOptions opts, string message1 = null, string message2 = null, string message3 = null, string message4 = null, string message5 = null)
            : base(opts)
        {
            // As in the colour constructor, only five lines are taken; MessageLine6,
            // CancelButtonText and ConfirmButtonText stay null until assigned.
            MessageLine1 = message1;
            MessageLine2 = message2;
            MessageLine3 = message3;
            MessageLine4 = message4;
            MessageLine5 = message5;
            // Print and Cancel are switched off even when the visual options come from another
            // dialog, because the base copy of AtgDialogOptions carries no button settings.
            EnablePrint = false;
            EnableCancel = false;
        }

        /// <summary>
        /// Constructor that takes copies the provided AtgMessageBoxOptions
        /// </summary>
        /// <param name="copy">AtgMessageBoxOptions of message dialog options to copy </param>
        public AtgMessageBoxOptions(AtgMessageBoxOptions copy)
            : base(copy)
        {
            // Copies every message-specific setting, so a copied dialog keeps its button texts,
            // sixth line and Print/Cancel choices, unlike the other constructors, which reset
            // these.
            CancelButtonText = copy.CancelButtonText;
            ConfirmButtonText = copy.ConfirmButtonText;
            MessageLine1 = copy.MessageLine1;
            MessageLine2 = copy.MessageLine2;
            MessageLine3 = copy.MessageLine3;
            MessageLine4 = copy.MessageLine4;
            MessageLine5 = copy.MessageLine5;
            MessageLine6 = copy.MessageLine6;
            EnablePrint = copy.EnablePrint;
            EnableCancel = copy.EnableCancel;
            // BackgroundImage is a reference type, so this copy and the source hold the same Image
            // object; disposing it through one disposes it for the other.
            BackgroundImage = copy.BackgroundImage;
        }

        /// <summary>
        /// Text displayed on Cancel button
        /// </summary>
        public string CancelButtonText { get; set; }
        
        /// <summary>
        /// Text displayed on OK button
        /// </summary>
        public string ConfirmButtonText { get; set; }
        
        /// <summary>
        /// First line of text to be displayed in message dialog
        /// </summary>
        public string MessageLine1 { get; set; }
        
        /// <summary>
        /// Second line of text to be displayed in message dialog
        /// </summary>
        public string MessageLine2 { get; set; }
        
        /// <summary>
        /// Third line of text to be displayed in message dialog
        /// </summary>
        public string MessageLine3 { get; set; }
        
        /// <summary>
        /// Fourth line of text to be displayed in message dialog
        /// </summary>
        public string MessageLine4 { get; set; }
        
        /// <summary>
        /// Fifth line of text to be displayed in message dialog
        /// </summary>
        public string MessageLine5 { get; set; }

        /// <summary>
        /// Sixth line of text to be displayed in message dialog
        /// </summary>
        public string MessageLine6 { get; set; }

        /// <summary>
        /// Determines whether a Print button is added to the bottom of message dialog.
        /// </summary>
        public bool EnablePrint { get; set; }

        /// <summary>
        /// Determines whether a Cancel button is added to the bottom of message dialog.
        /// </summary>
        public bool EnableCancel { get; set; }

        /// <summary>
        /// Sets background image on GenericMessageForm
        /// </summary>
        public Image BackgroundImage { get; set; }
    }
}
