/*
 * Looks a key up in an AtgSetting for derived text classes, returning the default for a null
 * setting or empty value, and turning each two-character \n into Environment.NewLine.
 */
using System;
using System.Runtime.CompilerServices;

namespace CheckoutMessages
{
	internal class MessageTextBase
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected string ReadSettingOrDefault(TelteBex.AtgSetting setting, string key, string defaultValue)
		{
			string result;
			if (setting == null)
			{
				result = defaultValue;
			}
			else
			{
				string stringValue = setting.GetStringValue(key, "");
				if (string.IsNullOrEmpty(stringValue))
				{
					result = defaultValue;
				}
				else
				{
					result = stringValue.Replace("\\n", Environment.NewLine);
				}
			}
			return result;
		}
	}
}
