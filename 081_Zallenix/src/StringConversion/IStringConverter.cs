/*
 * Converts values of one type to text and back, passed as object.
 */
namespace StringConversion
{
    internal interface IStringConverter<T>
    {
        string ConvertToString(object value);
        object ConvertFromString(string text);
    }
}
