/*
 * Holds one card's state on a check: mode, status, manager overrides, error code, status text and
 * display strings. The constructor sets the enums and the error code to their defaults, the status
 * text to empty and overrides to a new ManagerOverrides. Description and display text stay null
 * until they are set.
 */
using BraviRel;
using efreqWrapper;

namespace EFreqMemberInformation
{
	internal partial class MemberInformation
	{
		// How the card came on the check and its status; stored as numbers in the check session data.
		public enum CardMode { }

		public enum CardStatus { }

		public MemberInformation.CardMode mode;

		public ManagerOverrides overrides;

		public MemberInformation.CardStatus category;

		public string statusText;

		public EFreqDLLWrapper.Error_Codes errorCode;

		private string _description;

		private string _displayText;

		private int _nCheckId;

		private bool _isEnabled;

		private bool _isVisible;

		public MemberInformation()
		{
			this.mode = default(MemberInformation.CardMode);
			this.overrides = new ManagerOverrides();
			this.category = default(MemberInformation.CardStatus);
			this.statusText = string.Empty;
			this.errorCode = default(EFreqDLLWrapper.Error_Codes);
		}

		public string GetDescription()
		{
			return this._description;
		}

		public void SetDescription(string value)
		{
			this._description = value;
		}

		public string GetDisplayText()
		{
			return this._displayText;
		}

		public void SetDisplayText(string value)
		{
			this._displayText = value;
		}

		/// <summary>
		/// Unlike the other private fields, which use Get and Set methods, the check id is exposed
		/// as a property.
		/// </summary>
		public int checkId
		{
			get
			{
				return this._nCheckId;
			}
			set
			{
				this._nCheckId = value;
			}
		}

		public bool GetIsEnabled()
		{
			return this._isEnabled;
		}

		public void SetIsEnabled(bool value)
		{
			this._isEnabled = value;
		}

		public bool GetIsVisible()
		{
			return this._isVisible;
		}

		public void SetIsVisible(bool value)
		{
			this._isVisible = value;
		}

		/// <summary>
		/// Returns the display text, which is null if SetDisplayText was never called.
		/// </summary>
		public override string ToString()
		{
			return this.GetDisplayText();
		}
	}
}
