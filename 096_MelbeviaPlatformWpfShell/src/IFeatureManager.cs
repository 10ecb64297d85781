using System.Collections;
using Melbevia.Platform.Collections;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// IFeatureManager defines an interface to manage a list of AppFeature object.
	/// </summary>
	public interface IFeatureManager
	{
		/// <summary>
		/// Gets the list of feature objects.
		/// </summary>
		Hashtable Features { get; }
		
		/// <summary>
		/// Add a new feature object to the list.
		/// </summary>
		/// <param name="feature">The AppFeature object to add to the collection</param>
		void AddFeature( AppFeature feature );

		/// <summary> 
		/// Set an array of Feature Guids that
		/// are to be used as the 'active' features of this 
		/// FeatureManager. It's used for filtering out 
		/// features.  Usually by a FeatureFilterConfig.  
		/// </summary>
		string[] FilteredFeatures  { set; }

		/// <summary>
		/// Gets or sets the most recently used feature id.
		/// </summary>
		string LastFeatureId { get; set; }

		/// <summary>
		/// Indicates whether the given string is a valid feature id.
		/// </summary>
		/// <param name="featureId">A feature id.</param>
		/// <returns>True or false.</returns>
		bool IsFeatureDefined( string featureId );

		/// <summary>
		/// Locates the AppFeature in the FeatureManager's Dictionary.
		/// used by IShell's OnShowApplet method.
		/// </summary>
		/// <param name="featureId">The string representation of the Feature Guid.</param>
		/// <returns>AppFeature</returns>
		AppFeature FindFeature( string featureId );
		
		/// <summary>
		/// Clears the feature list and replaces it with the list of features passed in.
		/// </summary>
		/// <param name="featureList">List of AppFeature objects.</param>
		void PopulateFeatureList( AppFeature[] featureList );

		/// <summary>
		/// Determines if a feature is included in the list of available features.
		/// </summary>
		/// <param name="feature">A feature object.</param>
		/// <returns>True or false.</returns>
		bool IsFeatureIncludedInFilter( AppFeature feature );

		/// <summary>
		/// Use this method to limit the number of features in the current FeatureManager.
		/// </summary>
		/// <param name="configuredFeatures">A string array of features ids.</param>
		void UpdateConfiguredFeatures(ArrayListString configuredFeatures);
	}
}
