namespace TelmeRix.Data
{
    /// <summary>
    ///     Messages emitted by the display board message parser, used to make specific or generic
    ///     handlers.
    /// </summary>
    public enum DisplayBoardMessages
    {
        /// <summary>
        /// The members take their integer values from this order; new messages should be added at
        /// the end.
        /// </summary>
        StartOrder,
        FinishOrder,
        CancelOrder,
        AddItem,
        TransferOrder,
        DeleteItem,
        UpdateItem,
        RerouteBoard
    }

    /// <summary>
    /// Records how an entry came to be on the order: a normal entry, comp, promo or upsell.
    /// </summary>
    public enum EntrySource
    {
        Entry,
        Comp,
        Promo,
        Upsell
    }
}
