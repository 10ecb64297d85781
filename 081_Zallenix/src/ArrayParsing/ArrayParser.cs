/*
 * Delegate that turns an array of strings into one untyped object.
 */
namespace ArrayParsing
{
    internal delegate object ArrayParser(string[] data);
}
