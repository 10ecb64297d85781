/*
 * Keeps a numbered list of string entries in a key-value attribute store. An occupancy map marks
 * used indices four per hex digit, lowest bit first, and is saved under the group name plus "Map".
 * Each entry is split into chunks of at most 38 characters, keyed by group name, index and a
 * letter. Allocation finds the first clear bit, writes the entry and then the updated map.
 * Clearing only resets the bit and trims trailing zero digits, so the chunks stay in the store
 * until their slot is reused.
 */
using System;
using TelteBex;
using System.Windows.Forms;
using AtgConnect;
using System.Collections.Generic;
using Aloha.Translation;
using System.Text;
using AttributeStores;

namespace SessionStorage
{
	internal class HexBitSet
	{
	    public string Name
	    {
		    get
		    {
			    return name;
		    }
		    private set
		    {
			    // The map key follows the name, so group "eFreqUI" keeps its map under
			    // "eFreqUIMap".
			    if (value != name)
			    {
				    name = value;
				    map = name + "Map";
			    }
		    }
	    }

	    public HexBitSet(IAttributeStore attributeStore, string groupName)
		{
			if (attributeStore == null)
			{
				throw new ArgumentNullException("attributeStore");
			}
			this.attributeStore = attributeStore;
			Name = groupName;
		}

		public int CountSetBits()
		{
			string currentMap = ReadMap();
			return CountBits(currentMap, 0);
		}

		public IList<KeyValuePair<int, string>> GetEntries()
		{
			List<KeyValuePair<int, string>> result = null;

			string currentMap = ReadMap();

			if (string.IsNullOrEmpty(currentMap) == true)
				return null;

			int maxEntries = CountBits(currentMap, 0);

			result = new List<KeyValuePair<int, string>>(maxEntries);

			foreach (var i in EnumerateSetBits(currentMap))
			{
				result.Add(new KeyValuePair<int, string>(i, GetEntry(i)));
			}

			return result;
		}

		public int AllocateSlot(string value)
		{
			string currentMap = ReadMap() ?? string.Empty;
			StringBuilder buffer = new StringBuilder(currentMap);

			int result = ReserveIndex(buffer);
			SetEntry(result, value);
			WriteMap(buffer.ToString());

			return result;
		}

		public void Update(int index, string value)
		{
			// The map is not changed here, so the index must already be allocated for GetEntries
			// to return it.
			SetEntry(index, value);
		}

		private int ReserveIndex(StringBuilder buffer)
		{
			int index = FindFirstFreeIndex(buffer);

			// For example, map "F3" has its first non-F digit at position 1, with bits 0 and 1
			// set. That reserves index 6 and turns the digit into 7, giving "F7".
			int arrayIndex = index / 4;
			int bitIndex = index % 4;

			// When every digit is F or the map is empty, FindFirstFreeIndex returns Length*4. That
			// index is one digit past the end, so appending '1' sets bit 0 of a new digit.
			if (arrayIndex >= buffer.Length)
			{
				buffer.Append('1');
			}
			else
			{
				uint current = char2int(buffer[arrayIndex]);
				buffer[arrayIndex] = int2char(current | (1U << bitIndex));
			}

			return index;
		}

		public IEnumerable<int> GetSetIndices()
		{
			string map = ReadMap();

			if (string.IsNullOrEmpty(map))
				return new int[0];

			return EnumerateSetBits(map);
		}

		public bool ClearSlot(int index)
		{
			StringBuilder currentMapCopy = new StringBuilder(ReadMap() ?? string.Empty);
			bool wasSet = ClearMapBit(index, currentMapCopy);
			TrimMap(currentMapCopy);

			// Because of the short-circuit, the map is written only if the bit was set. The result
			// is false for an index that is clear, negative or beyond the map. For example,
			// clearing index 3 in "80" gives "00", which is trimmed to "".
			return wasSet && WriteMap(currentMapCopy.ToString());
		}

