/*
 * Implements the loyalty client interface with members that all fail. Each callback-based method
 * immediately passes its callback an OperationResult holding a new OperationUnavailableException.
 * Each synchronous helper throws that exception instead. One shared instance is created eagerly
 * and returned by GetInstance. The callback runs on the caller's thread before the method returns,
 * so code that reads GetResult inside it gets the exception thrown right there.
 */
using DrariRio;
using Faults;
using System;
using System.Collections.Generic;
using System.Data;
namespace StubClients
{
    class StubLoyaltyClient : ILoyaltyClientAsync
    {
        /// <summary>
        /// Created during type initialization. The class has no instance fields, so every caller
        /// can share this one object without affecting the others.
        /// </summary>
        private static readonly StubLoyaltyClient instance = new StubLoyaltyClient();

        public static StubLoyaltyClient GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Ignores cardId, and like the other async members it never contacts a service.
        /// </summary>
        public void GetReportAsync(string cardId, LoyaltyAsyncCompleted<SybeDorEnterpriseLoyaltyClient.LoyaltyReport> action)
        {
            this.CompleteWithFault(action);
        }

        public void GetSettingsAsync(LoyaltyAsyncCompleted<IDictionary<string, string>> action)
        {
            this.CompleteWithFault(action);
        }

        public void LookupAsync(string[] fields, SybeDorEnterpriseLoyaltyClient.MemberLookupType type, LoyaltyAsyncCompleted<DataTable> action)
        {
            this.CompleteWithFault(action);
        }

        public void AssignCard(AssignCardArgs args, LoyaltyAsyncCompleted<SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo> action)
        {
            this.CompleteWithFault(action);
        }

        public void AssignCardToLoyalty(AssignCardArgs args, LoyaltyAsyncCompleted<SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo> action)
        {
            this.CompleteWithFault(action);
        }

        public void AssignCardsToCheck(AssignToCheckArgs args, LoyaltyAsyncCompleted<object> action)
        {
            this.CompleteWithFault(action);
        }

        public void DeleteCardFromLoyalty(DeleteCardArgs args, LoyaltyAsyncCompleted<object> action)
        {
            this.CompleteWithFault(action);
        }

        public void DeleteCard(DeleteCardArgs args, MemberListItem selectedObject, LoyaltyAsyncCompleted<object> action)
        {
            this.CompleteWithFault(action);
        }

        public void AssignForgottenCard(AssignCardArgs args, LoyaltyAsyncCompleted<SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo> action)
        {
            this.CompleteWithFault(action);
        }

        public void GetDynamicCompConfigAsync(LoyaltyAsyncCompleted<SybeDorEnterpriseLoyaltyClient.DynamicCompConfig[]> action)
        {
            this.CompleteWithFault(action);
        }

        public void GetDynamicCompBalanceAsync(string cardId, LoyaltyAsyncCompleted<decimal> action)
        {
            this.CompleteWithFault(action);
        }

        public void ProcessDynamicCompAsync(ProcessDynamicCompArgs args, LoyaltyAsyncCompleted<SybeDorEnterpriseLoyaltyClient.DynamicCompProcessResult> action)
        {
            this.CompleteWithFault(action);
        }

        /// <summary>
        /// Every async member uses this method. Its generic parameter takes the callback's result
        /// type, so one failed OperationResult&lt;TResult&gt; fits every signature, and the
        /// callback's GetResult then throws the wrapped exception.
        /// </summary>
        public void CompleteWithFault<TResult>(LoyaltyAsyncCompleted<TResult> action)
        {
            action(new OperationResult<TResult>(new OperationUnavailableException()));
        }

        /// <summary>
        /// The synchronous members have no callback to report through, so they throw
        /// OperationUnavailableException straight to the caller.
        /// </summary>
        public bool HasEmployeeAccessLevel(int number, TelteBex.ManagerFunctionTypes type)
        {
            throw new OperationUnavailableException();
        }

        public string GetForgottenCardId(int checkId)
        {
            throw new OperationUnavailableException();
        }

        public string NormalizeCardId(string cardId)
        {
            throw new OperationUnavailableException();
        }
    }
}
