/*
 * Provides the input lines of a number pad, each holding a text value that is edited digit by
 * digit and shown in a display label. Create picks a variant by pad type: currency lines keep a
 * decimal amount where each new digit shifts in from the right as cents, password lines show one
 * asterisk per character, and all other types keep plain text. Every real change to the value or
 * the selection flag calls UpdateDisplay, which first notifies the owner and then rewrites the
 * display label, adding "<<" to the selected line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using RalreTia;
using RalreTia.Controls;

namespace NumberPadInput
{
	[ComVisible(false)]
	class NumberPadField : IInputLine
	{
		#region Fields

		/// <summary>
		/// Toggled by the number pad; a change redraws the line so the "&lt;&lt;" marker follows
		/// the selection.
		/// </summary>
		bool _selected;                        // Selected
		string _value;                         // Value
		/// <summary>
		/// Left null until the end of Create, so NotifyOwner does nothing before then.
		/// </summary>
		Callbacks.ICallbackReceiver _owner;    // Receiver of change notifications
		string _defaultValue;
		int _lineIndex;
		RalreTia.NumberPadOptions.NumberPadTypes _padType; // InputType
		Label _displayLabel;                   // Shows the formatted value
		Label _captionLabel;                   // Caption

		#region Owner accessors

		public Callbacks.ICallbackReceiver GetOwner() => _owner;

		public void SetOwner(Callbacks.ICallbackReceiver value) => _owner = value;

		#endregion

		#region IInputLine members

		public bool Selected {
			get => _selected;
			// Only an actual change redraws, so setting the same value twice neither notifies nor
			// touches the label.
			set {
				if (_selected != value) {
					_selected = value;
					UpdateDisplay();
				}
			}
		}

		public virtual string Value {
			get => _value;
			set {
				if (_value != value) {
					_value = value;
					UpdateDisplay();
				}
			}
		}

		public virtual string GetDefaultValue() => _defaultValue;

		public virtual void SetDefaultValue(string value) => _defaultValue = value;

		public virtual string FormattedValue => Value;

		public virtual bool IsEmpty => String.IsNullOrEmpty(Value);

		public int GetLineIndex() => _lineIndex;

		private void SetLineIndex(int value) => _lineIndex = value;

		public RalreTia.NumberPadOptions.NumberPadTypes GetPadType() => _padType;

		private void SetPadType(RalreTia.NumberPadOptions.NumberPadTypes value) => _padType = value;

		public Label GetDisplayLabel() => _displayLabel;

		private void SetDisplayLabel(Label value) => _displayLabel = value;

		public Label GetCaptionLabel() => _captionLabel;

		private void SetCaptionLabel(Label value) => _captionLabel = value;

		#endregion

		#endregion

		#region Public methods

		public virtual void Clear() => Value = string.Empty;

		public virtual void Reset() => Value = GetDefaultValue();

		/// <summary>
		/// A null current value or null digit counts as empty, so appending "5" to "12" gives
		/// "125".
		/// </summary>
		public virtual void AppendText(string digit) => Value = (Value ?? String.Empty) + (digit ?? String.Empty);

		public virtual void Backspace()
		{
			// Drops the last character, "125" becomes "12"; an empty or null value is left as it
			// is.
			if (!String.IsNullOrEmpty(Value)) Value = Value.Remove(Value.Length - 1);
		}

		#endregion

		#region Protected methods

		protected void NotifyOwner()
		{
			if (GetOwner() != null) GetOwner().Receive(this);
		}

		protected void UpdateDisplay()
		{
			NotifyOwner();
			// The owner is notified before the label text changes, so while it runs the label
			// still shows the previous text.
			GetDisplayLabel().Text = Selected ? FormattedValue + "<<" : FormattedValue;
		}

		protected NumberPadField() { }

		#endregion

		#region Static (factory) method

		public static NumberPadField Create(
			Callbacks.ICallbackReceiver    eventSubscriber,
			Label                          labelDisplay,
			Label                          valueDisplay,
			string                         valueDefault,
			RalreTia.NumberPadOptions.NumberPadTypes inputType, 
			int                            lineIndex, 
			NumberPadSettings              settings)
		{
			// Types other than currency and password, credit card included, fall through to the
			// plain text field.
			NumberPadField result = null;

			switch (inputType) {
				case RalreTia.NumberPadOptions.NumberPadTypes.Currency:
					result = new CurrencyNumberPadField(settings);
					break;
				case RalreTia.NumberPadOptions.NumberPadTypes.Password:
					result = new PasswordNumberPadField();
					break;
				case RalreTia.NumberPadOptions.NumberPadTypes.CreditCard:
				default:
					result = new NumberPadField();
					break;
			}

			// The display label has to be set before Value is assigned, because the first
			// assignment redraws through UpdateDisplay.
			result.SetDisplayLabel(valueDisplay);
			result.SetCaptionLabel(labelDisplay);
			// A null default is stored as an empty string, so Reset never sets a null value.
			result.SetDefaultValue(valueDefault ?? String.Empty);
			result.Value        = result.GetDefaultValue();
			result.SetPadType(inputType);
			result.SetLineIndex(lineIndex);
			// The owner is attached last, so filling in the default value raises no notification.
			result.SetOwner(eventSubscriber);

			return result;
		}

		#endregion

		#region Nested classes

		#region Currency

		private class CurrencyNumberPadField : NumberPadField
		{
			decimal _amount;          // Value as decimal
			decimal _defaultAmount;   // Default value as decimal
			readonly IFormatProvider _format;
			readonly NumberPadSettings _settings;

			#region Pseudo-properties

			private decimal GetAmount() { return _amount; }

			/// <summary>
			/// Redraws only when the amount changes, which keeps Clear on a zero amount silent.
			/// </summary>
			private void SetAmount(decimal value)
			{
				if (_amount != value) { _amount = value; UpdateDisplay(); }
			}

			#endregion

			#region C-tor

			public CurrencyNumberPadField(NumberPadSettings settings)
			{
				_format = CultureInfo.InvariantCulture;
				_settings = settings;
			}

			#endregion

			#region Private method

			private decimal ParseAmount(string text)
			{
				decimal amount;
				// If the parse fails, amount keeps the value 0, so bad or null text becomes 0.
				Decimal.TryParse(text, NumberStyles.Currency, _format, out amount);
				return amount;
			}

			#endregion

			#region Base class overrides

			public override void Clear()
			{
				SetAmount(0m);
			}

			public override void Reset()
			{
				SetAmount(_defaultAmount);
			}

			public override void AppendText(string digit)
			{
				// Shifts the amount left one decimal place and adds the digit as hundredths: 1.23
				// with "4" becomes 12.30 + 0.04 = 12.34.
				SetAmount(GetAmount() * 10m + ParseAmount(digit) * 0.01m);
			}

			public override void Backspace()
			{
				if (GetAmount() != 0m) { 
					// Undoes one append: 12.34 times 10 is 123.4, truncated to 123, times 0.01
					// gives 1.23.
					SetAmount(Decimal.Truncate(GetAmount() * 10m) * 0.01m);
				}
			}

			public override string GetDefaultValue() => _defaultAmount.ToString(_format);

			/// <summary>
			/// The default is kept as a parsed decimal, so text that does not parse becomes a
			/// default of 0.
			/// </summary>
			public override void SetDefaultValue(string value) => _defaultAmount = ParseAmount(value);

			public override string FormattedValue => String.Format(_format, _settings.CurrencyFormat, _amount);

			/// <summary>
			/// A zero amount counts as empty even after digits were typed, e.g. after entering "0".
			/// </summary>
			public override bool IsEmpty => (GetAmount() == 0m);

			public override string Value {
				// The amount is written and read with the invariant culture, so the text always
				// uses "." as its decimal separator.
				get => (GetAmount()).ToString(_format);
				set => SetAmount(ParseAmount(value));
			}

			#endregion
		}

		#endregion

		#region Password

		private class PasswordNumberPadField : NumberPadField
		{
			public override string FormattedValue => (new string('*', Value.Length));
		}

		#endregion

		#endregion
	}
}
