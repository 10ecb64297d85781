/*
 * Exposes a remotable singleton that forwards break, shift and other-wage edits for one employee
 * and business day to a COM punch-editing component. Most operations come in two forms. One takes
 * EmployeeInfo plus a break, shift or wage info object and returns an APICallResult. The other
 * takes the same values as loose parameters and returns only a message string. Both forms create a
 * fresh COM object, cast it to IBohEdtPunches3, make one call, log the outcome through Debout and
 * release the object in finally. Exceptions raised in the try block come back as a false
 * CallResult or as the exception text, and the shared instance is created only when a license
 * callback reports an active license with the ep feature.
 */
using TelteBex;
using SybeDorServiceProxy;
using Interop.EdtPunchLib;
using System.Runtime.CompilerServices;
using System;
using System.Runtime.InteropServices;
using SybeDorCommon;
using SybeDorBohFunctions;

namespace ITelraTia
{
    /// <summary>
    /// Derives from MarshalByRefObject, so remote callers hold a proxy and every call executes in
    /// this process. Callers normally reach the object through Instance or CreateObject, which
    /// share one instance per application domain.
    /// </summary>
    [ZallenixRemoteSingleton("TelraTia.EditPunch", "TelraTia")]
    public class EditPunch : MarshalByRefObject, SybeDorBohFunctionHandler
    {
        #region Private Fields

        /// <summary>
        /// Each call assigns a new COM object here and releases it in that same call's finally
        /// block. The field is per thread, so concurrent calls on the singleton each keep their own
        /// object.
        /// </summary>
        [ThreadStatic]
        private static BohEdtPunches mBohEdtPunches;
        private string mLogPrefix = "EditPunch";
        private EditPunchFields mEditPunchFields = new EditPunchFields();

        #endregion

        #region Public Properties

        /// <summary>
        /// Cached log writer behind Debout, null until Debout is first read.
        /// </summary>
        private static ILogWriter mDebug = null;

