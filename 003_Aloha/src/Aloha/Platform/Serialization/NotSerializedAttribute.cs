using System;

namespace Aloha.Platform.Serialization
{
    /// <summary>
    /// Flag that this field should not be serialized
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class NotSerializedAttribute : Attribute
    {
        /// <summary>
        /// Indicates that this field is normally not serialized
        /// </summary>
        public NotSerializedAttribute()
        {
        }
    }

}
