/*
 * Decodes one length-bounded protobuf message from a stream into an AlohaCommand, which holds a
 * command type and a set of optional sub-command objects. DeserializeLength fills an instance that
 * the caller supplies. Field 1 sets CurrentCommandType. Each recognised length-delimited field
 * number from 1001 upward hands its payload to that sub-command type's own
 * DeserializeLengthDelimited. Every other field is stepped over with ProtocolParser.SkipKey. A
 * sub-command that is already set is merged into rather than replaced, and the read must end
 * exactly at stream.Position plus the given length or an exception is thrown.
 */
using Aloha.Commands;
using SilentOrbit.ProtocolBuffers;
using System;
using System.IO;

namespace Aloha.Commands
{
    [global::System.Serializable]
    public partial class AlohaCommand
    {

		#region Properties
        /// <summary>
        /// Set from field 1 of the message. It is stored independently of the sub-command fields:
        /// every sub-command present in the stream is read no matter which type this holds, so
        /// callers must match the two themselves.
        /// </summary>
        public CommandType CurrentCommandType {get; set;}
                
        /// <summary>
        /// Each sub-command property below stays null unless its field appears in the message. A
        /// message can fill several of them at once.
        /// </summary>
        public GetMenuItemPriceCommand GetMenuItemPriceValue {get; set;}
                
        /// <summary>
        /// Filled from field 1003. Its key is 1003 &lt;&lt; 3 | 2 = 8026, which arrives as the two
        /// varint bytes 218 and 62. Field 1002 has no property and goes to the default branch.
        /// </summary>
        public AddItemCommand AddItemValue {get; set;}
                
        /// <summary>
        /// Filled from field 1004 only when that field arrives length-delimited. With any other
        /// wire type the payload is skipped and this keeps whatever value it held before the read.
        /// </summary>
        public OrderUnorderedEntriesCommand OrderUnorderedEntriesValue {get; set;}
                
        /// <summary>
        /// Filled from field 1006, key 8050, whose varint bytes are 242 and 62. Field 1005 has no
        /// case, so no property corresponds to it.
        /// </summary>
        public OrderEntriesCommand OrderEntriesValue {get; set;}
                
        /// <summary>
        /// Filled from field 1007. If that field appears twice in one message, the second payload
        /// merges into the object built from the first.
        /// </summary>
        public HoldEntriesCommand HoldEntriesValue {get; set;}
                
        /// <summary>
        /// Filled from field 1008. It is independent of CurrentCommandType, so one message may set
        /// it alongside unrelated sub-commands.
        /// </summary>
        public MoveEntriesToNewSeatCommand MoveEntriesToNewSeatValue {get; set;}
                
        /// <summary>
        /// Filled from field 1009 by ClearEntriesCommand.DeserializeLengthDelimited, either as a
        /// new object or merged into the existing one.
        /// </summary>
        public ClearEntriesCommand ClearEntriesValue {get; set;}
                
        /// <summary>
        /// Filled from field 1010. On a fresh instance it stays null when that field is absent.
        /// </summary>
        public VoidEntriesCommand VoidEntriesValue {get; set;}
                
        /// <summary>
        /// Filled from field 1011. Field 1012 is not handled, and any data sent under it is
        /// skipped.
        /// </summary>
        public RepeatEntriesCommand RepeatEntriesValue {get; set;}
                
        /// <summary>
        /// Filled from field 1013, key 8106, whose varint bytes are 170 and 63.
        /// </summary>
        public ModifyEntryCommand ModifyEntryValue {get; set;}
                
        /// <summary>
        /// Filled from field 1014 when the key's wire type is length-delimited. A varint or
        /// fixed-width value under that number leaves it unchanged.
        /// </summary>
        public AddModifierCommand AddModifierValue {get; set;}
                
        /// <summary>
        /// Filled from field 1015. The read never touches it if that field is missing, so a reused
        /// instance still shows the previous message's value.
        /// </summary>
        public DeleteModifierCommand DeleteModifierValue {get; set;}
                
        /// <summary>
        /// Filled from field 1016 through ReplaceModifierCommand's own deserializer, which consumes
        /// the whole field payload.
        /// </summary>
        public ReplaceModifierCommand ReplaceModifierValue {get; set;}
                
        /// <summary>
        /// Filled from field 1017. DeserializeLength only creates or merges this object and never
        /// sets it back to null.
        /// </summary>
        public ApplyCompCommand ApplyCompValue {get; set;}
                
        /// <summary>
        /// Filled from field 1018, the number right after ApplyCompValue's field 1017.
        /// </summary>
        public DeleteCompCommand DeleteCompValue {get; set;}
                
        /// <summary>
        /// Filled from field 1019. A value of another wire type under that number is skipped
        /// instead of being read here.
        /// </summary>
        public ApplyPromoCommand ApplyPromoValue {get; set;}
                
        /// <summary>
        /// Filled from field 1020, key 8162.
        /// </summary>
        public AddPackagePromoCommand AddPackagePromoValue {get; set;}
                
        /// <summary>
        /// Filled from field 1021. A second occurrence merges into the object that is already set.
        /// </summary>
        public DeletePackagePromoCommand DeletePackagePromoValue {get; set;}
                
        /// <summary>
        /// Filled from field 1022. Fields 1023 and 1024 have no case, so their data is skipped.
        /// </summary>
        public DeletePromoCommand DeletePromoValue {get; set;}
                
        /// <summary>
        /// Filled from field 1025, key 8202, whose varint bytes are 138 and 64.
        /// </summary>
        public CheckCategoryRequirementsCommand CheckCategoryRequirementsValue {get; set;}
                
        /// <summary>
        /// Filled from field 1026. It can be set in the same message as ApplyPaymentSavedCardValue,
        /// because the two use different field numbers.
        /// </summary>
        public ApplyPaymentCommand ApplyPaymentValue {get; set;}
                
        /// <summary>
        /// Filled from field 1027, apart from ApplyPaymentValue's field 1026.
        /// </summary>
        public ApplyPaymentSavedCardCommand ApplyPaymentSavedCardValue {get; set;}
                
        /// <summary>
        /// Filled from field 1028 when that field is length-delimited.
        /// </summary>
        public AdjustPaymentCommand AdjustPaymentValue {get; set;}
                
        /// <summary>
        /// Filled from field 1029. It stays null on a fresh instance when that field is absent.
        /// </summary>
        public DeletePaymentCommand DeletePaymentValue {get; set;}
                
        /// <summary>
        /// Filled from field 1030. Field 1031 is not handled.
        /// </summary>
        public ApplyEqualPayCommand ApplyEqualPayValue {get; set;}
                
