/*
 * Server reply to an open request: the file id used in later read, write, flush and close
 * requests, plus the length, UTC write time and attributes of the file when it was opened.
 */
using System;
using System.IO;
using System.ComponentModel;

namespace Aloha.Platform.NetworkFileSystem
{
    /// <summary>
    /// Response to an open file request.
    /// </summary>
    [Serialization.AlohaSerializableClass(OpenFileResponseSerializableClassId)]
    class OpenFileResponse : RemoteFileMessage
    {
        public OpenFileResponse()
        {
            Attributes = FileAttributes.Normal;
        }

        [Serialization.AlohaSerializableMember(1)]
        public int FileId { get; set; }

        /// <summary>
        /// The attributes enum travels as a plain int through this private member. The getter and
        /// setter convert between the int and Attributes, and the default of Normal matches the
        /// constructor.
        /// </summary>
        [Serialization.AlohaSerializableMember(2)]
        [DefaultValue((int)FileAttributes.Normal)]
        int _InternalAttributes
        {
            get { return (int)Attributes; }
            set { Attributes = (FileAttributes)value; }
        }

        public FileAttributes Attributes { get; set; }

        [Serialization.AlohaSerializableMember(3)]
        public long Length { get; set; }

        [Serialization.AlohaSerializableMember(4)]
        public DateTime LastWriteTimeUtc { get; set; }
    }
}
