namespace DaltaDex
{
    /// <summary>
    /// Entered values are even and each matching Exited value is one higher.
    /// </summary>
    [System.Serializable]
    public enum FOHScreenState
    {
        OrderEntryScreenEntered = 0,
        OrderEntryScreenExited = 1,
        LoyaltyMemberInfoEntered = 2,
        LoyaltyMemberInfoExited = 3,
        KeypadDialogEntered = 4,
        KeypadDialogExited = 5,
        OtherPanelEntered = 6,
        OtherPanelExited = 7,
        // Values chosen here (the code gives none), kept even as screens that are entered.
        Detail = 8,
        MemberDetailScreen = 10,
        OverlayScreenOpen = 12
    }
}
