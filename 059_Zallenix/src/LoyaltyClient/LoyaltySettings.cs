using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Zallenix.Loyalty.JALLAREL;
using TelteBex;
using TelteBex.Config.Loyalty;
using RalreTia;
using App.AccrualMessages;
using App.DiscountKinds;
using App.PosConfiguration;
using App.Texts;

namespace LoyaltyClient
{
	/// <summary>
	/// The FOH JALLAREL Loyalty Client class property store.
	/// </summary>
	/// <remarks>
	/// This class contains the properties for JALLAREL Loyalty Client settings.
	/// </remarks>
	internal class LoyaltySettings : IPosConfiguration
	{
		/// <summary>
		/// The provider's name in AtgLoyalty.LoyaltyProviders; its Client section holds these settings.
		/// </summary>
		private const string ProviderName = "JALLAREL";

		/// <summary>
		/// Reads the JALLAREL client section. The terminal number and business date come from the
		/// POS; a missing key keeps its default.
		/// </summary>
		public LoyaltySettings(AtgSettings atgSettings)
		{
			AtgSetting client = atgSettings.GetClientServiceProviderSetting(ProviderName);
			SetTerminalNumber(atgSettings.TermNum);
			SetDateOfBusiness(atgSettings.DOB);
			SetOfflineAllowed(client.GetBoolValue("OfflineAllowed", false));
			SetTrainingMode(client.GetBoolValue("TrainingMode", false));
			SetCarryoverPath(client.GetStringValue("CarryoverPath", atgSettings.ExtDataDir));
			SetHasOpenItem(client.GetBoolValue("HasOpenItem", true));
			SetUiOps(client.GetStringValue("UiOps", string.Empty));
			SetDefaultText(client.GetStringValue("DefaultText", string.Empty));
			SetPhoneNumberInputType(GetInputType("PhoneNumber", DialogMode.Numeric, client));
			SetCouponInputType(GetInputType("Coupon", DialogMode.AlphaNumeric, client));
			SetTexts(new LoyaltyMessages.PosLoyaltyMessages(GetChildSetting(client, "Texts")));
			SetMessages(new ReceiptLayouts.ReceiptLayout(GetChildSetting(client, "ReceiptMessages")));
			OfflineMessages = new OfflineLoyaltyMessages.OfflineLoyaltyMessageSource(GetChildSetting(client, "OfflineMessages"));
			AllowRegistrationOnBalanceInquiry = client.GetBoolValue("AllowRegistrationOnBalanceInquiry", false);
			SiteId = client.GetStringValue("SiteId", string.Empty);
			Name = client.GetStringValue("Name", string.Empty);
			PosGroup = client.GetStringValue("PosGroup", string.Empty);
			OpenItemId = client.GetIntValue("OpenItemId", 0);
			OpenItemText = client.GetStringValue("OpenItemText", string.Empty);
			OrderDiscountCompId = client.GetIntValue("OrderDiscountCompId", 0);
			ItemDiscountCompId = client.GetIntValue("ItemDiscountCompId", 0);
			MaskLoyaltyCards = client.GetBoolValue("MaskLoyaltyCards", false);
			UseWaitScreen = client.GetBoolValue("UseWaitScreen", true);
			WaitScreenTimeout = client.GetDoubleValue("WaitScreenTimeout", 30);
			WaitScreenText = client.GetStringValue("WaitScreenText", string.Empty);
			BackColor = client.GetColorValue("BackColor", Color.White);
			TextColor = client.GetColorValue("TextColor", Color.Black);
			GradientStart = client.GetColorValue("GradientStart", Color.White);
			GradientEnd = client.GetColorValue("GradientEnd", Color.LightGray);
			Font = GetFont(client, "Font");
			ItemIdColumn itemIdColumn;
			ItemIdColumn = Enum.TryParse(client.GetStringValue("ItemIdColumn", string.Empty), true, out itemIdColumn) ? itemIdColumn : ItemIdColumn.Id;
			ComboIdColumn comboIdColumn;
			ComboIdColumn = Enum.TryParse(client.GetStringValue("ComboIdColumn", string.Empty), true, out comboIdColumn) ? comboIdColumn : ComboIdColumn.Id;
			RewardsOnPhoneNumberEnabled = client.GetBoolValue("RewardsOnPhoneNumberEnabled", false);
			PromotionMapping = GetItemsAsInt32(client, "PromotionMapping");
			DiscountCodeMapping = GetItemsAsInt32(client, "DiscountCodeMapping");
			MobileAppPaymentTenderId = client.GetIntValue("MobileAppPaymentTenderId", 0);
			AutoCloseOnMobileAppPayment = client.GetBoolValue("AutoCloseOnMobileAppPayment", false);
			ShowMessageWhenAccrualLimitReached = client.GetBoolValue("ShowMessageWhenAccrualLimitReached", false);
			ExcludeCategories = client.GetStringValue("ExcludeCategories", string.Empty);
			IncludeCategories = client.GetStringValue("IncludeCategories", string.Empty);
			AdditionalCategoryDefinition = GetItems(client, "AdditionalCategoryDefinition");
			DebugCategoryMapping = client.GetStringValue("Debug_CategoryMapping", string.Empty);
			RemoteConnStatusOnlineSleepTime = client.GetIntValue("RemoteConnStatusOnlineSleepTime", 10000);
			RemoteConnStatusOfflineSleepTime = client.GetIntValue("RemoteConnStatusOfflineSleepTime", 2000);
			AllowMobilePayments = client.GetBoolValue("AllowMobilePayments", false);
			offlineTransactionsPath = client.GetStringValue("OfflineTransactionsPath", System.IO.Path.Combine(atgSettings.ExtDataDir, "BelmeRio"));
		}

