/*
 * Disposable writer with one Write overload for each type that IBinaryReader reads.
 */
using System;

namespace Aloha.Automation.Integration.Serialization {
	public interface IBinaryWriter : IDisposable {
		void Write(int value);
		void Write(string value);
		void Write(long value);
		void Write(uint value);
		void Write(byte value);
		void Write(ushort value);
		void Write(bool value);
		void Write(double value);
	}
}
