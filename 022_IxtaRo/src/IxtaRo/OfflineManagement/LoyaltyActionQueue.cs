/*
 * Keeps pending loyalty transactions as one file each in a directory and later replays them
 * against an ILoyaltyApi. The Queue methods wrap a request in a LoyaltyAction and serialize it to
 * a uniquely named file. TryToProcessQueue reads those files oldest first and deletes each one
 * once it has been handled. An action that throws has a readable dump of its requests and
 * exception written to a separate failure directory. The directory contents are the queue itself,
 * so queued work outlives the object that wrote it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Fenvivia.Ixtafen.Loyalty.Server;
using Fenvivia.Ixtafen.Loyalty.Common;
using Fenvivia.Ixtafen.Loyalty.Common.PropBag;
using Fenvivia.Ixtafen.Loyalty.Common.Serialization;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using Fenvivia.Ixtafen.Loyalty.Server.Exceptions;
using TelteBex;

namespace IxtaRo.OfflineManagement
{
    public class LoyaltyActionQueue
    {
        private readonly ILogWriter debout;
        private readonly string filedir;
        private string cachedHostLocalDt;
        private int cachedLcDayOfYr;
        private readonly string failfiledir;


        public LoyaltyActionQueue()
        {
            // -1 can never equal a DayOfYear value (1 to 366), so the first LocalDateStamp read
            // always builds the stamp.
            cachedLcDayOfYr = -1;
        }

        public LoyaltyActionQueue(ILogWriter debout, string filedir, string failfiledir)
        {
            cachedLcDayOfYr = -1;
            this.filedir = filedir;
            this.debout = debout;
            this.failfiledir = failfiledir;
            // Both directories are created up front, so queuing and failure dumps can write files
            // without checking first.
            if (!Directory.Exists(filedir))
            {
                Directory.CreateDirectory(filedir);
            }
            if (!Directory.Exists(failfiledir))
            {
                Directory.CreateDirectory(failfiledir);
            }
        }

        public virtual void QueueAction(LoyaltyAction action)
        {
            // GetQueueFilename returns a name not yet on disk, so a new action never overwrites an
            // earlier queued one.
            using (StreamWriter writer = new StreamWriter(GetQueueFilename(filedir, action)))
            {
                writer.Write(DataContract.SerializeObject<LoyaltyAction>(action));
            }
        }

        private string LocalDateStamp
        {
            get
            {
                // The stamp string is rebuilt only when the day of year differs from the cached
                // one, and is otherwise reused across calls.
                if (this.cachedLcDayOfYr != DateTime.Now.DayOfYear)
                {
                    this.cachedLcDayOfYr = DateTime.Now.DayOfYear;
                    // The "MMddyyyy" format yields eight digits: two for the month, two for the
                    // day, four for the year.
                    this.cachedHostLocalDt = DateTime.Now.ToString("MMddyyyy");
                }
                return this.cachedHostLocalDt;
            }
        }

        private string GetQueueFilename(string d, LoyaltyAction e)
        {
            string fmtString;
            string ret;
            int index;

            if (FeatureFlags.FeatureFlags.IsEnabled(168))
            {
                return null;
            }

            // For example, CheckId 12 and Action TxClose give
            // "OffLoyCardTran_12_<stamp>_<card>_TxClose", which becomes the base name before the
            // ".xml" extension.
            fmtString = string.Format("OffLoyCardTran_{0}_{1}_{2}_{3}", e.CheckId, LocalDateStamp, e.CardNumber, e.Action);

            ret = Path.Combine(d, fmtString + ".xml");

            index = 0;
            // If the base name is taken, suffixes _1, _2 and so on are tried in order. A third
            // action with the same check, day, card and type is therefore saved as ..._2.xml.
            while (File.Exists(ret))
            {
                ret = Path.Combine(d, fmtString + string.Format("_{0}", ++index) + ".xml");
            }

            return ret;
        }

        private string getFailFilename(string d, LoyaltyAction e, int exceptioncode)
        {
            string fmtString;
            int index;
            string ret;

            if (FeatureFlags.FeatureFlags.IsEnabled(172))
            {
                return null;
            }

            // The exception code is part of the name, so a non-API exception yields a name ending
            // in "_Error9999".
            fmtString = string.Format("OffLoyCardTran_{0}_{1}_{2}_{3}_Error{4}", e.CheckId, LocalDateStamp, e.CardNumber, e.Action, exceptioncode);

            index = 0;
            ret = Path.Combine(d, string.Format("OffLoyCardTran_{0}_{1}_{2}_{3}_Error{4}", e.CheckId, LocalDateStamp, e.CardNumber, e.Action, exceptioncode) + ".fai");

            while (File.Exists(ret))
            {
                ret = Path.Combine(d, fmtString + string.Format("_{0}", ++index) + ".fai");
            }
            return ret;
        }

        private IEnumerable<LoyaltyAction> GetQueueActions()
        {
            DirectoryInfo dir = new DirectoryInfo(filedir);
            StreamReader reader;
            LoyaltyAction action;

            // Files are replayed in order of creation time, so actions reach the API in the order
            // they were queued.
            foreach (FileInfo file in
                dir.GetFiles().Where(s => ".xml".ToUpper().EndsWith(s.Extension.ToUpper())).
                    OrderBy(f => f.CreationTime)
                )
            {
                using (reader = new StreamReader(file.FullName))
                {
                    action = DataContract.DeserializeObject<LoyaltyAction>(reader.ReadToEnd());
                    // Because this is an iterator, the Delete below runs only when the caller asks
                    // for the next item. If the caller stops early, the file of the last yielded
                    // action stays on disk and is read again on the next run.
                    yield return action;
                }
                file.Delete();
            }
        }

        public virtual void QueueAssign(Guid guid, TxAssignRequest data)
        {
            QueueAction(new LoyaltyAction(LoyaltyActionEnum.TxAssign, guid, data));
        }

        /// <summary>
        /// Add an Accept transaction in with its associated Close transaction.
        /// </summary>
        public virtual void QueueAcceptClose(Guid acceptTransactionId, TxAcceptRequest acceptRequest, Guid closeTransactionId, TxCloseRequest closeRequest)
        {
            // Both ids and both requests travel in a single action and file, in accept-then-close
            // order.
            QueueAction(new LoyaltyAction(LoyaltyActionEnum.TxAcceptClose, new List<Guid> { acceptTransactionId, closeTransactionId }, new List<IBagExportable> { acceptRequest, closeRequest }));
        }

        public virtual void QueueTransfer(Guid transactionId, TxTransferRequest request)
        {
            QueueAction(new LoyaltyAction(LoyaltyActionEnum.TxTransfer, transactionId, request));
        }

        public virtual void QueueDelete(Guid transactionId, TxDeleteRequest request)
        {
            QueueAction(new LoyaltyAction(LoyaltyActionEnum.TxDelete, transactionId, request));
        }

        public virtual void QueueClose(Guid transactionId, TxCloseRequest request)
        {
            QueueAction(new LoyaltyAction(LoyaltyActionEnum.TxClose, transactionId, request));
        }

        /// <summary>
        /// Gets the number of actions currently in teh queue file.
        /// </summary>
        public virtual int Count
        {
            get
            {
                DirectoryInfo dir = new DirectoryInfo(filedir);
                // Counts every file in the queue directory, whatever its extension.
                return dir.GetFiles().Count();
            }
        }

        public virtual void TryToProcessQueue(ILoyaltyApi api)
        {
            foreach (LoyaltyAction action in GetQueueActions())
            {
                try
                {
                    // A false result stops the whole pass. The remaining files, including this
                    // action's, stay queued for a later call.
                    if (!action.AttemptAction(api, debout))
                    {
                        break;
                    }
                }
                catch (Exception e)
                {
                    // After a thrown exception the loop goes on to the next action. Resuming the
                    // iterator then deletes this action's queue file.
                    HandleFailedProcess(action, e);
                }
            }
        }

        private void HandleFailedProcess(LoyaltyAction action, Exception e)
        {
            // When feature flag 176 is off, nothing is written and the failed action is simply
            // dropped from the queue.
            if (FeatureFlags.FeatureFlags.IsEnabled(176))
            {
                using (StreamWriter writer = new StreamWriter(getFailFilename(failfiledir, action, getExceptionCode(e))))
                {
                    writer.WriteLine("Failed Action Type: {0}", action.Action.ToString());
                    // Writes one numbered line per transaction id. An accept-close action
                    // therefore has Guid 0 and Guid 1.
                    for (int i = 0; i < action.ActionGuid.Count(); i++)
                    {
                        writer.WriteLine("Guid {0}: {1}", i, action.ActionGuid[i]);
                    }
                    // All five request slots are written, with the unused ones printed as "<title>
                    // is null". The dump thus shows which request the action carried.
                    writeBag(writer, action.acceptRequest, "TxAcceptRequest");
                    writeBag(writer, action.assignRequest, "TxAssignRequest");
                    writeBag(writer, action.closeRequest, "TxCloseRequest");
                    writeBag(writer, action.deleteRequest, "TxDeleteRequest");
                    writeBag(writer, action.transferRequest, "TxTransferRequest");
                    writer.WriteLine("Exception data follows:");
                    writer.WriteLine("Exception type: {0}", e.GetType());
                    writer.WriteLine("Exception message: {0}", e.Message);
                    writer.WriteLine(e.ToString());
                }
            }
        }

        private int getExceptionCode(Exception e)
        {
            EFreqApiException e1 = e as EFreqApiException;
            if (e1 != null)
            {
                return e1.ErrorCode;
            }
            else
            {
                // if we don't know what to do with it... they're all in 9999.
                return 9999;
            }
        }

        private void writeBag(TextWriter writer, IBagExportable request, String title)
        {
            if (request == null)
            {
                writer.WriteLine("{0} is null", title);
                return;
            }
            writer.WriteLine("{0} data:", title);
            PropertyBag data = request.ToBag();
            // Each property of the request becomes one indented "key: value" line.
            foreach (string s in data.getPropertyKeyIterator())
            {
                writer.WriteLine("   {0}: {1}", s, data.getProperty(s));
            }
        }
    }
}
