/*
 * Keeps a per-check set of numbered entries as string attributes in an IAttributeStore. A bitmap
 * under the key ObjectType plus "Map" records which indexes are in use. It is written as uppercase
 * hex, four indexes per character, lowest bit first. Entries live under ObjectType plus the index,
 * and serialized fields under ObjectType plus the id plus a letter from 'a'. Writers read the map,
 * change a StringBuilder copy through AllocateBit or ClearBit, store the values, then save the
 * map. Every public method except GetAttributeValue first checks IsEnabled and gives 0, null, -1,
 * false, an empty array or nothing when it is off.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zallenix.Loyalty.JALLAREL;
using App.Identity;
using App.AttributeStores;
using App.Serialization;

namespace Loyalty.AttributeStorage
{
	internal class ObjectAttributeStore
	{
		private readonly IAttributeStore _alohaModel;
		private readonly StorageClassId _storageClassId;
		private string _objectType;
		private string _mapKey;

		public ObjectAttributeStore(IAttributeStore alohaModel, StorageClassId storageClassId, string objectType)
		{
			if (alohaModel == null)
				throw new ArgumentNullException("alohaModel");
			_alohaModel = alohaModel;
			_storageClassId = storageClassId;
			ObjectType = objectType;
		}

		public string ObjectType
		{
			get { return _objectType; }
			private set
			{
				// If the constructor passes null, no change is seen, so _mapKey stays null.
				if (_objectType != value)
				{
					_objectType = value;
					_mapKey = _objectType + "Map";
				}
			}
		}

		public int CountSetBits(int checkNumber)
		{
			if (!_alohaModel.IsEnabled)
				return 0;
			// A missing map counts as 0, because CountBits treats null or empty as no bits.
			return CountBits(GetMap(checkNumber), 0);
		}

		public string GetAttributeValue(int checkNumber, int id, int subIndex)
		{
			return GetAttribute(checkNumber, GetSubKey(id, subIndex));
		}

		public IList<string> GetSetBitValues(int checkNumber)
		{
			if (!_alohaModel.IsEnabled)
				return null;
			string map = GetMap(checkNumber);
			if (string.IsNullOrEmpty(map))
				return null;
			// Each set bit contributes one value, in ascending index order, read from the entry
			// key ObjectType plus the index.
			List<string> values = new List<string>(CountBits(map, 0));
			foreach (int index in EnumerateSetBits(checkNumber, map))
				values.Add(GetAttribute(checkNumber, GetEntryKey(index)));
			return values;
		}

		public int AppendEntry(int checkNumber, string value)
		{
			if (!_alohaModel.IsEnabled)
				return -1;
			string map = GetMap(checkNumber) ?? string.Empty;
			StringBuilder builder = new StringBuilder(map);
			// The value is stored under the new index before the map is saved, and the index is
			// returned whatever either write reports.
			int index = AllocateBit(builder);
			SetAttribute(checkNumber, GetEntryKey(index), value);
			SetMap(checkNumber, builder.ToString());
			return index;
		}

		private int AllocateBit(StringBuilder map)
		{
			// For example, map "F7" gives 7 (char 1 is 0111 with bit 3 clear), and the digit
			// becomes 'F'. Map "FF" gives 8; charIndex 2 equals the length, so '1' is appended,
			// making "FF1".
			int index = FindFreeBit(map);
			int charIndex = index / 4;
			int bitIndex = index % 4;
			if (charIndex < map.Length)
			{
				uint digit = ParseHexDigit(map[charIndex]);
				map[charIndex] = ToHexDigit(digit | 1u << bitIndex);
			}
			else
			{
				map.Append('1');
			}
			return index;
		}

		public IEnumerable<int> GetSetBitIndexes(int checkNumber)
		{
			if (!_alohaModel.IsEnabled)
				return new int[0];
			string map = GetMap(checkNumber);
			if (string.IsNullOrEmpty(map))
				return new int[0];
			// The map string is fixed here, but digits are parsed only as the caller enumerates,
			// so an invalid digit throws then.
			return EnumerateSetBits(checkNumber, map);
		}

		public void CollectAttributes(int checkNumber, List<ObjectAttributeElement> list)
		{
			if (!_alohaModel.IsEnabled)
				return;
			string map = GetMap(checkNumber);
			if (string.IsNullOrEmpty(map))
				return;
			// The map comes first, then, for each set id, the non-empty values for letters 'a' to
			// 'p' (sub-indexes 0 to 15).
			list.Add(new ObjectAttributeElement(_mapKey, map));
			foreach (int id in EnumerateSetBits(checkNumber, map))
			{
				for (int subIndex = 0; subIndex < 16; subIndex++)
				{
					string key = GetSubKey(id, subIndex);
					string value = GetAttributeValue(checkNumber, id, subIndex);
					if (!string.IsNullOrEmpty(value))
						list.Add(new ObjectAttributeElement(key, value));
				}
			}
		}

		public bool UpdateEntries<T>(int checkNumber, IEnumerable<T> removedSeq, IEnumerable<T> addedSeq, ISerializer<T> serializer) where T : IIdentifiable
		{
			if (!_alohaModel.IsEnabled)
				return false;
			StringBuilder map = new StringBuilder(GetMap(checkNumber) ?? string.Empty);
			bool changed = false;
			// Removed ids only lose their bit; their stored values are left in place.
			foreach (T removed in removedSeq)
				changed |= ClearBit(removed.GetId(), map);
			foreach (T added in addedSeq)
			{
				int id = added.GetId();
				// A negative id marks a new item, which gets the lowest free bit; a non-negative
				// id is kept and its bit left as it is.
				if (id < 0)
				{
					id = AllocateBit(map);
					changed = true;
				}
				string[] values = serializer.Serialize(added);
				if (values != null)
				{
					for (int i = 0; i < values.Length; i++)
					{
						// Null strings are skipped, so that field keeps its earlier value; changed
						// counts only writes the store reports as successful.
						if (values[i] != null)
							changed |= SetAttribute(checkNumber, GetSubKey(id, i), values[i]);
					}
				}
				added.SetId(id);
			}
			// The map is written only when something changed, and true needs that write to
			// succeed.
			return changed && SetMap(checkNumber, map.ToString());
		}

		public bool RemoveBit(int checkNumber, int index)
		{
			if (!_alohaModel.IsEnabled)
				return false;
			StringBuilder map = new StringBuilder(GetMap(checkNumber) ?? string.Empty);
			bool removed = ClearBit(index, map);
			// For example, "31" with index 4 cleared becomes "30", then "3". The trim runs even if
			// the bit was not set, but the map is saved only when it was.
			TrimTrailingZeros(map);
			return removed && SetMap(checkNumber, map.ToString());
		}

		private static bool ClearBit(int index, StringBuilder map)
		{
			int charIndex = index / 4;
			int bitIndex = index % 4;
			// A negative or out-of-range index returns false with no change. For example, "5"
			// (0101) with index 2 clears mask 4, leaving "1", and returns true.
			if (index < 0 || charIndex >= map.Length)
				return false;
			uint digit = ParseHexDigit(map[charIndex]);
			uint mask = 1u << bitIndex;
			bool wasSet = (mask & digit) != 0u;
			map[charIndex] = ToHexDigit(digit & ~mask);
			return wasSet;
		}

		private static void TrimTrailingZeros(StringBuilder map)
		{
			for (int i = map.Length - 1; i >= 0 && map[i] == '0'; i--)
				map.Remove(i, 1);
		}

		public void ClearAttributes(int checkNumber)
		{
			if (!_alohaModel.IsEnabled)
				return;
			// Only the map is emptied; the entry and sub-key attributes stay stored but are no
			// longer listed by methods that walk the map.
			SetMap(checkNumber, string.Empty);
		}

		private string GetAttribute(int checkNumber, string key)
		{
			return _alohaModel.GetObjectAttribute(_storageClassId, checkNumber, key);
		}

		private bool SetAttribute(int checkNumber, string key, string value)
		{
			return _alohaModel.SetObjectAttribute(_storageClassId, checkNumber, key, value);
		}

		private string GetMap(int checkNumber)
		{
			return GetAttribute(checkNumber, _mapKey);
		}

		private bool SetMap(int checkNumber, string map)
		{
			return SetAttribute(checkNumber, _mapKey, map);
		}

		private string GetEntryKey(int index)
		{
			return ObjectType + index.ToString();
		}

		private string GetSubKey(int id, int subIndex)
		{
			// For example, ObjectType "Loy", id 5 and subIndex 1 give "Loy5b".
			return ObjectType + id.ToString() + (char)('a' + subIndex);
		}

		private IEnumerable<int> EnumerateSetBits(int checkNumber, string map)
		{
			for (int index = 0; index < map.Length; index++)
			{
				// Character c bit b is index c*4+b, so "A" (1010) at position 0 yields 1 and 3.
				uint bits = ParseHexDigit(map[index]);
				for (int bitIndex = 0; bitIndex < 4; bitIndex++)
				{
					if ((bits & 1u) == 1u)
						yield return index * 4 + bitIndex;
					bits >>= 1;
				}
			}
		}

		private int FindFreeBit(StringBuilder map)
		{
			int charIndex = 0;
			for (; charIndex < map.Length; charIndex++)
			{
				// Only uppercase 'F' counts as full; a lowercase digit fails in ParseHexDigit
				// instead.
				if (map[charIndex] != 'F')
					break;
			}
			if (charIndex >= map.Length)
				return map.Length * 4;
			uint digit = ParseHexDigit(map[charIndex]);
			for (int bitIndex = 0; bitIndex < 4; bitIndex++)
			{
				if ((digit & (1u << bitIndex)) == 0u)
					return charIndex * 4 + bitIndex;
			}
			return map.Length * 4;
		}

		private static int CountBits(string map, int startIndex)
		{
			if (string.IsNullOrEmpty(map) || startIndex >= map.Length)
				return 0;
			int count = 0;
			for (int i = startIndex; i < map.Length; i++)
			{
				uint? digit = TryParseHexDigit(map[i]);
				// The exception names the whole map, whereas ParseHexDigit reports "?".
				if (!digit.HasValue)
					throw CreateInvalidDigitException(map, map[i], "number");
				for (uint bits = digit.Value; bits != 0u; bits >>= 1)
					count += (int)(bits & 1u);
			}
			return count;
		}

		private static uint ParseHexDigit(char digit)
		{
			uint? value = TryParseHexDigit(digit);
			if (value.HasValue)
				return value.Value;
			throw CreateInvalidDigitException("?", digit, "?");
		}

		private static uint? TryParseHexDigit(char digit)
		{
			// Unsigned wraparound turns characters below '0' into large values, so one comparison
			// checks both ends. For example, 'C' gives 19, fails, then 67 - 65 = 2, plus 10 gives
			// 12. Lowercase letters return null.
			uint value = digit - 48u;
			if (value > 9u)
			{
				value = digit - 65u;
				if (value > 5u)
					return null;
				value += 10u;
			}
			return value;
		}

		private static char ToHexDigit(uint value)
		{
			value &= 15u;
			if (value < 10u)
				return (char)(48u + value);
			return (char)(65u + value - 10u);
		}

		private static Exception CreateInvalidDigitException(string value, char digit, string paramName)
		{
			return new ArgumentException("0x" + value + " contains invalid digit '" + digit + "' (only 0-9 and A-F are allowed)", paramName);
		}
	}
}
