/*
 * The formatter writes the Standard format code, value 0, as a 16-bit header field.
 */
namespace Aloha.Databus
{
    enum DatabusFormat : int
    {
        Standard = 0
    }
}
