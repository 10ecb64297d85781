namespace Fenvivia.Ixtafen.Loyalty.Common.DataTypes
{
    /// <summary>
    /// A time of day as hour, minute and second. No range check here; PropertyBagDefinition checks
    /// the ranges. Serializable, so the queued offline loyalty actions that carry it can be stored.
    /// </summary>
    [System.Serializable]
    public class TimeOfDay
    {
        private int m_hour;
        private int m_minute;
        private int m_second;

        public TimeOfDay(int hour, int minute, int second)
        {
            m_hour = hour;
            m_minute = minute;
            m_second = second;
        }

        public int getHour() { return m_hour; }
        public int getMinute() { return m_minute; }
        public int getSecond() { return m_second; }

        public override bool Equals(object obj)
        {
            var other = obj as TimeOfDay;
            return other != null && other.m_hour == m_hour && other.m_minute == m_minute && other.m_second == m_second;
        }

        public override int GetHashCode()
        {
            return (m_hour * 3600) + (m_minute * 60) + m_second;
        }

        public override string ToString()
        {
            return string.Format("{0:00}:{1:00}:{2:00}", m_hour, m_minute, m_second);
        }
    }
}
