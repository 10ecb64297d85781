/*
 * Decodes one length-prefixed AlohaCommand envelope from a stream into an instance the caller
 * supplies. The method reads the length prefix and turns it into an absolute end offset. It then
 * loops, reading one field key per pass, until the stream position reaches that offset. Field 1
 * holds the command type as a varint and is matched on its raw key byte. Every other key is fully
 * decoded and routed by field number to one sub-command property, whose own
 * DeserializeLengthDelimited reads the nested body. Reserved and unknown fields are skipped.
 * Sub-command values already on the instance are never cleared, so state carries over between
 * calls on the same object.
 */
using System;
using System.IO;

namespace Aloha.Commands
{
	/// <summary>
	///A command object which contains every possible command object and our CommandType. Make sure the Command Type is correctly labeled.
	/// </summary>
	public partial class AlohaCommand
	{

		/// <summary>
		/// Reads one length-prefixed envelope into the given instance and returns that same
		/// instance. The stream must support Position, because the end of the envelope is tracked
		/// as an absolute stream offset. Sub-command fields that are already set on the instance
		/// are not cleared: a later read merges into them rather than replacing them.
		/// </summary>
		public static AlohaCommand DeserializeLengthDelimited(Stream stream, AlohaCommand instance)
		{
			// The command type is reset before any bytes are read. An envelope that never carries
			// field 1 therefore comes back as MESSAGE_UNDEFINED instead of keeping the type from
			// an earlier read. The sub-command properties get no such reset.
			instance.CurrentCommandType = CommandType.MESSAGE_UNDEFINED;
			// The prefix is a varint giving the byte count of the envelope body, not counting the
			// prefix itself.
			long limit = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			// This turns the relative length into an absolute end offset. For example, a prefix of
			// 10 read from a stream that started at position 0 leaves Position at 1, so the limit
			// is 11 and the body occupies bytes 1 through 10.
			limit += stream.Position;
			// Each pass reads exactly one field. The breaks inside the switches only leave those
			// switches, so the loop ends in just two ways: the break when Position equals the
			// limit, or a thrown exception. A prefix of 0 means an empty body. Position then
			// already equals the limit on the first pass, and the method returns with only the
			// type reset.
			while (true)
			{
				// The check runs before each field, so a field is never started once the end has
				// been reached.
				if (stream.Position >= limit)
				{
					// Landing exactly on the limit is the only normal exit. Overshooting means the
					// last field, usually a nested length-delimited command, claimed more bytes
					// than the envelope had left, and the input is rejected.
					if (stream.Position == limit)
						break;
					else
						throw new System.InvalidOperationException("Read past max limit");
				}
				// Reading the key one byte at a time lets the common single-byte key for field 1
				// be matched without decoding a full varint key.
				int keyByte = stream.ReadByte();
				// The stream ended before the declared length was consumed, so the envelope is
				// truncated.
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				// The key is declared here but assigned only on the default path. The field-1 fast
				// path never builds a Key, and nothing reads the variable after the switch.
				SilentOrbit.ProtocolBuffers.Key key;
			// The outer switch works on the raw first key byte. Only field 1 with varint wire type
			// gets a fast path; every other key goes through full key decoding.
			switch (keyByte)
				{
				// Key byte 8 is field number 1 with wire type 0 (varint), because 1 << 3 | 0 = 8.
				// Field 1 sent with any other wire type produces a different byte, falls to the
				// default branch and is skipped.
				case 8:
				{
					// The 64-bit varint is cast to int and then to the enum with no range check. A
					// number that CommandType does not define is stored as is rather than
					// rejected, and the upper 32 bits of a larger value are dropped.
					instance.CurrentCommandType = (CommandType)(int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
					// This break leaves the outer switch and returns to the limit check. If field
					// 1 appears twice, for example with 5 and then 7, the second read overwrites
					// the first and the envelope yields type 7.
					break;
				}
				// Every key byte other than 8 lands here, including the first byte of a multi-byte
				// key. Field 1001 with wire type 2 has key 1001 * 8 + 2 = 8010, which is sent as
				// bytes 202 and 62. Byte 202 arrives here, and ReadKey reads the 62 from the
				// stream to finish the key.
				default:
					// The byte already consumed is passed in so ReadKey can finish decoding the
					// varint key. Field numbers from 1001 upward always take more than one key
					// byte.
					key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					// Each sub-command sits in its own field number starting at 1001. The number
					// identifies which command property is filled; CurrentCommandType is read
					// separately and is not checked against it here.
					switch (key.Field)
					{
						// The default section is written first, but C# does not depend on the
						// order of case labels. Control reaches it for field numbers that have no
						// case, and also through goto default from a sub-command case whose wire
						// type is not length-delimited.
						default:
						// Field number 0 is not allowed in the protocol buffers encoding, so
						// meeting it means the stream is misaligned or corrupt, and reading stops
						// instead of skipping.
						if (key.Field == 0)
							throw new System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
							// Any field number without a case is skipped according to its wire
							// type, so newer senders can add fields without breaking this reader.
							// Field 1002 has no case and ends up here, and so does a payload field
							// with another wire type (goto default).
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							// A skipped payload can declare a length that runs past the envelope
							// end. In that case Position lies beyond the limit after the skip, and
							// the next limit check throws instead of reading on into the following
							// data.
							break;
						// This is the first sub-command field; its key bytes are 202 and 62.
						// Sending 1001 with wire type 0 gives key 8008 instead, and the guard
						// below sends that field to the skip path.
						case 1001:
                            // A nested command has to be length-delimited, because its reader
                            // starts from a length prefix. The same guard opens each sub-command
                            // case below. On a mismatch the field is skipped like an unknown
                            // field, and the property is left as it was, null or holding an
                            // earlier read.
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							// The first occurrence of a field creates the sub-command. A repeated
							// occurrence, or a property already set on a reused instance, is
							// filled in place through the overload that takes an existing object,
							// so the data is merged into that object rather than the object being
							// swapped.
							if(instance.GetMenuItemPriceValue == null)
								instance.GetMenuItemPriceValue = GetMenuItemPriceCommand.DeserializeLengthDelimited(stream);
							else
								GetMenuItemPriceCommand.DeserializeLengthDelimited(stream, instance.GetMenuItemPriceValue);
							// The nested read moves Position forward by however many bytes the
							// nested reader consumed. If that carries Position past the envelope
							// end, the limit check on the next pass throws rather than continuing
							// with the outer envelope.
							break;

						
						// Field 1002 is skipped as unknown, so the sub-command cases resume at
						// 1003. Key 8026 for 1003 with wire type 2 is sent as bytes 218 and 62.
						case 1003:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							// Only AddItemValue is touched here. Other sub-command properties
							// filled by earlier fields in the same envelope are kept, so one
							// envelope can leave several properties set at once.
							if(instance.AddItemValue == null)
								instance.AddItemValue = AddItemCommand.DeserializeLengthDelimited(stream);
							else
								AddItemCommand.DeserializeLengthDelimited(stream, instance.AddItemValue);
							break;

						
						case 1004:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							// Field 1004 uses key 8034, sent as bytes 226 and 62. An object left
							// on a reused instance by an earlier envelope gets this envelope's
							// fields merged on top of it, not replaced.
							if(instance.OrderUnorderedEntriesValue == null)
								instance.OrderUnorderedEntriesValue = OrderUnorderedEntriesCommand.DeserializeLengthDelimited(stream);
							else
								OrderUnorderedEntriesCommand.DeserializeLengthDelimited(stream, instance.OrderUnorderedEntriesValue);
							break;

						// Field 1005 is reserved. Its payload is skipped whatever its wire type
						// and nothing is stored, so data sent there is lost silently.
						case 1005:
							// The reserved cases call SkipKey without the wire type guard. A
							// reserved field of any wire type is therefore consumed whole and the
							// loop moves on to the next key.
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						
						// Field 1006 with wire type 2 is key 8050, sent as bytes 242 and 62. Field
						// 1007 below is 8058, bytes 250 and 62, the last key before the second
						// byte rolls over to 63.
						case 1006:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.OrderEntriesValue == null)
								instance.OrderEntriesValue = OrderEntriesCommand.DeserializeLengthDelimited(stream);
							else
								OrderEntriesCommand.DeserializeLengthDelimited(stream, instance.OrderEntriesValue);
							break;

						
						case 1007:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.HoldEntriesValue == null)
								instance.HoldEntriesValue = HoldEntriesCommand.DeserializeLengthDelimited(stream);
							else
								HoldEntriesCommand.DeserializeLengthDelimited(stream, instance.HoldEntriesValue);
							break;

						
						// Key 8066 for 1008 passes 63 * 128 = 8064, so it is sent as bytes 130 and
						// 63. For wire type 2, the second byte goes up by one every 16 field
						// numbers.
						case 1008:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.MoveEntriesToNewSeatValue == null)
								instance.MoveEntriesToNewSeatValue = MoveEntriesToNewSeatCommand.DeserializeLengthDelimited(stream);
							else
								MoveEntriesToNewSeatCommand.DeserializeLengthDelimited(stream, instance.MoveEntriesToNewSeatValue);
							break;

						
						// This case sets ClearEntriesValue but not CurrentCommandType. The type
						// has to come from field 1 in the same envelope; otherwise the instance
						// reads back as MESSAGE_UNDEFINED even though this property is filled.
						case 1009:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.ClearEntriesValue == null)
								instance.ClearEntriesValue = ClearEntriesCommand.DeserializeLengthDelimited(stream);
							else
								ClearEntriesCommand.DeserializeLengthDelimited(stream, instance.ClearEntriesValue);
							break;

						
						// Field 1010 is key 8082, sent as bytes 146 and 63, and fills
						// VoidEntriesValue through the same create-or-merge shape.
						case 1010:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.VoidEntriesValue == null)
								instance.VoidEntriesValue = VoidEntriesCommand.DeserializeLengthDelimited(stream);
							else
								VoidEntriesCommand.DeserializeLengthDelimited(stream, instance.VoidEntriesValue);
							break;

						
						// Nothing here catches exceptions. If a nested reader such as
						// RepeatEntriesCommand throws, the error leaves this method with the
						// envelope only partly read. Fields decoded before the failure, including
						// the command type, stay on the instance, and the stream position is not
						// restored.
						case 1011:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.RepeatEntriesValue == null)
								instance.RepeatEntriesValue = RepeatEntriesCommand.DeserializeLengthDelimited(stream);
							else
								RepeatEntriesCommand.DeserializeLengthDelimited(stream, instance.RepeatEntriesValue);
							break;

