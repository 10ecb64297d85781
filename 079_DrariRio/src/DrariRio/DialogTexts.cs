namespace DrariRio {
    /// <summary>
    /// Contains texts for message dialogs and keypad
    /// </summary>
    public class DialogTexts : TranslatableSettings {
        /// <summary>
        /// Gets the OK button caption.
        /// </summary>
        /// <value>
        /// The OK button caption.
        /// </value>
        public string OkButton { get; protected set; }
        
        /// <summary>
        /// Gets the Cancel button caption.
        /// </summary>
        /// <value>
        /// The Cancel button caption.
        /// </value>
        public string CancelButton { get; protected set; }

        /// <summary>
        /// Gets the Continue button caption.
        /// </summary>
        /// <value>
        /// The Continue button caption.
        /// </value>
        public string ContinueButton { get; protected set; }

        /// <summary>
        /// Gets the Backspace button caption.
        /// </summary>
        /// <value>
        /// The Backspace button caption.
        /// </value>
        public string BackspaceButton { get; protected set; }

        /// <summary>
        /// Gets the Delete button caption.
        /// </summary>
        /// <value>
        /// The Delete button caption.
        /// </value>
        public string DeleteButton { get; protected set; }

        /// <summary>
        /// Gets the Clear button caption.
        /// </summary>
        /// <value>
        /// The Clear button caption.
        /// </value>
        public string ClearButton { get; protected set; }

        /// <summary>
        /// Gets the money format.
        /// </summary>
        /// <value>
        /// The money format.
        /// </value>
        public string CurrencyFormat { get; protected set; }

        /// <summary>
        /// Gets the Back button caption
        /// </summary>
        /// <value>
        /// The Back button caption.
        /// </value>
        public string ReturnToPreviousPage { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogTexts"/> class.
        /// </summary>
        public DialogTexts() {
            // Each caption is translated once at construction, so a language change needs a new
            // instance to take effect.
            OkButton = Translate("OK");
            CancelButton = Translate("Cancel");
            ContinueButton = Translate("Continue");
            // The Backspace caption is translated from the source text "Back".
            BackspaceButton = Translate("Back");
            DeleteButton = Translate("Delete");
            ClearButton = Translate("Clear");
            // The currency format is itself translated so each language can supply its own
            // pattern; it must keep the {0:0.00} placeholder, so 12.5 prints as $12.50 with the
            // default text.
            CurrencyFormat = Translate("${0:0.00}");
            // The embedded newline splits the caption over two lines on the button.
            ReturnToPreviousPage = Translate("Return to\nPrevious Page");
        }
    }
}
