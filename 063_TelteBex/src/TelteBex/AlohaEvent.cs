namespace TelteBex
{
    /// <summary>The POS screen and employee events that a user interface can register for.</summary>
    public enum AlohaEvent
    {
        TenderScreenEnter,
        TenderScreenExit,
        CloseScreenEnter,
        CloseScreenExit,
        Login,
        ClockIn,
        ClockOut,
        CustomActivity
    }
}
