/*
 * Holds one table's state and moves it through baseSerializer field by field. Deserialize reads in
 * exactly the order Serialize writes, so adding or reordering a field means changing both methods
 * together. GPResponse uses it for single-table replies with Result 101 and for the lists read
 * under request 501. DataVersion is passed in, but the layout is the same for every value.
 */
using System;

namespace TalteMex
{
    public class GPTable : GPBase
    {
        public long MainId;

        public short Number;
        public string Description;

        public long TableTypeId;
        public long ExtendTableId;
        public long Attributes;
        public long SeatingAttributes;

        public short NumSeats;
        public short NumSeatsMax;
        public short JoinSeats;
        public short PartySize;

        public long ServerId;
        public short Status;
        public DateTime StatusStartTime;
        public DateTime SeatTime;
        public DateTime CheckStartTime;

        public long PartyId;
        public long NextPartyId;
        public bool Retired;
        public short Version;

        /// <summary>
        /// Times start at DateTime.MinValue, and strings start empty rather than null.
        /// </summary>
        public GPTable()
        {
            MainId = 0;

            Number = 0;
            Description = string.Empty;
      
            TableTypeId = 0;
            ExtendTableId = 0;
            Attributes = 0;
            SeatingAttributes = 0;

            NumSeats = 0;
            NumSeatsMax = 0;
            JoinSeats = 0;
            PartySize = 0;

            ServerId = 0;
            Status = 0;
            StatusStartTime = DateTime.MinValue;
            SeatTime = DateTime.MinValue;
            CheckStartTime = DateTime.MinValue;

            PartyId = 0;
            NextPartyId = 0;
            Retired = false;
            Version = 0;
        }

        /// <summary>
        /// Times here go through writeDateTime, unlike GPWaitlist.BusinessDate, which uses
        /// writeDate. Each must be read back with the matching read call.
        /// </summary>
        public override void Serialize(baseSerializer serializer, short DataVersion)
        {
            serializer.writeInt64(MainId);

            serializer.writeInt16(Number);
            serializer.writeString(Description);

            serializer.writeInt64(TableTypeId);
            serializer.writeInt64(ExtendTableId);
            serializer.writeInt64(Attributes);
            serializer.writeInt64(SeatingAttributes);

            serializer.writeInt16(NumSeats);
            serializer.writeInt16(NumSeatsMax);
            serializer.writeInt16(JoinSeats);
            serializer.writeInt16(PartySize);

            serializer.writeInt64(ServerId);
            serializer.writeInt16(Status);
            serializer.writeDateTime(StatusStartTime);
            serializer.writeDateTime(SeatTime);
            serializer.writeDateTime(CheckStartTime);

            serializer.writeInt64(PartyId);
            serializer.writeInt64(NextPartyId);
            serializer.writeBool(Retired);
            serializer.writeInt16(Version);
        }

        /// <summary>
        /// Fields are read straight into this object. A read that throws midway leaves the earlier
        /// fields updated and the later ones unchanged, and GPResponse catches that and sets
        /// ParseError.
        /// </summary>
        public override void Deserialize(baseSerializer serializer, byte[] buffer, short DataVersion)
        {
            MainId = serializer.readSerializer.readInt64(buffer);

            Number = serializer.readSerializer.readInt16(buffer);
            serializer.readSerializer.readString(buffer, ref Description);

            TableTypeId = serializer.readSerializer.readInt64(buffer);
            ExtendTableId = serializer.readSerializer.readInt64(buffer);
            Attributes = serializer.readSerializer.readInt64(buffer);
            SeatingAttributes = serializer.readSerializer.readInt64(buffer);

            NumSeats = serializer.readSerializer.readInt16(buffer);
            NumSeatsMax = serializer.readSerializer.readInt16(buffer);
            JoinSeats = serializer.readSerializer.readInt16(buffer);
            PartySize = serializer.readSerializer.readInt16(buffer);

            ServerId = serializer.readSerializer.readInt64(buffer);
            Status = serializer.readSerializer.readInt16(buffer);
            StatusStartTime = serializer.readSerializer.readDateTime(buffer);
            SeatTime = serializer.readSerializer.readDateTime(buffer);
            CheckStartTime = serializer.readSerializer.readDateTime(buffer);
           
            PartyId = serializer.readSerializer.readInt64(buffer);
            NextPartyId = serializer.readSerializer.readInt64(buffer);
            Retired = serializer.readSerializer.readBool(buffer);
            Version = serializer.readSerializer.readInt16(buffer);
        }

    }
}
