/*
 * A reference parameter identified by a Key string; Clone makes a new instance carrying the same
 * key.
 */
using System;
using System.Xml.Serialization;

namespace AlroLix
{
    [Serializable]
    public class RefAlohaIniConstant : RefParameter
    {
        public string Key { get; set; }

        public override object Clone()
        {
            return new RefAlohaIniConstant()
            {
                Key = Key
            };
        }
    }
}
