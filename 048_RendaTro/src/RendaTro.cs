/*
 * Declares a delegate that takes a check ID and a display board number, and an enum of actions for
 * tracked items.
 */
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;
using Amib.Threading;

namespace RendaTro
{
    internal delegate void MobileOrderReceivedDelegate(int checkId, int displayBoard);

    public enum TrackerAction
    {
        DO_NOTHING,
        SEND_ITEM,
        UPDATE_ITEM,
        DELETE_ITEM
    }
}
