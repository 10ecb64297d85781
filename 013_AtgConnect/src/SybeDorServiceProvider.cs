/*
 * Declares a print XML handler delegate; args is passed by ref, so a handler can replace it.
 */
using AlohaFOHLib;
using SybeDorAlohaActivityReceiver;

namespace AtgConnect
{
    public delegate void PrintXMLDel(ref PrintXMLArgs args);
}
