// Stand-in for the POS front-of-house peripheral and discount interception objects of AlohaFOHLib
// (InterceptAlohaPeripherals, InterceptAlohaDiscounts, InterceptLoyaltyStateRegister): they keep the
// interceptors an interceptor registers, and the FOH driver calls them on a typed card swipe, barcode
// or discount.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace AlohaFOHLib
{
    /// <summary>The interceptors registered with the FOH, in order of registration.</summary>
    public static class FohInterceptors
    {
        public static readonly List<IInterceptMagcard> Magcard = new List<IInterceptMagcard>();
        public static readonly List<IInterceptBarcode> Barcode = new List<IInterceptBarcode>();
        public static readonly List<IInterceptDallasKey> DallasKey = new List<IInterceptDallasKey>();
        public static readonly List<IInterceptCompPromo> Discount = new List<IInterceptCompPromo>();

        internal static void Add<T>(List<T> list, T item, string member)
        {
            FohState.Trace(member, item == null ? "null" : item.GetType().FullName);
            lock (list)
                if (item != null && !list.Contains(item))
                    list.Add(item);
        }

        internal static void Remove<T>(List<T> list, T item, string member)
        {
            FohState.Trace(member, item == null ? "null" : item.GetType().FullName);
            lock (list)
                list.Remove(item);
        }
    }

    /// <summary>
    /// This stub implements the class in managed code and keeps registrations in FohInterceptors'
    /// lists, whereas a type-library import declares such a coclass with ComImport and leaves its
    /// methods to the COM server.
    /// </summary>
    [ComVisible(true)]
    [Guid("9E4D4E44-0E2B-4C57-9A1D-3F4C1E6A0D04")]
    [System.ComponentModel.LicenseProvider(typeof(FohClassFactory))]
    public class InterceptAlohaPeripheralsClass : InterceptAlohaPeripherals, IInterceptAlohaPeripherals2
    {
        public void RegisterMagcardInterceptor(IInterceptMagcard pIInterceptMagcard)
        {
            FohInterceptors.Add(FohInterceptors.Magcard, pIInterceptMagcard, "RegisterMagcardInterceptor");
        }

        public void ReleaseMagcardInterceptor(IInterceptMagcard pIInterceptMagcard)
        {
            FohInterceptors.Remove(FohInterceptors.Magcard, pIInterceptMagcard, "ReleaseMagcardInterceptor");
        }

        public void RegisterBarcodeInterceptor(IInterceptBarcode pIInterceptBarcode)
        {
            FohInterceptors.Add(FohInterceptors.Barcode, pIInterceptBarcode, "RegisterBarcodeInterceptor");
        }

        public void ReleaseBarcodeInterceptor(IInterceptBarcode pIInterceptBarcode)
        {
            FohInterceptors.Remove(FohInterceptors.Barcode, pIInterceptBarcode, "ReleaseBarcodeInterceptor");
        }

        public void RegisterDallasKeyInterceptor(IInterceptDallasKey pIInterceptDallasKey)
        {
            FohInterceptors.Add(FohInterceptors.DallasKey, pIInterceptDallasKey, "RegisterDallasKeyInterceptor");
        }

        public void ReleaseDallasKeyInterceptor(IInterceptDallasKey pIInterceptDallasKey)
        {
            FohInterceptors.Remove(FohInterceptors.DallasKey, pIInterceptDallasKey, "ReleaseDallasKeyInterceptor");
        }
    }

    [ComVisible(true)]
    [Guid("9E4D4E44-0E2B-4C57-9A1D-3F4C1E6A0D05")]
    [System.ComponentModel.LicenseProvider(typeof(FohClassFactory))]
    public class InterceptAlohaDiscountsClass : InterceptAlohaDiscounts
    {
        public void RegisterAlohaDiscountInterceptor(IInterceptCompPromo pIInterceptCompPromo)
        {
            FohInterceptors.Add(FohInterceptors.Discount, pIInterceptCompPromo, "RegisterAlohaDiscountInterceptor");
        }

        public void ReleaseAlohaDiscountInterceptor(IInterceptCompPromo pIInterceptCompPromo)
        {
            FohInterceptors.Remove(FohInterceptors.Discount, pIInterceptCompPromo, "ReleaseAlohaDiscountInterceptor");
        }
    }

    [ComVisible(true)]
    [Guid("9E4D4E44-0E2B-4C57-9A1D-3F4C1E6A0D06")]
    [System.ComponentModel.LicenseProvider(typeof(FohClassFactory))]
    public class InterceptLoyaltyStateRegisterClass : InterceptLoyaltyStateRegister
    {
    }
}
