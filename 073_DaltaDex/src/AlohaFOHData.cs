/*
 * Serializable containers that carry employee, check and entry IDs along with tender, promo and
 * comp ID arrays. The combined type's constructor rebuilds each nested object through that
 * object's own constructor. Each of those constructors copies its arrays into new arrays, so later
 * changes to the caller's arrays do not reach the stored data. A null nested object or a null
 * array stays null.
 */
using System;

namespace DaltaDex
{
    [Serializable]
    public class AlohaFOHTenderData
    {
        public int[] TenderIds;
        public int[] PaymentIds;

        public AlohaFOHTenderData()
        {
        }
        public AlohaFOHTenderData(int[] tenderIds, int[] paymentIds)
        {
            // Each array is copied into a new array of the same length rather than keeping the
            // caller's reference. A null argument leaves the field null, while an empty array
            // gives an empty copy.
            if (tenderIds != null) { TenderIds = new int[tenderIds.Length]; tenderIds.CopyTo(TenderIds, 0); }
            if (paymentIds != null) { PaymentIds = new int[paymentIds.Length]; paymentIds.CopyTo(PaymentIds, 0); }
        }
    }

    [Serializable]
    public class AlohaFOHPromoData
    {
        public int[] PromoIds;
        public int[] PromoEntryIds;

        public AlohaFOHPromoData()
        {
        }

        public AlohaFOHPromoData(int[] promoIds, int[] promoEntryIds)
        {
            if (promoIds != null) { PromoIds = new int[promoIds.Length]; promoIds.CopyTo(PromoIds, 0); }
            if (promoEntryIds != null) { PromoEntryIds = new int[promoEntryIds.Length]; promoEntryIds.CopyTo(PromoEntryIds, 0); }
        }
    }

    [Serializable]
    public class AlohaFOHCompData
    {
        public int[] CompIds;
        public int[] CompEntryIds;

        public AlohaFOHCompData()
        {
        }

        public AlohaFOHCompData(int[] compIds, int[] compEntryIds)
        {
            if (compIds != null) { CompIds = new int[compIds.Length]; compIds.CopyTo(CompIds, 0); }
            if (compEntryIds != null) { CompEntryIds = new int[compEntryIds.Length]; compEntryIds.CopyTo(CompEntryIds, 0); }
        }
    }

    [Serializable]
    public class AlohaFOHDataForDalrorex
    {
        public int EmpId;
        public int CheckId;
        public string EmpName;
        public int OpenItemEntryId;
        public int SpecialMessageEntryId;
        public AlohaFOHTenderData TenderData;
        public AlohaFOHPromoData PromoData;
        public AlohaFOHCompData CompData;

        /// <summary>
        /// The parameters come in the order promo, comp, tender, which differs from the field
        /// order, so callers passing arguments by position must follow this order.
        /// </summary>
        public AlohaFOHDataForDalrorex(int empId, int checkId, string empName, int openItemEntryId, int specialMessageEntryId, AlohaFOHPromoData promoData, AlohaFOHCompData compData, AlohaFOHTenderData tenderData)
        {
            EmpId = empId;
            CheckId = checkId;
            EmpName = empName;
            OpenItemEntryId = openItemEntryId;
            SpecialMessageEntryId = specialMessageEntryId;

            // Each nested object is rebuilt through its copying constructor, so the arrays held
            // here are distinct from the caller's.
            if (tenderData != null)
            {
                TenderData = new AlohaFOHTenderData(tenderData.TenderIds, tenderData.PaymentIds);
            }
            if (promoData != null)
            {
                PromoData = new AlohaFOHPromoData(promoData.PromoIds, promoData.PromoEntryIds);
            }
            if (compData != null)
            {
                CompData = new AlohaFOHCompData(compData.CompIds, compData.CompEntryIds);
            }
           
        }
    }
}
