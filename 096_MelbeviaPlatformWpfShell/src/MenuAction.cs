/*
 * Base for menu actions that keeps a feature id; subclasses implement Invoke.
 */
namespace Melbevia.Platform.WpfShell
{
    public abstract class MenuAction : IMenuAction
    {
        private string m_FeatureId;

        #region Abstract Methods
        public abstract void Invoke(object sender, IShell shell);
        #endregion

        #region Public Members
        /// <summary>
        /// Both menu configurators call a public constructor taking a single string with the item's
        /// FeatureId, so subclasses must declare one.
        /// </summary>
        public MenuAction(string featureId)
        {
            m_FeatureId = featureId;
        }
        #endregion

        #region Public Properties
        public string FeatureId
        {
            get { return m_FeatureId; }
        }     
        #endregion
    }
}
