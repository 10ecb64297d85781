// Stand-in for the POS front-of-house printer object of AlohaFOHLib (FenviviaPrinter): a print
// stream an interceptor sends is printed to the FOH log instead of a printer. The other coclasses
// of the library that the stand-in does not carry out (FenviviaTransLogClass, CUpiFohUtilClass,
// AlohaDataFOHClass, but for a check's payments) are declared here; their members are in *.Unsupported.cs.
using System.Runtime.InteropServices;

namespace AlohaFOHLib
{
    [ComVisible(true)]
    [Guid("9E4D4E44-0E2B-4C57-9A1D-3F4C1E6A0D08")]
    [System.ComponentModel.LicenseProvider(typeof(FohClassFactory))]
    public partial class FenviviaPrinterClass
    {
        public void PrintStream(string bszStream)
        {
            FohState.Trace("PrintStream", bszStream);
        }
    }

    [ComVisible(true)]
    [Guid("9E4D4E44-0E2B-4C57-9A1D-3F4C1E6A0D09")]
    [System.ComponentModel.LicenseProvider(typeof(FohClassFactory))]
    public partial class FenviviaTransLogClass
    {
    }

    [ComVisible(true)]
    [Guid("9E4D4E44-0E2B-4C57-9A1D-3F4C1E6A0D0A")]
    [System.ComponentModel.LicenseProvider(typeof(FohClassFactory))]
    public partial class CUpiFohUtilClass
    {
    }

    [ComVisible(true)]
    [Guid("9E4D4E44-0E2B-4C57-9A1D-3F4C1E6A0D0B")]
    [System.ComponentModel.LicenseProvider(typeof(FohClassFactory))]
    public partial class AlohaDataFOHClass
    {
    }
}
