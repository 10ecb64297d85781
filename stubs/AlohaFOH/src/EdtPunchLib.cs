// Stand-in for the POS back-office time-punch COM library (Interop.EdtPunchLib): the punch-edit
// interface a plug-in calls. The stand-in keeps the punches it is given in memory (shifts, their
// breaks, other wages) and refuses an edit of a punch it does not hold, a punch that ends before it
// starts, a break outside its shift and, when asked to, a shift that overlaps another of the employee.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using AlohaFOHLib;

namespace Interop.EdtPunchLib
{
    public enum EP_BREAKTYPES
    {
        ept_paid = 0,
        ept_predef = 1,
        ept_unscheduled = 2,
    }

    public interface IBohEdtPunches3
    {
        int AddBreak(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int StoreId, int ShiftId, DateTime TimeIn, DateTime TimeOut, bool IsPaid, int ReasonId);
        int AddBreakEx(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int StoreId, int ShiftId, DateTime TimeIn, DateTime TimeOut, EP_BREAKTYPES epBreakType, bool IsPaid, int ReasonId);
        int AddOtherWages(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int StoreId, int JobcodeId, int WageTypeId, DateTime Hours, double Amount);
        int AddShift(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, DateTime TimeIn, DateTime TimeOut, int JobcodeId, double PayRate, double Tips, int ReasonId, int StoreId, bool FailOnOverlappingShifts);
        void DeleteBreak(DateTime DayOfBusiness, string ModifiedBy, int BreakID, int EmployeeId, int ShiftId, int StoreId);
        void DeleteBreak2(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int StoreId, int ShiftId, DateTime shiftIn, DateTime shiftOut);
        void DeleteOtherWages(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int OtherWageId, int StoreId, int JobcodeId, int WageTypeId);
        void DeleteShift(DateTime DayOfBusiness, string ModifiedBy, int ShiftId, int EmployeeId, int StoreId);
        void EditBreak(DateTime DayOfBusiness, string ModifiedBy, int BreakID, int EmployeeId, int StoreId, int ShiftId, DateTime TimeIn, DateTime TimeOut, bool IsPaid, int ReasonId);
        void EditBreak2(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int StoreId, int ShiftId, DateTime shiftIn, DateTime shiftOut, DateTime breakIn, DateTime breakOut, EP_BREAKTYPES epBreakType, bool IsPaid, int ReasonId);
        void EditBreakEx(DateTime DayOfBusiness, string ModifiedBy, int BreakID, int EmployeeId, int StoreId, int ShiftId, DateTime TimeIn, DateTime TimeOut, EP_BREAKTYPES epBreakType, bool IsPaid, int ReasonId);
        void EditOtherWages(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int OtherWageId, int StoreId, int JobcodeId, int WageTypeId, DateTime Hours, double Amount);
        void EditShift(DateTime DayOfBusiness, string ModifiedBy, int ShiftId, int EmployeeId, DateTime TimeIn, DateTime TimeOut, int JobcodeId, double PayRate, double Tips, int ReasonId, int StoreId, bool FailOnOverlappingShifts);
    }

    public interface BohEdtPunches : IBohEdtPunches3
    {
    }

    [ComVisible(true)]
    [Guid("9E4D4E44-0E2B-4C57-9A1D-3F4C1E6A0D20")]
    public class BohEdtPunchesClass : BohEdtPunches
    {
        private class Punch
        {
            public int Id;
            public DateTime DayOfBusiness;
            public int EmployeeId;
            public int StoreId;
            public int ShiftId;
            public DateTime TimeIn;
            public DateTime TimeOut;
            public int JobcodeId;
            public int Kind;
            public double Amount;
        }

        private static readonly List<Punch> s_shifts = new List<Punch>();
        private static readonly List<Punch> s_breaks = new List<Punch>();
        private static readonly List<Punch> s_wages = new List<Punch>();
        private static int s_nextId = 1;

        private static Punch Find(List<Punch> list, int id, int employeeId)
        {
            Punch punch = list.FirstOrDefault(p => p.Id == id && p.EmployeeId == employeeId);
            if (punch == null)
                throw FohState.Error(FohState.ErrInvalidParameter);
            return punch;
        }

        private static void CheckTimes(DateTime timeIn, DateTime timeOut)
        {
            if (timeOut != DateTime.MinValue && timeOut < timeIn)
                throw FohState.Error(FohState.ErrInvalidParameter);
        }

