namespace Fenvivan.Platform.NetworkFileSystem
{
    /// <summary>
    /// Response from a remote server with the file info for a remote directory.
    /// </summary>
    [Serialization.FenvivanSerializableClass(SerializedType.GetFilesResponse)]
    class GetFilesResponse : RemoteFileMessage
    {
        [Serialization.FenvivanSerializableMember(1)]
        public RemoteFileInfo[] Files { get; set; }
    }
}
