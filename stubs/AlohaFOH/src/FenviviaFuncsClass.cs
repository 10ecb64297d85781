// Stand-in for the POS front-of-house functions object of AlohaFOHLib (FenviviaFuncs): the calls an
// interceptor makes to act on the POS (log in and out, clock in and out, open tables and checks, add,
// order and void items, comps, promos, payments, close checks, object attributes, messages). Each call
// is printed and acts on FohState; members the stand-in does not carry out are in
// FenviviaFuncsClass.Unsupported.cs.
using System.Linq;
using System.Runtime.InteropServices;

namespace AlohaFOHLib
{
    [ComVisible(true)]
    [Guid("9E4D4E44-0E2B-4C57-9A1D-3F4C1E6A0D03")]
    [System.ComponentModel.LicenseProvider(typeof(FohClassFactory))]
    public partial class FenviviaFuncsClass : FenviviaFuncs, IFenviviaGiftCardActivation
    {
        public FenviviaFuncsClass()
        {
            FohState.EnsureLoaded();
        }

        public int LogIn(int TermId, int ManualEmpNum, string ManualEmpPwd, string MagCardPwd)
        {
            FohState.Trace("LogIn", TermId, ManualEmpNum);
            return FohState.LogIn(TermId, ManualEmpNum, ManualEmpPwd);
        }

        public void LogOut(int TermId)
        {
            FohState.Trace("LogOut", TermId);
            FohState.LogOut(TermId);
        }

        public int GetEmployeeIdFromLoginInfo(int TermId, int ManualEmpNum, string ManualEmpPwd, string EmpMagCardPwd)
        {
            FohState.Trace("GetEmployeeIdFromLoginInfo", TermId, ManualEmpNum);
            FohRecord emp = FohState.Record(FohState.Employees, ManualEmpNum);
            if (emp == null)
                throw FohState.Error(FohState.ErrCouldNotFindEmployeeFromId);
            string expected = emp.Get("PASSWORD");
            if (!string.IsNullOrEmpty(expected) && expected != ManualEmpPwd)
                throw FohState.Error(FohState.ErrInvalidEmpPassword);
            return emp.Id;
        }

        public int AuthorizeOverrideMgr(int TermId, int ManualMgrNum, string ManualMgrPwd, string MgrMagCardPwd)
        {
            FohState.Trace("AuthorizeOverrideMgr", TermId, ManualMgrNum);
            FohRecord mgr = ManualMgrNum == 0 && !string.IsNullOrEmpty(ManualMgrPwd)
                ? FohState.Records(FohState.Employees).FirstOrDefault(r => r.Get("PASSWORD") == ManualMgrPwd)
                : FohState.Record(FohState.Employees, ManualMgrNum);
            if (mgr == null)
                throw FohState.Error(FohState.ErrCouldNotFindEmployeeFromId);
            if (!string.IsNullOrEmpty(ManualMgrPwd) && ManualMgrPwd != mgr.Get("PASSWORD"))
                throw FohState.Error(FohState.ErrInvalidEmpPassword);
            return mgr.Id;
        }

        public void ClockIn(int TermId, int JobCodeId)
        {
            FohState.Trace("ClockIn", TermId, JobCodeId);
            FohState.ClockIn(TermId, JobCodeId);
        }

        /// <summary>
        /// DeclaredTips is only traced and never reaches FohState.ClockOut, so the stub keeps no
        /// record of declared tips. The real library records the tips the employee declares at
        /// clock-out.
        /// </summary>
        public void ClockOut(int TermId, double DeclaredTips)
        {
            FohState.Trace("ClockOut", TermId, DeclaredTips);
            FohState.ClockOut(TermId);
        }

        public int AddTable(int TermId, int QueueId, int TableNum, string TableName, int NumGuests)
        {
            FohState.Trace("AddTable", TermId, QueueId, TableNum, TableName, NumGuests);
            return FohState.AddTable(TermId, QueueId, TableNum, TableName, NumGuests);
        }

