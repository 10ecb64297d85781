/*
 * Carries a request to open a file on the server by relative path. The constructor defaults match
 * the DefaultValue attributes, so an untouched request opens or creates the file for reading and
 * shares it for read and write.
 */
using System.IO;
using System.ComponentModel;

namespace Aloha.Platform.NetworkFileSystem
{
    /// <summary>
    /// Message to open a remote file.
    /// </summary>
    [Serialization.AlohaSerializableClass(OpenFileRequestSerializableClassId)]
    class OpenFileRequest : RemoteFileMessage
    {
        public OpenFileRequest()
        {
            Mode = FileMode.OpenOrCreate;
            Access = FileAccess.Read;
            Share = FileShare.ReadWrite;
        }

        /// <summary>
        /// Relative path on the server, as given to RemoteFileClient.OpenFile.
        /// </summary>
        [Serialization.AlohaSerializableMember(1)]
        public string Filename { get; set; }

        [Serialization.AlohaSerializableMember(2)]
        [DefaultValue(FileMode.OpenOrCreate)]
        public FileMode Mode { get; set; }

        [Serialization.AlohaSerializableMember(3)]
        [DefaultValue(FileAccess.Read)]
        public FileAccess Access { get; set; }

        [Serialization.AlohaSerializableMember(4)]
        [DefaultValue(FileShare.ReadWrite)]
        public FileShare Share { get; set; }
    }
}
