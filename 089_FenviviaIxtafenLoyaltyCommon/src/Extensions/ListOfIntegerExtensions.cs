/*
 * Converts each integer with Converters.IntToString, then passes the resulting string list to that
 * list's own ToCSV extension.
 */
using System;
using System.Collections.Generic;

namespace Fenvivia.Ixtafen.Loyalty.Common.Extensions
{
    public static class ListOfIntegerExtensions
    {
        public static string ToCSV(this List<Int32> source)
        {
            var values = new List<string>();
            var strItems = source.ConvertAll(Converters.IntToString);
            return strItems.ToCSV();
        }
    }
}
