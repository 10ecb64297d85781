namespace Fenvivan.Platform.NetworkFileSystem
{
    /// <summary>
    /// Request to remote server to flush a file opened.
    /// </summary>
    [Serialization.FenvivanSerializableClass(SerializedType.FlushFileRequest)]
    class FlushFileRequest : RemoteFileMessage
    {
        [Serialization.FenvivanSerializableMember(1)]
        public int FileId { get; set; }
    }
}
