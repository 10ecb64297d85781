using System;

namespace log4net.Util.TypeConverters {
    /// <summary>
    /// This interface supports conversion from arbitrary types
    /// to a target type.
    /// </summary>
    public interface IConvertFrom {
        /// <summary>
        /// Returns whether this converter can convert an object of the given type.
        /// </summary>
        bool CanConvertFrom(Type sourceType);

        /// <summary>
        ///  Converts the given Object to another type.
        /// </summary>
        /// <param name="source">the Object to convert</param>
        /// <returns>the converted Object</returns>
        object ConvertFrom(object source);
    }
}