		private string offlineTransactionsPath;

		/// <summary>
		/// The folder where orders submitted while offline wait to be sent.
		/// </summary>
		public string GetOfflineTransactionsPath()
		{
			return offlineTransactionsPath;
		}

		/// <summary>
		/// Debug_CategoryMapping: a JSON map of category id to loyalty item ids that replaces the
		/// POS categories.
		/// </summary>
		public string DebugCategoryMapping { get; private set; }

		#region CLIENT SETTINGS

		/// <summary>
		/// These fields back the Get/Set method pairs. The setters are private, so values only
		/// change from inside this class.
		/// </summary>
		private int terminalNumber;
		private DateTime dateOfBusiness;
		private bool offlineAllowed;
		private bool trainingMode;
		private DialogMode phoneNumberInputType;
		private DialogMode couponInputType;
		private string defaultText;
		private bool hasOpenItem;
		private string uiOps;
		private string carryoverPath;
		private ITextResources texts;
		private IAccrualMessages messages;

		/// <summary>
		/// Gets the POS terminal number.
		/// </summary>
		/// <returns>The POS terminal number.</returns>
		public int GetTerminalNumber()
		{
			return terminalNumber;
		}

		private void SetTerminalNumber(int value)
		{
			terminalNumber = value;
		}

		/// <summary>
		/// Gets the POS date of business.
		/// </summary>
		/// <returns>The POS date of business.</returns>
		public DateTime GetDateOfBusiness()
		{
			return dateOfBusiness;
		}

		private void SetDateOfBusiness(DateTime value)
		{
			dateOfBusiness = value;
		}

		/// <summary>
		/// Gets a value indicating whether offline mode is allowed.
		/// </summary>
		/// <returns><c>true</c> if offline mode is allowed; otherwise, <c>false</c>.</returns>
		public bool IsOfflineAllowed()
		{
			return offlineAllowed;
		}

		private void SetOfflineAllowed(bool value)
		{
			offlineAllowed = value;
		}

		/// <summary>
		/// Gets a value indicating whether training mode is on.
		/// </summary>
		/// <returns><c>true</c> if training mode is on; otherwise, <c>false</c>.</returns>
		public bool IsTrainingMode()
		{
			return trainingMode;
		}

