using System.ComponentModel;
using System.IO;

using Fenvivan.Platform.Serialization;

namespace Fenvivan.Platform.NetworkFileSystem
{
    /// <summary>
    /// The class ids are offsets from 6001 and go over the wire to tag each message type, so an
    /// existing offset must never be renumbered or reused.
    /// </summary>
    [FenvivanSerializableClass(RemoteFileMessageSerializableClassId)]
    internal class RemoteFileMessage
    {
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
        public const int RemoteDirectoryInfoSerializableClassId = RemoteFileMessageSerializableClassId + 20;
    }

    [FenvivanSerializableClass(BulkFileReadRequestSerializableClassId)]
    internal class BulkFileReadRequest : RemoteFileMessage
    {
        [FenvivanSerializableMember(1)]
        public string Filename { get; set; }

        /// <summary>
        /// DefaultValue has to match the constructor's assignment, because a member equal to its
        /// DefaultValue may be left out when serialized and then gets the constructor value on
        /// read.
        /// </summary>
        [DefaultValue(FileMode.OpenOrCreate)]
        [FenvivanSerializableMember(2)]
        public FileMode Mode { get; set; }

        [DefaultValue(FileAccess.Read)]
        [FenvivanSerializableMember(3)]
        public FileAccess Access { get; set; }

        [FenvivanSerializableMember(4)]
        [DefaultValue(FileShare.ReadWrite)]
        public FileShare Share { get; set; }

        /// <summary>
        /// Position and Count are int, so one bulk read covers at most 2 GB from an offset below 2
        /// GB.
        /// </summary>
        [FenvivanSerializableMember(5)]
        public int Position { get; set; }

        [FenvivanSerializableMember(6)]
        public int Count { get; set; }
        
        public BulkFileReadRequest()
            : base()
        {
            Mode = FileMode.OpenOrCreate;
            Access = FileAccess.Read;
            Share = FileShare.ReadWrite;
        }
    }

    [FenvivanSerializableClass(BulkFileReadResponseSerializableClassId)]
    internal class BulkFileReadResponse : RemoteFileMessage
    {
        [FenvivanSerializableMember(1)]
        public byte[] Data { get; set; }
    }

    [FenvivanSerializableClass(CloseFileRequestSerializableClassId)]
    internal class CloseFileRequest : RemoteFileMessage
    {
        [FenvivanSerializableMember(1)]
        public int FileId { get; set; }
    }
    
    [FenvivanSerializableClass(DeleteFileRequestSerializableClassId)]
    internal class DeleteFileRequest : RemoteFileMessage
    {
        [FenvivanSerializableMember(1)]
        public string Filename { get; set; }
    }
    
    [FenvivanSerializableClass(FileExistsRequestSerializableClassId)]
    internal class FileExistsRequest : RemoteFileMessage
    {
        [FenvivanSerializableMember(1)]
        public string Filename { get; set; }
    }

    [FenvivanSerializableClass(FileExistsResponseSerializableClassId)]
    internal class FileExistsResponse : RemoteFileMessage
    {
        [FenvivanSerializableMember(1)]
        public bool Exists { get; set; }
    }
}
