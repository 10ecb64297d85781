/*
 * Declares the operations for changing a business day's shifts, breaks and other wages for an
 * employee at a store. Most operations come twice: one overload takes an EmployeeInfo plus a
 * ShiftBreakInfo or OtherWageInfo and returns an APICallResult, and the other takes the same data
 * as loose parameters and returns a string. EditBreak2 and DeleteBreak2 exist only in the object
 * form and take a NewShiftBreakInfo.
 */
using System;

namespace SybeDorBohFunctions
{
    public interface SybeDorBohFunctionHandler
    {  
        /// <summary>
        /// In the object overloads, EmployeeInfo carries the day, modifier, employee, store and job
        /// code values that the loose overloads list one by one.
        /// </summary>
        APICallResult AddShift(EmployeeInfo employeeInfo, ShiftBreakInfo shiftBreakInfo);
        /// <summary>
        /// The loose AddShift takes no ShiftId, while EditShift and DeleteShift do; PayRate, Tips
        /// and FailOnOverlappingShifts appear only in the shift overloads.
        /// </summary>
        string AddShift(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, DateTime TimeIn, DateTime TimeOut, int JobcodeId, double PayRate, double Tips, int ReasonId, int StoreId, bool FailOnOverlappingShifts);
        APICallResult EditShift(EmployeeInfo employeeInfo, ShiftBreakInfo shiftBreakInfo);
        string EditShift(DateTime DayOfBusiness, string ModifiedBy, int ShiftId, int EmployeeId, DateTime TimeIn,DateTime TimeOut, int JobcodeId, double PayRate, double Tips, int ReasonId, int StoreId, bool FailOnOverlappingShifts);
        APICallResult DeleteShift(EmployeeInfo employeeInfo, ShiftBreakInfo shiftBreakInfo);       
        string DeleteShift(DateTime DayOfBusiness, string ModifiedBy, int ShiftId, int EmployeeId, int StoreId);
        APICallResult AddBreak(EmployeeInfo employeeInfo, ShiftBreakInfo shiftBreakInfo);
        /// <summary>
        /// AddBreak and EditBreak take no BreakType; the Ex variants add it between TimeOut and
        /// IsPaid.
        /// </summary>
        string AddBreak(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int StoreId, int ShiftId, DateTime TimeIn, DateTime TimeOut, bool IsPaid, int ReasonId);
        APICallResult EditBreak(EmployeeInfo employeeInfo, ShiftBreakInfo shiftBreakInfo);
        string EditBreak(DateTime DayOfBusiness, string ModifiedBy, int BreakID, int EmployeeId, int StoreId, int ShiftId, DateTime TimeIn, DateTime TimeOut, bool IsPaid, int ReasonId);        
        APICallResult DeleteBreak(EmployeeInfo employeeInfo, ShiftBreakInfo shiftBreakInfo);        
        /// <summary>
        /// Here ShiftId comes before StoreId, while EditBreak puts StoreId first, so positional
        /// calls must follow each signature exactly.
        /// </summary>
        string DeleteBreak(DateTime DayOfBusiness, string ModifiedBy, int BreakID, int EmployeeId, int ShiftId, int StoreId);
        APICallResult AddBreakEx(EmployeeInfo employeeInfo, ShiftBreakInfo shiftBreakInfo);
        string AddBreakEx(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int StoreId, int ShiftId, DateTime TimeIn, DateTime TimeOut, int BreakType, bool IsPaid, int ReasonId);
        APICallResult EditBreakEx(EmployeeInfo employeeInfo, ShiftBreakInfo shiftBreakInfo);
        string EditBreakEx(DateTime DayOfBusiness, string ModifiedBy, int BreakID, int EmployeeId, int StoreId, int ShiftId, DateTime TimeIn, DateTime TimeOut , int BreakType, bool IsPaid, int ReasonId);
        APICallResult AddOtherWages(EmployeeInfo employeeInfo, OtherWageInfo otherWageInfo);
        string AddOtherWages(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId , int StoreId, int JobcodeId, int WageTypeId, DateTime Hours, double Amount);
        APICallResult EditOtherWages(EmployeeInfo employeeInfo, OtherWageInfo otherWageInfo);
        string EditOtherWages(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int OtherWageId, int StoreId, int JobcodeId, int WageTypeId, DateTime Hours, double Amount);                  
        APICallResult DeleteOtherWages(EmployeeInfo employeeInfo, OtherWageInfo otherWageInfo);
        string DeleteOtherWages(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int OtherWageId, int StoreId, int JobcodeId, int WageTypeId);
        /// <summary>
        /// These take NewShiftBreakInfo, so the caller supplies both the previous and the new
        /// TimeIn/TimeOut pairs; no string overload exists for them.
        /// </summary>
        APICallResult EditBreak2(EmployeeInfo employeeInfo, NewShiftBreakInfo newShiftBreakInfo);
        APICallResult DeleteBreak2(EmployeeInfo employeeInfo, NewShiftBreakInfo newShiftBreakInfo);                         
    
    }
}
