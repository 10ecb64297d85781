/*
 * Holds the display and service settings for a loyalty keypad screen. They are read once from the
 * Givex client section of AtgSettings in the constructor and exposed afterwards through read-only
 * properties and getters. Small static helpers turn nested configuration entries into numbered
 * text lists and a Font. Interactivity is not decided at construction: IsInteractive reports false
 * until CheckConfiguration has run, which derives it from the screen size and also logs missing
 * web service credentials. Callers should therefore run CheckConfiguration before relying on
 * IsInteractive.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Drawing;
using TelteBex;
using TelteBex.Config.Loyalty;
using ScreenLayout;
using KeypadScreen;

namespace LoyaltyScreens
{
	internal class LoyaltyScreen : IKeypadScreen, IScreenElement
	{
		private int terminalNumber;

		private string name;

		private string label;

		private DateTime dateOfBusiness;

		private bool carryoverEnabled;

		/// <summary>
		/// Null when the setting is absent; CheckConfiguration reports a null or empty value as an
		/// error.
		/// </summary>
		private string webServiceUserName;

		private string webServicePassword;

		private Color backColor;

		private Color textColor;

		private Color gradientStart;

		private Color gradientEnd;

		/// <summary>
		/// May be null, because ReadFont returns null when no font entry or no font name is
		/// configured.
		/// </summary>
		private Font font;

		private bool useWaitScreen;

		private int screenTop;

		private int screenLeft;

		private int screenWidth;

		private int screenHeight;

		/// <summary>
		/// Set only by CheckConfiguration, so it stays false until that method has run.
		/// </summary>
		private bool interactive;

		/// <summary>
		/// Holds five entries read from KeypadText1 to KeypadText5, and any missing key leaves a
		/// null entry.
		/// </summary>
		private IList<string> keypadText;

		private IList<string> confirmationText;

		/// <summary>
		/// Defaults to the environment's ExtDataDir when CarryoverPath is not configured.
		/// </summary>
		private string carryoverPath;

		/// <summary>
		/// Reads the Givex provider's Client section: service credentials, carry-over switch and
		/// folder, colours, font, screen area and the keypad and confirmation texts. The terminal
		/// number and the date of business come from the POS environment.
		/// </summary>
		public LoyaltyScreen(AtgSettings settings)
		{
			AtgSetting client = settings.GetClientServiceProviderSetting("Givex");
			// The name is fixed here and is not read from configuration.
			this.Name = "AtgGivexLoyalty";
			this.SetTerminalNumber(settings.TermNum);
			this.SetDateOfBusiness(settings.DOB);
			this.SetCarryoverEnabled(client.GetBoolValue("Carryover", false));
			this.SetCarryoverPath(client.GetStringValue("CarryoverPath", settings.ExtDataDir));
			this.SetLabel(client.GetStringValue("Title", "Givex"));
			this.SetWebServiceUserName(client.GetStringValue("WebServiceUserName", null));
			this.SetWebServicePassword(client.GetStringValue("WebServicePassword", null));
			this.BackColor = client.GetColorValue("BackColor", Color.RoyalBlue);
			this.TextColor = client.GetColorValue("TextColor", Color.White);
			this.GradientStart = client.GetColorValue("GradientStart", Color.RoyalBlue);
			this.GradientEnd = client.GetColorValue("GradientEnd", Color.Navy);
			// The font may end up null; ReadFont describes the cases.
			this.Font = LoyaltyScreen.ReadFont(client, "Font");
			this.UseWaitScreen = client.GetBoolValue("UseWaitScreen", true);
			this.ScreenTop = client.GetIntValue("ScreenTop", 0);
			this.ScreenLeft = client.GetIntValue("ScreenLeft", 0);
			this.ScreenWidth = client.GetIntValue("ScreenWidth", 800);
			this.ScreenHeight = client.GetIntValue("ScreenHeight", 600);
			this.KeypadText = LoyaltyScreen.ReadStringList(client, "KeypadText", 5);
			this.ConfirmationText = LoyaltyScreen.ReadStringList(client, "ConfirmationText", 5);
		}

		public string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.name;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.name = value;
			}
		}

		public Color BackColor
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.backColor;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.backColor = value;
			}
		}

		public Color TextColor
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.textColor;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.textColor = value;
			}
		}

		public Color GradientStart
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.gradientStart;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.gradientStart = value;
			}
		}

		public Color GradientEnd
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.gradientEnd;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.gradientEnd = value;
			}
		}

		public Font Font
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.font;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.font = value;
			}
		}

		public bool UseWaitScreen
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.useWaitScreen;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.useWaitScreen = value;
			}
		}

		public int ScreenTop
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.screenTop;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.screenTop = value;
			}
		}

		public int ScreenLeft
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.screenLeft;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.screenLeft = value;
			}
		}

		public int ScreenWidth
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.screenWidth;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.screenWidth = value;
			}
		}

		public int ScreenHeight
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.screenHeight;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.screenHeight = value;
			}
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsInteractive()
		{
			return this.interactive;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetInteractive(bool value)
		{
			this.interactive = value;
		}

		/// <summary>
		/// The list object itself is returned, so its entries can be changed through this getter
		/// even though the setter is private.
		/// </summary>
		public IList<string> KeypadText
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.keypadText;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.keypadText = value;
			}
		}

		public IList<string> ConfirmationText
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.confirmationText;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.confirmationText = value;
			}
		}

		/// <summary>
		/// Recomputes whether the screen is interactive and writes configuration warnings to the
		/// given writer, which is not stored. The writer must not be null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CheckConfiguration(ILogWriter writer)
		{
			// The screen is interactive only when both dimensions are positive. The 800 by 600
			// defaults give true, while a configured ScreenWidth of 0 gives false whatever the
			// height.
			this.SetInteractive(this.ScreenHeight > 0 && this.ScreenWidth > 0);
			// Missing credentials are only logged; the method neither throws nor changes any other
			// state. The two checks are independent, so both errors can appear together.
			if (string.IsNullOrEmpty(this.GetWebServiceUserName()))
			{
				writer.Write(LogSeverityLevel.Error, "Configuration issue: WebServiceUserName in AtgGivexLoyalty.cfg is not set.", new object[0]);
			}
			if (string.IsNullOrEmpty(this.GetWebServicePassword()))
			{
				writer.Write(LogSeverityLevel.Error, "Configuration issue: WebServicePassword in AtgGivexLoyalty.cfg is not set.", new object[0]);
			}
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetTerminalNumber()
		{
			return this.terminalNumber;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetTerminalNumber(int value)
		{
			this.terminalNumber = value;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetLabel()
		{
			return this.label;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetLabel(string value)
		{
			this.label = value;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DateTime GetDateOfBusiness()
		{
			return this.dateOfBusiness;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsCarryoverEnabled()
		{
			return this.carryoverEnabled;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetWebServiceUserName()
		{
			return this.webServiceUserName;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetWebServicePassword()
		{
			return this.webServicePassword;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetCarryoverPath()
		{
			return this.carryoverPath;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetCarryoverPath(string value)
		{
			this.carryoverPath = value;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetDateOfBusiness(DateTime value)
		{
			this.dateOfBusiness = value;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetCarryoverEnabled(bool value)
		{
			this.carryoverEnabled = value;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetWebServiceUserName(string value)
		{
			this.webServiceUserName = value;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetWebServicePassword(string value)
		{
			this.webServicePassword = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static IList<string> ReadStringList(AtgSetting setting, string keyPrefix, int count)
		{
			// The result is a fixed-size array seen through IList, so Add or Remove on it throws
			// NotSupportedException. With a count of 0 the list is empty.
			string[] values = new string[count];
			for (int j = 0; j < count; j++)
			{
				// Keys are numbered from 1, so the prefix "KeypadText" with a count of 5 reads
				// KeypadText1 through KeypadText5. A missing key gives a null entry.
				values[j] = setting.GetStringValue(keyPrefix + (j + 1).ToString(), null);
			}
			return values;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static AtgSetting GetChildSetting(AtgSetting setting, string key)
		{
			// Checking for the key first lets a missing child setting come back as null instead of
			// being fetched directly.
			if (setting.ContainsSettingKey(key))
			{
				return setting.GetSettingByKey(key);
			}
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static Font ReadFont(AtgSetting setting, string key)
		{
			AtgSetting atgSetting = LoyaltyScreen.GetChildSetting(setting, key);
			// Either a missing child setting or one without a font item ends the read with a null
			// Font.
			FontItem fontItem = (atgSetting != null) ? atgSetting.GetFontItem() : null;
			if (fontItem != null)
			{
				// A null font name becomes empty, so the check below rejects both cases the same
				// way.
				string fontName = fontItem.FontName ?? "";
				float fontSize = 14.25f;
				FontStyle fontStyle = FontStyle.Regular;
				// TryParse uses the invariant culture, so a value like "14.25" reads the same on every
				// machine; a value that cannot be parsed falls back to the default.
				if (!float.TryParse(fontItem.FontSize, NumberStyles.Float, CultureInfo.InvariantCulture, out fontSize))
				{
					// TryParse sets its out argument to 0 when it fails, so the default has to be
					// restored here. For example, "abc" would otherwise give a size of 0.
					fontSize = 14.25f;
				}
				try
				{
					// Enum.Parse is case-sensitive here and throws for a null, empty or unknown
					// name such as "bold". In those cases the empty catch leaves fontStyle as
					// Regular. Because FontStyle is a flags enum, a value such as "Bold, Italic"
					// combines both styles.
					fontStyle = (FontStyle)Enum.Parse(typeof(FontStyle), fontItem.FontStyle);
				}
				catch
				{
				}
				// Size and style are used only when a name is present. With no name the method
				// returns null rather than a default font.
				if (!string.IsNullOrEmpty(fontName))
				{
					return new Font(fontName, fontSize, fontStyle);
				}
			}
			return null;
		}
	}
}
