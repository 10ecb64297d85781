// Stand-in for the POS back-office time-punch COM library (Interop.EdtPunchLib): the punch-edit
// interface a plug-in calls. The stand-in keeps no labour data and carries out no edit
// (BohEdtPunchesClass.Unsupported.cs).
using System;
using System.Runtime.InteropServices;
using AlohaFOHLib;

namespace Interop.EdtPunchLib
{
    public enum EP_BREAKTYPES
    {
        ept_paid = 0,
        ept_unscheduled = 1,
        ept_predef = 2,
    }

    public interface IBohEdtPunches3
    {
        int AddBreak(DateTime p0, string p1, int p2, int p3, int p4, DateTime p5, DateTime p6, bool p7, int p8);
        int AddBreakEx(DateTime p0, string p1, int p2, int p3, int p4, DateTime p5, DateTime p6, EP_BREAKTYPES p7, bool p8, int p9);
        int AddOtherWages(DateTime p0, string p1, int p2, int p3, int p4, int p5, DateTime p6, double p7);
        int AddShift(DateTime p0, string p1, int p2, DateTime p3, DateTime p4, int p5, double p6, double p7, int p8, int p9, bool p10);
        void DeleteBreak(DateTime p0, string p1, int p2, int p3, int p4, int p5);
        void DeleteBreak2(DateTime p0, string p1, int p2, int p3, int p4, DateTime p5, DateTime p6);
        void DeleteOtherWages(DateTime p0, string p1, int p2, int p3, int p4, int p5, int p6);
        void DeleteShift(DateTime p0, string p1, int p2, int p3, int p4);
        void EditBreak(DateTime p0, string p1, int p2, int p3, int p4, int p5, DateTime p6, DateTime p7, bool p8, int p9);
        void EditBreak2(DateTime p0, string p1, int p2, int p3, int p4, DateTime p5, DateTime p6, DateTime p7, DateTime p8, EP_BREAKTYPES p9, bool p10, int p11);
        void EditBreakEx(DateTime p0, string p1, int p2, int p3, int p4, int p5, DateTime p6, DateTime p7, EP_BREAKTYPES p8, bool p9, int p10);
        void EditOtherWages(DateTime p0, string p1, int p2, int p3, int p4, int p5, int p6, DateTime p7, double p8);
        void EditShift(DateTime p0, string p1, int p2, int p3, DateTime p4, DateTime p5, int p6, double p7, double p8, int p9, int p10, bool p11);
    }

    public interface BohEdtPunches : IBohEdtPunches3
    {
    }

    [ComVisible(true)]
    [Guid("9E4D4E44-0E2B-4C57-9A1D-3F4C1E6A0D20")]
    public partial class BohEdtPunchesClass : BohEdtPunches
    {
    }
}
