/*
 * Serializable description of a remote directory: name, UTC write time and attributes. The
 * attributes travel as an int through private member 3, which converts to and from the public
 * enum.
 */
using System;
using System.IO;

namespace Aloha.Platform.NetworkFileSystem
{
    [Serialization.AlohaSerializableClass(RemoteFileMessage.RemoteDirectoryInfoSerializableClassId)]
    public class RemoteDirectoryInfo
    {
        [Serialization.AlohaSerializableMember(1)]
        public string Name { get; set; }

        [Serialization.AlohaSerializableMember(2)]
        public DateTime LastWriteTimeUtc { get; set; }

        [Serialization.AlohaSerializableMember(3)]
        int _InternalAttributes
        {
            get { return (int)Attributes; }
            set { Attributes = (FileAttributes)value; }
        }

        public FileAttributes Attributes { get; set; }
    }
}
