// Stand-in for the POS front-of-house API's serialized data contracts (namespace Aloha): the base of the
// DTOs that the POS's IAlohaData hands out as bytes and that the POS messaging takes as bytes. The POS
// itself is not to be had, so the stand-in reads and writes the bytes with the .NET binary formatter.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Aloha
{
    /// <summary>A DTO that carries the POS object id.</summary>
    public interface IProtoBufferIdItem
    {
        uint Id { get; }
    }

    /// <summary>A collection DTO: the objects that a query for all objects of one kind returns.</summary>
    public interface IProtoBufferCollection<T>
    {
        List<T> Items { get; }
    }

    [Serializable]
    public abstract class ProtoBufferDto<T> where T : class
    {
        public static T Deserialize(byte[] data)
        {
            if (data == null || data.Length == 0)
                return null;
            using (var stream = new MemoryStream(data))
                return new BinaryFormatter().Deserialize(stream) as T;
        }

        public static byte[] SerializeToBytes(T instance)
        {
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, instance);
                return stream.ToArray();
            }
        }
    }

    [Serializable]
    public abstract class ProtoBufferIdDto<T> : ProtoBufferDto<T>, IProtoBufferIdItem where T : class
    {
        public uint Id { get; set; }
    }

    [Serializable]
    public abstract class ProtoBufferCollectionDto<TCollection, TDto> : ProtoBufferDto<TCollection>, IProtoBufferCollection<TDto>
        where TCollection : class
    {
        private readonly List<TDto> m_Items = new List<TDto>();

        public List<TDto> Items
        {
            get { return m_Items; }
        }
    }
}
