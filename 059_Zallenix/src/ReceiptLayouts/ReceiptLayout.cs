/*
 * Loads receipt text blocks as lists of lines. ReadSettingLines fetches each setting through
 * ReadSettingOrDefault and splits the result on Environment.NewLine. The constructor fills all
 * seven lists once, and every setter is private. Only the offline block has a non-empty default;
 * the others are empty lists when unset.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CheckoutMessages;
using App.AccrualMessages;

namespace ReceiptLayouts
{
	internal class ReceiptLayout : MessageTextBase, IAccrualMessages
	{
		/// <summary>
		/// GetOfflineMessage hands out this same list reference.
		/// </summary>
		private IList<string> offlineMessage;
		/// <summary>
		/// Each list is a string array, so calling Add or Remove on it through IList throws
		/// NotSupportedException; a Count of 0 means the setting gave no text.
		/// </summary>
		private IList<string> accrualLimitReachedHeader;
		private IList<string> accrualLimitReachedFooter;
		private IList<string> header;
		private IList<string> footer;
		private IList<string> chitHeader;
		private IList<string> chitFooter;

		public IList<string> AccrualLimitReachedHeader
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.accrualLimitReachedHeader;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.accrualLimitReachedHeader = value;
			}
		}

		public IList<string> AccrualLimitReachedFooter
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.accrualLimitReachedFooter;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.accrualLimitReachedFooter = value;
			}
		}

		public IList<string> Header
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.header;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.header = value;
			}
		}

		public IList<string> Footer
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.footer;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.footer = value;
			}
		}

		public IList<string> ChitHeader
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.chitHeader;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.chitHeader = value;
			}
		}

		public IList<string> ChitFooter
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.chitFooter;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.chitFooter = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IList<string> GetOfflineMessage()
		{
			return this.offlineMessage;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string[] ReadSettingLines(TelteBex.AtgSetting setting, string key, string defaultValue)
		{
			// ReadSettingOrDefault has already turned each literal \n in a configured value into
			// Environment.NewLine, so splitting on it below yields one entry per line.
			string stringValue = base.ReadSettingOrDefault(setting, key, defaultValue);
			string[] result;
			if (string.IsNullOrEmpty(stringValue))
			{
				// Splitting an empty string would give one empty entry, so this branch returns a
				// zero-length array instead.
				result = new string[0];
			}
			else
			{
				// StringSplitOptions.None keeps empty entries: a value of A\n\nB becomes A,
				// NewLine, NewLine, B and splits into three lines, the middle one blank.
				result = stringValue.Split(new string[]
				{
					Environment.NewLine
				}, StringSplitOptions.None);
			}
			return result;
		}

		/// <summary>
		/// Each text is one setting; its \n marks split it into lines. Offline is printed in place
		/// of the account lines while the loyalty host cannot be reached.
		/// </summary>
		public ReceiptLayout(TelteBex.AtgSetting setting)
		{
			AccrualLimitReachedHeader = ReadSettingLines(setting, "AccrualLimitReachedHeader", string.Empty);
			AccrualLimitReachedFooter = ReadSettingLines(setting, "AccrualLimitReachedFooter", string.Empty);
			Header = ReadSettingLines(setting, "Header", string.Empty);
			Footer = ReadSettingLines(setting, "Footer", string.Empty);
			ChitHeader = ReadSettingLines(setting, "ChitHeader", string.Empty);
			ChitFooter = ReadSettingLines(setting, "ChitFooter", string.Empty);
			// With no Offline value, the default Loyalty Offline contains no breaks, so the list
			// holds that single line.
			SetOfflineMessage(ReadSettingLines(setting, "Offline", "Loyalty Offline"));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetOfflineMessage(IList<string> value)
		{
			this.offlineMessage = value;
		}
	}
}
