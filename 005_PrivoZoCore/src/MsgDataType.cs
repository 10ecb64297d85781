/*
 * Kinds of value a message field can carry: string, integer or double.
 */
namespace PrivoZo.Core
{
    public enum MsgDataType
    {
        String = 0,
        Int,
        Double,
    }
}
