/*
 * Holds shared constants for property bag streams.
 */
using System;

namespace Fenvivia.Ixtafen.Loyalty.Common.PropBag
{
	public class PropertyBagStream
	{
		public static int MAX_STRING = 4096;
        public static String ENCODING = "UTF-16LE";
        /// <summary>
        /// 24 * 60 * 60 * 1000 is 86,400,000, the number of milliseconds in one day.
        /// </summary>
        public static long ONE_DAY = 24 * 60 * 60 * 1000;
	}
}
