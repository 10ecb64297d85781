/*
 * Carries one reply to a numbered request and converts it to bytes or back. SerializeResponse
 * resets the shared serializer's output, writes Result and ErrorNo, then chooses a body from
 * Request and Result. Deserialize reads the same header and, again keyed on Request and Result,
 * fills scalars, Waitlist, Table, ItemsList or the three floor-plan lists. Request and DataVersion
 * must be set before either call. Clear, which Deserialize runs first, leaves Request,
 * DataVersion, SiteId, BusinessDate and ParseError as they were.
 */
using System;
using System.Collections.Generic;

namespace TalteMex
{
    public class GPResponse
    {
        public baseSerializer Serializer;

        public short Request;

        public short DataVersion;

        public int Result;

        /// <summary>
        /// Set to 100 by Deserialize on the first failure. Clear never resets it, so the first
        /// nonzero code stays until the caller puts it back to 0.
        /// </summary>
        public int ParseError;

        public int ErrorNo;

        public string ErrorMsg;

        public int SiteId;

        public int NextId;

        public short ResBookUsage;

        public short FloorUsage;

        public short ZoneCount;

        public short WallCount;

        public short TablePosCount;

        public DateTime BusinessDate;

        public GPWaitlist Waitlist;

        public GPTable Table;

        public List<GPBase> ItemsList;

        public List<GPZone> Zones;

        public List<GPWall> Walls;

        public List<GPTablePos> FloorPlanTables;

        public short TextingUsage;

        /// <summary>
        /// The lists must exist before Clear runs, because Clear empties each of them.
        /// </summary>
        public GPResponse()
        {
            Serializer = new baseSerializer();
            SiteId = 0;
            NextId = 0;
            ResBookUsage = 0;
            FloorUsage = 0;
            ZoneCount = 0;
            WallCount = 0;
            TablePosCount = 0;
            BusinessDate = DateTime.MinValue;
            Waitlist = null;
            Table = null;
            ItemsList = new List<GPBase>();
            Zones = new List<GPZone>();
            Walls = new List<GPWall>();
            FloorPlanTables = new List<GPTablePos>();
            TextingUsage = 0;
            Clear();
        }

        public void Clear()
        {
            Result = 0;
            ErrorNo = 0;
            ErrorMsg = string.Empty;
            Serializer.OutputLength = 0;
            NextId = 0;
            ResBookUsage = 0;
            FloorUsage = 0;
            ZoneCount = 0;
            WallCount = 0;
            TablePosCount = 0;
            Waitlist = null;
            Table = null;
            ItemsList.Clear();
            Zones.Clear();
            Walls.Clear();
            FloorPlanTables.Clear();
            TextingUsage = 0;
        }

        /// <summary>
        /// Resetting OutputLength first makes each call hold only this response. A Result below 0
        /// or above 9999 is followed by ErrorMsg alone. Otherwise Request picks the body, and a
        /// code with no case, such as 101, ends right after Result and ErrorNo.
        /// </summary>
        public void SerializeResponse()
        {
            Serializer.OutputLength = 0;

            Serializer.writeInt32(Result);

            Serializer.writeInt32(ErrorNo);

            if (Result < 0 || Result > 9999)
            {
                Serializer.writeString(ErrorMsg);
                return;
            }

            if (Request >= 1 && Request <= 99)
            {
                switch (Request)
                {
                    case 1: SerializeAuthenticate(); break;
                    case 20: SerializeList(ItemsList); break;
                    case 21: SerializeList(ItemsList); break;
                    case 22: SerializeList(ItemsList); break;
                    case 23: SerializeList(ItemsList); break;
                    case 24: SerializeList(ItemsList); break;
                    case 25: SerializeList(ItemsList); break;
                    case 26: SerializeList(ItemsList); break;
                    case 27: SerializeList(ItemsList); break;
                    case 28: SerializeList(ItemsList); break;
                    case 29: SerializeList(ItemsList); break;
                    case 30: SerializeList(ItemsList); break;
                    case 31: SerializeList(ItemsList); break;
                }
            }
            else if (Request >= 100 && Request <= 199)
            {
                switch (Request)
                {
                    case 100: SerializeList(ItemsList); break;
                    case 102: SerializeWaitlistAction(); break;
                    case 103: SerializeWaitlistAction(); break;
                    case 104: SerializeWaitlistAction(); break;
                    case 105: SerializeWaitlistAction(); break;
                    case 106: SerializeWaitlistAction(); break;
                    case 107: SerializeWaitlistAction(); break;
                    case 108: SerializeWaitlistAction(); break;
                    case 113: SerializeWaitlistAction(); break;
                    case 114: SerializeWaitlistAction(); break;
                    case 115: SerializeWaitlistAction(); break;
                    case 116: SerializeWaitlistAction(); break;
                    case 118: SerializeTableAction(); break;
                }
            }
            else if (Request >= 500 && Request <= 32767)
            {
                switch (Request)
                {
                    case 500: SerializeFloorPlan(); break;    
                    case 501: SerializeList(ItemsList); break;
                    case 502: SerializeTableAction(); break;
                    case 503: SerializeSeatTableAction(); break;
                    case 504: SerializeSeatTableAction(); break;
                    case 507: SerializeTableAction(); break;
                }
            }
        }

