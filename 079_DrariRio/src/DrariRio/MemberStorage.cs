/*
 * Saves a check's loyalty member list items as slots in a HexBitSet group and reads them back.
 * SetContext must run first, because it builds the check's cached attribute store and the slot set
 * that Store, Restore, Remove and Clear all use. Store turns an item into a compact JSON array of
 * four fields: card number, assignment id, the approval values and a packed flags integer. It
 * writes that array to the item's own slot or to a newly allocated one. Restore reverses this for
 * each occupied slot and skips entries that fail to parse.
 */
using System;
using System.Collections.Generic;
using TelteBex;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ConnectCaching;
using SessionStorage;

namespace DrariRio
{
	public class MemberStorage
	{
		/// <summary>
		/// This is the slot set for the current check. It stays null until SetContext runs, so
		/// every other public method depends on that call.
		/// </summary>
		private HexBitSet checkScopedMemberList;
		private SybeDorConnectProvider atgConnect;
		private TelteBex.ILogWriter atgLogWriter;

		public MemberStorage(SybeDorConnectProvider atgConnect, ILogWriter logWriter)
		{
			this.atgConnect = atgConnect;
			this.atgLogWriter = logWriter;
		}

		public void SetContext(LoyaltyContext context)
		{
			CachedAttributeStore attributeStore = 
				new CachedAttributeStore(atgConnect, context.CheckId, 
					context.CheckData.ObjectAttributes, atgLogWriter);

			// A new set is built on each call, so later calls read and write the new check's
			// attributes under the "eFreqUI" group.
			checkScopedMemberList = new HexBitSet(attributeStore, "eFreqUI");
		}

		public void Store(MemberListItem memberItem)
		{
			try
			{
				var serialized = CreateStoredRecord(memberItem);
				var serializedData = ToStorageValues(serialized);
				var serializedText = JsonConvert.SerializeObject(serializedData, Newtonsoft.Json.Formatting.None);

				// The outer brackets are stripped before storing and added back in
				// DeserializeMemberListItem. For example, ["1234",7,[0,0,0],5] is stored as
				// "1234",7,[0,0,0],5.
				if(serializedText.Length > 2)
				{
					var storeText = serializedText.Substring(1, serializedText.Length - 2);

					// A non-negative index means the item already owns a slot, which is
					// overwritten in place. Otherwise the new slot index is written back to the
					// item, so later Store and Remove calls reuse that slot.
					if(memberItem.StorageIndex >= 0)
					{
						checkScopedMemberList.Update(memberItem.StorageIndex, storeText);
					}
					else
					{
						memberItem.StorageIndex = checkScopedMemberList.AllocateSlot(storeText);
					}
				}
			}
			catch(Exception e)
			{
				atgLogWriter.WriteException("MemberStorage::Store", e);
			}
		}

		/// <summary>
		/// This is an iterator, so the slot set is read only when enumeration starts. Each yielded
		/// item carries its slot in StorageIndex.
		/// </summary>
		public IEnumerable<MemberListItem> Restore(ICardMask cardMask)
		{
			IList<KeyValuePair<int, string>> map = checkScopedMemberList.GetEntries();

			if(map != null && map.Count > 0)
			{
				foreach (var serializedData in map)
				{
					var memberProfile = DeserializeMemberListItem(serializedData.Key, serializedData.Value, cardMask);

					if(memberProfile != null)
					{
						yield return memberProfile;
					}
				}
			}
		}

		private StoredMemberRecord CreateStoredRecord(MemberListItem memberItem)
		{
			StoredMemberRecord serialized = new StoredMemberRecord
			{
				CardNumber = memberItem.CardNumber,
				AssignmentId = memberItem.AssignmentId,
				ManagerApprovals = memberItem.ManagerApprovals,
				AccessLevel = memberItem.ManagerRequired,
				IsOnline = memberItem.IsOnline,
				IsForgottenCard = memberItem.IsForgottenCard,
				Redeem = memberItem.Redeem
			};

			return serialized;
		}

		private MemberListItem DeserializeMemberListItem(int index, string serialized, ICardMask cardMask)
		{
			StoredMemberRecord deserialized = null;

			try
			{
				// The brackets removed by Store are added back. A parse or cast failure is logged,
				// and this method then returns null, which Restore skips.
				JArray deserializedData = JArray.Parse("[" + serialized + "]");
				deserialized = ParseRecord(deserializedData);
			}
			catch(Exception e)
			{
				atgLogWriter.WriteException("MemberStorage::DeserializeMemberListItem", e);
			}

			if(deserialized == null)
				return null;

			return CreateMemberListItem(deserialized, index, cardMask);
		}

