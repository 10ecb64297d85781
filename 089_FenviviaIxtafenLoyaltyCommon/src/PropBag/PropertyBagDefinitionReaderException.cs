/*
 * Exception type for property bag definition reading. Both constructors are private, so only this
 * class's own code can create one; getCause returns null when no cause was given.
 */
using System; 
namespace Fenvivia.Ixtafen.Loyalty.Common.PropBag
{ 
    public class PropertyBagDefinitionReaderException : Exception 
    { 
        Exception m_RootException;
        private PropertyBagDefinitionReaderException(String message) : base (message) {} 
        private PropertyBagDefinitionReaderException(String message, Exception cause) : base (message, cause) { m_RootException = cause; }
        public Exception getCause() 
        {
            return (m_RootException);
        } 
    } 
}
