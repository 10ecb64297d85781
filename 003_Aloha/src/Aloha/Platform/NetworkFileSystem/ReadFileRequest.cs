namespace Aloha.Platform.NetworkFileSystem
{
    /// <summary>
    /// Request to remote server to read from a file.
    /// </summary>
    [Serialization.AlohaSerializableClass(ReadFileRequestSerializableClassId)]
    class ReadFileRequest : RemoteFileMessage
    {
        [Serialization.AlohaSerializableMember(1)]
        public int FileId { get; set; }

        [Serialization.AlohaSerializableMember(2)]
        public long Position { get; set; }

        [Serialization.AlohaSerializableMember(3)]
        public int Count { get; set; }
    }
}
