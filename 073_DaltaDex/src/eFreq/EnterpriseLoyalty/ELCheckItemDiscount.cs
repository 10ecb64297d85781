/*
 * Serializable pair of a check item ID and the discount applied to it.
 */
using System;

namespace DaltaDex.eFreq.EnterpriseLoyalty
{
	[Serializable]
	public sealed class ELCheckItemDiscount
	{
		public int checkItemID { get; set; }
		public decimal discount { get; set; }
	}
}
