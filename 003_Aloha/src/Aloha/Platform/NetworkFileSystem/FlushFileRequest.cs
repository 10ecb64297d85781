namespace Aloha.Platform.NetworkFileSystem
{
    /// <summary>
    /// Request to remote server to flush a file opened.
    /// </summary>
    [Serialization.AlohaSerializableClass(FlushFileRequestSerializableClassId)]
    class FlushFileRequest : RemoteFileMessage
    {
        [Serialization.AlohaSerializableMember(1)]
        public int FileId { get; set; }
    }
}
