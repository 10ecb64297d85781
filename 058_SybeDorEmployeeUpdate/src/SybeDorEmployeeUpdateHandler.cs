/*
 * Declares a serializable call-result record and a service interface whose add, edit and delete
 * operations each take an employee update as an XML string and return that record.
 */
using System;
using System.Data.SqlTypes;

namespace SybeDorEmployeeUpdate
{
    [Serializable()]
    public class CallResultInfo
    {
        public string UpdateType;
        public bool CallResult;
        public string Message;
        public int EmployeeID;

        #region constructore

        /// <summary>
        /// Leaves every field at its default value (null, false or zero), so callers fill in the
        /// result field by field.
        /// </summary>
        public CallResultInfo()
        {
            
        }

        #endregion
    }

    public interface SybeDorEmployeeUpdateHandler : SybeDorCommon.SybeDorServiceBase
    {
        Guid Ping();
        CallResultInfo AddEmployee(String xmlEmployeeUpdate);
        CallResultInfo EditEmployee(String xmlEmployeeUpdate);
        CallResultInfo DeleteEmployee(String xmlEmployeeUpdate); 
    }
}
