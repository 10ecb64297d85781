namespace SixIntTypes
{
    /// <summary>
    /// The ids of one host event, in the order the plug-in passes them.
    /// </summary>
    internal sealed class SixIntTuple
    {
        public SixIntTuple(int managerId, int employeeId, int queueId, int tableId, int checkId, int reasonId)
        {
            ManagerId = managerId;
            EmployeeId = employeeId;
            QueueId = queueId;
            TableId = tableId;
            CheckId = checkId;
            ReasonId = reasonId;
        }

        public int ManagerId { get; }
        public int EmployeeId { get; }
        public int QueueId { get; }
        public int TableId { get; }
        public int CheckId { get; }
        public int ReasonId { get; }
    }
}
