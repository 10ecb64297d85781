/*
 * Forwards point-of-sale calls from the IFenviviaFuncs24 surface to one wrapped COM reference,
 * which every member reads through the inherited _comObject. Before forwarding, most actions pass
 * an activity naming an interface and a method to Automation.Record, then hand a lambda to
 * ComPosRetryVoid or ComPosRetryReturning. The Get, Is and Lookup calls skip that recording step,
 * as do the IFenviviaFuncs24 members. The three calls that return data through out parameters go
 * through ComPosRetryWithOutput instead. That helper locks AlohaEntities.LockObject on threads
 * whose managed id is not 1, refuses to run while Fenvivia is stopped, and repeats the call while
 * the COM error code equals E_POS_BUSY.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using AlohaFOHLib;
using Aloha.Automation.Integration.Dtos;
using TelteBex;

namespace AtgConnect
{
    /// <summary>
    /// Exposes the IFenviviaFuncs24 surface while holding only an IFenviviaFuncs17 reference. Members
    /// introduced by later interface versions reach the same COM object through an "as" cast to
    /// IFenviviaFuncs18, 19, 20, 22 or 24. Calls that exist on IFenviviaFuncs17 go straight to _comObject.
    /// </summary>
    class AtgFenviviaFuncs : BaseComWrapper<IFenviviaFuncs17>, IFenviviaFuncs24
    {
        /// <summary>
        /// The reference goes to BaseComWrapper, and every member below reads it back through the
        /// inherited _comObject. The constructor adds no logic of its own.
        /// </summary>
        public AtgFenviviaFuncs(AlohaFOHLib.IFenviviaFuncs17 comObject)
            : base(comObject)
        {
        }

        /// <summary>
        /// The int produced by the COM AddCheck is handed back to the caller through
        /// ComPosRetryReturning. The wrapper does not interpret or check it.
        /// </summary>
        public int AddCheck(int TermId, int TableId)
        {
            // The activity is recorded before the COM call is attempted, so it is recorded even
            // when that call then throws. The new empty dictionary means neither TermId nor
            // TableId reaches the record, and the same holds for every recorded call in this
            // class.
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "AddCheck", new Dictionary<string, object>()) });
            // The lambda defers the COM call so the helper can invoke it itself, and the string
            // literal is the name the helper receives for this call.
            return ComPosRetryReturning("AddCheck", () => _comObject.AddCheck(TermId, TableId));

        }

        /// <summary>
        /// Name and Value are forwarded exactly as given. The wrapper neither checks them nor
        /// copies them into the recorded activity.
        /// </summary>
        public void AddCheckInfo(int TermId, int CheckId, string Name, string Value)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "AddCheckInfo", new Dictionary<string, object>()) });
            ComPosRetryVoid("AddCheckInfo", () => _comObject.AddCheckInfo(TermId, CheckId, Name, Value));
        }
        /// <summary>
        /// DataXML travels to the COM method as an opaque string, and the string the COM method
        /// returns is passed back through ComPosRetryReturning.
        /// </summary>
        public string AddDeliveryCustomer(int TermId, string DataXML)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "AddDeliveryCustomer", new Dictionary<string, object>()) });
            return ComPosRetryReturning("AddDeliveryCustomer", () => _comObject.AddDeliveryCustomer(TermId, DataXML));
        }
        /// <summary>
        /// Reason is a uint in this signature and reaches the COM call without conversion.
        /// TableNameAsBSTR is an ordinary .NET string handed to the interop call.
        /// </summary>
        public int AddRefundTable(int TermId, int QueueId, int TableNum, string TableNameAsBSTR, int NumGuests, uint Reason, int ManagerId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "AddRefundTable", new Dictionary<string, object>()) });
            return ComPosRetryReturning("AddRefundTable", () => _comObject.AddRefundTable(TermId, QueueId, TableNum, TableNameAsBSTR, NumGuests, Reason, ManagerId));
        }
        /// <summary>
        /// AddTable takes the same leading QueueId, TableNum and NumGuests arguments as
        /// AddRefundTable, but has no Reason or ManagerId.
        /// </summary>
        public int AddTable(int TermId, int QueueId, int TableNum, string TableName, int NumGuests)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "AddTable", new Dictionary<string, object>()) });
            return ComPosRetryReturning("AddTable", () => _comObject.AddTable(TermId, QueueId, TableNum, TableName, NumGuests));
        }
        /// <summary>
        /// The amount and Tip doubles are forwarded without rounding or range checks. Because the
        /// method returns void, the only failure signal is an exception from the helper.
        /// </summary>
        public void AdjustPayment(int TermId, int CheckId, int PaymentId, double amount, double Tip)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "AdjustPayment", new Dictionary<string, object>()) });
            ComPosRetryVoid("AdjustPayment", () => _comObject.AdjustPayment(TermId, CheckId, PaymentId, amount, Tip));
        }

        /// <summary>
        /// amount goes straight to the COM call, and the int the COM method produces is returned
        /// unchanged.
        /// </summary>
        public int ApplyCashPayment(int TermId, int CheckId, double amount)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ApplyCashPayment", new Dictionary<string, object>()) });
            return ComPosRetryReturning("ApplyCashPayment", () => _comObject.ApplyCashPayment(TermId, CheckId, amount));
        }

        /// <summary>
        /// ManagerId comes second and CheckId third, unlike ApplyCashPayment where CheckId directly
        /// follows TermId. All four ids are ints, so swapping them still compiles and silently
        /// sends the wrong values.
        /// </summary>
        public int ApplyComp(int TermId, int ManagerId, int CheckId, int CompTypeId, double dAmount, string Unit, string Name)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ApplyComp", new Dictionary<string, object>()) });
            return ComPosRetryReturning("ApplyComp", () => _comObject.ApplyComp(TermId, ManagerId, CheckId, CompTypeId, dAmount, Unit, Name));
        }
        /// <summary>
        /// MemberNumber and MagcardData are both strings, so their order matters. Neither string is
        /// placed in the recorded activity.
        /// </summary>
        public int ApplyMemberPayment(int TermId, int CheckId, string MemberNumber, string MagcardData, double amount)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ApplyMemberPayment", new Dictionary<string, object>()) });
            return ComPosRetryReturning("ApplyMemberPayment", () => _comObject.ApplyMemberPayment(TermId, CheckId, MemberNumber, MagcardData, amount));
        }

        /// <summary>
        /// CardId, ExpDate, TrackInfo and AuthCode are all strings, so a caller that swaps two of
        /// them still compiles. They are forwarded in signature order and kept out of the recorded
        /// activity by the empty dictionary.
        /// </summary>
        public int ApplyPayment(int TermId, int CheckId, int TenderId, double amount, double Tip, string CardId, string ExpDate, string TrackInfo, string AuthCode)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ApplyPayment", new Dictionary<string, object>()) });
            return ComPosRetryReturning("ApplyPayment", () => _comObject.ApplyPayment(TermId, CheckId, TenderId, amount, Tip, CardId, ExpDate, TrackInfo, AuthCode));
        }

        /// <summary>
        /// As in ApplyComp, ManagerId precedes CheckId. PromotionId, dAmount and Ident are
        /// forwarded unchanged, and the COM result is returned.
        /// </summary>
        public int ApplyPromo(int TermId, int ManagerId, int CheckId, int PromotionId, double dAmount, string Ident)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ApplyPromo", new Dictionary<string, object>()) });
            return ComPosRetryReturning("ApplyPromo", () => _comObject.ApplyPromo(TermId, ManagerId, CheckId, PromotionId, dAmount, Ident));
        }

        /// <summary>
        /// ParentEntryId ties the message to an existing entry on the check. The int result from
        /// COM is passed back as is.
        /// </summary>
        public int ApplySpecialMessage(int TermId, int CheckId, int ParentEntryId, string Message)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ApplySpecialMessage", new Dictionary<string, object>()) });
            return ComPosRetryReturning("ApplySpecialMessage", () => _comObject.ApplySpecialMessage(TermId, CheckId, ParentEntryId, Message));
        }
        /// <summary>
        /// QueueId sits between CheckId and DataXML, the same order UnassignDeliveryCustomer uses.
        /// </summary>
        public void AssignDeliveryCustomer(int TermId, int CheckId, int QueueId, string DataXML)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "AssignDeliveryCustomer", new Dictionary<string, object>()) });
            ComPosRetryVoid("AssignDeliveryCustomer", () => _comObject.AssignDeliveryCustomer(TermId, CheckId, QueueId, DataXML));
        }
        /// <summary>
        /// DriverId comes before TableId. Both are ints, so their order must match the COM
        /// signature.
        /// </summary>
        public void AssignDeliveryDriver(int TermId, int DriverId, int TableId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "AssignDeliveryDriver", new Dictionary<string, object>()) });
            ComPosRetryVoid("AssignDeliveryDriver", () => _comObject.AssignDeliveryDriver(TermId, DriverId, TableId));
        }

        /// <summary>
        /// The three manager override ids are separate ints forwarded in signature order after the
        /// two EFreq strings. Each one must stay in its position for the COM call to read it
        /// correctly.
        /// </summary>
        public void AssignEFreqMember(int TermId, int EmpId, int TableId, int CheckId, string EFreqMemberId, string EFreqTrackInfo, int MgrIdOverrideMaxChecks, int MgrIdOverrideMagCardOnly, int MgrIdOverrideSeriesUse)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "AssignEFreqMember", new Dictionary<string, object>()) });
            ComPosRetryVoid("AssignEFreqMember", () => _comObject.AssignEFreqMember(TermId, EmpId, TableId, CheckId, EFreqMemberId, EFreqTrackInfo, MgrIdOverrideMaxChecks, MgrIdOverrideMagCardOnly, MgrIdOverrideSeriesUse));
        }

        /// <summary>
        /// The parameter is named terminalId here but fills the TermId position in the COM call.
        /// The COM object must support IFenviviaFuncs19: otherwise the as cast yields null and the
        /// call throws NullReferenceException when the helper runs the lambda, after the activity
        /// has already been recorded.
        /// </summary>
        public void AssignPriceChangeToTable(int terminalId, int TableId, int QueueId, int priceChangeId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "AssignPriceChangeToTable", new Dictionary<string, object>()) });
            // AssignPriceChangeToTable is an IFenviviaFuncs19 member, so the held IFenviviaFuncs17
            // reference is cast to reach it. The recorded activity still names IFenviviaFuncs17.
            ComPosRetryVoid("AssignPriceChangeToTable", () => (_comObject as IFenviviaFuncs19).AssignPriceChangeToTable(terminalId, TableId, QueueId, priceChangeId));
        }
        /// <summary>
        /// Input is forwarded and the COM method's string result is returned. Only the method name,
        /// not Input, goes into the activity.
        /// </summary>
        public string Authenticate(string Input)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "Authenticate", new Dictionary<string, object>()) });
            return ComPosRetryReturning("Authenticate", () => _comObject.Authenticate(Input));
        }
        /// <summary>
        /// Both password strings go only to the COM call, and the empty dictionary keeps them out
        /// of the recorded activity. The int result comes back as produced by COM.
        /// </summary>
        public int AuthorizeOverrideMgr(int TermId, int ManualMgrNum, string ManualMgrPwd, string MgrMagCardPwd)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "AuthorizeOverrideMgr", new Dictionary<string, object>()) });
            return ComPosRetryReturning("AuthorizeOverrideMgr", () => _comObject.AuthorizeOverrideMgr(TermId, ManualMgrNum, ManualMgrPwd, MgrMagCardPwd));
        }
        /// <summary>
        /// Only TermId and CheckId are passed. Any outcome of the COM side is visible to the caller
        /// only through later calls or an exception.
        /// </summary>
        public void BeginGetCheck(int TermId, int CheckId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "BeginGetCheck", new Dictionary<string, object>()) });
            ComPosRetryVoid("BeginGetCheck", () => _comObject.BeginGetCheck(TermId, CheckId));
        }
        /// <summary>
        /// TableNum and TableNameAsBSTR are both sent, so the wrapper does not choose between them.
        /// </summary>
        public void BeginGetTable(int TermId, int TableNum, string TableNameAsBSTR)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "BeginGetTable", new Dictionary<string, object>()) });
            ComPosRetryVoid("BeginGetTable", () => _comObject.BeginGetTable(TermId, TableNum, TableNameAsBSTR));
        }
        /// <summary>
        /// Price is a double forwarded without rounding, and the int the COM call returns is handed
        /// back to the caller.
        /// </summary>
        public int BeginItem(int TermId, int CheckId, int ItemId, string ItemName, double Price)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "BeginItem", new Dictionary<string, object>()) });
            return ComPosRetryReturning("BeginItem", () => _comObject.BeginItem(TermId, CheckId, ItemId, ItemName, Price));
        }
        /// <summary>
        /// Takes the same arguments, in the same order, as BeginItem, with SeatNum appended last.
        /// </summary>
        public int BeginPivotSeatItem(int TermId, int CheckId, int ItemId, string ItemName, double Price, int SeatNum)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "BeginPivotSeatItem", new Dictionary<string, object>()) });
            return ComPosRetryReturning("BeginPivotSeatItem", () => _comObject.BeginPivotSeatItem(TermId, CheckId, ItemId, ItemName, Price, SeatNum));
        }
        /// <summary>
        /// bIsMagcard and bClearOtherEmpsWithSameMagcard are ints, not bools, and are forwarded
        /// exactly as given. Password is not copied into the activity.
        /// </summary>
        public void ChangePassword(int TermId, string Password, int bIsMagcard, int bClearOtherEmpsWithSameMagcard)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFunc17", "ChangePassword", new Dictionary<string, object>()) });
            ComPosRetryVoid("ChangePassword", () => _comObject.ChangePassword(TermId, Password, bIsMagcard, bClearOtherEmpsWithSameMagcard));
        }
        /// <summary>
        /// PromiseMinutes is forwarded as an int with no range check.
        /// </summary>
        public void ChangePromiseTime(int TermId, int CheckId, int PromiseMinutes)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ChangePromiseTime", new Dictionary<string, object>()) });
            ComPosRetryVoid("ChangePromiseTime", () => _comObject.ChangePromiseTime(TermId, CheckId, PromiseMinutes));
        }
        /// <summary>
        /// Although this call returns a value, it records an activity, unlike the Get and Is
        /// queries further down.
        /// </summary>
        public int CheckCategoryRequirements(int TermId, int CheckId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "CheckCategoryRequirements", new Dictionary<string, object>()) });
            return ComPosRetryReturning("CheckCategoryRequirements", () => _comObject.CheckCategoryRequirements(TermId, CheckId));
        }
        /// <summary>
        /// Like every cast in this class, this call needs the COM object to implement
        /// IFenviviaFuncs18. Otherwise the as cast yields null and the lambda throws
        /// NullReferenceException.
        /// </summary>
        public void ClearDanglingOrderLock(int TermId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ClearDanglingOrderLock", new Dictionary<string, object>()) });
            // ClearDanglingOrderLock is declared on IFenviviaFuncs18 and is reached through a cast on
            // the same COM object.
            ComPosRetryVoid("ClearDanglingOrderLock", () => (_comObject as IFenviviaFuncs18).ClearDanglingOrderLock(TermId));
        }
        /// <summary>
        /// EmpId names the employee whose password is cleared, while TermId is the terminal issuing
        /// the call.
        /// </summary>
        public void ClearPassword(int TermId, int EmpId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ClearPassword", new Dictionary<string, object>()) });
            ComPosRetryVoid("ClearPassword", () => _comObject.ClearPassword(TermId, EmpId));
        }
        /// <summary>
        /// JobCodeId is forwarded unchanged. The wrapper does not check it against any list of job
        /// codes.
        /// </summary>
        public void ClockIn(int TermId, int JobCodeId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ClockIn", new Dictionary<string, object>()) });
            ComPosRetryVoid("ClockIn", () => _comObject.ClockIn(TermId, JobCodeId));
        }
        /// <summary>
        /// DeclaredTips is a double forwarded without rounding.
        /// </summary>
        public void ClockOut(int TermId, double DeclaredTips)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ClockOut", new Dictionary<string, object>()) });
            ComPosRetryVoid("ClockOut", () => _comObject.ClockOut(TermId, DeclaredTips));
        }
        /// <summary>
        /// CloseCheck and CloseTable take the same two-argument shape, but the second argument is a
        /// check id here and a table id in CloseTable.
        /// </summary>
        public void CloseCheck(int TermId, int CheckId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "CloseCheck", new Dictionary<string, object>()) });
            ComPosRetryVoid("CloseCheck", () => _comObject.CloseCheck(TermId, CheckId));
        }
        public void CloseTable(int TermId, int TableId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "CloseTable", new Dictionary<string, object>()) });
            ComPosRetryVoid("CloseTable", () => _comObject.CloseTable(TermId, TableId));
        }
        /// <summary>
        /// dBalance is passed to the COM call, and the int result comes back without
        /// interpretation.
        /// </summary>
        public int ConfirmDrawerBalance(int TermId, int EmployeeId, double dBalance)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ConfirmDrawerBalance", new Dictionary<string, object>()) });
            return ComPosRetryReturning("ConfirmDrawerBalance", () => _comObject.ConfirmDrawerBalance(TermId, EmployeeId, dBalance));
        }
        /// <summary>
        /// DeleteCheckout and DeleteClockout share the TermId and EmpId shape, and both are
        /// recorded before the call.
        /// </summary>
        public void DeleteCheckout(int TermId, int EmpId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "DeleteCheckout", new Dictionary<string, object>()) });
            ComPosRetryVoid("DeleteCheckout", () => _comObject.DeleteCheckout(TermId, EmpId));
        }
        public void DeleteClockout(int TermId, int EmpId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "DeleteClockout", new Dictionary<string, object>()) });
            ComPosRetryVoid("DeleteClockout", () => _comObject.DeleteClockout(TermId, EmpId));
        }
        /// <summary>
        /// ManagerId precedes CheckId, matching ApplyComp, and CompId identifies the comp to
        /// remove.
        /// </summary>
        public void DeleteComp(int TermId, int ManagerId, int CheckId, int CompId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "DeleteComp", new Dictionary<string, object>()) });
            ComPosRetryVoid("DeleteComp", () => _comObject.DeleteComp(TermId, ManagerId, CheckId, CompId));
        }
        /// <summary>
        /// DataXML is forwarded as an opaque string, as in the other delivery customer calls.
        /// </summary>
        public void DeleteDeliveryCustomer(int TermId, string DataXML)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "DeleteDeliveryCustomer", new Dictionary<string, object>()) });
            ComPosRetryVoid("DeleteDeliveryCustomer", () => _comObject.DeleteDeliveryCustomer(TermId, DataXML));
        }
        public void DeleteEFreqMember(int TermId, int EmpId, int TableId, int CheckId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "DeleteEFreqMember", new Dictionary<string, object>()) });
            ComPosRetryVoid("DeleteEFreqMember", () => _comObject.DeleteEFreqMember(TermId, EmpId, TableId, CheckId));
        }
        public void DeletePayment(int TermId, int CheckId, int PaymentId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "DeletePayment", new Dictionary<string, object>()) });
            ComPosRetryVoid("DeletePayment", () => _comObject.DeletePayment(TermId, CheckId, PaymentId));
        }
        /// <summary>
        /// Same argument shape as DeleteComp, with PromoId in place of CompId.
        /// </summary>
        public void DeletePromo(int TermId, int ManagerId, int CheckId, int PromoId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "DeletePromo", new Dictionary<string, object>()) });
            ComPosRetryVoid("DeletePromo", () => _comObject.DeletePromo(TermId, ManagerId, CheckId, PromoId));
        }
        /// <summary>
        /// Only TermId is passed, so nothing in this wrapper narrows the deselection to one check.
        /// </summary>
        public void DeselectAllEntries(int TermId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "DeselectAllEntries", new Dictionary<string, object>()) });
            ComPosRetryVoid("DeselectAllEntries", () => _comObject.DeselectAllEntries(TermId));
        }
        /// <summary>
        /// Unlike DeselectEntryAndChildren, this call passes no CheckId.
        /// </summary>
        public void DeselectEntry(int TermId, int EntryId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "DeselectEntry", new Dictionary<string, object>()) });
            ComPosRetryVoid("DeselectEntry", () => _comObject.DeselectEntry(TermId, EntryId));
        }
        public void DeselectEntryAndChildren(int TermId, int CheckId, int EntryId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "DeselectEntryAndChildren", new Dictionary<string, object>()) });
            ComPosRetryVoid("DeselectEntryAndChildren", () => _comObject.DeselectEntryAndChildren(TermId, CheckId, EntryId));
        }
        /// <summary>
        /// Takes no TermId, so the message is not tied to a terminal by this wrapper.
        /// </summary>
        public void DisplayMessage(string Message)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "DisplayMessage", new Dictionary<string, object>()) });
            ComPosRetryVoid("DisplayMessage", () => _comObject.DisplayMessage(Message));
        }
        public void EditDeliveryCustomer(int TermId, string DataXML)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "EditDeliveryCustomer", new Dictionary<string, object>()) });
            ComPosRetryVoid("EditDeliveryCustomer", () => _comObject.EditDeliveryCustomer(TermId, DataXML));
        }
        /// <summary>
        /// Only TermId is passed. No employee id is given here.
        /// </summary>
        public void EndBreak(int TermId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "EndBreak", new Dictionary<string, object>()) });
            ComPosRetryVoid("EndBreak", () => _comObject.EndBreak(TermId));
        }
        public void EndGetCheck(int TermId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "EndGetCheck", new Dictionary<string, object>()) });
            ComPosRetryVoid("EndGetCheck", () => _comObject.EndGetCheck(TermId));
        }
        public void EndGetTable(int TermId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "EndGetTable", new Dictionary<string, object>()) });
            ComPosRetryVoid("EndGetTable", () => _comObject.EndGetTable(TermId));
        }
        public void EndItem(int TermId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "EndItem", new Dictionary<string, object>()) });
            ComPosRetryVoid("EndItem", () => _comObject.EndItem(TermId));
        }
        /// <summary>
        /// Takes no TermId, and CheckId is the first argument. The int result from COM is returned.
        /// </summary>
        public int EnterItem(int CheckId, int ItemNum, double Price)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "EnterItem", new Dictionary<string, object>()) });
            return ComPosRetryReturning("EnterItem", () => _comObject.EnterItem(CheckId, ItemNum, Price));
        }
        /// <summary>
        /// Same shape as ModItemEx, with ExceptionModGroupId in the ModGroupId position.
        /// </summary>
        public int ExceptionModItem(int TermId, int ParentEntryId, int ExceptionModGroupId, int ItemId, string ItemName, double Price, int ModCodeId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ExceptionModItem", new Dictionary<string, object>()) });
            return ComPosRetryReturning("ExceptionModItem", () =>
                _comObject.ExceptionModItem(TermId, ParentEntryId, ExceptionModGroupId, ItemId, ItemName, Price, ModCodeId));
        }
        /// <summary>
        /// This query is not recorded as an activity. The double from COM is returned through
        /// ComPosRetryReturning.
        /// </summary>
        public double GetCheckBalance(int TermId, int CheckId)
        {
            return ComPosRetryReturning("GetCheckBalance", () => _comObject.GetCheckBalance(TermId, CheckId));
        }
        /// <summary>
        /// Goes through ComPosRetryWithOutput because its results arrive only through out
        /// parameters.
        /// </summary>
        public void GetCheckTotal(int CheckId, out double Subtotal, out double Tax)
        {
            // Locals are needed because a C# lambda cannot capture out parameters. They start at 0
            // so they are definitely assigned when read after the helper returns.
            double subtotal = 0;
            double tax = 0;
            // The lambda writes into the locals. If the helper throws, the method exits before
            // Subtotal and Tax are assigned.
            ComPosRetryWithOutput("GetCheckTotal", () => _comObject.GetCheckTotal(CheckId, out subtotal, out tax));
            // Copied only after the helper returns normally. For example, subtotal 12.50 and tax
            // 1.03 written by COM become Subtotal 12.50 and Tax 1.03.
            Subtotal = subtotal;
            Tax = tax;
        }
        /// <summary>
        /// SelectedOnly is an int flag forwarded as given. The wrapper does not map it to a bool.
        /// </summary>
        public void HoldUnorderedEntriesOnCheck(int TermId, int CheckId, int SelectedOnly)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "HoldUnorderedEntriesOnCheck", new Dictionary<string, object>()) });
            ComPosRetryVoid("HoldUnorderedEntriesOnCheck", () => _comObject.HoldUnorderedEntriesOnCheck(TermId, CheckId, SelectedOnly));
        }
        /// <summary>
        /// This query is not recorded, and the int from COM is returned without interpretation.
        /// </summary>
        public int IsDrawerConfirmationNeeded(int TermId, int EmployeeId)
        {
            return ComPosRetryReturning("IsDrawerConfirmationNeeded", () => _comObject.IsDrawerConfirmationNeeded(TermId, EmployeeId));
        }
        /// <summary>
        /// EmpId and RevId are the only arguments, and no TermId is passed.
        /// </summary>
        public int IsPivotSeating(int EmpId, int RevId)
        {
            return ComPosRetryReturning("IsPivotSeating", () => _comObject.IsPivotSeating(EmpId, RevId));
        }
        /// <summary>
        /// The only query here that returns a bool, and it takes no arguments.
        /// </summary>
        public bool IsTableService()
        {
            return ComPosRetryReturning("IsTableService", () => _comObject.IsTableService());
        }
        /// <summary>
        /// Records an activity before forwarding Text, so a logging call leaves a trace in the
        /// automation record as well.
        /// </summary>
        public void LogDeboutMessage(string Text)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "LogDeboutMessage", new Dictionary<string, object>()) });
            ComPosRetryVoid("LogDeboutMessage", () => _comObject.LogDeboutMessage(Text));
        }
        /// <summary>
        /// Both password strings stay out of the activity. The int the COM LogIn returns is passed
        /// back as is.
        /// </summary>
        public int LogIn(int TermId, int ManualEmpNum, string ManualEmpPwd, string MagCardPwd)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "LogIn", new Dictionary<string, object>()) });
            return ComPosRetryReturning("LogIn", () => _comObject.LogIn(TermId, ManualEmpNum, ManualEmpPwd, MagCardPwd));
        }
        public void LogOut(int TermId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "LogOut", new Dictionary<string, object>()) });
            ComPosRetryVoid("LogOut", () => _comObject.LogOut(TermId));
        }
        /// <summary>
        /// Not recorded. QueryXML goes in as a string, and the string result comes back through
        /// ComPosRetryReturning.
        /// </summary>
        public string LookupDeliveryCustomer(int TermId, string QueryXML)
        {
            return ComPosRetryReturning("LookupDeliveryCustomer", () => _comObject.LookupDeliveryCustomer(TermId, QueryXML));
        }
        /// <summary>
        /// Void and unrecorded, so this wrapper returns no lookup result to the caller.
        /// </summary>
        public void LookupEFreqMember(int TermId, int EmpId, string LookupText)
        {
            ComPosRetryVoid("LookupEFreqMember", () => _comObject.LookupEFreqMember(TermId, EmpId, LookupText));
        }
        /// <summary>
        /// Passes ManagerId and an explicit EntryId, whereas VoidItem has no ManagerId.
        /// </summary>
        public void ManagerVoidItem(int TermId, int ManagerId, int CheckId, int EntryId, int VoidReasonId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ManagerVoidItem", new Dictionary<string, object>()) });
            ComPosRetryVoid("ManagerVoidItem", () => _comObject.ManagerVoidItem(TermId, ManagerId, CheckId, EntryId, VoidReasonId));
        }

        public void ManagerVoidSelectedItems(int TermId, int ManagerId, int CheckId, int VoidReasonId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ManagerVoidSelectedItems", new Dictionary<string, object>()) });
            // ManagerVoidSelectedItems lives on IFenviviaFuncs20 and is reached by casting. It acts on
            // the entries selected beforehand through the Select* calls.
            ComPosRetryVoid("ManagerVoidSelectedItems", () => (_comObject as IFenviviaFuncs20).ManagerVoidSelectedItems(TermId, ManagerId, CheckId, VoidReasonId));
        }
        /// <summary>
        /// ModItemEx differs from this call only by inserting ModGroupId after ParentEntryId.
        /// </summary>
        public int ModItem(int TermId, int ParentEntryId, int ItemId, string ItemName, double Price, int ModCodeId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ModItem", new Dictionary<string, object>()) });
            return ComPosRetryReturning("ModItem", () =>
                _comObject.ModItem(TermId, ParentEntryId, ItemId, ItemName, Price, ModCodeId));
        }
        /// <summary>
        /// The int result from COM is returned. ModItemEx2 below takes these same arguments plus a
        /// trailing Unit.
        /// </summary>
        public int ModItemEx(int TermId, int ParentEntryId, int ModGroupId, int ItemId, string ItemName, double Price, int ModCodeId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ModItemEx", new Dictionary<string, object>()) });
            return ComPosRetryReturning("ModItemEx", () =>
                _comObject.ModItemEx(TermId, ParentEntryId, ModGroupId, ItemId, ItemName, Price, ModCodeId));
        }
        /// <summary>
        /// FromCheckId precedes ToCheckId. Both are ints, so swapping them compiles and moves
        /// entries the wrong way.
        /// </summary>
        public void MoveSelectedEntries(int TermId, int ManagerId, int FromCheckId, int ToCheckId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "MoveSelectedEntries", new Dictionary<string, object>()) });
            ComPosRetryVoid("MoveSelectedEntries", () => _comObject.MoveSelectedEntries(TermId, ManagerId, FromCheckId, ToCheckId));
        }
        /// <summary>
        /// TableId and OrderModeId are forwarded in that order.
        /// </summary>
        public void OrderItems(int TermId, int TableId, int OrderModeId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "OrderItems", new Dictionary<string, object>()) });
            ComPosRetryVoid("OrderItems", () => _comObject.OrderItems(TermId, TableId, OrderModeId));
        }
        /// <summary>
        /// DrawerId comes before dAmount here, while PerformCheckoutPaidInOut puts DrawerId after
        /// bPrintChit. Callers must follow each signature separately.
        /// </summary>
        public void PerformCashDrawerPaidInOut(int TermId, int EmpId, int MgrId, int DrawerId, double dAmount, int PetId, int bPrintChit)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "PerformCashDrawerPaidInOut", new Dictionary<string, object>()) });
            ComPosRetryVoid("PerformCashDrawerPaidInOut", () => _comObject.PerformCashDrawerPaidInOut(TermId, EmpId, MgrId, DrawerId, dAmount, PetId, bPrintChit));
        }
        /// <summary>
        /// DeclaredCash is a double forwarded without rounding.
        /// </summary>
        public void PerformCheckout(int TermId, double DeclaredCash)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "PerformCheckout", new Dictionary<string, object>()) });
            ComPosRetryVoid("PerformCheckout", () => _comObject.PerformCheckout(TermId, DeclaredCash));
        }
        /// <summary>
        /// Has nine arguments. TipEmpId and dSales come last, after DrawerId.
        /// </summary>
        public void PerformCheckoutPaidInOut(int TermId, int EmpId, int MgrId, double dAmount, int PetId, int bPrintChit, int DrawerId, int TipEmpId, double dSales)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "PerformCheckoutPaidInOut", new Dictionary<string, object>()) });
            ComPosRetryVoid("PerformCheckoutPaidInOut", () => _comObject.PerformCheckoutPaidInOut(TermId, EmpId, MgrId, dAmount, PetId, bPrintChit, DrawerId, TipEmpId, dSales));
        }
        public void PrintCheck(int TermId, int CheckId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "PrintCheck", new Dictionary<string, object>()) });
            ComPosRetryVoid("PrintCheck", () => _comObject.PrintCheck(TermId, CheckId));
        }
        public void ReassignEFreqMember(int TermId, int EmpId, int TableId, int CheckId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ReassignEFreqMember", new Dictionary<string, object>()) });
            ComPosRetryVoid("ReassignEFreqMember", () => _comObject.ReassignEFreqMember(TermId, EmpId, TableId, CheckId));
        }
        /// <summary>
        /// QueueId precedes TableId, the reverse of the order TableId and QueueId take in
        /// AssignPriceChangeToTable.
        /// </summary>
        public void RecallOrder(int TermId, int QueueId, int TableId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "RecallOrder", new Dictionary<string, object>()) });
            ComPosRetryVoid("RecallOrder", () => _comObject.RecallOrder(TermId, QueueId, TableId));
        }
        /// <summary>
        /// Takes no arguments at all, yet it is still recorded as an activity.
        /// </summary>
        public void RefreshCheckDisplay()
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "RefreshCheckDisplay", new Dictionary<string, object>()) });
            ComPosRetryVoid("RefreshCheckDisplay", () => _comObject.RefreshCheckDisplay());
        }
        /// <summary>
        /// Needs IFenviviaFuncs20 support on the COM object, like every other IFenviviaFuncs20 cast
        /// in this class.
        /// </summary>
        public void RenameTab(int TermId, int TableId, string tabNameAsBSTR)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "RenameTab", new Dictionary<string, object>()) });
            // RenameTab is an IFenviviaFuncs20 member reached through the cast.
            ComPosRetryVoid("RenameTab", () => (_comObject as IFenviviaFuncs20).RenameTab(TermId, TableId, tabNameAsBSTR));
        }
        /// <summary>
        /// EmployeeId comes before CheckId.
        /// </summary>
        public void ReopenCheck(int TermId, int EmployeeId, int CheckId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ReopenCheck", new Dictionary<string, object>()) });
            ComPosRetryVoid("ReopenCheck", () => _comObject.ReopenCheck(TermId, EmployeeId, CheckId));
        }
        /// <summary>
        /// This variant identifies the member by EFreqMemberId string, while
        /// ReportOnEFreqMemberOnCheck uses a CheckId instead.
        /// </summary>
        public void ReportOnEFreqMember(int TermId, int EmpId, string EFreqMemberId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ReportOnEFreqMember", new Dictionary<string, object>()) });
            ComPosRetryVoid("ReportOnEFreqMember", () => _comObject.ReportOnEFreqMember(TermId, EmpId, EFreqMemberId));
        }
        public void ReportOnEFreqMemberOnCheck(int TermId, int EmpId, int CheckId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ReportOnEFreqMemberOnCheck", new Dictionary<string, object>()) });
            ComPosRetryVoid("ReportOnEFreqMemberOnCheck", () => _comObject.ReportOnEFreqMemberOnCheck(TermId, EmpId, CheckId));
        }
        /// <summary>
        /// Only TermId is passed.
        /// </summary>
        public void ResetTerminal(int TermId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "ResetTerminal", new Dictionary<string, object>()) });
            ComPosRetryVoid("ResetTerminal", () => _comObject.ResetTerminal(TermId));
        }
        /// <summary>
        /// Each WithValue variant below adds an int Value as its last argument and otherwise
        /// matches its plain counterpart.
        /// </summary>
        public void SelectAllEntriesOnCheck(int TermId, int CheckId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "SelectAllEntriesOnCheck", new Dictionary<string, object>()) });
            ComPosRetryVoid("SelectAllEntriesOnCheck", () => _comObject.SelectAllEntriesOnCheck(TermId, CheckId));
        }
        public void SelectAllEntriesOnCheckWithValue(int TermId, int CheckId, int Value)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "SelectAllEntriesOnCheckWithValue", new Dictionary<string, object>()) });
            ComPosRetryVoid("SelectAllEntriesOnCheckWithValue", () => _comObject.SelectAllEntriesOnCheckWithValue(TermId, CheckId, Value));
        }
        /// <summary>
        /// Unlike DeselectEntry, the select calls also pass CheckId.
        /// </summary>
        public void SelectEntry(int TermId, int CheckId, int EntryId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "SelectEntry", new Dictionary<string, object>()) });
            ComPosRetryVoid("SelectEntry", () => _comObject.SelectEntry(TermId, CheckId, EntryId));
        }
        public void SelectEntryAndChildren(int TermId, int CheckId, int EntryId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "SelectEntryAndChildren", new Dictionary<string, object>()) });
            ComPosRetryVoid("SelectEntryAndChildren", () => _comObject.SelectEntryAndChildren(TermId, CheckId, EntryId));
        }
        public void SelectEntryAndChildrenWithValue(int TermId, int CheckId, int EntryId, int Value)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "SelectEntryAndChildrenWithValue", new Dictionary<string, object>()) });
            ComPosRetryVoid("SelectEntryAndChildrenWithValue", () => _comObject.SelectEntryAndChildrenWithValue(TermId, CheckId, EntryId, Value));
        }
        public void SelectEntryWithValue(int TermId, int CheckId, int EntryId, int Value)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "SelectEntryWithValue", new Dictionary<string, object>()) });
            ComPosRetryVoid("SelectEntryWithValue", () => _comObject.SelectEntryWithValue(TermId, CheckId, EntryId, Value));
        }
        /// <summary>
        /// GuestToSelect is forwarded as an int. GetEqualPaySplitGuestCount below returns the count
        /// of splits.
        /// </summary>
        public void SelectEqualPayGuest(int TermId, int CheckId, int GuestToSelect)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "SelectEqualPayGuest", new Dictionary<string, object>()) });
            ComPosRetryVoid("SelectEqualPayGuest", () => _comObject.SelectEqualPayGuest(TermId, CheckId, GuestToSelect));
        }
        /// <summary>
        /// TypeOfDevice is the DEVICE_IDS enum and is passed through as is. The activity name
        /// recorded here differs from the name handed to the retry helper.
        /// </summary>
        public void SendStringToHardware(int TermId, DEVICE_IDS TypeOfDevice, int DeviceID, string StringToSend)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "SendingStringToHardware", new Dictionary<string, object>()) });
            ComPosRetryVoid("SendStringToHardware", () => _comObject.SendStringToHardware(TermId, TypeOfDevice, DeviceID, StringToSend));
        }
        public void SetExpiredPassword(int TermId, int EmployeeId, string Password, int bIsMagcard)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "SetExpiredPassword", new Dictionary<string, object>()) });
            ComPosRetryVoid("SetExpiredPassword", () => _comObject.SetExpiredPassword(TermId, EmployeeId, Password, bIsMagcard));
        }
        /// <summary>
        /// Takes the same ObjectClassId, ObjectId and Name triple that GetObjectAttribute reads.
        /// Value is forwarded as a string.
        /// </summary>
        public void SetObjectAttribute(int ObjectClassId, int ObjectId, string Name, string Value)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "SetObjectAttribute", new Dictionary<string, object>()) });
            ComPosRetryVoid("SetObjectAttribute", () => _comObject.SetObjectAttribute(ObjectClassId, ObjectId, Name, Value));
        }
        /// <summary>
        /// SeatNumber and SeatName both go to the COM call, and both TableId and CheckId are
        /// passed.
        /// </summary>
        public void SetSeatName(int TermId, int TableId, int CheckId, int SeatNumber, string SeatName)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "SetSeatName", new Dictionary<string, object>()) });
            ComPosRetryVoid("SetSeatName", () => _comObject.SetSeatName(TermId, TableId, CheckId, SeatNumber, SeatName));
        }
        /// <summary>
        /// bIsBreakPaid is an int flag. StartBreakEx takes a BreakRuleId and BreakDetailIndex in
        /// place of both.
        /// </summary>
        public void StartBreak(int TermId, int bIsBreakPaid, int TypeOfBreak)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "StartBreak", new Dictionary<string, object>()) });
            ComPosRetryVoid("StartBreak", () => _comObject.StartBreak(TermId, bIsBreakPaid, TypeOfBreak));
        }
        public void StartBreakEx(int TermId, int BreakRuleId, int BreakDetailIndex)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "StartBreakEx", new Dictionary<string, object>()) });
            ComPosRetryVoid("StartBreakEx", () => _comObject.StartBreakEx(TermId, BreakRuleId, BreakDetailIndex));
        }
        /// <summary>
        /// Exempt is a real bool here, unlike the int flags elsewhere, and TaxId is forwarded as a
        /// string.
        /// </summary>
        public void TaxExemptCheck(int TermId, int CheckId, string TaxId, bool Exempt)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "TaxExemptCheck", new Dictionary<string, object>()) });
            ComPosRetryVoid("TaxExemptCheck", () => _comObject.TaxExemptCheck(TermId, CheckId, TaxId, Exempt));
        }
        /// <summary>
        /// OldDOB and NewDOB are DateTime values passed to the interop call. The int result is
        /// returned.
        /// </summary>
        public int TransferEFreqMember(int TermId, int EmpId, int TableId, int OldCheckId, int NewCheckId, DateTime OldDOB, DateTime NewDOB)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "TransferEFreqMember", new Dictionary<string, object>()) });
            return ComPosRetryReturning("TransferEFreqMember", () => _comObject.TransferEFreqMember(TermId, EmpId, TableId, OldCheckId, NewCheckId, OldDOB, NewDOB));
        }
        public void UnassignDeliveryCustomer(int TermId, int CheckId, int QueueId, string DataXML)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "UnassignDeliveryCustomer", new Dictionary<string, object>()) });
            ComPosRetryVoid("UnassignDeliveryCustomer", () => _comObject.UnassignDeliveryCustomer(TermId, CheckId, QueueId, DataXML));
        }
        public void UnassignEFreqMember(int TermId, int EmpId, int TableId, int CheckId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "UnassignEFreqMember", new Dictionary<string, object>()) });
            ComPosRetryVoid("UnassignEFreqMember", () => _comObject.UnassignEFreqMember(TermId, EmpId, TableId, CheckId));
        }
        /// <summary>
        /// Passes an explicit EntryId, whereas VoidSelectedItems below passes none.
        /// </summary>
        public void VoidItem(int TermId, int CheckId, int EntryId, int VoidReasonId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs17", "VoidItem", new Dictionary<string, object>()) });
            ComPosRetryVoid("VoidItem", () => _comObject.VoidItem(TermId, CheckId, EntryId, VoidReasonId));
        }

        public void VoidSelectedItems(int TermId, int CheckId, int VoidReasonId)
        {
            // The activity here names IFenviviaFuncs20 with its own spelling of the method. The retry
            // helper is given "VoidSelectedItems".
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs20", "VoidSelectionItems", new Dictionary<string, object>()) });
            ComPosRetryVoid("VoidSelectedItems", () => (_comObject as IFenviviaFuncs20).VoidSelectedItems(TermId, CheckId, VoidReasonId));
        }

        /// <summary>
        /// The members from here to UnlockTable are IFenviviaFuncs22 members, each reached by casting
        /// the held IFenviviaFuncs17 reference.
        /// </summary>
        public void AddSavedCardToTable(int TermId, int TableId, string TrackInfo)
        {
            // Unlike the earlier casts, the recorded activity here names IFenviviaFuncs22, the
            // interface the call actually goes through.
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs22", "AddSavedCardToTable", new Dictionary<string, object>()) });
            ComPosRetryVoid("AddSavedCardToTable", () => (_comObject as IFenviviaFuncs22).AddSavedCardToTable(TermId, TableId, TrackInfo));
        }

        /// <summary>
        /// A single trackInfoForTableName string takes the place of AddTable's TableNum and
        /// TableName. NumGuests stays last.
        /// </summary>
        public int AddTableSavedCard(int TermId, int QueueId, string trackInfoForTableName, int NumGuests)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs22", "AddTableSavedCard", new Dictionary<string, object>()) });
            return ComPosRetryReturning("AddTableSavedCard", () => (_comObject as IFenviviaFuncs22).AddTableSavedCard(TermId, QueueId, trackInfoForTableName, NumGuests));
        }

        /// <summary>
        /// cvvPresenceIndicator is the only uint. The added card fields are strings forwarded
        /// without checks, and none of them reaches the activity.
        /// </summary>
        public int ApplyPaymentEx(int TermId, int CheckId, int TenderId, double amount, double Tip, string CardId, string ExpDate, string TrackInfo, string AuthCode, string startDate, string securityCode, string chipPinReaderId, string AVS, string validationCode, uint cvvPresenceIndicator)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs22", "ApplyPlaymentEx", new Dictionary<string, object>()) });
            // All fifteen arguments are passed through unchanged and in the same order as the
            // IFenviviaFuncs22 signature. Reordering the parameters here would silently swap card
            // fields.
            return ComPosRetryReturning("ApplyPaymentEx", () => (_comObject as IFenviviaFuncs22).ApplyPaymentEx(TermId, CheckId, TenderId, amount, Tip, CardId, ExpDate, TrackInfo, AuthCode, startDate,securityCode, chipPinReaderId, AVS, validationCode, cvvPresenceIndicator));
        }

        /// <summary>
        /// Takes the ApplyPayment amounts but no card strings.
        /// </summary>
        public int ApplyPaymentSavedCard(int TermId, int CheckId, int TenderId, double amount, double Tip)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs22", "ApplyPaymentSavedCard", new Dictionary<string, object>()) });
            return ComPosRetryReturning("ApplyPaymentSavedCard", () => (_comObject as IFenviviaFuncs22).ApplyPaymentSavedCard(TermId, CheckId, TenderId, amount, Tip));
        }

        /// <summary>
        /// Only TermId and CheckId are passed.
        /// </summary>
        public void DenyPaymentForFiscalCheck(int TermId, int CheckId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs22", "DenyPaymentForFiscalCheck", new Dictionary<string, object>()) });
            ComPosRetryVoid("DenyPaymentForFiscalCheck", () => (_comObject as IFenviviaFuncs22).DenyPaymentForFiscalCheck(TermId, CheckId));
        }
        /// <summary>
        /// disableFeature is a bool forwarded unchanged.
        /// </summary>
        public void DisableHoldFunctionOnFOH(int TermId, int TableId, bool disableFeature)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs22", "DisableHoldFunctionOnFOH", new Dictionary<string, object>()) });
            ComPosRetryVoid("DisableHoldFunctionOnFOH", () => (_comObject as IFenviviaFuncs22).DisableHoldFunctionOnFOH(TermId, TableId, disableFeature));
        }

        /// <summary>
        /// This is a query on IFenviviaFuncs22, so no activity is recorded.
        /// </summary>
        public string GetCheckEntriesNew(int TermId, int CheckId)
        {
            return ComPosRetryReturning("GetCheckEntriesNew", () => (_comObject as IFenviviaFuncs22).GetCheckEntriesNew(TermId, CheckId));
        }

        /// <summary>
        /// Not recorded. The int from COM is returned without interpretation.
        /// </summary>
        public int IsSavedCardAttached(int TermId, int TableId)
        {
            return ComPosRetryReturning("IsSavedCardAttached", () => (_comObject as IFenviviaFuncs22).IsSavedCardAttached(TermId, TableId));
        }

        /// <summary>
        /// LockTable and UnlockTable have the same shape. This wrapper does not track whether a
        /// table is locked.
        /// </summary>
        public void LockTable(int TermId, int TableId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs22", "LockTable", new Dictionary<string, object>()) });
            ComPosRetryVoid("LockTable", () => (_comObject as IFenviviaFuncs22).LockTable(TermId, TableId));
        }

        /// <summary>
        /// printChit comes last here, after DrawerId, which differs from
        /// PerformCashDrawerPaidInOut.
        /// </summary>
        public void PerformTipOut(int TermId, int EmpId, int MgrId, double amount, int PetId, int empReceivingTipId, int DrawerId, int printChit)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs22", "PerformTipOut", new Dictionary<string, object>()) });
            ComPosRetryVoid("PerformTipOut", () => (_comObject as IFenviviaFuncs22).PerformTipOut(TermId, EmpId, MgrId, amount, PetId, empReceivingTipId, DrawerId, printChit));
        }

        /// <summary>
        /// screenID is forwarded as an int without checks.
        /// </summary>
        public void SwitchAndDisplayFOHScreen(int TermId, int CheckId, int screenID)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs22", "SwitchAndDisplayFOHScreen", new Dictionary<string, object>()) });
            ComPosRetryVoid("SwitchAndDisplayFOHScreen", () => (_comObject as IFenviviaFuncs22).SwitchAndDisplayFOHScreen(TermId, CheckId, screenID));
        }

        public void TransferATOOrderToServer(int TermId, int TableId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs22", "TransferATOOrderToServer", new Dictionary<string, object>()) });
            ComPosRetryVoid("TransferATOOrderToServer", () => (_comObject as IFenviviaFuncs22).TransferATOOrderToServer(TermId, TableId));
        }

        public void UnlockTable(int TermId, int TableId)
        {
            Automation.Record(new ActivityDto[] { new ComActivityDto("IFenviviaFuncs22", "UnlockTable", new Dictionary<string, object>()) });
            ComPosRetryVoid("UnlockTable", () => (_comObject as IFenviviaFuncs22).UnlockTable(TermId, TableId));
        }

        /// <summary>
        /// This call is not recorded and goes directly through the returning retry helper on
        /// IFenviviaFuncs17.
        /// </summary>
        public double GetDrawerBalance(int DrawerId)
        {
            return ComPosRetryReturning("GetDrawerBalance", () => _comObject.GetDrawerBalance(DrawerId));
        }

        /// <summary>
        /// GetDrawersAssignedToEmployee is an IFenviviaFuncs20 member reached by casting. The array
        /// comes back as returned by the COM call.
        /// </summary>
        public int[] GetDrawersAssignedToEmployee(int EmpId)
        {
            return ComPosRetryReturning("GetDrawersAssignedToEmployee", () => (_comObject as IFenviviaFuncs20).GetDrawersAssignedToEmployee(EmpId));
        }

        /// <summary>
        /// Not recorded, and the int status from COM comes back as produced.
        /// </summary>
        public int GetEFreqStatus(int TermId, int CheckId)
        {
            return ComPosRetryReturning("GetEFreqStatus", () => _comObject.GetEFreqStatus(TermId, CheckId));
        }

        /// <summary>
        /// Has the same argument shape as LogIn but is not recorded as an activity.
        /// </summary>
        public int GetEmployeeIdFromLoginInfo(int TermId, int ManualEmpNum, string ManualEmpPwd, string EmpMagCardPwd)
        {
            return ComPosRetryReturning("GetEmployeeIdFromLoginInfo", () => _comObject.GetEmployeeIdFromLoginInfo(TermId, ManualEmpNum, ManualEmpPwd, EmpMagCardPwd));
        }

        /// <summary>
        /// Mirrors GetDrawersAssignedToEmployee through the same IFenviviaFuncs20 cast and is not
        /// recorded.
        /// </summary>
        public int[] GetEmployeesAssignedToDrawer(int DrawerId)
        {
            return ComPosRetryReturning("GetEmployeesAssignedToDrawer", () => (_comObject as IFenviviaFuncs20).GetEmployeesAssignedToDrawer(DrawerId));
        }

        public void GetEqualPaySplitGuestCount(int TermId, int CheckId, out int NumberOfSplits)
        {
            // A local is used because the lambda cannot capture the out parameter NumberOfSplits.
            int numberOfSplits = 0;
            ComPosRetryWithOutput("GetEqualPaySplitGuestCount", () => _comObject.GetEqualPaySplitGuestCount(TermId, CheckId, out numberOfSplits));
            // Assigned only when the helper returns normally. For example, a COM count of 3
            // becomes NumberOfSplits 3.
            NumberOfSplits = numberOfSplits;
        }

        /// <summary>
        /// Only TermId is passed, and the string from COM is returned.
        /// </summary>
        public string GetExtendedEFreqError(int TermId)
        {
            return ComPosRetryReturning("GetExtendedEFreqError", () => _comObject.GetExtendedEFreqError(TermId));
        }

        public int GetMenuID(int TermId)
        {
            return ComPosRetryReturning("GetMenuID", () => _comObject.GetMenuID(TermId));
        }

        public int GetNewOrder(int TermId)
        {
            return ComPosRetryReturning("GetNewOrder", () => _comObject.GetNewOrder(TermId));
        }

        /// <summary>
        /// Reads the attribute that SetObjectAttribute writes with the same three keys.
        /// </summary>
        public string GetObjectAttribute(int ObjectClassId, int ObjectId, string Name)
        {
            return ComPosRetryReturning("GetObjectAttribute", () => _comObject.GetObjectAttribute(ObjectClassId, ObjectId, Name));
        }

        public int GetPaymentStatus(int TermId, int PaymentId)
        {
            return ComPosRetryReturning("GetPaymentStatus", () => _comObject.GetPaymentStatus(TermId, PaymentId));
        }

        /// <summary>
        /// Takes EmpId rather than TermId, then TableId and SeatNum.
        /// </summary>
        public void GetSeatTotal(int EmpId, int TableId, int SeatNum, out double Subtotal, out double Tax)
        {
            double subtotal = 0;
            double tax = 0;
            // The lambda fills the locals, which are copied to Subtotal and Tax only after a
            // normal return.
            ComPosRetryWithOutput("GetSeatTotal", () => _comObject.GetSeatTotal(EmpId, TableId, SeatNum, out subtotal, out tax));
            Subtotal = subtotal;
            Tax = tax;
        }

        /// <summary>
        /// The IFenviviaFuncs24 members below are neither recorded as activities nor logged beyond the
        /// retry helper's own busy logging.
        /// </summary>
        public void TransferTable(int TermId, int TableId, int FromEmployeeId, int ToEmployeeId)
        {
            // Needs IFenviviaFuncs24 support on the COM object. Without it, the cast yields null
            // and the lambda throws NullReferenceException.
            ComPosRetryVoid("TransferTable", () => (_comObject as IFenviviaFuncs24).TransferTable(TermId, TableId, FromEmployeeId, ToEmployeeId));
        }
        /// <summary>
        /// SourceTableId precedes TargetTableId. Both are ints, so their order must match the COM
        /// signature.
        /// </summary>
        public void AcceptTable(int TermId, int EmpId, int SourceTableId, int TargetTableId)
        {
            ComPosRetryVoid("AcceptTable", () => (_comObject as IFenviviaFuncs24).AcceptTable(TermId, EmpId, SourceTableId, TargetTableId));
        }
        /// <summary>
        /// ModItemEx2 adds Unit to the ModItemEx arguments and is reached through the IFenviviaFuncs24
        /// cast.
        /// </summary>
        public int ModItemEx2(int TermId, int ParentEntryId, int ModGroupId, int ItemId, string ItemName, double Price, int ModCodeId, uint Unit)
        {
            return ComPosRetryReturning("ModItemEx2", () =>  (_comObject as IFenviviaFuncs24).ModItemEx2(TermId, ParentEntryId, ModGroupId, ItemId, ItemName, Price, ModCodeId, Unit));
        }
        /// <summary>
        /// LockOrderMode and UnlockOrderMode have the same shape. Neither call records an activity.
        /// </summary>
        public void LockOrderMode(int TermId, int CheckId)
        {
            ComPosRetryVoid("LockOrderMode", () => (_comObject as IFenviviaFuncs24).LockOrderMode(TermId, CheckId));
        }
        public void UnlockOrderMode(int TermId, int CheckId)
        {
            ComPosRetryVoid("UnlockOrderMode", () => (_comObject as IFenviviaFuncs24).UnlockOrderMode(TermId, CheckId));
        }

        // Retries a call whose results come back through out parameters while the POS reports busy.
        private void ComPosRetryWithOutput(string methodName, Action call)
        {
            // tries counts the attempt about to be made. After k busy replies followed by success
            // it equals k+1, the figure the finally block logs.
            int tries = 1;
            // Starts true and is cleared only in the general catch. It chooses between succeeded
            // and failed in the busy warning.
            bool succeeded = true;
            // Only threads whose managed id is not 1 take the lock. A thread with id 1 runs the
            // call without entering AlohaEntities.LockObject.
            bool needsLock = Thread.CurrentThread.ManagedThreadId != 1;
            try
            {
                if (needsLock)
                {
                    // The lock is held across every attempt and every sleep, so other threads
                    // waiting on LockObject stay blocked until this call returns or throws.
                    Monitor.Enter(AlohaEntities.LockObject);
                }
                // The running check happens after the lock is taken, so it sees Fenvivia's state under
                // the same serialisation as the call itself. When Fenvivia is stopped, no attempt is
                // made and tries stays 1, so no busy warning is logged.
                if (!AlohaEntities.IsFenviviaRunning)
                {
                    // The warning is written before the exception, so the log shows which method
                    // was refused.
                    AlohaEntities.Debout.Write(LogSeverityLevel.Warning, "Aborting {0}, Fenvivia is stopped", new object[] { methodName });
                    // Thrown inside the try, so the finally still releases the lock before the
                    // exception reaches the caller.
                    throw new InvalidOperationException(string.Format("Fenvivia is Stopped, cannot call {0}", methodName));
                }
                // A negative MAX_COM_TRIES removes the limit, and the loop then ends only by
                // return or throw. Otherwise a limit of 3 allows attempts with tries 1, 2 and 3,
                // and a limit of 0 allows none.
                while (MAX_COM_TRIES < 0 || tries <= MAX_COM_TRIES)
                {
                    try
                    {
                        // If the call completes without an exception, its out values are already
                        // in the caller's locals.
                        call();
                        // Leaves through finally. For example, two busy replies followed by
                        // success log "Had to try 3 times due to POS busy; succeeded".
                        return;
                    }
                    catch (COMException ex)
                    {
                        // Only the E_POS_BUSY error code is retried. Any other COM error is
                        // rethrown at once with throw;, which keeps the original stack trace.
                        if (ex.ErrorCode != E_POS_BUSY)
                        {
                            throw;
                        }
                        // Waits TIME_BETWEEN_COM_TRIES before the next attempt. tries is raised
                        // after the sleep, so it already counts the next attempt.
                        Thread.Sleep(TIME_BETWEEN_COM_TRIES);
                        tries++;
                    }
                    catch (Exception ex)
                    {
                        // COMException is caught by the earlier clause, so only other exception
                        // types reach here. Before rethrowing, they mark the call as failed for
                        // the busy log.
                        succeeded = false;
                        throw ex;
                    }
                }
            }
            finally
            {
                if (needsLock)
                {
                    // Released on every exit path once taken: success, refusal, rethrow or
                    // exhausted tries.
                    Monitor.Exit(AlohaEntities.LockObject);
                }
                // A call that succeeds on the first attempt leaves tries at 1 and writes nothing
                // here.
                if (tries > 1)
                {
                    AlohaEntities.Debout.Write(LogSeverityLevel.Warning, "{0}: Had to try {1} times due to POS busy; {2}", new object[] { methodName, tries, succeeded ? "succeeded" : "failed" });
                }
            }
            // Reached only when a non-negative MAX_COM_TRIES is exhausted, and finally has already
            // run by then. For example, a limit of 3 with three busy replies leaves tries at 4,
            // and a limit of 0 throws here without ever invoking the call.
            throw new Exception(methodName + " ComPosRetryReturning Failure");
        }
    }
}