						case 1012:
							// Reserved field, skipped and not stored.
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						
						// Fields 1013 to 1016 each map to a separate property. Two of them in one
						// envelope are both kept, and neither replaces the other.
						case 1013:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.ModifyEntryValue == null)
								instance.ModifyEntryValue = ModifyEntryCommand.DeserializeLengthDelimited(stream);
							else
								ModifyEntryCommand.DeserializeLengthDelimited(stream, instance.ModifyEntryValue);
							break;

						
						case 1014:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.AddModifierValue == null)
								instance.AddModifierValue = AddModifierCommand.DeserializeLengthDelimited(stream);
							else
								AddModifierCommand.DeserializeLengthDelimited(stream, instance.AddModifierValue);
							break;

						
						case 1015:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.DeleteModifierValue == null)
								instance.DeleteModifierValue = DeleteModifierCommand.DeserializeLengthDelimited(stream);
							else
								DeleteModifierCommand.DeserializeLengthDelimited(stream, instance.DeleteModifierValue);
							break;

						
						// Field 1016 is key 8130, sent as bytes 194 and 63.
						case 1016:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.ReplaceModifierValue == null)
								instance.ReplaceModifierValue = ReplaceModifierCommand.DeserializeLengthDelimited(stream);
							else
								ReplaceModifierCommand.DeserializeLengthDelimited(stream, instance.ReplaceModifierValue);
							break;

						
						case 1017:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							// Field 1017 is key 8138, sent as bytes 202 and 63. Its first byte
							// equals that of 1001; only the second byte, 63 rather than 62, tells
							// the two apart.
							if(instance.ApplyCompValue == null)
								instance.ApplyCompValue = ApplyCompCommand.DeserializeLengthDelimited(stream);
							else
								ApplyCompCommand.DeserializeLengthDelimited(stream, instance.ApplyCompValue);
							break;

						
						case 1018:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.DeleteCompValue == null)
								instance.DeleteCompValue = DeleteCompCommand.DeserializeLengthDelimited(stream);
							else
								DeleteCompCommand.DeserializeLengthDelimited(stream, instance.DeleteCompValue);
							break;

						
						case 1019:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.ApplyPromoValue == null)
								instance.ApplyPromoValue = ApplyPromoCommand.DeserializeLengthDelimited(stream);
							else
								ApplyPromoCommand.DeserializeLengthDelimited(stream, instance.ApplyPromoValue);
							break;

						
						// Field 1020 is key 8162, sent as bytes 226 and 63, and fills
						// AddPackagePromoValue.
						case 1020:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.AddPackagePromoValue == null)
								instance.AddPackagePromoValue = AddPackagePromoCommand.DeserializeLengthDelimited(stream);
							else
								AddPackagePromoCommand.DeserializeLengthDelimited(stream, instance.AddPackagePromoValue);
							break;

						
						case 1021:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.DeletePackagePromoValue == null)
								instance.DeletePackagePromoValue = DeletePackagePromoCommand.DeserializeLengthDelimited(stream);
							else
								DeletePackagePromoCommand.DeserializeLengthDelimited(stream, instance.DeletePackagePromoValue);
							break;

						
						// Field 1022 is key 8178, sent as bytes 242 and 63. It is the last case
						// before the reserved pair 1023 and 1024.
						case 1022:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.DeletePromoValue == null)
								instance.DeletePromoValue = DeletePromoCommand.DeserializeLengthDelimited(stream);
							else
								DeletePromoCommand.DeserializeLengthDelimited(stream, instance.DeletePromoValue);
							break;

						case 1023:
							// Fields 1023 and 1024 are reserved and skipped.
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						// Field 1024 sent as length-delimited would be key 8194, bytes 130 and 64.
						// Like 1023, its payload is consumed and dropped.
						case 1024:
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						
						// Numbering resumes after the reserved pair. Field 1025 is key 8202, sent
						// as bytes 138 and 64.
						case 1025:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.CheckCategoryRequirementsValue == null)
								instance.CheckCategoryRequirementsValue = CheckCategoryRequirementsCommand.DeserializeLengthDelimited(stream);
							else
								CheckCategoryRequirementsCommand.DeserializeLengthDelimited(stream, instance.CheckCategoryRequirementsValue);
							break;

						
						case 1026:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							// Payment sub-commands 1026 to 1030 follow the same create-or-merge
							// rule; resending one in the same envelope merges into the first.
							if(instance.ApplyPaymentValue == null)
								instance.ApplyPaymentValue = ApplyPaymentCommand.DeserializeLengthDelimited(stream);
							else
								ApplyPaymentCommand.DeserializeLengthDelimited(stream, instance.ApplyPaymentValue);
							break;

						
						// Field 1027 is key 8218, sent as bytes 154 and 64, and fills
						// ApplyPaymentSavedCardValue under the payment rule noted at 1026.
						case 1027:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.ApplyPaymentSavedCardValue == null)
								instance.ApplyPaymentSavedCardValue = ApplyPaymentSavedCardCommand.DeserializeLengthDelimited(stream);
							else
								ApplyPaymentSavedCardCommand.DeserializeLengthDelimited(stream, instance.ApplyPaymentSavedCardValue);
							break;

						
						case 1028:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.AdjustPaymentValue == null)
								instance.AdjustPaymentValue = AdjustPaymentCommand.DeserializeLengthDelimited(stream);
							else
								AdjustPaymentCommand.DeserializeLengthDelimited(stream, instance.AdjustPaymentValue);
							break;

						
						// Field 1029 is key 8234, sent as bytes 170 and 64.
						case 1029:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.DeletePaymentValue == null)
								instance.DeletePaymentValue = DeletePaymentCommand.DeserializeLengthDelimited(stream);
							else
								DeletePaymentCommand.DeserializeLengthDelimited(stream, instance.DeletePaymentValue);
							break;

						
						case 1030:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.ApplyEqualPayValue == null)
								instance.ApplyEqualPayValue = ApplyEqualPayCommand.DeserializeLengthDelimited(stream);
							else
								ApplyEqualPayCommand.DeserializeLengthDelimited(stream, instance.ApplyEqualPayValue);
							break;

						case 1031:
							// Reserved field, skipped and not stored.
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						
						// Field 1032 follows the reserved 1031. Its key is 8258, sent as bytes 194
						// and 64.
						case 1032:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.SetEqualPayGuestValue == null)
								instance.SetEqualPayGuestValue = SetEqualPayGuestCommand.DeserializeLengthDelimited(stream);
							else
								SetEqualPayGuestCommand.DeserializeLengthDelimited(stream, instance.SetEqualPayGuestValue);
							break;

						// Field 1033 is reserved like 1031. Its payload is consumed, and the loop
						// continues with the next key.
						case 1033:
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						
						// Field 1034 is key 8274, sent as bytes 210 and 64, and fills
						// MoveEntriesValue. This is a different property from
						// MoveEntriesToNewSeatValue at 1008.
						case 1034:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.MoveEntriesValue == null)
								instance.MoveEntriesValue = MoveEntriesCommand.DeserializeLengthDelimited(stream);
							else
								MoveEntriesCommand.DeserializeLengthDelimited(stream, instance.MoveEntriesValue);
							break;

						
						case 1035:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.ReopenCheckValue == null)
								instance.ReopenCheckValue = ReopenCheckCommand.DeserializeLengthDelimited(stream);
							else
								ReopenCheckCommand.DeserializeLengthDelimited(stream, instance.ReopenCheckValue);
							break;

						
						case 1036:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							// The property and type names differ in casing
							// (PostPmsTransactionValue and PostPMSTransactionCommand); both are
							// used as declared.
							if(instance.PostPmsTransactionValue == null)
								instance.PostPmsTransactionValue = PostPMSTransactionCommand.DeserializeLengthDelimited(stream);
							else
								PostPMSTransactionCommand.DeserializeLengthDelimited(stream, instance.PostPmsTransactionValue);
							break;

						
						// PmsPreauthValue is filled by PMSPreauthCommand. As in 1036, the two
						// spellings are used as declared.
						case 1037:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.PmsPreauthValue == null)
								instance.PmsPreauthValue = PMSPreauthCommand.DeserializeLengthDelimited(stream);
							else
								PMSPreauthCommand.DeserializeLengthDelimited(stream, instance.PmsPreauthValue);
							break;

						
						case 1038:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.PrintCheckValue == null)
								instance.PrintCheckValue = PrintCheckCommand.DeserializeLengthDelimited(stream);
							else
								PrintCheckCommand.DeserializeLengthDelimited(stream, instance.PrintCheckValue);
							break;

						
						case 1039:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.GetPrintCheckValue == null)
								instance.GetPrintCheckValue = GetPrintCheckCommand.DeserializeLengthDelimited(stream);
							else
								GetPrintCheckCommand.DeserializeLengthDelimited(stream, instance.GetPrintCheckValue);
							break;

						
						// Field 1040 is key 8322, sent as bytes 130 and 65. This is where the
						// second key byte rolls over from 64 to 65.
						case 1040:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.SetTaxExemptValue == null)
								instance.SetTaxExemptValue = SetTaxExemptCommand.DeserializeLengthDelimited(stream);
							else
								SetTaxExemptCommand.DeserializeLengthDelimited(stream, instance.SetTaxExemptValue);
							break;

						
						case 1041:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.SellGiftCardValue == null)
								instance.SellGiftCardValue = SellGiftCardCommand.DeserializeLengthDelimited(stream);
							else
								SellGiftCardCommand.DeserializeLengthDelimited(stream, instance.SellGiftCardValue);
							break;

						
						case 1042:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.VoidGiftCardValue == null)
								instance.VoidGiftCardValue = VoidGiftCardCommand.DeserializeLengthDelimited(stream);
							else
								VoidGiftCardCommand.DeserializeLengthDelimited(stream, instance.VoidGiftCardValue);
							break;

						
						// Field 1043 is key 8346, sent as bytes 154 and 65, and fills
						// AddGratuityValue.
						case 1043:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.AddGratuityValue == null)
								instance.AddGratuityValue = AddGratuityCommand.DeserializeLengthDelimited(stream);
							else
								AddGratuityCommand.DeserializeLengthDelimited(stream, instance.AddGratuityValue);
							break;

						case 1044:
							// Fields 1044 and 1045 are reserved and skipped.
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						// Field 1045 is the second field of the reserved pair; its payload is
						// skipped.
						case 1045:
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						
						// Field 1046 is key 8370, sent as bytes 178 and 65, the first sub-command
						// after the reserved pair.
						case 1046:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.ApplySpecialMessageValue == null)
								instance.ApplySpecialMessageValue = ApplySpecialMessageCommand.DeserializeLengthDelimited(stream);
							else
								ApplySpecialMessageCommand.DeserializeLengthDelimited(stream, instance.ApplySpecialMessageValue);
							break;

						
						// Fields 1047 to 1050 each fill their own property. An envelope that
						// carries more than one of them keeps them all, and no check here limits
						// how many are set.
						case 1047:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.PreAuthValue == null)
								instance.PreAuthValue = PreAuthCommand.DeserializeLengthDelimited(stream);
							else
								PreAuthCommand.DeserializeLengthDelimited(stream, instance.PreAuthValue);
							break;

						
						case 1048:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.IncreasePreAuthValue == null)
								instance.IncreasePreAuthValue = IncreasePreAuthCommand.DeserializeLengthDelimited(stream);
							else
								IncreasePreAuthCommand.DeserializeLengthDelimited(stream, instance.IncreasePreAuthValue);
							break;

						
						case 1049:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.ClosePreAuthValue == null)
								instance.ClosePreAuthValue = ClosePreAuthCommand.DeserializeLengthDelimited(stream);
							else
								ClosePreAuthCommand.DeserializeLengthDelimited(stream, instance.ClosePreAuthValue);
							break;

						
						// Field 1050 is key 8402, sent as bytes 210 and 65.
						case 1050:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.PrintPreAuthValue == null)
								instance.PrintPreAuthValue = PrintPreAuthCommand.DeserializeLengthDelimited(stream);
							else
								PrintPreAuthCommand.DeserializeLengthDelimited(stream, instance.PrintPreAuthValue);
							break;

						// Field 1051 is reserved; its payload is skipped and nothing is stored.
						case 1051:
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						
						case 1052:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.GetCheckBalanceForTenderValue == null)
								instance.GetCheckBalanceForTenderValue = GetCheckBalanceForTenderCommand.DeserializeLengthDelimited(stream);
							else
								GetCheckBalanceForTenderCommand.DeserializeLengthDelimited(stream, instance.GetCheckBalanceForTenderValue);
							break;

						
						case 1053:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.ApplyItemQuantityValue == null)
								instance.ApplyItemQuantityValue = ApplyItemQuantityCommand.DeserializeLengthDelimited(stream);
							else
								ApplyItemQuantityCommand.DeserializeLengthDelimited(stream, instance.ApplyItemQuantityValue);
							break;

						
						// Field 1054 is key 8434, sent as bytes 242 and 65, and fills
						// ChangeSizeValue.
						case 1054:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.ChangeSizeValue == null)
								instance.ChangeSizeValue = ChangeSizeCommand.DeserializeLengthDelimited(stream);
							else
								ChangeSizeCommand.DeserializeLengthDelimited(stream, instance.ChangeSizeValue);
							break;

						
						case 1055:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.CheckOutValue == null)
								instance.CheckOutValue = CheckOutCommand.DeserializeLengthDelimited(stream);
							else
								CheckOutCommand.DeserializeLengthDelimited(stream, instance.CheckOutValue);
							break;

						
						// ClockInValue and ClockOutValue are separate properties. An envelope with
						// both fields leaves both set, and this reader does not reject the pair.
						// Field 1056 is key 8450, sent as bytes 130 and 66.
						case 1056:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.ClockInValue == null)
								instance.ClockInValue = ClockInCommand.DeserializeLengthDelimited(stream);
							else
								ClockInCommand.DeserializeLengthDelimited(stream, instance.ClockInValue);
							break;

						
						case 1057:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.ClockOutValue == null)
								instance.ClockOutValue = ClockOutCommand.DeserializeLengthDelimited(stream);
							else
								ClockOutCommand.DeserializeLengthDelimited(stream, instance.ClockOutValue);
							break;

						
						// Field 1058 is key 8466, sent as bytes 146 and 66, and fills
						// AddCheckValue.
						case 1058:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.AddCheckValue == null)
								instance.AddCheckValue = AddCheckCommand.DeserializeLengthDelimited(stream);
							else
								AddCheckCommand.DeserializeLengthDelimited(stream, instance.AddCheckValue);
							break;

						
						case 1059:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.TransferTableValue == null)
								instance.TransferTableValue = TransferTableCommand.DeserializeLengthDelimited(stream);
							else
								TransferTableCommand.DeserializeLengthDelimited(stream, instance.TransferTableValue);
							break;

						
						case 1060:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.AcceptTableValue == null)
								instance.AcceptTableValue = AcceptTableCommand.DeserializeLengthDelimited(stream);
							else
								AcceptTableCommand.DeserializeLengthDelimited(stream, instance.AcceptTableValue);
							break;

						
						case 1061:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.PerformCashDrawerPaidInOutValue == null)
								instance.PerformCashDrawerPaidInOutValue = PerformCashDrawerPaidInOutCommand.DeserializeLengthDelimited(stream);
							else
								PerformCashDrawerPaidInOutCommand.DeserializeLengthDelimited(stream, instance.PerformCashDrawerPaidInOutValue);
							break;

						
						// Field 1062 is key 8498, sent as bytes 178 and 66.
						case 1062:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.AssignDrawerValue == null)
								instance.AssignDrawerValue = AssignDrawerCommand.DeserializeLengthDelimited(stream);
							else
								AssignDrawerCommand.DeserializeLengthDelimited(stream, instance.AssignDrawerValue);
							break;

						
						case 1063:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.OpenDrawerValue == null)
								instance.OpenDrawerValue = OpenDrawerCommand.DeserializeLengthDelimited(stream);
							else
								OpenDrawerCommand.DeserializeLengthDelimited(stream, instance.OpenDrawerValue);
							break;

						case 1064:
							// Reserved field, skipped and not stored.
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						
						// Field 1065 follows the reserved 1064. Its key is 8522, sent as bytes 202
						// and 66.
						case 1065:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.GetPendingClockInMessagesValue == null)
								instance.GetPendingClockInMessagesValue = GetPendingClockInMessagesCommand.DeserializeLengthDelimited(stream);
							else
								GetPendingClockInMessagesCommand.DeserializeLengthDelimited(stream, instance.GetPendingClockInMessagesValue);
							break;

						// Field 1066 is reserved; its payload is skipped.
						case 1066:
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						
						case 1067:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.AcknowledgeClockInMessagesValue == null)
								instance.AcknowledgeClockInMessagesValue = AcknowledgeClockInMessagesCommand.DeserializeLengthDelimited(stream);
							else
								AcknowledgeClockInMessagesCommand.DeserializeLengthDelimited(stream, instance.AcknowledgeClockInMessagesValue);
							break;

						// Field 1068 is reserved; its payload is skipped.
						case 1068:
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						
						case 1069:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.IsDrawerConfirmationNeededValue == null)
								instance.IsDrawerConfirmationNeededValue = IsDrawerConfirmationNeededCommand.DeserializeLengthDelimited(stream);
							else
								IsDrawerConfirmationNeededCommand.DeserializeLengthDelimited(stream, instance.IsDrawerConfirmationNeededValue);
							break;

						
						// Field 1070 is key 8562, sent as bytes 242 and 66, and fills
						// ConfirmDrawerBalanceValue.
						case 1070:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.ConfirmDrawerBalanceValue == null)
								instance.ConfirmDrawerBalanceValue = ConfirmDrawerBalanceCommand.DeserializeLengthDelimited(stream);
							else
								ConfirmDrawerBalanceCommand.DeserializeLengthDelimited(stream, instance.ConfirmDrawerBalanceValue);
							break;

						
						// Field 1071 is key 8570, sent as bytes 250 and 66. Field 1072 below moves
						// the second byte to 67.
						case 1071:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.CombineTablesValue == null)
								instance.CombineTablesValue = CombineTablesCommand.DeserializeLengthDelimited(stream);
							else
								CombineTablesCommand.DeserializeLengthDelimited(stream, instance.CombineTablesValue);
							break;

						
						// Field 1072 is key 8578, sent as bytes 130 and 67.
						case 1072:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.DetachTablesValue == null)
								instance.DetachTablesValue = DetachTablesCommand.DeserializeLengthDelimited(stream);
							else
								DetachTablesCommand.DeserializeLengthDelimited(stream, instance.DetachTablesValue);
							break;

						
						case 1073:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.AddTableValue == null)
								instance.AddTableValue = AddTableCommand.DeserializeLengthDelimited(stream);
							else
								AddTableCommand.DeserializeLengthDelimited(stream, instance.AddTableValue);
							break;

						
						case 1074:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.AddSavedCardValue == null)
								instance.AddSavedCardValue = AddSavedCardCommand.DeserializeLengthDelimited(stream);
							else
								AddSavedCardCommand.DeserializeLengthDelimited(stream, instance.AddSavedCardValue);
							break;

						
						case 1075:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.IsSavedCardAttachedValue == null)
								instance.IsSavedCardAttachedValue = IsSavedCardAttachedCommand.DeserializeLengthDelimited(stream);
							else
								IsSavedCardAttachedCommand.DeserializeLengthDelimited(stream, instance.IsSavedCardAttachedValue);
							break;

						
						case 1076:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.RenameTableValue == null)
								instance.RenameTableValue = RenameTableCommand.DeserializeLengthDelimited(stream);
							else
								RenameTableCommand.DeserializeLengthDelimited(stream, instance.RenameTableValue);
							break;

						
						case 1077:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.GetEmployeeFromLoginInfoValue == null)
								instance.GetEmployeeFromLoginInfoValue = GetEmployeeFromLoginInfoCommand.DeserializeLengthDelimited(stream);
							else
								GetEmployeeFromLoginInfoCommand.DeserializeLengthDelimited(stream, instance.GetEmployeeFromLoginInfoValue);
							break;

						
						// LogInValue and LogOutValue sit in fields 1078 and 1079. Both can be set
						// by one envelope; this method does not check that they exclude each
						// other.
						case 1078:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.LogInValue == null)
								instance.LogInValue = LogInCommand.DeserializeLengthDelimited(stream);
							else
								LogInCommand.DeserializeLengthDelimited(stream, instance.LogInValue);
							break;

						
						case 1079:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.LogOutValue == null)
								instance.LogOutValue = LogOutCommand.DeserializeLengthDelimited(stream);
							else
								LogOutCommand.DeserializeLengthDelimited(stream, instance.LogOutValue);
							break;

						case 1080:
							// Fields 1080 and 1081 are reserved and skipped.
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						// Field 1081 is the second field of the reserved pair; its payload is
						// skipped.
						case 1081:
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						
						case 1082:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.CloseTableValue == null)
								instance.CloseTableValue = CloseTableCommand.DeserializeLengthDelimited(stream);
							else
								CloseTableCommand.DeserializeLengthDelimited(stream, instance.CloseTableValue);
							break;

						// Field 1083 is reserved; its payload is skipped.
						case 1083:
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						
						// The begin and end table and check commands occupy separate fields and
						// properties. An envelope carrying a begin and its end leaves both set,
						// and this reader imposes no order between them.
						case 1084:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.BeginGetTableValue == null)
								instance.BeginGetTableValue = BeginGetTableCommand.DeserializeLengthDelimited(stream);
							else
								BeginGetTableCommand.DeserializeLengthDelimited(stream, instance.BeginGetTableValue);
							break;

						
						case 1085:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.EndGetTableValue == null)
								instance.EndGetTableValue = EndGetTableCommand.DeserializeLengthDelimited(stream);
							else
								EndGetTableCommand.DeserializeLengthDelimited(stream, instance.EndGetTableValue);
							break;

						
						case 1086:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.BeginGetCheckValue == null)
								instance.BeginGetCheckValue = BeginGetCheckCommand.DeserializeLengthDelimited(stream);
							else
								BeginGetCheckCommand.DeserializeLengthDelimited(stream, instance.BeginGetCheckValue);
							break;

						
						case 1087:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.EndGetCheckValue == null)
								instance.EndGetCheckValue = EndGetCheckCommand.DeserializeLengthDelimited(stream);
							else
								EndGetCheckCommand.DeserializeLengthDelimited(stream, instance.EndGetCheckValue);
							break;

						// Field 1088 is reserved; its payload is skipped.
						case 1088:
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						
						case 1089:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.QueryGiftCardBalanceValue == null)
								instance.QueryGiftCardBalanceValue = QueryGiftCardBalanceCommand.DeserializeLengthDelimited(stream);
							else
								QueryGiftCardBalanceCommand.DeserializeLengthDelimited(stream, instance.QueryGiftCardBalanceValue);
							break;

						
						case 1090:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.GetGiftCardActivationStatusValue == null)
								instance.GetGiftCardActivationStatusValue = GetGiftCardActivationStatusCommand.DeserializeLengthDelimited(stream);
							else
								GetGiftCardActivationStatusCommand.DeserializeLengthDelimited(stream, instance.GetGiftCardActivationStatusValue);
							break;

						// Field 1091 is reserved; its payload is skipped.
						case 1091:
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						
						// PmsInquiryValue is filled by PMSInquiryCommand. The casing differs
						// between the two names, and both are used as declared.
						case 1092:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.PmsInquiryValue == null)
								instance.PmsInquiryValue = PMSInquiryCommand.DeserializeLengthDelimited(stream);
							else
								PMSInquiryCommand.DeserializeLengthDelimited(stream, instance.PmsInquiryValue);
							break;

						
						case 1093:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.RecallOrderValue == null)
								instance.RecallOrderValue = RecallOrderCommand.DeserializeLengthDelimited(stream);
							else
								RecallOrderCommand.DeserializeLengthDelimited(stream, instance.RecallOrderValue);
							break;

						
						// PrintXmlStringValue is filled by PrintXMLStringCommand. Field 1094 is
						// key 8754, sent as bytes 178 and 68.
						case 1094:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.PrintXmlStringValue == null)
								instance.PrintXmlStringValue = PrintXMLStringCommand.DeserializeLengthDelimited(stream);
							else
								PrintXMLStringCommand.DeserializeLengthDelimited(stream, instance.PrintXmlStringValue);
							break;

						
						case 1095:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.SetObjectAttributeValue == null)
								instance.SetObjectAttributeValue = SetObjectAttributeCommand.DeserializeLengthDelimited(stream);
							else
								SetObjectAttributeCommand.DeserializeLengthDelimited(stream, instance.SetObjectAttributeValue);
							break;

						
						case 1096:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.GetObjectAttributeValue == null)
								instance.GetObjectAttributeValue = GetObjectAttributeCommand.DeserializeLengthDelimited(stream);
							else
								GetObjectAttributeCommand.DeserializeLengthDelimited(stream, instance.GetObjectAttributeValue);
							break;

						case 1097:
							// Fields 1097 to 1100 form a reserved block; each is skipped and
							// nothing is stored.
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						// Field 1098, inside the reserved block, is skipped.
						case 1098:
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						case 1099:
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						case 1100:
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						
						// Numbering resumes after the reserved block. Field 1101 is key 8810, sent
						// as bytes 234 and 68.
						case 1101:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.ChangeCurrentlySelectedSeatValue == null)
								instance.ChangeCurrentlySelectedSeatValue = ChangeCurrentlySelectedSeatCommand.DeserializeLengthDelimited(stream);
							else
								ChangeCurrentlySelectedSeatCommand.DeserializeLengthDelimited(stream, instance.ChangeCurrentlySelectedSeatValue);
							break;

						
						case 1102:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.GetAllObjectsValue == null)
								instance.GetAllObjectsValue = GetAllObjectsCommand.DeserializeLengthDelimited(stream);
							else
								GetAllObjectsCommand.DeserializeLengthDelimited(stream, instance.GetAllObjectsValue);
							break;

						
						case 1103:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.GetObjectByIdValue == null)
								instance.GetObjectByIdValue = GetObjectByIdCommand.DeserializeLengthDelimited(stream);
							else
								GetObjectByIdCommand.DeserializeLengthDelimited(stream, instance.GetObjectByIdValue);
							break;

						
						// Field 1104 is key 8834, sent as bytes 130 and 69. This is where the
						// second byte moves to 69.
						case 1104:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.ResetLogoutTimerValue == null)
								instance.ResetLogoutTimerValue = ResetLogoutTimerCommand.DeserializeLengthDelimited(stream);
							else
								ResetLogoutTimerCommand.DeserializeLengthDelimited(stream, instance.ResetLogoutTimerValue);
							break;

						
						case 1105:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.GetCurrentLoggedInEmployeeValue == null)
								instance.GetCurrentLoggedInEmployeeValue = GetCurrentLoggedInEmployeeCommand.DeserializeLengthDelimited(stream);
							else
								GetCurrentLoggedInEmployeeCommand.DeserializeLengthDelimited(stream, instance.GetCurrentLoggedInEmployeeValue);
							break;

						// Field 1106 is reserved; its payload is skipped.
						case 1106:
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						
						case 1107:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.CloseCheckValue == null)
								instance.CloseCheckValue = CloseCheckCommand.DeserializeLengthDelimited(stream);
							else
								CloseCheckCommand.DeserializeLengthDelimited(stream, instance.CloseCheckValue);
							break;

						
						case 1108:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.ClearDanglingLocksValue == null)
								instance.ClearDanglingLocksValue = ClearDanglingLocksCommand.DeserializeLengthDelimited(stream);
							else
								ClearDanglingLocksCommand.DeserializeLengthDelimited(stream, instance.ClearDanglingLocksValue);
							break;

						
						// LockOrderValue and UnlockOrderValue are independent properties. An
						// envelope with both fields leaves both set, and no check here prevents
						// that.
						case 1109:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.LockOrderValue == null)
								instance.LockOrderValue = LockOrderCommand.DeserializeLengthDelimited(stream);
							else
								LockOrderCommand.DeserializeLengthDelimited(stream, instance.LockOrderValue);
							break;

						
						case 1110:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.UnlockOrderValue == null)
								instance.UnlockOrderValue = UnlockOrderCommand.DeserializeLengthDelimited(stream);
							else
								UnlockOrderCommand.DeserializeLengthDelimited(stream, instance.UnlockOrderValue);
							break;

						case 1111:
							// Fields 1111 and 1112 are reserved and skipped.
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						// Field 1112 is the second field of the reserved pair; its payload is
						// skipped.
						case 1112:
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;

						
						// Field 1113 is key 8906, sent as bytes 202 and 69, and fills
						// GetCurrentMenuValue.
						case 1113:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.GetCurrentMenuValue == null)
								instance.GetCurrentMenuValue = GetCurrentMenuCommand.DeserializeLengthDelimited(stream);
							else
								GetCurrentMenuCommand.DeserializeLengthDelimited(stream, instance.GetCurrentMenuValue);
							break;

						
						case 1114:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.GetEventsValue == null)
								instance.GetEventsValue = GetEventsCommand.DeserializeLengthDelimited(stream);
							else
								GetEventsCommand.DeserializeLengthDelimited(stream, instance.GetEventsValue);
							break;

						
						case 1115:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.GetPosStateValue == null)
								instance.GetPosStateValue = GetPosStateCommand.DeserializeLengthDelimited(stream);
							else
								GetPosStateCommand.DeserializeLengthDelimited(stream, instance.GetPosStateValue);
							break;

						
						case 1116:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.GetEntitiesDefinitionValue == null)
								instance.GetEntitiesDefinitionValue = GetEntitiesDefinitionCommand.DeserializeLengthDelimited(stream);
							else
								GetEntitiesDefinitionCommand.DeserializeLengthDelimited(stream, instance.GetEntitiesDefinitionValue);
							break;

						
						// This is the last case. Field 1117 is key 8938, sent as bytes 234 and 69.
						// Any field number above 1117 has no case and is skipped by the default
						// section. A new sub-command therefore needs its own case here, with the
						// same wire type guard and create-or-merge shape.
						case 1117:
                            if (key.WireType != SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                goto default;
			
						
							if(instance.GetEventsDefinitionValue == null)
								instance.GetEventsDefinitionValue = GetEventsDefinitionCommand.DeserializeLengthDelimited(stream);
							else
								GetEventsDefinitionCommand.DeserializeLengthDelimited(stream, instance.GetEventsDefinitionValue);
							// This break leaves the inner switch only. The break after the inner
							// switch then leaves the outer switch and hands control back to the
							// limit check.
							break;

					}
					// This break leaves only the outer switch. The loop then checks the position
					// against the limit again before reading the next key.
					break;
			}
			}
			// The caller's instance is returned, so the result and the argument are the same
			// object.
			return instance;
		}
	}
}
