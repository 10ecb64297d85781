namespace Aloha.Platform.NetworkFileSystem
{
    /// <summary>
    /// Response from a remote server with the file info for a remote directory.
    /// </summary>
    [Serialization.AlohaSerializableClass(GetFilesResponseSerializableClassId)]
    class GetFilesResponse : RemoteFileMessage
    {
        [Serialization.AlohaSerializableMember(1)]
        public RemoteFileInfo[] Files { get; set; }
    }
}