        /// <summary>
        /// Filled from field 1032, key 8258, whose varint bytes are 194 and 64.
        /// </summary>
        public SetEqualPayGuestCommand SetEqualPayGuestValue {get; set;}
                
        /// <summary>
        /// Filled from field 1034, which is a different field from MoveEntriesToNewSeatValue's
        /// 1008. Field 1033 is skipped.
        /// </summary>
        public MoveEntriesCommand MoveEntriesValue {get; set;}
                
        /// <summary>
        /// Filled from field 1035.
        /// </summary>
        public ReopenCheckCommand ReopenCheckValue {get; set;}
                
        /// <summary>
        /// Filled from field 1036. The property is spelled PostPmsTransactionValue while its type
        /// is PostPMSTransactionCommand.
        /// </summary>
        public PostPMSTransactionCommand PostPmsTransactionValue {get; set;}
                
        /// <summary>
        /// Filled from field 1037, with type PMSPreauthCommand. It is separate from PreAuthValue at
        /// field 1047.
        /// </summary>
        public PMSPreauthCommand PmsPreauthValue {get; set;}
                
        /// <summary>
        /// Filled from field 1038.
        /// </summary>
        public PrintCheckCommand PrintCheckValue {get; set;}
                
        /// <summary>
        /// Filled from field 1039, the number right after PrintCheckValue's field.
        /// </summary>
        public GetPrintCheckCommand GetPrintCheckValue {get; set;}
                
        /// <summary>
        /// Filled from field 1040 when the key's wire type is length-delimited.
        /// </summary>
        public SetTaxExemptCommand SetTaxExemptValue {get; set;}
                
        /// <summary>
        /// Filled from field 1041.
        /// </summary>
        public SellGiftCardCommand SellGiftCardValue {get; set;}
                
        /// <summary>
        /// Filled from field 1042.
        /// </summary>
        public VoidGiftCardCommand VoidGiftCardValue {get; set;}
                
        /// <summary>
        /// Filled from field 1043. Fields 1044 and 1045 fall to the default branch.
        /// </summary>
        public AddGratuityCommand AddGratuityValue {get; set;}
                
        /// <summary>
        /// Filled from field 1046, key 8370, whose varint bytes are 178 and 65.
        /// </summary>
        public ApplySpecialMessageCommand ApplySpecialMessageValue {get; set;}
                
        /// <summary>
        /// Filled from field 1047. It is separate from PmsPreauthValue at field 1037, and both may
        /// be set at once.
        /// </summary>
        public PreAuthCommand PreAuthValue {get; set;}
                
        /// <summary>
        /// Filled from field 1048.
        /// </summary>
        public IncreasePreAuthCommand IncreasePreAuthValue {get; set;}
                
        /// <summary>
        /// Filled from field 1049.
        /// </summary>
        public ClosePreAuthCommand ClosePreAuthValue {get; set;}
                
        /// <summary>
        /// Filled from field 1050. Field 1051 is skipped.
        /// </summary>
        public PrintPreAuthCommand PrintPreAuthValue {get; set;}
                
        /// <summary>
        /// Filled from field 1052, key 8418, whose varint bytes are 226 and 65.
        /// </summary>
        public GetCheckBalanceForTenderCommand GetCheckBalanceForTenderValue {get; set;}
                
        /// <summary>
        /// Filled from field 1053.
        /// </summary>
        public ApplyItemQuantityCommand ApplyItemQuantityValue {get; set;}
                
        /// <summary>
        /// Filled from field 1054.
        /// </summary>
        public ChangeSizeCommand ChangeSizeValue {get; set;}
                
        /// <summary>
        /// Filled from field 1055.
        /// </summary>
        public CheckOutCommand CheckOutValue {get; set;}
                
        /// <summary>
        /// Filled from field 1056. It can coexist with ClockOutValue at field 1057 in one message.
        /// </summary>
        public ClockInCommand ClockInValue {get; set;}
                
        /// <summary>
        /// Filled from field 1057.
        /// </summary>
        public ClockOutCommand ClockOutValue {get; set;}
                
        /// <summary>
        /// Filled from field 1058.
        /// </summary>
        public AddCheckCommand AddCheckValue {get; set;}
                
        /// <summary>
        /// Filled from field 1059.
        /// </summary>
        public TransferTableCommand TransferTableValue {get; set;}
                
        /// <summary>
        /// Filled from field 1060.
        /// </summary>
        public AcceptTableCommand AcceptTableValue {get; set;}
                
        /// <summary>
        /// Filled from field 1061.
        /// </summary>
        public PerformCashDrawerPaidInOutCommand PerformCashDrawerPaidInOutValue {get; set;}
                
        /// <summary>
        /// Filled from field 1062.
        /// </summary>
        public AssignDrawerCommand AssignDrawerValue {get; set;}
                
        /// <summary>
        /// Filled from field 1063. Field 1064 has no case.
        /// </summary>
        public OpenDrawerCommand OpenDrawerValue {get; set;}
                
        /// <summary>
        /// Filled from field 1065, key 8522, whose varint bytes are 202 and 66. Field 1066 is
        /// skipped.
        /// </summary>
        public GetPendingClockInMessagesCommand GetPendingClockInMessagesValue {get; set;}
                
        /// <summary>
        /// Filled from field 1067. Field 1068 is skipped.
        /// </summary>
        public AcknowledgeClockInMessagesCommand AcknowledgeClockInMessagesValue {get; set;}
                
        /// <summary>
        /// Filled from field 1069.
        /// </summary>
        public IsDrawerConfirmationNeededCommand IsDrawerConfirmationNeededValue {get; set;}
                
        /// <summary>
        /// Filled from field 1070.
        /// </summary>
        public ConfirmDrawerBalanceCommand ConfirmDrawerBalanceValue {get; set;}
                
        /// <summary>
        /// Filled from field 1071.
        /// </summary>
        public CombineTablesCommand CombineTablesValue {get; set;}
                
        /// <summary>
        /// Filled from field 1072.
        /// </summary>
        public DetachTablesCommand DetachTablesValue {get; set;}
                
        /// <summary>
        /// Filled from field 1073.
        /// </summary>
        public AddTableCommand AddTableValue {get; set;}
                
        /// <summary>
        /// Filled from field 1074.
        /// </summary>
        public AddSavedCardCommand AddSavedCardValue {get; set;}
                
        /// <summary>
        /// Filled from field 1075.
        /// </summary>
        public IsSavedCardAttachedCommand IsSavedCardAttachedValue {get; set;}
                
        /// <summary>
        /// Filled from field 1076.
        /// </summary>
        public RenameTableCommand RenameTableValue {get; set;}
                
