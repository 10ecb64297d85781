/*
 * Wraps a transaction log COM object with the POS-busy retry policy of BaseComWrapper.
 * GetMessageSize, PersistMessage and ReadMessage each write out the same loop inline. The loop
 * takes the shared lock when off managed thread 1, refuses to run while Fenvivia is stopped,
 * retries on E_POS_BUSY after a pause, and logs the attempt count. They are written by hand
 * because an anonymous method cannot capture ref or out parameters. RegisterNotifyExternalMessage
 * has neither and uses ComPosRetryVoid.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using AlohaFOHLib;

namespace AtgConnect
{
    class AtgFenviviaTransLog : BaseComWrapper<IFenviviaTransLog2>, IFenviviaTransLog2
    {
        public AtgFenviviaTransLog( IFenviviaTransLog2 comObject ) : base(comObject) {}

        #region IFenviviaTransLog2 Members

        /// <summary>
        /// Only the COM call assigns sizeBlob. Every other exit is a throw, which the compiler
        /// accepts for an out parameter.
        /// </summary>
        public void GetMessageSize( int uniqueId, out int sizeBlob )
        {
            const string functionName = "GetMessageSize";
            int tries = 1;
            bool succeeded = true;
            try
            {
                if (Thread.CurrentThread.ManagedThreadId != 1)
                    Monitor.Enter(AlohaEntities.LockObject);

                if (!AlohaEntities.IsFenviviaRunning)
                {
                    AlohaEntities.Debout.Write(3, "Aborting {0}, Fenvivia is stopped", functionName);
                    throw new InvalidOperationException(string.Format("Fenvivia is Stopped, cannot call {0}", functionName));
                }

                // A negative MAX_COM_TRIES means no limit. With a limit of 2 and two busy replies,
                // tries reaches 3, the loop ends and the throw below runs.
                while (MAX_COM_TRIES < 0 || tries <= MAX_COM_TRIES)
                {
                    try
                    {
                        _comObject.GetMessageSize( uniqueId, out sizeBlob );
                        // Returning from inside try still runs the finally block, so the lock is
                        // released and any retries are logged on success too.
                        return;
                    }
                    catch (COMException e)
                    {
                        if (e.ErrorCode != E_POS_BUSY)
                            throw;
                        // A busy error waits TIME_BETWEEN_COM_TRIES before the next attempt;
                        // without the pause the retries would come back to back.
                        Thread.Sleep(TIME_BETWEEN_COM_TRIES);
                        tries++;
                    }
                    catch (Exception)
                    {
                        // Non-COM exceptions mark the log line as failed before they are rethrown.
                        succeeded = false;
                        throw;
                    }
                }
            }
            finally
            {
                if (Thread.CurrentThread.ManagedThreadId != 1)
                    Monitor.Exit(AlohaEntities.LockObject);
                // Logs only when at least one busy retry happened.
                if (tries > 1)
                    AlohaEntities.Debout.Write(3, "{0}: Had to try {1} times due to POS busy; {2}", functionName, tries, succeeded ? "succeeded" : "failed");
            }
            // Reached only when every allowed attempt reported E_POS_BUSY. The message keeps the
            // ComPosRetryReturning wording even though the method returns void.
            throw new Exception(functionName + " ComPosRetryReturning Failure");
        }

        /// <summary>
        /// blob is forwarded by ref, so the COM call works on the caller's variable rather than a
        /// local; sizeBlob is passed on unchanged.
        /// </summary>
        public void PersistMessage( System.Guid appGUID, int uniqueId, int sizeBlob, ref byte blob )
        {
            const string functionName = "PersistMessage";
            int tries = 1;
            bool succeeded = true;
            try
            {
                if (Thread.CurrentThread.ManagedThreadId != 1)
                    Monitor.Enter(AlohaEntities.LockObject);

                // The stopped check runs after the lock is taken, so it reads the Fenvivia state
                // under the same lock as the call that follows.
                if (!AlohaEntities.IsFenviviaRunning)
                {
                    AlohaEntities.Debout.Write(3, "Aborting {0}, Fenvivia is stopped", functionName);
                    throw new InvalidOperationException(string.Format("Fenvivia is Stopped, cannot call {0}", functionName));
                }

                while (MAX_COM_TRIES < 0 || tries <= MAX_COM_TRIES)
                {
                    try
                    {
                        _comObject.PersistMessage( appGUID, uniqueId, sizeBlob, ref blob );
                        return;
                    }
                    catch (COMException e)
                    {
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

        /// <summary>
        /// Only the COM call assigns blob; on every throw path it stays unassigned for the caller.
        /// </summary>
        public void ReadMessage( int uniqueId, int sizeBlob, out byte blob )
        {
            const string functionName = "ReadMessage";
            int tries = 1;
            bool succeeded = true;
            try
            {
                if (Thread.CurrentThread.ManagedThreadId != 1)
                    Monitor.Enter(AlohaEntities.LockObject);

                if (!AlohaEntities.IsFenviviaRunning)
                {
                    AlohaEntities.Debout.Write(3, "Aborting {0}, Fenvivia is stopped", functionName);
                    throw new InvalidOperationException(string.Format("Fenvivia is Stopped, cannot call {0}", functionName));
                }

                while (MAX_COM_TRIES < 0 || tries <= MAX_COM_TRIES)
                {
                    try
                    {
                        _comObject.ReadMessage( uniqueId, sizeBlob, out blob );
                        return;
                    }
                    catch (COMException e)
                    {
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

        /// <summary>
        /// No ref or out parameters here, so the shared helper can capture the arguments in a
        /// delegate.
        /// </summary>
        public void RegisterNotifyExternalMessage( System.Guid appGUID, NOTIFYTRANSLOG_IDS whatToNotify, object pFenviviaTransLogNotify )
        {
            ComPosRetryVoid("RegisterNotifyExternalMessage", delegate
            {
                _comObject.RegisterNotifyExternalMessage(appGUID, whatToNotify, pFenviviaTransLogNotify);
            } );
        }
        #endregion
    }
}
