/*
 * Creates an appending writer that reports whether it starts the stream, and a reader that reports
 * the total length.
 */
namespace Aloha.Automation.Integration.Serialization {
    public interface IBinarySerializerFactory {
        IBinaryWriter CreateAppendingWriter(out bool isAtStartOfUnderlyingStream);
        IBinaryReader CreateReader(out int totalLength);
        string SourcePath { get; set; }
    }
}
