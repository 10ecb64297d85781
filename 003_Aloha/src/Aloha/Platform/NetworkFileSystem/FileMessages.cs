/*
 * Declares the serialized messages of the remote file protocol: a base class that holds every
 * class id, and request and response types that extend it. Each type is tagged with its id and
 * numbers its members, starting at 1 in every class. Requests that act on a named file carry a
 * filename, and requests that act on a file handle carry an int FileId. Responses carry either
 * data or a flag, and SuccessMessage carries nothing.
 */
using System.ComponentModel;
using System.IO;

using Aloha.Platform.Serialization;

namespace Aloha.Platform.NetworkFileSystem
{
    /// <summary>
    /// The class ids are offsets from 6001 and go over the wire to tag each message type, so an
    /// existing offset must never be renumbered or reused.
    /// </summary>
    [AlohaSerializableClass(RemoteFileMessageSerializableClassId)]
    internal class RemoteFileMessage
    {
        /// <summary>
        /// The base value tags RemoteFileMessage itself, and every other id is derived from it, so
        /// BulkFileReadResponse is 6001 + 18 = 6019.
        /// </summary>
        protected const int RemoteFileMessageSerializableClassId = 6001;
        protected const int SuccessMessageSerializableClassId = RemoteFileMessageSerializableClassId + 1;
        protected const int ErrorMessageSerializableClassId = RemoteFileMessageSerializableClassId + 2;
        protected const int GetFilesRequestSerializableClassId = RemoteFileMessageSerializableClassId + 3;
        protected const int GetFilesResponseSerializableClassId = RemoteFileMessageSerializableClassId + 4;
        protected const int OpenFileRequestSerializableClassId = RemoteFileMessageSerializableClassId + 5;
        protected const int OpenFileResponseSerializableClassId = RemoteFileMessageSerializableClassId + 6;
        protected const int CloseFileRequestSerializableClassId = RemoteFileMessageSerializableClassId + 7;
        protected const int ReadFileRequestSerializableClassId = RemoteFileMessageSerializableClassId + 8;
        protected const int ReadFileResponseSerializableClassId = RemoteFileMessageSerializableClassId + 9;
        protected const int WriteFileRequestSerializableClassId = RemoteFileMessageSerializableClassId + 10;
        protected const int FlushFileRequestSerializableClassId = RemoteFileMessageSerializableClassId + 11;
        protected const int DeleteFileRequestSerializableClassId = RemoteFileMessageSerializableClassId + 12;
        protected const int FileExistsRequestSerializableClassId = RemoteFileMessageSerializableClassId + 13;
        protected const int FileExistsResponseSerializableClassId = RemoteFileMessageSerializableClassId + 14;
        protected const int SetFileLengthRequestSerializableClassId = RemoteFileMessageSerializableClassId + 15;
        protected const int RenameFileRequestSerializableClassId = RemoteFileMessageSerializableClassId + 16;
        protected const int BulkFileReadRequestSerializableClassId = RemoteFileMessageSerializableClassId + 17;
        protected const int BulkFileReadResponseSerializableClassId = RemoteFileMessageSerializableClassId + 18;

        /// <summary>
        /// Public because the file and directory info types outside this group also need these ids.
        /// </summary>
        public const int RemoteFileInfoSerializableClassId = RemoteFileMessageSerializableClassId + 19;
        /// <summary>
        /// This resolves to 6001 + 20 = 6021, the highest id here, so a new message type would take
        /// offset 21.
        /// </summary>
        public const int RemoteDirectoryInfoSerializableClassId = RemoteFileMessageSerializableClassId + 20;
    }

    /// <summary>
    /// One message carries the open parameters and the byte range together, so a single request
    /// covers open, seek, read and close.
    /// </summary>
    [AlohaSerializableClass(BulkFileReadRequestSerializableClassId)]
    internal class BulkFileReadRequest : RemoteFileMessage
    {
        /// <summary>
        /// The same member number can appear in different classes, because numbering restarts at 1
        /// in each one.
        /// </summary>
        [AlohaSerializableMember(1)]
        public string Filename { get; set; }

        /// <summary>
        /// DefaultValue has to match the constructor's assignment, because a member equal to its
        /// DefaultValue may be left out when serialized and then gets the constructor value on
        /// read.
        /// </summary>
        [DefaultValue(FileMode.OpenOrCreate)]
        [AlohaSerializableMember(2)]
        public FileMode Mode { get; set; }