        /// <summary>
        /// Filled from field 1077.
        /// </summary>
        public GetEmployeeFromLoginInfoCommand GetEmployeeFromLoginInfoValue {get; set;}
                
        /// <summary>
        /// Filled from field 1078.
        /// </summary>
        public LogInCommand LogInValue {get; set;}
                
        /// <summary>
        /// Filled from field 1079. Fields 1080 and 1081 have no case.
        /// </summary>
        public LogOutCommand LogOutValue {get; set;}
                
        /// <summary>
        /// Filled from field 1082, key 8658, whose varint bytes are 210 and 67. Field 1083 is
        /// skipped.
        /// </summary>
        public CloseTableCommand CloseTableValue {get; set;}
                
        /// <summary>
        /// Filled from field 1084.
        /// </summary>
        public BeginGetTableCommand BeginGetTableValue {get; set;}
                
        /// <summary>
        /// Filled from field 1085.
        /// </summary>
        public EndGetTableCommand EndGetTableValue {get; set;}
                
        /// <summary>
        /// Filled from field 1086.
        /// </summary>
        public BeginGetCheckCommand BeginGetCheckValue {get; set;}
                
        /// <summary>
        /// Filled from field 1087. Field 1088 is skipped.
        /// </summary>
        public EndGetCheckCommand EndGetCheckValue {get; set;}
                
        /// <summary>
        /// Filled from field 1089.
        /// </summary>
        public QueryGiftCardBalanceCommand QueryGiftCardBalanceValue {get; set;}
                
        /// <summary>
        /// Filled from field 1090. Field 1091 is skipped.
        /// </summary>
        public GetGiftCardActivationStatusCommand GetGiftCardActivationStatusValue {get; set;}
                
        /// <summary>
        /// Filled from field 1092. The property is spelled PmsInquiryValue while its type is
        /// PMSInquiryCommand.
        /// </summary>
        public PMSInquiryCommand PmsInquiryValue {get; set;}
                
        /// <summary>
        /// Filled from field 1093.
        /// </summary>
        public RecallOrderCommand RecallOrderValue {get; set;}
                
        /// <summary>
        /// Filled from field 1094. The property is spelled PrintXmlStringValue while its type is
        /// PrintXMLStringCommand.
        /// </summary>
        public PrintXMLStringCommand PrintXmlStringValue {get; set;}
                
        /// <summary>
        /// Filled from field 1095.
        /// </summary>
        public SetObjectAttributeCommand SetObjectAttributeValue {get; set;}
                
        /// <summary>
        /// Filled from field 1096. Fields 1097 through 1100 have no case.
        /// </summary>
        public GetObjectAttributeCommand GetObjectAttributeValue {get; set;}
                
        /// <summary>
        /// Filled from field 1101, key 8810, whose varint bytes are 234 and 68.
        /// </summary>
        public ChangeCurrentlySelectedSeatCommand ChangeCurrentlySelectedSeatValue {get; set;}
                
        /// <summary>
        /// Filled from field 1102.
        /// </summary>
        public GetAllObjectsCommand GetAllObjectsValue {get; set;}
                
        /// <summary>
        /// Filled from field 1103.
        /// </summary>
        public GetObjectByIdCommand GetObjectByIdValue {get; set;}
                
        /// <summary>
        /// Filled from field 1104.
        /// </summary>
        public ResetLogoutTimerCommand ResetLogoutTimerValue {get; set;}
                
        /// <summary>
        /// Filled from field 1105. Field 1106 is skipped.
        /// </summary>
        public GetCurrentLoggedInEmployeeCommand GetCurrentLoggedInEmployeeValue {get; set;}
                
        /// <summary>
        /// Filled from field 1107.
        /// </summary>
        public CloseCheckCommand CloseCheckValue {get; set;}
                
        /// <summary>
        /// Filled from field 1108.
        /// </summary>
        public ClearDanglingLocksCommand ClearDanglingLocksValue {get; set;}
                
        /// <summary>
        /// Filled from field 1109.
        /// </summary>
        public LockOrderCommand LockOrderValue {get; set;}
                
        /// <summary>
        /// Filled from field 1110. Fields 1111 and 1112 have no case.
        /// </summary>
        public UnlockOrderCommand UnlockOrderValue {get; set;}
                
        /// <summary>
        /// Filled from field 1113, key 8906, whose varint bytes are 202 and 69.
        /// </summary>
        public GetCurrentMenuCommand GetCurrentMenuValue {get; set;}
                
        /// <summary>
        /// Filled from field 1114.
        /// </summary>
        public GetEventsCommand GetEventsValue {get; set;}
                
        /// <summary>
        /// Filled from field 1115.
        /// </summary>
        public GetPosStateCommand GetPosStateValue {get; set;}
                
        /// <summary>
        /// Filled from field 1116.
        /// </summary>
        public GetEntitiesDefinitionCommand GetEntitiesDefinitionValue {get; set;}
                
        /// <summary>
        /// Filled from field 1117, the highest number the reader handles. Its key is 8938, sent as
        /// bytes 234 and 69, and any higher number is skipped.
        /// </summary>
        public GetEventsDefinitionCommand GetEventsDefinitionValue {get; set;}
            #endregion



		#region Serialize

