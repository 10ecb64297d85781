/*
 * Shares PromoTable instances by table id between callers, all access guarded by one lock.
 * GetOrCreateTable creates a table on first request and runs the caller's initializer on it.
 * ReleaseTable removes a check and drops the table once no checks remain.
 */
namespace Persistence
{
  using Sessions;
  using TelteBex;
  using System;
  using System.Collections.Generic;
  using System.Runtime.CompilerServices;
  using System.Threading;

  internal class TableCache
  {
    private object m_Lock;

    private Dictionary<int, PromoTable> m_Tables;

    private ILogWriter m_LogWriter;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public TableCache(ILogWriter logWriter)
    {
      m_Lock = new object();
      if (logWriter == null)
      {
        throw new ArgumentNullException("logWriter");
      }
      m_LogWriter = logWriter;
      m_Tables = new Dictionary<int, PromoTable>();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public PromoTable GetOrCreateTable(int tableId, Action<PromoTable> initTable)
    {
      PromoTable table;
      PromoTable result;
      object lockObject;
      // The lock is held while initTable runs, so a slow initializer blocks every other caller.
      Monitor.Enter(lockObject = m_Lock);
      try
      {
        if (!m_Tables.ContainsKey(tableId))
        {
          table = new PromoTable();
          // If initTable throws, the exception is logged and the partly initialized table is still
          // stored and returned.
          try
          {
            initTable(table);
          }
          catch (Exception ex)
          {
            m_LogWriter.WriteException("SplitCheckHelper.InitializeTable", ex, "InitializeTable", 40);
          }
          m_Tables[tableId] = table;
        }
        // A second call with the same tableId, for example 7, returns the stored instance and does
        // not run initTable.
        result = m_Tables[tableId];
      }
      finally
      {
        Monitor.Exit(lockObject);
      }
      return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ReleaseTable(int tableId, int checkId)
    {
      PromoTable table;
      object lockObject;
      Monitor.Enter(lockObject = m_Lock);
      try
      {
        table = null;
        // An unknown tableId is ignored.
        if (m_Tables.TryGetValue(tableId, out table))
        {
          table.RemoveCheck(checkId);
          // Emptiness counts only checks, so the table's coupons are dropped together with it.
          if (table.IsEmpty())
          {
            m_Tables.Remove(tableId);
          }
        }
      }
      finally
      {
        Monitor.Exit(lockObject);
      }
    }
  }
}
