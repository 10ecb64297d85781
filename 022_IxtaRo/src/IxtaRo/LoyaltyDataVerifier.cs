/*
 * Wraps another ExternalLoyaltyInterface and forwards every call to it. Calls that name a check,
 * an employee or a manager approval are checked first on the terminal chosen in the constructor:
 * the check must exist and be open, and each employee must exist and be clocked in (and logged in,
 * unless they only approve). A failed check throws a specific exception, and the wrapped interface
 * is then not called. The wrapped interface's three events are raised again through this object's
 * own events, so callers subscribe here and receive results tagged with the request id.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.CompilerServices;
using TelteBex;
using AtgConnect;
using SybeDorEnterpriseLoyaltyClient;

namespace IxtaRo
{
    public partial class LoyaltyDataVerifier : ExternalLoyaltyInterface
    {
        /// <summary>
        /// Resolves the terminal once from termNum, so every later check and employee lookup uses
        /// that terminal. It then hooks the wrapped interface's events so they are relayed to this
        /// object's subscribers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LoyaltyDataVerifier(ExternalLoyaltyInterface api, IAlohaEntities entities, int termNum)
        {
            LoyaltyOperationResult resultHandler = null;
            ConfigurationUpdated configHandler = null;
            this.m_entities = entities;
            this.m_terminalOps = entities.FindTerminalOps(termNum);
            this.m_api = api;
            api.LoyaltyOperationResultEvent += resultHandler ?? (resultHandler = new LoyaltyOperationResult(this.LoyaltyOperationResultHandler));
            api.ConfigurationUpdated += configHandler ?? (configHandler = new ConfigurationUpdated(this.ConfigurationUpdatedHandler));
            // The lambda reads _LoyaltyCallbackEvent at each raise, so subscribers added to this
            // object after construction still receive callbacks. With no subscribers the callback
            // is dropped.
            api.LoyaltyCallbackEvent += request => _LoyaltyCallbackEvent?.Invoke(request);

        }

        /// <summary>
        /// Adds and removes without a lock: the new delegate is built from a snapshot and stored
        /// with CompareExchange only if the field still holds that snapshot. If another thread
        /// changed the field meanwhile, the loop retries with the new value, so no concurrent
        /// subscription is lost.
        /// </summary>
        public event LoyaltyOperationResult LoyaltyOperationResultEvent { add { LoyaltyOperationResult current = _LoyaltyOperationResultEvent; LoyaltyOperationResult previous; do { previous = current; current = System.Threading.Interlocked.CompareExchange<LoyaltyOperationResult>(ref _LoyaltyOperationResultEvent, (LoyaltyOperationResult)System.Delegate.Combine(previous, value), previous); } while (current != previous); } remove { LoyaltyOperationResult current = _LoyaltyOperationResultEvent; LoyaltyOperationResult previous; do { previous = current; current = System.Threading.Interlocked.CompareExchange<LoyaltyOperationResult>(ref _LoyaltyOperationResultEvent, (LoyaltyOperationResult)System.Delegate.Remove(previous, value), previous); } while (current != previous); } }
        /// <summary>
        /// Uses the same lock-free add/remove loop as LoyaltyOperationResultEvent.
        /// </summary>
        public event ConfigurationUpdated ConfigurationUpdated { add { ConfigurationUpdated current = _ConfigurationUpdated; ConfigurationUpdated previous; do { previous = current; current = System.Threading.Interlocked.CompareExchange<ConfigurationUpdated>(ref _ConfigurationUpdated, (ConfigurationUpdated)System.Delegate.Combine(previous, value), previous); } while (current != previous); } remove { ConfigurationUpdated current = _ConfigurationUpdated; ConfigurationUpdated previous; do { previous = current; current = System.Threading.Interlocked.CompareExchange<ConfigurationUpdated>(ref _ConfigurationUpdated, (ConfigurationUpdated)System.Delegate.Remove(previous, value), previous); } while (current != previous); } }

        /// <summary>
        /// Calls that carry no check, employee or approval, such as this one, are passed straight
        /// through without validation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RequestStoreConfiguration()
        {
            m_api.RequestStoreConfiguration();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PerformLookUp(string reqId, string[] searchText, MemberLookupType lookupType)
        {
            m_api.PerformLookUp(reqId, searchText, lookupType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MemberLookupType[] SupportedLookupTypes()
        {
            return m_api.SupportedLookupTypes();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetBonusPlanStandings(string reqId, string memberId, bool availableItemsReturn,
                                          bool purchasedItemsReturn)
        {
            m_api.GetBonusPlanStandings(reqId, memberId, availableItemsReturn, purchasedItemsReturn);
        }

        /// <summary>
        /// Validation runs in order: check, then employee, then approvers. The first failure
        /// throws, and the request never reaches m_api.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AssignCard(string reqId, int checkId, string cardId, int empId,
                               LoyaltyManagerApproval mgrApproval, IList<int> entries, bool redeemRewards)
        {
            this.CheckValidation(checkId);

            this.EmployeeValidation(empId);

            this.ManagerApprovalValidation(mgrApproval);

            m_api.AssignCard(reqId, checkId, cardId, empId, mgrApproval, entries, redeemRewards);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AssignMagCard(string reqId, int checkId, string magCard, int empId,
                                  LoyaltyManagerApproval mgrApproval, IList<int> entries, bool redeemRewards)
        {
            this.CheckValidation(checkId);

            this.EmployeeValidation(empId);

            this.ManagerApprovalValidation(mgrApproval);

            m_api.AssignMagCard(reqId, checkId, magCard, empId, mgrApproval, entries, redeemRewards);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteCard(string reqId, int checkId, string cardId, int empId, LoyaltyManagerApproval mgrApproval)
        {
            // Only the check is validated; empId and mgrApproval go to the wrapped interface
            // unchecked.
            this.CheckValidation(checkId);
            
            // member can be deleted without employee and possibly manager, so no additional validation

            m_api.DeleteCard(reqId, checkId, cardId, empId, mgrApproval);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AcceptRewards(string reqId, int checkId, IList<LoyaltyAcceptedReward> acceptedRewards,
                                  IList<LoyaltyRejectedReward> rejectedAwards)
        {
            this.CheckValidation(checkId);

            // employee is not specified for accept/reject operations, so just pass request to API

            m_api.AcceptRewards(reqId, checkId, acceptedRewards, rejectedAwards);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddForgottenCard(string reqId, int checkId, int empId, LoyaltyManagerApproval mgrApproval,
                                     IList<int> entries)
        {
            this.CheckValidation(checkId);
            
            this.EmployeeValidation(empId);

            this.ManagerApprovalValidation(mgrApproval);

            m_api.AddForgottenCard(reqId, checkId, empId, mgrApproval, entries);
        }

        /// <summary>
        /// No manager approval is taken here, so only the check and the issuing employee are
        /// validated, and employeeId must be logged in.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ApplyCouponToCheck(string reqId, int checkId, int compTypeId, double amount, int employeeId,
                                       string cardNumber, IList<int> entryIds, bool queued)
        {
            this.CheckValidation(checkId);
            
            this.EmployeeValidation(employeeId);

            m_api.ApplyCouponToCheck(reqId, checkId, compTypeId, amount, employeeId, cardNumber, entryIds, queued);
        }

        /// <summary>
        /// Only the check is validated; the returned int comes straight from the wrapped interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int RequestLoyaltyStatus(int checkId, string cardId)
        {
            this.CheckValidation(checkId);

            return m_api.RequestLoyaltyStatus(checkId, cardId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetMemberProfile(string reqId, string cardId)
        {
            m_api.GetMemberProfile(reqId, cardId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetReport(string reqId, string cardId)
        {
            m_api.GetReport(reqId, cardId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AssignMemberless(string reqId, int checkId, int employeeId)
        {
            this.CheckValidation(checkId);

            this.EmployeeValidation(employeeId);

            m_api.AssignMemberless(reqId, checkId, employeeId);
        }

        /// <summary>
        /// Synchronous, so the check is validated the same way before the wrapped interface is
        /// asked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LoyaltyMemberCheckInfo[] GetLoyaltyCheckInfo(int checkId, int empId)
        {
            this.CheckValidation(checkId);
            // empId is passed on without EmployeeValidation.
            return m_api.GetLoyaltyCheckInfo(checkId, empId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoyaltyCallbackComplete(LoyaltyCallbackResponse response)
        {
            m_api.LoyaltyCallbackComplete(response);
        }

        public event LoyaltyCallbackDelegate LoyaltyCallbackEvent { add { LoyaltyCallbackDelegate current = _LoyaltyCallbackEvent; LoyaltyCallbackDelegate previous; do { previous = current; current = System.Threading.Interlocked.CompareExchange<LoyaltyCallbackDelegate>(ref _LoyaltyCallbackEvent, (LoyaltyCallbackDelegate)System.Delegate.Combine(previous, value), previous); } while (current != previous); } remove { LoyaltyCallbackDelegate current = _LoyaltyCallbackEvent; LoyaltyCallbackDelegate previous; do { previous = current; current = System.Threading.Interlocked.CompareExchange<LoyaltyCallbackDelegate>(ref _LoyaltyCallbackEvent, (LoyaltyCallbackDelegate)System.Delegate.Remove(previous, value), previous); } while (current != previous); } }

        /// <summary>
        /// Succeeds only for a check this terminal can resolve and that is still open. Otherwise it
        /// throws LoyaltyCheckNotFoundException or LoyaltyCheckClosedException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckValidation(int checkId)
        {
            AtgResult result = m_terminalOps.GetCheckOps(checkId, out ICheckOps check);
            // Any nonzero code from GetCheckOps is reported as not found, whatever the code is.
            if (result.Code != 0)
                throw new LoyaltyCheckNotFoundException(checkId);

            // The call to check.Closed will throw if the check is no longer in box manager!
            bool closed = true;
            try
            {
                closed = check.Closed;
            }
            catch (Exception)
            {
                // The exception from reading Closed is replaced, so callers see one exception type
                // for both ways a check can be missing.
                throw new LoyaltyCheckNotFoundException(checkId);
            }
            if (closed)
                throw new LoyaltyCheckClosedException(checkId);
        }

        /// <summary>
        /// Each of magCardOnly, maxChecks and series is treated as an approving employee id, with 0
        /// meaning none. For example, {magCardOnly=0, maxChecks=105, series=0} validates only
        /// employee 105, as an approver: clocked in is required, logged in is not. An id repeated
        /// in two fields is validated twice.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ManagerApprovalValidation(LoyaltyManagerApproval mgrApproval)
        {
            // no API call if there is no approval specified

            if (mgrApproval.magCardOnly != 0) this.EmployeeValidation(mgrApproval.magCardOnly, true);
            if (mgrApproval.maxChecks != 0) this.EmployeeValidation(mgrApproval.maxChecks, true);
            if (mgrApproval.series != 0) this.EmployeeValidation(mgrApproval.series, true);
        }

        /// <summary>
        /// Runs its checks in this order: the employee is known to the entities, is resolvable on
        /// this terminal, is clocked in, and is logged in unless approver is true. An ordinary
        /// employee who is clocked in but not logged in fails with EmployeeNotLoggedInException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EmployeeValidation(int empId, bool approver = false)
        {
            // employee has to be found and has to be clocked/logged in

            Employee emp = m_entities.FindEmployee(empId);
            if (emp == null) throw new EmployeeNotFoundException(empId);

            AtgResult result = m_terminalOps.GetEmployeeOps(emp, out IEmployeeOps termOps);
            if (result.Code != 0) throw new EmployeeNotFoundException(empId);

            if (!termOps.ClockedIn) throw new EmployeeNotClockedInException(empId);
            if (!termOps.LoggedIn && !approver) throw new EmployeeNotLoggedInException(empId);
        }

        /// <summary>
        /// Relays a result from the wrapped interface to this object's subscribers unchanged; with
        /// no subscribers it is dropped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoyaltyOperationResultHandler(string requestId, LoyaltyResult result)
        {
            _LoyaltyOperationResultEvent?.Invoke(requestId, result);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConfigurationUpdatedHandler(IDictionary<string, string> data, bool cached)
        {
            // cached is forwarded as received and not interpreted here.
            _ConfigurationUpdated?.Invoke(data, cached);
        }

        /// <summary>
        /// The wrapped interface, which receives each call once validation passes.
        /// </summary>
        private ExternalLoyaltyInterface m_api;
        private IAlohaEntities m_entities;
        /// <summary>
        /// The terminal resolved once in the constructor; all check and employee lookups go through
        /// it.
        /// </summary>
        private ITerminalOps m_terminalOps;
        /// <summary>
        /// Backing delegates for the three events. They are changed only through the
        /// CompareExchange loops in the accessors and read once per raise by the handlers.
        /// </summary>
        private LoyaltyOperationResult _LoyaltyOperationResultEvent;
        private ConfigurationUpdated _ConfigurationUpdated;
        private LoyaltyCallbackDelegate _LoyaltyCallbackEvent;
    };
}
