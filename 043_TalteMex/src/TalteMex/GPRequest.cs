/*
 * Carries one client request in both directions. ParseBytes decodes a received byte buffer into
 * the public fields, and Serialize encodes those fields into the owned baseSerializer's output
 * buffer. Every message starts with a 20-byte header: the request code, the data version and the
 * client GUID. The request code then selects which payload reader or writer runs. Payload readers
 * share the serializer's single read position, so ParseBytes resets it and the helpers run in the
 * order the payload is laid out. Waitlist, Table and Tables are filled during parsing and must be
 * set before serializing the codes that write them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalteMex
{
    public class GPRequest
    {
        /// <summary>
        /// Holds both the output buffer used by Serialize and the read cursor used by ParseBytes,
        /// so parsing and serializing share this one object.
        /// </summary>
        public baseSerializer Serializer;

        public short Request;
        public short DataVersion;
		public Guid ClientGuid;
        /// <summary>
        /// Set to false at the start of ParseBytes and made true only by a successful payload read.
        /// It stays false for codes outside every handled range and for unlisted codes at 100 and
        /// above.
        /// </summary>
        public bool ParsedOK;

        public bool HaveGuest;
        public string SystemId;
        public string UserId;
        public string Password;
        public string TimeZone;
        public string Name;
        public string Phone;
        public string Text;
        public short Function;
        public DateTime BusinessDate;
        public long Int64Id;
        public byte[] Pic;

		public GPWaitlist Waitlist;
		public GPTable Table;
		public List<GPTable> Tables;

		public GPRequest()
		{
			Serializer = new baseSerializer();
			Request = 0;
			// Default version written by Serialize. ParseBytes overwrites it from the header, and
			// it is then passed to every payload Deserialize call.
			DataVersion = 2;
			ClientGuid = System.Guid.Empty;
			ParsedOK = false;

			SystemId = string.Empty;
			UserId = string.Empty;
			Password = string.Empty;
			TimeZone = string.Empty;
			Name = string.Empty;
			Phone = string.Empty;
			Text = string.Empty;
			BusinessDate = DateTime.MinValue;
            Int64Id = 0;
			Pic = null;

			Waitlist = null;
			Table = null;
			Tables = new List<GPTable>();
		}

		/// <summary>
		/// Reads the client GUID straight from header bytes 4 to 19, skipping the two 2-byte
		/// fields, without touching any serializer state. Buffers shorter than 20 bytes yield
		/// Guid.Empty.
		/// </summary>
		public static Guid ParseGuid (byte [] buffer)
		{
			Guid returnValue = System.Guid.Empty;

			if (buffer.Length >= 20)
			{
				// ClientGUID
				byte[] guid = new byte[16];
				int index = 0;
				for (int i = 4; i < 20; i++)
				{
					guid[index] = buffer[i];
					index++;
				}
				returnValue = new Guid(guid);
			}

			return returnValue;
		}

        public void ParseBytes (byte[] buffer)
        {
            ParsedOK = false;

            // 20 bytes is exactly the header: 2 for Request, 2 for DataVersion and 16 for the
            // GUID. Shorter input leaves ParsedOK false and every field unchanged.
            if (buffer.Length >= 20)
            {
                // The cursor is reset because the same object may already have parsed an earlier
                // buffer.
                this.Serializer.readSerializer.ReadPosition = 0;
				this.Request = this.Serializer.readSerializer.readInt16(buffer);
				this.DataVersion = this.Serializer.readSerializer.readInt16(buffer);
				this.ClientGuid = this.Serializer.readSerializer.readGuid(buffer);

                if (this.Request >= 1 && this.Request <= 99)
                {
                    switch (this.Request)
					{
						case 1:
                            ParsedOK = this.ParseAuthenticate(buffer);
                            break;
                        case 2:
                        case 29:
                        case 30:
                            ParsedOK = this.ParseBusinessDate(buffer);
                            break;
						// Other codes from 1 to 99 carry no payload, so the header alone counts as
						// success.
						default:
							ParsedOK = true;
							break;
					}
                }
				else if (this.Request >= 100 && this.Request <= 199)
				{
					switch (this.Request)
					{
						case 100:
                            ParsedOK = this.ParseBusinessDate(buffer);
							break;
						case 101:
						case 102:
						case 103:
						case 104:
						case 105:
						case 106:
						case 107:
						case 108:
						case 113:
						case 114:
						case 115:
						case 116:
							ParsedOK = ParseWaitlist(buffer);
							break;
						// Code 118 carries a waitlist followed by a table. The table is read only
						// if the waitlist succeeded, since it starts where the waitlist ends.
						case 118:
							ParsedOK = ParseWaitlist(buffer);
							if (ParsedOK)
								ParsedOK = ParseTable(buffer);
							break;
					}
				}
				else if (this.Request >= 200 && this.Request <= 249)
				{
					switch (this.Request)
					{
						case 203:
						case 204:
						case 206:
						case 207:
							ParsedOK = ParseWaitlist(buffer);
							break;
					}
				}
				else if (this.Request >= 500 && this.Request <= short.MaxValue)
				{
					switch (this.Request)
					{
						case 500:
							ParsedOK = ParseBusinessDate(buffer);
							break;
						case 501:
							ParsedOK = true;
							break;
						case 502:
						case 507:
							ParsedOK = ParseTable(buffer);
							break;
						case 503:
						case 504:
							ParsedOK = ParseWaitlist(buffer);
							if (ParsedOK)
								ParsedOK = ParseTables(buffer);
							break;
					}
				}
				else if (this.Request >= 301 && this.Request <= 499)
				{
					switch (this.Request)
					{
						case 400:
							ParsedOK = ParseBusinessDate(buffer);
							break;
						// The code 402 payload is two length-prefixed strings, phone then text.
						// ParsedOK takes the result of the second read, which runs only if the
						// first succeeded.
						case 402:
							if (this.Serializer.readSerializer.readString(buffer, ref this.Phone))
								ParsedOK = this.Serializer.readSerializer.readString(buffer, ref this.Text);
							break;
					}
				}
            }
        }

		/// <summary>
		/// Reuses an existing Waitlist instance rather than replacing it, and turns any exception
		/// from deserializing into a false result.
		/// </summary>
		private bool ParseWaitlist (byte[] buffer)
		{
			bool returnValue = false;

			if (Waitlist == null)
			{
				Waitlist = new GPWaitlist();
			}

			try
			{
				Waitlist.Deserialize (Serializer, buffer, DataVersion);
				returnValue = true;

			}
			catch (Exception)
			{
			}

			return returnValue;
		}
		/// <summary>
		/// Same pattern as ParseWaitlist: reuses any existing Table and reports an exception as
		/// false.
		/// </summary>
		private bool ParseTable (byte[] buffer)
		{
			bool returnValue = false;

			if (Table == null)
			{
				Table = new GPTable();
			}

			try
			{
				Table.Deserialize (Serializer, buffer, DataVersion);
				returnValue = true;
			}
			catch (Exception)
			{
			}

			return returnValue;
		}
		/// <summary>
		/// Reads a 16-bit count and then that many tables, replacing the list's contents. A count
		/// of 0 succeeds with an empty list, and a negative count fails. A table whose Deserialize
		/// throws is not added to the list.
		/// </summary>
		private bool ParseTables (byte[] buffer)
		{
			bool returnValue = false;

			Tables.Clear();
			int Count = Serializer.readSerializer.readInt16(buffer);
			if (Count > 0)
			{
				for (int i = 0; i < Count; i++)
				{
					try
					{
						GPTable T = new GPTable();
						T.Deserialize (Serializer, buffer, DataVersion);
						Tables.Add (T);
						returnValue = true;
					}
					catch (Exception)
					{
						returnValue = false;
					}
				}
			}
			else if (Count == 0)
			{
				returnValue = true;
			}

			return returnValue;
		}

        private bool ParseId(byte[] buffer)
        {
            bool returnValue = false;

            if ((Serializer.readSerializer.ReadPosition + 8) <= buffer.Length)
            {
                this.Int64Id = Serializer.readSerializer.readInt64(buffer);
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// Reads four length-prefixed strings in order, then one byte into Function. Each step runs
        /// only if the previous read succeeded, and the final byte needs at least one unread byte
        /// left.
        /// </summary>
        private bool ParseAuthenticate(byte[] buffer)
		{
			bool returnValue = false;

			if (Serializer.readSerializer.readString(buffer, ref this.SystemId))
            {
				if (Serializer.readSerializer.readString(buffer, ref this.UserId))
                {
					if (Serializer.readSerializer.readString(buffer, ref this.Password))
					{
						if (Serializer.readSerializer.readString(buffer, ref this.TimeZone))
						{
							if (Serializer.readSerializer.ReadPosition < buffer.Length)
							{
								this.Function = Serializer.readSerializer.readByte(buffer);
                                returnValue = true;
							}
						}
					}
				}
			}

			return returnValue;
		}

        private bool ParseBusinessDate(byte[] buffer)
        {
            bool returnValue = false;

            // Dates travel as 4-byte integers (see baseSerializer.writeDate), so four bytes must
            // remain past the cursor.
            if ((Serializer.readSerializer.ReadPosition + 4) <= buffer.Length)
            {
                this.BusinessDate = Serializer.readSerializer.readDate(buffer);
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Rewinds OutputLength so each call overwrites the buffer from the start. The encoded
        /// message is the first OutputLength bytes of Serializer.OutputBuffer.
        /// </summary>
        public void Serialize()
		{
			Serializer.OutputLength = 0;

			Serializer.writeInt16 (this.Request);
            Serializer.writeInt16 (this.DataVersion);
			Serializer.writeGuid (this.ClientGuid);

			// Codes without a case here produce only the 20-byte header.
			switch (this.Request)
			{
                case 1:
					SerializeAuthenticate();
					break;
                case 2:
                case 100:
                    SerializeBusinessDate();
                    break;

				case 101:
				case 102:
				case 103:
				case 104:
				case 105:
				case 106:
				case 107:
				case 108:
				case 113:
				case 114:
				case 115:
				case 116:
				case 203:
				case 204:
				case 206:
				case 207:
					SerializeWaitList();
					break;
				case 118:
					// Writes the waitlist and then the table, the order ParseBytes reads them for
					// code 118. Both objects must be non-null.
					this.Waitlist.Serialize (Serializer, DataVersion);
					this.Table.Serialize (Serializer, DataVersion);
					break;

				case 400:
					SerializeBusinessDate();
					break;
				case 500:
					SerializeBusinessDate();
					break;
				case 502:
				case 507:
					SerializeTable();
					break;
				case 503:
				case 504:
					SerializeWaitList();
					// Writes the waitlist, then a 16-bit table count and the tables, matching
					// ParseWaitlist followed by ParseTables.
					SerializeTables();
					break;


				case 402:
					Serializer.writeString(this.Phone);
					Serializer.writeString(this.Text);
					break;
			}
        }
		private void SerializeTable ()
		{
			this.Table.Serialize(Serializer, DataVersion);
		}
		private void SerializeWaitList ()
		{
			this.Waitlist.Serialize(Serializer, DataVersion);
		}
		private void SerializeTables ()
		{
			// The count is cast to 16 bits to match the readInt16 in ParseTables.
			Serializer.writeInt16 ((short) Tables.Count);
			foreach (GPTable T in Tables)
			{
				T.Serialize (Serializer, DataVersion);
			}
		}
        private void SerializeBusinessDate()
        {
            this.Serializer.writeDate(this.BusinessDate);
        }
        private void SerializeAuthenticate()
        {
            Serializer.writeString(this.SystemId);
            Serializer.writeString(this.UserId);
            Serializer.writeString(this.Password);
            Serializer.writeString(this.TimeZone);
            // Function is narrowed to a single byte, matching the readByte in ParseAuthenticate.
            Serializer.writeByte((byte)this.Function);
            Serializer.writeString(this.Name);
        }
    }
}
