/*
 * Describes one validation failure on data written to a PropertyBag by carrying a numeric code,
 * the property name and a message. The constructor does not pass the message to the base
 * Exception, so callers read the text through getErrorMessage rather than Exception.Message.
 */
using System;

namespace Fenvivia.Ixtafen.Loyalty.Common.PropBag
{
    /// <summary>
    /// To describe a specific data vlidation error encountered when data is written to a PropertyBag
    /// </summary>
    public class DataValidationError : Exception
    {
        private int m_errorCode;
        private string m_propertyName;
        private string m_errorMessage;

        /// <summary>
        /// These static fields hold the values expected for errorCode, 0 through 5, and can be
        /// compared against getErrorCode.
        /// </summary>
        public static int CODE_INVALID_PROPERTY_NAME = 0;
        public static int CODE_INVALID_DATA_TYPE = 1;
        public static int CODE_WRONG_DATA_TYPE = 2;
        public static int CODE_OUT_OF_RANGE = 3;
        public static int CODE_MISSING_REQUIRED_PROPERTY = 4;
        public static int CODE_NULL_VALUE = 5;

        public DataValidationError(int errorCode, string propertyName, string errorMessage)
        {
            m_errorCode = errorCode;
            m_propertyName = propertyName;
            m_errorMessage = errorMessage;
        }

        public int getErrorCode()
        {
            return m_errorCode;
        }

        public string getPropertyName()
        {
            return m_propertyName;
        }

        public string getErrorMessage()
        {
            return m_errorMessage;
        }

    }
}
