/*
 * Reads and writes a file held by the remote file server through the RemoteFileClient, keeping the
 * position and the known length locally. Read and Write send the current position with each
 * request and then advance it, while Seek and Position only move the local value and send nothing.
 * Disposing sends one CloseFile and turns CanRead, CanSeek and CanWrite false.
 */
using System;
using System.IO;

namespace Aloha.Platform.NetworkFileSystem
{
    /// <summary>
    /// A file opened on the remote file server. Each read, write, flush and length change is one
    /// request to the server through the RemoteFileClient; closing the stream closes the remote
    /// file.
    /// </summary>
    internal class RemoteFileStream : Stream
    {
        public RemoteFileStream(RemoteFileClient client, int fileId, long length, bool canRead, bool canWrite)
        {
            m_Client = client;
            m_FileId = fileId;
            m_Length = length;
            m_CanRead = canRead;
            m_CanWrite = canWrite;
        }

        public override bool CanRead { get { return m_CanRead && !m_Closed; } }

        public override bool CanSeek { get { return !m_Closed; } }

        public override bool CanWrite { get { return m_CanWrite && !m_Closed; } }

        public override long Length { get { return m_Length; } }

        public override long Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (!CanRead)
            {
                throw new NotSupportedException("RemoteFileStream: the file is not open for reading.");
            }
            // Never asks past the known end: with length 100, position 90 and count 50 it requests
            // 10 bytes, and at or past the end it returns 0 without a request.
            count = (int)Math.Min(count, Math.Max(0, m_Length - m_Position));
            if (count == 0)
            {
                return 0;
            }
            byte[] data;
            m_Client.ReadFile(m_FileId, m_Position, count, out data);
            // A null or short reply counts as fewer bytes read, and a longer one is cut to count.
            int read = data == null ? 0 : Math.Min(count, data.Length);
            if (read > 0)
            {
                Buffer.BlockCopy(data, 0, buffer, offset, read);
            }
            m_Position += read;
            return read;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (!CanWrite)
            {
                throw new NotSupportedException("RemoteFileStream: the file is not open for writing.");
            }
            m_Client.WriteFile(m_FileId, m_Position, buffer, offset, count);
            m_Position += count;
            // Writing past the end grows the local length: length 10, position 8 and a write of 5
            // bytes give position 13 and length 13.
            m_Length = Math.Max(m_Length, m_Position);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            // Only the local position moves; the server is not contacted.
            switch (origin)
            {
                case SeekOrigin.Begin:
                    m_Position = offset;
                    break;
                case SeekOrigin.Current:
                    m_Position += offset;
                    break;
                case SeekOrigin.End:
                    m_Position = m_Length + offset;
                    break;
            }
            return m_Position;
        }

        public override void SetLength(long value)
        {
            // The server is told first, and the local length changes only if that call returns.
            m_Client.SetFileLength(m_FileId, value);
            m_Length = value;
        }

        public override void Flush()
        {
            if (!m_Closed && m_CanWrite)
            {
                m_Client.FlushFile(m_FileId);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes a second Dispose or Close send nothing more.
            if (!m_Closed)
            {
                m_Closed = true;
                m_Client.CloseFile(m_FileId);
            }
            base.Dispose(disposing);
        }

        readonly RemoteFileClient m_Client;
        readonly int m_FileId;
        readonly bool m_CanRead;
        readonly bool m_CanWrite;
        long m_Length;
        long m_Position;
        bool m_Closed;
    }
}
