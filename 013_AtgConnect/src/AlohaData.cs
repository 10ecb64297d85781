using AlohaFOHLib;

namespace AtgConnect
{
    /// <summary>
    /// The POS serialization interface as AlohaEntitiesFactory hands it out: queries return the POS
    /// objects as bytes that the matching Aloha DTO type deserializes.
    /// </summary>
    public class AlohaData
    {
        private readonly IAlohaData m_AlohaData;

        public AlohaData(IAlohaData alohaData)
        {
            m_AlohaData = alohaData;
        }

        public byte[] GetAllObjects(string queryString)
        {
            return m_AlohaData.GetAllObjects(queryString);
        }

        public byte[] GetObjectById(string queryString, int id)
        {
            return m_AlohaData.GetObjectById(queryString, id);
        }
    }
}
