namespace Aloha.Platform.NetworkFileSystem
{
    /// <summary>
    /// Request the file info for a specific remote directory.
    /// </summary>
    [Serialization.AlohaSerializableClass(GetFilesRequestSerializableClassId)]
    class GetFilesRequest : RemoteFileMessage
    {
        [Serialization.AlohaSerializableMember(1)]
        public string Folder { get; set; }
    }
}
