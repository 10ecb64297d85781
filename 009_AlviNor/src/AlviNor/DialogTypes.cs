namespace AlviNor
{
    /// <summary>The button that closed a dialog.</summary>
    public enum ButtonClickedType
    {
        Ok,
        Cancel,
        Yes,
        No,
    }

    /// <summary>Buttons of a MessageDialog: Ok, Yes/No, or none (a plain message).</summary>
    public enum MessageBoxType
    {
        Ok,
        YesNo,
        Message,
    }

    /// <summary>What the input dialog asks for: a card for a loyalty job, or a CE serial number.</summary>
    public enum InputType
    {
        IT_NONE,
        IT_ASSIGN,
        IT_QUERYBALANCE,
        IT_LOYALTYACTIVATION,
        IT_RENEWCARD,
        IT_REFUNDACTIVATION,
        IT_BARCODE,
    }
}
