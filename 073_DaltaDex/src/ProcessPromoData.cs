/*
 * Serializable triple of entry, sequence and promotion ids. Clone and the copy constructor produce
 * a fully independent object, since all three fields are ints.
 */
using System;

namespace DaltaDex
{
	/// <summary>
	/// Container class for promotion processing data.
	/// </summary>
	[Serializable]
	public class ProcessPromoData : ICloneable
	{
        public int              EntryId     { get; set; }
        public int              SequenceId  { get; set; }
        public int              PromoId     { get; set; }

        public ProcessPromoData() { }

        /// <summary>
        /// Values are stored as given with no range checks, so zero or negative ids pass through.
        /// </summary>
        public ProcessPromoData(int  entryId, int sequenceId, int promoId)
		{
			EntryId    = entryId;
            SequenceId = sequenceId;
			PromoId    = promoId;
		}

        public ProcessPromoData(ProcessPromoData copy)
		{
            EntryId    = copy.EntryId;
            SequenceId = copy.SequenceId;
            PromoId    = copy.PromoId;
		}

		#region ICloneable Members

		public object Clone()
		{
			return new ProcessPromoData(this);
		}

		#endregion
	}
}
