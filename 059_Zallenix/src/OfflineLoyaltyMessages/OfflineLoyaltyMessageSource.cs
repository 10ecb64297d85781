using System.Runtime.CompilerServices;
using CheckoutMessages;
using App.Texts;

namespace OfflineLoyaltyMessages
{
	/// <summary>
	/// Offline warnings read once at construction. Afterwards they change only through the public
	/// setters.
	/// </summary>
	internal class OfflineLoyaltyMessageSource : MessageTextBase, IOfflineTexts
	{
		private string offlineTitle;
		private string offlineBody;
		private string offlineFooter;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public OfflineLoyaltyMessageSource(TelteBex.AtgSetting setting)
		{
			// Setter and getter names differ. The close-check text is read back by
			// GetOfflineTitle, the generic message by GetOfflineBody, and the short-code message
			// by GetOfflineFooter.
			this.SetCloseCheckMessage(this.ReadSettingOrDefault(setting, "OnCloseCheck", "SubmitOrder: Loyalty Offline"));
			this.SetAssignMemberByShortCodeMessage(this.ReadSettingOrDefault(setting, "OnAssignMemberByShortCode", "Loyalty is offline.\nCannot assign member by short code."));
			this.SetGenericMessage(this.ReadSettingOrDefault(setting, "GenericMessage", "Loyalty Offline"));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetOfflineTitle()
		{
			return this.offlineTitle;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetCloseCheckMessage(string value)
		{
			this.offlineTitle = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetOfflineBody()
		{
			return this.offlineBody;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetGenericMessage(string value)
		{
			this.offlineBody = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetOfflineFooter()
		{
			return this.offlineFooter;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetAssignMemberByShortCodeMessage(string value)
		{
			this.offlineFooter = value;
		}
	}
}
