/*
 * Checks the length-prefixed format of AlohaSerializer. Messages written as the base type
 * RemoteFileMessage come back as their concrete type with nested arrays, null elements, longs,
 * enums, DateTime ticks and byte arrays intact. Members at their default value are left out and
 * read back as that default. The 4-byte prefix holds the body length, a stream cut short raises
 * EndOfStreamException, and writing a plain object raises SerializationException.
 */
using System;
using System.IO;
using Aloha.Platform.NetworkFileSystem;
using Aloha.Platform.Serialization;
using Xunit;

namespace Aloha.Tests
{
	public class SerializerTests
	{
		static T RoundTrip<T>(T message)
		{
			var stream = new MemoryStream();
			new AlohaSerializer(false).SerializeWithLengthPrefix(stream, message);
			// The stream must be rewound because reading starts at the current position, which is
			// at the end after writing.
			stream.Position = 0;
			return new AlohaSerializer(false).DeserializeWithLengthPrefix<T>(stream);
		}

		[Fact]
		public void SerializedObjectComesBackEqual()
		{
			var written = DateTime.UtcNow;
			var response = new GetFilesResponse
			{
				Files = new[]
				{
					new RemoteFileInfo { Name = "ALOHA.INI", Length = 1234567890123, Attributes = FileAttributes.ReadOnly, LastWriteTimeUtc = written },
					null
				}
			};
			// Writing through the base type means the concrete type has to be recorded in the
			// stream for this cast to succeed.
			var read = (GetFilesResponse)RoundTrip<RemoteFileMessage>(response);
			Assert.Equal(2, read.Files.Length);
			Assert.Equal("ALOHA.INI", read.Files[0].Name);
			Assert.Equal(1234567890123, read.Files[0].Length);
			Assert.Equal(FileAttributes.ReadOnly, read.Files[0].Attributes);
			// Comparing Ticks checks that the time keeps its full precision.
			Assert.Equal(written.Ticks, read.Files[0].LastWriteTimeUtc.Ticks);
			Assert.Null(read.Files[1]);

			var data = (ReadFileResponse)RoundTrip<RemoteFileMessage>(new ReadFileResponse { Data = new byte[] { 0, 1, 255 } });
			Assert.Equal(new byte[] { 0, 1, 255 }, data.Data);
		}

		static long Size(RemoteFileMessage message)
		{
			var stream = new MemoryStream();
			new AlohaSerializer(false).SerializeWithLengthPrefix(stream, message);
			return stream.Length;
		}

		[Fact]
		public void MembersAtTheirDefaultValueAreLeftOutAndReadAsDefault()
		{
			var plain = new OpenFileRequest { Filename = "a" };
			var changed = new OpenFileRequest { Filename = "a", Mode = FileMode.Create };
			// Mode left at its default is not written, so the plain request is smaller than the
			// one with Mode set to Create.
			Assert.True(Size(plain) < Size(changed));
			Assert.Equal(FileMode.OpenOrCreate, ((OpenFileRequest)RoundTrip<RemoteFileMessage>(plain)).Mode);
			Assert.Equal(FileMode.Create, ((OpenFileRequest)RoundTrip<RemoteFileMessage>(changed)).Mode);
		}

		[Fact]
		public void LengthPrefixFramesTheMessageAndShortStreamsFail()
		{
			var stream = new MemoryStream();
			new AlohaSerializer(false).SerializeWithLengthPrefix<RemoteFileMessage>(stream, new DeleteFileRequest { Filename = "x" });
			byte[] bytes = stream.ToArray();
			// The prefix excludes its own 4 bytes: a 30-byte stream carries the value 26, read
			// here in this machine's byte order.
			Assert.Equal(bytes.Length - 4, BitConverter.ToInt32(bytes, 0));

			Assert.Throws<EndOfStreamException>(() =>
				new AlohaSerializer(false).DeserializeWithLengthPrefix<RemoteFileMessage>(new MemoryStream(bytes, 0, bytes.Length - 1)));
			Assert.Throws<SerializationException>(() =>
				new AlohaSerializer(false).SerializeWithLengthPrefix<object>(new MemoryStream(), new object()));
		}
	}
}
