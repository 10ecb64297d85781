using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using Melbevia.Platform.Configuration;

namespace Melbevia.Platform.Logging
{
	/// <summary>
	/// TRACE is (1&lt;&lt;7)-1 = 127, which sets every bit up to and including STD (64) and
	/// IMPORTANT (1).
	/// </summary>
	public enum LoggingLevel
	{
		IMPORTANT = 1,
		STD		  = ( 1 << 6 ),
		TRACE     = ( 1 << 7 ) - 1
	}

	public class LoggingFactory
	{
    private static bool s_LoggingEnabled;
    private static ILoggingProvider s_LoggingProvider;

    private static readonly string s_DefaultProviderAssembly;
    private static readonly string s_DefaultProviderType;


    static LoggingFactory()
    {
      // The default provider assembly gets ", Version=" plus this assembly's version appended, so
      // it loads the build that matches this library.
      s_DefaultProviderAssembly = "Melbevia.Platform.Logging.Log4Net";
      s_DefaultProviderType = "Melbevia.Platform.Logging.Log4Net.Log4NetLoggingProvider";
      s_DefaultProviderAssembly += String.Format(", Version={0}",
         (Assembly.GetExecutingAssembly().GetName().Version.ToString()));
    }

    private static ILoggingProvider GetLoggingProvider()
    {
      return GetLoggingProvider(s_DefaultProviderAssembly, s_DefaultProviderType);
    }

    /// <summary>
    /// Only the first call loads anything; later calls return the cached provider whatever names
    /// they are given, until ShutdownLogging clears it.
    /// </summary>
    private static ILoggingProvider GetLoggingProvider(string assemblyName, string typeName)
    {
      if (s_LoggingProvider == null)
      {
        // Assembly.Load is outside the try, so a missing assembly propagates to the caller instead
        // of reaching the retry.
        Assembly assembly = Assembly.Load(assemblyName);
        try
        {
          s_LoggingProvider = (ILoggingProvider)assembly.CreateInstance(typeName);
        }
        catch (InvalidCastException)
        {
          // version is not set, try appending the current assembly version, if not set
          if (!(assemblyName.ToLower().Contains("version=")))
          {
            assemblyName += String.Format(", Version={0}",
                (Assembly.GetExecutingAssembly().GetName().Version.ToString()));
            assembly = Assembly.Load(assemblyName);
            s_LoggingProvider = (ILoggingProvider)assembly.CreateInstance(typeName);
          }
        }
      }
      return s_LoggingProvider;
    }

    /// <summary>
    /// Initialize the default logging provider
    /// </summary>
    /// <returns></returns>
    public static bool InitializeLogging()
    {
      bool loggingInitialized = true;
      // Once logging is enabled, later calls return true without loading or initializing anything
      // again.
      if (!s_LoggingEnabled)
      {
        loggingInitialized = InitializeLogging(s_DefaultProviderAssembly, s_DefaultProviderType);
        s_LoggingEnabled = loggingInitialized;
      }
      return loggingInitialized;
    }

    /// <summary>
    /// Initialize using specific logging provider
    /// </summary>
    /// <param name="assemblyName"></param>
    /// <param name="providerName"></param>
    /// <returns></returns>
    public static bool InitializeLogging(string assemblyName, string providerName)
    {
      GetLoggingProvider(assemblyName, providerName);

      // The cached field is tested rather than p; the two are the same object because
      // GetLoggingProvider returns the cached provider.
      if (s_LoggingProvider != null)
      {
        bool loggingInitialized = true;
        if (!s_LoggingEnabled)
        {
          loggingInitialized = s_LoggingProvider.InitializeLogging();
          s_LoggingEnabled = loggingInitialized;
        }
        return loggingInitialized;
      }
      else
      {
        throw new LoggingException("Logging provider {0}, {1} not found.", assemblyName, providerName);
      }
    }

    /// <summary>
    /// Initialize logging with a specific logging provider, with a configuration.
    /// </summary>
    /// <param name="assemblyName"></param>
    /// <param name="providerName"></param>
    /// <param name="config"></param>
    /// <returns></returns>
    public static bool InitializeLogging(string assemblyName, string providerName, IConfigurator config)
    {
      GetLoggingProvider(assemblyName, providerName);

      if (s_LoggingProvider != null)
      {
        bool loggingInitialized = true;
        if (!s_LoggingEnabled)
        {
          loggingInitialized = s_LoggingProvider.InitializeLogging(config);
          s_LoggingEnabled = loggingInitialized;
        }
        return loggingInitialized;
      }
      else
      {
        throw new LoggingException("Logging provider {0}, {1} not found.", assemblyName, providerName);
      }
    }

    /// <summary>
    /// Used in cases of shared library usage where the appdomain usage
    /// or multiple apps doesnt allow single instance availability of the
    /// library. Only used in unusual situations
    /// </summary>
    /// <param name="alreadyInitialized"></param>
    public static void SharedInitialization(bool alreadyInitialized)
    {
      // Only sets the enabled flag; no provider is loaded, so the message methods stay no-ops
      // until a provider exists.
      s_LoggingEnabled = alreadyInitialized;
    }

