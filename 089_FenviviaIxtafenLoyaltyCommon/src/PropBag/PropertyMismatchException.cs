/*
 * Exception that records the property path a source/compare mismatch concerns; the three
 * constructors differ only in how the message is built.
 */
using System;

namespace Fenvivia.Ixtafen.Loyalty.Common.PropBag
{
    /// <summary>
    /// Exception class for property unmatch exceptions
    /// </summary>
    public class PropertyMismatchException : Exception
    {
        /// <summary>
        /// Set only by the constructors, holding the path exactly as passed.
        /// </summary>
        public string PropertyFullPath { get; private set; }

        public PropertyMismatchException(string propertyFullPath, string message)
            : base(message)
        {
            PropertyFullPath = propertyFullPath;
        }

        /// <summary>
        /// For a property present on the source but absent from the comparison object; message
        /// built around the path.
        /// </summary>
        public PropertyMismatchException(string propertyFullPath)
            : base(string.Format("Source contains property '{0}' but the comparison object does not", propertyFullPath))
        {
            PropertyFullPath = propertyFullPath;
        }

        /// <summary>
        /// Both values are formatted into the message, so a null shows as empty quotes.
        /// </summary>
        public PropertyMismatchException(string propertyFullPath, object sourceValue, object compareValue)
            : base(string.Format("Mismatch for property {0}: Source = '{1}'  Compare = '{2}'",
                                 propertyFullPath, sourceValue, compareValue))
        {
            PropertyFullPath = propertyFullPath;
        }
    }
}
