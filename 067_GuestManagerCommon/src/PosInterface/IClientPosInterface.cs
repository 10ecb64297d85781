/*
 * Declares an empty class that adds nothing to IPosInterface.
 */
using Melbevia.ConfigService;

namespace GuestManagerCommon.PosInterface
{
    public class IClientPosInterface : IPosInterface
    {
    }
}
