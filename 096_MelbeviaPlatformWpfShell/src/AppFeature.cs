namespace Melbevia.Platform.WpfShell
{
  /// <summary>
  /// Describes one securable feature; a new instance is allowed and not yet configured until
  /// security data marks it.
  /// </summary>
  public class AppFeature
  {
    private string m_FeatureId = string.Empty;
    private string m_Description = string.Empty;
    private string m_FormAliasName = string.Empty;
    private string m_TextId = string.Empty;
    private string m_ParentFeatureId = string.Empty;
    private bool m_Allowed;
    private bool m_Configured;
    private FeatureVisibility m_FeatureVisibility = FeatureVisibility.OperatorSecurity;
    
    public AppFeature()
    {
      m_Description = "";
      m_FormAliasName = "";
      // New features start allowed, so a feature with no security data is not blocked.
      m_Allowed = true;
      m_Configured = false;
    }
    
    /// <summary>
    /// Unlike the parameterless constructor, this stores the given strings as passed, so null
    /// arguments stay null.
    /// </summary>
    public AppFeature(string featureId, string desc, string appletAlias, string textId, 
      string parentFeature, FeatureVisibility featureVisibility)
    {
      m_FeatureId = featureId;
      m_Description = desc;
      m_FormAliasName = appletAlias;
      m_TextId =  textId;
      m_ParentFeatureId = parentFeature;
      m_Allowed = true;
      m_Configured = false;
      m_FeatureVisibility = featureVisibility;
    }
    
    /// <summary>
    /// Gets or sets the feature id.
    /// </summary>
    /// <value>The feature id.</value>
    public string FeatureId
    {
      get { return m_FeatureId; }
      set{m_FeatureId = value;}
    }
    
    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    /// <value>The description.</value>
    public string Description
    {
      get { return m_Description; }
      set{m_Description = value;}
    }
    
    /// <summary>
    /// Gets or sets the name of the form alias.
    /// </summary>
    /// <value>The name of the form alias.</value>
    public string FormAliasName
    {
      get { return m_FormAliasName; }
      set{m_FormAliasName = value;}
    }
    
    /// <summary>
    /// Gets or sets the text id.
    /// </summary>
    /// <value>The text id.</value>
    public string TextId
    {
      get { return m_TextId; }
      set{m_TextId = value;}
    }
    
    /// <summary>
    /// Gets or sets the parent feature id.
    /// </summary>
    /// <value>The parent feature id.</value>
    public string ParentFeatureId
    {
      get { return m_ParentFeatureId; }
      set{m_ParentFeatureId = value;}
    }
    
    /// <summary>
    /// True if the feature is allowed.
    /// </summary>
    /// <value>The allowed.</value>
    public bool Allowed
    {
      get { return m_Allowed; }
      set{m_Allowed = value;}
    }
    
    /// <summary>
    /// True if the feature has configured security.
    /// </summary>
    /// <value>The configured.</value>
    public bool Configured
    {
      get { return m_Configured; }
      set{m_Configured = value;}
    }
    
    /// <summary>
    /// Gets or sets feature visibility.
    /// </summary>
    /// <value>The feature visibility <see cref="FeatureVisibility"/> enum value.</value>
    public FeatureVisibility Visibility
    {
      get { return m_FeatureVisibility; }
      set{m_FeatureVisibility = value;}
    }
    
    public override string ToString()
    {
      // Throws if FeatureId was set to null.
      return m_FeatureId.ToString();
    }
  }
}
