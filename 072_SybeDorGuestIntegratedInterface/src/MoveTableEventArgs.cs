/*
 * Describes a table move as the old table's id plus the full open-table data for the destination;
 * ToString shows both ids and then the destination's own text.
 */
using System;

namespace SybeDorGuestIntegratedInterface
{
    [Serializable]
    public class MoveTableEventArgs : EventArgs
    {
        public int OldTableId;
        public OpenTableEventArgs NewTableInfo;

        public override string ToString()
        {
            return string.Format("Move From {0} to {1} [{2}]", OldTableId, NewTableInfo.TableId, NewTableInfo);
        }
    }
}
