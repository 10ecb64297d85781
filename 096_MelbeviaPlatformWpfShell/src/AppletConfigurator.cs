namespace Melbevia.Platform.WpfShell
{
  using System;
  using Melbevia.Platform.Configuration;
  using Melbevia.Platform.Logging;
  using Melbevia.Platform.Collections;
  using Melbevia.Platform.Xml;
  using System.Xml;
  
  /// <summary>
  /// Loads applet definitions from configuration classes in the named assemblies.
  /// </summary>
  public class AppletAssemblyConfigurator : AssemblyConfigurator
  {
    public AppletAssemblyConfigurator(params string[] assemblyNames)
      : base(typeof(IAppletManagerConfiguration), assemblyNames)
    {
    }
    
    /// <summary>
    /// Configures AppletManager from configuration class extending
    /// <see cref="AppletManagerConfiguration"/>
    /// </summary>
    /// <param name="configurable">AppletManager singleton.</param>
    public override void Configure(IConfigurable configurable)
    {
      // Only the AppletManager singleton is accepted; a null configurable throws a
      // NullReferenceException while the message is built.
      if(configurable as AppletManager == null)
      {
        throw new ConfigurationException("Expected {0}, got {1}",
          typeof(AppletManager), configurable.GetType());
      }

      base.Configure(configurable);
    }

    protected override void ConfigureFromObject(IConfigurable configurable, 
      object obj)
    {
      AppletManager appletManager = configurable as AppletManager;

      if(appletManager != null)
      {
        IAppletManagerConfiguration appletManagerConfiguration = 
          obj as IAppletManagerConfiguration;
        
        if(appletManagerConfiguration != null)
        {
          foreach(AppletConfig appletConfig in appletManagerConfiguration.GetApplets())
          {
            // Existing aliases are kept, so the first definition of an alias wins and later ones
            // are ignored silently.
            if(appletManager.Applets.Contains(appletConfig.AliasName) == false)
            {
              appletManager.Applets.Add(appletConfig.AliasName, appletConfig);
            }
          }
        }
      }    
    }
  }
  
  [Serializable]
  public class AppletConfig
  {
    private string m_Assembly = string.Empty;
    private string m_FullName = string.Empty;
    private string m_AliasName = string.Empty;
    private bool m_DelayLoad = false;
    private ParameterList m_Parameters;
    private string m_XamlFileName = string.Empty;
    private string m_XamlIdentifier = string.Empty;
    private AppletType m_AppletType;
    private bool m_IsOverridable = true;
    
    public AppletConfig(){}
    
    public AppletConfig(string aliasName, string assembly, string className)
    {
      m_Assembly = assembly;
      m_FullName = className;
      m_AliasName = aliasName;
      // This overload turns delay loading on by default, while the overload with an applet type
      // turns it off.
      m_DelayLoad = true;
    }
    
    public AppletConfig(string aliasName, string assembly, string className,
      bool delayLoad)
    {
      m_Assembly = assembly;
      m_FullName = className;
      m_AliasName = aliasName;
      m_DelayLoad = delayLoad;
    }
    
    public AppletConfig(string aliasName, string assembly, string className,
      bool delayLoad, string parameters)
    {
      m_Assembly = assembly;
      m_FullName = className;
      m_AliasName = aliasName;
      m_DelayLoad = delayLoad;
      
      if(parameters != null && parameters.Length > 0)
      {
        ParameterList paramList = new ParameterList();

        // Catch exceptions due to invalid xml in configuration parameters
        try
        {
          // Parameters are kept only when at least one was parsed; otherwise, or on bad XML, they
          // stay null.
          if(ParameterList.ParseXml(parameters, paramList) > 0)
          {
            m_Parameters = paramList;
          }
        }
        catch(Exception)
        {
        }
      }
    }
    
    #region public AppletConfig(string aliasName, string assembly, string className, string xamlFileName, string xamlIdentifier)
    /// <summary>
    /// Constructor for Applets to be loaded from Xaml resources
    /// </summary>
    /// <param name="aliasName">Name of the Applet</param>
    /// <param name="assembly">Assembly</param>
    /// <param name="className">Fully qualified Class Name. i.e. Namespace including Class</param>
    /// <param name="xamlFileName">Filename of the Xaml page to be loaded as an Applet</param>
    /// <param name="xamlIdentifier">Identifier for the Xaml page as specified within the Xaml</param>
    public AppletConfig(string aliasName, string assembly, string className,
      string xamlFileName, string xamlIdentifier)
    {
      m_Assembly = assembly;
      m_FullName = className;
      m_AliasName = aliasName;
      m_DelayLoad = true;
      m_XamlFileName = xamlFileName;
      m_XamlIdentifier = xamlIdentifier;
    }
    #endregion

    public AppletConfig(string aliasName, string assembly,
      string className, AppletType appletType)
    {
      m_Assembly = assembly;
      m_FullName = className;
      m_AliasName = aliasName;
      m_AppletType = appletType;
      m_DelayLoad = false;
    }
    
    /// <summary>
    /// Gets the Assembly
    /// </summary>
    /// <value>The assembly.</value>
    public string Assembly
    {
      get {return m_Assembly;}
      set {m_Assembly = value;}
    }
    
    /// <summary>
    /// Gets the name of the class including the fully qualified namespace e.g. MyNameSpace.MyClass
    /// </summary>
    /// <value>The name of the class.</value>
    public string FullName
    {
      get {return m_FullName;}
      set {m_FullName = value;}
    }
    
    /// <summary>
    /// Gets user-friendly applet name e.g. my_feature_name
    /// </summary>
    /// <value>The applet name.</value>
    public string AliasName
    {
      get{return m_AliasName;}
      set{m_AliasName = value;}
    }
    
    /// <summary>
    /// Gets a value indicating whether [delay load].
    /// </summary>
    /// <value><c>true</c> if [delay load]; otherwise, <c>false</c>.</value>
    public bool DelayLoad
    {
      get{return m_DelayLoad;}
      set{m_DelayLoad = value;}
    }
    
    /// <summary>
    /// Gets the default parameter values to use when activating.
    /// </summary>
    /// <value>The parameter collection.</value>
    public ParameterList Parameters
    {
      get{return m_Parameters;}
      set{m_Parameters = value;}
    }
    
    /// <summary>
    /// The xaml file name to load for the applet.
    /// </summary>
    public string XamlFileName
    {
      get {return m_XamlFileName;}
      set {m_XamlFileName = value;}
    }
    
    public string XamlIdentifier
    {
      get
      {
        return m_XamlIdentifier;
      }
      set
      {
        m_XamlIdentifier = value;
      }
    }
    
    
    public AppletType AppletType
    {
      get{return m_AppletType;}
      set{m_AppletType = value;}
    }
    
    public bool IsOverridable
    {
      get{return m_IsOverridable;}
      set{m_IsOverridable = value;}
    }
    
    public bool IsNonVisual
    {
      // True only when every bit of the flag is set in the applet type.
      get{return (m_AppletType & AppletType.NonVisual) == AppletType.NonVisual;}
    }
    
    public bool IsStateful
    {
      get{return (m_AppletType & AppletType.Stateful) == AppletType.Stateful;}
    }
  }
  
  /// <summary>
	/// Configures the applet manager from XML.
	/// </summary>
	public class AppletConfigurator : XmlConfigurator
	{
    // The singleton log
    private static ILogger m_Log = LoggingFactory.GetLogger( typeof( AppletConfigurator ) );
    
    /// <summary>
    /// Creates a new instance of <see cref="AppletConfigurator"/>.
    /// </summary>
    /// <param name="xml">XML to configure the applet manager with.</param>
    public AppletConfigurator(string xml) : base(xml)
    {
    }

    /// <summary>
    /// Configures <see cref="IAppletManager"/> from XML.
    /// </summary>
    /// <param name="configurable"></param>
    public override void Configure(IConfigurable configurable)
    {
      IAppletManager appletManager = configurable as IAppletManager;
      
      if(appletManager == null)
      {
        throw new ConfigurationException("Expected {0}, got {1}",
          typeof(IAppletManager), configurable.GetType());
      }
      
      base.Configure(configurable);

      XmlNodeList appletNodes = Xml.SelectNodes("//Applets/Applet");

      // Clears all applets already present, including ones added from assemblies, before reading
      // the XML.
      appletManager.Applets.Clear();

      // When no Applet nodes exist, the manager is left empty.
      if(appletNodes.Count > 0)
      {
        foreach(XmlNode appletNode in appletNodes)
        {
          // Add this AppletConfig to the collection
          AppletConfig appletConfig = new AppletConfig();

          appletConfig.Assembly = XmlHelper.FindNodeValue(appletNode, 
            "Assembly");
          appletConfig.FullName = XmlHelper.FindNodeValue(
            appletNode, "Name");
          string mappingKey = XmlHelper.FindNodeValue(
            appletNode, "MappingKey");
          if (mappingKey.Length > 0)
            m_Log.Info("mappingkey element is no longer required. remove mappingkey {0} element from .config", mappingKey);
          appletConfig.AliasName = XmlHelper.FindNodeValue(
            appletNode, "Alias");
          // Only the exact text "True" enables a flag; "true" or a missing value gives false.
          appletConfig.DelayLoad = 
            XmlHelper.FindNodeValue(appletNode, "DelayLoad") == "True";
          appletConfig.XamlFileName = XmlHelper.FindNodeValue(appletNode, "XamlFileName");
          appletConfig.XamlIdentifier = XmlHelper.FindNodeValue(appletNode, "XamlIdentifier");
          
          // A missing IsOverridable reads as false here, though new AppletConfig objects default
          // to true.
          appletConfig.IsOverridable = XmlHelper.FindNodeValue(appletNode, "IsOverridable") == "True";
          
          string appletType = XmlHelper.FindNodeValue(appletNode, "AppletType");
          
          // An unknown or empty applet type leaves the default value instead of throwing.
          if(Enum.IsDefined(typeof(AppletType), appletType.Trim()) == true)
          {
            appletConfig.AppletType = 
              (AppletType)Enum.Parse(typeof(AppletType), appletType.Trim());
          }
          
          ParameterList paramList = new ParameterList();

          // Catch exceptions due to invalid xml in configuration parameters
          try
          {
            // Bad parameter XML is swallowed, leaving Parameters null for this applet.
            if(ParameterList.ParseXml(appletNode, paramList) > 0)
            {
              appletConfig.Parameters = paramList;
            }
          }
          catch(Exception)
          {
          }

          // Add if it doesn't already exist.
          if(appletManager.Applets.Contains(appletConfig.AliasName) == false)
          {
            appletManager.Applets.Add(appletConfig.AliasName, appletConfig);
          }
        }
      }
    }
	}
}
