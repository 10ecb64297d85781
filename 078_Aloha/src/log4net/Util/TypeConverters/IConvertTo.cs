using System;

namespace log4net.Util.TypeConverters {
    /// <summary>
    /// This interface supports conversion to arbitrary types from 
    /// a source type.
    /// </summary>
    public interface IConvertTo {
        /// <summary>
        /// Determines whether this converter can convert an object
        /// to the given type.
        /// </summary>
        bool CanConvertTo(System.Type targetType);

        /// <summary>
        /// Converts the given Object to another type.
        /// </summary>
        /// <param name="source">the Object to convert</param>
        /// <param name="targetType">the Type to which to convert the Object</param>
        /// <returns>the converted Object</returns>
        object ConvertTo(object source, System.Type targetType);
    }
}
