/*
 * Keeps a remoting connection to the loyalty request processor on port 8899 and republishes its
 * offline and online events. Call the constructor, then Initialize, which creates the connection,
 * attaches the handlers and starts monitoring. When the connection comes back online, InitEntities
 * takes the remote processor and calls Connect on it. BackOnline is raised only if that works.
 * When the connection goes offline, the stored processor is cleared before WentOffline is raised,
 * so GetProcessor returns null while offline.
 */
namespace LoyaltyProcessing
{
  using TelteBex;
  using DaltaDex;
  using RemoteConnection;
  using KeypadScreen;
  using System;
  using System.Runtime.CompilerServices;

  internal class LoyaltyProcessorProvider : IRemoteConnection
  {
    private RemotingConnection<ILoyaltyRequestProcessor> m_Connection;

    private ILogWriter m_LogWriter;

    private IKeypadScreen m_KeypadScreen;

    private int m_TerminalNumber;

    private ILoyaltyRequestProcessor m_Processor;

    public event RemotingConnection<ILoyaltyRequestProcessor>.WentOfflineEventHandler WentOffline;

    public event RemotingConnection<ILoyaltyRequestProcessor>.BackOnlineEventHandler BackOnline;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ILoyaltyRequestProcessor GetProcessor()
    {
      return m_Processor;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetProcessor(ILoyaltyRequestProcessor processor)
    {
      m_Processor = processor;
    }

    public bool IsConnected { get; private set; }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsOnline()
    {
      try
      {
        // Stays false before Initialize, and also if reading Online throws.
        return m_Connection != null && m_Connection.Online;
      }
      catch
      {
        return false;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public LoyaltyProcessorProvider(IKeypadScreen keypadScreen, ILogWriter debout)
    {
      if (debout == null)
      {
        throw new ArgumentNullException("debout");
      }
      m_LogWriter = debout;
      m_KeypadScreen = keypadScreen;
      m_TerminalNumber = keypadScreen.GetTerminalNumber();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Initialize()
    {
      m_LogWriter.WriteFunctionStart("LoyaltyProcessorProvider.Initialize", new object[0]);
      try
      {
        // If this throws, the exception is logged and m_Connection stays null, so IsOnline reports
        // false.
        m_Connection = new RemotingConnection<ILoyaltyRequestProcessor>("DaltaDex.GivexLoyaltyRequestProcessor.rem", 8899, m_LogWriter);
        m_Connection.WentOffline += new RemotingConnection<ILoyaltyRequestProcessor>.WentOfflineEventHandler(OnConnectionWentOffline);
        m_Connection.BackOnline += new RemotingConnection<ILoyaltyRequestProcessor>.BackOnlineEventHandler(OnConnectionBackOnline);
        // The handlers are attached before monitoring starts.
        m_Connection.StartMonitor();
      }
      catch (Exception ex)
      {
        m_LogWriter.WriteException("LoyaltyProcessorProvider.Initialize", ex, "Initialize", 86);
      }
      m_LogWriter.WriteFunctionEnd("LoyaltyProcessorProvider.Initialize");
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool InitEntities()
    {
      // An existing processor is reused and Connect is not called again.
      if (GetProcessor() == null)
      {
        m_LogWriter.Write("Using LoyaltyRequestProcessor on terminal {0}", new object[1] { m_Connection.ServerAddress });
        try
        {
          if (!m_Connection.Online)
          {
            m_LogWriter.Write("LoyaltyRequestProcessor is not on-line");
            return false;
          }
          SetProcessor(m_Connection.Remote);
          // Registers with the provider name "Givex", the same name
          // GivexMessageCodec.GetProviderName returns.
          GetProcessor().Connect("Givex", -1);
        }
        catch (Exception ex)
        {
          m_LogWriter.WriteException("InitEntities() threw while trying to connect to LoyaltyRequestProcessor", ex, "InitEntities", 109);
          // Clearing the processor lets the next back-online event retry the connection.
          SetProcessor(null);
          return false;
        }
      }
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnConnectionBackOnline(object sender)
    {
      m_LogWriter.WriteFunctionStart("LoyaltyProcessorProvider.OnConnectionBackOnline", new object[0]);
      try
      {
        // Subscribers hear BackOnline only after Connect succeeded, so they can use GetProcessor
        // right away.
        if (InitEntities() && BackOnline != null)
        {
          BackOnline(sender);
        }
      }
      catch (Exception ex)
      {
        // An exception thrown by a BackOnline subscriber is also caught and logged here.
        m_LogWriter.WriteException("LoyaltyProcessorProvider.OnConnectionBackOnline", ex, "OnConnectionBackOnline", 130);
      }
      m_LogWriter.WriteFunctionEnd("LoyaltyProcessorProvider.OnConnectionBackOnline");
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnConnectionWentOffline(object sender)
    {
      m_LogWriter.WriteFunctionStart("LoyaltyProcessorProvider.OnConnectionWentOffline", new object[0]);
      try
      {
        // Cleared first, so a WentOffline handler that calls GetProcessor gets null.
        SetProcessor(null);
        if (WentOffline != null)
        {
          WentOffline(sender);
        }
      }
      catch (Exception ex)
      {
        m_LogWriter.WriteException("LoyaltyProcessorProvider.OnConnectionWentOffline", ex, "OnConnectionWentOffline", 151);
      }
      m_LogWriter.WriteFunctionEnd("LoyaltyProcessorProvider.OnConnectionWentOffline");
    }
  }
}
