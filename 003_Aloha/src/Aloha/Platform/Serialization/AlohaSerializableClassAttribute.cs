using System;

namespace Aloha.Platform.Serialization
{
    /// <summary>
    /// Flag a class as serialized using Aloha Serializer
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    public class AlohaSerializableClassAttribute : Attribute
    {
        /// <summary>
        /// The ID is fixed at construction and has no setter, so the value written for a class
        /// cannot change after the attribute is created.
        /// </summary>
        private ushort classID;
        /// <summary>
        /// Flag a class as serialized using Aloha Serializer
        /// </summary>
        /// <param name="ClassID">the 16 bit ClassID that distinguishs class type in a serialized stream uniquely</param>
        public AlohaSerializableClassAttribute(ushort ClassID)
        {
            // No range or uniqueness check is made here; any ushort from 0 to 65535 is accepted as
            // given.
            this.classID = ClassID;
        }

        /// <summary>
        /// gets the 16 bit ClassID that distinguishs class type in a serialized stream uniquely
        /// </summary>
        public ushort ClassID { get { return this.classID; } }
    }
}
