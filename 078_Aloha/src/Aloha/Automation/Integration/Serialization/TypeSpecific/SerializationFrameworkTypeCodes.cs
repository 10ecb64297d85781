/*
 * Ushort type codes for framework types such as primitives, strings, arrays, DateTime, Guid and
 * dictionaries. Double at 257 and StringDictionary at 258 exceed a byte, so these codes need at
 * least 16 bits.
 */
namespace Aloha.Automation.Integration.Serialization.TypeSpecific {
	// ReSharper disable once InconsistentNaming
	public static class SerializationFrameworkTypeCodes {
		public const ushort Int64 = 238;		
		public const ushort UInt32 = 239;		
		public const ushort Int32 = 240;		
		public const ushort Byte = 241;		    
        public const ushort String = 242;
		public const ushort TimeSpan = 243;
		public const ushort UInt16 = 244;
		public const ushort Array = 247;
		public const ushort Bool = 248;
		public const ushort DateTime = 249;
		public const ushort Guid = 250;
		public const ushort KeyedInstanceValue = 254;
		public const ushort LogEntry = 255;
		public const ushort Double = 257;
		public const ushort StringDictionary = 258;
	}
}
