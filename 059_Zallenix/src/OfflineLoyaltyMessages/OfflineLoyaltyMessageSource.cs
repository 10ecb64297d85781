/*
 * Holds the three messages shown when loyalty is offline, each read once in the constructor
 * through ReadSettingOrDefault with a built-in default. Unlike the other text classes, its setters
 * are public, so callers can replace a message after construction.
 */
using System.Runtime.CompilerServices;
using CheckoutMessages;
using App.Texts;

namespace OfflineLoyaltyMessages
{
	internal class OfflineLoyaltyMessageSource : MessageTextBase, IOfflineTexts
	{
		private string closeCheckMessage;
		private string genericMessage;
		private string assignMemberByShortCodeMessage;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public OfflineLoyaltyMessageSource(TelteBex.AtgSetting setting)
		{
			this.SetCloseCheckMessage(this.ReadSettingOrDefault(setting, "OnCloseCheck", "SubmitOrder: Loyalty Offline"));
			// The \n in this default is already a line-feed character; defaults never pass through
			// the \n-to-Environment.NewLine replacement that configured values get.
			this.SetAssignMemberByShortCodeMessage(this.ReadSettingOrDefault(setting, "OnAssignMemberByShortCode", "Loyalty is offline.\nCannot assign member by short code."));
			this.SetGenericMessage(this.ReadSettingOrDefault(setting, "GenericMessage", "Loyalty Offline"));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetCloseCheckMessage()
		{
			return this.closeCheckMessage;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetCloseCheckMessage(string value)
		{
			this.closeCheckMessage = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetGenericMessage()
		{
			return this.genericMessage;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetGenericMessage(string value)
		{
			this.genericMessage = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetAssignMemberByShortCodeMessage()
		{
			return this.assignMemberByShortCodeMessage;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetAssignMemberByShortCodeMessage(string value)
		{
			this.assignMemberByShortCodeMessage = value;
		}
	}
}
