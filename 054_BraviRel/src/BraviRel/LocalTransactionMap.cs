/*
 * Keeps two in-memory maps for one shared instance: open transactions keyed by check ID, and
 * member details keyed by card number. Callers add, look up, update and remove entries in both
 * maps, and the card check searches the transaction map by card number. A transaction can also be
 * written to and read back from an XML file in an offline folder. All access goes through the
 * single instance from CreateObject. Logging goes through the static Debout writer, so it must be
 * set before GetTransaction or either disk method runs.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using DaltaDex;
using TelteBex;

namespace BraviRel
{
    /// <summary>
    /// This class keeps track of all transactions where the LTF and LTI textframes have been received.
    /// These commands are executed after a customer card is read due to possible lookup functions, hence
    /// this class must keep track of the queue of info in memory until the TLG command is received.
    /// </summary>
    public class LocalTransactionMap : IeFreqTransactionMap
    {
        /// <summary>
        /// Keyed by check ID, so each check holds at most one transaction; storing the same ID
        /// again replaces the entry.
        /// </summary>
        private readonly Dictionary<uint, eFreqTransactionData> transactions;

        private static TelteBex.ILogWriter _debout;
        /// <summary>
        /// Keyed by card number, kept apart from the transactions so member details can be stored
        /// and fetched on their own.
        /// </summary>
        private readonly Dictionary<string, MemberInfo> memberLookup;
        /// <summary>
        /// Static and created unowned, so one mutex is shared by every caller of the type;
        /// LoadTranAsOfflineTranInfoFromDisk takes it around the file read.
        /// </summary>
        public static Mutex mutexLTM = new Mutex(false);
        private static LocalTransactionMap _instance = null;
        private StoreConfigurationUpdatedDelegate StoreConfigurationUpdated_;

        private LocalTransactionMap()
        {
            transactions = new Dictionary<uint, eFreqTransactionData>();
            memberLookup = new Dictionary<string, MemberInfo>();
        }

        public bool Ping()
        {
            return true;
        }

        /// <summary>
        /// Subscribers are added and removed without a lock. Each loop reads the current delegate,
        /// builds the combined or reduced delegate, and swaps it in only if the field is unchanged.
        /// If another thread changed it meanwhile, the loop retries with the newer value, so a
        /// concurrent subscription is not lost.
        /// </summary>
        public event StoreConfigurationUpdatedDelegate StoreConfigurationUpdated
        {
            add
            {
                StoreConfigurationUpdatedDelegate oldHandler, newHandler, result;
                result = StoreConfigurationUpdated_;
                do
                {
                    oldHandler = result;
                    newHandler = oldHandler + value;
                    result = System.Threading.Interlocked.CompareExchange(
                      ref this.StoreConfigurationUpdated_,
                      newHandler, oldHandler);
                }
                while ((object)oldHandler != (object)result);
            }

            remove
            {
                StoreConfigurationUpdatedDelegate oldHandler, newHandler, result;
                result = this.StoreConfigurationUpdated_;
                do
                {
                    oldHandler = result;
                    newHandler = oldHandler - value;
                    result = (StoreConfigurationUpdatedDelegate)
                      System.Threading.Interlocked.CompareExchange(
                      ref this.StoreConfigurationUpdated_,
                      newHandler, oldHandler);
                }
                while ((object)oldHandler != (object)result);
            }
        }
        #region public methods
        /// <summary>
        /// Builds the instance on the first call and hands the same object back on every later
        /// call.
        /// </summary>
        public static LocalTransactionMap CreateObject()
        {
            if (_instance == null)
            {
                _instance = new LocalTransactionMap();
            }
            return _instance;
        }

        public static TelteBex.ILogWriter Debout
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _debout; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _debout = value; }
        }

        /// <summary>
        /// Works as an upsert: a card already in the map has its member data replaced rather than
        /// throwing on a duplicate key.
        /// </summary>
        public void AddMemberInfo( string cardNumber, MemberInfo memberData )
        {
            if( memberLookup.ContainsKey( cardNumber ) )
            {
                // Update
                memberLookup[ cardNumber ] = memberData;
            }
            else
            {
                // Add
                memberLookup.Add( cardNumber, memberData );
            }
        }

        /// <summary>
        /// TryGetValue leaves memberData at its default, so an unknown card returns null.
        /// </summary>
        public MemberInfo GetMemberInfoFromMap( string cardNumber )
        {
            MemberInfo memberData;
            memberLookup.TryGetValue( cardNumber, out memberData );
            return memberData;
        }

        public void RemoveMemberFromMap( string cardNumber )
        {
            if( memberLookup.ContainsKey( cardNumber ) )
                memberLookup.Remove( cardNumber );
        }

        /// <summary>
        /// Works as an upsert, so a second call for the same check ID overwrites the earlier data.
        /// </summary>
        public void AddTransaction( uint checkID, eFreqTransactionData transactionData )
        {
            if( transactions.ContainsKey( checkID ) )
            {
                transactions[ checkID ] = transactionData;
            }
            else
            {
                transactions.Add( checkID, transactionData );
            }
        }

        /// <summary>
        /// A missing check ID is logged and returns null rather than throwing. Callers such as
        /// UpdateTransactionStatus test for null.
        /// </summary>
        public eFreqTransactionData GetTransaction( uint checkID )
        {
            eFreqTransactionData result;
            if( !transactions.TryGetValue( checkID, out result ) )
            {
                Debout.Write( "Error retrieving transaction - Could not find transaction for checkID " + checkID.ToString() + " in the transaction map." );
            }
            return result;
        }

        public void RemoveTransaction( uint checkID )
        {
            if( transactions.ContainsKey( checkID ) )
                transactions.Remove( checkID );
        }

        /// <summary>
        /// The first check in this terminal's map that holds the card; checkId is 0 when none does.
        /// </summary>
        public bool IsCardAssignedInThisStore( string cardNumber, out int checkId )
        {
            // Entries that are null are skipped. The first match follows dictionary enumeration
            // order, and the uint check ID is cast to int for the out value.
            checkId = 0;
            foreach( eFreqTransactionData transData in transactions.Values )
            {
                if( transData != null && transData.CardNumber == cardNumber )
                {
                    checkId = (int)transData.CheckID;
                    return true;
                }
            }
            return false;
        }

        public void UpdateTransactionStatus(TransactionStatus status, uint checkID)
        {
            // GetTransaction has already logged when the check is missing, so this returns
            // quietly.
            eFreqTransactionData transData = GetTransaction(checkID);
            if (transData == null) return;
            transData.Status = status;
            // Stores the changed object back under the same check ID through the upsert in
            // AddTransaction.
            this.AddTransaction(checkID, transData);
        }

        public void SaveTranAsOfflineTranToDisk(ref eFreqTransactionData efreqTransactionObj)
        {
            if ( FeatureFlags.FeatureFlags.IsEnabled(580) ) return;   // Never save for loyaltyX, too risky

            try
            {

                string dirPath = TelteBex.AtgSettings.Instance.ExtDataDir + @"\ATG\OFFLINE";
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }

                // A leading asterisk on the card number is dropped for the file name. For example,
                // check 12 with card "*4455" writes OffLoyCardTran_12_<date>_4455.xml.
                string cardNo = efreqTransactionObj.CardNumber;
                if (efreqTransactionObj.CardNumber.StartsWith("*"))
                {
                    cardNo = cardNo.Substring(1);
                }

                DateTime CurrDT = DateTime.Today;
                // Month, day and year are joined with no padding or separators, so month 3 and day
                // 7 start the string with "37".
                string strDate = string.Format("{0}{1}{2}", CurrDT.Month, CurrDT.Day, CurrDT.Year);

                string pathx = string.Format("OffLoyCardTran_{0}_{1}_{2}.xml", efreqTransactionObj.CheckID, strDate, cardNo);
                string path = System.IO.Path.Combine(dirPath, pathx);

                Debout.Write("--- LoyaltyX SaveTranAsOfflineTranToDisk writes {0}", path);

                XmlSerializer serializer = new XmlSerializer(typeof(eFreqTransactionData));
                TextWriter writer = new StreamWriter(path);
                serializer.Serialize(writer, efreqTransactionObj);
                writer.Close();

            }
            catch (Exception ex)
            {
                // Any failure, from creating the folder through serializing, is logged, and the
                // method returns without rethrowing.
                Debout.WriteException("Exception in TransactionThread.SaveOfflineTranInfoToDisk", ex, "SaveTranAsOfflineTranToDisk", 160);
            }
        }

        public bool LoadTranAsOfflineTranInfoFromDisk(string filePath, out eFreqTransactionData efreqTransactionObj)
        {
            // Uses the _debout field directly, which is the same writer the Debout property
            // returns.
            _debout.WriteFunctionStart("LoadTranAsOfflineTranInfoFromDisk", new object[] { filePath });

            bool result = false;
            efreqTransactionObj = null;

            try
            {
                // The mutex is held for the whole read and deserialize. The finally block releases
                // it and logs the result on both success and failure.
                mutexLTM.WaitOne();
                using (StreamReader sr = new StreamReader(@filePath))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(eFreqTransactionData));
                    efreqTransactionObj = new eFreqTransactionData();
                    // The deserialized object replaces the empty one created on the line above.
                    efreqTransactionObj = (eFreqTransactionData)serializer.Deserialize(sr);
                }
                result = true;
            }
            catch (Exception ex)
            {
                // On any read or parse error the out value may still be null and false is
                // returned, so callers should check the result before using the object.
                _debout.WriteException("TransactionThread.LoadTranAsOfflineTranInfoFromDisk", ex, "LoadTranAsOfflineTranInfoFromDisk", 186);
                result = false;
            }
            finally
            {
                mutexLTM.ReleaseMutex();
                _debout.WriteFunctionReturning<bool>("LoadTranAsOfflineTranInfoFromDisk", result);
            }
            return result;

        }

        #endregion public methods
    }
}
