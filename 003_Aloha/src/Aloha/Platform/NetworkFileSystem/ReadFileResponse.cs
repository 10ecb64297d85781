namespace Aloha.Platform.NetworkFileSystem
{
    /// <summary>
    /// Response to a read file request.
    /// </summary>
    [Serialization.AlohaSerializableClass(ReadFileResponseSerializableClassId)]
    class ReadFileResponse : RemoteFileMessage
    {
        [Serialization.AlohaSerializableMember(1)]
        public byte[] Data { get; set; }
    }
}
