using System;
using System.Collections.Generic;
using TelteBex;
using AtgConnect;
using RalreTia.POS.UI;

namespace DrariRio
{
	/// <summary>
	/// Interface defines methods that implement/encapsulate/hold object that
	/// implement ATG Connect.
	/// </summary>
	public partial interface SybeDorConnectProvider
	{
		event ReadyStateChangedDel ReadyStateChanged;

		/// <summary>
		/// Write-only: the provider keeps the delegate and calls it when a comp serial number must
		/// be validated.
		/// </summary>
		GetCompSerialNumberValid ValidateComp { set; }

		IAlohaEntities AlohaEntities { get; }

		ITerminalOps LocalTerminal { get; }

		IPeripheralInterceptorContainer PeripheralInterceptors { get; }

		bool IsReady { get; }

		bool IsTableService { get; }

		int CurrentlyLoggedInEmployeeId { get; set; }

		void Initialize ();

		void PrintXML (string xml);

		int GetCurrentCheckId ();

		CheckData GetCheckData (int checkId);

		void RefreshCheck (int checkId);

		bool HasEmployeeAccessLevel (int employeeId, ManagerFunctionTypes functionType);

		ManagerConfirmationDialog CreateManagerConfirmationDialog ();

		void ResetLogoutTimer ();
	}

	public partial class CheckData
	{
		public LoyaltyMember[] Members { get; set; }
		/// <summary>
		/// Lookups ignore case, so "Points" and "points" name the same attribute; a duplicate key
		/// differing only in case overwrites.
		/// </summary>
		public Dictionary<string, string> ObjectAttributes { get; set; }

		public CheckData()
		{
			// An empty array rather than null lets callers iterate Members without a null check,
			// including when check data could not be read.
			Members = new LoyaltyMember[0]; // Create empty array

			// The ObjectAttributes collection must be case insensitive
			ObjectAttributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The check's loyalty members (their card number and name) and object attributes, as
		/// the POS returns the check; a null attribute set leaves the collection empty.
		/// </summary>
		public CheckData(IEnumerable<Aloha.LoyaltyMemberDto> members, IDictionary<string, string> attributes)
			: this()
		{
			var list = new List<LoyaltyMember>();
			foreach (var member in members)
			{
				list.Add(new LoyaltyMember
				{
					CardNumber = member.CardInfo == null ? null : member.CardInfo.CardNumber,
					CardName = member.CardInfo == null ? null : member.CardInfo.CardName,
					IsForgottenCard = member.IsForgottenCard
				});
			}
			Members = list.ToArray();
			if (attributes != null)
			{
				foreach (var attribute in attributes)
				{
					ObjectAttributes[attribute.Key] = attribute.Value;
				}
			}
		}
	}
}
