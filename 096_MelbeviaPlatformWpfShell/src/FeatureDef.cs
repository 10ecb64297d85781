namespace Melbevia.Platform.WpfShell
{
  using System;
  
  /// <summary>
  /// Summary description for FeatureDef.
  /// </summary>
  [Obsolete("Should use AppFeature class instead")]
  public struct FeatureDef
  {
    /// <summary>
    /// Old feature shape with a Configurable flag; AppFeature keeps both Allowed and Configured
    /// instead.
    /// </summary>
    private string m_FeatureId;
    private string m_Description;
    private string m_TextId;
    private bool m_Configurable;

    /// <summary>
    /// Constructor
    /// </summary>
    public FeatureDef(string featureId, string desc, string textId, bool configurable)
    {
      m_FeatureId = featureId;
      m_Description = desc;
      m_TextId = textId;
      // Being a struct, every field must be assigned before the constructor returns.
      m_Configurable = configurable;
    }

    /// <summary>
    /// Gets or sets m_FeatureId.
    /// </summary>
    /// <value></value>
    public string FeatureId
    {
      get{return m_FeatureId;}
      set{m_FeatureId = value;}
    }

    /// <summary>
    /// Gets or sets m_Description.
    /// </summary>
    /// <value></value>
    public string Description
    {
      get{return m_Description;}
      set{m_Description = value;}
    }

    /// <summary>
    /// Gets or sets m_TextId.
    /// </summary>
    /// <value></value>
    public string TextId
    {
      get{return m_TextId;}
      set{m_TextId = value;}
    }

    /// <summary>
    /// True if the form can be included in the Security Maintenance
    /// form, false if it is not.
    /// </summary>
    /// <value></value>
    public bool Configurable
    {
      get{return m_Configurable;}
      set{m_Configurable = value;}
    }
  }
}
