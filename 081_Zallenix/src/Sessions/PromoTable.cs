namespace Sessions
{
  using CheckItems;
  using HeaderCollections;
  using Models;
  using System.Collections.Generic;
  using System.Runtime.CompilerServices;

  /// <summary>
  /// Holds the promotion ids of each check, keyed by check id, and coupons keyed by promo id for
  /// one table.
  /// </summary>
  internal class PromoTable
  {
    private Dictionary<int, IdCollector> m_Checks;

    private Dictionary<int, CouponEntry> m_Coupons;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IList<int> GetPromotionIds(int checkId)
    {
      IdCollector collector;
      // A missing key leaves collector null, so an empty list is returned for an unknown checkId.
      if (!m_Checks.TryGetValue(checkId, out collector) || collector == null)
      {
        return new List<int>();
      }
      return collector.PromotionIds();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IList<CouponEntry> GetCoupons(int checkId)
    {
      // An unknown checkId gives null, not an empty list, so a caller can tell a check that is not
      // in the table from one without coupons.
      if (!m_Checks.ContainsKey(checkId))
      {
        return null;
      }
      List<CouponEntry> coupons = new List<CouponEntry>();
      CouponEntry coupon;
      // Ids with no matching coupon are skipped, so the result may be shorter than the id list or
      // empty.
      foreach (int id in GetPromotionIds(checkId))
      {
        coupon = FindCoupon(id);
        if (coupon != null)
        {
          coupons.Add(coupon);
        }
      }
      return coupons;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddCoupon(int promoId, string coupon, IHeaderCollection data)
    {
      // Promo ids of zero or below are silently not stored; an existing promo id is overwritten.
      if (promoId > 0)
      {
        m_Coupons[promoId] = new CouponEntry() { PromoId = promoId, Coupon = coupon, Data = data };
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddCheck(IdCollector collector)
    {
      m_Checks[collector.CheckId()] = collector;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public CouponEntry FindCoupon(int promoId)
    {
      CouponEntry coupon = null;
      m_Coupons.TryGetValue(promoId, out coupon);
      return coupon;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RemoveCheck(int checkId)
    {
      m_Checks.Remove(checkId);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsEmpty()
    {
      // Emptiness depends only on checks; stored coupons do not keep a table alive.
      return m_Checks.Count == 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public PromoTable()
    {
      m_Checks = new Dictionary<int, IdCollector>();
      m_Coupons = new Dictionary<int, CouponEntry>();
    }
  }
}
