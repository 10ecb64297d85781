/*
 * Reads a packed query string from left to right with a single cursor. Each Read method consumes
 * its field at the current position, so fields must be read in the order they were written.
 * Single-letter codes map to discount kind, price kind, scope and member number kind, and an
 * unknown letter throws NotSupportedException. Fixed-width numeric fields go through ParseHex.
 */
using System;
using Zallenix.Loyalty.JALLAREL;

namespace CodedValues
{
    class CodedValueReader : HexCodec.HexCodecBase
    {
        private string rawQuery;
        private int position;

        public CodedValueReader(string rawquery)
        {
            rawQuery = rawquery;
            position = 0;
        }

        public bool IsSourceEmpty()
        {                        
            return String.IsNullOrEmpty(rawQuery);
        }


        /// <summary>
        /// A null or empty source counts as already at the end.
        /// </summary>
        public bool IsAtEnd()
        {
            return IsSourceEmpty() || position >= rawQuery.Length;
        }

        /// <summary>
        /// Each call consumes one character, e.g. at position 3 it returns rawQuery[3] and leaves
        /// the cursor at 4; past the end it throws InvalidOperationException instead of returning a
        /// default.
        /// </summary>
        private char ReadChar()
        {
            if(position < rawQuery.Length)
                return rawQuery[position++];
            throw new InvalidOperationException();
        }

        public App.DiscountKinds.DiscountKind ReadDiscountType()
        {
            char discountTypeValue = ReadChar();
            switch (discountTypeValue)
            {
                case 'c':
                    return App.DiscountKinds.DiscountKind.Comp;
                case 'p':
                    return App.DiscountKinds.DiscountKind.Promo;
                default:
                    throw new NotSupportedException("Unrecognized value of DiscountType: " + discountTypeValue);
            }
        }

        public PriceKind ReadPriceType()
        {
            char discountPriceTypeValue = ReadChar();
            switch (discountPriceTypeValue)
            {
                case 'f':
                    return PriceKind.FixedPrice;
                case 'p':
                    return PriceKind.PercentagePrice;
                default:
                    throw new NotSupportedException("Unrecognized value of DiscountPriceType: " + discountPriceTypeValue);
            }
        }

        public DiscountScope ReadDiscountScope()
        {
            char discountScopeValue = ReadChar();
            switch (discountScopeValue)
            {
                case 'i':
                    return DiscountScope.ItemDiscount;
                case 'o':
                    return DiscountScope.OrderDiscount;
                default:
                    throw new NotSupportedException("Unrecognized value of DiscountScope: " + discountScopeValue);
            }
        }

        public MemberNumberKind ReadMemberNumberKind()
        {
            char numberKindValue = ReadChar();
            switch(numberKindValue)
            {
                case 'L':
                    return MemberNumberKind.LoyaltyCard;
                case 'P':
                    return MemberNumberKind.PhoneNumber;
                case 'S':
                    return MemberNumberKind.ShortCode;
                default:
                    throw new NotSupportedException("Unrecognized value of MemberNumberKind: " + numberKindValue);
            }
        }

        public int ReadEightDigits()
        {
            // The cursor is passed by ref so ParseHex can move it past the field it reads.
            return HexCodec.HexCodecBase.ParseHex(rawQuery, 8, ref position);
        }

        public int ReadFourDigits()
        {
            return HexCodec.HexCodecBase.ParseHex(rawQuery, 4, ref position);
        }

        public double ReadAmount()
        {
            int v = HexCodec.HexCodecBase.ParseHex(rawQuery, 6, ref position);
            // The six-character field holds hundredths, so a parsed value of 1250 gives 12.5.
            return v * 0.01;
        }

        public LineKeys.LineKey ReadLineKey()
        {
            // A one-character level prefix comes before the eight-character value.
            char level = ReadChar();
            int value = ReadEightDigits();
            return LineKeys.LineKey.FromPrefix(level, value);
        }

        public string ReadRemainder()
        {
            // Returns everything from the cursor onward without moving it, or null rather than an
            // empty string when nothing is left.
            if(position < rawQuery.Length)
                return rawQuery.Substring(position);

            return null;
        }

        public string ReadString()
        {
            // The length comes from a single-character field. A length of 0 yields an empty
            // string, and a length running past the end of the source makes Substring throw
            // ArgumentOutOfRangeException.
            int length = HexCodec.HexCodecBase.ParseHex(rawQuery, 1, ref position);

            string value = string.Empty;

            if( length > 0)
            {
                value = rawQuery.Substring(position, length);
                position += length;
            }

            return value;
        }
    }
}
