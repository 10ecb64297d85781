/*
 * Serializable records for one shift or break: ShiftBreakInfo holds a single TimeIn/TimeOut pair,
 * while NewShiftBreakInfo holds an old and a new pair and otherwise has the same fields.
 */
using System;

namespace SybeDorBohFunctions
{
    [Serializable]
    public class ShiftBreakInfo
    {
        public int BreakId;
        public int ShiftId;
        public DateTime TimeIn;
        public DateTime TimeOut;
        public bool IsPaid;
        public int ReasonId;
        public int BreakType;
        public double PayRate;

        /// <summary>
        /// Tips and FailOnOverlappingShifts match the shift-only parameters of the loose AddShift
        /// and EditShift overloads.
        /// </summary>
        public double Tips;
        public bool FailOnOverlappingShifts;
    }

    [Serializable]
    public class NewShiftBreakInfo
    {
        public int BreakId;
        public int ShiftId;
        public DateTime TimeInOld;
        public DateTime TimeOutOld;
        public DateTime TimeInNew;
        public DateTime TimeOutNew;

        public bool IsPaid;
        public int ReasonId;
        public int BreakType;
        public double PayRate;
        public double Tips;
        public bool FailOnOverlappingShifts;

    }
}
