/*
 * Tests RemoteFileClient against a loopback server built into the test class. The constructor
 * makes a temporary folder and starts a listener on a port the OS picks, and a background thread
 * serves one connection. That thread reads length-prefixed RemoteFileMessage requests with
 * AlohaSerializer, answers each against the folder and sends the reply the same way. The test
 * copies a file up, renames, checks existence, copies it back, deletes it and expects a server
 * error to surface as RemoteFileException; Dispose stops the listener and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Aloha.Platform.NetworkFileSystem;
using Aloha.Platform.Serialization;
using Xunit;

namespace Aloha.Tests
{
	/// <summary>
	/// The part holds only the client side of the remote file protocol, so the test answers each
	/// request on loopback from a temporary folder, as the request and response messages imply.
	/// </summary>
	public class RemoteFileClientTests : IDisposable
	{
		readonly string m_Folder = Path.Combine(Path.GetTempPath(), "nfs-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Port 0 lets the OS pick a free port; the test reads the actual port from LocalEndpoint
		/// when it builds the client.
		/// </summary>
		readonly TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);
		/// <summary>
		/// File ids are 1-based positions in opening order; Close does not remove an entry, so ids
		/// are never reused.
		/// </summary>
		readonly Dictionary<int, FileStream> m_Files = new Dictionary<int, FileStream>();

		public RemoteFileClientTests()
		{
			Directory.CreateDirectory(m_Folder);
			m_Listener.Start();
			// A background thread does not keep the test process alive if the client never
			// disconnects.
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Dispose()
		{
			m_Listener.Stop();
			Directory.Delete(m_Folder, true);
		}

		void Serve()
		{
			// Only one connection is accepted, so the client must send all its requests over a
			// single connection.
			using (NetworkStream stream = m_Listener.AcceptTcpClient().GetStream())
			{
				var serializer = new AlohaSerializer(false);
				try
				{
					// The loop ends when reading the next request hits the end of the stream, that
					// is, when the client has closed its side.
					while (true)
					{
						RemoteFileMessage request = serializer.DeserializeWithLengthPrefix<RemoteFileMessage>(stream);
						RemoteFileMessage response;
						// Any failure while answering, including an unknown request type, is sent
						// back as an ErrorMessage carrying the exception text instead of ending
						// the server loop.
						try { response = Answer(request); }
						catch (Exception e) { response = new ErrorMessage(e.Message); }
						serializer.SerializeWithLengthPrefix(stream, response);
					}
				}
				catch (EndOfStreamException) { }
			}
		}

		RemoteFileMessage Answer(RemoteFileMessage request)
		{
			switch (request)
			{
				case OpenFileRequest open:
					var file = new FileStream(Path.Combine(m_Folder, open.Filename), open.Mode, open.Access, open.Share);
					// The id is Count + 1 before the add, which equals Count after it: the first
					// open gets 1, the second gets 2, and that same number is returned as FileId.
					m_Files.Add(m_Files.Count + 1, file);
					return new OpenFileResponse { FileId = m_Files.Count, Length = file.Length, LastWriteTimeUtc = File.GetLastWriteTimeUtc(file.Name) };
				case ReadFileRequest read:
					var data = new byte[read.Count];
					m_Files[read.FileId].Position = read.Position;
					// Read may return fewer bytes than asked near the end of the file, so the
					// buffer is shrunk to the count read; a read at the end returns an empty
					// array.
					Array.Resize(ref data, m_Files[read.FileId].Read(data, 0, read.Count));
					return new ReadFileResponse { Data = data };
				case WriteFileRequest write:
					m_Files[write.FileId].Position = write.Position;
					m_Files[write.FileId].Write(write.Data, 0, write.Data.Length);
					return new SuccessMessage();
				case FlushFileRequest flush:
					m_Files[flush.FileId].Flush();
					return new SuccessMessage();
				case CloseFileRequest close:
					m_Files[close.FileId].Close();
					return new SuccessMessage();
				case FileExistsRequest exists:
					return new FileExistsResponse { Exists = File.Exists(Path.Combine(m_Folder, exists.Filename)) };
				case RenameFileRequest rename:
					File.Move(Path.Combine(m_Folder, rename.FromFilename), Path.Combine(m_Folder, rename.ToFilename));
					return new SuccessMessage();
				case DeleteFileRequest delete:
					File.Delete(Path.Combine(m_Folder, delete.Filename));
					return new SuccessMessage();
			}
			throw new NotSupportedException(request.GetType().Name);
		}

		[Fact]
		public void ClientWritesReadsRenamesAndDeletesARemoteFile()
		{
			var client = new RemoteFileClient("127.0.0.1", ((IPEndPoint)m_Listener.LocalEndpoint).Port);
			string local = Path.Combine(m_Folder, "local.txt");
			// The text holds CRLF and backslashes, so comparing whole files checks that bytes pass
			// through unchanged.
			File.WriteAllText(local, "TERM=1\r\nIBERDIR=C:\\BOOTDRV\\ALOHA");

			client.CopyToRemoteFile(local, "ALOHA.INI");
			Assert.Equal(File.ReadAllText(local), File.ReadAllText(Path.Combine(m_Folder, "ALOHA.INI")));

			client.Rename("ALOHA.INI", "ALOHA.BAK");
			Assert.False(client.FileExists("ALOHA.INI"));
			Assert.True(client.FileExists("ALOHA.BAK"));

			string copy = Path.Combine(m_Folder, "copy.txt");
			// CopyFromRemoteFile returns the number of bytes copied, which must equal the local
			// file's length.
			Assert.Equal(new FileInfo(local).Length, client.CopyFromRemoteFile("ALOHA.BAK", copy));
			Assert.Equal(File.ReadAllText(local), File.ReadAllText(copy));

			client.DeleteFile("ALOHA.BAK");
			Assert.False(client.FileExists("ALOHA.BAK"));

			// A server error comes back as a RemoteFileException.
			Assert.Throws<RemoteFileException>(() => client.Rename("missing", "other"));
			client.Shutdown();
		}
	}
}
