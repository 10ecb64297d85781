namespace Melbevia.Platform.WpfShell
{
  using System;
  using System.Collections;

  using Melbevia.Platform.Configuration;
  using Melbevia.Platform.Collections;
  using Melbevia.Platform.Logging;

  /// <summary>
  /// Summary description for FeatureManager.
  /// </summary>
  public class FeatureManager : IConfigurable, IFeatureManager
  {
    /// <summary>
    /// Constructor
    /// </summary>
    private FeatureManager()
    {
      m_Features = new Hashtable();
      m_FilteredFeatures = new ArrayList();
    }

    #region public Hashtable Features
    /// <summary>
    /// Gets the features managed by this class.
    /// </summary>
    public Hashtable Features
    {
      get { return m_Features; }
    }
    #endregion

    #region public void AddFeature(AppFeature feature)
    /// <summary>
    /// Adds the given feature to the list of features stored in this class.
    /// Duplicates are logged and ignored.
    /// </summary>
    public void AddFeature(AppFeature feature)
    {
      // A null FeatureId throws here; ids are case-sensitive keys.
      if (m_Features.Contains(feature.FeatureId.ToString()) == false)
      {
        m_Features.Add(feature.FeatureId.ToString(), feature);
      }
      else
      {
        LoggingFactory.GetLogger().Error("Feature {0} has beed added multiple times!", feature.FeatureId);
      }
    }
    #endregion

    #region public string[] FilteredFeatures
    /// <summary>
    /// Sets the list of features filtered out of security. If empty no features are filtered.
    /// </summary>
    public string[] FilteredFeatures
    {
      set
      {
        // Setting null or an empty array clears the filter, so every feature counts as included.
        m_FilteredFeatures.Clear();

        if (value != null)
        {
          m_FilteredFeatures.AddRange(value);
        }
      }
    }
    #endregion
    
    /// <summary>
    /// Gets or sets the last featureId.
    /// </summary>
    /// <value></value>
    public string LastFeatureId
    {
      get {return m_LastFeatureId;}
      set {m_LastFeatureId = value;}
    }

    #region public bool IsFeatureDefined(string featureId)
    /// <summary>
    /// Determines whether the specified feature id is configured for use.
    /// </summary>
    /// <param name="featureId">The feature id.</param>
    /// <returns>
    /// <c>true</c> if the feature id is configured for use; otherwise, <c>false</c>.
    /// </returns>
    public bool IsFeatureDefined(string featureId)
    {
      // An unknown id gives null from the Hashtable rather than throwing.
      AppFeature feature = (AppFeature) m_Features[featureId];

      if (feature != null)
      {
        return IsFeatureDefined(feature);
      }

      return false;
    }

    private bool IsFeatureDefined(AppFeature feature)
    {
      // Defined means the feature is both registered and marked Configured.
      return (feature != null && feature.Configured);
    }
    #endregion
    
    #region public AppFeature FindFeature(string featureId)
    /// <summary>
    /// Finds an AppFeature.
    /// </summary>
    /// <param name="featureId">The feature id.</param>
    /// <returns></returns>
    public AppFeature FindFeature(string featureId)
    {
      return (AppFeature)m_Features[featureId];
    }
    #endregion

    /// <summary>
    /// Populates this list of features.
    /// </summary>
    /// <param name="featureList"></param>
    public void PopulateFeatureList(AppFeature[] featureList)
    {
      foreach(AppFeature feature in featureList)
      {
        AddFeature(feature);
      }
    }

    /// <summary>
    /// Determines whether specified feature is included in the feature filter.
    /// </summary>
    /// <param name="feature">The feature.</param>
    /// <returns><c>true</c> if the specified feature is included in filter otherwise, <c>false</c>.</returns>
    public bool IsFeatureIncludedInFilter(AppFeature feature)
    {
      bool isIncluded = false;

      // No filter means no restriction: every feature is included.
      if (m_FilteredFeatures == null)
      {
        isIncluded = true;
      }
      else if (m_FilteredFeatures.Count == 0)
      {
        isIncluded = true;
      }
      else
      {
        isIncluded = m_FilteredFeatures.Contains(feature.FeatureId.ToString());
      }

      return isIncluded;
    }

    #region public UpdateConfiguredFeatures
    public void UpdateConfiguredFeatures(ArrayListString configuredFeatures)
    {
      AppFeature feature;

      // Marks only; features missing from the list are never reset to unconfigured, and unknown
      // ids are skipped.
      foreach (string id in configuredFeatures)
      {
        feature = FindFeature(id);

        if( feature != null)
        {
          feature.Configured = true;
        }
      }
    }
    #endregion

    // Members
    private Hashtable m_Features;
    private ArrayList m_FilteredFeatures;
    private string m_LastFeatureId;
  
    /// <summary>
    /// Public static field, so it can be reassigned; callers read the shared instance through it.
    /// </summary>
    public static FeatureManager Instance = new FeatureManager();  
  }
}