        /// <summary>
        /// Read is both the DefaultValue and the constructor's assignment, which keeps the pair in
        /// step as the Mode comment requires.
        /// </summary>
        [DefaultValue(FileAccess.Read)]
        [AlohaSerializableMember(3)]
        public FileAccess Access { get; set; }

        /// <summary>
        /// The attributes here are listed in the opposite order to Mode and Access, and the
        /// DefaultValue still matches the constructor.
        /// </summary>
        [AlohaSerializableMember(4)]
        [DefaultValue(FileShare.ReadWrite)]
        public FileShare Share { get; set; }

        /// <summary>
        /// Position and Count are int, so one bulk read covers at most 2 GB from an offset below 2
        /// GB.
        /// </summary>
        [AlohaSerializableMember(5)]
        public int Position { get; set; }

        [AlohaSerializableMember(6)]
        public int Count { get; set; }
        
        /// <summary>
        /// These three assignments must stay equal to the DefaultValue attributes above, or an
        /// omitted member would be read back with a different value than was sent.
        /// </summary>
        public BulkFileReadRequest()
            : base()
        {
            Mode = FileMode.OpenOrCreate;
            Access = FileAccess.Read;
            Share = FileShare.ReadWrite;
        }
    }

    /// <summary>
    /// Data carries the bytes of the requested range.
    /// </summary>
    [AlohaSerializableClass(BulkFileReadResponseSerializableClassId)]
    internal class BulkFileReadResponse : RemoteFileMessage
    {
        [AlohaSerializableMember(1)]
        public byte[] Data { get; set; }
    }

    /// <summary>
    /// Closing names the file by FileId rather than by filename, unlike DeleteFileRequest and
    /// FileExistsRequest.
    /// </summary>
    [AlohaSerializableClass(CloseFileRequestSerializableClassId)]
    internal class CloseFileRequest : RemoteFileMessage
    {
        [AlohaSerializableMember(1)]
        public int FileId { get; set; }
    }
    
    [AlohaSerializableClass(DeleteFileRequestSerializableClassId)]
    internal class DeleteFileRequest : RemoteFileMessage
    {
        [AlohaSerializableMember(1)]
        public string Filename { get; set; }
    }
    
    [AlohaSerializableClass(FileExistsRequestSerializableClassId)]
    internal class FileExistsRequest : RemoteFileMessage
    {
        [AlohaSerializableMember(1)]
        public string Filename { get; set; }
    }

    [AlohaSerializableClass(FileExistsResponseSerializableClassId)]
    internal class FileExistsResponse : RemoteFileMessage
    {
        [AlohaSerializableMember(1)]
        public bool Exists { get; set; }
    }

    /// <summary>
    /// This type has no members, so its class id alone signals that the operation succeeded.
    /// </summary>
    [AlohaSerializableClass(SuccessMessageSerializableClassId)]
    internal class SuccessMessage : RemoteFileMessage
    {
    }

    [AlohaSerializableClass(WriteFileRequestSerializableClassId)]
    internal class WriteFileRequest : RemoteFileMessage
    {
        [AlohaSerializableMember(1)]
        public int FileId { get; set; }

        /// <summary>
        /// Position is long here, unlike the int offset in BulkFileReadRequest, so writes can start
        /// beyond 2 GB.
        /// </summary>
        [AlohaSerializableMember(2)]
        public long Position { get; set; }

        [AlohaSerializableMember(3)]
        public byte[] Data { get; set; }
    }

    [AlohaSerializableClass(SetFileLengthRequestSerializableClassId)]
    internal class SetFileLengthRequest : RemoteFileMessage
    {
        [AlohaSerializableMember(1)]
        public int FileId { get; set; }

        /// <summary>
        /// Length is a long, so the new file length may exceed 2 GB.
        /// </summary>
        [AlohaSerializableMember(2)]
        public long Length { get; set; }
    }

    /// <summary>
    /// Both names travel in one message, so the rename is requested as a single operation.
    /// </summary>
    [AlohaSerializableClass(RenameFileRequestSerializableClassId)]
    internal class RenameFileRequest : RemoteFileMessage
    {
        [AlohaSerializableMember(1)]
        public string FromFilename { get; set; }

        [AlohaSerializableMember(2)]
        public string ToFilename { get; set; }
    }
}
