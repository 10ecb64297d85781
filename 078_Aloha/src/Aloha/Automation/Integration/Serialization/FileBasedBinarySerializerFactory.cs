/*
 * Opens the file at SourcePath for appending or for reading, and wraps the stream in the project's
 * binary reader and writer types.
 */
using System.IO;
using log4net;

namespace Aloha.Automation.Integration.Serialization
{
	public class FileBasedBinarySerializerFactory : IBinarySerializerFactory
	{
		private static readonly ILog Log = LoggerRetriever.GetLogger(typeof (FileBasedBinarySerializerFactory));

		public string SourcePath { get; set; }

		public IBinaryWriter CreateAppendingWriter(out bool isAtStartOfUnderlyingStream)
		{
			// FileMode.Append creates the file if it is absent and positions at its end, so
			// position 0 means the file was empty.
			var stream = File.Open(SourcePath, FileMode.Append, FileAccess.Write);
			isAtStartOfUnderlyingStream = stream.Position == 0;

			Log.DebugFormat("Creating a writable stream to {0}.  Is at start of file? {1}", SourcePath, isAtStartOfUnderlyingStream);

			return new BinaryWriterBoundary(new BinaryWriter(stream));
		}

		public IBinaryReader CreateReader(out int totalLength)
		{
			totalLength = int.MaxValue;
			
			Log.DebugFormat("Creating a readable stream to {0}.  Total length of file is {1}", SourcePath, totalLength);

			// FileMode.Open requires the file to exist; a missing file throws
			// FileNotFoundException.
			return new BinaryReaderBoundary(new BinaryReader(File.Open(SourcePath, FileMode.Open, FileAccess.Read)));
		}
	}
}
