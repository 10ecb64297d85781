/*
 * Converts a CommandInfo into one fixed-layout text record for the display board and frames it for
 * sending. TranslateCommand picks the record encoder from the command type. Each encoder writes a
 * two-letter record code followed by fields padded to set widths. Translate wraps the result
 * between the start and end record characters and encodes it in code page 1252. Money fields take
 * display strings, strip the current culture's currency decimal separator and symbol, and
 * right-justify what remains.
 */
using System;
using System.Globalization;
using System.Text;
using TelteBex;
using TelmeRix.Data;

namespace TelmeRix.Consumers
{
    #region Record Definitions
    /*******************************
     * Start Order Record: 
     * 
     * Type        : "SO"
     * Size        : 2 bytes
     * Sample Data : 010000 (no card)
     * 
     *******************************
     * Add Item Record:
     * 
     * Type        : "AI"
     * Size        : 30 bytes
     * Sample Data : 010001002  0.990.000.990.99BIG MAC
     * 
     * "123-HTTTQQQQQQQQQ2"
     *
     *******************************
     * Delete Item Record:
     * 
     * Type        : "DI"
     * Size        : 26 bytes
     * Sample Data : 030000.000.000.00
     * 
     * 
     *******************************
     * Remove Items Record:
     * 
     * Type        : "RI"
     * Size        : 2 bytes
     * Sample Data : 
     * 
     * 
     *******************************
     * Update Order Tax Total Record:
     * 
     * Type        : "TT"
     * 
     * 
     *******************************
     * End Order Record:
     * 
     * Type        : "EO"
     * Size        : 22 bytes
     * Sample Data : 120.5612345.63
     * 
     * 
     *******************************
     * Add Details Record:
     * 
     * Type        : "AD"
     * Size        : 54 bytes
     * Sample Data : 03255-RUN ON BOARD DRIVER #XXXX1267890.990.000.990.99CHANGED HOW?(DIFFERENT PRODUCT)STARTER
     * 
     * 
     *******************************
     * Delete Details Record:
     * 
     * Type        : "DD"
     * Size        : 26 bytes
     * Sample Data : 020000.000.000.00
     * 
     * 
     *******************************
     * Update Details Record:
     * 
     * Type        : "UD"
     * Size        : 38 bytes
     * Sample Data : 01300040.000.010.001.60ENTREE OF DAY
     */
    #endregion

    // http://www.accupointind.com/clientuploads/1/file/Mirevia_Serial_Protocol_V4.0_-_195-A1170.pdf
    public class MireViaFormatter : IDisplayBoardCommandFormatter
    {
        // all widths: http://www.accupointind.com/clientuploads/1/file/Mirevia_Serial_Protocol_V4.0_-_195-A1170.pdf
        const int ID_WIDTH = 2;
        /// <summary>
        /// Field widths in characters: IDs are zero-filled on the left, while quantity, price, tax
        /// and total are right-justified with spaces.
        /// </summary>
        const int QUANTITY_WIDTH = 3;
        const int PRICE_WIDTH = 8;
        const int TAX_WIDTH = 8;
        const int TOTAL_WIDTH = 9;
        /// <summary>
        /// Longer descriptors are cut to this many characters; shorter ones are left unpadded.
        /// </summary>
        const int MAX_DESCRIPTOR_WIDTH = 30;
        /// <summary>
        /// Only an initial capacity for each StringBuilder; a record with a long descriptor or
        /// oversized fields simply grows past it.
        /// </summary>
        const int RecordBufferSize = 72;
        /// <summary>
        /// Logger supplied by the caller; TranslateCommand logs its input and its result through
        /// it.
        /// </summary>
        readonly ILogWriter _debout;

        public MireViaFormatter(ILogWriter debout)
        {
            _debout = debout;
        }

        public byte[] Translate(CommandInfo cmd)
        {
            return EncodeString(TranslateCommand(cmd));
        }

        /// <summary>
        /// Adds the record framing before encoding, so every record produced by Translate starts
        /// and ends with the current StartOfRecord and EndOfRecord characters.
        /// </summary>
        public static byte[] EncodeString(string input)
        {
            return Encoding.GetEncoding(1252).GetBytes(ATRecord(input));
        }