    /// <summary>
    /// Shutdown logging
    /// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
    public static void ShutdownLogging()
    {
      // The flag is cleared first so a later InitializeLogging reloads a provider instead of
      // reporting success with none loaded.
      s_LoggingEnabled = false;

      if (s_LoggingProvider != null)
      {
        s_LoggingProvider.Shutdown();
        s_LoggingProvider = null;
      }
    }

    /// <summary>
    /// Log an info message
    /// </summary>
    /// <param name="moduleName"></param>
    /// <param name="detailLevel"></param>
    /// <param name="messageId"></param>
    /// <param name="messageText"></param>
    /// <param name="args"></param>
		[MethodImpl(MethodImplOptions.Synchronized)]
    public static void InfoMessage(string moduleName, LoggingLevel detailLevel, int messageId, string messageText, object[] args)
    {
		if (s_LoggingProvider != null)
		{
			s_LoggingProvider.InfoMessage(moduleName, detailLevel, messageId, messageText, args);
		}
    }

    /// <summary>
    /// Log a warning message
    /// </summary>
    /// <param name="moduleName"></param>
    /// <param name="detailLevel"></param>
    /// <param name="messageId"></param>
    /// <param name="messageText"></param>
    /// <param name="args"></param>
		[MethodImpl(MethodImplOptions.Synchronized)]
    public static void WarningMessage(string moduleName, LoggingLevel detailLevel, int messageId, string messageText, object[] args)
    {
		if (s_LoggingProvider != null)
		{
			s_LoggingProvider.WarningMessage(moduleName, detailLevel, messageId, messageText, args);
		}
    }
    
    /// <summary>
    /// Log an error message
    /// </summary>
    /// <param name="moduleName"></param>
    /// <param name="detailLevel"></param>
    /// <param name="messageId"></param>
    /// <param name="messageText"></param>
    /// <param name="args"></param>
		[MethodImpl(MethodImplOptions.Synchronized)]
    public static void ErrorMessage(string moduleName, LoggingLevel detailLevel, int messageId, string messageText, object[] args)
    {
		if (s_LoggingProvider != null)
		{
			s_LoggingProvider.ErrorMessage(moduleName, detailLevel, messageId, messageText, args);
		}
    }
    
    /// <summary>
    /// Log a debug message
    /// </summary>
    /// <param name="moduleName"></param>
    /// <param name="detailLevel"></param>
    /// <param name="messageId"></param>
    /// <param name="messageText"></param>
    /// <param name="args"></param>
		[MethodImpl(MethodImplOptions.Synchronized)]
    public static void DebugMessage(string moduleName, LoggingLevel detailLevel, int messageId, string messageText, object[] args)
    {
		if (s_LoggingProvider != null)
		{
			s_LoggingProvider.DebugMessage(moduleName, detailLevel, messageId, messageText, args);
		}
    }

    /// <summary>
    /// Get a logger by name
    /// </summary>
    /// <param name="moduleName"></param>
    /// <returns></returns>
    public static ILogger GetLogger(string moduleName)
    {
      // Loads the default provider on demand. A provider that fails to load or create causes an
      // exception or null here instead of a null logger.
      return GetLoggingProvider().GetLogger(moduleName);
    }

    /// <summary>
    /// Get a logger and name it with the declaring type for the current
    /// frame.
    /// </summary>
    /// <returns></returns>
    public static ILogger GetLogger()
    {
      // Name it with the current class
      string callerTypeName = "UNKNOWN";
      try
      {
        // Skipping one frame names the logger after the caller's declaring type rather than
        // LoggingFactory.
        StackTrace st = new StackTrace(1, false);
        if (st.FrameCount > 0)
        {
          callerTypeName = st.GetFrame(0).GetMethod().DeclaringType.Name;
        }
      } 
      catch (System.Security.SecurityException)
      {
        // SWALLOWED
      }
      return GetLogger(callerTypeName);
    }

    public static ILogger GetLogger(System.Type module)
    {
      return GetLoggingProvider().GetLogger(module.Name);
    }
    /// <summary>
    /// Format the message - return the id and message text.
    /// </summary>
    /// <param name="messageId"></param>
    /// <param name="messageText"></param>
    /// <param name="args"></param>
    /// <returns></returns>
    public static string FormatLoggingMessage(int messageId, string messageText, object[] args)
    {
      // Example: id 12, "Opened {0}" with args {"a.txt"} gives "(12) Opened a.txt".
      string msgText = "(" + messageId.ToString() + ") ";

      if (args != null)
      {
        // Use string format if possible
        try
        {
          msgText = msgText + string.Format(messageText, args);
        } 
        catch (FormatException)
        {
          // On a bad format the "(id)" prefix is dropped and the raw text gets a marker appended.
          msgText = messageText + " [FORMATTING ERROR]";
        }
      } 
      else 
      {
        msgText = msgText + messageText;
      }
      return msgText;
    }

    /// <summary>
    /// Is logging enabled for current appDomain
    /// </summary>
    public static bool LoggingEnabled
    {
      get { return s_LoggingEnabled; }
    }

	}
}
