using System;
using System.IO;
using System.ComponentModel;

namespace Fenvivan.Platform.NetworkFileSystem
{
    /// <summary>
    /// Response to an open file request.
    /// </summary>
    [Serialization.FenvivanSerializableClass(SerializedType.OpenFileResponse)]
    class OpenFileResponse : RemoteFileMessage
    {
        public OpenFileResponse()
        {
            Attributes = FileAttributes.Normal;
        }

        [Serialization.FenvivanSerializableMember(1)]
        public int FileId { get; set; }

        [Serialization.FenvivanSerializableMember(2)]
        [DefaultValue((int)FileAttributes.Normal)]
        int _InternalAttributes
        {
            get { return (int)Attributes; }
            set { Attributes = (FileAttributes)value; }
        }

        public FileAttributes Attributes { get; set; }

        [Serialization.FenvivanSerializableMember(3)]
        public long Length { get; set; }

        [Serialization.FenvivanSerializableMember(4)]
        public DateTime LastWriteTimeUtc { get; set; }
    }
}
