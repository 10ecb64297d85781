namespace Fenvivan.Platform.NetworkFileSystem
{
    /// <summary>
    /// Response to a read file request.
    /// </summary>
    [Serialization.FenvivanSerializableClass(SerializedType.ReadFileResponse)]
    class ReadFileResponse : RemoteFileMessage
    {
        [Serialization.FenvivanSerializableMember(1)]
        public byte[] Data { get; set; }
    }
}
