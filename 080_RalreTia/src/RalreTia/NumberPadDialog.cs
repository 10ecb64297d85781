/*
 * Holds the settings for a number-pad dialog: a message, up to five input slots (each with a
 * label, an input type and a default text), keypad flags and optional length limits. These sit on
 * top of the colours, logo and fonts inherited from AtgDialogOptions. The constructors chain so
 * every path ends in the colour constructor, which also sets AdjustLabels to true and
 * MagcardDataField to Track2Info. GetInputs turns the fifteen slot properties into an array of
 * InputOptions, the plain per-field record declared below. ValidateLength checks an entered string
 * against MinLength and MaxLength, but only when ValidateInputLength is set.
 */
namespace RalreTia
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// ComVisible(false) keeps this type out of COM type export even if the assembly as a whole is
    /// visible to COM.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class NumberPadOptions : AtgDialogOptions
    {
        /// <summary>
        /// This stays false unless it is set, so by default ValidateLength accepts any string.
        /// </summary>
        private bool validateInputLength;
        private string message;
        private string label1;
        /// <summary>
        /// A type field that is never assigned keeps the enum default, Integer, because Integer is
        /// the first member and has value 0.
        /// </summary>
        private NumberPadOptions.NumberPadTypes type1;
        private string default1;
        private string label2;
        private NumberPadOptions.NumberPadTypes type2;
        private string default2;
        private string label3;
        private NumberPadOptions.NumberPadTypes type3;
        private string default3;
        private string label4;
        private NumberPadOptions.NumberPadTypes type4;
        private string default4;
        private string label5;
        private NumberPadOptions.NumberPadTypes type5;
        private string default5;
        private bool togglePoundKey;
        private System.Drawing.Image backgroundImage;
        private bool showKeypad;
        private bool adjustLabels;
        /// <summary>
        /// Both limits are nullable, and null means there is no bound on that side; both stay null
        /// unless a caller sets them.
        /// </summary>
        private System.Nullable<int> minLength;
        private System.Nullable<int> maxLength;
        private MagcardDataFields magcardDataField;

        /// <summary>
        /// The other constructors chain to this one. Besides the colours, it sets AdjustLabels to
        /// true and MagcardDataField to Track2Info; all other flags start false and every slot
        /// string starts null.
        /// </summary>
        public NumberPadOptions(string message, System.Drawing.Color background, System.Drawing.Color textColor, System.Drawing.Color gradientStart, System.Drawing.Color gradientEnd)
        {
            this.AdjustLabels = true;
            this.Message = message;
            this.Background = background;
            this.TextColor = textColor;
            this.GradientStart = gradientStart;
            this.GradientEnd = gradientEnd;
            this.MagcardDataField = MagcardDataFields.Track2Info;
        }
        
        /// <summary>
        /// LogoFile is assigned only after the colour constructor has finished.
        /// </summary>
        public NumberPadOptions(string message, System.Drawing.Color background, System.Drawing.Color textColor, System.Drawing.Color gradientStart, System.Drawing.Color gradientEnd, string logoFile)
            : this(message, background, textColor, gradientStart, gradientEnd)
        {
            this.LogoFile = logoFile;
        }

        /// <summary>A number pad in the look of the given dialog options.</summary>
        public NumberPadOptions(string message, AtgDialogOptions dialogOptions)
            : this(message, dialogOptions.Background, dialogOptions.TextColor, dialogOptions.GradientStart, dialogOptions.GradientEnd, dialogOptions.LogoFile)
        {
            // The chained call reads dialogOptions, so the argument must be non-null. LabelFont
            // and ButtonStyle are assigned here because the colour constructors never touch them.
            this.LabelFont = dialogOptions.LabelFont;
            this.ButtonStyle = dialogOptions.ButtonStyle;
        }

        public string Message
        {
            get
            {
                return this.message;
            }
            set
            {
                this.message = value;
            }
        }

        public string Label1
        {
            get
            {
                return this.label1;
            }
            set
            {
                this.label1 = value;
            }
        }

        public NumberPadOptions.NumberPadTypes Type1
        {
            get
            {
                return this.type1;
            }
            set
            {
                this.type1 = value;
            }
        }

        public string Default1
        {
            get
            {
                return this.default1;
            }
            set
            {
                this.default1 = value;
            }
        }

        public string Label2
        {
            get
            {
                return this.label2;
            }
            set
            {
                this.label2 = value;
            }
        }

        public NumberPadOptions.NumberPadTypes Type2
        {
            get
            {
                return this.type2;
            }
            set
            {
                this.type2 = value;
            }
        }

        public string Default2
        {
            get
            {
                return this.default2;
            }
            set
            {
                this.default2 = value;
            }
        }

        public string Label3
        {
            get
            {
                return this.label3;
            }
            set
            {
                this.label3 = value;
            }
        }

        public NumberPadOptions.NumberPadTypes Type3
        {
            get
            {
                return this.type3;
            }
            set
            {
                this.type3 = value;
            }
        }

        public string Default3
        {
            get
            {
                return this.default3;
            }
            set
            {
                this.default3 = value;
            }
        }

        public string Label4
        {
            get
            {
                return this.label4;
            }
            set
            {
                this.label4 = value;
            }
        }

        public NumberPadOptions.NumberPadTypes Type4
        {
            get
            {
                return this.type4;
            }
            set
            {
                this.type4 = value;
            }
        }

        public string Default4
        {
            get
            {
                return this.default4;
            }
            set
            {
                this.default4 = value;
            }
        }

        public string Label5
        {
            get
            {
                return this.label5;
            }
            set
            {
                this.label5 = value;
            }
        }

        public NumberPadOptions.NumberPadTypes Type5
        {
            get
            {
                return this.type5;
            }
            set
            {
                this.type5 = value;
            }
        }

        public string Default5
        {
            get
            {
                return this.default5;
            }
            set
            {
                this.default5 = value;
            }
        }

        /// <summary>
        /// Each call builds a new array with exactly five entries in slot order, one per
        /// Label/Type/Default triple. Slots that were never set are included too, with a null
        /// label, a null default and type Integer. Setting a slot property afterwards does not
        /// change an array that was already returned.
        /// </summary>
        public InputOptions[] GetInputs()
        {
            return new InputOptions[5]
            {
                new InputOptions(this.Label1, this.Type1, this.Default1),
                new InputOptions(this.Label2, this.Type2, this.Default2),
                new InputOptions(this.Label3, this.Type3, this.Default3),
                new InputOptions(this.Label4, this.Type4, this.Default4),
                new InputOptions(this.Label5, this.Type5, this.Default5)
            };
        }

        public bool TogglePoundKey
        {
            get
            {
                return this.togglePoundKey;
            }
            set
            {
                this.togglePoundKey = value;
            }
        }

        public System.Drawing.Image BackgroundIamge
        {
            get
            {
                return this.backgroundImage;
            }
            set
            {
                this.backgroundImage = value;
            }
        }

        public bool ShowKeypad
        {
            get
            {
                return this.showKeypad;
            }
            set
            {
                this.showKeypad = value;
            }
        }

        public bool AdjustLabels
        {
            get
            {
                return this.adjustLabels;
            }
            set
            {
                this.adjustLabels = value;
            }
        }

        public bool ValidateInputLength
        {
            get
            {
                return this.validateInputLength;
            }
            set
            {
                this.validateInputLength = value;
            }
        }

        public int? MinLength
        {
            get
            {
                return this.minLength;
            }
            set
            {
                this.minLength = value;
            }
        }

        public int? MaxLength
        {
            get
            {
                return this.maxLength;
            }
            set
            {
                this.maxLength = value;
            }
        }

        public MagcardDataFields MagcardDataField
        {
            get
            {
                return this.magcardDataField;
            }
            set
            {
                this.magcardDataField = value;
            }
        }

        /// <summary>
        /// Returns true at once when ValidateInputLength is false, without reading value. Otherwise
        /// both bounds are inclusive: with MinLength 4 and MaxLength 6, "12345" (length 5) passes,
        /// "123" fails the minimum and "1234567" fails the maximum. A missing bound is skipped, and
        /// with neither bound set any string passes.
        /// </summary>
        public bool ValidateLength(string value)
        {
            if (!this.ValidateInputLength)
            {
                return true;
            }

            // A null value throws here when a minimum is set, or at the maximum check below when
            // only a maximum is set.
            if (this.MinLength.HasValue && value.Length < this.MinLength.Value)
            {
                return false;
            }
            
            // Reaching this line means the minimum, if any, is already met, so only the upper
            // bound remains to decide the result.
            return !this.MaxLength.HasValue || value.Length <= this.MaxLength.Value;
        }

        /// <summary>
        /// The values run Integer 0, Currency 1, CreditCard 2, Password 3 and Text 4.
        /// </summary>
        public enum NumberPadTypes
        {
            Integer,
            Currency,
            CreditCard,
            Password,
            Text,
            /// <summary>
            /// Both names are aliases with the same value as Currency, so comparing against any of
            /// the three names gives the same result; the enum has five distinct values, not seven.
            /// </summary>
            CURRENCY = Currency, NUMPAD_CURRENCY = Currency
        }
    }

    /// <summary>
    /// Describes one input slot as returned by NumberPadOptions.GetInputs: a label, an input type
    /// and a default text, with no checks on any of them.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class InputOptions
    {
        private string label;
        private NumberPadOptions.NumberPadTypes inputType;
        private string defaultValue;

        /// <summary>
        /// Leaves the label and the default null and the type Integer, the same state as an unset
        /// slot in NumberPadOptions.
        /// </summary>
        public InputOptions()
        {
        }

        /// <summary>
        /// Assigns through the properties, which accept any value, null included.
        /// </summary>
        public InputOptions(string label, NumberPadOptions.NumberPadTypes inputType, string defaultValue)
        {
            this.Label = label;
            this.InputType = inputType;
            this.Default = defaultValue;
        }

        public string Label
        {
            get
            {
                return this.label;
            }
            set
            {
                this.label = value;
            }
        }

        public NumberPadOptions.NumberPadTypes InputType
        {
            get
            {
                return this.inputType;
            }
            set
            {
                this.inputType = value;
            }
        }

        public string Default
        {
            get
            {
                return this.defaultValue;
            }
            set
            {
                this.defaultValue = value;
            }
        }
    }
}
