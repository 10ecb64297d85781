/*
 * Abstract base whose XmlInclude attributes let XmlSerializer handle the three listed subclasses
 * wherever a RefParameter is declared.
 */
using System;
using System.Xml.Serialization;

namespace AlroLix
{
    [Serializable]
    [XmlInclude(typeof(RefMerchantServiceId))]
    [XmlInclude(typeof(RefInputParameter))]
    [XmlInclude(typeof(RefAlohaIniConstant))]
    public abstract class RefParameter : ICloneable
    {
        public abstract object Clone();
    }
}
