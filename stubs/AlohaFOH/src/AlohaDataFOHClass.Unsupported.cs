// Stand-in members of AlohaDataFOHClass that the POS front-of-house stand-in does not carry out: each fails
// with E_NOTIMPL, as a COM object does for a member it does not implement.
using System;

namespace AlohaFOHLib
{
    public partial class AlohaDataFOHClass : IAlohaData
    {
        byte[] IAlohaData.GetAllObjects(string queryString)
        {
            throw FohState.NotSupported("GetAllObjects");
        }
    }
}
