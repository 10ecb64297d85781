using System;

namespace Aloha.Platform.Serialization
{
    /// <summary>
    /// Flag a field as serialized using Aloha Serializer
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class AlohaSerializableMemberAttribute : Attribute
    {
        /// <summary>
        /// Flag a field as serialized using Aloha Serializer
        /// </summary>
        /// <param name="MemberID">the 16 bit MemberID that distinguishs class member type in a serialized stream uniquely</param>
        public AlohaSerializableMemberAttribute(ushort MemberID)
        {
            // Only this constructor can assign the ID, since the setter is private; nothing here
            // checks it against other members of the same class.
            this.MemberID = MemberID;
        }

        /// <summary>
        /// gets the 16 bit MemberID that distinguishs class member type in a serialized stream uniquely
        /// </summary>
        public ushort MemberID { get; private set; }
    }
}