		private void SetTrainingMode(bool value)
		{
			trainingMode = value;
		}

		/// <summary>
		/// Gets a value indicating whether [allow registration on balance inquiry].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [allow registration on balance inquiry]; otherwise, <c>false</c>.
		/// </value>
		public bool AllowRegistrationOnBalanceInquiry { get; private set; }

		/// <summary>
		/// Gets the site id.
		/// </summary>
		/// <value>The site id.</value>
		public string SiteId { get; private set; }

		/// <summary>
		/// Gets the name of the site.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; private set; }

		/// <summary>
		/// Gets the POS group name.
		/// </summary>
		/// <value>The POS group.</value>
		public string PosGroup { get; private set; }

		/// <summary>
		/// Gets the default comp type.
		/// </summary>
		/// <returns>Always <see cref="DiscountKind.Comp"/>.</returns>
		public DiscountKind GetDefaultCompType()
		{
			// Always Comp regardless of configuration. No setting is read here.
			return DiscountKind.Comp;
		}

		/// <summary>
		/// Gets the open item id.
		/// </summary>
		/// <value>The open item id.</value>
		public int OpenItemId { get; private set; }

		/// <summary>
		/// Gets the open item text.
		/// </summary>
		/// <value>The open item text.</value>
		public string OpenItemText { get; private set; }

		/// <summary>
		/// Gets the order discount comp id.
		/// </summary>
		/// <value>The order discount comp id.</value>
		public int OrderDiscountCompId { get; private set; }

		/// <summary>
		/// Gets the item discount comp id.
		/// </summary>
		/// <value>The item discount comp id.</value>
		public int ItemDiscountCompId { get; private set; }

		/// <summary>
		/// Gets a value indicating whether [mask loyalty cards].
		/// </summary>
		/// <value><c>true</c> if [mask loyalty cards]; otherwise, <c>false</c>.</value>
		public bool MaskLoyaltyCards { get; private set; }

		/// <summary>
		/// Gets a value indicating whether [use wait screen].
		/// </summary>
		/// <value><c>true</c> if [use wait screen]; otherwise, <c>false</c>.</value>
		public bool UseWaitScreen { get; private set; }

		/// <summary>
		/// Gets the wait screen timeout.
		/// </summary>
		/// <value>The wait screen timeout.</value>
		public double WaitScreenTimeout { get; private set; }

		/// <summary>
		/// Gets the wait screen text.
		/// </summary>
		/// <value>The wait screen text.</value>
		public string WaitScreenText { get; private set; }

		/// <summary>
		/// Gets the color of the back.
		/// </summary>
		/// <value>The color of the back.</value>
		public Color BackColor { get; private set; }

		/// <summary>
		/// Gets the color of the text.
		/// </summary>
		/// <value>The color of the text.</value>
		public Color TextColor { get; private set; }

		/// <summary>
		/// Gets the color of the gradient start.
		/// </summary>
		/// <value>The color of the gradient start.</value>
		public Color GradientStart { get; private set; }

		/// <summary>
		/// Gets the color of the gradient end.
		/// </summary>
		/// <value>The color of the gradient end.</value>
		public Color GradientEnd { get; private set; }

		/// <summary>
		/// Gets the font.
		/// </summary>
		/// <value>The font.</value>
		public Font Font { get; private set; }

		/// <summary>
		/// Gets the input type of the phone number screen.
		/// </summary>
		/// <returns>The input type of the phone number screen.</returns>
		public DialogMode GetPhoneNumberInputType()
		{
			return phoneNumberInputType;
		}

		private void SetPhoneNumberInputType(DialogMode value)
		{
			phoneNumberInputType = value;
		}

		/// <summary>
		/// Gets the input type of the coupon screen.
		/// </summary>
		/// <returns>The input type of the coupon screen.</returns>
		public DialogMode GetCouponInputType()
		{
			return couponInputType;
		}