        /// <summary>
        /// Waitlist must be set whenever Result is 100. Any other Result writes nothing beyond the
        /// header.
        /// </summary>
        protected void SerializeWaitlistAction()
        {
            if (Result == 100)
            {
                Waitlist.Serialize(Serializer, DataVersion);
            }
        }

        /// <summary>
        /// Table must be set whenever Result is 101. Other results add nothing.
        /// </summary>
        protected void SerializeTableAction()
        {
            if (Result == 101)
            {
                Table.Serialize(Serializer, DataVersion);
            }
        }

        /// <summary>
        /// The body is a waitlist entry for Result 100 or a table for Result 101.
        /// </summary>
        protected void SerializeSeatTableAction()
        {
            if (Result == 100)
            {
                Waitlist.Serialize(Serializer, DataVersion);
            }
            else  if (Result == 101)
            {
                Table.Serialize(Serializer, DataVersion);
            }
        }

        /// <summary>
        /// Writes nothing unless Result is 0. It writes FloorUsage, and only when that is positive,
        /// three Int16 counts, each placed just before its group in ItemsList. ItemsList must
        /// therefore hold ZoneCount zones, then WallCount walls, then TablePosCount table
        /// positions, the layout DeserializeFloorPlan reads. With counts 2, 1 and 3 and six items,
        /// ZoneCount precedes item 0, WallCount item 2 and TablePosCount item 3.
        /// </summary>
        protected void SerializeFloorPlan()
        {
            if (Result != 0)
                return;

            Serializer.writeInt16(FloorUsage);

            if (FloorUsage <= 0)
                return;

            int count = 0;
            int zoneCount = ZoneCount;
            int total = zoneCount + WallCount;

            foreach (GPBase item in ItemsList)
            {
                if (count == 0)
                    Serializer.writeInt16(ZoneCount);

                if (count == zoneCount)
                    Serializer.writeInt16(WallCount);

                if (count == total)
                    Serializer.writeInt16(TablePosCount);

                item.Serialize(Serializer, DataVersion);

                count++;
            }

            // Writes the counts whose group starts at or past the end of the list. With counts 2,
            // 0 and 0 and two zones, the loop writes only ZoneCount, and WallCount and
            // TablePosCount both come from here. With an empty list and all counts 0, all three
            // checks pass.
            if (count == 0)
                Serializer.writeInt16(ZoneCount);

            if (count == zoneCount)
                Serializer.writeInt16(WallCount);

            if (count <= total)
                Serializer.writeInt16(TablePosCount);
        }

        /// <summary>
        /// The count is cast to Int16, so a list longer than 32767 items would wrap to a negative
        /// count. Nothing is written unless Result is 0.
        /// </summary>
        protected void SerializeList(List<GPBase> itemsList)
        {
            if (Result != 0)
                return;

            Serializer.writeInt16((short)(itemsList.Count));

            foreach (GPBase item in itemsList)
            {
                item.Serialize(Serializer, DataVersion);
            }
        }

        /// <summary>
        /// Success carries the site, the next id and the business date. Any other Result within 0
        /// to 9999 carries ErrorMsg instead; results outside that range were already handled by
        /// SerializeResponse.
        /// </summary>
        protected void SerializeAuthenticate()
        {
            if (Result == 0)
            {
                Serializer.writeInt32(SiteId);

                Serializer.writeInt32(NextId);

                Serializer.writeDate(BusinessDate);
            }
            else
            {
                Serializer.writeString(ErrorMsg);
            }
        }

