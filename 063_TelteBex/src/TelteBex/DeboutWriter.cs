using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Diagnostics;
using System.Security.Principal;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using CustomDeboutWriters;

namespace TelteBex
{
   /// <summary>ZALLENIX Framework debugging.</summary>
   /// <remarks>This is an instnace class, currently you need to create an instance of the writer with <see cref="DeboutWriter.ProvideLogWriter">DeboutWriter.ProvideLogWriter</see> if you wish to customsize the log file name.  Otherwise use <see cref="DebugLogger.Instance">DebugLogger.Instance</see> for global instance of logger.</remarks>
   public partial class DeboutWriter : MarshalByRefObject, ILogWriter
   {
      private string _ProcessName = "Zallenix";
      private static string _DeboutFilePath = @"c:\Aloha\TMP\";
      private string _DeboutFileName = "DEBOUT.ZALLENIX.txt";
      /// <summary>
      /// Until the first GetDeboutFileName call this points at the folder, not a file. That call
      /// always replaces it.
      /// </summary>
      private FileInfo _DeboutFileInfo = new FileInfo(_DeboutFilePath);
      private DateTime _RolloverDay = DateTime.MinValue;
      /// <summary>
      /// Guards _Messages between callers and the flush that swaps the list.
      /// </summary>
      readonly private object _object = new object();
      private static string _EnvVariableName = "localdir";
      private static string _TermVariableName = "TERM";
      /// <summary>
      /// Empty means TERM has not been read yet.
      /// </summary>
      static string _TermId = @"";
      List<DeboutMessage> _Messages = new List<DeboutMessage>();
      AutoResetEvent _Event = new AutoResetEvent(false);

      /// <summary>
      /// Keyed by the upper-cased combined folder and file name. Paths that differ only in case
      /// share one writer.
      /// </summary>
      static Dictionary<string, DeboutWriter> _LogWriters = new Dictionary<string, DeboutWriter>();
      Thread _LogThread;
      static Object _WriteLock = new Object();
      bool _bRunWriteThread = true;

      DeboutMessage _lastMsg = new DeboutMessage(LogSeverityLevel.Error, "", 0, DateTime.Now, "Zallenix", 0);

      /// <summary>Gets the fenvivia config directory environment variable.</summary>
      /// <returns>Fenvivia environment variable contents (based \aloha\phoenix\config).</returns>
      [MethodImpl(MethodImplOptions.NoInlining)]
      [EnvironmentPermission(SecurityAction.Assert, Read = "localdir,iberdir")]
      public static string GetFenviviaEnvironmentPath()
      {
         string envpath = string.Empty;
         try
         {
            // First, try to get localdir, which is designed for use with the local POS store computer.
            envpath = Environment.GetEnvironmentVariable(_EnvVariableName);
            if (string.IsNullOrEmpty(envpath))
            {
               // If we failed (this is normal for remote machines), try iberdir again (this retrun is guarenteed to be non-empty).
               _EnvVariableName = "iberdir";
               envpath = Environment.GetEnvironmentVariable(_EnvVariableName);
            }
         }
         catch (SecurityException)
         {
            // If neither way works... lets set it to empty string.
            envpath = string.Empty;
         }

         // lets fall back on c:\ so as not to destroy functional code that uses the DebugLogger
         if (string.IsNullOrEmpty(envpath))
         {
            // Callers always get a non-empty path: localdir, then iberdir, then the root of C:.
            envpath = @"c:\";
         }

         return envpath;
      }

      /// <summary>Gets the terminal ID from the Windows environment variables</summary>
      /// <returns>Terminal ID</returns>
      [MethodImpl(MethodImplOptions.NoInlining)]
      [EnvironmentPermission(SecurityAction.Assert, Read = "TERM")]
      public static string GetTermId()
      {
         // The value is read once and cached. A missing TERM variable falls back to the machine
         // name. A TERM that is set but empty stays empty and is read again on every call.
         if (string.IsNullOrEmpty(_TermId))
         {
            _TermId = Environment.GetEnvironmentVariable(_TermVariableName);
            if (_TermId == null)
            {
               _TermId = Environment.MachineName;
            }
         }
         return _TermId;
      }

      /// <summary>The name of logging process</summary>
      public virtual string ProcessName
      {
         [MethodImpl(MethodImplOptions.NoInlining)]
         get { return _ProcessName; }
         [MethodImpl(MethodImplOptions.NoInlining)]
         set { _ProcessName = value; }
      }

      /// <summary>
      /// The filename for the debout file.  Defaults to "debout.zallenix.txt" Normally the file is created in iberdir, ie. the base Aloha Phoenix directory (the config directory "Atgconfig.xml" is in the bin, which is a subdir of Aloha Phoenix).  see <see cref="AtgDeboutConfig">AtgDeboutConfig</see>.
      /// </summary>
      public string DeboutFileName { [MethodImpl(MethodImplOptions.NoInlining)] get { return _DeboutFileName; } [MethodImpl(MethodImplOptions.NoInlining)] set { _DeboutFileName = value; } }

