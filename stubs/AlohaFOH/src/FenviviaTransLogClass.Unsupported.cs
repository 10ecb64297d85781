// Stand-in members of FenviviaTransLogClass that the POS front-of-house stand-in does not carry out: each fails
// with E_NOTIMPL, as a COM object does for a member it does not implement.
using System;

namespace AlohaFOHLib
{
    public partial class FenviviaTransLogClass : IFenviviaTransLog2
    {
        void IFenviviaTransLog2.GetMessageSize(int uniqueId, out int sizeBlob)
        {
            throw FohState.NotSupported("GetMessageSize");
        }

        void IFenviviaTransLog2.PersistMessage(Guid appGUID, int uniqueId, int sizeBlob, ref byte blob)
        {
            throw FohState.NotSupported("PersistMessage");
        }

        void IFenviviaTransLog2.ReadMessage(int uniqueId, int sizeBlob, out byte blob)
        {
            throw FohState.NotSupported("ReadMessage");
        }

        void IFenviviaTransLog2.RegisterNotifyExternalMessage(Guid appGUID, NOTIFYTRANSLOG_IDS whatToNotify, object pFenviviaTransLogNotify)
        {
            throw FohState.NotSupported("RegisterNotifyExternalMessage");
        }
    }
}
