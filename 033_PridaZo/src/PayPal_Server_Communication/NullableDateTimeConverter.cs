using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.ComponentModel;

namespace PridaZo.PayPal_Server_Communication
{
    // PayPal doesn't accept json Nullable dates (e.g. Expiration date does not need to be
    // known at the time we send a tabwait)  though they obviously return a json Nullable date
    class NullableDateTimeConverter : IsoDateTimeConverter
    {
        /// <summary>
        /// Also claims Nullable&lt;DateTime&gt; and Nullable&lt;DateTimeOffset&gt;, so nullable
        /// dates use the same ISO format as plain ones.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            if (IsNullableType(objectType))
            {
                // Unwraps the nullable type so the check below tests the underlying date type.
                var converter = new NullableConverter(objectType);
                objectType = converter.UnderlyingType;
            }
            return typeof(DateTime).IsAssignableFrom(objectType) || typeof(DateTimeOffset).IsAssignableFrom(objectType);
        }

        static bool IsNullableType(Type theType)
        {
            // True only for Nullable<T> itself.
            return (theType.IsGenericType && theType.GetGenericTypeDefinition().Equals(typeof(Nullable<>)));
        }
    }
}