      [MethodImpl(MethodImplOptions.NoInlining)]
      private string GetDeboutFileName()
      {
         // this is the debout file name, and all this logic is in place to not copy the yesterday debouts over to today.
         if (DateTime.Now.Year != _RolloverDay.Year || DateTime.Now.DayOfYear != _RolloverDay.DayOfYear)
         {
            _RolloverDay = DateTime.Now;
            // The name is folder, base name, date, terminal and ".txt". With the defaults and
            // terminal "T1" that is "c:\Aloha\TMP\DEBOUT.ZALLENIX.txt.yyyyMMdd.T1.txt", with the
            // date filled in. The folder is always the static _DeboutFilePath.
            _DeboutFileInfo = new FileInfo(string.Format("{0}{1}.{2:yyyyMMdd}.{3}.txt", _DeboutFilePath, _DeboutFileName, _RolloverDay, GetTermId()));
         }
         // This check runs on every call, not only at rollover, so a deleted folder is recreated
         // before the next write.
         if (!Directory.Exists(_DeboutFilePath))
         {
            Directory.CreateDirectory(_DeboutFilePath);
         }
         return _DeboutFileInfo.FullName;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      protected DeboutWriter()
      {
      }

      /// <summary>The debout file goes to the TMP folder under folderAppRoot; a background thread writes the queued messages.</summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      protected DeboutWriter(string processNameValue, string folderAppRoot, string deboutFileName)
      {
         _ProcessName = processNameValue;
         _DeboutFileName = deboutFileName;
         _DeboutFilePath = Path.Combine(folderAppRoot, "TMP") + Path.DirectorySeparatorChar;
         _ProcessId = Process.GetCurrentProcess().Id;
         _LogThread = new Thread(WriteQueuedLogs);
         _LogThread.Start();
      }

      /// <summary>Use this to get a new logger with an optional prefix.</summary>
      /// <param name="processNameValue">Process name to indicate in the logging file the process making the logging calls.</param>
      /// <param name="folderAppRoot">Path to the debout folder.</param>
      /// <param name="deboutFileName">Name of the debout file.</param>
      /// <returns>Customized debout writer.</returns>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public static ILogWriter ProvideLogWriter(string processNameValue, string folderAppRoot, string deboutFileName)
      {
         try
         {
            // Upper-casing makes "c:\tmp" and "C:\TMP" the same key. A second caller with the same
            // file but another process name gets a process writer wrapped around the existing
            // instance, never a second instance on the same file.
            string key = Path.Combine(folderAppRoot, deboutFileName).ToUpper();
            if (_LogWriters.ContainsKey(key))
            {
               var existingWriter = _LogWriters[key];
               if (existingWriter.ProcessName == processNameValue)
               {
                  return existingWriter;
               }
               else
               {
                  return existingWriter.ProvideProcessWriter(processNameValue);
               }
            }

            var newWriter = new DeboutWriter(processNameValue, folderAppRoot, deboutFileName);
            _LogWriters.Add(key, newWriter);
            return newWriter;
         }
         catch (Exception)
         {
            // If the debout system is in a bad situation, we cannot prevent the application from running.  Instead we return a null instance of ILogWriter, which will utilize Fail Silent, Fail Fast.

         }
         // Reached only when something above threw. Callers of ProvideLogWriter must be ready for
         // a null writer.
         return null;
      }

      /// <summary>Use this to get a new logger with an optional prefix.</summary>
      /// <param name="processNameValue">Process name to indicate in the logging file the process making the logging calls.</param>
      /// <param name="deboutFileName">Name of the debout file.</param>
      /// <returns>Customized debout writer.</returns>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public static ILogWriter ProvideLogWriter(string processNameValue, string deboutFileName)
      {
         return ProvideLogWriter(processNameValue, GetFenviviaEnvironmentPath(), deboutFileName);
      }

      /// <summary>Stop the logging thread.</summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void StopLogThread()
      {
         if (_LogThread != null)
         {
            _LogThread.Abort();
            _LogThread = null;
            // After the abort, whatever is still queued is written straight to the file. These
            // lines carry this writer's _ProcessName rather than the name stored in each message.
            using (TextWriter writer = new StreamWriter(GetDeboutFileName(), true))
            {
               foreach (var dbg in _Messages)
               {
                  string txtLine = string.Format("{0:yyyy-MMM-dd, HH:mm:ss.ffffff,} [{1}-{2}], [{3}], [{4}],\"{5}\"", dbg.TimeOfMessage, dbg.ProcessId, dbg._ThreadId, dbg.Level, _ProcessName, dbg.Message);
                  writer.WriteLine(txtLine);
               }

               // With _LogThread now null, Enqueue writes directly and no longer touches the list.
               _Messages = null;
            }
         }
      }

      /// <summary>Flush the log.</summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void Flush()
      {
         List<DeboutMessage> _tempList;
         // THis is to satisfy very old and very bad calls to Debout that may prevent any multithreading lock
         lock (_object)
         {
            // The whole list is swapped out under _object, so callers can keep adding to a fresh
            // list while this batch goes to disk. Only the brief swap blocks them, not the file
            // I/O.
            _tempList = _Messages;
            _Messages = new List<DeboutMessage>();
         }

         // _WriteLock is static, so every writer in the process takes turns at the file, including
         // the direct writes in Enqueue.
         lock (_WriteLock)
         {
            string deboutFileName = GetDeboutFileName();
            // The index lives outside the loop, so when opening the file fails the unwritten
            // messages are put back at the front of the queue, and the writer thread tries again
            // on its next round. A message that throws while being written is skipped, and the
            // rest of the batch still goes out.
            for (int i = 0; i < _tempList.Count;)
            {
               try
               {
                  // holds on to file handle for a long time.  OS performs better with this implementation
                  using (TextWriter writer = new StreamWriter(deboutFileName, true))
                  {
                     for (; i < _tempList.Count; ++i)
                     {
                        try
                        {
                           var dbg = _tempList[i];
                           WriteSingleDebug(dbg, writer);
                        }
                        catch (Exception ex)
                        {
                           string msg = ex.Message;
                        }
                     }
                  }
               }
               catch (Exception)
               {
                  lock (_object)
                  {
                     _Messages.InsertRange(0, _tempList.GetRange(i, _tempList.Count - i));
                     _Event.Set();
                  }
                  break;
               }
            }
         }
      }

      /// <summary>Flushes every log writer of the process: for a process that ends without waiting
      /// for the writers' threads.</summary>
      public static void FlushAll()
      {
         foreach (DeboutWriter writer in new List<DeboutWriter>(_LogWriters.Values))
         {
            writer.Flush();
         }
      }

      /// <summary>End logging thread.</summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void End()
      {
         // Clearing the flag and then signalling lets the loop do one last flush and exit on its
         // own. StopLogThread aborts the thread instead.
         _bRunWriteThread = false;
         _Event.Set();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      private void WriteQueuedLogs(object o)
      {
         // Lowest priority and background status keep logging out of the way of the application
         // and stop this thread from holding the process open at exit.
         Thread.CurrentThread.Priority = ThreadPriority.Lowest;
         Thread.CurrentThread.IsBackground = true;
         try
         {
            while (_bRunWriteThread)
            {
               // One Set wakes the thread however many messages were added. The one-second sleep
               // after each flush lets later messages collect into a single batch.
               _Event.WaitOne();
               Flush();
               Thread.Sleep(1000);
            }
         }
         catch (ThreadAbortException)
         {
            // user has called "Stop"
         }
         catch (System.Exception)
         {
            // Do Nothing - need to fail silently
         }
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      private void WriteSingleDebug(DeboutMessage dbg, TextWriter writer)
      {
         // Set for each message as it is written to the file.
         _lastMsg = dbg;

         string txtLine = string.Format("{0:yyyy-MMM-dd, HH:mm:ss.ffffff,} [{1}-{2}], [{3}], [{4}],\"{5}\"", dbg.TimeOfMessage, dbg.ProcessId, dbg._ThreadId, dbg.Level, dbg.ProcessName, dbg.Message);
         writer.WriteLine(txtLine);
      }

      /// <summary>Writes the message to the log file.</summary>
      /// <param name="level"><see cref="LogSeverityLevel">LogSeverityLevel</see> of the message.</param>
      /// <param name="message">Write to the debout writer.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public virtual void Write(LogSeverityLevel level, string message)
      {
         DateTime time = DateTime.Now;
         try
         {
            // Every message passes through this level-0 gate, so a configured level below 0
            // silences the writer entirely, severity notwithstanding.
            if (IsDeboutLevelOn(0))
            {
               DeboutMessage dbg = new DeboutMessage(level, message, Thread.CurrentThread.ManagedThreadId, time, _ProcessName, _ProcessId);
               Enqueue(dbg);
            }
         }
         catch (Exception)
         {
            // do nothing - fail silently, we cannot prevent an application from running because of a lgging failure
         }
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal void Enqueue(DeboutMessage dbg)
      {
         // Messages are queued only while the background thread is running. Otherwise each message
         // opens, appends to and closes the file itself, under the same shared lock Flush uses.
         if (_LogThread != null && _LogThread.IsAlive)
         {
            lock (_object)
            {
               _Messages.Add(dbg);
               _Event.Set();
            }
         }
         else
         {
            lock (_WriteLock)
            {
               using (TextWriter writer = new StreamWriter(GetDeboutFileName(), true))
               {
                  WriteSingleDebug(dbg, writer);
               }
            }
         }
      }

      /// <summary>
      /// Stamped on every message built by Write and handed to each process writer.
      /// </summary>
      private int _ProcessId;

      /// <summary>Writes the message to the log file.</summary>
      /// <param name="level"><value>LogSeverityLevel</value> of the message.</param>
      /// <param name="message">Write to the debout writer.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public virtual void Write(int level, string message)
      {
         try
         {
            if (IsDeboutLevelOn(level))
            {
               // Messages written with a numeric level carry severity None, not Info.
               Write(LogSeverityLevel.None, message);
            }
         }
         catch (Exception)
         {
            // do nothing - fail silently, we cannot prevent an application from running because of a lgging failure
         }
      }

      static AtgDeboutConfig _DeboutLevelSingletonConfig = null;

      [MethodImpl(MethodImplOptions.NoInlining)]
      static AtgDeboutConfig DeboutLevelSingletonConfig()
      {
         // The config is created once and then shared by all writers. If the factory returns null,
         // it is asked again on the next call.
         if (_DeboutLevelSingletonConfig == null)
         {
            _DeboutLevelSingletonConfig = DeboutConfigLoading.DeboutConfigFactory.CreateConfig();
         }
         return _DeboutLevelSingletonConfig;
      }

      /// <summary>Sets the debout level manually.</summary>
      /// <param name="debLevel">The desired debout level to use.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public static void SetDeboutLevel(int debLevel)
      {
         DeboutLevelSingletonConfig().Level = debLevel;
      }

      /// <summary>
      /// Return whether debouts are turned on for the given level.
      /// </summary>
      /// <param name="debLevel"></param>
      /// <returns></returns>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public bool IsDeboutLevelOn(int debLevel)
      {
         // Without a config, only levels 0 and 1 are on. With one, every level up to the
         // configured one passes. A config level of 3 allows 0 to 3 and rejects 4.
         if (DeboutLevelSingletonConfig() == null)
         {
            return debLevel < 2;
         }
         return (DeboutLevelSingletonConfig().Level >= debLevel);
      }

      /// <summary>Disables the given Debout.</summary>
      /// <param name="custom">The Debout name to disable.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void SetCustomDeboutOff(string custom)
      {
         // A null topic throws here, before any lookup. Names are compared upper-cased, matching
         // IsCustomDeboutOn.
         custom = custom.ToUpper();
         if (IsCustomDeboutOn(custom))
         {
            // Copy CustomDebouts to a new array, excluding the item we removed
            string[] arr = new string[DeboutLevelSingletonConfig().CustomDebouts.Length - 1];
            int i = 0;
            foreach (var ssc in DeboutLevelSingletonConfig().CustomDebouts)
            {
               if (string.Compare(ssc, custom, true) != 0)
               {
                  arr[i++] = ssc;
               }
            }

            // replace the CustomDebouts
            DeboutLevelSingletonConfig().CustomDebouts = arr;
         }
      }

      /// <summary>Create a new custom writer.</summary>
      /// <param name="custom">Custom name to include in the debout message.</param>
      /// <returns>Custom debout file writer.</returns>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public ILogWriter ProvideCustomWriter(string custom)
      {
         return new CustomDeboutWriter(this, custom);
      }

      /// <summary>Create a new process writer.</summary>
      /// <param name="processName">Name of the process to report in the debout messages.</param>
      /// <returns>The default zallenix dll debout file writer.</returns>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public ILogWriter ProvideProcessWriter(string processName)
      {
         return new ProcessDebout.ProcessDeboutWriter(this, processName, _ProcessId);
      }

      /// <summary>Create a new prefix writer.</summary>
      /// <param name="prefix">Prefix to include in the debout messages.</param>
      /// <returns>Prefixed debout file writer.</returns>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public ILogWriter ProvidePrefixWriter(string prefix)
      {
         return new PrefixedDebout.PrefixDeboutWriter(this, prefix);
      }

      /// <summary>Provide a root prefix writer.</summary>
      /// <returns>Debout file writer for the project in question.</returns>
      /// <remarks>If the method that calls ProvidePrefixWriter is contained in a prefixed debout writer, the prefix of that writer is removed and only the one prefix is returned.  This prevents chaining of prefixed debout writers.</remarks>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public ILogWriter ProvideRootPrefixWriter()
      {
         var prefixWriter = this as PrefixedDebout.PrefixDeboutWriter;
         if (prefixWriter == null)
         {
            return this;
         }
         else
         {
            return prefixWriter.InnerWriter();
         }
      }

      /// <summary>Outputs all properties of the object with the given name.</summary>
      /// <param name="lvl">Depth of recursion.</param>
      /// <param name="input">Object to write.</param>
      /// <param name="objName">Name of the object in the log.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void WriteObject(string objName, object input, int lvl = 0)
      {
         // Each nesting level indents by three spaces. Level 2 uses six.
         var indent = new string(' ', lvl * 3);

         if (lvl == 0)
         {
            Write("Object {0}", objName);
         }
         else if (lvl > 5)
         {
            Write("Maximum depth reached");
            return;
         }

         // The order of these checks matters. Strings and arrays also implement IEnumerable, so
         // they must be caught before the enumerable branch.
         foreach (var pi in input.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
         {
            var objectValue = pi.GetValue(input, null);
            if (objectValue == null)
            {
               Write("{0}{1} = null", indent, pi.Name);
            }
            else if (pi.PropertyType == typeof(string))
            {
               Write("{0}{1} = {2}", indent, pi.Name, objectValue == null ? "null" : objectValue);
            }
            else if (typeof(Enum).IsAssignableFrom(pi.PropertyType))
            {
               Write("{0}{1} = {2}", indent, pi.Name, objectValue == null ? "null" : objectValue);
            }
            else if (typeof(Delegate).IsAssignableFrom(pi.PropertyType))
            {
               Write("{0}{1} = {2}", indent, pi.Name, objectValue == null ? "null" : objectValue);
            }
            else if (pi.PropertyType.IsArray)
            {
               var propertyArray = (Array)objectValue;
               // An empty array writes one "Empty Array" line, and the loop below then does
               // nothing.
               if (propertyArray.Length == 0)
               {
                  Write("{0}{1} = Empty Array", indent, pi.Name);
               }

               for (var i = 0; i < propertyArray.Length; i++)
               {
                  var ob = propertyArray.GetValue(i);
                  if (ob == null)
                  {
                     Write("{0}{1}[{2}] = null", indent, pi.Name, i);
                  }
                  else if (ob.GetType().IsPrimitive || ob is string)
                  {
                     Write("{0}{1}[{2}] = {3}", indent, pi.Name, i, ob);
                  }
                  else
                  {
                     Write("{0}{1}[{2}] = ...", indent, pi.Name, i);
                     // Nested calls pass the same objName. The "Object" header is written only at
                     // level 0.
                     WriteObject(objName, ob, lvl + 1);
                  }
               }
            }
            else if (typeof(System.Collections.IEnumerable).IsAssignableFrom(pi.PropertyType))
            {
               var propertySequence = (System.Collections.IEnumerable)objectValue;
               var i = 0;
               foreach (var ob in propertySequence)
               {
                  if (ob == null)
                  {
                     Write("{0}{1}[{2}] = null", indent, pi.Name, i++);
                  }
                  else if (ob.GetType().IsPrimitive || ob is string)
                  {
                     Write("{0}{1}[{2}] = {3}", indent, pi.Name, i++, ob);
                  }
                  else
                  {
                     Write("{0}{1}[{2}] = ...", indent, pi.Name, i++);
                     WriteObject(objName, ob, lvl + 1);
                  }
               }

               // The counter goes up once per item, so zero means the sequence produced nothing.
               if (i == 0)
               {
                  Write("{0}{1} = Empty Enumerable", indent, pi.Name);
               }
            }
            else if (pi.PropertyType.IsPrimitive)
            {
               Write("{0}{1} = {2}", indent, pi.Name, objectValue);
            }
            else
            {
               Write("{0}{1} = ...", indent, pi.Name);
               WriteObject(objName, objectValue, lvl + 1);
            }
         }
      }


      /// <summary>
      /// Return whether a particular special debouts are turned on.
      /// </summary>
      /// <param name="custom"></param>
      /// <returns></returns>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public bool IsCustomDeboutOn(string custom)
      {
         string found = null;
         if (!string.IsNullOrEmpty(custom))
         {
            var dlsc = DeboutLevelSingletonConfig();
            if (dlsc != null)
            {
               custom = custom.ToUpper();
               if (dlsc.CustomDebouts != null && dlsc.CustomDebouts.Length > 0)
               {
                  try
                  {
                     // The topic is upper-cased, but entries are compared exactly. Only entries
                     // stored in upper case can match. A null or empty topic is always off.
                     found = Array.Find(dlsc.CustomDebouts, item => item == custom);
                  }
                  catch (Exception ex)
                  {
                     string msg = ex.Message;
                  }
               }
            }
         }
         return (!string.IsNullOrEmpty(found));
      }


      #region Overrides for ZALLENIX Coding Guideline 2.4.7 - Debout Level 1st Order

      /// <summary>Debouts a message with with the requested severity.</summary>
      /// <param name="debLevel">The debout level that is requested.</param>
      /// <param name="level">The level of the message.</param>
      /// <param name="message">The message to debout</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void Write(int debLevel, LogSeverityLevel level, string message)
      {
         if (IsDeboutLevelOn(debLevel))
         {
            Write(level, message);
         }
      }

      /// <summary>Writes the format and tokens with no debout level specified.</summary>
      /// <param name="debLevel">The debout level that is requested.</param>
      /// <param name="format">The format.</param>
      /// <param name="arg">The arguments for the format.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void Write(int debLevel, string format, params object[] arg)
      {
         Write(debLevel, LogSeverityLevel.Info, format, arg);
      }

      /// <summary>Writes the format and tokens with the requested severity.</summary>
      /// <param name="debLevel">The debout level that is requested.</param>
      /// <param name="level">The level of the message.</param>
      /// <param name="format">The format.</param>
      /// <param name="arg">The arguments for the format.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void Write(int debLevel, LogSeverityLevel level, string format, params object[] arg)
      {
         if (IsDeboutLevelOn(debLevel))
         {
            Write(level, format, arg);
         }
      }

      /// <summary>Writes a message to the custom debout.</summary>
      /// <param name="custom">The custom debout topic to write to.</param>
      /// <param name="message">Message</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void WriteCustom(string custom, string message)
      {
         WriteCustom(custom, LogSeverityLevel.Info, message);
      }

      /// <summary>Writes the a message to the custom debout.</summary>
      /// <param name="custom">The custom debout topic to write to.</param>
      /// <param name="level">Severity level of this message.</param>
      /// <param name="message">The message to debout.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void WriteCustom(string custom, LogSeverityLevel level, string message)
      {
         if (IsCustomDeboutOn(custom))
         {
            // The topic is written as passed, not upper-cased, followed by one space.
            Write(level, string.Format("{0} {1}", custom, message));
         }
      }

      /// <summary>Writes the format and tokens to the given custom debout and default severity "Info."</summary>
      /// <param name="custom">The custom debout topic to write to.</param>
      /// <param name="format">The format.</param>
      /// <param name="arg">The arguments for the format.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void WriteCustom(string custom, string format, params object[] arg)
      {
         WriteCustom(custom, LogSeverityLevel.Info, format, arg);
      }

      /// <summary>Writes the format and tokens to the given custom debout.</summary>
      /// <param name="custom">The custom debout topic to write to.</param>
      /// <param name="level">Severity level of this message.</param>
      /// <param name="format">The format.</param>
      /// <param name="arg">The arguments for the format.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void WriteCustom(string custom, LogSeverityLevel level, string format, params object[] arg)
      {
         if (IsCustomDeboutOn(custom))
         {
            // The topic becomes part of the format string. Braces in the topic are read as
            // placeholders, and a format failure ends up logged as "Invalid format string".
            Write(level, custom + " " + format, arg);
         }
      }

      /// <summary>Writes exception debout.</summary>
      /// <param name="debLevel">The debout level that is requested.</param>
      /// <param name="methodName">Method name for debout format.</param>
      /// <param name="ex">Exception information for debout format.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void WriteException(int debLevel, string methodName, Exception ex)
      {
         if (IsDeboutLevelOn(debLevel))
         {
            WriteException(methodName, ex);
         }
      }

      #endregion

      /// <summary>Writes a debugging message at LogSeverityLevel.Info.</summary>
      /// <param name="message">Message to write to debug console.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void Write(string message)
      {
         Write(LogSeverityLevel.Info, message);
      }

      /// <summary>Writes the format and tokens without suppling the severity.</summary>
      /// <param name="format">The format.</param>
      /// <param name="arg">The arguments for the format.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void Write(string format, params object[] arg)
      {
         Write(LogSeverityLevel.Info, format, arg);
      }

      /// <summary>Writes the format and tokens.</summary>
      /// <param name="level">Severity level of this message.</param>
      /// <param name="format">The format.</param>
      /// <param name="arg">The arguments for the format.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void Write(LogSeverityLevel level, string format, params object[] arg)
      {
         try
         {
            // A format that does not match its arguments throws here. The catch then logs the raw
            // format at Error severity instead of dropping the call.
            string message = string.Format(format, arg);
            Write(level, message);
         }
         catch (Exception)
         {
            // This should never fail
            Write(LogSeverityLevel.Error, "Invalid format string: " + format);
         }
      }

      /// <summary>Writes error (Ex type, message and stacktrace) to the log for this type.</summary>
      /// <param name="methodName">Method having exception.</param>
      /// <param name="ex">Original exception.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void WriteException(string methodName, System.Exception ex, string member = null, int lineNumber = 0)
      {
         if (ex == null)
         {
            Write(LogSeverityLevel.Error, "Null Exception in {0}", methodName);
            return;
         }

         if (ex is System.IO.FileNotFoundException)
         {
            // For a missing file, the fusion log and stack are written, and inner exceptions are
            // not.
            Write(LogSeverityLevel.Error, "FileNotFoundException in {0}, {1}", methodName, ex.Message);
            Write(LogSeverityLevel.Error, "FusionLog: {0}", (ex as System.IO.FileNotFoundException).FusionLog);
            Write(LogSeverityLevel.Error, ex.StackTrace);
            return;
         }

         if (ex is System.Runtime.InteropServices.COMException)
         {
            var comEx = (ex as System.Runtime.InteropServices.COMException);
            string hr, msg;
            // When the parser gives back the same text for code and message, the exception's own
            // Message is used instead. {0:X} prints the code in hex: -2147467259 becomes 80004005.
            COMErrorCodeClass.ParseHResult(ex, out hr, out msg);
            if (msg == hr)
            {
               msg = comEx.Message;
            }
            Write(LogSeverityLevel.Error, string.Format("COM Exception ({0:X}) in {1}, {2}", comEx.ErrorCode, methodName, msg));
            return;
         }

         Write(LogSeverityLevel.Error, "Exception type {0} in {1}, {2}", ex.GetType().ToString(), methodName, ex.Message);
         int depth = 0;
         // Only inner exceptions with a message are written. The number counts written entries, so
         // skipped ones leave no gaps.
         for (System.Exception innerexception = ex.InnerException; innerexception != null; innerexception = innerexception.InnerException)
         {
            if (!string.IsNullOrEmpty(innerexception.Message))
            {
               Write(LogSeverityLevel.Error, "{0}) Inner Exception Type {1} : {2}", ++depth, innerexception.GetType().ToString(), innerexception.Message);
            }
         }

         Write(LogSeverityLevel.Error, ex.StackTrace);
      }

      /// <summary>Writes the starting debout for a function.  Use this in tandem with WriteFunctionEnd.</summary>
      /// <param name="member">Name of the method or function.</param>
      /// <param name="arg">Parameters to report on the first line of debout.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void WriteStart(string member = null, params object[] arg)
      {
         WriteFunctionStart(member, arg);
      }

      /// <summary>Writes end to function debout.</summary>
      /// <param name="member">Name of the method being debouted.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void WriteEnd(string member = null)
      {
         WriteFunctionEnd(member);
      }

      /// <summary>Writes execution time debout.</summary>
      /// <param name="methodName">Method name for debout format.</param>
      /// <param name="startTime">Method execution start time.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void WriteTiming(string methodName, DateTime startTime)
      {
         TimeSpan timeSpan = DateTime.Now - startTime;
         Write("{0} took {1}ms", methodName, timeSpan.TotalMilliseconds);
      }

      /// <summary>Write timing debug, marked as slow if it is slow.</summary>
      /// <param name="methodName">Method or function that you are measuring.</param>
      /// <param name="startTime">Starting point of what you are measuring.</param>
      /// <param name="thresholdMS">Threshold that defines slowness.</param>
      /// <remarks>Example: Marks a debout message as SoSlow if the time is longer than the limit.</remarks>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void WriteTiming(string methodName, DateTime startTime, float thresholdMS)
      {
         TimeSpan timeSpan = DateTime.Now - startTime;
         if (timeSpan.TotalMilliseconds > thresholdMS)
         {
            // Both branches go through the level-1 overload, so this pair is written only at
            // debout level 1 or higher. "SoSlow" ends up after the name: "Load SoSlow took 250ms".
            WriteTiming(1, methodName + " SoSlow", startTime);
         }
         else
         {
            WriteTiming(1, methodName, startTime);
         }
      }

      /// <summary>Debout timing only if it is considered to be so slow as to be annoying.</summary>
      /// <param name="methodName">Method or function that you are measuring.</param>
      /// <param name="startTime">Starting point of what you are measuring.</param>
      /// <param name="thresholdMS">Threshold that defines slowness.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void WriteTimingOnlyIfSlow(string methodName, DateTime startTime, float thresholdMS)
      {
         TimeSpan timeSpan = DateTime.Now - startTime;
         if (timeSpan.TotalMilliseconds > thresholdMS)
         {
            // No level is checked here beyond the level-0 gate in Write, so a slow call is logged
            // even when level-1 timing is off.
            WriteTiming(methodName + " SoSlow", startTime);
         }
      }

      #region Overrides for ZALLENIX Coding Guideline 2.4.7 - Debout Level 2nd Order

      /// <summary>Writes execution time debout.</summary>
      /// <param name="deboutLevel">Debout level for this message.</param>
      /// <param name="methodName">Method name for debout format.</param>
      /// <param name="startTime">Method execution start time.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void WriteTiming(int deboutLevel, string methodName, DateTime startTime)
      {
         // TimeSpan and ToString().Format() add up to measurable performance, do not run this without a guard
         if (IsDeboutLevelOn(deboutLevel))
         {
            TimeSpan timeSpan = DateTime.Now - startTime;
            string msg = string.Format("{0} took {1}ms", methodName, timeSpan.TotalMilliseconds);
            Write(msg);
         }
      }

      /// <summary>Writes execution time debout.</summary>
      /// <param name="deboutLevel">Debout level for this message.</param>
      /// <param name="methodName">Method name for debout format.</param>
      /// <param name="startTime">Method execution start time.</param>
      /// <param name="slowThresholdMs">Milliseconds threshold.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void WriteTiming(int deboutLevel, string methodName, DateTime startTime, float slowThresholdMs)
      {
         if (IsDeboutLevelOn(deboutLevel))
         {
            TimeSpan timeSpan = DateTime.Now - startTime;
            if (timeSpan.TotalMilliseconds > slowThresholdMs)
            {
               // In the level-gated form the marker comes last: "Load took 250ms SoSlow". Text
               // searches must allow for both placements.
               Write("{0} took {1}ms SoSlow", methodName, timeSpan.TotalMilliseconds);
            }
            else
            {
               Write("{0} took {1}ms", methodName, timeSpan.TotalMilliseconds);
            }
         }
      }

      /// <summary>Writes the starting debout for a function.  Use this in tandem with WriteFunctionEnd.</summary>
      /// <param name="methodName">Name of the method or function.</param>
      /// <param name="arg">Parameters to report on the first line of debout.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void WriteFunctionStart(string methodName, params object[] arg)
      {
         StringBuilder msg = new StringBuilder();

         msg.Append("/ ");
         msg.Append(methodName);

         // The method name goes into the format string as is, so braces in it are read as
         // placeholders. Arguments get a {i} placeholder only when non-null and non-empty. ("a",
         // null, "") builds "/ M with params: {0}, null, string.empty", which formats to "/ M with
         // params: a, null, string.empty".
         if (arg.Length > 0)
         {
            msg.Append(" with params:");
            for (int i = 0; i < arg.Length; i++)
            {
               if (arg[i] == null)
               {
                  msg.Append(" null");
               }
               else if (arg[i].ToString().Length == 0)
               {
                  msg.Append(" string.empty");
               }
               else
               {
                  msg.Append(" {");
                  msg.Append(i);
                  msg.Append("}");
               }

               if (i + 1 != arg.Length)
                  msg.Append(",");
            }
         }
         else
         {
            msg.Append(" with no params.");
         }

         Write(msg.ToString(), arg);
      }
      /// <summary>Writes end to function debout.</summary>
      /// <param name="methodName">Name of the method being debouted.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void WriteFunctionEnd(string methodName)
      {
         // "\ name" pairs with the "/ name" line from WriteFunctionStart, so start and end lines
         // of a call can be matched in the file.
         Write("\\ {0}", methodName);
      }

      /// <summary>Writes exit debout for a method or function and returns the object that is being returned.</summary>
      /// <typeparam name="T">Type parameter for the return</typeparam>
      /// <param name="methodName">Name of the method or function it is debouting.</param>
      /// <param name="returning">Item to return</param>
      /// <returns>The item this method is returning.</returns>
      /// <remarks>Debout allows one to debout the fact that it is returned, and returns the item as well. Example:
      /// 
      /// <code width="80%">
      /// return Trace.Instance.WriteFunctionReturning<string>("Execute", msg);
      /// </code>
      /// 
      /// </remarks>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public T WriteFunctionReturning<T>(string methodName, T returning)
      {
         string stringOfRetVal;
         if (returning == null)
         {
            stringOfRetVal = "null";
         }
         else if (string.Empty.Equals(returning))
         {
            stringOfRetVal = "string.Empty";
         }
         else
         {
            stringOfRetVal = returning.ToString();

         }
         Write("\\ {0}, returning {1}", methodName, stringOfRetVal);
         // The value comes back unchanged whether or not it was logged, so this can wrap a return
         // expression.
         return returning;
      }

      /// <summary>Writes the starting debout for a function.  Use this in tandem with WriteFunctionEnd.</summary>
      /// <param name="debLevel">The debout level that is requested.</param>
      /// <param name="methodName">Name of the method or function.</param>
      /// <param name="arg">Parameters to report on the first line of debout.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void WriteFunctionStart(int debLevel, string methodName, params object[] arg)
      {
         if (IsDeboutLevelOn(debLevel))
         {
            WriteFunctionStart(methodName, arg);
         }
      }

      /// <summary>Writes end to function debout.</summary>
      /// <param name="debLevel">The debout level that is requested.</param>
      /// <param name="methodName">Name of the method being debouted.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void WriteFunctionEnd(int debLevel, string methodName)
      {
         if (IsDeboutLevelOn(debLevel))
         {
            WriteFunctionEnd(methodName);
         }
      }

      /// <summary>Writes exit debout for a method or function and returns the object that is being returned.</summary>
      /// <typeparam name="T">Type parameter for the return</typeparam>
      /// <param name="debLevel">The debout level that is requested.</param>
      /// <param name="methodName">Name of the method or function it is debouting.</param>
      /// <param name="returning">Item to return</param>
      /// <returns>The item this method is returning.</returns>
      /// <remarks>Debout allows one to debout the fact that it is returned, and returns the item as well. Example:
      /// 
      /// <code width="80%">
      /// return Trace.Instance.WriteFunctionReturning<string>("Execute", msg);
      /// </code>
      /// 
      /// </remarks>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public T WriteFunctionReturning<T>(int debLevel, string methodName, T returning)
      {
         if (IsDeboutLevelOn(debLevel))
         {
            return WriteFunctionReturning<T>(methodName, returning);
         }
         else
         {
            return returning;
         }
      }

      #endregion

      #region Overrides for ZALLENIX Coding Guideline 2.4.7 - Debout Level 2nd Order

      /// <summary>Writes the starting debout for a function.  Use this in tandem with WriteFunctionEnd.</summary>
      /// <param name="custom">The custom debout topic to write to.</param>
      /// <param name="methodName">Name of the method or function.</param>
      /// <param name="arg">Parameters to report on the first line of debout.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void WriteFunctionStartCustom(string custom, string methodName, params object[] arg)
      {
         if (IsCustomDeboutOn(custom))
         {
            WriteFunctionStart(methodName, arg);
         }
      }

      /// <summary>Writes end to function debout.</summary>
      /// <param name="custom">The custom debout topic to write to.</param>
      /// <param name="methodName">Name of the method being debouted.</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void WriteFunctionEndCustom(string custom, string methodName)
      {
         if (IsCustomDeboutOn(custom))
         {
            WriteFunctionEnd(methodName);
         }
      }

      /// <summary>Writes exit debout for a method or function and returns the object that is being returned.</summary>
      /// <typeparam name="T">Type parameter for the return</typeparam>
      /// <param name="custom">The custom debout topic to write to.</param>
      /// <param name="methodName">Name of the method or function it is debouting.</param>
      /// <param name="returning">Item to return</param>
      /// <returns>The item this method is returning.</returns>
      /// <remarks>Debout allows one to debout the fact that it is returned, and returns the item as well. Example:
      /// 
      /// <code width="80%">
      /// return Trace.Instance.WriteFunctionReturning<string>("Execute", msg);
      /// </code>
      /// 
      /// </remarks>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public T WriteFunctionReturningCustom<T>(string custom, string methodName, T returning)
      {
         if (IsCustomDeboutOn(custom))
         {
            return WriteFunctionReturning<T>(methodName, returning);
         }
         else
         {
            return returning;
         }
      }

      /// <summary>Writes a line of asterisk debout at the start or end of a function to draw attention to it.</summary>
      /// <param name="name">Name of the method that is beginning or ending.</param>
      /// <param name="begins">True is the method is starting (false if ending).</param>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void WriteFunctionEnclosed(string name, bool begins)
      {
         // Twenty-five '=' characters on each side: "/===…=== Name ===…===\" at the start and
         // "\===…=== Name ===…===/" at the end, both at level 1.
         var stars = new String('=', 25);

         if (begins)
         {
            Write(1, "/{0} {1} {0}\\", stars, name);
         }
         else
         {
            Write(1, "\\{0} {1} {0}/", stars, name);
         }
      }
      #endregion

      /// <summary>A single message queued for the debout file.</summary>
      public struct DeboutMessage
      {
         /// <summary>Time the message was written.</summary>
         public DateTime TimeOfMessage;
         /// <summary>Severity of the message.</summary>
         public LogSeverityLevel Level;
         /// <summary>Message text.</summary>
         public string Message;
         /// <summary>Managed id of the writing thread.</summary>
         public int _ThreadId;
         /// <summary>Id of the writing process.</summary>
         public int ProcessId;
         /// <summary>Name of the writing process.</summary>
         public string ProcessName;

         /// <summary>Creates a debout message.</summary>
         /// <param name="level">Severity of the message.</param>
         /// <param name="message">Message text.</param>
         /// <param name="threadId">Managed id of the writing thread.</param>
         /// <param name="time">Time the message was written.</param>
         /// <param name="processName">Name of the writing process.</param>
         /// <param name="processId">Id of the writing process.</param>
         [MethodImpl(MethodImplOptions.NoInlining)]
         public DeboutMessage(LogSeverityLevel level, string message, int threadId, DateTime time, string processName, int processId)
         {
            Level = level;
            Message = message;
            _ThreadId = threadId;
            TimeOfMessage = time;
            ProcessName = processName;
            ProcessId = processId;
         }
      }

   }
}
