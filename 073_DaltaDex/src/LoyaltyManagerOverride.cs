using System;

namespace DaltaDex
{
	[Serializable]
	public class LoyaltyManagerOverride
	{
		/// <summary>
		/// Lower-case names are part of the serialized shape; renaming them changes that shape.
		/// </summary>
		public int magCardOnly { get; set; }
		public int maxChecks { get; set; }
		public int series { get; set; }
	} // public class LoyaltyManagerOverride
} // namespace DaltaDex
