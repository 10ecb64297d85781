/*
 * Wraps a gift card activation COM object so that each call goes through the POS-busy retry policy
 * from BaseComWrapper. Most methods pass a delegate to ComPosRetryVoid or ComPosRetryReturning.
 * GetGiftCardActivationStatus writes the same retry loop out inline, because an anonymous method
 * cannot capture its out parameter. The sale and void calls record the call with Automation before
 * retrying, so the record exists even if the COM call then fails.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using AlohaFOHLib;
using Aloha.Automation.Integration.Dtos;

namespace AtgConnect
{
    class AtgFenviviaGiftCardActivation : BaseComWrapper<IFenviviaGiftCardActivation>, IFenviviaGiftCardActivation
    {
        public AtgFenviviaGiftCardActivation( IFenviviaGiftCardActivation comObject ) : base(comObject) {}

        #region IFenviviaGiftCardActivation Members

        /// <summary>
        /// Returns the COM status code and sets Reason. It throws instead of returning if Fenvivia
        /// is stopped, if a COM error other than busy occurs, or if retries run out.
        /// </summary>
        public int GetGiftCardActivationStatus( int TermId, int GiftCardId, out string Reason )
        {
            const string functionName = "GetGiftCardActivationStatus";
            int tries = 1;
            bool succeeded = true;
            try
            {
                // The shared lock is taken only off managed thread 1. The finally block repeats
                // the same test, so every Enter is paired with an Exit.
                if (Thread.CurrentThread.ManagedThreadId != 1)
                    Monitor.Enter(AlohaEntities.LockObject);

                if (!AlohaEntities.IsFenviviaRunning)
                {
                    AlohaEntities.Debout.Write(3, "Aborting {0}, Fenvivia is stopped", functionName);
                    throw new InvalidOperationException(string.Format("Fenvivia is Stopped, cannot call {0}", functionName));
                }

                // A negative MAX_COM_TRIES removes the cap. With a cap of 3 and the POS busy every
                // time, attempts run with tries at 1, 2 and 3. Tries then ends at 4 and control
                // reaches the throw after the finally block.
                while (MAX_COM_TRIES < 0 || tries <= MAX_COM_TRIES)
                {
                    try
                    {
                        return _comObject.GetGiftCardActivationStatus( TermId, GiftCardId, out Reason );
                    }
                    catch (COMException e)
                    {
                        // Only E_POS_BUSY is retried after a pause; any other COM error escapes at
                        // once.
                        if (e.ErrorCode != E_POS_BUSY)
                            throw;
                        Thread.Sleep(TIME_BETWEEN_COM_TRIES);
                        tries++;
                    }
                    catch (Exception)
                    {
                        succeeded = false;
                        throw;
                    }
                }
            }
            finally
            {
                if (Thread.CurrentThread.ManagedThreadId != 1)
                    Monitor.Exit(AlohaEntities.LockObject);
                if (tries > 1)
                    AlohaEntities.Debout.Write(3, "{0}: Had to try {1} times due to POS busy; {2}", functionName, tries, succeeded ? "succeeded" : "failed");
            }
            throw new Exception(functionName + " ComPosRetryReturning Failure");
        }

        public void QueryGiftCardBalance( int TermId, string GiftCardData, bool IsSwipe )
        {
            ComPosRetryVoid( "QueryGiftCardBalance", delegate
            {
                _comObject.QueryGiftCardBalance( TermId, GiftCardData, IsSwipe );
            } );
        }

        public int SaleGiftCard( int TermId, int TableId, int CheckId, int ItemId, string GiftCardData, bool IsSwipe, double amount )
        {
            // Only the interface and method names are recorded, because the argument dictionary is
            // left empty.
            Automation.Record(new ComActivityDto("IFenviviaGiftCardActivation", "SaleGiftCard", new Dictionary<string, object>(), null));
            return ComPosRetryReturning<int>("SaleGiftCard", delegate
            {
                return _comObject.SaleGiftCard( TermId, TableId, CheckId, ItemId, GiftCardData, IsSwipe, amount );
            } );
        }

        public int SaleGiftCardRange( int TermId, int TableId, int CheckId, int ItemId, double amount, int Quantity, string GiftCardDataStart, string GiftCardDataEnd, bool IsSwipe )
        {
            Automation.Record(new ComActivityDto("IFenviviaGiftCardActivation", "SaleGiftCardRange", new Dictionary<string, object>(), null));
            return ComPosRetryReturning<int>("SaleGiftCardRange", delegate
            {
                return _comObject.SaleGiftCardRange( TermId, TableId, CheckId, ItemId, amount, Quantity, GiftCardDataStart, GiftCardDataEnd, IsSwipe );
            } );
        }

        public void VoidGiftCard( int TermId, int TableId, int CheckId, int EntryId )
        {
            Automation.Record(new ComActivityDto("IFenviviaGiftCardActivation", "VoidGiftCard", new Dictionary<string, object>(), null));
            ComPosRetryVoid( "VoidGiftCard", delegate
            {
                _comObject.VoidGiftCard( TermId, TableId, CheckId, EntryId );
            } );
        }
       
        #endregion
    }
}
