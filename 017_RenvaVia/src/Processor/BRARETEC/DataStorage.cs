/*
 * Keeps a single in-memory key/value store for each pair of type arguments and mirrors it to an
 * XML file. Each value is wrapped in a Record stamped with its creation time and the owning
 * terminal number. LoadFile fills the store from the file, keeping only this instance's terminal
 * and never overwriting keys already held. Update and Remove change the dictionary under _MyLock
 * and then call UpdateFile, which drops expired records and hands saving to a background thread.
 * That thread serializes the dictionary and writes it to FileName whenever SaveServerData returns
 * false, and it keeps looping while new changes arrive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using TelteBex;
using AtgConnect;
using XmlDictionary;

namespace RenvaVia.Processor.BRARETEC {
  /// <summary>
  /// Each closed generic type, such as DataStorage&lt;string, LockCode&gt;, has its own static
  /// instance and its own data.
  /// </summary>
  [ComVisible(false)]
  public class DataStorage<TKey, TValue> where TValue : class {

    /// <summary>
    /// The wrapper that is actually stored and serialized. It is public with a parameterless
    /// constructor so the XML serializer can rebuild it.
    /// </summary>
    [ComVisible(false)]
    public class Record {
      /// <summary>
      /// Set when the record is created; RemoveOldRecords compares it against MaxNumberOfDays.
      /// </summary>
      public DateTime TimeStamp { get; set; }
      public TValue Value { get; set; }
      /// <summary>
      /// MergeData uses this to discard loaded records that belong to another terminal.
      /// </summary>
      public int Terminal { get; set; }

      public Record(TValue value, int terminal) {
        TimeStamp = DateTime.Now;
        Value = value;
        Terminal = terminal;
      }

      public Record() {
      }

    }

    private static DataStorage<TKey, TValue> _MyInstance;

    /// <summary>
    /// Every read and write of this dictionary, and of the two writer flags, happens inside
    /// lock(_MyLock).
    /// </summary>
    private XmlDictionary.XmlDictionary<TKey, Record> _MyData = new XmlDictionary.XmlDictionary<TKey, Record>();
    private static ILogWriter Debout = DeboutWriter.ProvideLogWriter("AtgBraretecCEDatastorage", "DEBOUT.AtgBraretecCEDatastorage");

    private Thread _MyUpdateThread;
    private object _MyLock = new object();
    /// <summary>
    /// _MyWritePending marks a change not yet written, and _MyWriterRunning marks a live writer
    /// thread. Together they keep at most one writer running.
    /// </summary>
    private bool _MyWritePending;
    private bool _MyWriterRunning;

    /// <summary>
    /// Created lazily on the first call; later calls return the same object.
    /// </summary>
    public static DataStorage<TKey, TValue> Instance() {
      if (_MyInstance == null) {
        Debout.Write(LogLevel.INFO, "Creating DataStorage Instance");
        _MyInstance = new DataStorage<TKey, TValue>();
      }
      return _MyInstance;
    }

    private DataStorage() {
      // Zero means "not yet known". The first LoadFile or Update call that passes a nonzero
      // terminal fixes the value, and later values are ignored.
      Terminal = 0; //set to zero as invalid terminal
    }

    public string FileName { get; private set; }
    private int Terminal { get; set; }
    public uint MaxNumberOfDays { get; set; }

    public void LoadFile(string fileName, int terminal) {
      Debout.Write(LogLevel.INFO, "DataStorage.LoadFile(fileName=\"{0}\", terminal={1}) called", new object[] { string.IsNullOrEmpty(fileName) ? "EMPTY" : fileName, terminal });
      // This must happen before MergeData, which filters loaded records by Terminal. With Terminal
      // still 0, only records stamped 0 would load.
      if (Terminal == 0) Terminal = terminal;
      FileName = fileName;

      XmlDictionary.XmlDictionary<TKey, Record> serverData = null;
      bool localDataExists = false;

      try {
        // A missing, empty or unreadable file leaves the store as it was; read errors are logged
        // and loading continues.
        if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName)) {
          string persistXml = File.ReadAllText(fileName);
          if (!string.IsNullOrEmpty(persistXml)) {
            XmlDictionary.XmlDictionary<TKey, Record> localData = XmlDictionary.XmlDictionary<TKey, Record>.FromXml(persistXml);

            Debout.Write(LogLevel.INFO, "LoadFile() : Data Loaded data from file \"{0}\" : Calling MergeData(data)", new object[] { fileName });
            MergeData(localData);
            localDataExists = true;
          }
        }
      } catch (Exception ex) {
        Debout.WriteException("DataStorage.LoadFile()", ex, "LoadFile", 100);
      }

      serverData = LoadServerdata();
      if (serverData != null) {
        Debout.Write(LogLevel.INFO, "LoadFile() : Loaded data from server : Calling MergeData(data)");
        MergeData(serverData);
     
        // are we using a local file and did we pull the local data into memory?
        // if so then we want to delete the file because the server has been updated
        // with data from the file and that is the most accurate data
        if (localDataExists) {
          File.Delete(fileName);
          UpdateFile();
        }
      } else {
        Debout.Write((int)LogLevel.INFO, LogSeverityLevel.Error, "LoadFile() : Could not loaded data from server");
        if (string.IsNullOrEmpty(fileName))
            Debout.Write((int)LogLevel.INFO, LogSeverityLevel.Error, "LoadFile() : No filename provided for local storage");
      }
    }

    /// <summary>
    /// Returns false with a warning when value is null. Otherwise it replaces or adds the record,
    /// with a fresh timestamp, and schedules a write. The true result does not wait for the file to
    /// be written.
    /// </summary>
    public bool Update(TKey key, TValue value, int terminal) {
      Debout.Write(LogLevel.INFO, "DataStorage.Update(key, value, terminal) called");
      try {
        if (value == null) {
          Debout.Write(LogSeverityLevel.Warning, "DataStorage.Update : Could not update key/value pair : value parameter is invalid");
        } else {
          if (Terminal == 0) Terminal = terminal;

          // The record is stamped with the stored Terminal, not the argument; they differ once
          // Terminal has been fixed by an earlier call.
          Record rec = new Record(value, Terminal);

          lock (_MyLock) {
            if (_MyData.ContainsKey(key)) {
              _MyData[key] = rec;
            } else {
              _MyData.Add(key, rec);
            }
          }
          UpdateFile();
          return true;
        }
      } catch (Exception ex) {
        Debout.WriteException("DataStorage.Update()", ex, "Update", 171);
      }
      return false;
    }

    /// <summary>
    /// Returns null when the key is absent, so a missing key and a stored null cannot be told
    /// apart.
    /// </summary>
    public TValue Get(TKey key) {
      TValue value = null; // it either gets set because we have a value or we return null when not found in data
      lock (_MyLock) {
        if (_MyData.ContainsKey(key))
          value = _MyData[key].Value;
      }

      return value;
    }

    /// <summary>
    /// Returns a new dictionary that shares the same Record objects, so changing a record's
    /// properties affects the store. It returns null if copying throws.
    /// </summary>
    public XmlDictionary.XmlDictionary<TKey, Record> GetCopyOfDictionary() {
      Debout.WriteFunctionStart("DataStorage.GetCopyOfDictionary");
      XmlDictionary.XmlDictionary<TKey, Record> clone = null;
      try {
        lock (_MyLock) {
          clone = new XmlDictionary.XmlDictionary<TKey, Record>(_MyData);
        }
      } catch (Exception ex) {
        Debout.WriteException("DataStorage.GetDictionaryClone()", ex, "GetCopyOfDictionary", 211);
      }

      return clone;
    }

    /// <summary>
    /// The file is rewritten only when a key was actually removed.
    /// </summary>
    public void Remove(TKey key) {
      Debout.Write(LogLevel.INFO, "DataStorage.Remove(key) called");
      try {
        bool locRemoved = false;
        lock (_MyLock) {
          if (_MyData.ContainsKey(key)) {
            _MyData.Remove(key);
            locRemoved = true;
          }
        }

        if (locRemoved)
          UpdateFile();

      } catch (Exception ex) {
        Debout.WriteException("DataStorage.Remove()", ex, "Remove", 241);
      }
    }

    public void Remove(List<TKey> keyList) {
      Debout.Write(LogLevel.INFO, "DataStorage.Remove(key list) called");
      try {
        // A null or empty list does nothing and triggers no write.
        if (keyList != null && keyList.Count > 0) {
          bool locRemoved = false;
          lock (_MyLock) {
            foreach (TKey locKey in keyList) {
              if (_MyData.ContainsKey(locKey)) {
                _MyData.Remove(locKey);
                locRemoved = true;
              }
            }
          }

          if (locRemoved)
            UpdateFile();
        }
      } catch (Exception ex) {
        Debout.WriteException("DataStorage.Remove(keyList)", ex, "Remove", 272);
      }
    }

    /// <summary>
    /// Schedules a write of the current data; the sender argument is not used.
    /// </summary>
    public void BackOnlineHandler(object sender) {
      Debout.Write("StorageServiceConnection is back online : starting update processor");
      UpdateFile();
    }

    private XmlDictionary.XmlDictionary<TKey, Record> LoadServerdata() {
      XmlDictionary.XmlDictionary<TKey, Record> output = null;
      return output;
    }

    private bool SaveServerData(string xmlData) {
      bool rValue = false;
      return rValue;
    }

    /// <summary>
    /// Keys already in memory win, so loaded data cannot overwrite newer entries. For example, with
    /// Terminal 3, incoming A (terminal 3, already held) and B (terminal 5), nothing is added. If
    /// an exception stops the loop, the entries added before it stay.
    /// </summary>
    private void MergeData(XmlDictionary.XmlDictionary<TKey, Record> data) {
      if (data != null) {
        lock (_MyLock) {
          try {
            foreach (KeyValuePair<TKey, Record> pair in data) {
              // "pair.Value.Terminal == Terminal" is how are make sure the restaurant is only putting local terminal related data into dictionary
              if (!_MyData.ContainsKey(pair.Key) && pair.Value.Terminal == Terminal)
                _MyData.Add(pair.Key, pair.Value);
            }
          } catch (Exception ex) {
            Debout.WriteException("DataStorage.MergeData()", ex, "MergeData", 395);
          }
        }
      }
    }

    /// <summary>
    /// A MaxNumberOfDays of 0 disables pruning. With 7, any record stamped more than seven days
    /// before now is removed.
    /// </summary>
    private void RemoveOldRecords() {
      if (MaxNumberOfDays > 0 && _MyData.Count > 0) {
        lock (_MyLock) {
          DateTime time = DateTime.Now.AddDays(-MaxNumberOfDays);
          // Keys are collected first and removed afterwards, because removing entries while
          // enumerating Keys would throw.
          List<TKey> keysToRemove = new List<TKey>(_MyData.Count);
          foreach (TKey key in _MyData.Keys) {
            if (_MyData[key].TimeStamp < time) {
              keysToRemove.Add(key);
            }
          }

          foreach (TKey item in keysToRemove) {
            _MyData.Remove(item);
          }
        }
      }
    }

    /// <summary>
    /// Pruning runs before the write is scheduled, so expired records never reach the file.
    /// </summary>
    private void UpdateFile() {
      RemoveOldRecords();
      // Starts a writer only when none is running; a change made while one is writing is saved by
      // the running thread on its next pass.
      lock (_MyLock) {
        _MyWritePending = true;
        if (!_MyWriterRunning) {
          _MyWriterRunning = true;
          _MyUpdateThread = new Thread(UpdateFileThread);
          _MyUpdateThread.Start();
        }
      }
    }

    /// <summary>
    /// Each pass snapshots the XML under the lock and writes it outside the lock, so callers are
    /// not blocked by file I/O. Changes made during a write set _MyWritePending again and cause one
    /// more pass.
    /// </summary>
    private void UpdateFileThread() {
      while (true) {
      try {
        string xml = string.Empty;

        lock (_MyLock) {
          // The running flag is cleared inside the same lock that UpdateFile takes. A concurrent
          // UpdateFile therefore either sets the pending flag before this check or starts a new
          // thread after it.
          if (!_MyWritePending) {
            _MyWriterRunning = false;
            return;
          }
          _MyWritePending = false;
          xml = _MyData.ToXml();
        }

        // An empty snapshot is never written.
        if (!string.IsNullOrEmpty(xml)) {
          // first let try to save to server
          if (!SaveServerData(xml)) {
            // if we couldnt then save to file
            if (!string.IsNullOrEmpty(FileName)) {
              // The whole file is overwritten with the latest snapshot.
              File.WriteAllText(FileName, xml);
            }
          }
        }
      } catch (Exception ex) {
        // After an exception the loop continues. Because the pending flag was already cleared,
        // that snapshot is written again only if another change arrives.
        Debout.WriteException("UpdateFileThread()", ex, "UpdateFileThread", 470);
      }
      }
    }
  }
}
