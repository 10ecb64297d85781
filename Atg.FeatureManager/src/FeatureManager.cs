using System.Collections.Generic;

namespace Atg.FeatureManager
{
    /// <summary>Features a build can switch on (062 asks for DEVELOPMENT).</summary>
    public enum Features
    {
        DEVELOPMENT
    }

    /// <summary>
    /// The features switched on in this build. Which ones a shipped build had is not in the tree:
    /// none are on, so code guarded by a feature stays off.
    /// </summary>
    public class FeatureManager
    {
        private static readonly FeatureManager _instance = new FeatureManager();

        private readonly HashSet<Features> _enabled = new HashSet<Features>();

        public static FeatureManager Instance
        {
            get { return _instance; }
        }

        public bool HasFeature(Features feature)
        {
            return _enabled.Contains(feature);
        }
    }
}
