/*
 * Base for capability flags: a hex string is parsed into a 32-bit value whose bits subclasses read
 * by index, and a missing or empty string leaves every bit false.
 */
namespace PrivoZo.Core
{
    using System;
    using System.Collections;

    public abstract class AlohaBitBank
    {
        // The terminal capacities bit array
        protected BitArray terminalCaps = new BitArray(32);

        protected AlohaBitBank()
        {
        }

        protected void FromASCIIHex(string AsciiHex)
        {
            uint accum = 0;

            if (!string.IsNullOrEmpty(AsciiHex)) 
            {
                accum = Convert.ToUInt32(AsciiHex, 16);
            }

            // On a little-endian host, index 0 is the lowest bit, so hex "3" sets indexes 0 and 1.
            terminalCaps = new BitArray(BitConverter.GetBytes(accum));
        }
    }
}
