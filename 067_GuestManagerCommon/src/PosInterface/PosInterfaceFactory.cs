using System.Collections.Concurrent;
using System.Linq;
using System.Security;
// (was using GuestManagerCommon.Dto: no part declares it and nothing here is taken from it)
using Melbevia.ConfigService;

namespace GuestManagerCommon.PosInterface
{
    /// <summary>
    /// Loads a POS interface from either a DLL or EXE in the POSInterface folder
    /// </summary>
    public class PosInterfaceFactory
    {  
    }
}