        /// <summary>Read the given number of bytes from the stream and deserialize into the given instance.</summary>
        public static AlohaCommand DeserializeLength(Stream stream, int length, AlohaCommand instance)
        {
            // This is reset first so that a message without field 1 reports MESSAGE_UNDEFINED
            // instead of the type left over from an earlier read into the same instance. No other
            // property is reset. When an instance is reused, sub-commands from a previous message
            // stay in place and later fields merge into them.
            instance.CurrentCommandType = CommandType.MESSAGE_UNDEFINED;
            // The limit is an absolute stream position, so the stream must support Position. For
            // example, with Position 40 and length 25, reading stops at offset 65. With a length
            // of 0 the loop ends at once and only the type reset above takes effect.
            long limit = stream.Position + length;
            // Each pass consumes exactly one field: the bound check, the first key byte, then the
            // field 1 fast path, a sub-command case or SkipKey. Every branch must leave the stream
            // at the start of the next key, because the check at the top of the next pass relies
            // on that. For example, a length of 2 holding only the bytes 8 and 5 sets the type to
            // 5 and then stops exactly at the limit.
            while (true)
            {
                // Reaching the limit exactly is the only normal exit. Stopping anywhere else means
                // a field or a nested command read across the message boundary, so this throws
                // rather than return a partly read command.
                if (stream.Position >= limit)
                {
                    // Equality means the last field ended exactly on the boundary, which is the
                    // only way the loop ends without an exception.
                    if (stream.Position == limit)
                        break;
                    // Overrun is only noticed after a whole field has been read, so bytes beyond
                    // this message are already consumed. Any fields read before the overrun stay
                    // set or merged on the instance when this throws.
                    throw new InvalidOperationException("Read past max limit");
                }
                // Only the first key byte is read here. The fast path below can test it directly,
                // and ReadKey reads any remaining key bytes.
                int keyByte = stream.ReadByte();
                // The stream ended before the declared length was used up. A truncated message
                // fails here instead of looping.
                if (keyByte == -1)
                    throw new EndOfStreamException();

                // Field 1 Varint
                if (keyByte == 8)
                {
                    // The varint is read as 64 bits and narrowed to int, so any high bits are
                    // dropped. A number with no named CommandType member is stored as it is,
                    // without an error.
                    instance.CurrentCommandType = (CommandType)(int)ProtocolParser.ReadUInt64(stream);
                    // ReadUInt64 has already consumed the value, so the loop restarts here instead
                    // of reaching SkipKey, which would treat the next field's bytes as this
                    // field's payload. A repeated field 1 overwrites the earlier value, so the
                    // last one in the message wins.
                    continue;
                }

                // Every sub-command field number is above 15, so its key takes two varint bytes.
                // For example, field 1001 as length-delimited is 1001 << 3 | 2 = 8010. ReadKey
                // combines the byte already read with the bytes that follow it.
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                // Every handled sub-command key starts with a byte of 128 or more, because the
                // continuation bit is set, so it can never match the fast-path value 8. A field 1
                // key sent with another wire type, such as 10 for length-delimited, arrives here,
                // matches no case and is skipped, leaving CurrentCommandType at its reset value.
                switch (key.Field)
                {
                    // Field number 0 is never valid in the protobuf encoding. A key that decodes
                    // to 0 means the read position is out of step with the data.
                    case 0:
                        // Fields decoded before this point stay on the instance when the exception
                        // is thrown.
                        throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
                    // Field numbers are not contiguous. Numbers in the gaps, such as 1002, 1005 or
                    // 1012, match no case and are skipped through the default branch.
                    case 1001:
                        // A matching number with the wrong wire type is not an error. The break
                        // leaves the switch so that SkipKey discards the payload, and
                        // GetMenuItemPriceValue keeps whatever it held.
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        // Protobuf merge rule: when the same field occurs again, it is merged into
                        // the existing object instead of replacing it. A sub-command that is
                        // already set, for example one left on a reused instance, is updated in
                        // place.
                        if (instance.GetMenuItemPriceValue == null)
                            instance.GetMenuItemPriceValue = GetMenuItemPriceCommand.DeserializeLengthDelimited(stream);
                        else
                            GetMenuItemPriceCommand.DeserializeLengthDelimited(stream, instance.GetMenuItemPriceValue);
                        // The nested read has already consumed the field, so continue is needed
                        // here. Falling through to SkipKey would treat the next key's bytes as
                        // another payload and lose alignment with the stream.
                        continue;
                    // The key 8026 arrives as the bytes 218 and 62. Only 218 is read above as
                    // keyByte, and ReadKey reads the 62.
                    case 1003:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        // Same merge rule as above: a second occurrence of this field updates the
                        // existing object.
                        if (instance.AddItemValue == null)
                            instance.AddItemValue = AddItemCommand.DeserializeLengthDelimited(stream);
                        else
                            AddItemCommand.DeserializeLengthDelimited(stream, instance.AddItemValue);
                        // Both the new-object path and the merge path end here, with the stream at
                        // the start of the next key.
                        continue;
                    case 1004:
                        // For example, key 8032 decodes to field 1004 with wire type 0. It reaches
                        // this case, fails this test, and SkipKey reads and drops one varint.
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.OrderUnorderedEntriesValue == null)
                            instance.OrderUnorderedEntriesValue = OrderUnorderedEntriesCommand.DeserializeLengthDelimited(stream);
                        else
                            OrderUnorderedEntriesCommand.DeserializeLengthDelimited(stream, instance.OrderUnorderedEntriesValue);
                        continue;
                    // Cases are listed in ascending order only for reading. The switch matches
                    // each key in whatever order the fields arrive, so a message with field 1006
                    // before field 1003 still fills both.
                    case 1006:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.OrderEntriesValue == null)
                            instance.OrderEntriesValue = OrderEntriesCommand.DeserializeLengthDelimited(stream);
                        else
                            OrderEntriesCommand.DeserializeLengthDelimited(stream, instance.OrderEntriesValue);
                        continue;
                    case 1007:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.HoldEntriesValue == null)
                            instance.HoldEntriesValue = HoldEntriesCommand.DeserializeLengthDelimited(stream);
                        else
                            HoldEntriesCommand.DeserializeLengthDelimited(stream, instance.HoldEntriesValue);
                        continue;
                    case 1008:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.MoveEntriesToNewSeatValue == null)
                            instance.MoveEntriesToNewSeatValue = MoveEntriesToNewSeatCommand.DeserializeLengthDelimited(stream);
                        else
                            MoveEntriesToNewSeatCommand.DeserializeLengthDelimited(stream, instance.MoveEntriesToNewSeatValue);
                        continue;
                    case 1009:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.ClearEntriesValue == null)
                            instance.ClearEntriesValue = ClearEntriesCommand.DeserializeLengthDelimited(stream);
                        else
                            ClearEntriesCommand.DeserializeLengthDelimited(stream, instance.ClearEntriesValue);
                        continue;
                    case 1010:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.VoidEntriesValue == null)
                            instance.VoidEntriesValue = VoidEntriesCommand.DeserializeLengthDelimited(stream);
                        else
                            VoidEntriesCommand.DeserializeLengthDelimited(stream, instance.VoidEntriesValue);
                        continue;
                    case 1011:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.RepeatEntriesValue == null)
                            instance.RepeatEntriesValue = RepeatEntriesCommand.DeserializeLengthDelimited(stream);
                        else
                            RepeatEntriesCommand.DeserializeLengthDelimited(stream, instance.RepeatEntriesValue);
                        continue;
                    case 1013:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.ModifyEntryValue == null)
                            instance.ModifyEntryValue = ModifyEntryCommand.DeserializeLengthDelimited(stream);
                        else
                            ModifyEntryCommand.DeserializeLengthDelimited(stream, instance.ModifyEntryValue);
                        continue;
                    case 1014:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.AddModifierValue == null)
                            instance.AddModifierValue = AddModifierCommand.DeserializeLengthDelimited(stream);
                        else
                            AddModifierCommand.DeserializeLengthDelimited(stream, instance.AddModifierValue);
                        continue;
                    case 1015:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.DeleteModifierValue == null)
                            instance.DeleteModifierValue = DeleteModifierCommand.DeserializeLengthDelimited(stream);
                        else
                            DeleteModifierCommand.DeserializeLengthDelimited(stream, instance.DeleteModifierValue);
                        continue;
                    case 1016:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.ReplaceModifierValue == null)
                            instance.ReplaceModifierValue = ReplaceModifierCommand.DeserializeLengthDelimited(stream);
                        else
                            ReplaceModifierCommand.DeserializeLengthDelimited(stream, instance.ReplaceModifierValue);
                        continue;
                    case 1017:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.ApplyCompValue == null)
                            instance.ApplyCompValue = ApplyCompCommand.DeserializeLengthDelimited(stream);
                        else
                            ApplyCompCommand.DeserializeLengthDelimited(stream, instance.ApplyCompValue);
                        continue;
                    case 1018:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.DeleteCompValue == null)
                            instance.DeleteCompValue = DeleteCompCommand.DeserializeLengthDelimited(stream);
                        else
                            DeleteCompCommand.DeserializeLengthDelimited(stream, instance.DeleteCompValue);
                        continue;
                    case 1019:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.ApplyPromoValue == null)
                            instance.ApplyPromoValue = ApplyPromoCommand.DeserializeLengthDelimited(stream);
                        else
                            ApplyPromoCommand.DeserializeLengthDelimited(stream, instance.ApplyPromoValue);
                        continue;
                    case 1020:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.AddPackagePromoValue == null)
                            instance.AddPackagePromoValue = AddPackagePromoCommand.DeserializeLengthDelimited(stream);
                        else
                            AddPackagePromoCommand.DeserializeLengthDelimited(stream, instance.AddPackagePromoValue);
                        continue;
                    case 1021:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.DeletePackagePromoValue == null)
                            instance.DeletePackagePromoValue = DeletePackagePromoCommand.DeserializeLengthDelimited(stream);
                        else
                            DeletePackagePromoCommand.DeserializeLengthDelimited(stream, instance.DeletePackagePromoValue);
                        continue;
                    case 1022:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.DeletePromoValue == null)
                            instance.DeletePromoValue = DeletePromoCommand.DeserializeLengthDelimited(stream);
                        else
                            DeletePromoCommand.DeserializeLengthDelimited(stream, instance.DeletePromoValue);
                        continue;
                    // After 1022 the numbering jumps to 1025. Data sent under 1023 or 1024 is
                    // dropped by the SkipKey call after the switch, with no error.
                    case 1025:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.CheckCategoryRequirementsValue == null)
                            instance.CheckCategoryRequirementsValue = CheckCategoryRequirementsCommand.DeserializeLengthDelimited(stream);
                        else
                            CheckCategoryRequirementsCommand.DeserializeLengthDelimited(stream, instance.CheckCategoryRequirementsValue);
                        continue;
                    case 1026:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.ApplyPaymentValue == null)
                            instance.ApplyPaymentValue = ApplyPaymentCommand.DeserializeLengthDelimited(stream);
                        else
                            ApplyPaymentCommand.DeserializeLengthDelimited(stream, instance.ApplyPaymentValue);
                        continue;
                    case 1027:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.ApplyPaymentSavedCardValue == null)
                            instance.ApplyPaymentSavedCardValue = ApplyPaymentSavedCardCommand.DeserializeLengthDelimited(stream);
                        else
                            ApplyPaymentSavedCardCommand.DeserializeLengthDelimited(stream, instance.ApplyPaymentSavedCardValue);
                        continue;
                    case 1028:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.AdjustPaymentValue == null)
                            instance.AdjustPaymentValue = AdjustPaymentCommand.DeserializeLengthDelimited(stream);
                        else
                            AdjustPaymentCommand.DeserializeLengthDelimited(stream, instance.AdjustPaymentValue);
                        continue;
                    case 1029:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.DeletePaymentValue == null)
                            instance.DeletePaymentValue = DeletePaymentCommand.DeserializeLengthDelimited(stream);
                        else
                            DeletePaymentCommand.DeserializeLengthDelimited(stream, instance.DeletePaymentValue);
                        continue;
                    case 1030:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.ApplyEqualPayValue == null)
                            instance.ApplyEqualPayValue = ApplyEqualPayCommand.DeserializeLengthDelimited(stream);
                        else
                            ApplyEqualPayCommand.DeserializeLengthDelimited(stream, instance.ApplyEqualPayValue);
                        continue;
                    case 1032:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.SetEqualPayGuestValue == null)
                            instance.SetEqualPayGuestValue = SetEqualPayGuestCommand.DeserializeLengthDelimited(stream);
                        else
                            SetEqualPayGuestCommand.DeserializeLengthDelimited(stream, instance.SetEqualPayGuestValue);
                        continue;
                    case 1034:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.MoveEntriesValue == null)
                            instance.MoveEntriesValue = MoveEntriesCommand.DeserializeLengthDelimited(stream);
                        else
                            MoveEntriesCommand.DeserializeLengthDelimited(stream, instance.MoveEntriesValue);
                        continue;
                    case 1035:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.ReopenCheckValue == null)
                            instance.ReopenCheckValue = ReopenCheckCommand.DeserializeLengthDelimited(stream);
                        else
                            ReopenCheckCommand.DeserializeLengthDelimited(stream, instance.ReopenCheckValue);
                        continue;
                    // This case and the next write to properties whose names differ in letter case
                    // from their type names, so the body must use PostPmsTransactionValue and
                    // PmsPreauthValue as spelled.
                    case 1036:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.PostPmsTransactionValue == null)
                            instance.PostPmsTransactionValue = PostPMSTransactionCommand.DeserializeLengthDelimited(stream);
                        else
                            PostPMSTransactionCommand.DeserializeLengthDelimited(stream, instance.PostPmsTransactionValue);
                        continue;
                    case 1037:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.PmsPreauthValue == null)
                            instance.PmsPreauthValue = PMSPreauthCommand.DeserializeLengthDelimited(stream);
                        else
                            PMSPreauthCommand.DeserializeLengthDelimited(stream, instance.PmsPreauthValue);
                        continue;
                    case 1038:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.PrintCheckValue == null)
                            instance.PrintCheckValue = PrintCheckCommand.DeserializeLengthDelimited(stream);
                        else
                            PrintCheckCommand.DeserializeLengthDelimited(stream, instance.PrintCheckValue);
                        continue;
                    case 1039:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.GetPrintCheckValue == null)
                            instance.GetPrintCheckValue = GetPrintCheckCommand.DeserializeLengthDelimited(stream);
                        else
                            GetPrintCheckCommand.DeserializeLengthDelimited(stream, instance.GetPrintCheckValue);
                        continue;
                    case 1040:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.SetTaxExemptValue == null)
                            instance.SetTaxExemptValue = SetTaxExemptCommand.DeserializeLengthDelimited(stream);
                        else
                            SetTaxExemptCommand.DeserializeLengthDelimited(stream, instance.SetTaxExemptValue);
                        continue;
                    case 1041:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.SellGiftCardValue == null)
                            instance.SellGiftCardValue = SellGiftCardCommand.DeserializeLengthDelimited(stream);
                        else
                            SellGiftCardCommand.DeserializeLengthDelimited(stream, instance.SellGiftCardValue);
                        continue;
                    case 1042:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.VoidGiftCardValue == null)
                            instance.VoidGiftCardValue = VoidGiftCardCommand.DeserializeLengthDelimited(stream);
                        else
                            VoidGiftCardCommand.DeserializeLengthDelimited(stream, instance.VoidGiftCardValue);
                        continue;
                    case 1043:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.AddGratuityValue == null)
                            instance.AddGratuityValue = AddGratuityCommand.DeserializeLengthDelimited(stream);
                        else
                            AddGratuityCommand.DeserializeLengthDelimited(stream, instance.AddGratuityValue);
                        continue;
                    // Numbers 1044 and 1045 sit between the previous case and this one and take
                    // the default path.
                    case 1046:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.ApplySpecialMessageValue == null)
                            instance.ApplySpecialMessageValue = ApplySpecialMessageCommand.DeserializeLengthDelimited(stream);
                        else
                            ApplySpecialMessageCommand.DeserializeLengthDelimited(stream, instance.ApplySpecialMessageValue);
                        continue;
                    case 1047:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.PreAuthValue == null)
                            instance.PreAuthValue = PreAuthCommand.DeserializeLengthDelimited(stream);
                        else
                            PreAuthCommand.DeserializeLengthDelimited(stream, instance.PreAuthValue);
                        continue;
                    case 1048:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.IncreasePreAuthValue == null)
                            instance.IncreasePreAuthValue = IncreasePreAuthCommand.DeserializeLengthDelimited(stream);
                        else
                            IncreasePreAuthCommand.DeserializeLengthDelimited(stream, instance.IncreasePreAuthValue);
                        continue;
                    case 1049:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.ClosePreAuthValue == null)
                            instance.ClosePreAuthValue = ClosePreAuthCommand.DeserializeLengthDelimited(stream);
                        else
                            ClosePreAuthCommand.DeserializeLengthDelimited(stream, instance.ClosePreAuthValue);
                        continue;
                    case 1050:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.PrintPreAuthValue == null)
                            instance.PrintPreAuthValue = PrintPreAuthCommand.DeserializeLengthDelimited(stream);
                        else
                            PrintPreAuthCommand.DeserializeLengthDelimited(stream, instance.PrintPreAuthValue);
                        continue;
                    case 1052:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.GetCheckBalanceForTenderValue == null)
                            instance.GetCheckBalanceForTenderValue = GetCheckBalanceForTenderCommand.DeserializeLengthDelimited(stream);
                        else
                            GetCheckBalanceForTenderCommand.DeserializeLengthDelimited(stream, instance.GetCheckBalanceForTenderValue);
                        continue;
                    case 1053:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.ApplyItemQuantityValue == null)
                            instance.ApplyItemQuantityValue = ApplyItemQuantityCommand.DeserializeLengthDelimited(stream);
                        else
                            ApplyItemQuantityCommand.DeserializeLengthDelimited(stream, instance.ApplyItemQuantityValue);
                        continue;
                    case 1054:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.ChangeSizeValue == null)
                            instance.ChangeSizeValue = ChangeSizeCommand.DeserializeLengthDelimited(stream);
                        else
                            ChangeSizeCommand.DeserializeLengthDelimited(stream, instance.ChangeSizeValue);
                        continue;
                    case 1055:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.CheckOutValue == null)
                            instance.CheckOutValue = CheckOutCommand.DeserializeLengthDelimited(stream);
                        else
                            CheckOutCommand.DeserializeLengthDelimited(stream, instance.CheckOutValue);
                        continue;
                    case 1056:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.ClockInValue == null)
                            instance.ClockInValue = ClockInCommand.DeserializeLengthDelimited(stream);
                        else
                            ClockInCommand.DeserializeLengthDelimited(stream, instance.ClockInValue);
                        continue;
                    case 1057:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.ClockOutValue == null)
                            instance.ClockOutValue = ClockOutCommand.DeserializeLengthDelimited(stream);
                        else
                            ClockOutCommand.DeserializeLengthDelimited(stream, instance.ClockOutValue);
                        continue;
                    case 1058:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.AddCheckValue == null)
                            instance.AddCheckValue = AddCheckCommand.DeserializeLengthDelimited(stream);
                        else
                            AddCheckCommand.DeserializeLengthDelimited(stream, instance.AddCheckValue);
                        continue;
                    case 1059:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.TransferTableValue == null)
                            instance.TransferTableValue = TransferTableCommand.DeserializeLengthDelimited(stream);
                        else
                            TransferTableCommand.DeserializeLengthDelimited(stream, instance.TransferTableValue);
                        continue;
                    case 1060:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.AcceptTableValue == null)
                            instance.AcceptTableValue = AcceptTableCommand.DeserializeLengthDelimited(stream);
                        else
                            AcceptTableCommand.DeserializeLengthDelimited(stream, instance.AcceptTableValue);
                        continue;
                    case 1061:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.PerformCashDrawerPaidInOutValue == null)
                            instance.PerformCashDrawerPaidInOutValue = PerformCashDrawerPaidInOutCommand.DeserializeLengthDelimited(stream);
                        else
                            PerformCashDrawerPaidInOutCommand.DeserializeLengthDelimited(stream, instance.PerformCashDrawerPaidInOutValue);
                        continue;
                    case 1062:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.AssignDrawerValue == null)
                            instance.AssignDrawerValue = AssignDrawerCommand.DeserializeLengthDelimited(stream);
                        else
                            AssignDrawerCommand.DeserializeLengthDelimited(stream, instance.AssignDrawerValue);
                        continue;
                    case 1063:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.OpenDrawerValue == null)
                            instance.OpenDrawerValue = OpenDrawerCommand.DeserializeLengthDelimited(stream);
                        else
                            OpenDrawerCommand.DeserializeLengthDelimited(stream, instance.OpenDrawerValue);
                        continue;
                    case 1065:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.GetPendingClockInMessagesValue == null)
                            instance.GetPendingClockInMessagesValue = GetPendingClockInMessagesCommand.DeserializeLengthDelimited(stream);
                        else
                            GetPendingClockInMessagesCommand.DeserializeLengthDelimited(stream, instance.GetPendingClockInMessagesValue);
                        continue;
                    case 1067:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.AcknowledgeClockInMessagesValue == null)
                            instance.AcknowledgeClockInMessagesValue = AcknowledgeClockInMessagesCommand.DeserializeLengthDelimited(stream);
                        else
                            AcknowledgeClockInMessagesCommand.DeserializeLengthDelimited(stream, instance.AcknowledgeClockInMessagesValue);
                        continue;
                    case 1069:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.IsDrawerConfirmationNeededValue == null)
                            instance.IsDrawerConfirmationNeededValue = IsDrawerConfirmationNeededCommand.DeserializeLengthDelimited(stream);
                        else
                            IsDrawerConfirmationNeededCommand.DeserializeLengthDelimited(stream, instance.IsDrawerConfirmationNeededValue);
                        continue;
                    case 1070:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.ConfirmDrawerBalanceValue == null)
                            instance.ConfirmDrawerBalanceValue = ConfirmDrawerBalanceCommand.DeserializeLengthDelimited(stream);
                        else
                            ConfirmDrawerBalanceCommand.DeserializeLengthDelimited(stream, instance.ConfirmDrawerBalanceValue);
                        continue;
                    case 1071:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.CombineTablesValue == null)
                            instance.CombineTablesValue = CombineTablesCommand.DeserializeLengthDelimited(stream);
                        else
                            CombineTablesCommand.DeserializeLengthDelimited(stream, instance.CombineTablesValue);
                        continue;
                    case 1072:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.DetachTablesValue == null)
                            instance.DetachTablesValue = DetachTablesCommand.DeserializeLengthDelimited(stream);
                        else
                            DetachTablesCommand.DeserializeLengthDelimited(stream, instance.DetachTablesValue);
                        continue;
                    case 1073:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.AddTableValue == null)
                            instance.AddTableValue = AddTableCommand.DeserializeLengthDelimited(stream);
                        else
                            AddTableCommand.DeserializeLengthDelimited(stream, instance.AddTableValue);
                        continue;
                    case 1074:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.AddSavedCardValue == null)
                            instance.AddSavedCardValue = AddSavedCardCommand.DeserializeLengthDelimited(stream);
                        else
                            AddSavedCardCommand.DeserializeLengthDelimited(stream, instance.AddSavedCardValue);
                        continue;
                    case 1075:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.IsSavedCardAttachedValue == null)
                            instance.IsSavedCardAttachedValue = IsSavedCardAttachedCommand.DeserializeLengthDelimited(stream);
                        else
                            IsSavedCardAttachedCommand.DeserializeLengthDelimited(stream, instance.IsSavedCardAttachedValue);
                        continue;
                    case 1076:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.RenameTableValue == null)
                            instance.RenameTableValue = RenameTableCommand.DeserializeLengthDelimited(stream);
                        else
                            RenameTableCommand.DeserializeLengthDelimited(stream, instance.RenameTableValue);
                        continue;
                    case 1077:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.GetEmployeeFromLoginInfoValue == null)
                            instance.GetEmployeeFromLoginInfoValue = GetEmployeeFromLoginInfoCommand.DeserializeLengthDelimited(stream);
                        else
                            GetEmployeeFromLoginInfoCommand.DeserializeLengthDelimited(stream, instance.GetEmployeeFromLoginInfoValue);
                        continue;
                    case 1078:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.LogInValue == null)
                            instance.LogInValue = LogInCommand.DeserializeLengthDelimited(stream);
                        else
                            LogInCommand.DeserializeLengthDelimited(stream, instance.LogInValue);
                        continue;
                    case 1079:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.LogOutValue == null)
                            instance.LogOutValue = LogOutCommand.DeserializeLengthDelimited(stream);
                        else
                            LogOutCommand.DeserializeLengthDelimited(stream, instance.LogOutValue);
                        continue;
                    case 1082:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.CloseTableValue == null)
                            instance.CloseTableValue = CloseTableCommand.DeserializeLengthDelimited(stream);
                        else
                            CloseTableCommand.DeserializeLengthDelimited(stream, instance.CloseTableValue);
                        continue;
                    case 1084:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.BeginGetTableValue == null)
                            instance.BeginGetTableValue = BeginGetTableCommand.DeserializeLengthDelimited(stream);
                        else
                            BeginGetTableCommand.DeserializeLengthDelimited(stream, instance.BeginGetTableValue);
                        continue;
                    case 1085:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.EndGetTableValue == null)
                            instance.EndGetTableValue = EndGetTableCommand.DeserializeLengthDelimited(stream);
                        else
                            EndGetTableCommand.DeserializeLengthDelimited(stream, instance.EndGetTableValue);
                        continue;
                    case 1086:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.BeginGetCheckValue == null)
                            instance.BeginGetCheckValue = BeginGetCheckCommand.DeserializeLengthDelimited(stream);
                        else
                            BeginGetCheckCommand.DeserializeLengthDelimited(stream, instance.BeginGetCheckValue);
                        continue;
                    case 1087:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.EndGetCheckValue == null)
                            instance.EndGetCheckValue = EndGetCheckCommand.DeserializeLengthDelimited(stream);
                        else
                            EndGetCheckCommand.DeserializeLengthDelimited(stream, instance.EndGetCheckValue);
                        continue;
                    case 1089:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.QueryGiftCardBalanceValue == null)
                            instance.QueryGiftCardBalanceValue = QueryGiftCardBalanceCommand.DeserializeLengthDelimited(stream);
                        else
                            QueryGiftCardBalanceCommand.DeserializeLengthDelimited(stream, instance.QueryGiftCardBalanceValue);
                        continue;
                    case 1090:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.GetGiftCardActivationStatusValue == null)
                            instance.GetGiftCardActivationStatusValue = GetGiftCardActivationStatusCommand.DeserializeLengthDelimited(stream);
                        else
                            GetGiftCardActivationStatusCommand.DeserializeLengthDelimited(stream, instance.GetGiftCardActivationStatusValue);
                        continue;
                    case 1092:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.PmsInquiryValue == null)
                            instance.PmsInquiryValue = PMSInquiryCommand.DeserializeLengthDelimited(stream);
                        else
                            PMSInquiryCommand.DeserializeLengthDelimited(stream, instance.PmsInquiryValue);
                        continue;
                    case 1093:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.RecallOrderValue == null)
                            instance.RecallOrderValue = RecallOrderCommand.DeserializeLengthDelimited(stream);
                        else
                            RecallOrderCommand.DeserializeLengthDelimited(stream, instance.RecallOrderValue);
                        continue;
                    case 1094:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.PrintXmlStringValue == null)
                            instance.PrintXmlStringValue = PrintXMLStringCommand.DeserializeLengthDelimited(stream);
                        else
                            PrintXMLStringCommand.DeserializeLengthDelimited(stream, instance.PrintXmlStringValue);
                        continue;
                    case 1095:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.SetObjectAttributeValue == null)
                            instance.SetObjectAttributeValue = SetObjectAttributeCommand.DeserializeLengthDelimited(stream);
                        else
                            SetObjectAttributeCommand.DeserializeLengthDelimited(stream, instance.SetObjectAttributeValue);
                        continue;
                    case 1096:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.GetObjectAttributeValue == null)
                            instance.GetObjectAttributeValue = GetObjectAttributeCommand.DeserializeLengthDelimited(stream);
                        else
                            GetObjectAttributeCommand.DeserializeLengthDelimited(stream, instance.GetObjectAttributeValue);
                        continue;
                    // Numbers 1097 through 1100 are absent, so after key 8770 for field 1096 the
                    // next handled key is 8810.
                    case 1101:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.ChangeCurrentlySelectedSeatValue == null)
                            instance.ChangeCurrentlySelectedSeatValue = ChangeCurrentlySelectedSeatCommand.DeserializeLengthDelimited(stream);
                        else
                            ChangeCurrentlySelectedSeatCommand.DeserializeLengthDelimited(stream, instance.ChangeCurrentlySelectedSeatValue);
                        continue;
                    case 1102:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.GetAllObjectsValue == null)
                            instance.GetAllObjectsValue = GetAllObjectsCommand.DeserializeLengthDelimited(stream);
                        else
                            GetAllObjectsCommand.DeserializeLengthDelimited(stream, instance.GetAllObjectsValue);
                        continue;
                    case 1103:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.GetObjectByIdValue == null)
                            instance.GetObjectByIdValue = GetObjectByIdCommand.DeserializeLengthDelimited(stream);
                        else
                            GetObjectByIdCommand.DeserializeLengthDelimited(stream, instance.GetObjectByIdValue);
                        continue;
                    case 1104:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.ResetLogoutTimerValue == null)
                            instance.ResetLogoutTimerValue = ResetLogoutTimerCommand.DeserializeLengthDelimited(stream);
                        else
                            ResetLogoutTimerCommand.DeserializeLengthDelimited(stream, instance.ResetLogoutTimerValue);
                        continue;
                    case 1105:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.GetCurrentLoggedInEmployeeValue == null)
                            instance.GetCurrentLoggedInEmployeeValue = GetCurrentLoggedInEmployeeCommand.DeserializeLengthDelimited(stream);
                        else
                            GetCurrentLoggedInEmployeeCommand.DeserializeLengthDelimited(stream, instance.GetCurrentLoggedInEmployeeValue);
                        continue;
                    case 1107:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.CloseCheckValue == null)
                            instance.CloseCheckValue = CloseCheckCommand.DeserializeLengthDelimited(stream);
                        else
                            CloseCheckCommand.DeserializeLengthDelimited(stream, instance.CloseCheckValue);
                        continue;
                    case 1108:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.ClearDanglingLocksValue == null)
                            instance.ClearDanglingLocksValue = ClearDanglingLocksCommand.DeserializeLengthDelimited(stream);
                        else
                            ClearDanglingLocksCommand.DeserializeLengthDelimited(stream, instance.ClearDanglingLocksValue);
                        continue;
                    case 1109:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.LockOrderValue == null)
                            instance.LockOrderValue = LockOrderCommand.DeserializeLengthDelimited(stream);
                        else
                            LockOrderCommand.DeserializeLengthDelimited(stream, instance.LockOrderValue);
                        continue;
                    case 1110:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.UnlockOrderValue == null)
                            instance.UnlockOrderValue = UnlockOrderCommand.DeserializeLengthDelimited(stream);
                        else
                            UnlockOrderCommand.DeserializeLengthDelimited(stream, instance.UnlockOrderValue);
                        continue;
                    case 1113:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.GetCurrentMenuValue == null)
                            instance.GetCurrentMenuValue = GetCurrentMenuCommand.DeserializeLengthDelimited(stream);
                        else
                            GetCurrentMenuCommand.DeserializeLengthDelimited(stream, instance.GetCurrentMenuValue);
                        continue;
                    case 1114:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.GetEventsValue == null)
                            instance.GetEventsValue = GetEventsCommand.DeserializeLengthDelimited(stream);
                        else
                            GetEventsCommand.DeserializeLengthDelimited(stream, instance.GetEventsValue);
                        continue;
                    case 1115:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.GetPosStateValue == null)
                            instance.GetPosStateValue = GetPosStateCommand.DeserializeLengthDelimited(stream);
                        else
                            GetPosStateCommand.DeserializeLengthDelimited(stream, instance.GetPosStateValue);
                        continue;
                    case 1116:
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.GetEntitiesDefinitionValue == null)
                            instance.GetEntitiesDefinitionValue = GetEntitiesDefinitionCommand.DeserializeLengthDelimited(stream);
                        else
                            GetEntitiesDefinitionCommand.DeserializeLengthDelimited(stream, instance.GetEntitiesDefinitionValue);
                        continue;
                    // This is the highest field number the switch handles. A key for 1118 or above
                    // goes to default and is skipped.
                    case 1117:
                        // Key 8936 would be field 1117 sent as a varint. It matches this case,
                        // fails this test, and is skipped without touching
                        // GetEventsDefinitionValue.
                        if (key.WireType != Wire.LengthDelimited)
                            break;
                        if (instance.GetEventsDefinitionValue == null)
                            instance.GetEventsDefinitionValue = GetEventsDefinitionCommand.DeserializeLengthDelimited(stream);
                        else
                            GetEventsDefinitionCommand.DeserializeLengthDelimited(stream, instance.GetEventsDefinitionValue);
                        // This is the last handled case. As in every case above, a successful
                        // nested read must end in continue rather than break.
                        continue;
                    // Unknown field numbers, and payload fields with another wire type, fall
                    // through to the skip below, so a sender using newer field numbers does not
                    // break this reader.
                    default:
                        // The break hands the field to SkipKey. Returning or throwing here instead
                        // would make any unrecognised field end the read before the rest of the
                        // message is decoded.
                        break;
                }

                // SkipKey uses the wire type to step over the field's payload. This keeps the
                // stream aligned with the next key.
                ProtocolParser.SkipKey(stream, key);
            }

            // The instance passed in is returned, filled in place. A caller-supplied object is
            // never replaced by a new one.
            return instance;
        }

        #endregion
    }
}
