/*
 * Disposable reader for primitives, strings, bools and doubles from binary data, with PeekChar for
 * looking ahead.
 */
using System;

namespace Aloha.Automation.Integration.Serialization {
	public interface IBinaryReader : IDisposable {
        string ReadString();
        int ReadInt32();
        byte ReadByte();
        long ReadInt64();
        ushort ReadUInt16();
        int PeekChar();
        uint ReadUInt32();
	    bool ReadBool();
	    double ReadDouble();
	}
}
