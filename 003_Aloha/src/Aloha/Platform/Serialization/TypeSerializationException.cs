using System;

namespace Aloha.Platform.Serialization
{
    /// <summary>
    /// Use this exception class to indicate a problem in the current class
    /// serialization method. That is, the derived class could call 
    /// the baseclass serialization method successfully, but then
    /// encountered a problem in serializing its own fields, 
    /// and therefore knows the error was non recoverable. This exception stop
    /// any serialization taking place on the surrounding assembly.
    /// </summary>
    public class TypeSerializationException : Exception
    {
        /// <summary>
        /// Use this exception class to indicate a problem in the current class
        /// serialization method. That is, the derived class could call 
        /// the baseclass serialization method successfully, but then
        /// encountered a problem in serializing its own fields, 
        /// and therefore knows the error was non recoverable. This exception stop
        /// any serialization taking place on the surrounding assembly.
        /// </summary>
        /// <param name="msg">The error that occurred that was caught by the serialization method somewhere in the heirarchy</param>
        public TypeSerializationException(String msg) : base(msg) { }
    }
}
