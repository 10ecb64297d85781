/*
 * Writes one AlohaCommand to a stream in the protocol buffers wire format. The command type always
 * goes first as field 1, a varint. After it comes each nested command property that is not null,
 * each as a length-delimited field with a fixed two-byte key, in rising field-number order from
 * 1001 to 1117. Each nested command is written by its own type's static Serialize into a scratch
 * MemoryStream, so its byte length is known and can be written ahead of its bytes. The method
 * keeps no state between calls. It writes no overall length or end marker, so a caller that puts
 * several commands on one stream has to separate them itself.
 */
using System;

namespace Aloha.Commands
{
    [System.SerializableAttribute()]
    public partial class AlohaCommand
    {
        /// <summary>
        /// Static entry point that takes the target stream and the command explicitly. It writes
        /// straight into the caller's stream and never flushes, closes or rewinds it, so the caller
        /// owns the stream before and after the call. A null stream fails on the first WriteByte. A
        /// null instance fails when CurrentCommandType is read, after byte 8 has already gone out.
        /// Every nested property that is set is written, so a command with several of them set
        /// produces several fields; this method does not check that only one is present.
        /// </summary>
        public static void Serialize(global::System.IO.Stream stream, Aloha.Commands.AlohaCommand instance)
        {
            // Byte 8 is the protocol buffers key for field 1 with wire type 0 (varint): (1 << 3) |
            // 0 = 8. It fits in one byte because 8 is below 128.
            stream.WriteByte(8);
            // The command type is written even when it is zero, so the smallest possible output is
            // the two bytes 8, 0. The value is cast to ulong and written as a base-128 varint. For
            // example, a type value of 3 gives the bytes 8, 3, and a value of 300 gives 8, 172, 2,
            // since 300 = 44 + 2*128 and 44 | 0x80 = 172.
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, ((ulong)(instance.CurrentCommandType)));
            // Each nested command field is written only when its property is non-null. A null
            // property leaves no bytes at all, which a protocol buffers reader treats as an absent
            // field.
            if (instance.GetMenuItemPriceValue != null)
            {
                // The two key bytes are the varint for (field << 3) | 2, where wire type 2 means
                // length-delimited. Decoding 202, 62 gives (202 - 128) + 62*128 = 74 + 7936 =
                // 8010. Since 8010 = 1001*8 + 2, this is field 1001, carrying
                // GetMenuItemPriceValue. The key has to come before the length and the payload.
                stream.Write(new byte[] { 202, 62}, 0, 2);
                // A length-delimited field needs its byte count before its content. So the nested
                // command is first written into this scratch stream, and only then is anything
                // copied into the real stream. The using block disposes the scratch stream when
                // the field is done.
                using (global::System.IO.MemoryStream _ms14 = new global::System.IO.MemoryStream())
                {
                    // The nested type writes its own fields into the scratch stream through its
                    // own static Serialize. The scratch stream starts empty, so its Length
                    // afterwards is exactly the size of the nested message.
                    Aloha.Commands.GetMenuItemPriceCommand.Serialize(_ms14, instance.GetMenuItemPriceValue);
                    // MemoryStream.Length is a long. Casting it to uint narrows it to the 32-bit
                    // length that WriteUInt32 encodes.
                    uint _length14 = ((uint)(_ms14.Length));
                    // The length is written as a varint. A nested message shorter than 128 bytes
                    // needs one length byte. A 200-byte message needs two: 200 = 72 + 1*128,
                    // giving 72 | 0x80 = 200, then 1.
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length14);
                    // GetBuffer returns the scratch stream's internal array, which can be larger
                    // than the data written. Passing the length as the count copies only the real
                    // message bytes and leaves out unused capacity at the end of the array.
                    stream.Write(_ms14.GetBuffer(), 0, ((int)(_length14)));
                }
            }
            // Field 1003 holds AddItemValue. The key bytes 218, 62 decode to 90 + 62*128 = 8026,
            // and 8026 = 1003*8 + 2.
            if (instance.AddItemValue != null)
            {
                stream.Write(new byte[] { 218, 62}, 0, 2);
                using (global::System.IO.MemoryStream _ms15 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.AddItemCommand.Serialize(_ms15, instance.AddItemValue);
                    // If AddItemCommand.Serialize writes nothing, this length is 0. The field then
                    // appears as its key plus a single 0 byte, which still tells a reader the
                    // field is present though empty.
                    uint _length15 = ((uint)(_ms15.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length15);
                    stream.Write(_ms15.GetBuffer(), 0, ((int)(_length15)));
                }
            }
            // Field 1004 holds OrderUnorderedEntriesValue, with key 226, 62, that is 98 + 7936 =
            // 8034 = 1004*8 + 2. One more field number adds 8 to the first key byte while the
            // second byte stays 62.
            if (instance.OrderUnorderedEntriesValue != null)
            {
                stream.Write(new byte[] { 226, 62}, 0, 2);
                using (global::System.IO.MemoryStream _ms16 = new global::System.IO.MemoryStream())
                {
                    // If a nested Serialize throws, the key bytes written just above stay in the
                    // caller's stream, and no length or payload follows them.
                    Aloha.Commands.OrderUnorderedEntriesCommand.Serialize(_ms16, instance.OrderUnorderedEntriesValue);
                    uint _length16 = ((uint)(_ms16.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length16);
                    stream.Write(_ms16.GetBuffer(), 0, ((int)(_length16)));
                }
            }
            // Field 1006 holds OrderEntriesValue, with key 242, 62 = 114 + 7936 = 8050. The first
            // byte is 16 above the previous 226 because the field number rises by two, from 1004
            // to 1006.
            if (instance.OrderEntriesValue != null)
            {
                stream.Write(new byte[] { 242, 62}, 0, 2);
                using (global::System.IO.MemoryStream _ms17 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.OrderEntriesCommand.Serialize(_ms17, instance.OrderEntriesValue);
                    uint _length17 = ((uint)(_ms17.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length17);
                    stream.Write(_ms17.GetBuffer(), 0, ((int)(_length17)));
                }
            }
            // Field 1007 holds HoldEntriesValue, with key 250, 62 = 8058. 250 is the largest first
            // byte that still keeps the continuation bit and wire type 2, so the next field number
            // moves to the next second byte.
            if (instance.HoldEntriesValue != null)
            {
                stream.Write(new byte[] { 250, 62}, 0, 2);
                using (global::System.IO.MemoryStream _ms18 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.HoldEntriesCommand.Serialize(_ms18, instance.HoldEntriesValue);
                    uint _length18 = ((uint)(_ms18.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length18);
                    stream.Write(_ms18.GetBuffer(), 0, ((int)(_length18)));
                }
            }
            // Field 1008 holds MoveEntriesToNewSeatValue. 8066 = 2 + 63*128, so the first byte
            // restarts at 130 (0x80 | 2) and the second byte becomes 63. This wrap happens every
            // 16 field numbers.
            if (instance.MoveEntriesToNewSeatValue != null)
            {
                stream.Write(new byte[] { 130, 63}, 0, 2);
                using (global::System.IO.MemoryStream _ms19 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.MoveEntriesToNewSeatCommand.Serialize(_ms19, instance.MoveEntriesToNewSeatValue);
                    uint _length19 = ((uint)(_ms19.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length19);
                    stream.Write(_ms19.GetBuffer(), 0, ((int)(_length19)));
                }
            }
            // Field 1009 holds ClearEntriesValue, with key 138, 63 = 10 + 8064 = 8074 = 1009*8 +
            // 2.
            if (instance.ClearEntriesValue != null)
            {
                stream.Write(new byte[] { 138, 63}, 0, 2);
                using (global::System.IO.MemoryStream _ms20 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.ClearEntriesCommand.Serialize(_ms20, instance.ClearEntriesValue);
                    uint _length20 = ((uint)(_ms20.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length20);
                    stream.Write(_ms20.GetBuffer(), 0, ((int)(_length20)));
                }
            }
            // Field 1010 holds VoidEntriesValue, with key 146, 63 = 18 + 8064 = 8082 = 1010*8 + 2.
            if (instance.VoidEntriesValue != null)
            {
                stream.Write(new byte[] { 146, 63}, 0, 2);
                using (global::System.IO.MemoryStream _ms21 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.VoidEntriesCommand.Serialize(_ms21, instance.VoidEntriesValue);
                    uint _length21 = ((uint)(_ms21.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length21);
                    stream.Write(_ms21.GetBuffer(), 0, ((int)(_length21)));
                }
            }
            // Field 1011 holds RepeatEntriesValue, with key 154, 63 = 26 + 8064 = 8090 = 1011*8 +
            // 2.
            if (instance.RepeatEntriesValue != null)
            {
                stream.Write(new byte[] { 154, 63}, 0, 2);
                using (global::System.IO.MemoryStream _ms22 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.RepeatEntriesCommand.Serialize(_ms22, instance.RepeatEntriesValue);
                    uint _length22 = ((uint)(_ms22.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length22);
                    stream.Write(_ms22.GetBuffer(), 0, ((int)(_length22)));
                }
            }
            // Field 1013 holds ModifyEntryValue, with key 170, 63 = 42 + 8064 = 8106. The first
            // byte jumps by 16 from 154 because the field number goes from 1011 to 1013.
            if (instance.ModifyEntryValue != null)
            {
                stream.Write(new byte[] { 170, 63}, 0, 2);
                using (global::System.IO.MemoryStream _ms23 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.ModifyEntryCommand.Serialize(_ms23, instance.ModifyEntryValue);
                    uint _length23 = ((uint)(_ms23.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length23);
                    stream.Write(_ms23.GetBuffer(), 0, ((int)(_length23)));
                }
            }
            // Field 1014 holds AddModifierValue, with key 178, 63 = 50 + 8064 = 8114 = 1014*8 + 2.
            if (instance.AddModifierValue != null)
            {
                stream.Write(new byte[] { 178, 63}, 0, 2);
                using (global::System.IO.MemoryStream _ms24 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.AddModifierCommand.Serialize(_ms24, instance.AddModifierValue);
                    uint _length24 = ((uint)(_ms24.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length24);
                    stream.Write(_ms24.GetBuffer(), 0, ((int)(_length24)));
                }
            }
            // Field 1015 holds DeleteModifierValue, with key 186, 63 = 58 + 8064 = 8122 = 1015*8 +
            // 2.
            if (instance.DeleteModifierValue != null)
            {
                stream.Write(new byte[] { 186, 63}, 0, 2);
                using (global::System.IO.MemoryStream _ms25 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.DeleteModifierCommand.Serialize(_ms25, instance.DeleteModifierValue);
                    uint _length25 = ((uint)(_ms25.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length25);
                    stream.Write(_ms25.GetBuffer(), 0, ((int)(_length25)));
                }
            }
            // Field 1016 holds ReplaceModifierValue, with key 194, 63 = 66 + 8064 = 8130 = 1016*8
            // + 2.
            if (instance.ReplaceModifierValue != null)
            {
                stream.Write(new byte[] { 194, 63}, 0, 2);
                using (global::System.IO.MemoryStream _ms26 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.ReplaceModifierCommand.Serialize(_ms26, instance.ReplaceModifierValue);
                    uint _length26 = ((uint)(_ms26.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length26);
                    stream.Write(_ms26.GetBuffer(), 0, ((int)(_length26)));
                }
            }
            // Field 1017 holds ApplyCompValue, with key 202, 63 = 8138. Its first byte matches
            // field 1001's 202, so the second byte alone tells the two apart, and a reader must
            // read both bytes.
            if (instance.ApplyCompValue != null)
            {
                stream.Write(new byte[] { 202, 63}, 0, 2);
                using (global::System.IO.MemoryStream _ms27 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.ApplyCompCommand.Serialize(_ms27, instance.ApplyCompValue);
                    uint _length27 = ((uint)(_ms27.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length27);
                    stream.Write(_ms27.GetBuffer(), 0, ((int)(_length27)));
                }
            }
            // Field 1018 holds DeleteCompValue, with key 210, 63 = 82 + 8064 = 8146 = 1018*8 + 2.
            if (instance.DeleteCompValue != null)
            {
                stream.Write(new byte[] { 210, 63}, 0, 2);
                using (global::System.IO.MemoryStream _ms28 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.DeleteCompCommand.Serialize(_ms28, instance.DeleteCompValue);
                    uint _length28 = ((uint)(_ms28.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length28);
                    stream.Write(_ms28.GetBuffer(), 0, ((int)(_length28)));
                }
            }
            // Field 1019 holds ApplyPromoValue, with key 218, 63 = 90 + 8064 = 8154 = 1019*8 + 2.
            if (instance.ApplyPromoValue != null)
            {
                stream.Write(new byte[] { 218, 63}, 0, 2);
                using (global::System.IO.MemoryStream _ms29 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.ApplyPromoCommand.Serialize(_ms29, instance.ApplyPromoValue);
                    uint _length29 = ((uint)(_ms29.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length29);
                    stream.Write(_ms29.GetBuffer(), 0, ((int)(_length29)));
                }
            }
            // Field 1020 holds AddPackagePromoValue, with key 226, 63 = 98 + 8064 = 8162 = 1020*8
            // + 2.
            if (instance.AddPackagePromoValue != null)
            {
                stream.Write(new byte[] { 226, 63}, 0, 2);
                using (global::System.IO.MemoryStream _ms30 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.AddPackagePromoCommand.Serialize(_ms30, instance.AddPackagePromoValue);
                    uint _length30 = ((uint)(_ms30.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length30);
                    stream.Write(_ms30.GetBuffer(), 0, ((int)(_length30)));
                }
            }
            // Field 1021 holds DeletePackagePromoValue, with key 234, 63 = 106 + 8064 = 8170 =
            // 1021*8 + 2.
            if (instance.DeletePackagePromoValue != null)
            {
                stream.Write(new byte[] { 234, 63}, 0, 2);
                using (global::System.IO.MemoryStream _ms31 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.DeletePackagePromoCommand.Serialize(_ms31, instance.DeletePackagePromoValue);
                    uint _length31 = ((uint)(_ms31.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length31);
                    stream.Write(_ms31.GetBuffer(), 0, ((int)(_length31)));
                }
            }
            // Field 1022 holds DeletePromoValue, with key 242, 63 = 114 + 8064 = 8178 = 1022*8 +
            // 2.
            if (instance.DeletePromoValue != null)
            {
                stream.Write(new byte[] { 242, 63}, 0, 2);
                using (global::System.IO.MemoryStream _ms32 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.DeletePromoCommand.Serialize(_ms32, instance.DeletePromoValue);
                    uint _length32 = ((uint)(_ms32.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length32);
                    stream.Write(_ms32.GetBuffer(), 0, ((int)(_length32)));
                }
            }
            // Field 1025 holds CheckCategoryRequirementsValue. Its key is 138, 64 = 10 + 64*128 =
            // 8202 = 1025*8 + 2. The second byte moves to 64 because the field number passes 1023.
            if (instance.CheckCategoryRequirementsValue != null)
            {
                stream.Write(new byte[] { 138, 64}, 0, 2);
                using (global::System.IO.MemoryStream _ms33 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.CheckCategoryRequirementsCommand.Serialize(_ms33, instance.CheckCategoryRequirementsValue);
                    uint _length33 = ((uint)(_ms33.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length33);
                    stream.Write(_ms33.GetBuffer(), 0, ((int)(_length33)));
                }
            }
            // Field 1026 holds ApplyPaymentValue, with key 146, 64 = 18 + 8192 = 8210 = 1026*8 +
            // 2.
            if (instance.ApplyPaymentValue != null)
            {
                stream.Write(new byte[] { 146, 64}, 0, 2);
                using (global::System.IO.MemoryStream _ms34 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.ApplyPaymentCommand.Serialize(_ms34, instance.ApplyPaymentValue);
                    uint _length34 = ((uint)(_ms34.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length34);
                    stream.Write(_ms34.GetBuffer(), 0, ((int)(_length34)));
                }
            }
            // Field 1027 holds ApplyPaymentSavedCardValue, with key 154, 64 = 26 + 8192 = 8218 =
            // 1027*8 + 2.
            if (instance.ApplyPaymentSavedCardValue != null)
            {
                stream.Write(new byte[] { 154, 64}, 0, 2);
                using (global::System.IO.MemoryStream _ms35 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.ApplyPaymentSavedCardCommand.Serialize(_ms35, instance.ApplyPaymentSavedCardValue);
                    uint _length35 = ((uint)(_ms35.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length35);
                    stream.Write(_ms35.GetBuffer(), 0, ((int)(_length35)));
                }
            }
            // Field 1028 holds AdjustPaymentValue, with key 162, 64 = 34 + 8192 = 8226 = 1028*8 +
            // 2.
            if (instance.AdjustPaymentValue != null)
            {
                stream.Write(new byte[] { 162, 64}, 0, 2);
                using (global::System.IO.MemoryStream _ms36 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.AdjustPaymentCommand.Serialize(_ms36, instance.AdjustPaymentValue);
                    uint _length36 = ((uint)(_ms36.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length36);
                    stream.Write(_ms36.GetBuffer(), 0, ((int)(_length36)));
                }
            }
            // Field 1029 holds DeletePaymentValue, with key 170, 64 = 42 + 8192 = 8234 = 1029*8 +
            // 2.
            if (instance.DeletePaymentValue != null)
            {
                stream.Write(new byte[] { 170, 64}, 0, 2);
                using (global::System.IO.MemoryStream _ms37 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.DeletePaymentCommand.Serialize(_ms37, instance.DeletePaymentValue);
                    uint _length37 = ((uint)(_ms37.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length37);
                    stream.Write(_ms37.GetBuffer(), 0, ((int)(_length37)));
                }
            }
            // Field 1030 holds ApplyEqualPayValue, with key 178, 64 = 50 + 8192 = 8242 = 1030*8 +
            // 2.
            if (instance.ApplyEqualPayValue != null)
            {
                stream.Write(new byte[] { 178, 64}, 0, 2);
                using (global::System.IO.MemoryStream _ms38 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.ApplyEqualPayCommand.Serialize(_ms38, instance.ApplyEqualPayValue);
                    uint _length38 = ((uint)(_ms38.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length38);
                    stream.Write(_ms38.GetBuffer(), 0, ((int)(_length38)));
                }
            }
            // Field 1032 holds SetEqualPayGuestValue, with key 194, 64 = 66 + 8192 = 8258. The
            // first byte steps by 16 from 178 because the number goes up by two.
            if (instance.SetEqualPayGuestValue != null)
            {
                stream.Write(new byte[] { 194, 64}, 0, 2);
                using (global::System.IO.MemoryStream _ms39 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.SetEqualPayGuestCommand.Serialize(_ms39, instance.SetEqualPayGuestValue);
                    uint _length39 = ((uint)(_ms39.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length39);
                    stream.Write(_ms39.GetBuffer(), 0, ((int)(_length39)));
                }
            }
            // Field 1034 holds MoveEntriesValue, with key 210, 64 = 82 + 8192 = 8274 = 1034*8 + 2.
            if (instance.MoveEntriesValue != null)
            {
                stream.Write(new byte[] { 210, 64}, 0, 2);
                using (global::System.IO.MemoryStream _ms40 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.MoveEntriesCommand.Serialize(_ms40, instance.MoveEntriesValue);
                    uint _length40 = ((uint)(_ms40.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length40);
                    stream.Write(_ms40.GetBuffer(), 0, ((int)(_length40)));
                }
            }
            // Field 1035 holds ReopenCheckValue, with key 218, 64 = 90 + 8192 = 8282 = 1035*8 + 2.
            if (instance.ReopenCheckValue != null)
            {
                stream.Write(new byte[] { 218, 64}, 0, 2);
                using (global::System.IO.MemoryStream _ms41 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.ReopenCheckCommand.Serialize(_ms41, instance.ReopenCheckValue);
                    uint _length41 = ((uint)(_ms41.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length41);
                    stream.Write(_ms41.GetBuffer(), 0, ((int)(_length41)));
                }
            }
            // Field 1036 holds PostPmsTransactionValue, with key 226, 64 = 98 + 8192 = 8290. It is
            // written by PostPMSTransactionCommand.Serialize, whose name is cased differently from
            // the property.
            if (instance.PostPmsTransactionValue != null)
            {
                stream.Write(new byte[] { 226, 64}, 0, 2);
                using (global::System.IO.MemoryStream _ms42 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.PostPMSTransactionCommand.Serialize(_ms42, instance.PostPmsTransactionValue);
                    uint _length42 = ((uint)(_ms42.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length42);
                    stream.Write(_ms42.GetBuffer(), 0, ((int)(_length42)));
                }
            }
            // Field 1037 holds PmsPreauthValue, with key 234, 64 = 106 + 8192 = 8298. It is
            // written by PMSPreauthCommand.Serialize.
            if (instance.PmsPreauthValue != null)
            {
                stream.Write(new byte[] { 234, 64}, 0, 2);
                using (global::System.IO.MemoryStream _ms43 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.PMSPreauthCommand.Serialize(_ms43, instance.PmsPreauthValue);
                    uint _length43 = ((uint)(_ms43.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length43);
                    stream.Write(_ms43.GetBuffer(), 0, ((int)(_length43)));
                }
            }
            // Field 1038 holds PrintCheckValue, with key 242, 64 = 114 + 8192 = 8306 = 1038*8 + 2.
            if (instance.PrintCheckValue != null)
            {
                stream.Write(new byte[] { 242, 64}, 0, 2);
                using (global::System.IO.MemoryStream _ms44 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.PrintCheckCommand.Serialize(_ms44, instance.PrintCheckValue);
                    uint _length44 = ((uint)(_ms44.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length44);
                    stream.Write(_ms44.GetBuffer(), 0, ((int)(_length44)));
                }
            }
            // Field 1039 holds GetPrintCheckValue, with key 250, 64 = 122 + 8192 = 8314. This is
            // the last field before the second byte rolls over to 65.
            if (instance.GetPrintCheckValue != null)
            {
                stream.Write(new byte[] { 250, 64}, 0, 2);
                using (global::System.IO.MemoryStream _ms45 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.GetPrintCheckCommand.Serialize(_ms45, instance.GetPrintCheckValue);
                    uint _length45 = ((uint)(_ms45.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length45);
                    stream.Write(_ms45.GetBuffer(), 0, ((int)(_length45)));
                }
            }
            // Field 1040 holds SetTaxExemptValue, with key 130, 65 = 2 + 65*128 = 8322 = 1040*8 +
            // 2.
            if (instance.SetTaxExemptValue != null)
            {
                stream.Write(new byte[] { 130, 65}, 0, 2);
                using (global::System.IO.MemoryStream _ms46 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.SetTaxExemptCommand.Serialize(_ms46, instance.SetTaxExemptValue);
                    uint _length46 = ((uint)(_ms46.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length46);
                    stream.Write(_ms46.GetBuffer(), 0, ((int)(_length46)));
                }
            }
            // Field 1041 holds SellGiftCardValue, with key 138, 65 = 10 + 8320 = 8330 = 1041*8 +
            // 2.
            if (instance.SellGiftCardValue != null)
            {
                stream.Write(new byte[] { 138, 65}, 0, 2);
                using (global::System.IO.MemoryStream _ms47 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.SellGiftCardCommand.Serialize(_ms47, instance.SellGiftCardValue);
                    uint _length47 = ((uint)(_ms47.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length47);
                    stream.Write(_ms47.GetBuffer(), 0, ((int)(_length47)));
                }
            }
            // Field 1042 holds VoidGiftCardValue, with key 146, 65 = 18 + 8320 = 8338 = 1042*8 +
            // 2.
            if (instance.VoidGiftCardValue != null)
            {
                stream.Write(new byte[] { 146, 65}, 0, 2);
                using (global::System.IO.MemoryStream _ms48 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.VoidGiftCardCommand.Serialize(_ms48, instance.VoidGiftCardValue);
                    uint _length48 = ((uint)(_ms48.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length48);
                    stream.Write(_ms48.GetBuffer(), 0, ((int)(_length48)));
                }
            }
            // Field 1043 holds AddGratuityValue, with key 154, 65 = 26 + 8320 = 8346 = 1043*8 + 2.
            if (instance.AddGratuityValue != null)
            {
                stream.Write(new byte[] { 154, 65}, 0, 2);
                using (global::System.IO.MemoryStream _ms49 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.AddGratuityCommand.Serialize(_ms49, instance.AddGratuityValue);
                    uint _length49 = ((uint)(_ms49.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length49);
                    stream.Write(_ms49.GetBuffer(), 0, ((int)(_length49)));
                }
            }
            // Field 1046 holds ApplySpecialMessageValue, with key 178, 65 = 50 + 8320 = 8370. The
            // first byte jumps by 24 from 154 because the number rises by three.
            if (instance.ApplySpecialMessageValue != null)
            {
                stream.Write(new byte[] { 178, 65}, 0, 2);
                using (global::System.IO.MemoryStream _ms50 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.ApplySpecialMessageCommand.Serialize(_ms50, instance.ApplySpecialMessageValue);
                    uint _length50 = ((uint)(_ms50.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length50);
                    stream.Write(_ms50.GetBuffer(), 0, ((int)(_length50)));
                }
            }
            // Field 1047 holds PreAuthValue, with key 186, 65 = 58 + 8320 = 8378 = 1047*8 + 2.
            if (instance.PreAuthValue != null)
            {
                stream.Write(new byte[] { 186, 65}, 0, 2);
                using (global::System.IO.MemoryStream _ms51 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.PreAuthCommand.Serialize(_ms51, instance.PreAuthValue);
                    uint _length51 = ((uint)(_ms51.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length51);
                    stream.Write(_ms51.GetBuffer(), 0, ((int)(_length51)));
                }
            }
            // Field 1048 holds IncreasePreAuthValue, with key 194, 65 = 66 + 8320 = 8386 = 1048*8
            // + 2.
            if (instance.IncreasePreAuthValue != null)
            {
                stream.Write(new byte[] { 194, 65}, 0, 2);
                using (global::System.IO.MemoryStream _ms52 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.IncreasePreAuthCommand.Serialize(_ms52, instance.IncreasePreAuthValue);
                    uint _length52 = ((uint)(_ms52.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length52);
                    stream.Write(_ms52.GetBuffer(), 0, ((int)(_length52)));
                }
            }
            // Field 1049 holds ClosePreAuthValue, with key 202, 65 = 74 + 8320 = 8394 = 1049*8 +
            // 2.
            if (instance.ClosePreAuthValue != null)
            {
                stream.Write(new byte[] { 202, 65}, 0, 2);
                using (global::System.IO.MemoryStream _ms53 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.ClosePreAuthCommand.Serialize(_ms53, instance.ClosePreAuthValue);
                    uint _length53 = ((uint)(_ms53.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length53);
                    stream.Write(_ms53.GetBuffer(), 0, ((int)(_length53)));
                }
            }
            // Field 1050 holds PrintPreAuthValue, with key 210, 65 = 82 + 8320 = 8402 = 1050*8 +
            // 2.
            if (instance.PrintPreAuthValue != null)
            {
                stream.Write(new byte[] { 210, 65}, 0, 2);
                using (global::System.IO.MemoryStream _ms54 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.PrintPreAuthCommand.Serialize(_ms54, instance.PrintPreAuthValue);
                    uint _length54 = ((uint)(_ms54.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length54);
                    stream.Write(_ms54.GetBuffer(), 0, ((int)(_length54)));
                }
            }
            // Field 1052 holds GetCheckBalanceForTenderValue, with key 226, 65 = 98 + 8320 = 8418
            // = 1052*8 + 2.
            if (instance.GetCheckBalanceForTenderValue != null)
            {
                stream.Write(new byte[] { 226, 65}, 0, 2);
                using (global::System.IO.MemoryStream _ms55 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.GetCheckBalanceForTenderCommand.Serialize(_ms55, instance.GetCheckBalanceForTenderValue);
                    uint _length55 = ((uint)(_ms55.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length55);
                    stream.Write(_ms55.GetBuffer(), 0, ((int)(_length55)));
                }
            }
            // Field 1053 holds ApplyItemQuantityValue, with key 234, 65 = 106 + 8320 = 8426 =
            // 1053*8 + 2.
            if (instance.ApplyItemQuantityValue != null)
            {
                stream.Write(new byte[] { 234, 65}, 0, 2);
                using (global::System.IO.MemoryStream _ms56 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.ApplyItemQuantityCommand.Serialize(_ms56, instance.ApplyItemQuantityValue);
                    uint _length56 = ((uint)(_ms56.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length56);
                    stream.Write(_ms56.GetBuffer(), 0, ((int)(_length56)));
                }
            }
            // Field 1054 holds ChangeSizeValue, with key 242, 65 = 114 + 8320 = 8434 = 1054*8 + 2.
            if (instance.ChangeSizeValue != null)
            {
                stream.Write(new byte[] { 242, 65}, 0, 2);
                using (global::System.IO.MemoryStream _ms57 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.ChangeSizeCommand.Serialize(_ms57, instance.ChangeSizeValue);
                    uint _length57 = ((uint)(_ms57.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length57);
                    stream.Write(_ms57.GetBuffer(), 0, ((int)(_length57)));
                }
            }
            // Field 1055 holds CheckOutValue, with key 250, 65 = 122 + 8320 = 8442. The next field
            // wraps the second byte to 66.
            if (instance.CheckOutValue != null)
            {
                stream.Write(new byte[] { 250, 65}, 0, 2);
                using (global::System.IO.MemoryStream _ms58 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.CheckOutCommand.Serialize(_ms58, instance.CheckOutValue);
                    uint _length58 = ((uint)(_ms58.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length58);
                    stream.Write(_ms58.GetBuffer(), 0, ((int)(_length58)));
                }
            }
            // Field 1056 holds ClockInValue, with key 130, 66 = 2 + 66*128 = 8450 = 1056*8 + 2.
            if (instance.ClockInValue != null)
            {
                stream.Write(new byte[] { 130, 66}, 0, 2);
                using (global::System.IO.MemoryStream _ms59 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.ClockInCommand.Serialize(_ms59, instance.ClockInValue);
                    uint _length59 = ((uint)(_ms59.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length59);
                    stream.Write(_ms59.GetBuffer(), 0, ((int)(_length59)));
                }
            }
            // Field 1057 holds ClockOutValue, with key 138, 66 = 10 + 8448 = 8458 = 1057*8 + 2.
            if (instance.ClockOutValue != null)
            {
                stream.Write(new byte[] { 138, 66}, 0, 2);
                using (global::System.IO.MemoryStream _ms60 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.ClockOutCommand.Serialize(_ms60, instance.ClockOutValue);
                    uint _length60 = ((uint)(_ms60.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length60);
                    stream.Write(_ms60.GetBuffer(), 0, ((int)(_length60)));
                }
            }
            // Field 1058 holds AddCheckValue, with key 146, 66 = 18 + 8448 = 8466 = 1058*8 + 2.
            if (instance.AddCheckValue != null)
            {
                stream.Write(new byte[] { 146, 66}, 0, 2);
                using (global::System.IO.MemoryStream _ms61 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.AddCheckCommand.Serialize(_ms61, instance.AddCheckValue);
                    uint _length61 = ((uint)(_ms61.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length61);
                    stream.Write(_ms61.GetBuffer(), 0, ((int)(_length61)));
                }
            }
            // Field 1059 holds TransferTableValue, with key 154, 66 = 26 + 8448 = 8474 = 1059*8 +
            // 2.
            if (instance.TransferTableValue != null)
            {
                stream.Write(new byte[] { 154, 66}, 0, 2);
                using (global::System.IO.MemoryStream _ms62 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.TransferTableCommand.Serialize(_ms62, instance.TransferTableValue);
                    uint _length62 = ((uint)(_ms62.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length62);
                    stream.Write(_ms62.GetBuffer(), 0, ((int)(_length62)));
                }
            }
            // Field 1060 holds AcceptTableValue, with key 162, 66 = 34 + 8448 = 8482 = 1060*8 + 2.
            if (instance.AcceptTableValue != null)
            {
                stream.Write(new byte[] { 162, 66}, 0, 2);
                using (global::System.IO.MemoryStream _ms63 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.AcceptTableCommand.Serialize(_ms63, instance.AcceptTableValue);
                    uint _length63 = ((uint)(_ms63.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length63);
                    stream.Write(_ms63.GetBuffer(), 0, ((int)(_length63)));
                }
            }
            // Field 1061 holds PerformCashDrawerPaidInOutValue, with key 170, 66 = 42 + 8448 =
            // 8490 = 1061*8 + 2.
            if (instance.PerformCashDrawerPaidInOutValue != null)
            {
                stream.Write(new byte[] { 170, 66}, 0, 2);
                using (global::System.IO.MemoryStream _ms64 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.PerformCashDrawerPaidInOutCommand.Serialize(_ms64, instance.PerformCashDrawerPaidInOutValue);
                    uint _length64 = ((uint)(_ms64.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length64);
                    stream.Write(_ms64.GetBuffer(), 0, ((int)(_length64)));
                }
            }
            // Field 1062 holds AssignDrawerValue, with key 178, 66 = 50 + 8448 = 8498 = 1062*8 +
            // 2.
            if (instance.AssignDrawerValue != null)
            {
                stream.Write(new byte[] { 178, 66}, 0, 2);
                using (global::System.IO.MemoryStream _ms65 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.AssignDrawerCommand.Serialize(_ms65, instance.AssignDrawerValue);
                    uint _length65 = ((uint)(_ms65.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length65);
                    stream.Write(_ms65.GetBuffer(), 0, ((int)(_length65)));
                }
            }
            // Field 1063 holds OpenDrawerValue, with key 186, 66 = 58 + 8448 = 8506 = 1063*8 + 2.
            if (instance.OpenDrawerValue != null)
            {
                stream.Write(new byte[] { 186, 66}, 0, 2);
                using (global::System.IO.MemoryStream _ms66 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.OpenDrawerCommand.Serialize(_ms66, instance.OpenDrawerValue);
                    uint _length66 = ((uint)(_ms66.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length66);
                    stream.Write(_ms66.GetBuffer(), 0, ((int)(_length66)));
                }
            }
            // Field 1065 holds GetPendingClockInMessagesValue, with key 202, 66 = 74 + 8448 =
            // 8522. The first byte steps by 16 because the number rises by two.
            if (instance.GetPendingClockInMessagesValue != null)
            {
                stream.Write(new byte[] { 202, 66}, 0, 2);
                using (global::System.IO.MemoryStream _ms67 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.GetPendingClockInMessagesCommand.Serialize(_ms67, instance.GetPendingClockInMessagesValue);
                    uint _length67 = ((uint)(_ms67.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length67);
                    stream.Write(_ms67.GetBuffer(), 0, ((int)(_length67)));
                }
            }
            // Field 1067 holds AcknowledgeClockInMessagesValue, with key 218, 66 = 90 + 8448 =
            // 8538 = 1067*8 + 2.
            if (instance.AcknowledgeClockInMessagesValue != null)
            {
                stream.Write(new byte[] { 218, 66}, 0, 2);
                using (global::System.IO.MemoryStream _ms68 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.AcknowledgeClockInMessagesCommand.Serialize(_ms68, instance.AcknowledgeClockInMessagesValue);
                    uint _length68 = ((uint)(_ms68.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length68);
                    stream.Write(_ms68.GetBuffer(), 0, ((int)(_length68)));
                }
            }
            // Field 1069 holds IsDrawerConfirmationNeededValue, with key 234, 66 = 106 + 8448 =
            // 8554 = 1069*8 + 2.
            if (instance.IsDrawerConfirmationNeededValue != null)
            {
                stream.Write(new byte[] { 234, 66}, 0, 2);
                using (global::System.IO.MemoryStream _ms69 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.IsDrawerConfirmationNeededCommand.Serialize(_ms69, instance.IsDrawerConfirmationNeededValue);
                    uint _length69 = ((uint)(_ms69.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length69);
                    stream.Write(_ms69.GetBuffer(), 0, ((int)(_length69)));
                }
            }
            // Field 1070 holds ConfirmDrawerBalanceValue, with key 242, 66 = 114 + 8448 = 8562 =
            // 1070*8 + 2.
            if (instance.ConfirmDrawerBalanceValue != null)
            {
                stream.Write(new byte[] { 242, 66}, 0, 2);
                using (global::System.IO.MemoryStream _ms70 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.ConfirmDrawerBalanceCommand.Serialize(_ms70, instance.ConfirmDrawerBalanceValue);
                    uint _length70 = ((uint)(_ms70.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length70);
                    stream.Write(_ms70.GetBuffer(), 0, ((int)(_length70)));
                }
            }
            // Field 1071 holds CombineTablesValue, with key 250, 66 = 122 + 8448 = 8570. The next
            // field wraps the second byte to 67.
            if (instance.CombineTablesValue != null)
            {
                stream.Write(new byte[] { 250, 66}, 0, 2);
                using (global::System.IO.MemoryStream _ms71 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.CombineTablesCommand.Serialize(_ms71, instance.CombineTablesValue);
                    uint _length71 = ((uint)(_ms71.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length71);
                    stream.Write(_ms71.GetBuffer(), 0, ((int)(_length71)));
                }
            }
            // Field 1072 holds DetachTablesValue, with key 130, 67 = 2 + 67*128 = 8578 = 1072*8 +
            // 2.
            if (instance.DetachTablesValue != null)
            {
                stream.Write(new byte[] { 130, 67}, 0, 2);
                using (global::System.IO.MemoryStream _ms72 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.DetachTablesCommand.Serialize(_ms72, instance.DetachTablesValue);
                    uint _length72 = ((uint)(_ms72.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length72);
                    stream.Write(_ms72.GetBuffer(), 0, ((int)(_length72)));
                }
            }
            // Field 1073 holds AddTableValue, with key 138, 67 = 10 + 8576 = 8586 = 1073*8 + 2.
            if (instance.AddTableValue != null)
            {
                stream.Write(new byte[] { 138, 67}, 0, 2);
                using (global::System.IO.MemoryStream _ms73 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.AddTableCommand.Serialize(_ms73, instance.AddTableValue);
                    uint _length73 = ((uint)(_ms73.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length73);
                    stream.Write(_ms73.GetBuffer(), 0, ((int)(_length73)));
                }
            }
            // Field 1074 holds AddSavedCardValue, with key 146, 67 = 18 + 8576 = 8594 = 1074*8 +
            // 2.
            if (instance.AddSavedCardValue != null)
            {
                stream.Write(new byte[] { 146, 67}, 0, 2);
                using (global::System.IO.MemoryStream _ms74 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.AddSavedCardCommand.Serialize(_ms74, instance.AddSavedCardValue);
                    uint _length74 = ((uint)(_ms74.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length74);
                    stream.Write(_ms74.GetBuffer(), 0, ((int)(_length74)));
                }
            }
            // Field 1075 holds IsSavedCardAttachedValue, with key 154, 67 = 26 + 8576 = 8602 =
            // 1075*8 + 2.
            if (instance.IsSavedCardAttachedValue != null)
            {
                stream.Write(new byte[] { 154, 67}, 0, 2);
                using (global::System.IO.MemoryStream _ms75 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.IsSavedCardAttachedCommand.Serialize(_ms75, instance.IsSavedCardAttachedValue);
                    uint _length75 = ((uint)(_ms75.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length75);
                    stream.Write(_ms75.GetBuffer(), 0, ((int)(_length75)));
                }
            }
            // Field 1076 holds RenameTableValue, with key 162, 67 = 34 + 8576 = 8610 = 1076*8 + 2.
            if (instance.RenameTableValue != null)
            {
                stream.Write(new byte[] { 162, 67}, 0, 2);
                using (global::System.IO.MemoryStream _ms76 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.RenameTableCommand.Serialize(_ms76, instance.RenameTableValue);
                    uint _length76 = ((uint)(_ms76.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length76);
                    stream.Write(_ms76.GetBuffer(), 0, ((int)(_length76)));
                }
            }
            // Field 1077 holds GetEmployeeFromLoginInfoValue, with key 170, 67 = 42 + 8576 = 8618
            // = 1077*8 + 2.
            if (instance.GetEmployeeFromLoginInfoValue != null)
            {
                stream.Write(new byte[] { 170, 67}, 0, 2);
                using (global::System.IO.MemoryStream _ms77 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.GetEmployeeFromLoginInfoCommand.Serialize(_ms77, instance.GetEmployeeFromLoginInfoValue);
                    uint _length77 = ((uint)(_ms77.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length77);
                    stream.Write(_ms77.GetBuffer(), 0, ((int)(_length77)));
                }
            }
            // Field 1078 holds LogInValue, with key 178, 67 = 50 + 8576 = 8626 = 1078*8 + 2.
            if (instance.LogInValue != null)
            {
                stream.Write(new byte[] { 178, 67}, 0, 2);
                using (global::System.IO.MemoryStream _ms78 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.LogInCommand.Serialize(_ms78, instance.LogInValue);
                    uint _length78 = ((uint)(_ms78.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length78);
                    stream.Write(_ms78.GetBuffer(), 0, ((int)(_length78)));
                }
            }
            // Field 1079 holds LogOutValue, with key 186, 67 = 58 + 8576 = 8634 = 1079*8 + 2.
            if (instance.LogOutValue != null)
            {
                stream.Write(new byte[] { 186, 67}, 0, 2);
                using (global::System.IO.MemoryStream _ms79 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.LogOutCommand.Serialize(_ms79, instance.LogOutValue);
                    uint _length79 = ((uint)(_ms79.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length79);
                    stream.Write(_ms79.GetBuffer(), 0, ((int)(_length79)));
                }
            }
            // Field 1082 holds CloseTableValue, with key 210, 67 = 82 + 8576 = 8658. The first
            // byte jumps by 24 because the number rises by three.
            if (instance.CloseTableValue != null)
            {
                stream.Write(new byte[] { 210, 67}, 0, 2);
                using (global::System.IO.MemoryStream _ms80 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.CloseTableCommand.Serialize(_ms80, instance.CloseTableValue);
                    uint _length80 = ((uint)(_ms80.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length80);
                    stream.Write(_ms80.GetBuffer(), 0, ((int)(_length80)));
                }
            }
            // Field 1084 holds BeginGetTableValue, with key 226, 67 = 98 + 8576 = 8674 = 1084*8 +
            // 2.
            if (instance.BeginGetTableValue != null)
            {
                stream.Write(new byte[] { 226, 67}, 0, 2);
                using (global::System.IO.MemoryStream _ms81 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.BeginGetTableCommand.Serialize(_ms81, instance.BeginGetTableValue);
                    uint _length81 = ((uint)(_ms81.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length81);
                    stream.Write(_ms81.GetBuffer(), 0, ((int)(_length81)));
                }
            }
            // Field 1085 holds EndGetTableValue, with key 234, 67 = 106 + 8576 = 8682 = 1085*8 +
            // 2.
            if (instance.EndGetTableValue != null)
            {
                stream.Write(new byte[] { 234, 67}, 0, 2);
                using (global::System.IO.MemoryStream _ms82 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.EndGetTableCommand.Serialize(_ms82, instance.EndGetTableValue);
                    uint _length82 = ((uint)(_ms82.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length82);
                    stream.Write(_ms82.GetBuffer(), 0, ((int)(_length82)));
                }
            }
            // Field 1086 holds BeginGetCheckValue, with key 242, 67 = 114 + 8576 = 8690 = 1086*8 +
            // 2.
            if (instance.BeginGetCheckValue != null)
            {
                stream.Write(new byte[] { 242, 67}, 0, 2);
                using (global::System.IO.MemoryStream _ms83 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.BeginGetCheckCommand.Serialize(_ms83, instance.BeginGetCheckValue);
                    uint _length83 = ((uint)(_ms83.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length83);
                    stream.Write(_ms83.GetBuffer(), 0, ((int)(_length83)));
                }
            }
            // Field 1087 holds EndGetCheckValue, with key 250, 67 = 122 + 8576 = 8698 = 1087*8 +
            // 2.
            if (instance.EndGetCheckValue != null)
            {
                stream.Write(new byte[] { 250, 67}, 0, 2);
                using (global::System.IO.MemoryStream _ms84 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.EndGetCheckCommand.Serialize(_ms84, instance.EndGetCheckValue);
                    uint _length84 = ((uint)(_ms84.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length84);
                    stream.Write(_ms84.GetBuffer(), 0, ((int)(_length84)));
                }
            }
            // Field 1089 holds QueryGiftCardBalanceValue, with key 138, 68 = 10 + 68*128 = 8714 =
            // 1089*8 + 2.
            if (instance.QueryGiftCardBalanceValue != null)
            {
                stream.Write(new byte[] { 138, 68}, 0, 2);
                using (global::System.IO.MemoryStream _ms85 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.QueryGiftCardBalanceCommand.Serialize(_ms85, instance.QueryGiftCardBalanceValue);
                    uint _length85 = ((uint)(_ms85.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length85);
                    stream.Write(_ms85.GetBuffer(), 0, ((int)(_length85)));
                }
            }
            // Field 1090 holds GetGiftCardActivationStatusValue, with key 146, 68 = 18 + 8704 =
            // 8722 = 1090*8 + 2.
            if (instance.GetGiftCardActivationStatusValue != null)
            {
                stream.Write(new byte[] { 146, 68}, 0, 2);
                using (global::System.IO.MemoryStream _ms86 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.GetGiftCardActivationStatusCommand.Serialize(_ms86, instance.GetGiftCardActivationStatusValue);
                    uint _length86 = ((uint)(_ms86.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length86);
                    stream.Write(_ms86.GetBuffer(), 0, ((int)(_length86)));
                }
            }
            // Field 1092 holds PmsInquiryValue, with key 162, 68 = 34 + 8704 = 8738. It is written
            // by PMSInquiryCommand.Serialize.
            if (instance.PmsInquiryValue != null)
            {
                stream.Write(new byte[] { 162, 68}, 0, 2);
                using (global::System.IO.MemoryStream _ms87 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.PMSInquiryCommand.Serialize(_ms87, instance.PmsInquiryValue);
                    uint _length87 = ((uint)(_ms87.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length87);
                    stream.Write(_ms87.GetBuffer(), 0, ((int)(_length87)));
                }
            }
            // Field 1093 holds RecallOrderValue, with key 170, 68 = 42 + 8704 = 8746 = 1093*8 + 2.
            if (instance.RecallOrderValue != null)
            {
                stream.Write(new byte[] { 170, 68}, 0, 2);
                using (global::System.IO.MemoryStream _ms88 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.RecallOrderCommand.Serialize(_ms88, instance.RecallOrderValue);
                    uint _length88 = ((uint)(_ms88.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length88);
                    stream.Write(_ms88.GetBuffer(), 0, ((int)(_length88)));
                }
            }
            // Field 1094 holds PrintXmlStringValue, with key 178, 68 = 50 + 8704 = 8754. It is
            // written by PrintXMLStringCommand.Serialize.
            if (instance.PrintXmlStringValue != null)
            {
                stream.Write(new byte[] { 178, 68}, 0, 2);
                using (global::System.IO.MemoryStream _ms89 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.PrintXMLStringCommand.Serialize(_ms89, instance.PrintXmlStringValue);
                    uint _length89 = ((uint)(_ms89.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length89);
                    stream.Write(_ms89.GetBuffer(), 0, ((int)(_length89)));
                }
            }
            // Field 1095 holds SetObjectAttributeValue, with key 186, 68 = 58 + 8704 = 8762 =
            // 1095*8 + 2.
            if (instance.SetObjectAttributeValue != null)
            {
                stream.Write(new byte[] { 186, 68}, 0, 2);
                using (global::System.IO.MemoryStream _ms90 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.SetObjectAttributeCommand.Serialize(_ms90, instance.SetObjectAttributeValue);
                    uint _length90 = ((uint)(_ms90.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length90);
                    stream.Write(_ms90.GetBuffer(), 0, ((int)(_length90)));
                }
            }
            // Field 1096 holds GetObjectAttributeValue, with key 194, 68 = 66 + 8704 = 8770 =
            // 1096*8 + 2.
            if (instance.GetObjectAttributeValue != null)
            {
                stream.Write(new byte[] { 194, 68}, 0, 2);
                using (global::System.IO.MemoryStream _ms91 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.GetObjectAttributeCommand.Serialize(_ms91, instance.GetObjectAttributeValue);
                    uint _length91 = ((uint)(_ms91.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length91);
                    stream.Write(_ms91.GetBuffer(), 0, ((int)(_length91)));
                }
            }
            // Field 1101 holds ChangeCurrentlySelectedSeatValue, with key 234, 68 = 106 + 8704 =
            // 8810. The first byte jumps by 40 from 194 because the number rises by five.
            if (instance.ChangeCurrentlySelectedSeatValue != null)
            {
                stream.Write(new byte[] { 234, 68}, 0, 2);
                using (global::System.IO.MemoryStream _ms92 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.ChangeCurrentlySelectedSeatCommand.Serialize(_ms92, instance.ChangeCurrentlySelectedSeatValue);
                    uint _length92 = ((uint)(_ms92.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length92);
                    stream.Write(_ms92.GetBuffer(), 0, ((int)(_length92)));
                }
            }
            // Field 1102 holds GetAllObjectsValue, with key 242, 68 = 114 + 8704 = 8818 = 1102*8 +
            // 2.
            if (instance.GetAllObjectsValue != null)
            {
                stream.Write(new byte[] { 242, 68}, 0, 2);
                using (global::System.IO.MemoryStream _ms93 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.GetAllObjectsCommand.Serialize(_ms93, instance.GetAllObjectsValue);
                    uint _length93 = ((uint)(_ms93.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length93);
                    stream.Write(_ms93.GetBuffer(), 0, ((int)(_length93)));
                }
            }
            // Field 1103 holds GetObjectByIdValue, with key 250, 68 = 122 + 8704 = 8826. The next
            // field wraps the second byte to 69.
            if (instance.GetObjectByIdValue != null)
            {
                stream.Write(new byte[] { 250, 68}, 0, 2);
                using (global::System.IO.MemoryStream _ms94 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.GetObjectByIdCommand.Serialize(_ms94, instance.GetObjectByIdValue);
                    uint _length94 = ((uint)(_ms94.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length94);
                    stream.Write(_ms94.GetBuffer(), 0, ((int)(_length94)));
                }
            }
            // Field 1104 holds ResetLogoutTimerValue, with key 130, 69 = 2 + 69*128 = 8834 =
            // 1104*8 + 2.
            if (instance.ResetLogoutTimerValue != null)
            {
                stream.Write(new byte[] { 130, 69}, 0, 2);
                using (global::System.IO.MemoryStream _ms95 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.ResetLogoutTimerCommand.Serialize(_ms95, instance.ResetLogoutTimerValue);
                    uint _length95 = ((uint)(_ms95.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length95);
                    stream.Write(_ms95.GetBuffer(), 0, ((int)(_length95)));
                }
            }
            // Field 1105 holds GetCurrentLoggedInEmployeeValue, with key 138, 69 = 10 + 8832 =
            // 8842 = 1105*8 + 2.
            if (instance.GetCurrentLoggedInEmployeeValue != null)
            {
                stream.Write(new byte[] { 138, 69}, 0, 2);
                using (global::System.IO.MemoryStream _ms96 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.GetCurrentLoggedInEmployeeCommand.Serialize(_ms96, instance.GetCurrentLoggedInEmployeeValue);
                    uint _length96 = ((uint)(_ms96.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length96);
                    stream.Write(_ms96.GetBuffer(), 0, ((int)(_length96)));
                }
            }
            // Field 1107 holds CloseCheckValue, with key 154, 69 = 26 + 8832 = 8858 = 1107*8 + 2.
            if (instance.CloseCheckValue != null)
            {
                stream.Write(new byte[] { 154, 69}, 0, 2);
                using (global::System.IO.MemoryStream _ms97 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.CloseCheckCommand.Serialize(_ms97, instance.CloseCheckValue);
                    uint _length97 = ((uint)(_ms97.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length97);
                    stream.Write(_ms97.GetBuffer(), 0, ((int)(_length97)));
                }
            }
            // Field 1108 holds ClearDanglingLocksValue, with key 162, 69 = 34 + 8832 = 8866 =
            // 1108*8 + 2.
            if (instance.ClearDanglingLocksValue != null)
            {
                stream.Write(new byte[] { 162, 69}, 0, 2);
                using (global::System.IO.MemoryStream _ms98 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.ClearDanglingLocksCommand.Serialize(_ms98, instance.ClearDanglingLocksValue);
                    uint _length98 = ((uint)(_ms98.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length98);
                    stream.Write(_ms98.GetBuffer(), 0, ((int)(_length98)));
                }
            }
            // Field 1109 holds LockOrderValue, with key 170, 69 = 42 + 8832 = 8874 = 1109*8 + 2.
            if (instance.LockOrderValue != null)
            {
                stream.Write(new byte[] { 170, 69}, 0, 2);
                using (global::System.IO.MemoryStream _ms99 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.LockOrderCommand.Serialize(_ms99, instance.LockOrderValue);
                    uint _length99 = ((uint)(_ms99.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length99);
                    stream.Write(_ms99.GetBuffer(), 0, ((int)(_length99)));
                }
            }
            // Field 1110 holds UnlockOrderValue, with key 178, 69 = 50 + 8832 = 8882 = 1110*8 + 2.
            if (instance.UnlockOrderValue != null)
            {
                stream.Write(new byte[] { 178, 69}, 0, 2);
                using (global::System.IO.MemoryStream _ms100 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.UnlockOrderCommand.Serialize(_ms100, instance.UnlockOrderValue);
                    uint _length100 = ((uint)(_ms100.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length100);
                    stream.Write(_ms100.GetBuffer(), 0, ((int)(_length100)));
                }
            }
            // Field 1113 holds GetCurrentMenuValue, with key 202, 69 = 74 + 8832 = 8906. The first
            // byte jumps by 24 because the number rises by three.
            if (instance.GetCurrentMenuValue != null)
            {
                stream.Write(new byte[] { 202, 69}, 0, 2);
                using (global::System.IO.MemoryStream _ms101 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.GetCurrentMenuCommand.Serialize(_ms101, instance.GetCurrentMenuValue);
                    uint _length101 = ((uint)(_ms101.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length101);
                    stream.Write(_ms101.GetBuffer(), 0, ((int)(_length101)));
                }
            }
            // Field 1114 holds GetEventsValue, with key 210, 69 = 82 + 8832 = 8914 = 1114*8 + 2.
            if (instance.GetEventsValue != null)
            {
                stream.Write(new byte[] { 210, 69}, 0, 2);
                using (global::System.IO.MemoryStream _ms102 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.GetEventsCommand.Serialize(_ms102, instance.GetEventsValue);
                    uint _length102 = ((uint)(_ms102.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length102);
                    stream.Write(_ms102.GetBuffer(), 0, ((int)(_length102)));
                }
            }
            // Field 1115 holds GetPosStateValue, with key 218, 69 = 90 + 8832 = 8922 = 1115*8 + 2.
            if (instance.GetPosStateValue != null)
            {
                stream.Write(new byte[] { 218, 69}, 0, 2);
                using (global::System.IO.MemoryStream _ms103 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.GetPosStateCommand.Serialize(_ms103, instance.GetPosStateValue);
                    uint _length103 = ((uint)(_ms103.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length103);
                    stream.Write(_ms103.GetBuffer(), 0, ((int)(_length103)));
                }
            }
            // Field 1116 holds GetEntitiesDefinitionValue, with key 226, 69 = 98 + 8832 = 8930 =
            // 1116*8 + 2.
            if (instance.GetEntitiesDefinitionValue != null)
            {
                stream.Write(new byte[] { 226, 69}, 0, 2);
                using (global::System.IO.MemoryStream _ms104 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.GetEntitiesDefinitionCommand.Serialize(_ms104, instance.GetEntitiesDefinitionValue);
                    uint _length104 = ((uint)(_ms104.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length104);
                    stream.Write(_ms104.GetBuffer(), 0, ((int)(_length104)));
                }
            }
            // Field 1117 holds GetEventsDefinitionValue, with key 234, 69 = 106 + 8832 = 8938 =
            // 1117*8 + 2. This is the highest field the method writes. Nothing follows it, so the
            // message ends after this field's payload, or after the command type when every nested
            // property is null.
            if (instance.GetEventsDefinitionValue != null)
            {
                stream.Write(new byte[] { 234, 69}, 0, 2);
                using (global::System.IO.MemoryStream _ms105 = new global::System.IO.MemoryStream())
                {
                    Aloha.Commands.GetEventsDefinitionCommand.Serialize(_ms105, instance.GetEventsDefinitionValue);
                    uint _length105 = ((uint)(_ms105.Length));
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, _length105);
                    // This copy ends the method's last field. Like every other field, it writes
                    // only Length bytes from the scratch buffer, not the whole backing array.
                    stream.Write(_ms105.GetBuffer(), 0, ((int)(_length105)));
                }
            }
        }
    }

}
