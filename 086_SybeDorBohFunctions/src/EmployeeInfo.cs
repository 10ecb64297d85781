/*
 * Serializable record naming the employee, store, job code, business day and modifier of a change.
 */
using System;

namespace SybeDorBohFunctions
{
    [Serializable]
    public class EmployeeInfo
    {
        public DateTime DayOfBusiness;
        public string ModifiedBy;
        public int EmployeeId;
        public int StoreId;
        public int JobcodeId;
    }
}
