namespace TelteBex
{
    /// <summary>
    /// The TYPE of a display board in the POS data (0 to 10). The NT types are the boards that
    /// the gateway drives itself; the other spellings that the parts use name the same types.
    /// </summary>
    public enum DisplayBoardTypes
    {
        None = 0,
        MireVia = 1,
        DelphiStandard = 2,
        MireViaNT = 3,
        DelphiStandardNT = 4,
        SimpleOCD = 5,
        OrderPoint = 6,
        SUMMIT_COD = 7,
        DISPLAY_BOARD_NOT_ACTIVE = None,
        MIREVIA = MireVia,
        DELPHI = DelphiStandard,
        SIMPLE_OCD = SimpleOCD,
        Ocd = SimpleOCD,
        DISPLAY_BOARD_TYPE_MIREVIA = MireViaNT,
        Delphi = DelphiStandardNT,
        DISPLAY_BOARD_DELPHI_HOST = DelphiStandardNT,
        DISPLAY_BOARD_TYPE_ORDER_POINT = OrderPoint
    }
}
