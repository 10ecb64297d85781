// Stand-in for the MagCardData COM wrapper's track record: the tracks and customer name of one card.
namespace MagCardData
{
    public class TrackData
    {
        private string m_track1 = "", m_track2 = "", m_track3 = "", m_customerName = "";

        public string GetTrack1() { return m_track1; }
        public void SetTrack1(string value) { m_track1 = value; }
        public string GetTrack2() { return m_track2; }
        public void SetTrack2(string value) { m_track2 = value; }
        public string GetTrack3() { return m_track3; }
        public void SetTrack3(string value) { m_track3 = value; }
        public string GetCustomerName() { return m_customerName; }
        public void SetCustomerName(string value) { m_customerName = value; }
    }
}
