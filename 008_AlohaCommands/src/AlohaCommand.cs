/*
 * Reads one protocol-buffer command message from a stream into an existing AlohaCommand; this is
 * part of a partial class whose properties are declared elsewhere. Deserialize reads keys until
 * the stream ends. The single byte 8 carries the command type as a varint. Every other key is
 * decoded with SilentOrbit's ProtocolParser and matched against field numbers between 1001 and
 * 1117, each of which holds one nested command message. Nested messages are read by their own
 * DeserializeLengthDelimited methods, either into a new object or into the one already on the
 * instance. Keys that match nothing are skipped so the reader stays aligned, and field number 0
 * stops the read with an exception.
 */
using Aloha.Errors;

namespace Aloha.Commands
{
    using SilentOrbit.ProtocolBuffers;
    using System.IO;

    public partial class AlohaCommand
    {
        /// <summary>
        /// Fills and returns the caller's instance rather than a new object, so a caller may pass a
        /// fresh AlohaCommand or one that already holds payload objects to read into. It reads from
        /// the stream's current position and sets no length bound of its own.
        /// </summary>
        public static AlohaCommand Deserialize(System.IO.Stream stream, AlohaCommand instance)
        {
            // This reset comes first so that a reused instance does not keep the type from an
            // earlier message when this one has no field 1. Payload properties get no such reset
            // and keep whatever the instance held. A null instance throws a NullReferenceException
            // here, before any byte is read.
            instance.CurrentCommandType = CommandType.MESSAGE_UNDEFINED;
            // Reads field after field until the stream ends, in whatever order the fields arrive,
            // so the command type may come after the payload. The stream must end where this
            // message ends, because any bytes after it would be read as more fields of the same
            // command.
            while (true)
            {
                // Stream.ReadByte yields 0 to 255, or -1 once the stream is exhausted. Only the
                // first byte of the key is taken here, so that the byte-8 case can be matched
                // without a full key decode.
                int keyByte = stream.ReadByte();
                // -1 is the only way out of the loop apart from an exception. An empty stream
                // returns at once, with the command type undefined and every payload property as
                // the caller left it.
                if (keyByte == -1)
                    break;
                // Stays at its default on the byte-8 path. Only the default branch fills it, so
                // SkipKey always receives a key that ReadKey decoded in this same pass.
                Key key = default(Key);
                // The outer switch tests the raw first byte only. Several keys share a first byte:
                // 202 begins both field 1001 (202, 62) and field 1017 (202, 63). Only the fully
                // decoded key in the inner switch can tell the payload fields apart.
                switch (keyByte)
                {
                    // 8 is (1 << 3) | 0, which is field 1 with wire type 0, a varint. Because 8 is
                    // below 128 it is a complete one-byte key and needs no ReadKey call. Field 1
                    // with any other wire type, such as byte 10, goes to default, matches no case
                    // and is skipped.
                    case 8:
                        // ReadUInt64 decodes the varint that follows. The value is narrowed to int
                        // and then cast to the enum with no range check. Bytes 8, 233, 7 decode to
                        // 105 + 7*128 = 1001, so the property takes the enum value numbered 1001
                        // whether or not CommandType names one. A later byte 8 in the same stream
                        // overwrites it.
                        instance.CurrentCommandType = (CommandType)(int)ProtocolParser.ReadUInt64(stream);
                        // Leaves only the outer switch; the while loop then reads the next key
                        // byte.
                        break;
                    // Any first byte other than 8 lands here, including bytes with the high bit
                    // set that begin a key longer than one byte.
                    default:
                        // ReadKey continues the varint from the byte already consumed. For bytes
                        // 202, 62, the high bit of 202 asks for a second byte, which gives (202 -
                        // 128) + 62*128 = 8010. The field is then 8010 >> 3 = 1001 and the wire
                        // type is 8010 & 7 = 2.
                        key = ProtocolParser.ReadKey((byte)keyByte, stream);
                        // Field numbers with no case here, and payload fields with another wire
                        // type, drop out of this switch and are skipped by SkipKey below. This
                        // keeps newer senders with extra fields readable.
                        switch (key.Field)
                        {
                            // Protocol buffers never use field number 0, so reaching this case
                            // means the bytes are not a valid key. A zero byte where a key is
                            // expected, for example from padding or a stream positioned wrongly,
                            // decodes to field 0.
                            case 0:
                                // The exception leaves the loop at once. Payload objects assigned
                                // before this point stay on the caller's instance, and the command
                                // type keeps any value it took from byte 8.
                                throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
                            // Field 1001 sent length-delimited has tag 1001*8 + 2 = 8010 and
                            // arrives as the two bytes 202, 62. Every field number from 16 to 2047
                            // needs a two-byte key, so none of these cases can be reached through
                            // the one-byte path above.
                            case 1001:
                                // Only wire type 2 (length-delimited) is accepted for a nested
                                // message. The same field number with another wire type leaves
                                // through the else break and is skipped, so the nested reader
                                // never starts on bytes that are not a length-prefixed body.
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    // A null property gets a fresh object from the one-argument
                                    // overload. Otherwise the two-argument overload reads into the
                                    // existing object. If field 1001 appears twice, there is still
                                    // only one object, filled by both occurrences, which is how
                                    // protocol buffers handle a repeated message field.
                                    if (instance.GetMenuItemPriceValue == null)
                                        instance.GetMenuItemPriceValue = GetMenuItemPriceCommand.DeserializeLengthDelimited(stream);
                                    else
                                        GetMenuItemPriceCommand.DeserializeLengthDelimited(stream, instance.GetMenuItemPriceValue);
                                    // continue restarts the while loop directly and passes over
                                    // the SkipKey call below. The nested reader has already
                                    // consumed the length prefix and body, so skipping here as
                                    // well would swallow the bytes of the next field and misalign
                                    // every key after it.
                                    continue;
                                }
                                else
                                    break;
                            // Field 1002 has no case, so its key bytes 210, 62 fall through to
                            // SkipKey. Field 1003 length-delimited is tag 8026, sent as 218, 62.
                            case 1003:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    // As in every payload case, the object created or filled here
                                    // stays on the instance after the loop. Nothing clears the
                                    // other payload properties, so several can be set together
                                    // when the stream carries several payload fields.
                                    if (instance.AddItemValue == null)
                                        instance.AddItemValue = AddItemCommand.DeserializeLengthDelimited(stream);
                                    else
                                        AddItemCommand.DeserializeLengthDelimited(stream, instance.AddItemValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1004 is tag 8034, sent as 226, 62. Field 1005 has no case and
                            // is skipped.
                            case 1004:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.OrderUnorderedEntriesValue == null)
                                        instance.OrderUnorderedEntriesValue = OrderUnorderedEntriesCommand.DeserializeLengthDelimited(stream);
                                    else
                                        OrderUnorderedEntriesCommand.DeserializeLengthDelimited(stream, instance.OrderUnorderedEntriesValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1006 is tag 8050 = 62*128 + 114. Its first byte is 114 + 128 =
                            // 242, where the added 128 marks that a second byte (62) follows.
                            case 1006:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.OrderEntriesValue == null)
                                        instance.OrderEntriesValue = OrderEntriesCommand.DeserializeLengthDelimited(stream);
                                    else
                                        OrderEntriesCommand.DeserializeLengthDelimited(stream, instance.OrderEntriesValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1007 is tag 8058, sent as 250, 62. It is the last field here
                            // whose second key byte is 62. From 1008 onward the low part passes
                            // 127 and carries into the second byte.
                            case 1007:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.HoldEntriesValue == null)
                                        instance.HoldEntriesValue = HoldEntriesCommand.DeserializeLengthDelimited(stream);
                                    else
                                        HoldEntriesCommand.DeserializeLengthDelimited(stream, instance.HoldEntriesValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1008 is tag 8066 = 63*128 + 2, so its bytes are 130, 63.
                            case 1008:
                                // Field 1008 sent as a varint instead has tag 8064, bytes 128, 63.
                                // It matches this case, fails the wire-type test, and SkipKey
                                // drops only the varint value.
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.MoveEntriesToNewSeatValue == null)
                                        instance.MoveEntriesToNewSeatValue = MoveEntriesToNewSeatCommand.DeserializeLengthDelimited(stream);
                                    else
                                        MoveEntriesToNewSeatCommand.DeserializeLengthDelimited(stream, instance.MoveEntriesToNewSeatValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1009 is tag 8074 = 63*128 + 10, sent as 138, 63.
                            case 1009:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.ClearEntriesValue == null)
                                        instance.ClearEntriesValue = ClearEntriesCommand.DeserializeLengthDelimited(stream);
                                    else
                                        ClearEntriesCommand.DeserializeLengthDelimited(stream, instance.ClearEntriesValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1010 is tag 8082, sent as 146, 63.
                            case 1010:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.VoidEntriesValue == null)
                                        instance.VoidEntriesValue = VoidEntriesCommand.DeserializeLengthDelimited(stream);
                                    else
                                        VoidEntriesCommand.DeserializeLengthDelimited(stream, instance.VoidEntriesValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1011 is tag 8090, sent as 154, 63. The next number, 1012, has
                            // no case.
                            case 1011:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.RepeatEntriesValue == null)
                                        instance.RepeatEntriesValue = RepeatEntriesCommand.DeserializeLengthDelimited(stream);
                                    else
                                        RepeatEntriesCommand.DeserializeLengthDelimited(stream, instance.RepeatEntriesValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1013 is tag 8106, sent as 170, 63.
                            case 1013:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.ModifyEntryValue == null)
                                        instance.ModifyEntryValue = ModifyEntryCommand.DeserializeLengthDelimited(stream);
                                    else
                                        ModifyEntryCommand.DeserializeLengthDelimited(stream, instance.ModifyEntryValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1014 is tag 8114, sent as 178, 63.
                            case 1014:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.AddModifierValue == null)
                                        instance.AddModifierValue = AddModifierCommand.DeserializeLengthDelimited(stream);
                                    else
                                        AddModifierCommand.DeserializeLengthDelimited(stream, instance.AddModifierValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1015 is tag 8122, sent as 186, 63.
                            case 1015:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.DeleteModifierValue == null)
                                        instance.DeleteModifierValue = DeleteModifierCommand.DeserializeLengthDelimited(stream);
                                    else
                                        DeleteModifierCommand.DeserializeLengthDelimited(stream, instance.DeleteModifierValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1016 is tag 8130, sent as 194, 63.
                            case 1016:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.ReplaceModifierValue == null)
                                        instance.ReplaceModifierValue = ReplaceModifierCommand.DeserializeLengthDelimited(stream);
                                    else
                                        ReplaceModifierCommand.DeserializeLengthDelimited(stream, instance.ReplaceModifierValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1017 is tag 8138, sent as 202, 63. Its first byte equals field
                            // 1001's, and only the second byte tells the two apart.
                            case 1017:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.ApplyCompValue == null)
                                        instance.ApplyCompValue = ApplyCompCommand.DeserializeLengthDelimited(stream);
                                    else
                                        ApplyCompCommand.DeserializeLengthDelimited(stream, instance.ApplyCompValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1018 is tag 8146, sent as 210, 63.
                            case 1018:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.DeleteCompValue == null)
                                        instance.DeleteCompValue = DeleteCompCommand.DeserializeLengthDelimited(stream);
                                    else
                                        DeleteCompCommand.DeserializeLengthDelimited(stream, instance.DeleteCompValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1019 is tag 8154, sent as 218, 63.
                            case 1019:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.ApplyPromoValue == null)
                                        instance.ApplyPromoValue = ApplyPromoCommand.DeserializeLengthDelimited(stream);
                                    else
                                        ApplyPromoCommand.DeserializeLengthDelimited(stream, instance.ApplyPromoValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1020 is tag 8162, sent as 226, 63.
                            case 1020:
                                // Field 1020 sent with wire type 1 instead has tag 8161, bytes
                                // 225, 63. It fails this test, and SkipKey drops the 8 bytes that
                                // wire type 1 carries.
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.AddPackagePromoValue == null)
                                        instance.AddPackagePromoValue = AddPackagePromoCommand.DeserializeLengthDelimited(stream);
                                    else
                                        AddPackagePromoCommand.DeserializeLengthDelimited(stream, instance.AddPackagePromoValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1021 is tag 8170, sent as 234, 63.
                            case 1021:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.DeletePackagePromoValue == null)
                                        instance.DeletePackagePromoValue = DeletePackagePromoCommand.DeserializeLengthDelimited(stream);
                                    else
                                        DeletePackagePromoCommand.DeserializeLengthDelimited(stream, instance.DeletePackagePromoValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1022 is tag 8178, sent as 242, 63.
                            case 1022:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.DeletePromoValue == null)
                                        instance.DeletePromoValue = DeletePromoCommand.DeserializeLengthDelimited(stream);
                                    else
                                        DeletePromoCommand.DeserializeLengthDelimited(stream, instance.DeletePromoValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1025 is tag 8202 = 64*128 + 10, sent as 138, 64. The numbers
                            // 1023 (250, 63) and 1024 (130, 64) between this case and the one
                            // before have no case and are skipped.
                            case 1025:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.CheckCategoryRequirementsValue == null)
                                        instance.CheckCategoryRequirementsValue = CheckCategoryRequirementsCommand.DeserializeLengthDelimited(stream);
                                    else
                                        CheckCategoryRequirementsCommand.DeserializeLengthDelimited(stream, instance.CheckCategoryRequirementsValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1026 is tag 8210, sent as 146, 64.
                            case 1026:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.ApplyPaymentValue == null)
                                        instance.ApplyPaymentValue = ApplyPaymentCommand.DeserializeLengthDelimited(stream);
                                    else
                                        ApplyPaymentCommand.DeserializeLengthDelimited(stream, instance.ApplyPaymentValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1027 is tag 8218, sent as 154, 64.
                            case 1027:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.ApplyPaymentSavedCardValue == null)
                                        instance.ApplyPaymentSavedCardValue = ApplyPaymentSavedCardCommand.DeserializeLengthDelimited(stream);
                                    else
                                        ApplyPaymentSavedCardCommand.DeserializeLengthDelimited(stream, instance.ApplyPaymentSavedCardValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1028 is tag 8226, sent as 162, 64.
                            case 1028:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.AdjustPaymentValue == null)
                                        instance.AdjustPaymentValue = AdjustPaymentCommand.DeserializeLengthDelimited(stream);
                                    else
                                        AdjustPaymentCommand.DeserializeLengthDelimited(stream, instance.AdjustPaymentValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1029 is tag 8234, sent as 170, 64.
                            case 1029:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.DeletePaymentValue == null)
                                        instance.DeletePaymentValue = DeletePaymentCommand.DeserializeLengthDelimited(stream);
                                    else
                                        DeletePaymentCommand.DeserializeLengthDelimited(stream, instance.DeletePaymentValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1030 is tag 8242, sent as 178, 64.
                            case 1030:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.ApplyEqualPayValue == null)
                                        instance.ApplyEqualPayValue = ApplyEqualPayCommand.DeserializeLengthDelimited(stream);
                                    else
                                        ApplyEqualPayCommand.DeserializeLengthDelimited(stream, instance.ApplyEqualPayValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1032 is tag 8258, sent as 194, 64. Field 1031 (186, 64) has no
                            // case.
                            case 1032:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    // A zero-length body, bytes 194, 64, 0, still takes this path
                                    // like a filled one, and the object returned by the nested
                                    // reader is assigned.
                                    if (instance.SetEqualPayGuestValue == null)
                                        instance.SetEqualPayGuestValue = SetEqualPayGuestCommand.DeserializeLengthDelimited(stream);
                                    else
                                        SetEqualPayGuestCommand.DeserializeLengthDelimited(stream, instance.SetEqualPayGuestValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1034 is tag 8274, sent as 210, 64. Field 1033 has no case and
                            // is skipped.
                            case 1034:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.MoveEntriesValue == null)
                                        instance.MoveEntriesValue = MoveEntriesCommand.DeserializeLengthDelimited(stream);
                                    else
                                        MoveEntriesCommand.DeserializeLengthDelimited(stream, instance.MoveEntriesValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1035 is tag 8282, sent as 218, 64.
                            case 1035:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.ReopenCheckValue == null)
                                        instance.ReopenCheckValue = ReopenCheckCommand.DeserializeLengthDelimited(stream);
                                    else
                                        ReopenCheckCommand.DeserializeLengthDelimited(stream, instance.ReopenCheckValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1036 is tag 8290, sent as 226, 64.
                            case 1036:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    // The length-delimited encoding puts a varint byte count
                                    // before the body. A 300-byte nested message is prefixed with
                                    // 172, 2, because 300 = 2*128 + 44 and 44 + 128 = 172.
                                    if (instance.PostPmsTransactionValue == null)
                                        instance.PostPmsTransactionValue = PostPMSTransactionCommand.DeserializeLengthDelimited(stream);
                                    else
                                        PostPMSTransactionCommand.DeserializeLengthDelimited(stream, instance.PostPmsTransactionValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1037 is tag 8298, sent as 234, 64.
                            case 1037:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.PmsPreauthValue == null)
                                        instance.PmsPreauthValue = PMSPreauthCommand.DeserializeLengthDelimited(stream);
                                    else
                                        PMSPreauthCommand.DeserializeLengthDelimited(stream, instance.PmsPreauthValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1038 is tag 8306, sent as 242, 64.
                            case 1038:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.PrintCheckValue == null)
                                        instance.PrintCheckValue = PrintCheckCommand.DeserializeLengthDelimited(stream);
                                    else
                                        PrintCheckCommand.DeserializeLengthDelimited(stream, instance.PrintCheckValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1039 is tag 8314, sent as 250, 64.
                            case 1039:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.GetPrintCheckValue == null)
                                        instance.GetPrintCheckValue = GetPrintCheckCommand.DeserializeLengthDelimited(stream);
                                    else
                                        GetPrintCheckCommand.DeserializeLengthDelimited(stream, instance.GetPrintCheckValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1040 is tag 8322 = 65*128 + 2, sent as 130, 65.
                            case 1040:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.SetTaxExemptValue == null)
                                        instance.SetTaxExemptValue = SetTaxExemptCommand.DeserializeLengthDelimited(stream);
                                    else
                                        SetTaxExemptCommand.DeserializeLengthDelimited(stream, instance.SetTaxExemptValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1041 is tag 8330, sent as 138, 65.
                            case 1041:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.SellGiftCardValue == null)
                                        instance.SellGiftCardValue = SellGiftCardCommand.DeserializeLengthDelimited(stream);
                                    else
                                        SellGiftCardCommand.DeserializeLengthDelimited(stream, instance.SellGiftCardValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1042 is tag 8338, sent as 146, 65.
                            case 1042:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.VoidGiftCardValue == null)
                                        instance.VoidGiftCardValue = VoidGiftCardCommand.DeserializeLengthDelimited(stream);
                                    else
                                        VoidGiftCardCommand.DeserializeLengthDelimited(stream, instance.VoidGiftCardValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1043 is tag 8346, sent as 154, 65.
                            case 1043:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.AddGratuityValue == null)
                                        instance.AddGratuityValue = AddGratuityCommand.DeserializeLengthDelimited(stream);
                                    else
                                        AddGratuityCommand.DeserializeLengthDelimited(stream, instance.AddGratuityValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1046 is tag 8370, sent as 178, 65. Fields 1044 and 1045 have
                            // no case and are skipped.
                            case 1046:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.ApplySpecialMessageValue == null)
                                        instance.ApplySpecialMessageValue = ApplySpecialMessageCommand.DeserializeLengthDelimited(stream);
                                    else
                                        ApplySpecialMessageCommand.DeserializeLengthDelimited(stream, instance.ApplySpecialMessageValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1047 is tag 8378, sent as 186, 65.
                            case 1047:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.PreAuthValue == null)
                                        instance.PreAuthValue = PreAuthCommand.DeserializeLengthDelimited(stream);
                                    else
                                        PreAuthCommand.DeserializeLengthDelimited(stream, instance.PreAuthValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1048 is tag 8386, sent as 194, 65.
                            case 1048:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.IncreasePreAuthValue == null)
                                        instance.IncreasePreAuthValue = IncreasePreAuthCommand.DeserializeLengthDelimited(stream);
                                    else
                                        IncreasePreAuthCommand.DeserializeLengthDelimited(stream, instance.IncreasePreAuthValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1049 is tag 8394, sent as 202, 65.
                            case 1049:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.ClosePreAuthValue == null)
                                        instance.ClosePreAuthValue = ClosePreAuthCommand.DeserializeLengthDelimited(stream);
                                    else
                                        ClosePreAuthCommand.DeserializeLengthDelimited(stream, instance.ClosePreAuthValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1050 is tag 8402, sent as 210, 65.
                            case 1050:
                                // Field 1050 sent with wire type 5 has tag 8405, bytes 213, 65. It
                                // fails here, and SkipKey drops the 4 bytes of a fixed32 value.
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.PrintPreAuthValue == null)
                                        instance.PrintPreAuthValue = PrintPreAuthCommand.DeserializeLengthDelimited(stream);
                                    else
                                        PrintPreAuthCommand.DeserializeLengthDelimited(stream, instance.PrintPreAuthValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1052 is tag 8418, sent as 226, 65. Field 1051 has no case.
                            case 1052:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.GetCheckBalanceForTenderValue == null)
                                        instance.GetCheckBalanceForTenderValue = GetCheckBalanceForTenderCommand.DeserializeLengthDelimited(stream);
                                    else
                                        GetCheckBalanceForTenderCommand.DeserializeLengthDelimited(stream, instance.GetCheckBalanceForTenderValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1053 is tag 8426, sent as 234, 65.
                            case 1053:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.ApplyItemQuantityValue == null)
                                        instance.ApplyItemQuantityValue = ApplyItemQuantityCommand.DeserializeLengthDelimited(stream);
                                    else
                                        ApplyItemQuantityCommand.DeserializeLengthDelimited(stream, instance.ApplyItemQuantityValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1054 is tag 8434, sent as 242, 65.
                            case 1054:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.ChangeSizeValue == null)
                                        instance.ChangeSizeValue = ChangeSizeCommand.DeserializeLengthDelimited(stream);
                                    else
                                        ChangeSizeCommand.DeserializeLengthDelimited(stream, instance.ChangeSizeValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1055 is tag 8442, sent as 250, 65.
                            case 1055:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    // Payload fields and byte 8 may arrive in any order. This
                                    // assignment does not depend on CurrentCommandType, and
                                    // nothing checks that the two agree.
                                    if (instance.CheckOutValue == null)
                                        instance.CheckOutValue = CheckOutCommand.DeserializeLengthDelimited(stream);
                                    else
                                        CheckOutCommand.DeserializeLengthDelimited(stream, instance.CheckOutValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1056 is tag 8450 = 66*128 + 2, sent as 130, 66.
                            case 1056:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.ClockInValue == null)
                                        instance.ClockInValue = ClockInCommand.DeserializeLengthDelimited(stream);
                                    else
                                        ClockInCommand.DeserializeLengthDelimited(stream, instance.ClockInValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1057 is tag 8458, sent as 138, 66.
                            case 1057:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.ClockOutValue == null)
                                        instance.ClockOutValue = ClockOutCommand.DeserializeLengthDelimited(stream);
                                    else
                                        ClockOutCommand.DeserializeLengthDelimited(stream, instance.ClockOutValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1058 is tag 8466, sent as 146, 66.
                            case 1058:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.AddCheckValue == null)
                                        instance.AddCheckValue = AddCheckCommand.DeserializeLengthDelimited(stream);
                                    else
                                        AddCheckCommand.DeserializeLengthDelimited(stream, instance.AddCheckValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1059 is tag 8474, sent as 154, 66.
                            case 1059:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.TransferTableValue == null)
                                        instance.TransferTableValue = TransferTableCommand.DeserializeLengthDelimited(stream);
                                    else
                                        TransferTableCommand.DeserializeLengthDelimited(stream, instance.TransferTableValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1060 is tag 8482, sent as 162, 66.
                            case 1060:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    // An exception thrown inside a nested reader is not caught in
                                    // this method. It leaves the instance holding only what was
                                    // assigned before it.
                                    if (instance.AcceptTableValue == null)
                                        instance.AcceptTableValue = AcceptTableCommand.DeserializeLengthDelimited(stream);
                                    else
                                        AcceptTableCommand.DeserializeLengthDelimited(stream, instance.AcceptTableValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1061 is tag 8490, sent as 170, 66.
                            case 1061:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.PerformCashDrawerPaidInOutValue == null)
                                        instance.PerformCashDrawerPaidInOutValue = PerformCashDrawerPaidInOutCommand.DeserializeLengthDelimited(stream);
                                    else
                                        PerformCashDrawerPaidInOutCommand.DeserializeLengthDelimited(stream, instance.PerformCashDrawerPaidInOutValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1062 is tag 8498, sent as 178, 66.
                            case 1062:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.AssignDrawerValue == null)
                                        instance.AssignDrawerValue = AssignDrawerCommand.DeserializeLengthDelimited(stream);
                                    else
                                        AssignDrawerCommand.DeserializeLengthDelimited(stream, instance.AssignDrawerValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1063 is tag 8506, sent as 186, 66.
                            case 1063:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.OpenDrawerValue == null)
                                        instance.OpenDrawerValue = OpenDrawerCommand.DeserializeLengthDelimited(stream);
                                    else
                                        OpenDrawerCommand.DeserializeLengthDelimited(stream, instance.OpenDrawerValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1065 is tag 8522, sent as 202, 66. Field 1064 has no case and
                            // is skipped.
                            case 1065:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.GetPendingClockInMessagesValue == null)
                                        instance.GetPendingClockInMessagesValue = GetPendingClockInMessagesCommand.DeserializeLengthDelimited(stream);
                                    else
                                        GetPendingClockInMessagesCommand.DeserializeLengthDelimited(stream, instance.GetPendingClockInMessagesValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1067 is tag 8538, sent as 218, 66. Field 1066 has no case.
                            case 1067:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.AcknowledgeClockInMessagesValue == null)
                                        instance.AcknowledgeClockInMessagesValue = AcknowledgeClockInMessagesCommand.DeserializeLengthDelimited(stream);
                                    else
                                        AcknowledgeClockInMessagesCommand.DeserializeLengthDelimited(stream, instance.AcknowledgeClockInMessagesValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1069 is tag 8554, sent as 234, 66. Field 1068 has no case.
                            case 1069:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.IsDrawerConfirmationNeededValue == null)
                                        instance.IsDrawerConfirmationNeededValue = IsDrawerConfirmationNeededCommand.DeserializeLengthDelimited(stream);
                                    else
                                        IsDrawerConfirmationNeededCommand.DeserializeLengthDelimited(stream, instance.IsDrawerConfirmationNeededValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1070 is tag 8562, sent as 242, 66.
                            case 1070:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.ConfirmDrawerBalanceValue == null)
                                        instance.ConfirmDrawerBalanceValue = ConfirmDrawerBalanceCommand.DeserializeLengthDelimited(stream);
                                    else
                                        ConfirmDrawerBalanceCommand.DeserializeLengthDelimited(stream, instance.ConfirmDrawerBalanceValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1071 is tag 8570, sent as 250, 66.
                            case 1071:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.CombineTablesValue == null)
                                        instance.CombineTablesValue = CombineTablesCommand.DeserializeLengthDelimited(stream);
                                    else
                                        CombineTablesCommand.DeserializeLengthDelimited(stream, instance.CombineTablesValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1072 is tag 8578 = 67*128 + 2, sent as 130, 67.
                            case 1072:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.DetachTablesValue == null)
                                        instance.DetachTablesValue = DetachTablesCommand.DeserializeLengthDelimited(stream);
                                    else
                                        DetachTablesCommand.DeserializeLengthDelimited(stream, instance.DetachTablesValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1073 is tag 8586, sent as 138, 67.
                            case 1073:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.AddTableValue == null)
                                        instance.AddTableValue = AddTableCommand.DeserializeLengthDelimited(stream);
                                    else
                                        AddTableCommand.DeserializeLengthDelimited(stream, instance.AddTableValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1074 is tag 8594, sent as 146, 67.
                            case 1074:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.AddSavedCardValue == null)
                                        instance.AddSavedCardValue = AddSavedCardCommand.DeserializeLengthDelimited(stream);
                                    else
                                        AddSavedCardCommand.DeserializeLengthDelimited(stream, instance.AddSavedCardValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1075 is tag 8602, sent as 154, 67.
                            case 1075:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.IsSavedCardAttachedValue == null)
                                        instance.IsSavedCardAttachedValue = IsSavedCardAttachedCommand.DeserializeLengthDelimited(stream);
                                    else
                                        IsSavedCardAttachedCommand.DeserializeLengthDelimited(stream, instance.IsSavedCardAttachedValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1076 is tag 8610, sent as 162, 67.
                            case 1076:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.RenameTableValue == null)
                                        instance.RenameTableValue = RenameTableCommand.DeserializeLengthDelimited(stream);
                                    else
                                        RenameTableCommand.DeserializeLengthDelimited(stream, instance.RenameTableValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1077 is tag 8618, sent as 170, 67.
                            case 1077:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    // If field 1077 appears a second time, that pass takes the
                                    // else branch and reads into the object created by the first
                                    // pass.
                                    if (instance.GetEmployeeFromLoginInfoValue == null)
                                        instance.GetEmployeeFromLoginInfoValue = GetEmployeeFromLoginInfoCommand.DeserializeLengthDelimited(stream);
                                    else
                                        GetEmployeeFromLoginInfoCommand.DeserializeLengthDelimited(stream, instance.GetEmployeeFromLoginInfoValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1078 is tag 8626, sent as 178, 67.
                            case 1078:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.LogInValue == null)
                                        instance.LogInValue = LogInCommand.DeserializeLengthDelimited(stream);
                                    else
                                        LogInCommand.DeserializeLengthDelimited(stream, instance.LogInValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1079 is tag 8634, sent as 186, 67.
                            case 1079:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.LogOutValue == null)
                                        instance.LogOutValue = LogOutCommand.DeserializeLengthDelimited(stream);
                                    else
                                        LogOutCommand.DeserializeLengthDelimited(stream, instance.LogOutValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1082 is tag 8658, sent as 210, 67. Fields 1080 and 1081 have
                            // no case and are skipped.
                            case 1082:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.CloseTableValue == null)
                                        instance.CloseTableValue = CloseTableCommand.DeserializeLengthDelimited(stream);
                                    else
                                        CloseTableCommand.DeserializeLengthDelimited(stream, instance.CloseTableValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1084 is tag 8674, sent as 226, 67. Field 1083 has no case.
                            case 1084:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.BeginGetTableValue == null)
                                        instance.BeginGetTableValue = BeginGetTableCommand.DeserializeLengthDelimited(stream);
                                    else
                                        BeginGetTableCommand.DeserializeLengthDelimited(stream, instance.BeginGetTableValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1085 is tag 8682, sent as 234, 67.
                            case 1085:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.EndGetTableValue == null)
                                        instance.EndGetTableValue = EndGetTableCommand.DeserializeLengthDelimited(stream);
                                    else
                                        EndGetTableCommand.DeserializeLengthDelimited(stream, instance.EndGetTableValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1086 is tag 8690, sent as 242, 67.
                            case 1086:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.BeginGetCheckValue == null)
                                        instance.BeginGetCheckValue = BeginGetCheckCommand.DeserializeLengthDelimited(stream);
                                    else
                                        BeginGetCheckCommand.DeserializeLengthDelimited(stream, instance.BeginGetCheckValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1087 is tag 8698, sent as 250, 67.
                            case 1087:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.EndGetCheckValue == null)
                                        instance.EndGetCheckValue = EndGetCheckCommand.DeserializeLengthDelimited(stream);
                                    else
                                        EndGetCheckCommand.DeserializeLengthDelimited(stream, instance.EndGetCheckValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1089 is tag 8714 = 68*128 + 10, sent as 138, 68. Field 1088
                            // (130, 68) has no case.
                            case 1089:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.QueryGiftCardBalanceValue == null)
                                        instance.QueryGiftCardBalanceValue = QueryGiftCardBalanceCommand.DeserializeLengthDelimited(stream);
                                    else
                                        QueryGiftCardBalanceCommand.DeserializeLengthDelimited(stream, instance.QueryGiftCardBalanceValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1090 is tag 8722, sent as 146, 68.
                            case 1090:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.GetGiftCardActivationStatusValue == null)
                                        instance.GetGiftCardActivationStatusValue = GetGiftCardActivationStatusCommand.DeserializeLengthDelimited(stream);
                                    else
                                        GetGiftCardActivationStatusCommand.DeserializeLengthDelimited(stream, instance.GetGiftCardActivationStatusValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1092 is tag 8738, sent as 162, 68. Field 1091 has no case and
                            // is skipped.
                            case 1092:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.PmsInquiryValue == null)
                                        instance.PmsInquiryValue = PMSInquiryCommand.DeserializeLengthDelimited(stream);
                                    else
                                        PMSInquiryCommand.DeserializeLengthDelimited(stream, instance.PmsInquiryValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1093 is tag 8746, sent as 170, 68.
                            case 1093:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.RecallOrderValue == null)
                                        instance.RecallOrderValue = RecallOrderCommand.DeserializeLengthDelimited(stream);
                                    else
                                        RecallOrderCommand.DeserializeLengthDelimited(stream, instance.RecallOrderValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1094 is tag 8754, sent as 178, 68.
                            case 1094:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.PrintXmlStringValue == null)
                                        instance.PrintXmlStringValue = PrintXMLStringCommand.DeserializeLengthDelimited(stream);
                                    else
                                        PrintXMLStringCommand.DeserializeLengthDelimited(stream, instance.PrintXmlStringValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1095 is tag 8762, sent as 186, 68.
                            case 1095:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.SetObjectAttributeValue == null)
                                        instance.SetObjectAttributeValue = SetObjectAttributeCommand.DeserializeLengthDelimited(stream);
                                    else
                                        SetObjectAttributeCommand.DeserializeLengthDelimited(stream, instance.SetObjectAttributeValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1096 is tag 8770, sent as 194, 68.
                            case 1096:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.GetObjectAttributeValue == null)
                                        instance.GetObjectAttributeValue = GetObjectAttributeCommand.DeserializeLengthDelimited(stream);
                                    else
                                        GetObjectAttributeCommand.DeserializeLengthDelimited(stream, instance.GetObjectAttributeValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1101 is tag 8810, sent as 234, 68. Fields 1097 to 1100 have no
                            // case and are skipped.
                            case 1101:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.ChangeCurrentlySelectedSeatValue == null)
                                        instance.ChangeCurrentlySelectedSeatValue = ChangeCurrentlySelectedSeatCommand.DeserializeLengthDelimited(stream);
                                    else
                                        ChangeCurrentlySelectedSeatCommand.DeserializeLengthDelimited(stream, instance.ChangeCurrentlySelectedSeatValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1102 is tag 8818, sent as 242, 68.
                            case 1102:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.GetAllObjectsValue == null)
                                        instance.GetAllObjectsValue = GetAllObjectsCommand.DeserializeLengthDelimited(stream);
                                    else
                                        GetAllObjectsCommand.DeserializeLengthDelimited(stream, instance.GetAllObjectsValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1103 is tag 8826, sent as 250, 68.
                            case 1103:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.GetObjectByIdValue == null)
                                        instance.GetObjectByIdValue = GetObjectByIdCommand.DeserializeLengthDelimited(stream);
                                    else
                                        GetObjectByIdCommand.DeserializeLengthDelimited(stream, instance.GetObjectByIdValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1104 is tag 8834 = 69*128 + 2, sent as 130, 69.
                            case 1104:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.ResetLogoutTimerValue == null)
                                        instance.ResetLogoutTimerValue = ResetLogoutTimerCommand.DeserializeLengthDelimited(stream);
                                    else
                                        ResetLogoutTimerCommand.DeserializeLengthDelimited(stream, instance.ResetLogoutTimerValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1105 is tag 8842, sent as 138, 69.
                            case 1105:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.GetCurrentLoggedInEmployeeValue == null)
                                        instance.GetCurrentLoggedInEmployeeValue = GetCurrentLoggedInEmployeeCommand.DeserializeLengthDelimited(stream);
                                    else
                                        GetCurrentLoggedInEmployeeCommand.DeserializeLengthDelimited(stream, instance.GetCurrentLoggedInEmployeeValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1107 is tag 8858, sent as 154, 69. Field 1106 has no case.
                            case 1107:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.CloseCheckValue == null)
                                        instance.CloseCheckValue = CloseCheckCommand.DeserializeLengthDelimited(stream);
                                    else
                                        CloseCheckCommand.DeserializeLengthDelimited(stream, instance.CloseCheckValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1108 is tag 8866, sent as 162, 69.
                            case 1108:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.ClearDanglingLocksValue == null)
                                        instance.ClearDanglingLocksValue = ClearDanglingLocksCommand.DeserializeLengthDelimited(stream);
                                    else
                                        ClearDanglingLocksCommand.DeserializeLengthDelimited(stream, instance.ClearDanglingLocksValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1109 is tag 8874, sent as 170, 69.
                            case 1109:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.LockOrderValue == null)
                                        instance.LockOrderValue = LockOrderCommand.DeserializeLengthDelimited(stream);
                                    else
                                        LockOrderCommand.DeserializeLengthDelimited(stream, instance.LockOrderValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1110 is tag 8882, sent as 178, 69.
                            case 1110:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.UnlockOrderValue == null)
                                        instance.UnlockOrderValue = UnlockOrderCommand.DeserializeLengthDelimited(stream);
                                    else
                                        UnlockOrderCommand.DeserializeLengthDelimited(stream, instance.UnlockOrderValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1113 is tag 8906, sent as 202, 69. Fields 1111 and 1112 have
                            // no case and are skipped.
                            case 1113:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.GetCurrentMenuValue == null)
                                        instance.GetCurrentMenuValue = GetCurrentMenuCommand.DeserializeLengthDelimited(stream);
                                    else
                                        GetCurrentMenuCommand.DeserializeLengthDelimited(stream, instance.GetCurrentMenuValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1114 is tag 8914, sent as 210, 69.
                            case 1114:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    // GetEventsValue and GetEventsDefinitionValue (field 1117) are
                                    // separate properties read by separate classes. Only the field
                                    // number decides which one a body goes to.
                                    if (instance.GetEventsValue == null)
                                        instance.GetEventsValue = GetEventsCommand.DeserializeLengthDelimited(stream);
                                    else
                                        GetEventsCommand.DeserializeLengthDelimited(stream, instance.GetEventsValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1115 is tag 8922, sent as 218, 69.
                            case 1115:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.GetPosStateValue == null)
                                        instance.GetPosStateValue = GetPosStateCommand.DeserializeLengthDelimited(stream);
                                    else
                                        GetPosStateCommand.DeserializeLengthDelimited(stream, instance.GetPosStateValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1116 is tag 8930, sent as 226, 69.
                            case 1116:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.GetEntitiesDefinitionValue == null)
                                        instance.GetEntitiesDefinitionValue = GetEntitiesDefinitionCommand.DeserializeLengthDelimited(stream);
                                    else
                                        GetEntitiesDefinitionCommand.DeserializeLengthDelimited(stream, instance.GetEntitiesDefinitionValue);
                                    continue;
                                }
                                else
                                    break;
                            // Field 1117 is tag 8938 = 69*128 + 106, sent as 234, 69. It is the
                            // highest number with a case, so 1118 and above are skipped.
                            case 1117:
                                if (key.WireType == Wire.LengthDelimited)
                                {
                                    if (instance.GetEventsDefinitionValue == null)
                                        instance.GetEventsDefinitionValue = GetEventsDefinitionCommand.DeserializeLengthDelimited(stream);
                                    else
                                        GetEventsDefinitionCommand.DeserializeLengthDelimited(stream, instance.GetEventsDefinitionValue);
                                    continue;
                                }
                                else
                                    break;
                        }
                        // Only reached for field numbers with no case above, or a payload field
                        // sent with a wire type other than length-delimited. The wire type in the
                        // key decides how many bytes are dropped, so the next tag is read from the
                        // right place.
                        ProtocolParser.SkipKey(stream, key);
                        // Ends the default branch after the skip, and the loop reads the next key
                        // byte. Skipped content is not kept anywhere, so a field this method must
                        // use needs a case above with the matching wire type.
                        break;
                }
            }
            // Returns the same object that was passed in. It is returned even when no key matched,
            // in which case the command type reset is the only change.
            return instance;
        }

    }

}
