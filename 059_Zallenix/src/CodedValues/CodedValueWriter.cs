/*
 * Builds a compact text record by chaining appends onto one buffer: enum values become single
 * letters, numbers become fixed-width uppercase hex, and strings are copied raw or with a
 * one-digit length prefix. Each append returns the writer, and a reader must consume the fields in
 * the same order they were written. Enum values with no letter mapping throw
 * NotSupportedException, and ToString returns the text built so far.
 */
using System;
using System.Text;
using App.DiscountKinds;
using Zallenix.Loyalty.JALLAREL;
using HexCodec;
using LineKeys;

namespace CodedValues
{
    /// <summary>
    /// Provides functionality for writing simple params to a string.
    /// </summary>
    internal class CodedValueWriter : HexCodecBase
    {
        /// <summary>
        /// Holds the text in append order; the capacity of 0x28 (40) is only a starting size, and
        /// the builder grows past it.
        /// </summary>
        private StringBuilder _buffer;

        /// <summary>
        /// Initializes a new instance of the <see cref="CodedValueWriter"/> class.
        /// </summary>
        public CodedValueWriter()
        {
            _buffer = new StringBuilder(0x28);
        }

        private CodedValueWriter WriteChar(char ch)
        {
            this._buffer.Append(ch);
            return this;
        }

        /// <summary>
        /// The letter 'p' is also used for PriceKind.PriceChange, so only a field's position tells
        /// a reader which enum it belongs to.
        /// </summary>
        public CodedValueWriter AppendDiscountKind(DiscountKind type)
        {
            switch (type)
            {
                case DiscountKind.Comp: this.WriteChar('c'); break;
                case DiscountKind.Promo: this.WriteChar('p'); break;
                default: throw new NotSupportedException("Unrecognized value of DiscountType: " + type);
            }
            return this;
        }

        public CodedValueWriter AppendPriceKind(PriceKind type)
        {
            switch (type)
            {
                case PriceKind.FixedPercentage: this.WriteChar('f'); break;
                case PriceKind.PriceChange: this.WriteChar('p'); break;
                default: throw new NotSupportedException("Unrecognized value of DiscountPriceType: " + type);
            }
            return this;
        }

        public CodedValueWriter AppendDiscountScope(DiscountScope scope)
        {
            switch (scope)
            {
                case DiscountScope.ItemLevel: this.WriteChar('i'); break;
                case DiscountScope.OrderLevel: this.WriteChar('o'); break;
                default: throw new NotSupportedException("Unrecognized value of DiscountScope: " + scope);
            }
            return this;
        }

        /// <summary>
        /// WriteMemberKey in CheckSessionStorage writes this letter right after the length-prefixed
        /// short code, and LoadMemberNumber reads it back in that position.
        /// </summary>
        public CodedValueWriter AppendMemberNumberKind(MemberNumberKind kind)
        {
            switch (kind)
            {
                case MemberNumberKind.LoyaltyCard: this.WriteChar('L'); break;
                case MemberNumberKind.PhoneNumber: this.WriteChar('P'); break;
                case MemberNumberKind.ShortCode: this.WriteChar('S'); break;
                default: throw new NotSupportedException("Unrecognized value of MemberNumberKind: " + kind);
            }
            return this;
        }

        /// <summary>
        /// Negative codes print as their two's-complement bits, e.g. -1 gives "FFFFFFFF".
        /// </summary>
        public CodedValueWriter AppendHex32(int code)
        {
            HexCodecBase.AppendHex(this._buffer, 8, code);
            return this;
        }

        /// <summary>
        /// Only the low 16 bits survive, e.g. 0x12345 gives "2345".
        /// </summary>
        public CodedValueWriter AppendHex16(int value)
        {
            HexCodecBase.AppendHex(this._buffer, 4, value);
            return this;
        }

        /// <summary>
        /// Stores the amount as whole cents in six hex digits, e.g. 12.5 becomes 1250 and "0004E2".
        /// </summary>
        public CodedValueWriter AppendMoney(double value)
        {
            int i = Convert.ToInt32(Math.Round(value, 2) * 100);
            HexCodecBase.AppendHex(this._buffer, 6, i);
            return this;
        }

        /// <summary>
        /// Writes nine characters: the kind character followed by eight hex digits.
        /// </summary>
        public CodedValueWriter AppendKeyPart(LineKey key)
        {
            this._buffer.Append(key.KindChar());
            this.AppendHex32(key.ActiveValue());
            return this;
        }

        /// <summary>
        /// Adds no length or delimiter, so a reader can only find its end at the end of the text,
        /// as LoadMemberNumber does with ReadRemainder.
        /// </summary>
        public CodedValueWriter AppendString(string value)
        {
            this._buffer.Append(value);
            return this;
        }

        /// <summary>
        /// Null is written as empty, and text is cut to 15 characters so its length fits one hex
        /// digit, e.g. "ABC" gives "3ABC".
        /// </summary>
        public CodedValueWriter AppendLengthPrefixed(string value)
        {
            if (value == null)
                value = string.Empty;
            else if (value.Length > 15)
                value = value.Remove(15);
            HexCodecBase.AppendHex(this._buffer, 1, value.Length);
            this._buffer.Append(value);
            return this;
        }

        #region override
        public override string ToString()
        {
            return this._buffer.ToString();
        }
        #endregion
    }
}
