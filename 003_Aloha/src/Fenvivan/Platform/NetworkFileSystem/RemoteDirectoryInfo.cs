using System;
using System.IO;

namespace Fenvivan.Platform.NetworkFileSystem
{
    [Serialization.FenvivanSerializableClass(SerializedType.RemoteDirectoryInfo)]
    public class RemoteDirectoryInfo
    {
        [Serialization.FenvivanSerializableMember(1)]
        public string Name { get; set; }

        [Serialization.FenvivanSerializableMember(2)]
        public DateTime LastWriteTimeUtc { get; set; }

        [Serialization.FenvivanSerializableMember(3)]
        int _InternalAttributes
        {
            get { return (int)Attributes; }
            set { Attributes = (FileAttributes)value; }
        }

        public FileAttributes Attributes { get; set; }
    }
}
