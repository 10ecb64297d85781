namespace Melbevia.Platform.WpfShell
{
    /// <summary>
    /// Used to track entries in the TaskManager feature stack. 
    /// </summary>
    public class FormFeatureInstance
    {
        /// <summary>
        /// Fixed at construction; no setter exists, so the hash stays stable while the instance
        /// sits in a list.
        /// </summary>
        private int    m_MonikerId;
        private string m_FeatureId;

        /// <summary>
        /// Constructs a FormFeatureInstance object specifying both
        /// Moniker (int) and FeatureId.
        /// </summary>
        /// <param name="monikerId">Form instance moniker.</param>
        /// <param name="featureId">AppFeature instance.</param>
        public FormFeatureInstance( int monikerId, string featureId )
        {
            m_MonikerId = monikerId;
            m_FeatureId = featureId;
        }

        /// <summary>
        ///  Function Name	: Equals
        /// 
        ///  Function Purpose: Used by List's Contains method to determine whether or 
        ///					 not the passed in parameter is equal to an item in the list
        /// 
        ///  Parameters		: parm-1 -> object,  the object that it will be compared to.
        ///				    
        /// 
        ///  Return Value		: bool; true if they are the same object type & have the same
        ///					  Moniker. Otherwise false.
        /// </summary>
        public override bool Equals( object obj )
        {
            // Any FormFeatureInstance with the same moniker matches, whatever its FeatureId; a
            // null or foreign type gives false.
            return ( ( obj is FormFeatureInstance ) && 
                     ( GetHashCode() == ((FormFeatureInstance)obj).GetHashCode() ) );
        }


        /// <summary>
        ///  Function Name	: GetHashCode
        /// 
        ///  Function Purpose: This gets the Moniker of an Applet.  It's used to determine
        ///					 If an instance of this class already exists.
        /// 
        ///  Parameters		: none
        /// 
        ///  Return Value		: int; This is the Moniker property of the applet/instance.
        /// </summary>
        public override int GetHashCode()
        {
            // Equality and hashing both rest on the moniker alone, so two instances with the same
            // moniker but different feature ids count as equal in list lookups and removals.
            return this.Moniker;
        }
        
        /// <summary>
        /// Moniker is the ID of an Applet instance.  This number is unique.
        /// </summary>
        public int Moniker
        {
            get { return m_MonikerId; }
        }

        /// <summary>
        /// The Feature GUID which is specified in Configuration.  It's used to 
        /// retrieve the feature which contains specific parameters. Such as what
        /// applet and window type should this Feature open when the 
        /// IShell.OnShowApplet method is called.
        /// No need for setter since we use the Constructor to set this value.
        /// </summary>
        public string FeatureId
        {
            get { return m_FeatureId; }
        }
    }
}