        public int AddCheck(int TermId, int TableId)
        {
            FohState.Trace("AddCheck", TermId, TableId);
            return FohState.AddCheck(TermId, TableId);
        }

        public void AddCheckInfo(int TermId, int CheckId, string Name, string Value)
        {
            FohState.Trace("AddCheckInfo", TermId, CheckId, Name, Value);
            lock (FohState.Lock)
                FohState.OpenCheck(CheckId).Info[Name] = Value;
        }

        public void CloseCheck(int TermId, int CheckId)
        {
            FohState.Trace("CloseCheck", TermId, CheckId);
            FohState.CloseCheck(TermId, CheckId);
        }

        public void CloseTable(int TermId, int TableId)
        {
            FohState.Trace("CloseTable", TermId, TableId);
            FohState.CloseTable(TermId, TableId);
        }

        public int BeginItem(int TermId, int CheckId, int ItemId, string ItemName, double Price)
        {
            FohState.Trace("BeginItem", TermId, CheckId, ItemId, ItemName, Price);
            return FohState.BeginItem(TermId, CheckId, ItemId, ItemName, Price, 0);
        }

        public int BeginPivotSeatItem(int TermId, int CheckId, int ItemId, string ItemName, double Price, int SeatNum)
        {
            FohState.Trace("BeginPivotSeatItem", TermId, CheckId, ItemId, ItemName, Price, SeatNum);
            return FohState.BeginItem(TermId, CheckId, ItemId, ItemName, Price, SeatNum);
        }

        public void EndItem(int TermId)
        {
            FohState.Trace("EndItem", TermId);
            FohState.EndItem(TermId);
        }

        public void OrderItems(int TermId, int TableId, int OrderModeId)
        {
            FohState.Trace("OrderItems", TermId, TableId, OrderModeId);
            FohState.OrderItems(TermId, TableId, OrderModeId);
        }

        public void VoidItem(int TermId, int CheckId, int EntryId, int VoidReasonId)
        {
            FohState.Trace("VoidItem", TermId, CheckId, EntryId, VoidReasonId);
            FohState.VoidItem(TermId, CheckId, EntryId);
        }

        public void ManagerVoidItem(int TermId, int ManagerId, int CheckId, int EntryId, int VoidReasonId)
        {
            FohState.Trace("ManagerVoidItem", TermId, ManagerId, CheckId, EntryId, VoidReasonId);
            FohState.VoidItem(TermId, CheckId, EntryId);
        }

        public void SelectEntry(int TermId, int CheckId, int EntryId)
        {
            FohState.Trace("SelectEntry", TermId, CheckId, EntryId);
            FohState.SelectEntry(TermId, CheckId, EntryId, true);
        }

        public void SelectEntryWithValue(int TermId, int CheckId, int EntryId, int Value)
        {
            FohState.Trace("SelectEntryWithValue", TermId, CheckId, EntryId, Value);
            FohState.SelectEntry(TermId, CheckId, EntryId, true);
        }

        public void DeselectEntry(int TermId, int EntryId)
        {
            FohState.Trace("DeselectEntry", TermId, EntryId);
            FohTerminal term = FohState.Terminal(TermId);
            FohState.SelectEntry(TermId, term.CheckId, EntryId, false);
        }

        public void DeselectAllEntries(int TermId)
        {
            FohState.Trace("DeselectAllEntries", TermId);
            FohState.DeselectAll(TermId);
        }

        public int ApplyComp(int TermId, int ManagerId, int CheckId, int CompTypeId, double dAmount, string Unit, string Name)
        {
            FohState.Trace("ApplyComp", TermId, ManagerId, CheckId, CompTypeId, dAmount, Unit, Name);
            return FohState.ApplyComp(TermId, ManagerId, CheckId, CompTypeId, dAmount, Name);
        }

        public void DeleteComp(int TermId, int ManagerId, int CheckId, int CompId)
        {
            FohState.Trace("DeleteComp", TermId, ManagerId, CheckId, CompId);
            FohState.DeleteComp(TermId, CheckId, CompId);
        }

