// Stand-in members of BohEdtPunchesClass that the POS front-of-house stand-in does not carry out: each fails
// with E_NOTIMPL, as a COM object does for a member it does not implement.
using System;
using AlohaFOHLib;

namespace Interop.EdtPunchLib
{
    public partial class BohEdtPunchesClass
    {
        int IBohEdtPunches3.AddBreak(DateTime p0, string p1, int p2, int p3, int p4, DateTime p5, DateTime p6, bool p7, int p8)
        {
            throw FohState.NotSupported("AddBreak");
        }

        int IBohEdtPunches3.AddBreakEx(DateTime p0, string p1, int p2, int p3, int p4, DateTime p5, DateTime p6, EP_BREAKTYPES p7, bool p8, int p9)
        {
            throw FohState.NotSupported("AddBreakEx");
        }

        int IBohEdtPunches3.AddOtherWages(DateTime p0, string p1, int p2, int p3, int p4, int p5, DateTime p6, double p7)
        {
            throw FohState.NotSupported("AddOtherWages");
        }

        int IBohEdtPunches3.AddShift(DateTime p0, string p1, int p2, DateTime p3, DateTime p4, int p5, double p6, double p7, int p8, int p9, bool p10)
        {
            throw FohState.NotSupported("AddShift");
        }

        void IBohEdtPunches3.DeleteBreak(DateTime p0, string p1, int p2, int p3, int p4, int p5)
        {
            throw FohState.NotSupported("DeleteBreak");
        }

        void IBohEdtPunches3.DeleteBreak2(DateTime p0, string p1, int p2, int p3, int p4, DateTime p5, DateTime p6)
        {
            throw FohState.NotSupported("DeleteBreak2");
        }

        void IBohEdtPunches3.DeleteOtherWages(DateTime p0, string p1, int p2, int p3, int p4, int p5, int p6)
        {
            throw FohState.NotSupported("DeleteOtherWages");
        }

        void IBohEdtPunches3.DeleteShift(DateTime p0, string p1, int p2, int p3, int p4)
        {
            throw FohState.NotSupported("DeleteShift");
        }

        void IBohEdtPunches3.EditBreak(DateTime p0, string p1, int p2, int p3, int p4, int p5, DateTime p6, DateTime p7, bool p8, int p9)
        {
            throw FohState.NotSupported("EditBreak");
        }

        void IBohEdtPunches3.EditBreak2(DateTime p0, string p1, int p2, int p3, int p4, DateTime p5, DateTime p6, DateTime p7, DateTime p8, EP_BREAKTYPES p9, bool p10, int p11)
        {
            throw FohState.NotSupported("EditBreak2");
        }

        void IBohEdtPunches3.EditBreakEx(DateTime p0, string p1, int p2, int p3, int p4, int p5, DateTime p6, DateTime p7, EP_BREAKTYPES p8, bool p9, int p10)
        {
            throw FohState.NotSupported("EditBreakEx");
        }

        void IBohEdtPunches3.EditOtherWages(DateTime p0, string p1, int p2, int p3, int p4, int p5, int p6, DateTime p7, double p8)
        {
            throw FohState.NotSupported("EditOtherWages");
        }

        void IBohEdtPunches3.EditShift(DateTime p0, string p1, int p2, int p3, DateTime p4, DateTime p5, int p6, double p7, double p8, int p9, int p10, bool p11)
        {
            throw FohState.NotSupported("EditShift");
        }
    }
}
