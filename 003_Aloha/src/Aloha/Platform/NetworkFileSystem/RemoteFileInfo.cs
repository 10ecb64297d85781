using System;
using System.IO;

namespace Aloha.Platform.NetworkFileSystem
{
    /// <summary>
    /// Name, size, attributes and write time of one file on the remote file server.
    /// </summary>
    [Serialization.AlohaSerializableClass(RemoteFileMessage.RemoteFileInfoSerializableClassId)]
    public class RemoteFileInfo
    {
        public RemoteFileInfo()
        {
        }

        public RemoteFileInfo(FileInfo fileInfo)
        {
            Name = fileInfo.Name;
            Length = fileInfo.Length;
            Attributes = fileInfo.Attributes;
            LastWriteTimeUtc = fileInfo.LastWriteTimeUtc;
        }

        [Serialization.AlohaSerializableMember(1)]
        public string Name { get; set; }

        [Serialization.AlohaSerializableMember(2)]
        public long Length { get; set; }

        [Serialization.AlohaSerializableMember(3)]
        public DateTime LastWriteTimeUtc { get; set; }

        [Serialization.AlohaSerializableMember(4)]
        int _InternalAttributes
        {
            get { return (int)Attributes; }
            set { Attributes = (FileAttributes)value; }
        }

        public FileAttributes Attributes { get; set; }

        /// <summary>
        /// True when the local file has the same size and exactly the same write time, which the
        /// synchronizer copies from the server.
        /// </summary>
        public bool Matches(FileInfo localFileInfo)
        {
            return Length == localFileInfo.Length && LastWriteTimeUtc == localFileInfo.LastWriteTimeUtc;
        }
    }
}
