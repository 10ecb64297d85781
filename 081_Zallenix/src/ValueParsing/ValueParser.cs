/*
 * Delegate that parses one string into an untyped value.
 */
namespace ValueParsing
{
    internal delegate object ValueParser(string value);
}
