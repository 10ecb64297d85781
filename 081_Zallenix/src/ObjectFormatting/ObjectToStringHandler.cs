/*
 * Delegate that renders any object as a string.
 */
namespace ObjectFormatting
{
    internal delegate string ObjectToStringHandler(object obj);
}
