/*
 * Wraps the shared Serializer helper with DataContractSerializer factories so that data-contract
 * objects can be turned into strings and read back.
 */
using System.Runtime.Serialization;

namespace Fenvivia.Ixtafen.Loyalty.Common.Serialization
{
    public class DataContract
    {

        public static string SerializeObject(object dataContract) 
        {
            return Serializer.SerializeObject(dataContract, () => new DataContractSerializer(dataContract.GetType()));
        }

        public static string SerializeObject<T>(T dataContract)
        {
            // The serializer is built from the runtime type, not T, so a derived object passed as
            // its base type uses its own contract.
            return Serializer.SerializeObject(dataContract, () => new DataContractSerializer(dataContract.GetType()));
        }

        public static TObject DeserializeObject<TObject>(string serializedString)
        {
            // Deserializing has no instance to inspect, so the serializer is built for TObject
            // itself.
            return Serializer.DeserializeObject<TObject>(serializedString, () => new DataContractSerializer(typeof (TObject)));
        }

    }
}
