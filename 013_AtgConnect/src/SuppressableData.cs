using System.Collections.Generic;
using TelteBex;

namespace AtgConnect
{
    /// <summary>
    /// This class wraps some typical data that needs to be suppressed along with some standard functionality for interacting with
    /// the settings.  
    /// 
    /// The standard service call for loading data should be replaced with calls to the Value property.
    /// 
    /// Value returns the same set as DirectValue, but logs a configuration error once if the data is suppressed.
    /// 
    /// In addition to wrapping the value, the setting for determining suppression status comes with this object.
    /// </summary>
    internal class SuppressableData<T>
    {        
        /// <summary>
        /// Full settings key, e.g. "Tips" becomes "AtgConnect.SuppressLoading.Tips".
        /// </summary>
        private string suppressLoadKey;
        private AtgSettings settings;
        /// <summary>
        /// Short name as given, used only in log text.
        /// </summary>
        private string suppressedSettingName;
        private ILogWriter debout;
        /// <summary>
        /// Set once the warning has been logged, so it is written at most once per instance even if
        /// suppression is later switched off and on.
        /// </summary>
        private bool warned = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="SuppressableData{T}"/> class.
        /// </summary>
        /// <param name="suppressLoadKey">The name of the key that will dictate whether the dato should be loaded or not.</param>
        /// <param name="debout">The LogWriter.</param>
        /// <param name="settings">The settings.</param>
        public SuppressableData(string suppressLoadKey, ILogWriter debout, AtgSettings settings = null)
        {
            // Falls back to the shared settings instance when none is supplied.
            if (settings == null)
                this.settings = AtgSettings.Instance;
            else
                this.settings = settings;
            this.debout = debout;

            suppressedSettingName = suppressLoadKey;
            this.suppressLoadKey = string.Format("AtgConnect.SuppressLoading.{0}", suppressLoadKey);
        }
        
        /// <summary>
        /// Gets a value indicating whether this <see cref="SuppressableData{T}"/> is suppressed.
        /// </summary>
        /// <value><c>true</c> if suppressed; otherwise, <c>false</c>.</value>
        public bool Suppressed
        {
            // Read from settings on every access, so a change in settings takes effect without a
            // new instance; a missing key means not suppressed.
            get { return settings.GetBoolValue(suppressLoadKey, false); }
        }

        /// <summary>
        /// Gets or sets the value.  If the data is suppressed, a configuration error is logged the first time
        /// the value is requested.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public IList<T> Value
        {
            get 
            {
                // Suppression only triggers logging; the stored data is still returned unchanged.
                if (Suppressed)
                {
                    if (!warned)
                    {
                        debout.Write(LogSeverityLevel.Error, "Error!  Requested data {0} but that data is suppressed in the config file.", suppressedSettingName);
                        debout.Write(LogSeverityLevel.Error, "This indicates a serious configuration issue may be present.");
                        debout.Write(LogSeverityLevel.Error, "The value {0} in the AtgConnect config file needs to be set to false to resolve this error", suppressLoadKey);
                        warned = true;
                    }
                }
                return data; 
            }
            set { data = value; }
        }

        /// <summary>
        /// Gets the direct value.  This returns the set that is loaded into the class without checking
        /// whether the data is suppressed.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public IList<T> DirectValue
        {
            get { return data; }          
        }


        /// <summary>
        /// Starts as an empty list, so reads return empty rather than null until set; the setter
        /// can still store null.
        /// </summary>
        private IList<T> data = new List<T>();
    }
}
