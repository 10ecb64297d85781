#region " Usings "

using System.Xml.Serialization;
using TelteBex;
using RalreTia.Messages;

#endregion


namespace MiscDetails
{
	/// <summary> 
	/// A message from ATG in progress listener to the in progress logic.
	/// </summary>
	internal class ExtraDetailMessage : MiscDetailMessage
	{
		#region " Member attributes "
        private int m_idNumber;
        private double m_cost;

        #endregion // Member attributes

        #region " Property Access routines "

        /// <summary>
        /// Private, so it can be set or read only from inside this class.
        /// </summary>
        private int IdNumber
        {
            get { return m_idNumber; }
            set { m_idNumber = value; }
        }

        /// <summary>
        /// Private like IdNumber, so the cost is not exposed to callers.
        /// </summary>
        private double Cost
        {
            get { return m_cost; }
            set { m_cost = value; }
        }

        #endregion  // Property Access routines

        #region " Operation Methods "

        /// <summary>
        /// Returns the description of the message.
        /// </summary>
        public string GetDescription()
        {
            // This always returns an empty string whatever the fields hold.
            return "";
        }

	    #endregion // Operation methods


        #region " Constructor and Destructor "

        /// <summary>
        /// Default constructor - empty.
        /// </summary>
        public ExtraDetailMessage()
        {
        }
        #endregion // Constructor \ destructor
	}
}
