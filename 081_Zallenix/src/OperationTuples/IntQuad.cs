namespace QuadTypes
{
    /// <summary>
    /// The ids of one host event, in the order the plug-in passes them.
    /// </summary>
    internal sealed class IntQuad
    {
        public IntQuad(int employeeId, int queueId, int tableId, int checkId)
        {
            EmployeeId = employeeId;
            QueueId = queueId;
            TableId = tableId;
            CheckId = checkId;
        }

        public int EmployeeId { get; }
        public int QueueId { get; }
        public int TableId { get; }
        public int CheckId { get; }
    }
}