		private void SetCouponInputType(DialogMode value)
		{
			couponInputType = value;
		}

		/// <summary>
		/// Gets the item id column.
		/// </summary>
		/// <value>The item id column.</value>
		public ItemIdColumn ItemIdColumn { get; private set; }

		/// <summary>
		/// Gets the combo id column.
		/// </summary>
		/// <value>The combo id column.</value>
		public ComboIdColumn ComboIdColumn { get; private set; }

		/// <summary>
		/// Gets the default text.
		/// </summary>
		/// <returns>The default text.</returns>
		public string GetDefaultText()
		{
			return defaultText;
		}

		private void SetDefaultText(string value)
		{
			defaultText = value;
		}

		/// <summary>
		/// Gets a value indicating whether an open item is used.
		/// </summary>
		/// <returns><c>true</c> if an open item is used; otherwise, <c>false</c>.</returns>
		public bool HasOpenItem()
		{
			return hasOpenItem;
		}

		private void SetHasOpenItem(bool value)
		{
			hasOpenItem = value;
		}

		/// <summary>
		/// Gets a value indicating whether [rewards on phone number enabled].
		/// </summary>
		/// <value><c>true</c> if [rewards on phone number enabled]; otherwise, <c>false</c>.</value>
		public bool RewardsOnPhoneNumberEnabled { get; private set; }

		/// <summary>
		/// Gets the promotion mapping.
		/// </summary>
		/// <value>The promotion mapping.</value>
		public IDictionary<string, int> PromotionMapping { get; private set; }

		/// <summary>
		/// Gets the discount code mapping.
		/// </summary>
		/// <value>The discount code mapping.</value>
		public IDictionary<string, int> DiscountCodeMapping { get; private set; }

		/// <summary>
		/// Gets the mobile app payment tender id.
		/// </summary>
		/// <value>The mobile app payment tender id.</value>
		public int MobileAppPaymentTenderId { get; private set; }

		/// <summary>
		/// Gets a value indicating whether [automatic close on mobile app payment].
		/// </summary>
		/// <value><c>true</c> if [automatic close on mobile app payment]; otherwise, <c>false</c>.</value>
		public bool AutoCloseOnMobileAppPayment { get; private set; }

		/// <summary>
		/// Gets a value indicating whether [show message when accrual limit reached].
		/// </summary>
		/// <value>
		///   <c>true</c> if [show message when accrual limit reached]; otherwise, <c>false</c>.
		/// </value>
		public bool ShowMessageWhenAccrualLimitReached { get; private set; }

		/// <summary>
		/// Gets the exclude categories.
		/// </summary>
		/// <value>The exclude categories.</value>
		public string ExcludeCategories { get; private set; }

		/// <summary>
		/// Gets the include categories.
		/// </summary>
		/// <value>The include categories.</value>
		public string IncludeCategories { get; private set; }

		/// <summary>
		/// Gets the additional category definition.
		/// </summary>
		/// <value>The additional category definition.</value>
		public IDictionary<string, string> AdditionalCategoryDefinition { get; private set; }

		/// <summary>
		/// Gets the remote connection status online sleep time.
		/// </summary>
		/// <value>The remote conn status online sleep time.</value>
		public int RemoteConnStatusOnlineSleepTime { get; private set; }

		/// <summary>
		/// Gets the remote connection status offline sleep time.
		/// </summary>
		/// <value>The remote conn status offline sleep time.</value>
		public int RemoteConnStatusOfflineSleepTime { get; private set; }

		/// <summary>
		/// Gets a value indicating whether [allow mobile payments].
		/// </summary>
		/// <value><c>true</c> if [allow mobile payments]; otherwise, <c>false</c>.</value>
		public bool AllowMobilePayments { get; private set; }