        public string TranslateCommand(CommandInfo cmd)
        {
            _debout.WriteFunctionStart("TranslateCommand", cmd);

            var data = "";
            // A command not matched by any case leaves data empty, so Translate still returns a
            // framed record with no content between the markers.
            switch (cmd.Command)
            {
                case DisplayBoardCommand.UpdateItem:
                    data = MireViaFormatter.GetUpdateItemRecord(cmd.Id1, 0, cmd.Quantity, cmd.Price, cmd.Tax, cmd.Total, cmd.Name);
                    break;

                // Modifier commands read Id2.Value, so Id2 must be set for them; a null Id2 throws
                // InvalidOperationException here.
                case DisplayBoardCommand.UpdateModifier:
                    data = MireViaFormatter.GetUpdateItemRecord(cmd.Id1, cmd.Id2.Value, cmd.Quantity, cmd.Price, cmd.Tax, cmd.Total, cmd.Name);
                    break;

                case DisplayBoardCommand.AddItem:
                    data = GetAddItemRecord(cmd.Id1, 0, cmd.Quantity, cmd.Price, cmd.Tax, cmd.Total, cmd.Name);
                    break;

                case DisplayBoardCommand.AddModifier:
                    data = GetAddItemRecord(cmd.Id1, cmd.Id2.Value, cmd.Quantity, cmd.Price, cmd.Tax, cmd.Total, cmd.Name);
                    break;

                case DisplayBoardCommand.DeleteItem:
                    data = GetDeleteItemRecord(cmd.Id1, 0, cmd.Tax, cmd.Total);
                    break;

                case DisplayBoardCommand.DeleteModifier:
                    data = GetDeleteItemRecord(cmd.Id1, cmd.Id2.Value, cmd.Tax, cmd.Total);
                    break;

                case DisplayBoardCommand.Cancel:
                    data = GetCancelOrderRecord();
                    break;

                case DisplayBoardCommand.Start:
                    data = GetStartOrderRecord();
                    break;

                case DisplayBoardCommand.Finish:
                    data = GetEndOrderRecord(cmd.Tax, cmd.Total);
                    break;
            }

            return _debout.WriteFunctionReturning("TranslateCommand", data);
        }

        /// <summary>
        /// Pads the value's text to fieldWidth, on the left when rightJustify is set, and returns
        /// the text unpadded for widths below 1. Text longer than the width is kept whole, so a
        /// 10-character total in a 9-wide field shifts everything after it by one.
        /// </summary>
        private static string GetField(object value, int fieldWidth, char fillChar, bool rightJustify)
        {
            string field = String.Empty;

            // A fill character outside printable ASCII (0x20 to 0x7E) is replaced by a space.
            if (fillChar < (char)0x20 || (char)0x7E < fillChar)
            {
                fillChar = (char)0x20;
            }

            if (fieldWidth < 1)
            {
                field = value.ToString();
            }
            else
            {
                if (rightJustify)
                    field = value.ToString().PadLeft(fieldWidth, fillChar);
                else
                    field = value.ToString().PadRight(fieldWidth, fillChar);
            }
            return field;
        }

        /// <summary>
        /// Turns display money into bare digits. With '.' as the currency decimal separator and '$'
        /// as the symbol, "$0.99" becomes "$099", then "099", then "99". Null or empty input gives
        /// "0".
        /// </summary>
        private static string CleanCurrencyString(string displayValue)
        {
            if (String.IsNullOrEmpty(displayValue))
            {
                return "0";
            }

            var replacedDecimal = displayValue.Replace(CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator, "");
            var removedSymbol = replacedDecimal.Replace(CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol, "");
            // Drops leading zeros but always keeps at least one character, so "000" ends as "0".
            while (removedSymbol.Substring(0, 1) ==  "0" && removedSymbol.Length > 1)
            {
                removedSymbol = removedSymbol.Substring(1);
            }
            
            return removedSymbol;
        }

        /// <summary>
        /// Zero-filled to two characters: 1 gives "01", while 123 stays "123" because padding never
        /// truncates.
        /// </summary>
        public static string GetIdField(int itemId)
        {
            return GetField(itemId, ID_WIDTH, (char)0x30, true);
        }

        /// <summary>
        /// Space-filled on the left to three characters: 2 gives "  2".
        /// </summary>
        public static string GetQuantityField(int quantity)
        {
            return GetField(quantity, QUANTITY_WIDTH, (char)0x20, true);
        }

