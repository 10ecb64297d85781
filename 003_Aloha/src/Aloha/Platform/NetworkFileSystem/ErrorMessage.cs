/*
 * Declares a serializable remote-file message whose only payload is an error text string.
 */
using Aloha.Platform.Serialization;

namespace Aloha.Platform.NetworkFileSystem
{
    [AlohaSerializableClass( 6003 )]
    class ErrorMessage : RemoteFileMessage
    {
        /// <summary>
        /// Leaves Message null until it is set.
        /// </summary>
        public ErrorMessage() { }
        public ErrorMessage( string message ) { Message = message; }
        
        [AlohaSerializableMember( 1 )]
        public string Message { get; set; }
    }
}