		/// <summary>
		/// Checks the warnings.
		/// </summary>
		/// <param name="logWriter">The log writer.</param>
		public void CheckWarnings(ILogWriter logWriter)
		{
			// Validated up front so a missing writer fails immediately rather than only when a
			// warning is due.
			if (logWriter == null)
			{
				throw new ArgumentNullException(nameof(logWriter));
			}

			// {0} is filled with the property name, so each invalid id produces its own log entry.
			// With both ids invalid, two warnings are written.
			const string configurationWarning = "BelmeRio.cfg configuration: {0} is missing or contains invalid value. DiscountCodeMapping, PromotionMapping or discountSku directly will be used to find Comp for Loyalty Discounts.";
			// Zero or a negative id counts as not configured. This only logs a warning, and the
			// settings stay usable because the discount comp is then looked up by other means.
			if (OrderDiscountCompId <= 0)
			{
				logWriter.Write(LogSeverityLevel.Warning, configurationWarning, nameof(OrderDiscountCompId));
			}

			if (ItemDiscountCompId <= 0)
			{
				logWriter.Write(LogSeverityLevel.Warning, configurationWarning, nameof(ItemDiscountCompId));
			}
		}

		/// <summary>
		/// Gets the font.
		/// </summary>
		/// <param name="atgSetting">The atg setting.</param>
		/// <param name="key">The key.</param>
		/// <returns>The configured font, or <c>null</c> if none is configured.</returns>
		private static Font GetFont(AtgSetting atgSetting, string key)
		{
			// Try to find a font
			var setting = GetChildSetting(atgSetting, key);
			// A missing child section makes setting null, and the null-conditional call then skips
			// the lookup, so an absent key returns null without throwing.
			var fontItem = setting?.GetFontItem();
			if (fontItem != null)
			{
				// If the font is present then construct a new font otherwise use default
				string fontName = fontItem.FontName ?? string.Empty;
				// This initial value is overwritten by TryParse on the next line and matters only
				// through the reset below.
				var fontSize = 14.25f;
				var fontStyle = FontStyle.Regular;
				// float.TryParse sets fontSize to 0 when parsing fails, so the 14.25 default has
				// to be assigned again here. A missing, empty or non-numeric FontSize therefore
				// gives a 14.25 pt font. The size is read with the invariant culture, so "14.25"
				// is 14.25 points on every machine.
				if (!float.TryParse(fontItem.FontSize, NumberStyles.Float, CultureInfo.InvariantCulture, out fontSize))
				{
					fontSize = 14.25f;
				}

				try
				{
					// Enum.Parse throws on a null, empty or unknown name, and the catch below then
					// keeps Regular. The match is case-sensitive, so "bold" falls back to Regular.
					// A comma-separated list such as "Bold, Italic" parses to the combined flags.
					fontStyle = (FontStyle)Enum.Parse(typeof(FontStyle), fontItem.FontStyle);
				}
				catch
				{
					//Enum.Parse throws an exception if the given string is not one of the valid style, we use the default then.
				}

				// A font entry without a name yields null rather than a font with only size and
				// style, so callers fall back to their own default.
				if (!string.IsNullOrEmpty(fontName))
				{
					return new Font(fontName, fontSize, fontStyle);
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the setting.
		/// </summary>
		/// <param name="atgSetting">The atg setting.</param>
		/// <param name="childSectionName">Name of the child section.</param>
		/// <returns>The child setting, or <c>null</c> if it does not exist.</returns>
		private static AtgSetting GetChildSetting(AtgSetting atgSetting, string childSectionName)
		{
			// Returns null instead of throwing when the section is absent, so every caller must
			// check the result.
			return atgSetting.ContainsSettingKey(childSectionName) ? atgSetting.GetSettingByKey(childSectionName) : null;
		}

		/// <summary>
		/// Gets the items.
		/// </summary>
		/// <param name="atgSetting">The atg setting.</param>
		/// <param name="sectionName">Name of the section.</param>
		/// <returns>The items of the section.</returns>
		private static Dictionary<string, string> GetItems(AtgSetting atgSetting, string sectionName)
		{
			var items = new Dictionary<string, string>();
			if (atgSetting.ContainsSettingKey(sectionName))
			{
				var nestedSetting = atgSetting.GetSettingByKey(sectionName);
				foreach (string key in nestedSetting.GetSettingKeys())
				{
					// The indexer is used, so a repeated key overwrites the earlier value instead
					// of throwing. A key without a value is stored as an empty string.
					items[key] = nestedSetting.GetStringValue(key, string.Empty);
				}
			}

			return items;
		}

		/// <summary>
		/// Gets the items.
		/// </summary>
		/// <param name="atgSetting">The atg setting.</param>
		/// <param name="sectionName">Name of the section.</param>
		/// <returns>The items of the section as integers.</returns>
		private static Dictionary<string, int> GetItemsAsInt32(AtgSetting atgSetting, string sectionName)
		{
			var items = new Dictionary<string, int>();
			if (atgSetting.ContainsSettingKey(sectionName))
			{
				var nestedSetting = atgSetting.GetSettingByKey(sectionName);
				foreach (string key in nestedSetting.GetSettingKeys())
				{
					// Unlike GetItems, Add throws ArgumentException if GetSettingKeys returns the
					// same key twice. A missing value is stored as 0 because that is the default
					// passed.
					items.Add(key, nestedSetting.GetIntValue(key, 0));
				}
			}

			return items;
		}

		/// <summary>
		/// Gets the input type.
		/// </summary>
		/// <param name="screenName">Name of the screen.</param>
		/// <param name="screenDefaultInputType">Default type of the screen input.</param>
		/// <param name="atgSetting">The ATG setting.</param>
		/// <returns>The input type of the screen.</returns>
		private DialogMode GetInputType(string screenName, DialogMode screenDefaultInputType, AtgSetting atgSetting)
		{
			// Getting screen input type in new format
			string screenInputType = atgSetting.GetStringValue(screenName + "ScreenInputType", null);
			// The new-format key is checked first. For screenName "Balance",
			// "BalanceScreenInputType" is read, and only if it is missing or empty is the legacy
			// "FullKeyboardOnBalance" flag used.
			if (string.IsNullOrEmpty(screenInputType))
			{
				// If new format could not be found, generating input type based on old format (true/false value)
				return atgSetting.GetBoolValue("FullKeyboardOn" + screenName, (screenDefaultInputType == DialogMode.AlphaNumeric)) ? DialogMode.AlphaNumeric : DialogMode.Numeric;
			}
			// Getting input type from new format (Numeric/AlphaNumeric)
			switch (screenInputType.ToUpperInvariant())
			{
				case "NUMERIC": return DialogMode.Numeric;
				case "ALPHANUMERIC": return DialogMode.AlphaNumeric;
			}

			// Default value
			return screenDefaultInputType;
		}

		/// <summary>
		/// Gets the ui ops.
		/// </summary>
		/// <returns>The ui ops.</returns>
		public string GetUiOps()
		{
			return uiOps;
		}

		private void SetUiOps(string value)
		{
			uiOps = value;
		}

		/// <summary>
		/// Gets the carryover folder (setting CarryoverPath).
		/// </summary>
		/// <returns>The carryover folder.</returns>
		public string GetCarryoverPath()
		{
			return carryoverPath;
		}

		private void SetCarryoverPath(string value)
		{
			carryoverPath = value;
		}

		/// <summary>
		/// Gets the offline messages.
		/// </summary>
		/// <value>
		/// The offline messages.
		/// </value>
		public IOfflineTexts OfflineMessages { get; private set; }

		/// <summary>
		/// Gets the texts.
		/// </summary>
		/// <returns>The texts.</returns>
		public ITextResources GetTexts()
		{
			return texts;
		}

		private void SetTexts(ITextResources value)
		{
			texts = value;
		}

		/// <summary>
		/// Gets the messages.
		/// </summary>
		/// <returns>The messages.</returns>
		public IAccrualMessages GetMessages()
		{
			return messages;
		}

		private void SetMessages(IAccrualMessages value)
		{
			messages = value;
		}
		#endregion
	}
}
