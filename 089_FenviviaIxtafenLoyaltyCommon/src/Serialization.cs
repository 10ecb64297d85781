/*
 * Deep-copies an object by round-tripping it through BinaryFormatter in memory, with a
 * DeserializationBinder set as binder. The source graph must be serializable.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Fenvivia.Ixtafen.Loyalty.Common
{
    public class Serialization
    {
        public static T DeepCopy<T>(T source)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new DeserializationBinder();

            using (MemoryStream ms = new MemoryStream())
            {
                formatter.Serialize(ms, source);
                // Rewinding lets Deserialize read from the start.
                ms.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(ms);
            }
        }
    }
}
