/*
 * Builds STX/ETX-framed command strings for an order display board. Each frame is STX, one command
 * byte (a second fixed byte for a few commands), then colon-separated fields, then ETX. The
 * methods hold no state, so the caller decides which frames to send and in what order. Prices pass
 * through DblToStr. AddItem and DeleteItem choose between the item and modifier frames by the
 * child id.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace RendaTro.Delphi
{
    [ComVisible(false)]
    class Packet
    {
        /// <summary>
        /// Frame delimiters, ASCII control characters 2 and 3. Every frame begins with STX and ends
        /// with ETX.
        /// </summary>
        public const Char STX = ((Char)(2));
        public const Char ETX = ((Char)(3));

        /// <summary>
        /// Casts to decimal, rounds to two places with halves going away from zero, and prints with
        /// a period separator whatever the machine culture. No trailing zeros are added, so 1.126
        /// gives "1.13", 2.5 gives "2.5" and 3 gives "3". NaN, infinities and values beyond decimal
        /// range make the cast throw OverflowException.
        /// </summary>
        private static string DblToStr(double i)
        {
            return Math.Round((decimal)i, 2, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture);
        }

        public static string OpenStore()
        {
            // The empty string makes the whole expression string concatenation; without it, STX +
            // (Char)24 would add the two chars as integers. Open and close share their first
            // command byte and differ only in the second.
            return STX + "" + (Char)24 + (Char)16 + ETX;
        }

        public static string CloseStore()
        {
            return STX + "" + (Char)24 + (Char)32 + ETX;
        }

        public static string NewOrder()
        {
            // <STX><NewOrder><Length><ETX>
            return STX + "" + (char)25 + ETX;
        }

        /// <summary>
        /// Fields in order are quantity, description, rounded price, item code and sort, joined by
        /// colons. The strings are inserted unchanged.
        /// </summary>
        public static string AddOrderItem(int quantity, string description, double price, int itemCode, int sort)
        {
            // <STX><AddOrderItem><Length>QTY:PLUName:Price:Ref:Sort:<ETX>
            return STX + "" + (char)17 + quantity + ":" + description + ":" + DblToStr(price) + ":" + itemCode + ":" + sort + ETX;
        }

        public static string AddOrderItem(int quantity, string description, double price, int itemCode, int sort, int itemType)
        {
            // <STX><AddOrderItem><Length>QTY:PLUName:Price:Ref:Sort:<ETX>
            return STX + "" + (char)17 + quantity + ":" + description + ":" + DblToStr(price) + ":" + itemCode + ":" + sort + ETX;
        }


        /// <summary>
        /// Same layout as AddOrderItem, with the modifier code placed between the item code and
        /// sort, under its own command byte.
        /// </summary>
        public static string AddOrderItemModifier(int quantity, string description, double price, int itemCode, int modifierCode, int sort)
        {
            // <STX><AddOrderItem><Length>QTY:PLUName:Price:Ref:ModRef:Sort:<ETX>
            return STX + "" + (char)18 + quantity + ":" + description + ":" + DblToStr(price) + ":" + itemCode + ":" + modifierCode + ":" + sort + ETX;
        }

        public static string OrderDiscount(string description, double amount, int discountCode)
        {
            // <STX><AddOrderDiscount><Length>DisDesc:DisAmt:DisRef:<ETX>
            return STX + "" + (char)20 + description + ":" + DblToStr(amount) + ":" + discountCode + ETX;
        }

        /// <summary>
        /// Each of the four amounts is rounded separately by DblToStr. The total is sent as given
        /// and is not recomputed from the other three.
        /// </summary>
        public static string OrderTotal(double subtotal, double tax, double total, double discounts)
        {
            // <STX><TotalOrder><Length>SubTotal:Tax:Total:DisTotal:<ETX>
            return STX + "" + (char)35 + DblToStr(subtotal) + ":" + DblToStr(tax) + ":" + DblToStr(total) + ":" + DblToStr(discounts) + ETX;
        }

        public static string DeleteItem(int itemCode)
        {
            // <STX><DeleteOrderPLU><Length>Ref:<ETX>
            return STX + "" + (char)23 + itemCode + ETX;
        }

        public static string DeleteModifier(int itemCode, int modifierCode)
        {
            // <STX><DeleteOrderModifier><Length>PluRef:ModRef:<ETX>
            return STX + "" + (char)16 + itemCode + ":" + modifierCode + ETX;
        }

        public static string CancelOrder()
        {
            // <STX><Cancel><Length> <ETX>
            return STX + "" + (char)22 + ETX;
        }

        public static string ClearOrder()
        {
            // <STX><ClearOrder><Length> <ETX>
            return STX + "" + (char)36 + ETX;
        }

        public static string EndOrder()
        {
            // <STX><EndOrder><Length> <ETX>
            return STX + "" + (char)21 + ETX;
        }

        /// <summary>
        /// The command byte is 128 + 5 = 133, above the 7-bit range, as with GetOCSStatus (134) and
        /// PerformSelfTest (135).
        /// </summary>
        public static string SetDateTime(DateTime dateTime)
        {
            string strDate;
            string strTime;

            // The invariant culture keeps the slashes and colons literal, and HH gives a 24-hour
            // clock. The text is month/day/four-digit year, a space, then hours:minutes:seconds.
            strDate = dateTime.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            strTime = dateTime.ToString("HH:mm:ss", CultureInfo.InvariantCulture);

            //Send DateTime
            // <STX><SetDateTime><Length>MM/DD/YYYY HH:nn:ss <ETX>
            return STX + "" + (char)(128 + 5) + strDate + " " + strTime + ETX;
        }

        public static string SetLanguage(int languageID)
        {
            // <STX><SetLanguage><Length>LanguageID<ETX>
            return STX + "" + (char)37 + languageID + ETX;
        }

        public static string SuggestItem(string description, double price, int itemCode)
        {
            // SuggestItem:<STX><SuggestItem><Length>Desc:Price:Ref<ETX>
            return STX + "" + (char)38 + description + ":" + DblToStr(price) + ":" + itemCode + ETX;
        }

        public static string SetScrollingText(string message)
        {
            // <STX><ScrollText><Length>MessageToScroll<ETX>
            return STX + "" + (char)39 + message + ETX;
        }

        public static string DisplayMessage(int duration, string message)
        {
            // DisplayMessage:<STX><CustomScreen><Length>Duration:Message<ETX>
            return STX + "" + (char)40 + duration + ":" + message + ETX;
        }

        public static string SuspendMode(string message)
        {
            // <STX><SuspendMode><Length>Message<ETX>
            return STX + "" + (char)41 + message + ETX;
        }

        public static string GetOCSStatusTS()
        {
            // <STX><RequestStatusTS><Length><ETX>
            return STX + "" + ((Char)84) + ((Char)83) + ETX;
        }

        /// <summary>
        /// The request id follows the command byte directly as decimal digits, with no separator.
        /// </summary>
        public static string GetOCSStatus(int requestID)
        {
            // <STX><GetOCSStatus><Length>RequestID<ETX>
            return STX + "" + (char)(128 + 6) + requestID + ETX;
        }

        public static string PerformSelfTest(int requestID)
        {
            // <STX><SelfTest><Length>RequestID<ETX>
            return STX + "" + (char)(128 + 7) + requestID + ETX;
        }

        // POD ADDITIONS
        public static string AddItem(int parentId, int childId, int quantity, double price, string descriptor)
        {
            // This 0 goes into the sort field of either frame. A childId below 1 means no
            // modifier, so AddItem(12, 0, 2, 4.5, "Fries") returns STX, byte 17,
            // "2:Fries:4.5:12:0", ETX. A childId of 1 or more selects the modifier frame, with
            // childId as the modifier code.
            int item_type = 0;

            // Is there a child?
            if (childId < 1)
            {
                // No modifiers..
                return AddOrderItem(quantity, descriptor, price, parentId, item_type);
            }
            else
            {
                // ..then modifier
                return AddOrderItemModifier(quantity, descriptor, price, parentId, childId, item_type);
            }

        }
        /// <summary>
        /// Same rule as AddItem. A childId below 1 deletes the item parentId; otherwise it deletes
        /// modifier childId under parentId.
        /// </summary>
        public static string DeleteItem(int parentId, int childId)
        {
            // Is there a child?
            if (childId < 1)
            {
                // No modifiers..
                return DeleteItem(parentId);
            }
            else
            {
                // ..then modifier
                return DeleteModifier(parentId, childId); ;
            }
        }
    }
}
