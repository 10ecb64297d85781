/*
 * Polls a remote host for customers on a background thread and passes each result to a
 * CustomerList through a Dispatcher, so UpdateCustomers runs on the dispatcher's thread. Start
 * launches the loop, and Stop only clears a flag, so the loop ends after its current fetch and
 * sleep.
 */
using System;
using System.Threading;
using System.Windows.Threading;
using Logging;

namespace TalvaTor
{
  public class CustomerListUpdater
  {
    private static int UPDATE_INTERVAL_MILLIS = 5000;
    private Thread      m_Thread;
    private IRemoteHost m_Host;
    public  CustomerList m_CustomerList;
    private Dispatcher  m_Dispatcher;
    private bool        m_KeepRunning;

    public CustomerListUpdater( IRemoteHost server, CustomerList customerList, Dispatcher dispatcher)
    {
      m_KeepRunning = true;
      // The thread is created once, so a second Start throws, and that exception is logged.
      m_Thread = new Thread(MainLoop);
      m_Host   = server;
      m_CustomerList = customerList;
      m_Dispatcher   = dispatcher;
    }

    public void Start()
    {
      try
      {
        m_KeepRunning = true;
        m_Thread.Start();
      }
      catch (Exception ex)
      {
        LogProvider.GetLogWriter().WriteException("CustomerListUpdater.Start", ex);
      }
    }

    public void Stop()
    {
      try
      {
        m_KeepRunning = false;
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Continuously updates customer list on the UI thread
    /// at the rate of UPDATE_INTERVAL_MILLIS
    /// </summary>
    private void MainLoop()
    {
      LogProvider.GetLogWriter().WriteFunctionStart("CustomerListUpdater.MainLoop");

      while (m_KeepRunning)
      {
        try
        {
          var customers = m_Host.GetCustomers();

          LogProvider.GetLogWriter().WriteCustom("CustomerListUpdater.MainLoop", string.Format("retrieved {0} customers", customers.Count));

          Action updateAction = () =>
                                  {
                                    m_CustomerList.UpdateCustomers(customers);
                                  };

          // Invoke blocks until the update has finished on the dispatcher thread.
          m_Dispatcher.Invoke(updateAction);

          Thread.Sleep(UPDATE_INTERVAL_MILLIS);
        }
        catch (Exception ex)
        {
          // A failed fetch or update skips the sleep, so the loop retries at once.
          LogProvider.GetLogWriter().WriteException("CustomerListUpdater.MainLoop", ex);
        }
      }
    }
  }
}
