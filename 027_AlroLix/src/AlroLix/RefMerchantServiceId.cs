/*
 * A reference parameter with no instance fields, so Clone just returns a fresh instance; StrCd is
 * a constant shared by the class.
 */
using System;
using System.Xml.Serialization;

namespace AlroLix
{
    [Serializable]
    public class RefMerchantServiceId : RefParameter
    {
        public const string StrCd = "StrCd";

        public override object Clone()
        {
            return new RefMerchantServiceId();
        }
    }
}