		private MemberListItem CreateMemberListItem(StoredMemberRecord serializedItem, int index, ICardMask cardMask)
		{
			MemberListItem memberItem = new MemberListItem(cardMask)
			{
				StorageIndex = index,
				CardNumber = serializedItem.CardNumber,
				AssignmentId = serializedItem.AssignmentId,
				ManagerApprovals = serializedItem.ManagerApprovals,
				ManagerRequired = serializedItem.AccessLevel,
				IsOnline = serializedItem.IsOnline,
				IsForgottenCard = serializedItem.IsForgottenCard,
				Redeem = serializedItem.Redeem,
				Processing = false//Ignore serialized processing because we don't want to keep that status on restore.
			};
			
			return memberItem;
		}

		public void Remove(MemberListItem memberItem)
		{
			try
			{
				if (memberItem.StorageIndex >= 0)
				{
					checkScopedMemberList.ClearSlot(memberItem.StorageIndex);
				}
			}
			catch(Exception e)
			{
				atgLogWriter.WriteException("MemberStorage::Remove", e);
			}
		}

		public void Clear()
		{
			try
			{
				checkScopedMemberList.ClearAll();
			}
			catch (Exception e)
			{
				atgLogWriter.WriteException("MemberStorage::Clear", e);
			}
		}

		/// <summary>
		/// The layout is positional and shared with ParseRecord: 0 is the card number, 1 the
		/// assignment id, 2 the three approval values and 3 the packed flags. Any change here needs
		/// the matching change there.
		/// </summary>
		private object[] ToStorageValues(StoredMemberRecord data)
		{
			object[] result = new object[]
			{
				data.CardNumber,
				data.AssignmentId,
				data.ToValues(),
				data.GetFlagsEncoded()
			};

			return result;
		}

		private StoredMemberRecord ParseRecord(JArray data)
		{
			StoredMemberRecord result = new StoredMemberRecord();

			if(data != null)
			{
				// These casts throw on a missing or wrongly typed element, and
				// DeserializeMemberListItem catches that.
				result.CardNumber = (string)data[0];
				result.AssignmentId = (int)data[1];
				result.ReadApprovals((JArray)data[2]);
				result.DecodeFlags((int)data[3]);
			}

			return result;
		}

		private class StoredMemberRecord
		{
			public string CardNumber;
			public int AssignmentId;
			public SybeDorEnterpriseLoyaltyClient.LoyaltyManagerApproval ManagerApprovals;
			public LoyaltyAccessLevels AccessLevel;
			public bool IsOnline;
			public bool IsForgottenCard;
			public bool Redeem;

			public object[] ToValues()
			{
				// A null approval is written as a default instance, so the array always holds
				// three values.
				SybeDorEnterpriseLoyaltyClient.LoyaltyManagerApproval safeApproval = ManagerApprovals ?? new SybeDorEnterpriseLoyaltyClient.LoyaltyManagerApproval();
				return new object[]
				{
					safeApproval.magCardOnly,
					safeApproval.maxChecks,
					safeApproval.series
				};
			}

			public void ReadApprovals(JArray data)
			{
				ManagerApprovals = new SybeDorEnterpriseLoyaltyClient.LoyaltyManagerApproval();
				// If fewer than three values are present, the default-constructed approval is
				// kept.
				if(data.Count >= 3)
				{
					ManagerApprovals.magCardOnly = (int) data[0];
					ManagerApprovals.maxChecks = (int) data[1];
					ManagerApprovals.series = (int) data[2];
				}
			}

			[Flags]
			private enum AccessFlags
			{
				IsOnline = 0x1,
				IsForgottenCard = 0x2,
				Redeem = 0x4
			};

			public int GetFlagsEncoded()
			{
				AccessFlags flags = (IsOnline ? AccessFlags.IsOnline : 0) |
				                    (IsForgottenCard ? AccessFlags.IsForgottenCard : 0) |
				                    (Redeem ? AccessFlags.Redeem : 0);

				// Bits 0–2 hold the three booleans and bits 3–4 hold the access level, masked to
				// two bits. For example, IsOnline and Redeem with level 2 give 1|4 = 5, plus 2<<3
				// = 16, for a total of 21.
				return (int)flags + (((int)AccessLevel & 0x03) << 3);
			}

			public void DecodeFlags(int flagsAndState)
			{
				IsOnline = (flagsAndState & (int)AccessFlags.IsOnline) != 0;
				IsForgottenCard = (flagsAndState & (int)AccessFlags.IsForgottenCard) != 0;
				Redeem = (flagsAndState & (int)AccessFlags.Redeem) != 0;

				// Decoding 21 gives IsOnline (21&1), no IsForgottenCard (21&2 is 0), Redeem (21&4)
				// and level (21>>3)&3 = 2.
				AccessLevel = (LoyaltyAccessLevels)((flagsAndState >> 3) & 0x03);
			}
		}
	}
}
