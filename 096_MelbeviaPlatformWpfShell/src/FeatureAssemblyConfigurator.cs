/*
 * Fills the FeatureManager from configuration objects in the named assemblies. The base class is
 * given IFeatureManagerConfiguration as the type to look for, and each object it hands to
 * ConfigureFromObject contributes its features one by one.
 */
namespace Melbevia.Platform.WpfShell
{
  using Melbevia.Platform.Configuration;

  public class FeatureAssemblyConfigurator : AssemblyConfigurator
  {
    public FeatureAssemblyConfigurator(params string[] assemblyNames)
      : base(typeof(IFeatureManagerConfiguration), assemblyNames)
    {
    }
    
    /// <summary>
    /// Configures FeatureManager from configuration class extending
    /// <see cref="FeatureManagerConfiguration"/>
    /// </summary>
    /// <param name="configurable">FeatureManager singleton.</param>
    public override void Configure(IConfigurable configurable)
    {
      // Any configurable other than FeatureManager is rejected before the base class does any
      // work.
      if(configurable as FeatureManager == null)
      {
        throw new ConfigurationException("Expected {0}, got {1}",
          typeof(FeatureManager), configurable.GetType());
      }

      base.Configure(configurable);
    }

    protected override void ConfigureFromObject(IConfigurable configurable, 
      object obj)
    {
      FeatureManager featureManager = configurable as FeatureManager;

      if(featureManager != null)
      {
        IFeatureManagerConfiguration featureManagerConfiguration = 
          obj as IFeatureManagerConfiguration;

        // An object that does not implement the configuration interface is skipped without error.
        if(featureManagerConfiguration != null)
        {
          foreach(AppFeature featureDef in featureManagerConfiguration.GetFeatures())
          {
            // AddFeature keeps the first feature for an id and logs an error for later duplicates.
            featureManager.AddFeature(featureDef);
          }
        }
      }    
    }
  }
}
