/*
 * Holds one waiting-list entry covering guest, times, party, seating, paging, confirmation and
 * notes. Serialize writes every field in declaration order and Deserialize reads them back in the
 * same order, so a change to one method must be mirrored in the other. GPResponse builds these for
 * list replies to request 100 and for single-entry replies with Result 100. DataVersion does not
 * affect the layout.
 */
using System;

namespace TalteMex
{
    public class GPWaitlist : GPBase
    {
        public long MainId;
        public long GuestId;
        public string GuestName;
        public string GuestPhone;

        public DateTime BusinessDate;
        public DateTime ArrivalTime;
        public DateTime CreationTime;
        public DateTime ReservationTime;

        public byte EntryType;

        public short PartySize;
        public long TableId;
        public long Attributes;
        public long SeatingAttributes;

        public short AutoSuggestedWait;
        public short QuotedWait;

        public DateTime SeatTime;
        /// <summary>
        /// A byte here, whereas GPTable.Status is a short, so the two go through different write
        /// calls.
        /// </summary>
        public byte Status;
        public bool Hold;
        public bool Unlisted;

        public long OccasionId;
        public string Pager;

        public short PagedCount;

        public long RemoveReasonId;
        public string ConfirmationNumber;

        public long ConfirmTypeId;
        public DateTime ConfirmTime;

        public long ReferralId;
        public string Notes;

        public DateTime LastModifiedTime;

        public bool HasPhoto;
        public short Version;

        /// <summary>
        /// Defaults give a blank entry: ids and counts are 0, times are DateTime.MinValue, flags
        /// are false, and strings are empty rather than null.
        /// </summary>
        public GPWaitlist()
        {
            MainId = 0;
            GuestId = 0;
            GuestName = string.Empty;               
            GuestPhone = string.Empty;                

            BusinessDate = DateTime.MinValue;       
            ArrivalTime = DateTime.MinValue;        
            CreationTime = DateTime.MinValue;       
            ReservationTime = DateTime.MinValue;    

            EntryType = 0;                          

            PartySize = 0;                          
            TableId = 0;                            
            Attributes = 0;                         
            SeatingAttributes = 0;                 
                      
            AutoSuggestedWait = 0;                  
            QuotedWait = 0;                         

            SeatTime = DateTime.MinValue;           
            Status = 0;                             
            Hold = false;                           
            Unlisted = false; 
      
            OccasionId = 0; 
            Pager = string.Empty;                                              

            PagedCount = 0;                       

            RemoveReasonId = 0; 
            ConfirmationNumber = string.Empty;                     

            ConfirmTypeId = 0;                      
            ConfirmTime = DateTime.MinValue;        

            ReferralId = 0; 
            Notes = string.Empty;
       
            LastModifiedTime = DateTime.MinValue;   
 
            HasPhoto = false;                       
            Version = 0;
        }

        /// <summary>
        /// BusinessDate goes out through writeDate, while every other time uses writeDateTime, and
        /// the two are not interchangeable on read. EntryType and Status use writeByte. Changing
        /// any of these write calls changes the position of every field after it.
        /// </summary>
        public override void Serialize(baseSerializer serializer, short DataVersion)
        {
            serializer.writeInt64(MainId);
            serializer.writeInt64(GuestId);
            serializer.writeString(GuestName);
            serializer.writeString(GuestPhone);

            serializer.writeDate(BusinessDate);
            serializer.writeDateTime(ArrivalTime);
            serializer.writeDateTime(CreationTime);
            serializer.writeDateTime(ReservationTime);

            serializer.writeByte(EntryType);

            serializer.writeInt16(PartySize);
            serializer.writeInt64(TableId);
            serializer.writeInt64(Attributes);
            serializer.writeInt64(SeatingAttributes);

            serializer.writeInt16(AutoSuggestedWait);
            serializer.writeInt16(QuotedWait);

            serializer.writeDateTime(SeatTime);
            serializer.writeByte(Status);
            serializer.writeBool(Hold);
            serializer.writeBool(Unlisted);

            serializer.writeInt64(OccasionId);
            serializer.writeString(Pager);             
            
            serializer.writeInt16(PagedCount);

            serializer.writeInt64(RemoveReasonId);
            serializer.writeString(ConfirmationNumber);

            serializer.writeInt64(ConfirmTypeId);
            serializer.writeDateTime(ConfirmTime);

            serializer.writeInt64(ReferralId);
            serializer.writeString(Notes);

            serializer.writeDateTime(LastModifiedTime);

            serializer.writeBool(HasPhoto);
            serializer.writeInt16(Version);
        }

        /// <summary>
        /// Strings are filled through ref, writing directly into the fields. A throw partway leaves
        /// the entry half-updated, which GPResponse reports through ParseError.
        /// </summary>
        public override void Deserialize(baseSerializer serializer, byte[] buffer, short DataVersion)
        {

            MainId = serializer.readSerializer.readInt64(buffer);
            GuestId = serializer.readSerializer.readInt64(buffer);
            serializer.readSerializer.readString(buffer, ref GuestName);
            serializer.readSerializer.readString(buffer, ref GuestPhone);

            // Must pair with the writeDate in Serialize, not with readDateTime.
            BusinessDate = serializer.readSerializer.readDate(buffer);
            ArrivalTime = serializer.readSerializer.readDateTime(buffer);
            CreationTime = serializer.readSerializer.readDateTime(buffer);
            ReservationTime = serializer.readSerializer.readDateTime(buffer);
            
            EntryType = serializer.readSerializer.readByte(buffer);

            PartySize = serializer.readSerializer.readInt16(buffer);
            TableId = serializer.readSerializer.readInt64(buffer);
            Attributes = serializer.readSerializer.readInt64(buffer);
            SeatingAttributes = serializer.readSerializer.readInt64(buffer);
            
            AutoSuggestedWait = serializer.readSerializer.readInt16(buffer);
            QuotedWait = serializer.readSerializer.readInt16(buffer);

            SeatTime = serializer.readSerializer.readDateTime(buffer);
            Status = serializer.readSerializer.readByte(buffer);
            Hold = serializer.readSerializer.readBool(buffer);
            Unlisted = serializer.readSerializer.readBool(buffer);

            OccasionId = serializer.readSerializer.readInt64(buffer);
            serializer.readSerializer.readString(buffer, ref Pager);

            PagedCount = serializer.readSerializer.readInt16(buffer);

            RemoveReasonId = serializer.readSerializer.readInt64(buffer);
            serializer.readSerializer.readString(buffer, ref ConfirmationNumber);

            ConfirmTypeId = serializer.readSerializer.readInt64(buffer);
            ConfirmTime = serializer.readSerializer.readDateTime(buffer);

            ReferralId = serializer.readSerializer.readInt64(buffer);   
            serializer.readSerializer.readString(buffer, ref Notes);    

            LastModifiedTime = serializer.readSerializer.readDateTime(buffer);

            // HasPhoto and Version close the record, so the next read from the same buffer starts
            // right after Version.
            HasPhoto = serializer.readSerializer.readBool(buffer);
            Version = serializer.readSerializer.readInt16(buffer);
        }

    }
}
