/*
 * Holds one coupon code with its promotion id and extra header data, with a single-line text form
 * for logs.
 */
namespace Models
{
  using System.Runtime.CompilerServices;
  using System.Text;
  using HeaderCollections;

  internal class CouponEntry
  {
    public string Coupon;

    public int PromoId;

    public IHeaderCollection Data;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override string ToString()
    {
      StringBuilder builder = new StringBuilder();
      // With Coupon "A1", PromoId 5 and Data {k=v}, the result is "{Coupon=A1, Promo=5,
      // Data=k:v;}".
      builder.Append('{').Append("Coupon=").Append(Coupon).Append(", ").Append("Promo=").Append(PromoId).Append(", ").Append("Data=");
      // A null Data leaves the Data part empty.
      if (Data != null)
      {
        foreach (System.Collections.Generic.KeyValuePair<string, string> pair in Data)
        {
          builder.Append(pair.Key).Append(':').Append(pair.Value).Append(';');
        }
      }
      builder.Append('}');
      return builder.ToString();
    }
  }
}
