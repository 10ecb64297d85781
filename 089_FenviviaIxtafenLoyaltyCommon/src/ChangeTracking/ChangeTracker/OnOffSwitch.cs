/*
 * A two-state switch, and Off comes first so it is the default.
 */
namespace Fenvivia.Ixtafen.Loyalty.Common.ChangeTracking.ChangeTracker
{
    public enum OnOffSwitch
    {
        Off,
        On
    }
}