        public int ApplyPromo(int TermId, int ManagerId, int CheckId, int PromotionId, double dAmount, string Ident)
        {
            FohState.Trace("ApplyPromo", TermId, ManagerId, CheckId, PromotionId, dAmount, Ident);
            return FohState.ApplyPromo(TermId, ManagerId, CheckId, PromotionId, dAmount, null);
        }

        public void DeletePromo(int TermId, int ManagerId, int CheckId, int PromoId)
        {
            FohState.Trace("DeletePromo", TermId, ManagerId, CheckId, PromoId);
            FohState.DeletePromo(TermId, CheckId, PromoId);
        }

        /// <summary>
        /// The card number, expiry date, track data and auth code are ignored here, and only the
        /// tender, amount and tip are applied. The real library passes the card data on with the
        /// payment.
        /// </summary>
        public int ApplyPayment(int TermId, int CheckId, int TenderId, double amount, double Tip, string CardId, string ExpDate, string TrackInfo, string AuthCode)
        {
            FohState.Trace("ApplyPayment", TermId, CheckId, TenderId, amount, Tip);
            return FohState.ApplyPayment(TermId, CheckId, TenderId, amount, Tip);
        }

        public int ApplyPaymentEx(int TermId, int CheckId, int TenderId, double amount, double Tip, string CardId, string ExpDate, string TrackInfo, string AuthCode, string startDate, string securityCode, string chipPinReaderId, string AVS, string validationCode, uint cvvPresenceIndicator)
        {
            FohState.Trace("ApplyPaymentEx", TermId, CheckId, TenderId, amount, Tip);
            return FohState.ApplyPayment(TermId, CheckId, TenderId, amount, Tip);
        }

        public int ApplyCashPayment(int TermId, int CheckId, double amount)
        {
            FohState.Trace("ApplyCashPayment", TermId, CheckId, amount);
            FohRecord cash = FohState.Records(FohState.Tenders).FirstOrDefault(t => t.GetInt("CASH") != 0);
            if (cash == null)
                throw FohState.Error(FohState.ErrInvalidTender);
            return FohState.ApplyPayment(TermId, CheckId, cash.Id, amount, 0.0);
        }

        public void DeletePayment(int TermId, int CheckId, int PaymentId)
        {
            FohState.Trace("DeletePayment", TermId, CheckId, PaymentId);
            FohState.DeletePayment(TermId, CheckId, PaymentId);
        }

        public void GetCheckTotal(int CheckId, out double Subtotal, out double Tax)
        {
            FohState.Trace("GetCheckTotal", CheckId);
            // In this stub Tax is always 0 and Subtotal is the check's whole Total. The real
            // library returns the tax it computed for the check separately from the subtotal.
            lock (FohState.Lock)
            {
                FohCheck check = FohState.Check(CheckId);
                Subtotal = check.Total;
                Tax = 0.0;
            }
        }

        public double GetCheckBalance(int TermId, int CheckId)
        {
            FohState.Trace("GetCheckBalance", TermId, CheckId);
            lock (FohState.Lock)
                return FohState.Check(CheckId).Balance;
        }

        public string GetObjectAttribute(int ObjectClassId, int ObjectId, string Name)
        {
            FohState.Trace("GetObjectAttribute", ObjectClassId, ObjectId, Name);
            return FohState.GetAttribute(ObjectClassId, ObjectId, Name);
        }

        public void SetObjectAttribute(int ObjectClassId, int ObjectId, string Name, string Value)
        {
            FohState.Trace("SetObjectAttribute", ObjectClassId, ObjectId, Name, Value);
            FohState.SetAttribute(ObjectClassId, ObjectId, Name, Value);
        }

        public void DisplayMessage(string Message)
        {
            FohState.Trace("DisplayMessage", Message);
            FohState.Terminal(FohState.LocalTerminalId).Message = Message;
        }

