namespace Fenvivan.Platform.NetworkFileSystem
{
    /// <summary>
    /// Request to remote server to read from a file.
    /// </summary>
    [Serialization.FenvivanSerializableClass(SerializedType.ReadFileRequest)]
    class ReadFileRequest : RemoteFileMessage
    {
        [Serialization.FenvivanSerializableMember(1)]
        public int FileId { get; set; }

        [Serialization.FenvivanSerializableMember(2)]
        public long Position { get; set; }

        [Serialization.FenvivanSerializableMember(3)]
        public int Count { get; set; }
    }
}
