namespace DrariRio {
    /// <summary>
    /// Contains texts for DynamicComp form
    /// </summary>
    public class DynamicCompTexts : TranslatableSettings
    {
        /// <summary>
        /// Gets the DynamicComp title caption.
        /// </summary>
        /// <value>
        /// The Dynamic Comp modal title caption.
        /// </value>
        public string Title { get; protected set; }

        /// <summary>
        /// Manually approved transaction required error message.
        /// </summary>
        /// <value>
        /// The manually approved transaction required error message.
        /// </value>
        public string ManagerRequiredError { get; protected set; }

        /// <summary>
        /// Customer card number prompt.
        /// </summary>
        /// <value>
        /// The customer card number prompt.
        /// </value>
        public string CardNumberPrompt { get; protected set; }

        /// <summary>
        /// Discount amount prompt.
        /// </summary>
        /// <value>
        /// The discount amount prompt.
        /// </value>
        public string AmountPrompt { get; protected set; }

        /// <summary>
        /// Gets the Invalid configuration for card series error message format. [Text=<b>{CardSeries}</b>]
        /// </summary>
        /// <value>
        /// The error message text.
        /// </value>
        public string InvalidConfigurationForCardSeriesError { get; protected set; }

        /// <summary>
        /// Gets the Invalid card series error message format.
        /// Two arguments: CardNumber, CardSeries.
        /// </summary>
        /// <value>
        /// The error message text.
        /// </value>
        public string InvalidCardSeriesError { get; protected set; }

        /// <summary>
        /// Gets the Amount should be greater than zero error message format.
        /// </summary>
        /// <value>
        /// The error message text.
        /// </value>
        public string AmountShouldBeGreaterThanZeroError { get; protected set; }

        /// <summary>
        /// Gets the most common error message to be shown if ATGService.dll returns an error
        /// the user can not do anything about.
        /// </summary>
        /// <value>
        /// The error message text.
        /// </value>
        public string UnableToProcessTransactionError { get; protected set; }

        /// <summary>
        /// Gets the completed confirmation message.
        /// </summary>
        /// <value>
        /// The error message text.
        /// </value>
        public string ProcessingCompletedMessage { get; protected set; }

        /// <summary>
        /// Gets the Maximum amount exceeded error message text.
        /// </summary>
        /// <value>
        /// The error message text.
        /// </value>
        public string MaximumAmountExceededError { get; protected set; }

        /// <summary>
        /// Gets the Maximum balance exceeded error message text.
        /// </summary>
        /// <value>
        /// The error message text.
        /// </value>
        public string MaximumBalanceExceededError { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicCompTexts"/> class.
        /// </summary>
        public DynamicCompTexts() {
            Title = Translate("Dynamic Comp");
            ManagerRequiredError = Translate("This transaction requires manager approval.");
            CardNumberPrompt = Translate("Customer card number:");
            AmountPrompt = Translate("Discount amount:");
            InvalidConfigurationForCardSeriesError = Translate("The configuration for this card series is invalid.");
            InvalidCardSeriesError = Translate("The card number is not in a valid card series.");
            AmountShouldBeGreaterThanZeroError = Translate("The amount should be greater than zero.");
            UnableToProcessTransactionError = Translate("Unable to process the transaction.");
            ProcessingCompletedMessage = Translate("Processing completed: {0} added to card {1}. The card balance is {2}.");
            MaximumAmountExceededError = Translate("The amount exceeds the maximum of {0} allowed per transaction.");
            MaximumBalanceExceededError = Translate("The amount would exceed the maximum balance of {0} allowed on this card.");
        }
    }
}
