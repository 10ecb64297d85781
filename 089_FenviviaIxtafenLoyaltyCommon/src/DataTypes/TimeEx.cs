/*
 * Wraps a settable TimeOfDay value, built at construction from hour, minute and second.
 */
namespace Fenvivia.Ixtafen.Loyalty.Common.DataTypes
{
    public class TimeEx 
    {
        public TimeOfDay Value { get; set; }

        public TimeEx(int hour, int minute, int second)
        {
            this.Value = new TimeOfDay(hour,minute,second);
        }
    }
}
