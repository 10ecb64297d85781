using System;
using System.Runtime.InteropServices;

namespace RendaTro.MireVia
{
    /// <summary>
    /// LED formatting fields
    /// </summary>
    [ComVisible(false)]
    class Field
    {
        /// <summary>
        /// Padding characters outside ' '..'~' become spaces, and a width below 1 means no padding.
        /// PadLeft and PadRight never truncate, so longer values exceed the width.
        /// </summary>
        private static string Pad( object value, int totalWidth, char paddingChar, bool left )
        {
            string result = string.Empty;
            char paddingValue = paddingChar;
            if( paddingValue < ' ' || '~' < paddingValue ) 
                paddingValue = ' ';

            if( totalWidth < 1 )
            {
                result = value.ToString();
            }
            else if( left ) 
            {
                result = value.ToString().PadLeft( totalWidth, paddingValue );
            }
            else 
            {
                result = value.ToString().PadRight( totalWidth, paddingValue );
            }
            return result;
        }

        private static long MireViaPosition( double unitPrice )
        {
            // Converts to hundredths rounded up, e.g. 1.234 gives 123.4 and then 124. A negative
            // value rounds toward zero, e.g. -1.234 gives -123.
            double userPosition = unitPrice * 100.0;
            // Rounding first removes float noise, e.g. 1.1*100 is 110.00000000000001 and would
            // otherwise ceil to 111.
            userPosition = Math.Round(userPosition, 6);
            return (long)Math.Ceiling(userPosition);
        }
        /// <summary>
        /// Id field
        /// </summary>
        /// <param name="itemId">ItemId</param>
        /// <returns>Id field string</returns>
        public static string Id( int itemId )
        {
            // Two characters, zero-filled, e.g. 7 gives "07"; 100 stays "100", three wide.
            return Pad( itemId, 2, '0', true );    // 2  byte field
        }

    
        /// <summary>
        /// Quantity field
        /// </summary>
        /// <param name="quantity">Quantity to display</param>
        /// <returns>Quantity field string</returns>
        public static string Quantity( int quantity )
        {
            // Right-aligned in three characters, e.g. 5 gives "  5".
            return Pad( quantity, 3, ' ', true );    // 3  byte field	
        }


        /// <summary>
        /// Price field
        /// </summary>
        /// <param name="price">Price to display</param>
        /// <returns>Price field string</returns>
        public static string Price( double price )
        {
            // In hundredths, right-aligned in eight characters, e.g. 12.5 gives "    1250".
            return Pad( MireViaPosition( price ), 8, ' ', true );     // 8  byte field	
        }


        /// <summary>
        /// Order Tax field
        /// </summary>
        /// <param name="orderTax">Order Tax to display</param>
        /// <returns>Order Tax field string</returns>
        public static string OrderTax( double orderTax )
        {
            return Pad(MireViaPosition( orderTax ), 8, ' ', true );  // 8  byte field	
        }


        /// <summary>
        /// Order Total field
        /// </summary>
        /// <param name="orderTotal">Order Total value to display</param>
        /// <returns>Order Total string</returns>
        public static string OrderTotal( double orderTotal )
        {
            // Nine characters wide, one more than the price and tax fields.
            return Pad( MireViaPosition( orderTotal ), 9, ' ', true );
        }

        /// <summary>
        /// Descriptor field
        /// </summary>
        /// <param name="descriptor">Descriptive text string</param>
        /// <returns>Descriptor string</returns>
        public static string Descriptor( string descriptor )
        {
            // Text is cut to 30 characters and not padded. A null descriptor throws
            // NullReferenceException here.
            if( descriptor.Length > 30 )
            {
                string truncated = descriptor.Substring( 0, 30 );
                return Pad( truncated, 0, ' ', false );   // 0  byte field
            }
            else
            {
                return Pad( descriptor, 0, ' ', false );  // 0  byte field
            }
        }

    }
}