        public static ILogWriter Debout
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The writer is built on the first read and reused afterwards, so every method in
                // this class logs through the same writer.
                if (mDebug == null)
                {
                    mDebug = DeboutWriter.ProvideLogWriter("EditPunch", "DEBOUT.EditPunch");
                }
                return mDebug;
            }
        }

        #endregion

        #region Public Methods

        #region Others

        /// <summary>
        /// Returns whatever Instance yields, which is null while the license check fails, so
        /// callers of this factory must handle a null result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object CreateObject()
        {
            return EditPunch.Instance;
        }

        /// <summary>
        /// mSingleton stays null until a read of Instance passes the license check. oLock
        /// serialises that creation so only one instance is ever stored.
        /// </summary>
        private static EditPunch mSingleton = null;
        private static object oLock = new object();

        public static EditPunch Instance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The unlocked null test keeps reads after creation lock-free. The license is
                // consulted only while no instance exists, so once created the instance keeps
                // being returned without re-checking the license.
                if (mSingleton == null)
                {
                    var license = PluginLicensing.PluginLicense.GetLicenseCallback();
                    // All three conditions must hold: the callback returns a license, it reports
                    // itself active, and its feature list contains "ep". If any fails, nothing is
                    // stored, the getter returns null, and the next read tries the license again.
                    if (license != null && license.IsLicenseActive() && LicenseUtils.Contains(license.GetFeatures(), "ep"))
                    {
                        lock (oLock)
                        {
                            // Second test inside the lock: two threads can both pass the outer
                            // test, but only the first to enter the lock constructs the instance;
                            // the second finds it already set.
                            if (mSingleton == null)
                            {
                                mSingleton = new EditPunch();
                            }
                        }
                    }
                }
                return mSingleton;
            }
        }

        /// <summary>
        /// Returning null gives the remoted object no lease, so .NET Remoting never expires it and
        /// the singleton lives as long as its application domain.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Touches neither the COM component nor the license, so it answers even when the punch
        /// component itself would fail.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsAlive() //client can use this call to confirm that we're up
        {
            return true;
        }

        #endregion //Others

        #region EditPunch

        #region Break

        /// <summary>
        /// Reads every input inside the try block, so a null employeeInfo or shiftBreakInfo raises
        /// an exception that is caught and reported as a failed result rather than escaping to the
        /// remote caller. On success NewID is the ID returned by the COM AddBreak. If the call
        /// throws, newBreakID keeps its initial -1 and that is what NewID carries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public APICallResult AddBreak(EmployeeInfo employeeInfo, ShiftBreakInfo shiftBreakInfo)
        {
            int newBreakID = -1;
            string rtnMsg = String.Empty;
            APICallResult objResult = new APICallResult();
            try
            {
                DateTime DayOfBusiness = employeeInfo.DayOfBusiness;
                string ModifiedBy = employeeInfo.ModifiedBy;
                int EmployeeId = employeeInfo.EmployeeId;
                int StoreId = employeeInfo.StoreId;
                int ShiftId = shiftBreakInfo.ShiftId;
                DateTime TimeIn = shiftBreakInfo.TimeIn;
                DateTime TimeOut = shiftBreakInfo.TimeOut;
                bool IsPaid = shiftBreakInfo.IsPaid;
                int ReasonId = shiftBreakInfo.ReasonId;

                // A new COM object per call, kept in the thread-static field so the finally block
                // can release it whether or not the call succeeds.
                mBohEdtPunches = new BohEdtPunchesClass();
                // The cast selects the IBohEdtPunches3 interface that carries these edit methods.
                // If the object does not support it, the resulting exception is caught like any
                // COM failure.
                newBreakID = ((IBohEdtPunches3)mBohEdtPunches).AddBreak(DayOfBusiness, ModifiedBy, EmployeeId, StoreId, ShiftId,
                    TimeIn, TimeOut, IsPaid, ReasonId);
                rtnMsg = String.Format("[AddBreak] Call Success! BreakID={0}", newBreakID);
                objResult.APIName = "AddBreak";
                objResult.CallResult = true;
                objResult.Message = rtnMsg;
                objResult.NewID = newBreakID;
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                // The caller receives only the exception message behind the method tag. The full
                // exception object goes to the debug log.
                rtnMsg = String.Format("[AddBreak] {0}", ex.Message);
                objResult.APIName = "AddBreak";
                objResult.CallResult = false;
                objResult.Message = rtnMsg;
                objResult.NewID = newBreakID;
                Debout.WriteException("AddBreak(Obj)", ex, "AddBreak", 110);
            }
            finally
            {
                // The null test guards the release when no COM object has been assigned on this
                // thread.
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return objResult;
        }

        /// <summary>
        /// Makes the same COM call as the APICallResult overload but returns only text. A caller
        /// wanting the new ID must read it from the "BreakID=" part of the success message. On
        /// failure the string is the tag followed by the exception message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string AddBreak(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int StoreId, int ShiftId, DateTime TimeIn, DateTime TimeOut, bool IsPaid, int ReasonId)
        {
            int newBreakID = -1;
            string rtnMsg = String.Empty;
            try
            {
                mBohEdtPunches = new BohEdtPunchesClass();
                newBreakID = ((IBohEdtPunches3)mBohEdtPunches).AddBreak(DayOfBusiness, ModifiedBy, EmployeeId, StoreId, ShiftId,
                    TimeIn, TimeOut, IsPaid, ReasonId);
                rtnMsg = String.Format("[AddBreak] AddBreak Call Success! BreakID={0}", newBreakID);
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[AddBreak] {0}", ex.Message);
                Debout.WriteException("AddBreak", ex, "AddBreak", 139);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return rtnMsg;
        }

        /// <summary>
        /// Same as AddBreak but also passes a break type, translated from the integer in
        /// shiftBreakInfo.BreakType to the component's EP_BREAKTYPES enum before the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public APICallResult AddBreakEx(EmployeeInfo employeeInfo, ShiftBreakInfo shiftBreakInfo)
        {
            int newBreakID = -1;
            string rtnMsg = String.Empty;
            APICallResult objResult = new APICallResult();
            try
            {
                DateTime DayOfBusiness = employeeInfo.DayOfBusiness;
                string ModifiedBy = employeeInfo.ModifiedBy;
                int EmployeeId = employeeInfo.EmployeeId;
                int StoreId = employeeInfo.StoreId;
                int ShiftId = shiftBreakInfo.ShiftId;
                DateTime TimeIn = shiftBreakInfo.TimeIn;
                DateTime TimeOut = shiftBreakInfo.TimeOut;
                bool IsPaid = shiftBreakInfo.IsPaid;
                int ReasonId = shiftBreakInfo.ReasonId;
                int BreakType = shiftBreakInfo.BreakType;

                // Translation used by every Ex and 2 method: 1 gives ept_predef, 2 gives
                // ept_unscheduled, and any other value, such as 0, 3 or -1, falls to ept_paid. For
                // example, BreakType 5 is sent as ept_paid with no error.
                EP_BREAKTYPES epBreakType = EP_BREAKTYPES.ept_paid;
                if (BreakType == 1)
                    epBreakType = EP_BREAKTYPES.ept_predef;
                else if (BreakType == 2)
                    epBreakType = EP_BREAKTYPES.ept_unscheduled;
                else
                    epBreakType = EP_BREAKTYPES.ept_paid;

                mBohEdtPunches = new BohEdtPunchesClass();
                // Unlike AddBreak, the COM AddBreakEx takes the translated type between TimeOut
                // and IsPaid, so argument order must follow this call and not the other overload.
                newBreakID = ((IBohEdtPunches3)mBohEdtPunches).AddBreakEx(DayOfBusiness, ModifiedBy, EmployeeId, StoreId, ShiftId,
                    TimeIn, TimeOut, epBreakType, IsPaid, ReasonId);
                rtnMsg = String.Format("[AddBreakEx] Call Success! BreakID={0}", newBreakID);
                objResult.APIName = "AddBreakEx";
                objResult.CallResult = true;
                objResult.Message = rtnMsg;
                objResult.NewID = newBreakID;
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[AddBreakEx] {0}", ex.Message);
                objResult.APIName = "AddBreakEx";
                objResult.CallResult = false;
                objResult.Message = rtnMsg;
                objResult.NewID = newBreakID;
                Debout.WriteException("AddBreakEx(Obj)", ex, "AddBreakEx", 203);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return objResult;
        }

        /// <summary>
        /// Loose-parameter form of AddBreakEx. It returns a message with the new break ID embedded,
        /// or the tag plus exception text on failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string AddBreakEx(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int StoreId, int ShiftId, DateTime TimeIn, DateTime TimeOut, int BreakType, bool IsPaid, int ReasonId)
        {
            int newBreakID = -1;
            string rtnMsg = String.Empty;

            // The type translation sits before the try block here, which is harmless because it
            // only compares integers and cannot throw.
            EP_BREAKTYPES epBreakType = EP_BREAKTYPES.ept_paid;
            if (BreakType == 1)
                epBreakType = EP_BREAKTYPES.ept_predef;
            else if (BreakType == 2)
                epBreakType = EP_BREAKTYPES.ept_unscheduled;
            else
                epBreakType = EP_BREAKTYPES.ept_paid;

            try
            {
                mBohEdtPunches = new BohEdtPunchesClass();
                newBreakID = ((IBohEdtPunches3)mBohEdtPunches).AddBreakEx(DayOfBusiness, ModifiedBy, EmployeeId, StoreId, ShiftId,
                    TimeIn, TimeOut, epBreakType, IsPaid, ReasonId);
                rtnMsg = String.Format("[AddBreakEx)] AddBreak Call Success! BreakID={0}", newBreakID);
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[AddBreakEx] {0}", ex.Message);
                Debout.WriteException("AddBreakEx", ex, "AddBreakEx", 241);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return rtnMsg;
        }

        /// <summary>
        /// Updates an existing break identified by shiftBreakInfo.BreakId. Nothing new is created,
        /// so NewID is -1 on both success and failure, and callers must use CallResult to tell them
        /// apart.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public APICallResult EditBreak(EmployeeInfo employeeInfo, ShiftBreakInfo shiftBreakInfo)
        {
            string rtnMsg = String.Empty;
            APICallResult objResult = new APICallResult();
            try
            {
                DateTime DayOfBusiness = employeeInfo.DayOfBusiness;
                string ModifiedBy = employeeInfo.ModifiedBy;
                int EmployeeId = employeeInfo.EmployeeId;
                int StoreId = employeeInfo.StoreId;

                // The COM EditBreak takes BreakID ahead of EmployeeId, while AddBreak has no
                // BreakID at all. That difference is why the record ID is read here and not in
                // AddBreak.
                int BreakID = shiftBreakInfo.BreakId;
                int ShiftId = shiftBreakInfo.ShiftId;
                DateTime TimeIn = shiftBreakInfo.TimeIn;
                DateTime TimeOut = shiftBreakInfo.TimeOut;
                bool IsPaid = shiftBreakInfo.IsPaid;
                int ReasonId = shiftBreakInfo.ReasonId;

                mBohEdtPunches = new BohEdtPunchesClass();
                ((IBohEdtPunches3)mBohEdtPunches).EditBreak(DayOfBusiness, ModifiedBy, BreakID, EmployeeId, StoreId, ShiftId,
                    TimeIn, TimeOut, IsPaid, ReasonId);
                rtnMsg = String.Format("[EditBreak] Call Success!");
                objResult.APIName = "EditBreak";
                objResult.CallResult = true;
                objResult.Message = rtnMsg;
                objResult.NewID = -1;
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[EditBreak] {0}", ex.Message);
                objResult.APIName = "EditBreak";
                objResult.CallResult = false;
                objResult.Message = rtnMsg;
                objResult.NewID = -1;
                Debout.WriteException("EditBreak(Obj)", ex, "EditBreak", 295);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return objResult;
        }

        /// <summary>
        /// Loose-parameter form of EditBreak. It returns a fixed success text or the tag plus
        /// exception message, with no ID either way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string EditBreak(DateTime DayOfBusiness, string ModifiedBy, int BreakID, int EmployeeId, int StoreId, int ShiftId, DateTime TimeIn, DateTime TimeOut, bool IsPaid, int ReasonId)
        {
            string rtnMsg = String.Empty;
            try
            {
                mBohEdtPunches = new BohEdtPunchesClass();
                ((IBohEdtPunches3)mBohEdtPunches).EditBreak(DayOfBusiness, ModifiedBy, BreakID, EmployeeId, StoreId, ShiftId,
                    TimeIn, TimeOut, IsPaid, ReasonId);
                rtnMsg = String.Format("[EditBreak] EditBreak Call Success!");
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[EditBreak] {0}", ex.Message);
                Debout.WriteException("EditBreak", ex, "EditBreak", 323);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return rtnMsg;
        }

        /// <summary>
        /// EditBreak plus a break type. The integer BreakType is translated with the same 1/2/other
        /// rule as AddBreakEx, and NewID is always -1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public APICallResult EditBreakEx(EmployeeInfo employeeInfo, ShiftBreakInfo shiftBreakInfo)
        {
            string rtnMsg = String.Empty;
            APICallResult objResult = new APICallResult();
            try
            {
                DateTime DayOfBusiness = employeeInfo.DayOfBusiness;
                string ModifiedBy = employeeInfo.ModifiedBy;
                int EmployeeId = employeeInfo.EmployeeId;
                int StoreId = employeeInfo.StoreId;

                int BreakID = shiftBreakInfo.BreakId;
                int ShiftId = shiftBreakInfo.ShiftId;
                DateTime TimeIn = shiftBreakInfo.TimeIn;
                DateTime TimeOut = shiftBreakInfo.TimeOut;
                int BreakType = shiftBreakInfo.BreakType;
                bool IsPaid = shiftBreakInfo.IsPaid;
                int ReasonId = shiftBreakInfo.ReasonId;

                EP_BREAKTYPES epBreakType = EP_BREAKTYPES.ept_paid;
                if (BreakType == 1)
                    epBreakType = EP_BREAKTYPES.ept_predef;
                else if (BreakType == 2)
                    epBreakType = EP_BREAKTYPES.ept_unscheduled;
                else
                    epBreakType = EP_BREAKTYPES.ept_paid;

                // The translated type goes between TimeOut and IsPaid, matching AddBreakEx's
                // argument order.
                mBohEdtPunches = new BohEdtPunchesClass();
                ((IBohEdtPunches3)mBohEdtPunches).EditBreakEx(DayOfBusiness, ModifiedBy, BreakID, EmployeeId, StoreId, ShiftId,
                    TimeIn, TimeOut, epBreakType, IsPaid, ReasonId);
                rtnMsg = String.Format("[EditBreakEx] Call Success!");
                objResult.APIName = "EditBreakEx";
                objResult.CallResult = true;
                objResult.Message = rtnMsg;
                objResult.NewID = -1;
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[EditBreakEx] {0}", ex.Message);
                objResult.APIName = "EditBreakEx";
                objResult.CallResult = false;
                objResult.Message = rtnMsg;
                objResult.NewID = -1;
                Debout.WriteException("EditBreakEx(Obj)", ex, "EditBreakEx", 387);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return objResult;
        }

        /// <summary>
        /// Loose-parameter form of EditBreakEx. Here the type translation sits inside the try
        /// block, though it cannot throw either way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string EditBreakEx(DateTime DayOfBusiness, string ModifiedBy, int BreakID, int EmployeeId, int StoreId, int ShiftId, DateTime TimeIn, DateTime TimeOut, int BreakType, bool IsPaid, int ReasonId)
        {
            string rtnMsg = String.Empty;
            try
            {
                EP_BREAKTYPES epBreakType = EP_BREAKTYPES.ept_paid;
                if (BreakType == 1)
                    epBreakType = EP_BREAKTYPES.ept_predef;
                else if (BreakType == 2)
                    epBreakType = EP_BREAKTYPES.ept_unscheduled;
                else
                    epBreakType = EP_BREAKTYPES.ept_paid;

                mBohEdtPunches = new BohEdtPunchesClass();
                ((IBohEdtPunches3)mBohEdtPunches).EditBreakEx(DayOfBusiness, ModifiedBy, BreakID, EmployeeId, StoreId, ShiftId,
                    TimeIn, TimeOut, epBreakType, IsPaid, ReasonId);
                rtnMsg = String.Format("[EditBreakEx] EditBreak Call Success!");
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[EditBreakEx] {0}", ex.Message);
                Debout.WriteException("EditBreakEx", ex, "EditBreakEx", 424);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return rtnMsg;
        }

        #endregion //Break

        /// <summary>
        /// Reads only ShiftId and BreakId from shiftBreakInfo. Its times, paid flag, type and
        /// reason are ignored, so a caller can leave them unset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public APICallResult DeleteBreak(EmployeeInfo employeeInfo, ShiftBreakInfo shiftBreakInfo)
        {
            string rtnMsg = String.Empty;
            APICallResult objResult = new APICallResult();
            try
            {
                DateTime DayOfBusiness = employeeInfo.DayOfBusiness;
                string ModifiedBy = employeeInfo.ModifiedBy;
                int EmployeeId = employeeInfo.EmployeeId;
                int StoreId = employeeInfo.StoreId;

                int ShiftId = shiftBreakInfo.ShiftId;
                int BreakID = shiftBreakInfo.BreakId;

                mBohEdtPunches = new BohEdtPunchesClass();
                ((IBohEdtPunches3)mBohEdtPunches).DeleteBreak(DayOfBusiness, ModifiedBy, BreakID, EmployeeId, ShiftId, StoreId);
                rtnMsg = String.Format("[DeleteBreak] Call Success!");
                objResult.APIName = "DeleteBreak";
                objResult.CallResult = true;
                objResult.Message = rtnMsg;
                objResult.NewID = -1;
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[DeleteBreak] {0}", ex.Message);
                objResult.APIName = "DeleteBreak";
                objResult.CallResult = false;
                objResult.Message = rtnMsg;
                objResult.NewID = -1;
                Debout.WriteException("DeleteBreak(Obj)", ex, "DeleteBreak", 473);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return objResult;
        }

        /// <summary>
        /// Loose-parameter form of DeleteBreak. Its parameter order already matches the COM call,
        /// with ShiftId before StoreId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string DeleteBreak(DateTime DayOfBusiness, string ModifiedBy, int BreakID, int EmployeeId, int ShiftId, int StoreId)
        {
            string rtnMsg = String.Empty;
            try
            {
                mBohEdtPunches = new BohEdtPunchesClass();
                ((IBohEdtPunches3)mBohEdtPunches).DeleteBreak(DayOfBusiness, ModifiedBy, BreakID, EmployeeId, ShiftId, StoreId);
                rtnMsg = String.Format("[DeleteBreak] DeleteBreak Call Success!");
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[DeleteBreak] {0}", ex.Message);
                Debout.WriteException("DeleteBreak(Obj)", ex, "DeleteBreak", 501);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return rtnMsg;
        }

        /// <summary>
        /// Reads no BreakId. Instead it passes the shift ID with two pairs of times:
        /// TimeInOld/TimeOutOld as shiftIn/shiftOut and TimeInNew/TimeOutNew as breakIn/breakOut,
        /// followed by the translated type, paid flag and reason.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public APICallResult EditBreak2(EmployeeInfo employeeInfo, NewShiftBreakInfo newShiftBreakInfo)
        {
            string rtnMsg = String.Empty;
            APICallResult objResult = new APICallResult();
            try
            {
                DateTime DayOfBusiness = employeeInfo.DayOfBusiness;
                string ModifiedBy = employeeInfo.ModifiedBy;
                int EmployeeId = employeeInfo.EmployeeId;
                int StoreId = employeeInfo.StoreId;

                int ShiftId = newShiftBreakInfo.ShiftId;
                // Which info property feeds which COM argument is fixed by this mapping. Renaming
                // or reordering the four DateTime locals would silently swap times, since all four
                // share one type.
                DateTime shiftIn = newShiftBreakInfo.TimeInOld;
                DateTime shiftOut = newShiftBreakInfo.TimeOutOld;
                DateTime breakIn = newShiftBreakInfo.TimeInNew;
                DateTime breakOut = newShiftBreakInfo.TimeOutNew;
                int BreakType = newShiftBreakInfo.BreakType;
                bool IsPaid = newShiftBreakInfo.IsPaid;
                int ReasonId = newShiftBreakInfo.ReasonId;

                // Same integer-to-EP_BREAKTYPES translation as the Ex methods: 1 to ept_predef, 2
                // to ept_unscheduled, else ept_paid.
                EP_BREAKTYPES epBreakType = EP_BREAKTYPES.ept_paid;
                if (BreakType == 1)
                    epBreakType = EP_BREAKTYPES.ept_predef;
                else if (BreakType == 2)
                    epBreakType = EP_BREAKTYPES.ept_unscheduled;
                else
                    epBreakType = EP_BREAKTYPES.ept_paid;

                mBohEdtPunches = new BohEdtPunchesClass();
                ((IBohEdtPunches3)mBohEdtPunches).EditBreak2(DayOfBusiness, ModifiedBy, EmployeeId, StoreId, ShiftId, shiftIn, shiftOut,
                    breakIn, breakOut, epBreakType, IsPaid, ReasonId);
                rtnMsg = String.Format("[EditBreak2] Call Success!");
                objResult.APIName = "EditBreak2";
                objResult.CallResult = true;
                objResult.Message = rtnMsg;
                objResult.NewID = -1;
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[EditBreak2] {0}", ex.Message);
                objResult.APIName = "EditBreak2";
                objResult.CallResult = false;
                objResult.Message = rtnMsg;
                objResult.NewID = -1;
                Debout.WriteException("EditBreak2(Obj)", ex, "EditBreak2", 568);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return objResult;
        }

        /// <summary>
        /// Has no loose-parameter overload. From newShiftBreakInfo it reads only ShiftId and the
        /// old in/out pair, passing them with the employee fields to the COM DeleteBreak2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public APICallResult DeleteBreak2(EmployeeInfo employeeInfo, NewShiftBreakInfo newShiftBreakInfo)
        {
            string rtnMsg = String.Empty;
            APICallResult objResult = new APICallResult();
            try
            {
                DateTime DayOfBusiness = employeeInfo.DayOfBusiness;
                string ModifiedBy = employeeInfo.ModifiedBy;
                int EmployeeId = employeeInfo.EmployeeId;
                int StoreId = employeeInfo.StoreId;

                int ShiftId = newShiftBreakInfo.ShiftId;
                DateTime shiftIn = newShiftBreakInfo.TimeInOld;
                DateTime shiftOut = newShiftBreakInfo.TimeOutOld;

                mBohEdtPunches = new BohEdtPunchesClass();
                ((IBohEdtPunches3)mBohEdtPunches).DeleteBreak2(DayOfBusiness, ModifiedBy, EmployeeId, StoreId, ShiftId, shiftIn, shiftOut);
                rtnMsg = String.Format("[DeleteBreak2] Call Success!");
                objResult.APIName = "DeleteBreak2";
                objResult.CallResult = true;
                objResult.Message = rtnMsg;
                objResult.NewID = -1;
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[DeleteBreak2] {0}", ex.Message);
                objResult.APIName = "DeleteBreak2";
                objResult.CallResult = false;
                objResult.Message = rtnMsg;
                objResult.NewID = -1;
                Debout.WriteException("DeleteBreak2(Obj)", ex, "DeleteBreak2", 619);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return objResult;
        }

        #region Shift

        /// <summary>
        /// JobcodeId is taken from employeeInfo, not shiftBreakInfo, while times, pay rate, tips,
        /// reason and the overlap flag come from shiftBreakInfo. NewID is the shift ID returned by
        /// the COM AddShift, or -1 when the call throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public APICallResult AddShift(EmployeeInfo employeeInfo, ShiftBreakInfo shiftBreakInfo)
        {
            int newShiftID = -1;
            string rtnMsg = String.Empty;
            APICallResult objResult = new APICallResult();
            try
            {
                DateTime DayOfBusiness = employeeInfo.DayOfBusiness;
                string ModifiedBy = employeeInfo.ModifiedBy;
                int EmployeeId = employeeInfo.EmployeeId;
                int StoreId = employeeInfo.StoreId;

                int JobcodeId = employeeInfo.JobcodeId;
                DateTime TimeIn = shiftBreakInfo.TimeIn;
                DateTime TimeOut = shiftBreakInfo.TimeOut;
                double PayRate = shiftBreakInfo.PayRate;
                double Tips = shiftBreakInfo.Tips;

                int ReasonId = shiftBreakInfo.ReasonId;
                // Passed through unchanged. What the component does on overlap is decided inside
                // the COM call, and any resulting exception is reported as a failed result here.
                bool FailOnOverlappingShifts = shiftBreakInfo.FailOnOverlappingShifts;

                mBohEdtPunches = new BohEdtPunchesClass();
                // In this call StoreId comes after ReasonId, near the end, unlike the break
                // methods where it follows EmployeeId.
                newShiftID = ((IBohEdtPunches3)mBohEdtPunches).AddShift(DayOfBusiness, ModifiedBy, EmployeeId, TimeIn, TimeOut,
                    JobcodeId, PayRate, Tips, ReasonId, StoreId, FailOnOverlappingShifts);
                // The success message carries no ID here; the new shift ID travels only in NewID.
                rtnMsg = String.Format("[AddShift] Call Success!");
                objResult.APIName = "AddShift";
                objResult.CallResult = true;
                objResult.Message = rtnMsg;
                objResult.NewID = newShiftID;
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[AddShift] {0}", ex.Message);
                objResult.APIName = "AddShift";
                objResult.CallResult = false;
                objResult.Message = rtnMsg;
                objResult.NewID = newShiftID;
                Debout.WriteException("AddShift(Obj)", ex, "AddShift", 677);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return objResult;
        }

        /// <summary>
        /// Loose-parameter form of AddShift. Unlike the object form, its success message embeds the
        /// new shift ID as "ShiftID=".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string AddShift(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, DateTime TimeIn, DateTime TimeOut, int JobcodeId,
            double PayRate, double Tips, int ReasonId, int StoreId, bool FailOnOverlappingShifts)
        {
            int newShiftID = -1;
            string rtnMsg = String.Empty;
            try
            {
                mBohEdtPunches = new BohEdtPunchesClass();
                newShiftID = ((IBohEdtPunches3)mBohEdtPunches).AddShift(DayOfBusiness, ModifiedBy, EmployeeId, TimeIn, TimeOut,
                    JobcodeId, PayRate, Tips, ReasonId, StoreId, FailOnOverlappingShifts);
                rtnMsg = String.Format("[AddShift] AddShift Call Success! ShiftID={0}", newShiftID);
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[AddShift] {0}", ex.Message);
                Debout.WriteException("AddShift", ex, "AddShift", 706);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return rtnMsg;
        }

        /// <summary>
        /// Updates the shift named by shiftBreakInfo.ShiftId, again taking JobcodeId from
        /// employeeInfo. NewID is -1 on every path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public APICallResult EditShift(EmployeeInfo employeeInfo, ShiftBreakInfo shiftBreakInfo)
        {
            string rtnMsg = String.Empty;
            APICallResult objResult = new APICallResult();
            try
            {
                DateTime DayOfBusiness = employeeInfo.DayOfBusiness;
                string ModifiedBy = employeeInfo.ModifiedBy;
                int EmployeeId = employeeInfo.EmployeeId;
                int StoreId = employeeInfo.StoreId;
                int JobcodeId = employeeInfo.JobcodeId;

                int ShiftId = shiftBreakInfo.ShiftId;
                DateTime TimeIn = shiftBreakInfo.TimeIn;
                DateTime TimeOut = shiftBreakInfo.TimeOut;
                double PayRate = shiftBreakInfo.PayRate;
                double Tips = shiftBreakInfo.Tips;

                int ReasonId = shiftBreakInfo.ReasonId;
                bool FailOnOverlappingShifts = shiftBreakInfo.FailOnOverlappingShifts;
                mBohEdtPunches = new BohEdtPunchesClass();

                ((IBohEdtPunches3)mBohEdtPunches).EditShift(DayOfBusiness, ModifiedBy, ShiftId, EmployeeId, TimeIn, TimeOut,
                    JobcodeId, PayRate, Tips, ReasonId, StoreId, FailOnOverlappingShifts);
                rtnMsg = String.Format("[EditShift] Call Success!");
                objResult.APIName = "EditShift";
                objResult.CallResult = true;
                objResult.Message = rtnMsg;
                objResult.NewID = -1;
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[EditShift] {0}", ex.Message);
                objResult.APIName = "EditShift";
                objResult.CallResult = false;
                objResult.Message = rtnMsg;
                objResult.NewID = -1;
                Debout.WriteException("EditShift(Obj)", ex, "EditShift", 763);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return objResult;
        }

        /// <summary>
        /// Loose-parameter form of EditShift. It returns fixed success text or the tag plus
        /// exception message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string EditShift(DateTime DayOfBusiness, string ModifiedBy, int ShiftId, int EmployeeId, DateTime TimeIn, DateTime TimeOut, int JobcodeId,
            double PayRate, double Tips, int ReasonId, int StoreId, bool FailOnOverlappingShifts)
        {
            string rtnMsg = String.Empty;
            try
            {
                mBohEdtPunches = new BohEdtPunchesClass();
                ((IBohEdtPunches3)mBohEdtPunches).EditShift(DayOfBusiness, ModifiedBy, ShiftId, EmployeeId, TimeIn, TimeOut,
                    JobcodeId, PayRate, Tips, ReasonId, StoreId, FailOnOverlappingShifts);
                rtnMsg = String.Format("[EditShift] EditShift Call Success!");
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[EditShift] {0}", ex.Message);
                Debout.WriteException("EditShift", ex, "EditShift", 791);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return rtnMsg;
        }

        /// <summary>
        /// Only ShiftId is read from shiftBreakInfo. JobcodeId is not used, and NewID is -1 on both
        /// paths.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public APICallResult DeleteShift(EmployeeInfo employeeInfo, ShiftBreakInfo shiftBreakInfo)
        {
            string rtnMsg = String.Empty;
            APICallResult objResult = new APICallResult();
            try
            {
                DateTime DayOfBusiness = employeeInfo.DayOfBusiness;
                string ModifiedBy = employeeInfo.ModifiedBy;
                int EmployeeId = employeeInfo.EmployeeId;
                int StoreId = employeeInfo.StoreId;

                int ShiftId = shiftBreakInfo.ShiftId;

                mBohEdtPunches = new BohEdtPunchesClass();
                ((IBohEdtPunches3)mBohEdtPunches).DeleteShift(DayOfBusiness, ModifiedBy, ShiftId, EmployeeId, StoreId);
                rtnMsg = String.Format("[DeleteShift] Call Success!");
                objResult.APIName = "DeleteShift";
                objResult.CallResult = true;
                objResult.Message = rtnMsg;
                objResult.NewID = -1;
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[DeleteShift] {0}", ex.Message);
                objResult.APIName = "DeleteShift";
                objResult.CallResult = false;
                objResult.Message = rtnMsg;
                objResult.NewID = -1;
                Debout.WriteException("DeleteShift(Obj)", ex, "DeleteShift", 840);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return objResult;
        }

        /// <summary>
        /// Loose-parameter form of DeleteShift with the same argument order as the COM call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string DeleteShift(DateTime DayOfBusiness, string ModifiedBy, int ShiftId, int EmployeeId, int StoreId)
        {
            string rtnMsg = String.Empty;
            try
            {
                mBohEdtPunches = new BohEdtPunchesClass();
                ((IBohEdtPunches3)mBohEdtPunches).DeleteShift(DayOfBusiness, ModifiedBy, ShiftId, EmployeeId, StoreId);
                rtnMsg = String.Format("[DeleteShift] DeleteShift Call Success!");
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[DeleteShift] {0}", ex.Message);
                Debout.WriteException("DeleteShift", ex, "DeleteShift", 868);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return rtnMsg;
        }

        #endregion //Shift

        #region OtherWages

        /// <summary>
        /// Hours arrives as a DateTime, not a number, and is handed to the component unchanged, as
        /// is Amount. NewID carries the ID returned by the COM AddOtherWages, or -1 if the call
        /// throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public APICallResult AddOtherWages(EmployeeInfo employeeInfo, OtherWageInfo otherWageInfo)
        {
            string rtnMsg = String.Empty;
            APICallResult objResult = new APICallResult();
            int newOtherWageID = -1;
            try
            {
                DateTime DayOfBusiness = employeeInfo.DayOfBusiness;
                string ModifiedBy = employeeInfo.ModifiedBy;
                int EmployeeId = employeeInfo.EmployeeId;
                int StoreId = employeeInfo.StoreId;

                int JobcodeId = employeeInfo.JobcodeId;
                int WageTypeId = otherWageInfo.WageTypeId;
                DateTime Hours = otherWageInfo.Hours;
                double Amount = otherWageInfo.Amount;

                mBohEdtPunches = new BohEdtPunchesClass();
                // Argument order here has StoreId before JobcodeId, then the wage type, hours and
                // amount.
                newOtherWageID = ((IBohEdtPunches3)mBohEdtPunches).AddOtherWages(DayOfBusiness, ModifiedBy, EmployeeId, StoreId, JobcodeId,
                    WageTypeId, Hours, Amount);
                rtnMsg = String.Format("[AddOtherWages] Call Success!");
                objResult.APIName = "AddOtherWages";
                objResult.CallResult = true;
                objResult.Message = rtnMsg;
                objResult.NewID = newOtherWageID;
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[AddOtherWages] {0}", ex.Message);
                objResult.APIName = "AddOtherWages";
                objResult.CallResult = false;
                objResult.Message = rtnMsg;
                objResult.NewID = newOtherWageID;
                Debout.WriteException("AddOtherWages(Obj)", ex, "AddOtherWages", 921);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return objResult;
        }

        /// <summary>
        /// Loose-parameter form of AddOtherWages. Its message carries no new ID, so a caller that
        /// needs the created record's ID has to use the APICallResult overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string AddOtherWages(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int StoreId, int JobcodeId,
            int WageTypeId, DateTime Hours, double Amount)
        {
            string rtnMsg = String.Empty;
            try
            {
                mBohEdtPunches = new BohEdtPunchesClass();
                ((IBohEdtPunches3)mBohEdtPunches).AddOtherWages(DayOfBusiness, ModifiedBy, EmployeeId, StoreId, JobcodeId,
                    WageTypeId, Hours, Amount);
                rtnMsg = String.Format("[AddOtherWages] AddOtherWages Call Success!");
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[AddOtherWages] {0}", ex.Message);
                Debout.WriteException("AddOtherWages", ex, "AddOtherWages", 949);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return rtnMsg;
        }

        /// <summary>
        /// Updates the record named by otherWageInfo.OtherWageId. JobcodeId again comes from
        /// employeeInfo, and NewID is -1 on both paths.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public APICallResult EditOtherWages(EmployeeInfo employeeInfo, OtherWageInfo otherWageInfo)
        {
            string rtnMsg = String.Empty;
            APICallResult objResult = new APICallResult();
            try
            {
                DateTime DayOfBusiness = employeeInfo.DayOfBusiness;
                string ModifiedBy = employeeInfo.ModifiedBy;
                int EmployeeId = employeeInfo.EmployeeId;
                int StoreId = employeeInfo.StoreId;

                int JobcodeId = employeeInfo.JobcodeId;
                int OtherWageId = otherWageInfo.OtherWageId;
                int WageTypeId = otherWageInfo.WageTypeId;
                DateTime Hours = otherWageInfo.Hours;
                double Amount = otherWageInfo.Amount;

                mBohEdtPunches = new BohEdtPunchesClass();
                ((IBohEdtPunches3)mBohEdtPunches).EditOtherWages(DayOfBusiness, ModifiedBy, EmployeeId, OtherWageId, StoreId, JobcodeId,
                    WageTypeId, Hours, Amount);
                rtnMsg = String.Format("[EditOtherWages] Call Success!");
                objResult.APIName = "EditOtherWages";
                objResult.CallResult = true;
                objResult.Message = rtnMsg;
                objResult.NewID = -1;
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[EditOtherWages] {0}", ex.Message);
                objResult.APIName = "EditOtherWages";
                objResult.CallResult = false;
                objResult.Message = rtnMsg;
                objResult.NewID = -1;
                Debout.WriteException("EditOtherWages(Obj)", ex, "EditOtherWages", 1002);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return objResult;
        }

        /// <summary>
        /// Loose-parameter form of EditOtherWages. Its parameter order mirrors the COM call,
        /// including OtherWageId after EmployeeId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string EditOtherWages(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int OtherWageId, int StoreId, int JobcodeId,
            int WageTypeId, DateTime Hours, double Amount)
        {
            string rtnMsg = String.Empty;
            try
            {
                mBohEdtPunches = new BohEdtPunchesClass();
                ((IBohEdtPunches3)mBohEdtPunches).EditOtherWages(DayOfBusiness, ModifiedBy, EmployeeId, OtherWageId, StoreId, JobcodeId,
                    WageTypeId, Hours, Amount);
                rtnMsg = String.Format("[EditOtherWages] EditOtherWages Call Success!");
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[EditOtherWages] {0}", ex.Message);
                Debout.WriteException("EditOtherWages(Obj)", ex, "EditOtherWages", 1030);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return rtnMsg;
        }

        /// <summary>
        /// Besides OtherWageId, this passes JobcodeId and WageTypeId to the component. Hours and
        /// Amount are not read, and NewID is -1 on both paths.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public APICallResult DeleteOtherWages(EmployeeInfo employeeInfo, OtherWageInfo otherWageInfo)
        {
            string rtnMsg = String.Empty;
            APICallResult objResult = new APICallResult();
            try
            {
                DateTime DayOfBusiness = employeeInfo.DayOfBusiness;
                string ModifiedBy = employeeInfo.ModifiedBy;
                int EmployeeId = employeeInfo.EmployeeId;
                int StoreId = employeeInfo.StoreId;

                int JobcodeId = employeeInfo.JobcodeId;
                int OtherWageId = otherWageInfo.OtherWageId;
                int WageTypeId = otherWageInfo.WageTypeId;

                mBohEdtPunches = new BohEdtPunchesClass();
                ((IBohEdtPunches3)mBohEdtPunches).DeleteOtherWages(DayOfBusiness, ModifiedBy, EmployeeId, OtherWageId, StoreId, JobcodeId,
                    WageTypeId);
                rtnMsg = String.Format("[DeleteOtherWages] Call Success!");
                objResult.APIName = "DeleteOtherWages";
                objResult.CallResult = true;
                objResult.Message = rtnMsg;
                objResult.NewID = -1;
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[DeleteOtherWages] {0}", ex.Message);
                objResult.APIName = "DeleteOtherWages";
                objResult.CallResult = false;
                objResult.Message = rtnMsg;
                objResult.NewID = -1;
                Debout.WriteException("DeleteOtherWages(Obj)", ex, "DeleteOtherWages", 1081);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return objResult;
        }

        /// <summary>
        /// Loose-parameter form of DeleteOtherWages, returning fixed success text or the tag plus
        /// exception message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string DeleteOtherWages(DateTime DayOfBusiness, string ModifiedBy, int EmployeeId, int OtherWageId, int StoreId, int JobcodeId,
            int WageTypeId)
        {
            string rtnMsg = String.Empty;
            try
            {
                mBohEdtPunches = new BohEdtPunchesClass();
                ((IBohEdtPunches3)mBohEdtPunches).DeleteOtherWages(DayOfBusiness, ModifiedBy, EmployeeId, OtherWageId, StoreId, JobcodeId,
                    WageTypeId);
                rtnMsg = String.Format("[DeleteOtherWages] DeleteOtherWages Call Success!");
                Debout.Write(rtnMsg);
            }
            catch (Exception ex)
            {
                rtnMsg = String.Format("[DeleteOtherWages] {0}", ex.Message);
                Debout.WriteException("DeleteOtherWages", ex, "DeleteOtherWages", 1109);
            }
            finally
            {
                if (mBohEdtPunches != null)
                    Marshal.ReleaseComObject(mBohEdtPunches);
            }
            return rtnMsg;
        }

        #endregion //OtherWages

        #endregion //EditPunch

        #endregion //Public Methods
    }
}
