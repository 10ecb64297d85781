using System;

namespace Aloha.Platform.Serialization
{
    /// <summary>
    /// Flag a class as serialized using Aloha Serializer
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Delegate, AllowMultiple = true)]
    public class CustomSerializableAttribute : Attribute
    {
        /// <summary>
        /// Defaults to false in the constructor, so a bare attribute leaves the class directly
        /// serialized by its fields.
        /// </summary>
        bool customSerializable;
        /// <summary>
        /// Null means no surrogate type was given for this class.
        /// </summary>
        Type surrogate;
        /// <summary>
        /// Null means no override type was given; set only through the property below.
        /// </summary>
        Type overrideSerialization;

        /// <summary>
        /// Sets Delegate that defines an override serialization 
        /// </summary>
        public Type OverrideSerialization
        {
            get { return overrideSerialization; }
            set { overrideSerialization = value; }
        }

        /// <summary>
        /// Defines the type that has a public IsDefined(Type t) function
        /// </summary>
        public Type Surrogate
        {
            get
            {
                return surrogate;
            }
            set
            {
                surrogate = value;
            }
        }

        /// <summary>
        /// Enables this class to use custom serialization, if no  IsDefined function is defined then this class
        /// will be directly serialized, ie fields are assumed to be serializable members
        /// </summary>
        public bool Custom
        {
            get
            {
                return customSerializable;
            }
            set
            {
                customSerializable = value;
            }
        }

        /// <summary>
        /// Flag a class as serialized using Aloha Serializer
        /// </summary>
        public CustomSerializableAttribute()
        {
            // Both type slots start null, so only named arguments on the attribute usage fill them
            // in.
            surrogate = null;
            overrideSerialization = null;
            this.Custom = false;
        }
    }
}
