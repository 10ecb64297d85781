namespace Sessions
{
  using CheckItems;
  using HeaderCollections;
  using Models;
  using System.Collections.Generic;
  using System.Runtime.CompilerServices;

  /// <summary>
  /// Holds check item collectors keyed by item and coupons keyed by promo id for one table.
  /// </summary>
  internal class PromoTable
  {
    private Dictionary<int, IdCollector> m_Items;

    private Dictionary<int, CouponEntry> m_Coupons;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IList<int> GetItemIds(int itemKey)
    {
      IdCollector collector;
      // A missing key leaves collector null, so an empty list is returned for an unknown itemKey.
      if (!m_Items.TryGetValue(itemKey, out collector) || collector == null)
      {
        return new List<int>();
      }
      return collector.Items();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IList<CouponEntry> GetCoupons(int itemKey)
    {
      // An unknown itemKey gives null, not an empty list, so a caller can tell an item that is not
      // in the table from one without coupons.
      if (!m_Items.ContainsKey(itemKey))
      {
        return null;
      }
      List<CouponEntry> coupons = new List<CouponEntry>();
      CouponEntry coupon;
      // Ids with no matching coupon are skipped, so the result may be shorter than the id list or
      // empty.
      foreach (int id in GetItemIds(itemKey))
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
    public void AddItem(IdCollector collector)
    {
      // Collectors are keyed by Limit(), so that value is what RemoveItem and GetItemIds must be
      // given.
      m_Items[collector.Limit()] = collector;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public CouponEntry FindCoupon(int promoId)
    {
      CouponEntry coupon = null;
      m_Coupons.TryGetValue(promoId, out coupon);
      return coupon;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RemoveItem(int itemKey)
    {
      m_Items.Remove(itemKey);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsEmpty()
    {
      // Emptiness depends only on items; stored coupons do not keep a table alive.
      return m_Items.Count == 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public PromoTable()
    {
      m_Items = new Dictionary<int, IdCollector>();
      m_Coupons = new Dictionary<int, CouponEntry>();
    }
  }
}