        private static void SetShift(Punch shift, DateTime timeIn, DateTime timeOut, int jobcodeId, double payRate, bool failOnOverlap)
        {
            CheckTimes(timeIn, timeOut);
            if (failOnOverlap && s_shifts.Any(p => p != shift && p.EmployeeId == shift.EmployeeId && p.TimeIn < timeOut && timeIn < p.TimeOut))
                throw FohState.Error(FohState.ErrInvalidParameter);
            shift.TimeIn = timeIn;
            shift.TimeOut = timeOut;
            shift.JobcodeId = jobcodeId;
            shift.Amount = payRate;
        }

        private static Punch Break(DateTime dayOfBusiness, int employeeId, int storeId, int shiftId, DateTime timeIn, DateTime timeOut, EP_BREAKTYPES type)
        {
            Punch shift = Find(s_shifts, shiftId, employeeId);
            CheckTimes(timeIn, timeOut);
            if (timeIn < shift.TimeIn || (shift.TimeOut != DateTime.MinValue && timeOut > shift.TimeOut))
                throw FohState.Error(FohState.ErrInvalidParameter);
            return new Punch { DayOfBusiness = dayOfBusiness, EmployeeId = employeeId, StoreId = storeId, ShiftId = shiftId, TimeIn = timeIn, TimeOut = timeOut, Kind = (int)type };
        }

        public int AddShift(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, DateTime TimeIn, DateTime TimeOut, int JobcodeId, double PayRate, double Tips, int ReasonId, int StoreId, bool FailOnOverlappingShifts)
        {
            FohState.Trace("AddShift", ModifiedBy, EmployeeId, TimeIn, TimeOut, JobcodeId);
            lock (s_shifts)
            {
                var shift = new Punch { Id = s_nextId++, DayOfBusiness = DayOfBusiness, EmployeeId = EmployeeId, StoreId = StoreId };
                SetShift(shift, TimeIn, TimeOut, JobcodeId, PayRate, FailOnOverlappingShifts);
                s_shifts.Add(shift);
                return shift.Id;
            }
        }

        public void EditShift(DateTime DayOfBusiness, string ModifiedBy, int ShiftId, int EmployeeId, DateTime TimeIn, DateTime TimeOut, int JobcodeId, double PayRate, double Tips, int ReasonId, int StoreId, bool FailOnOverlappingShifts)
        {
            FohState.Trace("EditShift", ModifiedBy, ShiftId, EmployeeId, TimeIn, TimeOut, JobcodeId);
            lock (s_shifts)
                SetShift(Find(s_shifts, ShiftId, EmployeeId), TimeIn, TimeOut, JobcodeId, PayRate, FailOnOverlappingShifts);
        }

        public void DeleteShift(DateTime DayOfBusiness, string ModifiedBy, int ShiftId, int EmployeeId, int StoreId)
        {
            FohState.Trace("DeleteShift", ModifiedBy, ShiftId, EmployeeId);
            lock (s_shifts)
            {
                s_shifts.Remove(Find(s_shifts, ShiftId, EmployeeId));
                s_breaks.RemoveAll(b => b.ShiftId == ShiftId);
            }
        }

        public int AddBreak(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int StoreId, int ShiftId, DateTime TimeIn, DateTime TimeOut, bool IsPaid, int ReasonId)
        {
            return AddBreakEx(DayOfBusiness, ModifiedBy, EmployeeId, StoreId, ShiftId, TimeIn, TimeOut, IsPaid ? EP_BREAKTYPES.ept_paid : EP_BREAKTYPES.ept_unscheduled, IsPaid, ReasonId);
        }

        public int AddBreakEx(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int StoreId, int ShiftId, DateTime TimeIn, DateTime TimeOut, EP_BREAKTYPES epBreakType, bool IsPaid, int ReasonId)
        {
            FohState.Trace("AddBreakEx", ModifiedBy, EmployeeId, ShiftId, TimeIn, TimeOut, epBreakType);
            lock (s_shifts)
            {
                Punch brk = Break(DayOfBusiness, EmployeeId, StoreId, ShiftId, TimeIn, TimeOut, epBreakType);
                brk.Id = s_nextId++;
                s_breaks.Add(brk);
                return brk.Id;
            }
        }

        public void EditBreak(DateTime DayOfBusiness, string ModifiedBy, int BreakID, int EmployeeId, int StoreId, int ShiftId, DateTime TimeIn, DateTime TimeOut, bool IsPaid, int ReasonId)
        {
            EditBreakEx(DayOfBusiness, ModifiedBy, BreakID, EmployeeId, StoreId, ShiftId, TimeIn, TimeOut, IsPaid ? EP_BREAKTYPES.ept_paid : EP_BREAKTYPES.ept_unscheduled, IsPaid, ReasonId);
        }