        /// <summary>
        /// Price and tax take 8 columns and total takes 9 after cleaning. Under the example culture
        /// above, "$12.50" gives "1250" padded to "    1250".
        /// </summary>
        public static string GetPriceField(string price)
        {
            var formattedPrice = CleanCurrencyString(price);
            return GetField(formattedPrice, PRICE_WIDTH, (char)0x20, true);
        }

        public static string GetOrderTaxField(string orderTax)
        {
            var formattedOrderTax = CleanCurrencyString(orderTax);
            return GetField(formattedOrderTax, TAX_WIDTH, (char)0x20, true);
        }

        public static string GetOrderTotalField(string orderTotal)
        {
            var formattedOrderTotal = CleanCurrencyString(orderTotal);
            return GetField(formattedOrderTotal, TOTAL_WIDTH, (char)0x20, true);
        }

        /// <summary>
        /// Truncates to 30 characters and passes width 0 to GetField, so the descriptor is never
        /// padded and the record's total length varies with it.
        /// </summary>
        public static string GetDescriptorField(string descriptor)
        {
            if (descriptor.Length > MAX_DESCRIPTOR_WIDTH)
            {
                string tmpDescriptor = descriptor.Substring(0, MAX_DESCRIPTOR_WIDTH);
                return GetField(tmpDescriptor, 0, (char)0x20, false);
            }
            return GetField(descriptor, 0, (char)0x20, false);
        }

        // public for testability
        #region structural east
        private static char _startOfRecord = '\x01';
        /// <summary>
        /// Static and settable, so a change applies to every formatter in the process and to every
        /// record framed afterward.
        /// </summary>
        public static char StartOfRecord
        {
            get { return _startOfRecord; }
            set { _startOfRecord = value; }
        }

        private static char _endOfRecord = '\x04';
        public static char EndOfRecord
        {
            get { return _endOfRecord; }
            set { _endOfRecord = value; }
        }
        /// <summary>
        /// Frames text between the characters 0x02 and 0x03; these are separate from the
        /// StartOfRecord and EndOfRecord markers used by ATRecord.
        /// </summary>
        public static string ATCommand(string command)
        {
            return String.Format("{0}{1}{2}", '\x02', command, '\x03');
        }

        /// <summary>
        /// Reads the StartOfRecord and EndOfRecord properties at call time, so framing follows
        /// whatever was last set on them.
        /// </summary>
        public static string ATRecord(string record)
        {
            return $"{StartOfRecord}{record}{EndOfRecord}";
        }
        #endregion

        #region Record Encoders

        /// <summary>
        /// Always produces the four-character record "SO01", with the table number fixed at 1.
        /// </summary>
        public static string GetStartOrderRecord()
        {
            var record = new StringBuilder(RecordBufferSize);
            record.Append("SO");
            record.Append(GetIdField(1)); // Table Number
            return record.ToString();
        }

        /// <summary>
        /// Layout is code, parent ID, optional child ID, quantity, price, tax, total, then
        /// descriptor. A childId below 1 gives "AI" with one ID, 32 characters plus the descriptor;
        /// a childId of 1 or more gives "AM" with both IDs, 34 plus the descriptor. Example with
        /// '.' and '$' culture: parent 1, quantity 2, price "$0.99", tax "$0.10", total "$2.08" and
        /// name "FRIES" give "AI01  2      99      10      208FRIES".
        /// </summary>
        public static string GetAddItemRecord(int parentId, int childId, int quantity, string price, string orderTax, string orderTotal, string descriptor)
        {
            var record = new StringBuilder(RecordBufferSize);
            if (childId < 1)
            {
                record.Append("AI");
                record.Append(GetIdField(parentId));
            }
            else
            {
                record.Append("AM");
                record.Append(GetIdField(parentId));
                record.Append(GetIdField(childId));
            }
            record.Append(GetQuantityField(quantity));
            record.Append(GetPriceField(price));
            record.Append(GetOrderTaxField(orderTax));
            record.Append(GetOrderTotalField(orderTotal));
            record.Append(GetDescriptorField(descriptor));
            return record.ToString();
        }

