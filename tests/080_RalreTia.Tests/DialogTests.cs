/*
 * Builds each dialog form on the test thread, shows it non-modally and simulates taps by finding
 * controls by name and clicking them. It then pumps the Windows message loop until the dialog
 * raises DialogDone or changes visibility, and checks the values, label texts, colours or pixels
 * left behind. Press and PumpUntil are shared by most tests: Press runs pending messages after
 * every tap so handlers settle in order, and PumpUntil bounds each wait. Other tests paint fancy
 * buttons into bitmaps and read single pixels, check the envelope of a request XML, or swipe a
 * card through a host to see it reach a number pad. Each form is disposed by a using block when
 * its test ends.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AlohaFOHDriver;
using AlohaFOHLib;
using RalreTia;
using RalreTia.Controls.MultiTypeInput;
using TelteBex;
using Xunit;

namespace RalreTia.Tests
{
    /// <summary>
    /// The dialogs are shown on the test thread and driven by pressing their buttons.
    /// </summary>
    public class DialogTests
    {
        /// <summary>
        /// A single logger handed to every dialog built in this class; no test reads what it
        /// writes.
        /// </summary>
        private static readonly ILogWriter Log = new NullLogWriter();

        /// <summary>
        /// Fills only the first field with the given label and type and turns the keypad on; tests
        /// set further labels, types and defaults on the returned object before passing it to a
        /// dialog.
        /// </summary>
        private static NumberPadOptions PadOptions(string label, NumberPadOptions.NumberPadTypes type)
        {
            return new NumberPadOptions("Enter a value", Color.White, Color.Black, Color.Silver, Color.Gray)
            {
                Label1 = label,
                Type1 = type,
                ShowKeypad = true
            };
        }

        private static void Press(Control form, params string[] buttons)
        {
            foreach (string name in buttons)
            {
                // The search includes nested children, and indexing the first match means a name
                // missing from the form throws IndexOutOfRangeException instead of silently
                // skipping the tap.
                Control control = form.Controls.Find(name, true)[0];
                // A Button is clicked through PerformClick; any other control, such as a label,
                // has its protected OnClick invoked by reflection, which raises Click as a tap
                // would.
                if (control is Button)
                    ((Button)control).PerformClick();
                else // a tap on a label
                    typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
                // Running queued messages after every tap lets the handler of one press finish
                // before the next, so a sequence behaves like keys tapped one at a time.
                Application.DoEvents();
            }
        }

        private static bool PumpUntil(Func<bool> done)
        {
            // At most 300 passes with a 10 ms sleep each, so a wait lasts about three seconds plus
            // message handling time; the condition is checked before every pass.
            for (int i = 0; i < 300 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // The condition is checked once more rather than returning true, so the caller's
            // Assert.True fails when the deadline passes without it holding.
            return done();
        }

        [Fact]
        public void NumberPadGivesBackTheDigitsTyped()
        {
            using (var pad = new NumberPad(PadOptions("Amount", NumberPadOptions.NumberPadTypes.Integer), Log))
            {
                AtgDialogDoneArgs done = null;
                pad.DialogDone += args => done = args;
                pad.Show();
                // Trace: 4 and 2 make "42", Clear empties it, 1 and 7 make "17", and OK on the
                // only field ends the dialog.
                Press(pad, "button4", "button2", "buttonClear", "button1", "button7", "buttonCellOK");

                // The handler can run only once messages are processed, so the test pumps until it
                // has been called before reading the value.
                Assert.True(PumpUntil(() => done != null));
                Assert.Equal("17", pad.Value1);
                Assert.Equal(DialogResult.OK, done.DialogResult);
            }
        }

        [Fact]
        public void KeyboardGivesBackTheTextTyped()
        {
            using (var keyboard = new Keyboard(PadOptions("Name", NumberPadOptions.NumberPadTypes.Text), Log))
            {
                AtgDialogDoneArgs done = null;
                keyboard.DialogDone += args => done = args;
                keyboard.Show();
                // Trace: A, N, N make "ANN", Backspace drops the last N, then Space and L give "AN
                // L".
                Press(keyboard, "buttonA", "buttonN", "buttonN", "buttonBackspace", "buttonSpace", "buttonL", "buttonCellOK");

                Assert.True(PumpUntil(() => done != null));
                Assert.Equal("AN L", keyboard.Value1);
            }
        }

        [Fact]
        public void KeyboardShowsEachDefaultOnItsOwnRow()
        {
            var options = PadOptions("Test Int", NumberPadOptions.NumberPadTypes.Integer);
            options.Default1 = "23";
            options.Label3 = "Test Dollars";
            options.Type3 = NumberPadOptions.NumberPadTypes.Currency;
            options.Default3 = "123.45";
            options.Label5 = "Test CreditCard";
            options.Type5 = NumberPadOptions.NumberPadTypes.CreditCard;
            options.Default5 = "1111222233334444";
            using (var keyboard = new Keyboard(options, Log))
            {
                keyboard.Show();
                Application.DoEvents();
                // Rows 2 and 4 have no label and stay empty; the first row carries the "<<" marker
                // that the currency test also shows on the field being typed into, the currency
                // default gains a dollar sign and the card number is shown whole.
                Assert.Equal(new[] { "23<<", "", "$123.45", "", "1111222233334444" },
                    new[] { 1, 2, 3, 4, 5 }.Select(i => keyboard.Controls.Find("lblValue" + i, true)[0].Text));
            }
        }

        [Fact]
        public void MessageBoxIsDismissedByItsButtonOrByATapWhenItHasNone()
        {
            var options = new AtgMessageBoxOptions { MessageLine1 = "Card declined", EnableCancel = true, CancelButtonText = "Close" };
            using (var box = new AtgMessageBox(options, Log))
            {
                AtgDialogDoneArgs done = null;
                box.DialogDone += args => done = args;
                box.Show();
                // While the box has a cancel button, a tap on the message text must not end it;
                // only the button does.
                Press(box, "lblMessage1");
                Assert.Null(done);
                Press(box, "buttonCancel");
                Assert.True(PumpUntil(() => done != null));
                Assert.Equal(DialogResult.Cancel, done.DialogResult);
            }
            // Without any button enabled, a tap on the message is what ends the box.
            using (var box = new AtgMessageBox(new AtgMessageBoxOptions { MessageLine1 = "Saved" }, Log))
            {
                AtgDialogDoneArgs done = null;
                box.DialogDone += args => done = args;
                box.Show();
                Press(box, "lblMessage1");
                Assert.True(PumpUntil(() => done != null));
            }
        }

        [Fact]
        public void ConfirmDialogGivesBackTheChoice()
        {
            // Each pair names a button and the result it must report; a fresh dialog is built per
            // choice since each is finished by its first press.
            foreach (var choice in new[] { Tuple.Create("buttonConfirm", DialogResult.OK), Tuple.Create("buttonCancel", DialogResult.Cancel) })
            {
                using (var dialog = new AtgConfirmDlg(new AtgMessageBoxOptions { MessageLine1 = "Void the check?" }, Log))
                {
                    AtgDialogDoneArgs done = null;
                    dialog.DialogDone += args => done = args;
                    dialog.Show();
                    Press(dialog, choice.Item1);
                    Assert.True(PumpUntil(() => done != null));
                    Assert.Equal(choice.Item2, done.DialogResult);
                }
            }
        }

        [Fact]
        public void ConfirmDialogWhoseOptionsCannotBeAppliedIsNotOpenedWithoutItsMessage()
        {
            // A half-transparent background cannot be set on a form: the caller hears of it rather than
            // getting a dialog with the placeholder message texts.
            var options = new AtgMessageBoxOptions { MessageLine1 = "Void the check?", Background = Color.FromArgb(128, Color.White) };
            // The exception is expected from the constructor; Dispose is reached only if
            // construction succeeds, so a dialog that wrongly opens is still released before the
            // assertion fails.
            Assert.Throws<ArgumentException>(() => new AtgConfirmDlg(options, Log).Dispose());
        }

        [Fact]
        public void WaitScreenShowsItsTextUntilHidden()
        {
            // The last argument is the timeout that a later test shortens to 200; here it is long
            // enough that the screen is still up while its text is read.
            using (var wait = new WaitScreen("Loyalty", Log, string.Empty, 35000))
            {
                wait.WaitScreenText = "Looking up the member";
                wait.Show();
                // Visibility may follow only after messages are pumped, so the test waits for it
                // before reading the label.
                Assert.True(PumpUntil(() => wait.Visible));
                Assert.Equal("Looking up the member", wait.Controls.Find("label1", true)[0].Text);
                // Hiding is also awaited through the message loop rather than checked at once.
                wait.SafeHide();
                Assert.True(PumpUntil(() => !wait.Visible));
            }
        }

        [Fact]
        public void MultiTypeInputShowsTheItemWhoseValueIsTypedAsSet()
        {
            // The first item is numeric and will receive a value; the second keeps its defaults
            // and is left unset.
            var inputs = new[] { new InputItemData { LabelText = "Card", DataType = DataType.Numeric }, new InputItemData { LabelText = "Name" } };
            using (var dialog = new MultiTypeInputDlg(inputs, new AtgMessageBoxOptions(), Log, null, null, MagcardDataFields.IdTrack))
            using (var typing = new System.Windows.Forms.Timer { Interval = 50 })
            {
                dialog.Show();
                // Pressing the Set button below does not return until its number pad closes, so
                // the typing has to come from timer ticks that fire inside that wait; the timer
                // stops before pressing so a later tick cannot type into the pad a second time.
                typing.Tick += (sender, e) => Application.OpenForms.OfType<NumberPad>().ToList()
                    .ForEach(pad => { typing.Stop(); Press(pad, "button4", "button2", "buttonCellOK"); });
                typing.Start();
                Press(dialog, "SetValueBtn"); // the first item's button opens a number pad and returns once 42 is typed on it

                // The typed value is written back into the caller's own InputItemData array.
                Assert.Equal("42", inputs[0].Value);
                // Find returns the buttons in item order: the set item's button turns YellowGreen
                // while the unset one keeps ControlLight.
                Assert.Equal(new[] { Color.YellowGreen, SystemColors.ControlLight },
                    dialog.Controls.Find("SetValueBtn", true).Select(button => ((FancyButton.AlohaFancyButton)button).BackColor));
                // Beside each button: the OK icon (green tick) for the set item, the grey one for the other.
                Assert.Equal(new[] { "ff2e8b57", "ffa9a9a9" },
                    dialog.Controls.Find("IsSetPictureBox", true).Select(box => ((Bitmap)((PictureBox)box).Image).GetPixel(15, 31).Name));
            }
        }

        [Fact]
        public void KeyboardCurrencyFieldSkipsALetterTyped()
        {
            using (var keyboard = new Keyboard(PadOptions("Tip", NumberPadOptions.NumberPadTypes.Currency), Log))
            {
                keyboard.Show();
                // Trace: 1 shows $0.01, the letter A is ignored, and 2 shifts the digits left to
                // $0.12, as currency entry fills from the cents.
                Press(keyboard, "button1", "buttonA", "button2");
                Assert.Equal("$0.12<<", keyboard.Controls.Find("lblValue1", true)[0].Text);
            }
        }

        [Fact]
        public void KeyboardStartsTheNextFieldEmpty()
        {
            var options = PadOptions("First name", NumberPadOptions.NumberPadTypes.Text);
            options.Label2 = "Last name";
            using (var keyboard = new Keyboard(options, Log))
            {
                AtgDialogDoneArgs done = null;
                keyboard.DialogDone += args => done = args;
                keyboard.Show();
                // The first OK moves on to the Last name row instead of closing, L lands in an
                // empty field, and the second OK closes the keyboard.
                Press(keyboard, "buttonA", "buttonN", "buttonCellOK", "buttonL", "buttonCellOK");

                Assert.True(PumpUntil(() => done != null));
                Assert.Equal(new[] { "AN", "L" }, new[] { keyboard.Value1, keyboard.Value2 });
            }
        }

        [Fact]
        public void NumberPadShownAgainStartsFromItsDefaults()
        {
            var options = new NumberPadOptions("Enter a value", Color.White, Color.Black, Color.Silver, Color.Gray)
            {
                Label2 = "Tip", Type2 = NumberPadOptions.NumberPadTypes.Currency,
                Label3 = "Table", Type3 = NumberPadOptions.NumberPadTypes.Integer, Default3 = "77",
                ShowKeypad = true
            };
            // HideDontClose lets the same pad be shown again after it has reported done, within
            // one using block.
            using (var pad = new NumberPad(options, Log) { HideDontClose = true })
            {
                AtgDialogDoneArgs done = null;
                pad.DialogDone += args => done = args;
                pad.Show();
                // The 12 typed here is discarded by Cancel, which still raises DialogDone.
                Press(pad, "button1", "button2", "buttonCancel");
                Assert.True(PumpUntil(() => done != null));

                done = null;
                pad.Show();
                Application.DoEvents();
                // After reshowing, the Table row shows its default again.
                Assert.Equal("77", pad.Controls.Find("lblValue3", true)[0].Text);
                // With no Label1 the typing starts in the Tip row; 3 becomes 0.03 as cents, the
                // first OK moves to Table and the second accepts 77 and closes, with neither the
                // 12 from the cancelled round nor a dollar sign in the values.
                Press(pad, "button3", "buttonCellOK", "buttonCellOK");
                Assert.True(PumpUntil(() => done != null));
                Assert.Equal(new[] { "0.03", "77" }, new[] { pad.Value2, pad.Value3 });
            }
        }

        [Fact]
        public void FullScreenNumberPadWithoutLabelFontSaysTheLengthIsWrong()
        {
            var options = PadOptions("PIN", NumberPadOptions.NumberPadTypes.Integer);
            options.ShowGroupboxFullScreen = true;
            options.ValidateInputLength = true;
            options.MinLength = 4;
            // A single digit against a minimum length of 4 must put the length message in
            // lblMessage straight away on the full-screen layout, with no label font set.
            using (var pad = new NumberPad(options, Log))
            {
                pad.Show();
                Press(pad, "button1");
                Assert.Equal("Input text has incorrect length", pad.Controls.Find("lblMessage", true)[0].Text);
            }
        }

        [Fact]
        public void MessageBoxPrintButtonCanBePressed()
        {
            using (var box = new AtgMessageBox(new AtgMessageBoxOptions { MessageLine1 = "Balance 12.00", EnablePrint = true }, Log))
            {
                int printed = 0;
                // Counts raises of the print event, so exactly one click must raise it exactly
                // once.
                box.MessageBoxPrint += () => printed++;
                box.Show();
                Press(box, "btnPrint");
                Assert.Equal(1, printed);
            }
        }

        [Fact]
        public void WaitScreenHidesAfterItsOwnTimeout()
        {
            // With a 200 timeout and no SafeHide call, the screen must hide on its own within the
            // roughly three seconds PumpUntil allows.
            using (var wait = new WaitScreen("Loyalty", Log, string.Empty, 200) { HideDontClose = true })
            {
                wait.Show();
                Assert.True(PumpUntil(() => !wait.Visible));
            }
        }

        [Fact]
        public void BalanceInquiryIsSentAsARequest()
        {
            // Only the envelope is checked: Request as root with BalanceInquiry first inside it,
            // and both closing tags at the end; attributes and content in between are not
            // asserted.
            string xml = RalreTia.Messages.BalanceInquiryMessage.ToRequestXml(new RalreTia.Messages.BalanceInquiryMessage());
            Assert.StartsWith("<Request><BalanceInquiry", xml);
            Assert.EndsWith("</BalanceInquiry></Request>", xml);
        }

        [Fact]
        public void WrappedCaptionOnALowButtonPaints()
        {
            // The escaped text holds a backslash followed by n, not a newline, and the button is
            // only 8 pixels high; the test passes if AutoWrap drawing throws nothing.
            using (var button = new FancyButton.AlohaFancyButton { Text = "Member\\nlookup", Size = new Size(60, 8) })
            using (var bitmap = new Bitmap(60, 8))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                button.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.AutoWrap;
                // Drawing straight into a bitmap's Graphics needs no window handle or paint
                // message.
                button.DrawForeground(new PaintEventArgs(graphics, button.ClientRectangle));
            }
        }

        /// <summary>
        /// These subclasses exist only to reach the protected OnPaint from the test.
        /// </summary>
        private class PaintedToggle : FancyButton.AlohaFancyToggleButton
        {
            public void PaintOn(Graphics graphics) { OnPaint(new PaintEventArgs(graphics, ClientRectangle)); }
        }

        private class PaintedButton : FancyButton.AlohaFancyButton
        {
            public void PaintOn(Graphics graphics) { OnPaint(new PaintEventArgs(graphics, ClientRectangle)); }
        }

        [Fact]
        public void ButtonsAlikeButForTheirCornersAreEachPaintedWithTheirOwnCorners()
        {
            // The colour of the pixel next to the top left corner, for a toggle and a button of each corner radius.
            Func<int, string>[] corners =
            {
                radius =>
                {
                    // The dark back colour differs from the white the bitmap is cleared to, so any
                    // pixel the toggle paints can be told apart.
                    using (var toggle = new PaintedToggle { Size = new Size(41, 37), BackColor = Color.FromArgb(12, 34, 56), Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded, CornerRadius = radius })
                    using (var bitmap = new Bitmap(41, 37))
                    using (var graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.Clear(Color.White);
                        toggle.PaintOn(graphics);
                        // Pixel (1, 1) lies just inside the top left corner, where a rounded
                        // corner decides whether it is painted.
                        return bitmap.GetPixel(1, 1).Name;
                    }
                },
                radius =>
                {
                    // The plain button differs from the toggle setup only by also setting
                    // NumberOfSteps to 1.
                    using (var button = new PaintedButton { Size = new Size(41, 37), BackColor = Color.FromArgb(12, 34, 56), Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded, CornerRadius = radius, NumberOfSteps = 1 })
                    using (var bitmap = new Bitmap(41, 37))
                    using (var graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.Clear(Color.White);
                        button.PaintOn(graphics);
                        return bitmap.GetPixel(1, 1).Name;
                    }
                },
            };
            foreach (var corner in corners)
            {
                // A small radius covers the pixel; a large one leaves it outside the rounded corner.
                Assert.NotEqual("ffffffff", corner(6));
                // On a 41 by 37 control a radius of 30 curves the corner far enough that (1, 1)
                // stays white, while a radius of 6 paints it.
                Assert.Equal("ffffffff", corner(30));
            }
        }

        private class TakeEveryCard : IMagCardHelper
        {
            /// <summary>
            /// Both hooks answer 1 whatever card or barcode arrives.
            /// </summary>
            public int InterceptMagcard(string account, string name, string expiry, string track1, string track2, string track3, string raw) { return 1; }
            public int InterceptBarcode(string barcode) { return 1; }
        }

        [Fact]
        public void MagCardListenerPassesASwipeFromThePosToTheDialog()
        {
            var options = PadOptions("Card", NumberPadOptions.NumberPadTypes.CreditCard);
            options.MagcardDataField = MagcardDataFields.CardNumber;
            var interceptor = new AtgLoyaltyInterceptor(new InterceptAlohaPeripheralsClass());
            using (var pad = new NumberPad(options, Log, interceptor, new TakeEveryCard()))
            {
                AtgDialogDoneArgs done = null;
                pad.DialogDone += args => done = args;
                pad.Show();
                // The swipe below must wait until the pad has registered with
                // FohInterceptors.Magcard, or it would find no listener.
                Assert.True(PumpUntil(() => FohInterceptors.Magcard.Count > 0));

                // The host's text output goes to TextWriter.Null; the last argument is the raw
                // track string expected back unchanged in MagcardTrackData.
                Assert.True(new FohHost(TextWriter.Null).Swipe("6001234567", "LEE/ANN", "2812", "", ";6001234567=2812?"));
                Assert.True(PumpUntil(() => done != null));
                // With CardNumber chosen as the data field, only the account number lands in
                // Value1.
                Assert.Equal("6001234567", pad.Value1);
                Assert.Equal(";6001234567=2812?", pad.MagcardTrackData);
            }
        }
    }
}
