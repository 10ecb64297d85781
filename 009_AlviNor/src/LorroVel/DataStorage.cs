#region Includes
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml.Serialization;
using TelteBex;
using System.IO;
using System.Runtime.InteropServices;
using XmlDictionary;
#endregion

namespace LorroVel
{
    #region Base Class

    /// <summary>
    /// This is a generic class, that can store a dictionary of key/value pairs to
    /// a file as well as to the storage service. This is used to keep a copy in 
    /// case a transaction is db is deleted inappropriately. It is not intended to 
    /// work as a DB replacement, more as an extra safe guard.
    /// </summary>
    /// <typeparam name="TKey">Holds the type of the key, and has to be XmlSerializable
    /// and recognizeable by the storage service.</typeparam>
    /// <typeparam name="TValue"></typeparam>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DataStorage<TKey, TValue>  where TValue: class
    {
        #region C & D

        /// <summary>
        /// Private; callers get the instance from Instance().
        /// </summary>
        DataStorage()
        {
            Terminal = 0;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Singleton static class to get an instance.
        /// </summary>
        /// <returns></returns>
        public static DataStorage<TKey, TValue> Instance()
        {
            // Lazy creation without locking, so two threads calling Instance() at the same time
            // may each create an instance. There is one instance per closed generic type.
            if (_MyInstance == null)
            {
                Debout.Write(2, "Creating DataStorage Instance");
                _MyInstance = new DataStorage<TKey, TValue>();
            }
            return _MyInstance;
        }

        /// <summary>
        /// This method is used to load a file as well as loading the data from the 
        /// storage service.
        /// </summary>
        /// <remarks>
        /// This method will save any local data loaded from a file into the 
        /// storage service if it loads any local data and is able to talk to
        /// the storage service. 
        /// </remarks>
        /// <param name="fileName">Name of the file to be loaded.</param>
        /// <param name="terminal">Terminal number for this install. This value
        /// is used to identify the source of the records sent.</param>
        public void LoadFile(string fileName, int terminal)
        {
            Debout.Write(2, 
                "DataStorage.LoadFile(fileName=\"{0}\", terminal={1}) called", 
                    (String.IsNullOrEmpty(fileName))?"EMPTY":fileName, terminal);

            // The first nonzero terminal number wins; later calls with another number do not
            // change it.
            if (Terminal == 0)
                Terminal = terminal;

            FileName = fileName;
            XmlDictionary<TKey, Record> data = null;
            bool LocalDataLoaded = false;
            try
            {
                if (!String.IsNullOrEmpty(fileName) &&
                    System.IO.File.Exists(fileName))
                {
                    string content = File.ReadAllText(fileName);
                    if (!String.IsNullOrEmpty(content))
                    {
                        // Only records whose key is not already in memory and whose terminal
                        // matches this one are taken from the file; see MergeData.
                        data = XmlDictionary<TKey, Record>.FromXml(content);
                        Debout.Write(2, "LoadFile() : Data Loaded data from file \"{0}\" : Calling MergeData(data)", fileName);
                        MergeData(data);
                        LocalDataLoaded = true;
                     }
                }
            }
            catch (Exception x)
            {
                Debout.WriteException("DataStorage.LoadFile()",x);
            }

            // LoadServerdata always returns null, so the branch that deletes the file is never
            // reached and the file stays as is.
            data = LoadServerdata();
            if (data != null)
            {
                Debout.Write(2, "LoadFile() : Loaded data from server : Calling MergeData(data)");
                MergeData(data);
                if (LocalDataLoaded)
                {
                    // The local file is deleted only after server data was merged, and it is
                    // written again from the merged set.
                    File.Delete(fileName);
                    UpdateFile();
                }
            }
            else
            {
                Debout.Write(2, LogSeverityLevel.ATGLOG_WARN, "LoadFile() : Could not loaded data from server");
                //If the file name was empty, and there is no server connection, then
                //log that we could not load anything.
                if (String.IsNullOrEmpty(fileName))
                    Debout.Write(2, LogSeverityLevel.ATGLOG_WARN, "LoadFile() : No filename provided for local storage");
            }
        }

        /// <summary>
        /// This method will update an exisisting record with the same 
        /// key, or it will create a new one and save the contents to
        /// the file and the server.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Update(TKey key, TValue value, int terminal)
        {
            Debout.Write(2, 
                "DataStorage.Update(key, value, terminal) called");
            try
            {
                // Rejects only null, since TValue is a class.
                if (value == default(TValue))
                {
                    Debout.Write(LogSeverityLevel.ATGLOG_ERROR,
                        "DataStorage.Update : Could not update key/value pair : value parameter is invalid");
                    return false;
                }
                

                // A Terminal set earlier wins over the argument, so the terminal on each record is
                // always the stored one.
                if (Terminal == 0)
                    Terminal = terminal;

                // The timestamp is taken now, so an update restarts the record's age for
                // RemoveOldRecords.
                Record val = new Record(value, Terminal);

                lock (_MyLock)
                {
                    if (_MyData.ContainsKey(key))
                    {
                        _MyData[key] = val;
                    }
                    else
                    {
                        _MyData.Add(key, val);
                    }
                }

                // Runs outside the lock, because UpdateFile takes the lock itself inside
                // RemoveOldRecords.
                UpdateFile();
                return true;
            }
            catch (Exception x)
            {
                Debout.WriteException("DataStorage.Update()",x);
            }
            return false;
        }

        /// <summary>
        /// This method will attempt to return an instance of the value
        /// in the dictionary. If the key doesn't exist, null will be returned.
        /// </summary>
        /// <param name="key">Key to look up in the dictionary.</param>
        /// <returns>The value mapped to that key, or null if no such key exists.</returns>
        public TValue Get(TKey key)
        {
            TValue result = default(TValue);
            lock (_MyLock)
            {
                // A missing key gives null; a stored record whose Value is null also gives null.
                if (_MyData.ContainsKey(key))
                {
                    result = _MyData[key].Value;
                }
            }
            return result;
        }

        /// <summary>
        /// This method returns a saveable version of the contents of the dictioanary
        /// </summary>
        /// <returns>A shallow copy of the dictionary</returns>
        public XmlDictionary<TKey, Record> GetCopyOfDictionary()
        {
            Debout.Write(2,
                "DataStorage.GetCopyOfDictionary()");
            XmlDictionary<TKey, Record> _MyDataCopy = null;
            try
            {
                lock (_MyLock)
                {
                    //This results in a shallow copy.
                    _MyDataCopy = new XmlDictionary<TKey, Record>(_MyData);
                }
            }
            catch (Exception x)
            {
                Debout.WriteException("DataStorage.GetDictionaryClone()",x);
            }
            // Returns null if the copy fails.
            return _MyDataCopy;

        }

        /// <summary>
        /// This method will remove a value with this key from the dictionary
        /// </summary>
        /// <param name="key"></param>
        public void Remove(TKey key)
        {
            Debout.Write(2, "DataStorage.Remove(key) called");
            try
            {
                bool updateNeeded = false;
                lock (_MyLock)
                {
                    if (_MyData.ContainsKey(key))
                    {
                        _MyData.Remove(key);
                        updateNeeded = true;
                    }
                }
                // The file is rewritten only if something was actually removed.
                if (updateNeeded)
                {
                    UpdateFile();
                }
            }
            catch (Exception x)
            {
                Debout.WriteException("DataStorage.Remove()",x);
            }
        }

        /// <summary>
        /// This method will remove the provided list of keys from the dictionary.
        /// </summary>
        /// <param name="keyList"></param>
        public void Remove(List<TKey> keyList)
        {
            Debout.Write(2, "DataStorage.Remove(key list) called");
            try
            {
                // A null or empty list does nothing and writes nothing.
                if (keyList != null && keyList.Count > 0)
                {
                    bool updateNeeded = false;
                    lock (_MyLock)
                    {
                        foreach (TKey key in keyList)
                        {
                            if (_MyData.ContainsKey(key))
                            {
                                _MyData.Remove(key);
                                updateNeeded = true;
                            }
                        }
                    }
                    if(updateNeeded)
                        UpdateFile();
                }
            }
            catch (Exception x)
            {
                Debout.WriteException("DataStorage.Remove(keyList)", x);
            }
        }

        /// <summary>
        /// Signature matches an event handler from the storage connection; it starts a write of the
        /// current data.
        /// </summary>
        public void BackOnlineHandler(object sender) 
        {
            Debout.Write("StorageServiceConnection is back online : starting update processor");
            UpdateFile(); 
        }

        #endregion

        #region Stub methods

        XmlDictionary<TKey, Record> LoadServerdata()
        {
            XmlDictionary<TKey, Record> data = null;
            return data;
        }


        bool SaveServerData(string xmlData)
        {
            bool retVal = false;
            return retVal;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// This mehod merges the given data into the local data. Records whose keys
        /// already exist are skipped, and only records belonging to this terminal
        /// are added.
        /// </summary>
        /// <param name="data"></param>
        void MergeData(XmlDictionary<TKey, Record> data)
        { 
            // Existing keys win, so in-memory data is never overwritten by loaded data. Records
            // from other terminals are dropped; while Terminal is still 0, only records stamped 0
            // are kept.
            if (data != null)
            {
                lock (_MyLock)
                {
                    try
                    {

                        foreach (KeyValuePair<TKey, Record> item in data)
                        {
                            //Check to see if the key exists already in the dictionary.
                            if (!_MyData.ContainsKey(item.Key))
                            {
                                if (item.Value.Terminal == Terminal)
                                    _MyData.Add(item.Key, item.Value);
                            }
                        }
                    }
                    catch (Exception x)
                    {
                        Debout.WriteException("DataStorage.MergeData()", x);
                    }
                }
            }
        }

        /// <summary>
        /// This method removes records from the dictionary that are too old to retain.
        /// </summary>
        void RemoveOldRecords()
        {
            // A value of 0 turns expiry off. The count is read outside the lock.
            if (MaxNumberOfDays > 0 && _MyData.Count > 0)
            {
                DateTime checkDate;
                List<TKey> deleteKeys;

                lock (_MyLock)
                {
                    // Cutoff is relative to local time. Example: with MaxNumberOfDays 30, anything
                    // stamped more than 30 days before now is dropped.
                    checkDate = DateTime.Now.AddDays(-MaxNumberOfDays);
                    // Keys are collected first, because removing entries while enumerating the
                    // dictionary would throw.
                    deleteKeys = new List<TKey>(_MyData.Count);
                    foreach (TKey key in _MyData.Keys)
                    {
                        if (_MyData[key].TimeStamp < checkDate)
                            deleteKeys.Add(key);
                    }

                    foreach (TKey key in deleteKeys)
                    {
                        _MyData.Remove(key);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the file and the storage service
        /// </summary>
        void UpdateFile()
        {
            //Checking to see if we haven't exceeded the max days
            RemoveOldRecords();

            // Only one writer thread at a time. If a write is already running, no new thread
            // starts; the running thread writes again for changes made meanwhile.
            lock (_MyThreadLock)
            {
                _MyUpdatePending = true;
                if (_MyUpdateThread == null || !_MyUpdateThread.IsAlive)
                {
                    _MyUpdateThread = new Thread(UpdateFileThread);
                    _MyUpdateThread.Start();
                }
            }
        }

        /// <summary>
        /// Thread to update the file and the storage service
        /// </summary>
        void UpdateFileThread()
        {
            while (true)
            {
            lock (_MyThreadLock)
            {
                if (!_MyUpdatePending)
                {
                    _MyUpdateThread = null;
                    return;
                }
                _MyUpdatePending = false;
            }
            try
            {
                string xmlData = String.Empty;

                lock (_MyLock)
                {
                    // Serialized under the lock, and the slow file write happens outside it.
                    xmlData = _MyData.ToXml();
                }
                // SaveServerData always returns false, so the file is the only copy written. With
                // no FileName nothing is persisted.
                if (!String.IsNullOrEmpty(xmlData) &&
                    !SaveServerData(xmlData))
                {
                    if (!String.IsNullOrEmpty(FileName))
                        File.WriteAllText(FileName, xmlData);
                }
            }
            catch (Exception x)
            {
                Debout.WriteException("UpdateFileThread()", x);
            }
            }
        }

        #endregion

        #region Properties

        public string FileName { get; private set; }
        public uint MaxNumberOfDays {get;set;}
        private int Terminal { get; set; }

        #endregion

        #region Variables

        XmlDictionary<TKey, Record> _MyData = new XmlDictionary<TKey, Record>();         //!< holds the data in memory
        static DataStorage<TKey, TValue> _MyInstance = null;    //!< this is the single instance of this class.
        /// <summary>
        /// Background write thread, so that callers do not wait on file I/O.
        /// </summary>
        Thread _MyUpdateThread = null;                          //!< this thread will be used as a deffered write.
        object _MyLock = new object();                          //!< protects the data from two threads reading/writting
        object _MyThreadLock = new object();                    //!< guards the writer thread and pending flag
        bool _MyUpdatePending = false;                          //!< set when data changed since the last write started
        #endregion

        #region Nested Classes

        [System.Runtime.InteropServices.ComVisible(false)]
        public class Record
        {
            public DateTime TimeStamp { get; set; }
            public TValue Value { get; set; }
            public int Terminal { get; set; }

            public Record(TValue value, int terminal)
            {
                // Set here and also serialized, so loaded records keep their original age.
                this.TimeStamp = DateTime.Now;
                this.Value = value;
                this.Terminal = terminal;
            }

            /// <summary>
            /// XmlSerializer requires a public parameterless constructor.
            /// </summary>
            public Record() { } //!< Needed for serialization.
        }
        #endregion

        private static ILogWriter Debout = DeboutWriter.ProvideLogWriter("AlviNor", "DEBOUT.AlviNor");
    }
    #endregion
}
