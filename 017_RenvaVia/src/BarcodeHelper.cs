/*
 * Recognises scanner input framed by a leading tilde and a trailing caret plus carriage return,
 * and strips that framing to leave the bare code.
 */
using System;

namespace RenvaVia
{
    class BarcodeHelper
    {
        private const string BarcodeStartTag = "~"; //char ~  = hex  7E
        private const string BarcodeEndTag = "^\r"; //char ^  = hex 5E; //char \r = hex 0D

        public static bool IsBarcode(string code)
        {
            return (code.StartsWith(BarcodeStartTag) && code.EndsWith(BarcodeEndTag));
        }

        public static string GetCode(string encodedBarcode)
        {
            if (IsBarcode(encodedBarcode))
            {
                // Drops one leading and two trailing characters: "~123^\r" (length 6) gives
                // Substring(1, 3) = "123".
                return encodedBarcode.Substring(1, encodedBarcode.Length -3);
            }
            return encodedBarcode;
        }
    }
}
