/*
 * Serializable snapshot of a check: employee, table, queue, seat, day part, revenue center, total
 * and its items. The full constructor copies the item array into a fresh one. ToString renders a
 * multi-line dump, with the items between "Items /" and "Items \" lines.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace DaltaDex
{
    /// <summary>
    /// Class to encapsulate the check detail info
    /// passed to calculations
    /// </summary>
	[Serializable]
	public class eFreqCheckDetail
	{
		/// <summary>
		/// XmlSerializer writes the items as a wrapping element with one child per item.
		/// </summary>
		[XmlArray]
        public eFreqItem[]
			CheckItems;
		public int OpenTime;			
		public uint DayPart;
		public uint RevenueCenter;
		public uint EmpId;
		public int CheckId;
		public uint TableId;
		public uint TableDefId;
		public uint QueueId;
		public int SeatNum;
		public string EmpName;
		public double CheckTotal;
		public int OpenItemEntryId;
		public int SpecialMessageEntryId;

		public eFreqCheckDetail() { }

		public eFreqCheckDetail(uint empId, int checkId, uint tableId, uint tableDefId,
				uint queueId, int seatNum, string empName, eFreqItem[] items, int time,
				uint dayPart, uint revenueCenter, int openItemEntryId, int specialMessageEntryId,
				double checkTotal)
		{
			EmpId = empId;
			CheckId = checkId;
			TableId = tableId;
			TableDefId = tableDefId;
			QueueId = queueId;
			SeatNum = seatNum;
			EmpName = empName;
			// Copies the elements into a new array of equal length, so later replacing entries in
			// the caller's array leaves CheckItems unchanged; a null items argument throws here.
			CheckItems = new eFreqItem[items.Length];
			items.CopyTo(CheckItems, 0);
			OpenTime = time;
			DayPart = dayPart;
			RevenueCenter = revenueCenter;
			OpenItemEntryId = openItemEntryId;
			SpecialMessageEntryId = specialMessageEntryId;
			CheckTotal = checkTotal;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			sb.AppendLine("eFreqCheckDetail:");
			sb.AppendFormat("EmpId == {0}\n", this.EmpId);
			sb.AppendFormat("CheckId == {0}\n", this.CheckId);
			sb.AppendFormat("TableId == {0}\n", this.TableId);
			sb.AppendFormat("TableDefId == {0}\n", this.TableDefId);
			sb.AppendFormat("QueueId == {0}\n", this.QueueId);
			sb.AppendFormat("SeatNum == {0}\n", this.SeatNum);
			sb.AppendFormat("EmpName == {0}\n", this.EmpName);
			sb.AppendFormat("OpenTime == {0}\n", this.OpenTime);
			sb.AppendFormat("DayPart == {0}\n", this.DayPart);
			sb.AppendFormat("RevenueCenter == {0}\n", this.RevenueCenter);
			sb.AppendFormat("SpecialMessageEntryId == {0}\n", this.SpecialMessageEntryId);
			sb.AppendFormat("CheckTotal == {0}\n", this.CheckTotal);

			sb.AppendLine("Items /");
			// Each item is appended through its own ToString with no separator. After the
			// parameterless constructor CheckItems is null, so this loop throws.
			foreach (eFreqItem item in CheckItems)
				sb.Append(item);
			sb.AppendLine("Items \\");
			
			return sb.ToString();
		}
	} // public class eFreqCheckDetail
}
