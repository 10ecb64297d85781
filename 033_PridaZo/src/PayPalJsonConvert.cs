/*
 * Serializes objects to JSON strings and reads them back through one shared Newtonsoft serializer.
 * The serializer is built once in the static constructor with a NullableDateTimeConverter added,
 * so every call applies that converter.
 */
using PridaZo.PayPal_Server_Communication;
using System.IO;

namespace PridaZo
{
    public static class PayPalJsonConvert
    {
        static readonly Newtonsoft.Json.JsonSerializer serializer;
        static PayPalJsonConvert()
        {
            serializer = Newtonsoft.Json.JsonSerializer.Create();
            serializer.Converters.Add(new NullableDateTimeConverter());
        }
        public static string SerializeObject(object obj)
        {
            using (StringWriter wr = new StringWriter())
            {
                serializer.Serialize(wr, obj);
                return wr.ToString();
            }
        }
        public static T DeserializeObject<T>(string data)
        {
            // A null data argument makes the StringReader constructor throw ArgumentNullException.
            using (var st = new StringReader(data))
            {
                return (T)serializer.Deserialize(st, typeof(T));
            }
        }
    }
}
