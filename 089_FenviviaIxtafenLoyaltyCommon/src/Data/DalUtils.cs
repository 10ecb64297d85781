/*
 * Casts a raw database value to T, turning DBNull into default(T). Any other value goes through a
 * plain (T) cast, which for value types is an unboxing that needs the exact boxed type.
 */
namespace Fenvivia.Ixtafen.Loyalty.Common.Data
{
    public static class DalUtils
    {
        public static T ConvertTo<T>(object value)
        {
            if (System.DBNull.Value.Equals(value))
            {
                return default(T);
            }
            else
            {
                return (T)value;
            }
        }
    }
}
