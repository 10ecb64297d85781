/*
 * Copies the listed Item fields into a new Item03 and sets its MinorID to the given value. The
 * source item is left unchanged.
 */
using AlroLix.WebReference;

namespace Zallenix.Loyalty.TelteTor.Helpers
{
    public static class ItemConvert
    {
        public static Item03 ToItem03(Item item, int minorId)
        {
            Item03 item03 = new Item03
            {
                ItmID = item.ItmID,
                ItmAmt = item.ItmAmt,
                ItmCatID = item.ItmCatID,
                ItmCatName = item.ItmCatName,
                ItmDist = item.ItmDist,
                ItmEntID = item.ItmEntID,
                ItmQTY = item.ItmQTY,
                ItmName = item.ItmName,
                PntID = item.PntID,
                PntName = item.PntName,
                MinorID = minorId
            };
            return item03;
        }
    }
}
