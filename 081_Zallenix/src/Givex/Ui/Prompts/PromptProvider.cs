/*
 * Builds the number-pad, mobile-ID entry and yes/no confirmation dialogs for the Givex prompts.
 * Each dialog is constructed inside a delegate passed to SynchronizationContext.Send, which runs
 * it and blocks until it finishes, so the caller gets the finished form back directly. Position
 * and size come from the keypad screen settings through GetGivexFormsOptions. When the settings
 * report a non-interactive screen, forms get an empty size and ShowForm leaves their background
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Zallenix.Loyalty.Givex.UI.Forms;
using RalreTia;
using FancyButton;
using TelteBex;
using DialogFactory;
using KeypadScreen;
using Zallenix.Loyalty.Givex.Views;
using UserInterface;

namespace Givex.Ui.Prompts
{
    internal class PromptProvider : MessageBoxHost<IKeypadScreen>, IDialogFactory, IUserInterface
    {
        public PromptProvider( IKeypadScreen settings, ILogWriter logWriter )
            : base(settings,logWriter)
        {
            SetButtonStyle(FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded);
        }

        /// <summary>
        /// Places forms at the configured screen left and top. They get the full configured screen
        /// size only when interactive, otherwise Size.Empty, and the header lines are passed
        /// through as the form messages.
        /// </summary>
        private GivexFormsOptions GetGivexFormsOptions(IList<string> headerLines)
        {
            var fullScreenSize = new Size(GetSettings().ScreenWidth, GetSettings().ScreenHeight);
            return new GivexFormsOptions
            {
              Location = new Point(GetSettings().ScreenLeft, GetSettings().ScreenTop),
              Size = GetSettings().IsInteractive()? fullScreenSize : Size.Empty,
              Messages = headerLines
            };
        }

        /// <summary>
        /// Ensures callers can always index [0]: a null or empty list becomes a one-element array
        /// holding an empty string, and a non-empty list is returned unchanged.
        /// </summary>
        private static IList<string> SafeHeader( IList<string> headerLines)
        {
          if(headerLines!=null && headerLines.Count>0)
          {
            return headerLines;
          }
          return new string[] {string.Empty};
        }

        public MobileIdNumberPad CreateMobileIdNumberPad(IList<string> headerLines, string inputLineCaption, string confirmButtonText, bool showKeypad)
        {
            // Stays null if construction throws inside the delegate; the exception is only logged,
            // so callers must check for a null result.
            MobileIdNumberPad numberPad = null;
            // Must run before the delegate, which reads headerLines[0] as the pad title.
            headerLines = SafeHeader(headerLines);

            SynchronizationContext.Send(state=>
            {
                try
                {
                    // Only the first header line titles the pad, while GetGivexFormsOptions below
                    // still receives every header line.
                    var options = GetNumberPadOptions( headerLines[0], inputLineCaption );
                    var extendedOptions = new ExtendedNumberPadOptions(options,GetGivexFormsOptions(headerLines))
                    {
                        Extended = {ConfirmButtonText = confirmButtonText},
                        ShowKeypad = showKeypad,
                    };
                    numberPad = new MobileIdNumberPad(extendedOptions, GetLogWriter(), "UserInterfaceProvider::MobileIdNumberPad");
                    numberPad.HideDontClose = true;
                }
                catch (Exception eNumberPad)
                {
                  GetLogWriter().WriteException("CreateMobileIdNumberPad", eNumberPad, "CreateMobileIdNumberPad", 63);
                }
            },null);

            return numberPad;
        }

        public ConfirmDialog CreateConfirmDialog(IList<string> message, string header)
        {
          ConfirmDialog confirmDlg = null;
          // Unlike the two number-pad builders, this one has no try/catch around construction.
          SynchronizationContext.Send(state=>
          {
            var msgBoxOptions = GetMessageBoxOptions(message);
            // The same message lines serve both as the message box text and as the Givex header
            // messages.
            var givexOptions = GetGivexFormsOptions(message);
            msgBoxOptions.ConfirmButtonText = "Yes";
            msgBoxOptions.CancelButtonText = "No";
            msgBoxOptions.GradientStart = GetSettings().GradientStart;
            msgBoxOptions.GradientEnd = GetSettings().GradientStart;
            confirmDlg = new ConfirmDialog(msgBoxOptions, givexOptions, GetLogWriter());
          },null);
          return confirmDlg;
        }

        public NumberPad CreateKeypad(string header, string message)
        {
          // Same pattern as CreateMobileIdNumberPad but without the extended options, so it also
          // returns null after a logged failure.
          NumberPad numberPad = null;
          SynchronizationContext.Send(state=>
          {
            try
            {
              var options = GetNumberPadOptions(header, message);
              numberPad = new NumberPad(options,GetLogWriter(), "UserInterfaceProvider::NumberPad");
              numberPad.HideDontClose = true;
            }
            catch (Exception eNumberPad)
            {
              GetLogWriter().WriteException("CreateNumberPad", eNumberPad, "CreateNumberPad", 106);
            }
          },null);

          return numberPad;
        }

        /// <summary>
        /// takes a screen image replacing the background image of the supplied
        /// form and disposes the previous background image.
        /// </summary>
        /// <param name="form">form to associate the background image with</param>
        public void ShowForm(AtgFormBase form)
        {
          // Non-interactive screens skip the capture, leaving any existing background image in
          // place.
          if( !GetSettings().IsInteractive() )
          {
            return;
          }

          Image oldImage = null;

          try
          {
            // The old image is saved before replacement so the finally block disposes it whether
            // or not the capture succeeds; on failure the background is cleared first, so the form
            // never holds the disposed image.
            oldImage = form.BackgroundImage;
            form.BackgroundImage = TakeScreenImage(form.WindowBounds);
          }
          catch ( Exception exBgImage )
          {
            form.BackgroundImage = null;
            GetLogWriter().WriteException("UpdateBackgroundImage", exBgImage, "UpdateBackgroundImage", 144);
          }
          finally
          {
            if(oldImage!=null)
            {
              oldImage.Dispose();
            }
          }
        }

        /// <summary>
        /// takes the screen image and applies a transparency overlay.
        /// </summary>
        /// <param name="bounds">screen location</param>
        /// <returns>a lightened version of the original screen image</returns>
        private Bitmap TakeScreenImage(Rectangle bounds)
        {
          // The bitmap matches the bounds size and is drawn from its top-left corner, so the
          // captured area lines up with the form.
          var bitmap = new Bitmap(bounds.Width, bounds.Height);
          using(var g = Graphics.FromImage(bitmap))
          {
            g.CopyFromScreen(bounds.X, bounds.Y, 0, 0, bounds.Size);

            // 0.5 (50% transparent)
            using(SolidBrush semi_transparent_brush = new SolidBrush( Color.FromArgb(127, Color.White ) ))
            {
              // draw semi transparent overlay
              g.FillRectangle( semi_transparent_brush, new Rectangle(Point.Empty, bounds.Size) );
            }
          }
          // Ownership passes to the caller; ShowForm stores it as the form background and disposes
          // it on the next replacement.
          return bitmap;
        }
    }
}
