using System;
using System.Collections.Generic;
using TelteBex;
using AtgConnect;

namespace RenvaVia.Processor.BRARETEC
{
    /// <summary>
    /// The CE lock codes of a check, kept as attributes of the check object in the POS. "ceCount"
    /// holds the number of lock code slots; each slot n keeps its fields under the field name
    /// followed by n ("ceSerial3"). A lock code's RequestID is the check id plus its slot number.
    /// </summary>
    public class CheckSessionData
    {
        private const int CheckObjectClass = (int)TelteBex.COMEnums.INTERNAL_CHECKS;
        private readonly IAlohaEntities _alohaEntities;
        private readonly ILogWriter _debout;

        public CheckSessionData(IAlohaEntities alohaEntities, ILogWriter debout)
        {
            _alohaEntities = alohaEntities;
            _debout = debout;
        }

        private string Get(int checkId, string name)
        {
            string value;
            _alohaEntities.GetObjectAttribute(CheckObjectClass, checkId, name, out value);
            return value ?? string.Empty;
        }

        private void Set(int checkId, string name, string value)
        {
            _alohaEntities.SetObjectAttribute(CheckObjectClass, checkId, name, value ?? string.Empty);
        }

        /// <summary>
        /// A missing or non-numeric value reads as 0.
        /// </summary>
        public void GetInt(int checkId, string name, out int value)
        {
            if (!int.TryParse(Get(checkId, name), out value))
            {
                value = 0;
            }
        }

        public void GetUInt(int checkId, string name, int slot, out uint value)
        {
            if (!uint.TryParse(Get(checkId, name + slot), out value))
            {
                value = 0;
            }
        }

        public void GetString(int checkId, string name, int slot, out string value)
        {
            value = Get(checkId, name + slot);
        }

        public void SetUInt(int checkId, string name, int slot, uint value)
        {
            Set(checkId, name + slot, value.ToString());
        }

        public void SetString(int checkId, string name, int slot, string value)
        {
            Set(checkId, name + slot, value);
        }

        /// <summary>
        /// Stores the lock code in a slot and returns its RequestID (check id + slot). The slot of
        /// an earlier approved or voided code with the same serial number is reused, else the first
        /// slot that is free, voided or not approved, else a new slot. 0 when the serial number is
        /// already confirmed on the check.
        /// </summary>
        public int SetLockCodeOnCheck(int checkId, LockCode lockCode)
        {
            _debout.WriteFunctionStart("SetLockCodeOnCheck", checkId, lockCode.SerialNumber);
            int count;
            GetInt(checkId, "ceCount", out count);
            int slot = count + 1;
            if (count > 0)
            {
                LockCode old = (GetAllLockCodes(checkId) ?? new List<LockCode>()).Find(item => item.SerialNumber == lockCode.SerialNumber);
                if (old != null && old.Confirmed && !old.Voided)
                {
                    _debout.Write(LogSeverityLevel.Warning, "Serial number {0} is already confirmed on check {1}", lockCode.SerialNumber, checkId);
                    return _debout.WriteFunctionReturning("SetLockCodeOnCheck", 0);
                }
                if (old != null && (old.Voided || old.Approved))
                {
                    slot = Convert.ToInt32(old.RequestID) - checkId;
                }
                else
                {
                    slot = 0;
                    while (++slot <= count)
                    {
                        uint status;
                        GetUInt(checkId, "ceStatus", slot, out status);
                        if (status == 0 || CEBaseMessage.IsStatusBitSet(status, CEBaseMessage.EnumStatusBit.Voided)
                            || !CEBaseMessage.IsStatusBitSet(status, CEBaseMessage.EnumStatusBit.Approved))
                        {
                            break;
                        }
                    }
                }
            }
            if (slot > count)
            {
                Set(checkId, "ceCount", slot.ToString());
            }
            int requestId = checkId + slot;
            SetString(checkId, "ceTranDT", slot, lockCode.TransactionDateTime);
            SetString(checkId, "ceTermId", slot, lockCode.TerminalID);
            SetString(checkId, "cePStaId", slot, lockCode.POSStationID);
            SetString(checkId, "ceReqId", slot, requestId.ToString());
            SetString(checkId, "cePType", slot, lockCode.POSType);
            SetString(checkId, "cePTranId", slot, lockCode.POSTransactionID);
            SetString(checkId, "ceSerial", slot, lockCode.SerialNumber);
            SetString(checkId, "ceEmpId", slot, lockCode.EmployeeID);
            SetUInt(checkId, "ceStatus", slot, lockCode.StatusBits);
            SetString(checkId, "ceEntryId", slot, lockCode.CheckEntryId.ToString());
            return _debout.WriteFunctionReturning("SetLockCodeOnCheck", requestId);
        }

        private LockCode GetLockCode(int checkId, int slot)
        {
            uint status;
            int checkEntryId;
            GetUInt(checkId, "ceStatus", slot, out status);
            int.TryParse(Get(checkId, "ceEntryId" + slot), out checkEntryId);
            return new LockCode
            {
                TransactionDateTime = Get(checkId, "ceTranDT" + slot),
                TerminalID = Get(checkId, "ceTermId" + slot),
                POSStationID = Get(checkId, "cePStaId" + slot),
                RequestID = Get(checkId, "ceReqId" + slot),
                POSType = Get(checkId, "cePType" + slot),
                POSTransactionID = Get(checkId, "cePTranId" + slot),
                SerialNumber = Get(checkId, "ceSerial" + slot),
                EmployeeID = Get(checkId, "ceEmpId" + slot),
                StatusBits = status,
                CheckId = checkId,
                CheckEntryId = checkEntryId
            };
        }

        /// <summary>
        /// The lock codes of slots 1..ceCount, or null when the check has none.
        /// </summary>
        public List<LockCode> GetAllLockCodes(int checkId)
        {
            int count;
            GetInt(checkId, "ceCount", out count);
            if (count < 1)
            {
                return null;
            }
            List<LockCode> lockCodes = new List<LockCode>(count);
            for (int slot = 1; slot <= count; slot++)
            {
                lockCodes.Add(GetLockCode(checkId, slot));
            }
            return lockCodes;
        }

        /// <summary>
        /// The first lock code stored for the check entry, or null.
        /// </summary>
        public LockCode FindLockCode(int checkId, int checkEntryId)
        {
            List<LockCode> lockCodes = GetAllLockCodes(checkId);
            return lockCodes == null ? null : lockCodes.Find(lockCode => lockCode.CheckEntryId == checkEntryId);
        }
    }
}
