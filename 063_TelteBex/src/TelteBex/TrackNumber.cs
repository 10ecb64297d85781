namespace TelteBex
{
    /// <summary>The magnetic track a card number is read from.</summary>
    public enum TrackNumber
    {
        Track1 = 1,
        Track2 = 2
    }
}
