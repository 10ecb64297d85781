/*
 * Subclasses supply ComputeChecksum, and VerifyChecksum compares its result against the Checksum
 * serialized as an XML attribute.
 */
using System;
using System.Xml.Serialization;

namespace BraviNor
{
    [Serializable()]
    public abstract class RequestCheckSumBase : RequestBase
    {
        public abstract string ComputeChecksum();

        [XmlAttribute]
        public string Checksum { get; set; }

        public void VerifyChecksum()
        {
            string lComputedChecksum = ComputeChecksum();
            // Exact ordinal match; a null Checksum passes only if the computed value is also null.
            bool lChecksumMatch = String.Equals(Checksum, lComputedChecksum);

            if (!lChecksumMatch)
            {
                throw new CheckSumException("Checksum does not match");
            }
        }
    }
}