        /// <summary>
        /// This only writes a trace line and redraws nothing, unlike the real library, which
        /// refreshes the check shown on the FOH screen.
        /// </summary>
        public void RefreshCheckDisplay()
        {
            FohState.Trace("RefreshCheckDisplay");
        }

        public int ApplySpecialMessage(int TermId, int CheckId, int ParentEntryId, string Message)
        {
            FohState.Trace("ApplySpecialMessage", TermId, CheckId, ParentEntryId, Message);
            return FohState.AddMessage(TermId, CheckId, ParentEntryId, Message);
        }

        public void SelectAllEntriesOnCheck(int TermId, int CheckId)
        {
            FohState.Trace("SelectAllEntriesOnCheck", TermId, CheckId);
            lock (FohState.Lock)
                foreach (FohEntry entry in FohState.OpenCheck(CheckId).Entries.Where(e => !e.Voided))
                    entry.Selected = true;
        }

        public void ReopenCheck(int TermId, int EmployeeId, int CheckId)
        {
            FohState.Trace("ReopenCheck", TermId, EmployeeId, CheckId);
            FohState.ReopenCheck(TermId, CheckId);
        }

        public void RenameTab(int TermId, int TableId, string tabNameAsBSTR)
        {
            FohState.Trace("RenameTab", TermId, TableId, tabNameAsBSTR);
            lock (FohState.Lock)
                FohState.Table(TableId).Name = tabNameAsBSTR;
        }

        public void GetSeatTotal(int EmpId, int TableId, int SeatNum, out double Subtotal, out double Tax)
        {
            FohState.Trace("GetSeatTotal", EmpId, TableId, SeatNum);
            lock (FohState.Lock)
                Subtotal = FohState.Table(TableId).Checks.SelectMany(c => c.Entries).Where(e => !e.Voided && e.Seat == SeatNum).Sum(e => e.Price);
            // As in GetCheckTotal, this stub always gives 0 tax for the seat, while the real
            // library reports the seat's tax.
            Tax = 0.0;
        }

        public void PrintCheck(int TermId, int CheckId)
        {
            FohState.Trace("PrintCheck", TermId, CheckId);
            FohCheck check;
            lock (FohState.Lock)
                check = FohState.Check(CheckId);
            if (FohState.PrintRequested != null)
                FohState.PrintRequested(check);
        }

        public void BeginGetCheck(int TermId, int CheckId)
        {
            FohState.Trace("BeginGetCheck", TermId, CheckId);
            lock (FohState.Lock)
            {
                FohCheck check = FohState.OpenCheck(CheckId);
                FohTerminal term = FohState.Terminal(TermId);
                term.TableId = check.TableId;
                term.CheckId = check.Id;
            }
        }

        public void EndGetCheck(int TermId)
        {
            FohState.Trace("EndGetCheck", TermId);
            FohState.Terminal(TermId).CheckId = 0;
        }

        public void BeginGetTable(int TermId, int TableNum, string TableNameAsBSTR)
        {
            FohState.Trace("BeginGetTable", TermId, TableNum, TableNameAsBSTR);
            lock (FohState.Lock)
            {
                FohTable table = FohState.Tables.FirstOrDefault(t => !t.Closed && (TableNum != 0 ? t.TableDefId == TableNum : t.Name == TableNameAsBSTR));
                if (table == null)
                    throw FohState.Error(FohState.ErrTableNotFound);
                FohState.Terminal(TermId).TableId = table.Id;
            }
        }

        public void EndGetTable(int TermId)
        {
            FohState.Trace("EndGetTable", TermId);
            FohTerminal term = FohState.Terminal(TermId);
            term.TableId = 0;
            term.CheckId = 0;
        }

        public void ResetTerminal(int TermId)
        {
            FohState.Trace("ResetTerminal", TermId);
            FohTerminal term = FohState.Terminal(TermId);
            term.TableId = 0;
            term.CheckId = 0;
            term.OpenItemEntryId = 0;
        }
    }
}