        public void EditBreakEx(DateTime DayOfBusiness, string ModifiedBy, int BreakID, int EmployeeId, int StoreId, int ShiftId, DateTime TimeIn, DateTime TimeOut, EP_BREAKTYPES epBreakType, bool IsPaid, int ReasonId)
        {
            FohState.Trace("EditBreakEx", ModifiedBy, BreakID, EmployeeId, ShiftId, TimeIn, TimeOut, epBreakType);
            lock (s_shifts)
            {
                Punch old = Find(s_breaks, BreakID, EmployeeId);
                Punch brk = Break(DayOfBusiness, EmployeeId, StoreId, ShiftId, TimeIn, TimeOut, epBreakType);
                brk.Id = old.Id;
                s_breaks[s_breaks.IndexOf(old)] = brk;
            }
        }

        public void EditBreak2(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int StoreId, int ShiftId, DateTime shiftIn, DateTime shiftOut, DateTime breakIn, DateTime breakOut, EP_BREAKTYPES epBreakType, bool IsPaid, int ReasonId)
        {
            FohState.Trace("EditBreak2", ModifiedBy, EmployeeId, ShiftId, shiftIn, shiftOut, breakIn, breakOut);
            lock (s_shifts)
            {
                Punch old = s_breaks.FirstOrDefault(b => b.EmployeeId == EmployeeId && b.ShiftId == ShiftId && b.TimeIn == shiftIn && b.TimeOut == shiftOut);
                if (old == null)
                    throw FohState.Error(FohState.ErrInvalidParameter);
                Punch brk = Break(DayOfBusiness, EmployeeId, StoreId, ShiftId, breakIn, breakOut, epBreakType);
                brk.Id = old.Id;
                s_breaks[s_breaks.IndexOf(old)] = brk;
            }
        }

        public void DeleteBreak(DateTime DayOfBusiness, string ModifiedBy, int BreakID, int EmployeeId, int ShiftId, int StoreId)
        {
            FohState.Trace("DeleteBreak", ModifiedBy, BreakID, EmployeeId, ShiftId);
            lock (s_shifts)
                s_breaks.Remove(Find(s_breaks, BreakID, EmployeeId));
        }

        public void DeleteBreak2(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int StoreId, int ShiftId, DateTime shiftIn, DateTime shiftOut)
        {
            FohState.Trace("DeleteBreak2", ModifiedBy, EmployeeId, ShiftId, shiftIn, shiftOut);
            lock (s_shifts)
                if (s_breaks.RemoveAll(b => b.EmployeeId == EmployeeId && b.ShiftId == ShiftId && b.TimeIn == shiftIn && b.TimeOut == shiftOut) == 0)
                    throw FohState.Error(FohState.ErrInvalidParameter);
        }

        public int AddOtherWages(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int StoreId, int JobcodeId, int WageTypeId, DateTime Hours, double Amount)
        {
            FohState.Trace("AddOtherWages", ModifiedBy, EmployeeId, JobcodeId, WageTypeId, Amount);
            lock (s_shifts)
            {
                var wage = new Punch { Id = s_nextId++, DayOfBusiness = DayOfBusiness, EmployeeId = EmployeeId, StoreId = StoreId, JobcodeId = JobcodeId, Kind = WageTypeId, TimeIn = Hours, Amount = Amount };
                s_wages.Add(wage);
                return wage.Id;
            }
        }

        public void EditOtherWages(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int OtherWageId, int StoreId, int JobcodeId, int WageTypeId, DateTime Hours, double Amount)
        {
            FohState.Trace("EditOtherWages", ModifiedBy, EmployeeId, OtherWageId, WageTypeId, Amount);
            lock (s_shifts)
            {
                Punch wage = Find(s_wages, OtherWageId, EmployeeId);
                wage.JobcodeId = JobcodeId;
                wage.Kind = WageTypeId;
                wage.TimeIn = Hours;
                wage.Amount = Amount;
            }
        }

        public void DeleteOtherWages(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int OtherWageId, int StoreId, int JobcodeId, int WageTypeId)
        {
            FohState.Trace("DeleteOtherWages", ModifiedBy, EmployeeId, OtherWageId, WageTypeId);
            lock (s_shifts)
                s_wages.Remove(Find(s_wages, OtherWageId, EmployeeId));
        }
    }
}
