// Stand-in for the class factories (IClassFactory2) of the FOH's COM classes, on a machine without COM:
// the licence provider of every FOH class that a program creates with a licence key
// (TelteBex.ComUtils.GetLicensedComObject). The stand-in holds no licence and accepts no key, so each
// licensed creation is refused; the call is printed like the other calls into the FOH.
using System;
using System.ComponentModel;

namespace AlohaFOHLib
{
    public class FohClassFactory : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            FohState.Trace("CreateInstanceLic", type.Name, "refused: no licence");
            return null;
        }
    }
}
