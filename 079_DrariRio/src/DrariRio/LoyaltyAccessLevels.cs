/*
 * Lists loyalty access kinds; None comes first, so it is the default value.
 */
namespace DrariRio
{
    public enum LoyaltyAccessLevels
    {
        None,
        CardSeries,
        ManualEntry,
        MaximumVisits
    }
}
