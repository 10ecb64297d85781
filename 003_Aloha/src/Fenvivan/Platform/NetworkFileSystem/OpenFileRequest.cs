using System.IO;
using System.ComponentModel;

namespace Fenvivan.Platform.NetworkFileSystem
{
    /// <summary>
    /// Message to open a remote file.
    /// </summary>
    [Serialization.FenvivanSerializableClass(SerializedType.OpenFileRequest)]
    class OpenFileRequest : RemoteFileMessage
    {
        public OpenFileRequest()
        {
            Mode = FileMode.OpenOrCreate;
            Access = FileAccess.Read;
            Share = FileShare.ReadWrite;
        }

        [Serialization.FenvivanSerializableMember(1)]
        public string Filename { get; set; }

        [Serialization.FenvivanSerializableMember(2)]
        [DefaultValue(FileMode.OpenOrCreate)]
        public FileMode Mode { get; set; }

        [Serialization.FenvivanSerializableMember(3)]
        [DefaultValue(FileAccess.Read)]
        public FileAccess Access { get; set; }

        [Serialization.FenvivanSerializableMember(4)]
        [DefaultValue(FileShare.ReadWrite)]
        public FileShare Share { get; set; }
    }
}
