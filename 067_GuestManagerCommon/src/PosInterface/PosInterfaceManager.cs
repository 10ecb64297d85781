using System.ServiceModel;
using GuestManagerCommon.Dto;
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
