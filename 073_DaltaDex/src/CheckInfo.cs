/*
 * Serializable holder for a check's id, seat number, two entry ids and a closed flag. Clone goes
 * through the copy constructor, so each value-type field is copied into a new, independent object.
 */
using System;

namespace DaltaDex
{
	/// <summary>
	/// Container class for check information .
	/// </summary>
	[Serializable]
	public class CheckInfo : ICloneable
	{
		public int                  CheckId                 { get; set; }
		public int                  SeatNum                 { get; set; }
		public int                  OpenItemEntryId         { get; set; }
		public int                  SpecialMessageEntryId   { get; set; }
		public bool                 CheckClosed             { get; set; }

        public CheckInfo() { }

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="copy"></param>
		public CheckInfo(CheckInfo copy)
		{
			CheckId					= copy.CheckId;
			SeatNum					= copy.SeatNum;
			OpenItemEntryId			= copy.OpenItemEntryId;
			SpecialMessageEntryId	= copy.SpecialMessageEntryId;
			CheckClosed				= copy.CheckClosed;
		}

		#region ICloneable Members

		/// <summary>
		/// Returns object, so callers must cast, as SessionData does with "as CheckInfo".
		/// </summary>
		public object Clone()
		{
			return new CheckInfo(this);
		}

		#endregion
	} // public class CheckInfo
} // namespace DaltaDex