        /// <summary>
        /// Uses the same ID rule as GetAddItemRecord, followed only by tax and total, so "DI"
        /// records are 21 characters and "DM" records 23.
        /// </summary>
        public static string GetDeleteItemRecord(int parentId, int childId, string orderTax, string orderTotal)
        {
            var record = new StringBuilder(RecordBufferSize);
            if (childId < 1)
            {
                record.Append("DI");
                record.Append(GetIdField(parentId));
            }
            else
            {
                record.Append("DM");
                record.Append(GetIdField(parentId));
                record.Append(GetIdField(childId));
            }
            record.Append(GetOrderTaxField(orderTax));
            record.Append(GetOrderTotalField(orderTotal));
            return record.ToString();
        }

        /// <summary>
        /// Same layout as GetAddItemRecord under codes "UI" and "UM"; TranslateCommand passes 0 as
        /// childId for a top-level item, which selects "UI".
        /// </summary>
        public static string GetUpdateItemRecord(int parentId, int childId, int quantity, string price, string orderTax, string orderTotal, string descriptor)
        {
            var record = new StringBuilder(RecordBufferSize);
            if (childId < 1)
            {
                record.Append("UI");
                record.Append(GetIdField(parentId));
            }
            else
            {
                record.Append("UM");
                record.Append(GetIdField(parentId));
                record.Append(GetIdField(childId));
            }
            record.Append(GetQuantityField(quantity));
            record.Append(GetPriceField(price));
            record.Append(GetOrderTaxField(orderTax));
            record.Append(GetOrderTotalField(orderTotal));
            record.Append(GetDescriptorField(descriptor));
            return record.ToString();
        }

        /// <summary>
        /// Discount records carry a single item ID and have no modifier form; otherwise the layout
        /// matches the add-item record.
        /// </summary>
        public static string GetAddDiscountRecord(int itemId, int quantity, string price, string orderTax, string orderTotal, string descriptor)
        {
            var record = new StringBuilder(RecordBufferSize);
            record.Append("AD");
            record.Append(GetIdField(itemId));
            record.Append(GetQuantityField(quantity));
            record.Append(GetPriceField(price));
            record.Append(GetOrderTaxField(orderTax));
            record.Append(GetOrderTotalField(orderTotal));
            record.Append(GetDescriptorField(descriptor));
            return record.ToString();
        }

        /// <summary>
        /// Code, ID, tax and total only: 21 characters in all.
        /// </summary>
        public static string GetDeleteDiscountRecord(int itemId, string orderTax, string orderTotal)
        {
            var record = new StringBuilder(RecordBufferSize);
            record.Append("DD");
            record.Append(GetIdField(itemId));
            record.Append(GetOrderTaxField(orderTax));
            record.Append(GetOrderTotalField(orderTotal));
            return record.ToString();
        }

        /// <summary>
        /// Like the add-discount record but without a descriptor, so its length is fixed at 32
        /// characters when every field fits its width.
        /// </summary>
        public static string GetUpdateDiscountRecord(int itemId, int quantity, string price, string orderTax, string orderTotal)
        {
            var record = new StringBuilder(RecordBufferSize);
            record.Append("UD");
            record.Append(GetIdField(itemId));
            record.Append(GetQuantityField(quantity));
            record.Append(GetPriceField(price));
            record.Append(GetOrderTaxField(orderTax));
            record.Append(GetOrderTotalField(orderTotal));
            return record.ToString();
        }

        /// <summary>
        /// Code, tax and total only: 19 characters in all.
        /// </summary>
        public static string GetUpdateOrderTaxTotalRecord(string orderTax, string orderTotal)
        {
            var record = new StringBuilder(RecordBufferSize);
            record.Append("TT");
            record.Append(GetOrderTaxField(orderTax));
            record.Append(GetOrderTotalField(orderTotal));
            return record.ToString();
        }

        /// <summary>
        /// Same layout as the tax-total record under code "EO", so the board receives the final tax
        /// and total together with the end of the order.
        /// </summary>
        public static string GetEndOrderRecord(string orderTax, string orderTotal)
        {
            var record = new StringBuilder(RecordBufferSize);
            record.Append("EO");
            record.Append(GetOrderTaxField(orderTax));
            record.Append(GetOrderTotalField(orderTotal));
            return record.ToString();
        }

        /// <summary>
        /// Just the two-character code, with no fields.
        /// </summary>
        public static string GetCancelOrderRecord()
        {
            var record = new StringBuilder(RecordBufferSize);
            record.Append("CO");
            return record.ToString();
        }
        #endregion
    }
}
