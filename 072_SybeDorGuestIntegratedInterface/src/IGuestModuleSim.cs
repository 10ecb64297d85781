/*
 * Defines the handler signatures for table open, move and remove events, plus an interface
 * extending SybeDorServiceBase through which a simulator raises each event on demand.
 */
using SybeDorCommon;

namespace SybeDorGuestIntegratedInterface
{
    public delegate void OpenTable(object sender, OpenTableEventArgs args);
    public delegate void MoveTable(object sender, MoveTableEventArgs args);
    /// <summary>
    /// Unlike the other two handlers, this one gets no sender and no EventArgs, only the table
    /// number.
    /// </summary>
    public delegate void RemoveTable(int TableNumber);

    public interface IGuestModuleSim : SybeDorServiceBase
    {
        void RaiseOpenTableEvent(OpenTableEventArgs args);
        void RaiseMoveTableEvent(MoveTableEventArgs args);
        void RaiseRemoveTableEvent(int tableNum);
    }
}
