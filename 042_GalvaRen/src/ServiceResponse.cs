/*
 * Serializable service-call result pairing a success flag with a message.
 */
using System;

namespace GalvaRen
{
    [Serializable]
    public class ServiceResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }
}
