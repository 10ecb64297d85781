using System;
using System.Linq;

namespace Aloha.Platform.Serialization
{
    /// <summary>
    /// Upgrade/convert an old member in a new one during deserialization
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class AlohaUpgradeMemberAttribute : Attribute
    {
        /// <summary>
        /// Upgrade/convert an old member in a new one during deserialization
        /// </summary>
        /// <param name="memberToConvertFrom">the member to convert from, it is omitted when deserializaing (thus not taking extra space)</param>
        /// <param name="conversionName">the static function name in the class to call to perform the value convertion</param>
        public AlohaUpgradeMemberAttribute(ushort memberToConvertFrom, string conversionName)
        {
            // This is a member ID, not a name, so it is matched against IDs found in the stream
            // rather than against declared fields.
            this.MemberToConvertFrom = memberToConvertFrom;
            // Stored as a plain string and not resolved here; a wrong or null name is not detected
            // by this constructor.
            this.ConversionName = conversionName;
        }

        /// <summary>
        /// The member to convert from
        /// </summary>
        public ushort MemberToConvertFrom { get; private set; }

        /// <summary>
        /// the name of a static function that has signature matching the delegate Convert, given by member name ConversionName
        /// </summary>
        public string ConversionName { get; private set; }

        /// <summary>
        /// The delegate type expected by the conversion function to be called in order to get the
        /// new value of this member
        /// </summary>
        /// <param name="old">The old value of the references (if it is a class) or the boxed value (if it is a value type)</param>
        /// <returns></returns>
        public delegate object Convert(object old);
    }
}
