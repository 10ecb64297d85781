/*
 * Gathers the identifiers that describe a check at a terminal into one record: check, table,
 * queue, seat, employee, job code, order mode, day part, revenue center and open time. The values
 * come either from explicit arguments or from the terminal's local state, read through an
 * IAlohaFOHObject. The two shorter GetRequiredData overloads fill in the current check and/or
 * table from local state and hand off to the four-argument one. All three return null when
 * fohObject is null or a lookup throws, and they log the exception through the static Logger.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace BraviRel
{
    [ComVisible(false)]
    public class RequiredData
    {
        /// <summary>
        /// Shared by every instance. The GetRequiredData overloads write to it in their catch
        /// blocks, so it must be assigned before they are called.
        /// </summary>
        public static TelteBex.ILogWriter Logger;
        public int TermId;
        public int CheckId;
        public int TableId;
        public int QueueId;
        public int TableDefId;
        public int SeatNum;
        public int EmpId;
        public string EmpName;
        public string EmpNickName;
        public int JobcodeId;
        public int OrderMode;
        public string TippableEmployeeName;
        public int TippableEmployeeId;
        public int DayPartId;
        public int RevenueCenterId;
        public int OpenTime;

        /// <summary>
        /// Leaves every field at its default, 0 or null; the four-argument GetRequiredData then
        /// fills the fields in.
        /// </summary>
        public RequiredData()
        {
        }

        /// <summary>
        /// The values a remote terminal's request names; day part, revenue center and open time of
        /// the check are read from fohObject. The named employee is also the tippable one.
        /// </summary>
        public RequiredData(int checkId, int tableId, int queueId, int tableDefId, int seatNum, int empId, string empName,
            string empNickName, int termId, int jobcodeId, int orderMode, IAlohaFOHObject fohObject)
        {
            CheckId = checkId;
            TableId = tableId;
            QueueId = queueId;
            TableDefId = tableDefId;
            SeatNum = seatNum;
            EmpId = empId;
            EmpName = empName;
            EmpNickName = empNickName;
            TippableEmployeeId = empId;
            TippableEmployeeName = empName;
            TermId = termId;
            JobcodeId = jobcodeId;
            OrderMode = orderMode;
            DayPartId = fohObject.GetDayPartIdFromCheck(checkId);
            RevenueCenterId = fohObject.GetRevenueCenter(termId, checkId);
            OpenTime = fohObject.GetCheckOpenTime(termId, checkId);
        }

        /// <summary>
        /// Uses the given check but takes the table currently open in the terminal's local state.
        /// </summary>
        public static RequiredData GetRequiredData(IAlohaFOHObject fohObject, int termId, int checkId)
        {
            try
            {
                if (null != fohObject)
                {
                    return RequiredData.GetRequiredData(fohObject, termId, checkId, fohObject.GetCurrentTableIdFromLocalState(termId));
                }
            }
            catch (Exception er)
            {
                Logger.WriteException("GetRequiredData", er);
            }
            return null;
        }

        // Attempts to determine required data from the given IAlohaFOHObject
        public static RequiredData GetRequiredData(IAlohaFOHObject fohObject, int termId)
        {
            try
            {
                if (null != fohObject)
                {
                    return RequiredData.GetRequiredData(fohObject, termId, fohObject.GetCurrentCheckIdFromLocalState(termId), fohObject.GetCurrentTableIdFromLocalState(termId));
                }
            }
            catch (Exception er)
            {
                Logger.WriteException("GetRequiredData", er);
            }
            return null;
        }

        /// <summary>
        /// Queue, table definition and seat come from termId's local state. The employee is whoever
        /// is logged in, while the name fields come from the check's tippable employee.
        /// </summary>
        public static RequiredData GetRequiredData(IAlohaFOHObject fohObject, int termId, int checkId, int tableId)
        {
            try
            {
                if (null != fohObject)
                {
                    RequiredData ret = new RequiredData();
                    ret.CheckId = checkId;
                    ret.TableId = tableId;
                    ret.QueueId = fohObject.GetCurrentQueueIdFromLocalState(termId);
                    ret.TableDefId = fohObject.GetCurrentTableDefIdFromLocalState(termId);
                    ret.SeatNum = fohObject.GetCurrentSeatFromLocalState(termId);
                    ret.EmpId = fohObject.LoggedInEmpId;
                    int tippableEmpId = ret.EmpId;
                    string tippableEmpName = string.Empty;
                    // The out values replace the defaults set above. EmpName, EmpNickName and the
                    // TippableEmployee fields follow the tippable employee, while EmpId and
                    // JobcodeId stay with the logged-in employee.
                    fohObject.GetTippableEmployeeInfo(checkId, ret.EmpId, out tippableEmpId, out tippableEmpName);
                    ret.EmpName = tippableEmpName;
                    ret.EmpNickName = fohObject.GetEmployeeNickName(tippableEmpId);
                    ret.TippableEmployeeId = tippableEmpId;
                    ret.TippableEmployeeName = tippableEmpName;
                    ret.TermId = termId;
                    ret.JobcodeId = fohObject.GetEmployeeJobCode(ret.EmpId);
                    ret.OrderMode = fohObject.GetCheckOrderMode(ret.TermId, ret.CheckId);
                    ret.DayPartId = fohObject.GetDayPartIdFromCheck(checkId);
                    ret.RevenueCenterId = fohObject.GetRevenueCenter(ret.TermId, ret.CheckId);
                    ret.OpenTime = fohObject.GetCheckOpenTime(ret.TermId, ret.CheckId);
                    return ret;
                }
            }
            catch (Exception er)
            {
                Logger.WriteException("GetRequiredData", er);
            }
            return null;
        }

        /// <summary>
        /// Only CheckId and EmpName appear in the text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("RequiredData:  CheckId: {0}, EmpName {1}", CheckId, EmpName);
        }
    }
}
