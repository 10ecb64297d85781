namespace Fenvivan.Platform.NetworkFileSystem
{
    /// <summary>
    /// Request the file info for a specific remote directory.
    /// </summary>
    [Serialization.FenvivanSerializableClass(SerializedType.GetFilesRequest)]
    class GetFilesRequest : RemoteFileMessage
    {
        [Serialization.FenvivanSerializableMember(1)]
        public string Folder { get; set; }
    }
}