		private static bool ClearMapBit(int index, StringBuilder mapBuffer)
		{
			int arrayIndex = index / 4;
			int bitIndex = index % 4;

			if (index < 0 || arrayIndex >= mapBuffer.Length)
				return false;

			uint mapValue = char2int(mapBuffer[arrayIndex]);
			uint flag = ((uint)1) << bitIndex;

			bool flagState = (flag & mapValue) != 0;

			mapBuffer[arrayIndex] = int2char(mapValue & ~flag);

			return flagState;
		}

		private static void TrimMap(StringBuilder mapBuffer)
		{
			int lastNonZeroIndex = mapBuffer.Length - 1;

			// Dropping trailing zero digits keeps the map only as long as its highest set bit. An
			// all-clear map becomes empty, and GetEntries then returns null.
			while ((lastNonZeroIndex >= 0) && mapBuffer[lastNonZeroIndex] == '0')
			{
				mapBuffer.Remove(lastNonZeroIndex, 1);
				lastNonZeroIndex--;
			}
		}

		/// <summary>
		/// Only the map is emptied. Entry chunks remain and are overwritten when their slots are
		/// allocated again.
		/// </summary>
		public void ClearAll()
		{
			WriteMap(string.Empty);
		}

		private string GetEntry(int index)
		{
			string result = string.Empty;

			int collectedChunks = 0;

			string entryKey = string.Empty;

			string value;

			// Chunks are read in order from 'a'. A '+' prefix means another chunk follows and '.'
			// marks the last one. A chunk with neither prefix is taken whole and ends the read,
			// and a missing or empty chunk also stops it.
			do
			{
				entryKey = ChunkKey(index, collectedChunks);
				
				value = attributeStore.GetAttribute(entryKey);

				if (string.IsNullOrEmpty(value) == true)
					break;

				if (value[0] != '+' && value[0] != '.')
				{
					result += value;
				}
				else
				{
					result += value.Remove(0, 1);
				}

				++collectedChunks;
			}
			while (value[0] == '+');

			return result;
		}

		private bool SetEntry(int index, string value)
		{
			// Every value ends in a '.' chunk, so leftover chunks from a longer earlier value at
			// the same index are never read. All chunks are written even after a failure, and the
			// result is false if any write fails.
			string[] chunks = SplitChunks(value, Length.MaxLengthInChunk);

			bool result = true;

			for (int chunkIndex = 0; chunkIndex < chunks.Length; chunkIndex++)
			{
				string key = ChunkKey(index, chunkIndex);
				result &= attributeStore.SetAttribute(key, chunks[chunkIndex]);
			}

			return result;
		}

		private static string[] SplitChunks(string value, int maxLength)
		{
			if (string.IsNullOrEmpty(value))
				return new string[] { string.Empty };

			// This is ceiling division. An 80-character value needs (80+37)/38 = 3 chunks: two '+'
			// chunks of 38 characters and a '.' chunk of 4.
			int chunksRequired = (value.Length + maxLength - 1) / maxLength;

			string[] chunks = new string[chunksRequired];

			for (int i = 0; i < (chunksRequired - 1); i++)
			{
				chunks[i] = "+" + value.Substring(i * maxLength, maxLength);
			}

			chunks[chunksRequired - 1] = "." + value.Substring((chunksRequired - 1) * maxLength);

			return chunks;
		}

		private string ReadMap()
		{
			return attributeStore.GetAttribute(map);
		}

		private bool WriteMap(string value)
		{
			return attributeStore.SetAttribute(map, value);
		}

		private string ChunkKey(int listItem, int chunkIndex)
		{

			return Name + listItem.ToString() + (char)('a' + chunkIndex);

		}