        /// <summary>
        /// Reads in the order SerializeResponse writes and picks the body from Request. Any
        /// exception, such as one from a short buffer, is swallowed: fields read before it keep
        /// their new values and ParseError records the failure.
        /// </summary>
        public void Deserialize(Byte[] buffer)
        {
            Clear();
            string name;

            try
            {
                // Rewinds the shared read position so that a reused serializer reads this buffer
                // from its start.
                Serializer.readSerializer.ReadPosition = 0;

                Result = Serializer.readSerializer.readInt32(buffer);

                ErrorNo = Serializer.readSerializer.readInt32(buffer);

                if (Result == 0)
                {
                    switch (Request)
                    {
                        case 1:
                            SiteId = Serializer.readSerializer.readInt32(buffer);
                            NextId = Serializer.readSerializer.readInt32(buffer);
                            BusinessDate = Serializer.readSerializer.readDate(buffer);
                            break;

                        case 100:
                            DeserializeWaitlists(buffer);
                            break;

                        case 500:
                            DeserializeFloorPlan(buffer);
                            break;

                        case 501:
                            DeserializeTables(buffer);
                            break;

                        case 400:
                            // Only TextingUsage is kept. The four reads after it just move the
                            // read position past the rest of the body.
                            TextingUsage = Serializer.readSerializer.readInt16(buffer);
                            Serializer.readSerializer.readInt32(buffer);    // never used
                            Serializer.readSerializer.readInt32(buffer);    // never used
                            Serializer.readSerializer.readInt32(buffer);    // never used
                            Serializer.readSerializer.readInt32(buffer);    // never used
                            break;

                        default:
                            break;
                    }
                }    
                else
                {
                    switch (Request)
                    {
                        case 1:
                            // The string goes into a local that is dropped, so ErrorMsg stays
                            // empty.
                            name = string.Empty;
                            Serializer.readSerializer.readString(buffer, ref name);
                            break;

                        case 101:
                        case 102:
                        case 103:
                        case 104:
                        case 105:
                        case 106:
                        case 107:
                        case 108:
                        case 203:
                        case 204:
                            if (Result == 100)
                            {
                                // Clear has just set Waitlist to null, so a fresh entry is always
                                // built here.
                                if (Waitlist == null)
                                    Waitlist = new GPWaitlist();

                                Waitlist.Deserialize(Serializer, buffer, DataVersion);
                            }
                            break;

                        case 118:
                        case 502:
                        case 507:
                            if (Result == 101)
                            {
                                // Table is likewise null after Clear, so a new GPTable is created.
                                if (Table == null)
                                    Table = new GPTable();

                                Table.Deserialize(Serializer, buffer, DataVersion);
                            }
                            break;

                        default:
                            break;
                    }
                }
    
            }
            catch (Exception)
            {
                if (ParseError == 0)
                    ParseError = 100;
            }
        }

        /// <summary>
        /// A zero or negative count leaves ItemsList empty. Each GPTable moves the read position
        /// past its own fields.
        /// </summary>
        private void DeserializeTables(byte[] buffer)
        {
            short Count = Serializer.readSerializer.readInt16(buffer);

            for (short i=0; i<Count; i++)
            {
                GPTable item = new GPTable();
                item.Deserialize(Serializer, buffer, DataVersion);
                ItemsList.Add(item);
            }
        }

        /// <summary>
        /// Fills Zones, Walls and FloorPlanTables rather than ItemsList. ZoneCount, WallCount and
        /// TablePosCount are not set here, so they stay 0 after Clear.
        /// </summary>
        private void DeserializeFloorPlan(byte[] buffer)
        {
            FloorUsage = Serializer.readSerializer.readInt16(buffer);

            if (FloorUsage > 0)
            {
                short Count = Serializer.readSerializer.readInt16(buffer);
                for (short i = 0; i < Count; i++)
                {
                    GPZone value = new GPZone();
                    value.Deserialize(Serializer, buffer, DataVersion);
                    Zones.Add(value);
                }

                Count = Serializer.readSerializer.readInt16(buffer);
                for (short i = 0; i < Count; i++)
                {
                    GPWall value = new GPWall();
                    value.Deserialize(Serializer, buffer, DataVersion);
                    Walls.Add(value);
                }

                Count = Serializer.readSerializer.readInt16(buffer);
                for (short i = 0; i < Count; i++)
                {
                    GPTablePos value = new GPTablePos();
                    value.Deserialize(Serializer, buffer, DataVersion);
                    FloorPlanTables.Add(value);
                }
            }
        }
        
        /// <summary>
        /// Same shape as DeserializeTables, but it adds GPWaitlist entries to ItemsList.
        /// </summary>
        private void DeserializeWaitlists(byte[] buffer)
        {
            short Count = Serializer.readSerializer.readInt16(buffer);

            for (short i=0; i<Count; i++)
            {
                GPWaitlist item = new GPWaitlist();
                item.Deserialize(Serializer, buffer, DataVersion);
                ItemsList.Add(item);
            }
        }
    }
}
