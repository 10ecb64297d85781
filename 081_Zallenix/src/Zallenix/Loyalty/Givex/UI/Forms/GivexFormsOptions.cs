using System.Collections.Generic;
using System.Drawing;
using RalreTia;

namespace Zallenix.Loyalty.Givex.UI.Forms
{
    /// <summary>
    /// Extended number pad options derived from <see cref="NumberPadOptions"/> that carry
    /// <see cref="GivexFormsOptions"/>
    /// </summary>
    public class ExtendedNumberPadOptions : NumberPadOptions
    {
        private GivexFormsOptions _extended;

        /// <summary>
        /// Takes the message, colours, labels and layout flags of the given options and adds the
        /// Givex forms options.
        /// </summary>
        public ExtendedNumberPadOptions(NumberPadOptions options, GivexFormsOptions extended)
            : base(options.Message, options.Background, options.TextColor, options.GradientStart, options.GradientEnd, options.LogoFile)
        {
            LabelFont = options.LabelFont;
            Label1 = options.Label1;
            Label2 = options.Label2;
            Label3 = options.Label3;
            Label4 = options.Label4;
            Label5 = options.Label5;
            ShowKeypad = options.ShowKeypad;
            ButtonStyle = options.ButtonStyle;
            AdjustLabels = options.AdjustLabels;
            Extended = extended;
        }

        /// <summary>
        /// The setter is private and nothing in this class assigns it, so callers can only read
        /// this value.
        /// </summary>
        public GivexFormsOptions Extended
        {
            get { return _extended; }
            private set { _extended = value; }
        }
    }

    /// <summary>
    /// Forms options that are intended for Givex.  They are read by <see cref="ConfirmDialog"/>.
    /// </summary>
    public class GivexFormsOptions
    {
        /// <summary>
        /// All fields start at their defaults: Size.Empty, which leaves the dialog at its designer
        /// layout, the origin for Location, and null Messages and ConfirmButtonText.
        /// </summary>
        public GivexFormsOptions()
        {
        }

        private Point _location;
        /// <summary>
        /// ConfirmDialog reads only Size and Location; Size.Empty means keep the designer size.
        /// </summary>
        private Size _size;
        private IList<string> _messages;
        private string _confirmButtonText;

        /// <summary>
        /// Location of dialog
        /// </summary>
        public Point Location { get { return _location; } set { _location = value; } }
        /// <summary>
        /// Size of dialog
        /// </summary>
        public Size Size { get { return _size; } set { _size = value; } }
        /// <summary>
        /// Messages to display on form
        /// </summary>
        public IList<string> Messages { get { return _messages; } set { _messages = value; } }
        public string ConfirmButtonText { get { return _confirmButtonText; } set { _confirmButtonText = value; } }
    }
}
