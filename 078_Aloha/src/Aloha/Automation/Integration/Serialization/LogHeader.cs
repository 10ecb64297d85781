/*
 * Immutable record of a log header's signature, length and version, with value equality.
 */
namespace Aloha.Automation.Integration.Serialization
{
	public class LogHeader
	{
		private readonly uint m_Signature;
		private readonly int m_HeaderLength;
		private readonly int m_Version;

		public LogHeader(uint signature, int headerLength, int version)
		{
			m_Signature = signature;
			m_HeaderLength = headerLength;
			m_Version = version;
		}

		public uint Signature { get { return m_Signature; } }

		public int HeaderLength { get { return m_HeaderLength; } }

		public int Version { get { return m_Version; } }

		public override string ToString()
		{
			return string.Format("Log header with signature: {0}, version: {1}", Signature, Version);
		}

		public override bool Equals(object obj)
		{
			var other = obj as LogHeader;

			// Equality requires the same runtime type and all three fields to be equal.
			return other != null && other.GetType() == GetType()
				   && Signature == other.Signature &&
				   HeaderLength == other.HeaderLength && Version == other.Version;
		}

		public override int GetHashCode()
		{
			// Hashing only the signature stays consistent with Equals, because equal headers
			// always share a signature.
			return m_Signature.GetHashCode();
		}
	}
}
