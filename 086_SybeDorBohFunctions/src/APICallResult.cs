using System;

namespace SybeDorBohFunctions
{
    /// <summary>
    /// Represents the api call result
    /// </summary>
    [Serializable]
    public class APICallResult
    {
        /// <summary>
        /// The name of the function.
        /// </summary>
        public string APIName;
        /// <summary>
        ///  Indicate wether the the execution of the function was successful or not.
        /// </summary>
        public bool CallResult;

        /// <summary>
        /// If the call failed this variable will return additional information.
        /// </summary>
        public string Message;

        /// <summary>
        /// If this is a call to an add function this variable will hold the shiftid or breakid.
        /// </summary>
        public int NewID;
    }
}