		private IEnumerable<int> EnumerateSetBits(string map)
		{
			// Digits are scanned left to right and bits low to high, so indices come out in
			// ascending order. For example, digit 'A' (binary 1010) at position 2 yields 9 and 11.
			for (int indexByte = 0; indexByte < map.Length; indexByte++)
			{
				uint byteValue = char2int(map[indexByte]);

				for (int indexBit = 0; indexBit < 4; indexBit++)
				{
					if ((byteValue & 0x01) == 0x01)
					{
						//use the mask to find the item
						yield return (indexByte * 4) + indexBit;
					}

					byteValue >>= 1;
				}
			}
		}

		private int FindFirstFreeIndex(StringBuilder buffer)
		{
			int firstAvailableBit = 0;

			if (buffer.Length > 0)
			{
				for (firstAvailableBit = 0; firstAvailableBit < buffer.Length; ++firstAvailableBit)
				{
					if (buffer[firstAvailableBit] != 'F')
						break;
				}

				if (firstAvailableBit < buffer.Length)
				{
					uint value = char2int(buffer[firstAvailableBit]);

					for (int firstAvailableCode = 0; firstAvailableCode < 4; ++firstAvailableCode)
					{
						if ((value & (1L << firstAvailableCode)) == 0)
						{
							return (firstAvailableBit * 4) + firstAvailableCode;
						}
					}
				}
			}

			return buffer.Length * 4;
		}

		private static int CountBits(string chunk, int startPos)
		{
			if (string.IsNullOrEmpty(chunk) || chunk.Length <= startPos)
			{
				return 0;
			}

			int counter = 0;

			// Each hex digit adds its count of set bits. Any other character, lowercase included,
			// throws ArgumentException.
			for (int adj = startPos; adj < chunk.Length; adj++)
			{
				char currentChar = chunk[adj];
				switch (currentChar)
				{
					case '0':
						break;
					case '1':
						counter += 1;
						break;
					case '2':
						counter += 1;
						break;
					case '3':
						counter += 2;
						break;
					case '4':
						counter += 1;
						break;
					case '5':
						counter += 2;
						break;
					case '6':
						counter += 2;
						break;
					case '7':
						counter += 3;
						break;
					case '8':
						counter += 1;
						break;
					case '9':
						counter += 2;
						break;
					case 'A':
						counter += 2;
						break;
					case 'B':
						counter += 3;
						break;
					case 'C':
						counter += 2;
						break;
					case 'D':
						counter += 3;
						break;
					case 'E':
						counter += 3;
						break;
					case 'F':
						counter += 4;
						break;
					default:
						throw InvalidDigit(chunk, currentChar, "number");
				}
			}

			return counter;
		}

		private static uint char2int(char input)
		{
			uint? result = TryParseHexDigit(input);
			if (result.HasValue)
			{
				return result.Value;
			}

			throw InvalidDigit("?", input, "?");
		}

		private static uint? TryParseHexDigit(char c)
		{
			// The subtraction is unsigned, so characters below '0' wrap to large values and fail
			// both range checks. For example, 'C' gives 19 here, then 'C'-'A' = 2, plus 10 = 12.
			uint result = (uint)(c - '0');

			if (result > 9)
			{
				result = (uint)(c - 'A');
				if (result > 5)
				{
					return null;
				}
				result += 10;
			}

			return result;
		}

		private static char int2char(uint value)
		{
			value &= 0x0F;
			if (value < 10)
				return (char)('0' + value);
			else
				return (char)('A' + (value - 10));
		}

		private static Exception InvalidDigit(string value, char c, string kind)
		{
		    return new ArgumentException(
		        "0x" + value + " contains invalid digit '" + c + "' (only 0-9 and A-F are allowed)", kind);
		}

	    private struct Length
	    {
	        /// <summary>
	        /// This is the number of text characters per chunk, not counting the '+' or '.' prefix.
	        /// </summary>
	        public const int MaxLengthInChunk = 38;
	    }

	    private IAttributeStore attributeStore;
	    string name;
	    string map;
	}
}
