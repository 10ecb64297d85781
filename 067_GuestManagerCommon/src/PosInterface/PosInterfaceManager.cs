using System.ServiceModel;
// (was using GuestManagerCommon.Dto: no part declares it and nothing here is taken from it)
using GuestManagerCommon.PosInterface;

namespace GuestManagerCommon.PosInterface
{
    /// <summary>
    /// Manages pos interface specific workflows.
    /// </summary>
    public class PosInterfaceManager
    {
    }
}
