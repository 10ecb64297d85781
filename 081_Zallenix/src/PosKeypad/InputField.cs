/*
 * Models one editable line of a number pad, whose pad type picks the variant: plain text, masked
 * text, or currency built up from cents. Edits go through SetValue or the currency Amount setter,
 * and those call Refresh only when the value actually changes. Refresh notifies the host and
 * rewrites the value label with the formatted text, plus a "<<" marker while the line is selected.
 */
using System;
using System.Windows.Forms;

using RalreTia;
using Zallenix.Loyalty.Givex.UI.Forms;
using Printing;

namespace PosKeypad {
   internal class InputField: IInputLine {
      private bool mSelected;
      private string mValue;
      private IInputFieldHost mHost;
      private string mInitialValue;
      private int mLineNumber;
      private NumberPadOptions.NumberPadTypes mNumberPadType;
      private Label mFormattedValueLabel;
      private Label mLabel;

      protected InputField() {
      }

      /// <summary>
      /// The pad type picks the subclass: Currency gives cents-based currency entry, Password gives
      /// a masked display, anything else plain text. A null value becomes empty.
      /// </summary>
      public static InputField Create(IInputFieldHost form, Label label, Label formattedValueLabel,
                                      string value, NumberPadOptions.NumberPadTypes numberPadType, int lineNumber) {
         InputField result = null;
         switch(numberPadType) {
            case NumberPadOptions.NumberPadTypes.Currency:
               result = new CurrencyInputField();
            break;
            case NumberPadOptions.NumberPadTypes.Password:
               result = new MaskedInputField();
               break;
            default:
               result = new InputField();
               break;
         }
         // Labels are assigned first because the SetValue call below can trigger Refresh, which
         // writes to the value label.
         result.SetValueLabel(formattedValueLabel);
         result.SetTitleLabel(label);
         result.SetInitialValue(value ?? string.Empty);
         result.SetValue(result.GetInitialValue());
         result.SetPadType(numberPadType);
         result.SetLineNumber(lineNumber);
         // The host is set last, so setting the initial value never notifies it; NotifyHost skips
         // a null host.
         result.SetHost(form);
         return result;
      }

      private class CurrencyInputField: InputField {
         /// <summary>
         /// These decimals hide the base string value, so currency lines keep their amount here and
         /// the base field is not used.
         /// </summary>
         private decimal mValue;
         private decimal mTrueValue;
         private readonly System.IFormatProvider mProvider = System.Globalization.CultureInfo.InvariantCulture;

         private decimal ParseString(string str) {
            decimal result;
            // A failed parse leaves result at 0, so text that cannot be read becomes a zero
            // amount.
            decimal.TryParse(str, System.Globalization.NumberStyles.Currency, mProvider, out result);
            return result;
         }

         private decimal Amount {
            get {
               return mValue;
            }
            set {
               if (mValue != value) {
                  mValue = value;
                  Refresh();
               }
            }
         }

         public override void Clear() {
            Amount = 0;
         }

         public override void Reset() {
            Amount = mTrueValue;
         }

         public override void FillInWith(string value) {
            // Shifts digits left as cents: 1.23 with "4" typed gives 12.30 + 0.04 = 12.34.
            Amount = mValue * 10 + ParseString(value) * 0.01m;
         }

         public override void Backspace() {
            if (mValue != 0) {
               // Drops the last cent digit: 12.34 * 10 = 123.4, truncated to 123, times 0.01 gives
               // 1.23.
               Amount = decimal.Truncate(mValue * 10) * 0.01m;
            }
         }
        #region IInputLine Members

        public override string FormattedValue {
            // Always two decimals with a dollar sign, for example 12.3 shows as "$12.30".
            get { return string.Format(mProvider, "${0:0.00}", mValue); }
        }

        public override bool IsEmpty {
            get { return mValue == 0; }
        }

        public override string Value {
            get { return mValue.ToString(mProvider); }
        }

        public override void SetValue(string value) {
           Amount = ParseString(value);
        }

        public override string GetInitialValue() {
           return mTrueValue.ToString(mProvider);
        }

        public override void SetInitialValue(string value) {
           mTrueValue = ParseString(value);
        }

        #endregion
      }

      private class MaskedInputField: InputField {

        #region IInputLine Members

        public override string FormattedValue {
           // Shows one asterisk for each character of the real value, so the display length
           // matches the entry without revealing it.
           get { return new string('*', Value.Length); }
        }

        #endregion
      }

      #region IInputLine Members

      public virtual void Clear() {
         SetValue(string.Empty);
      }

      public virtual void Reset() {
         SetValue(GetInitialValue());
      }

      public virtual void FillInWith(string value) {
         // Appends typed text to the current value, with a null on either side treated as empty.
         SetValue((Value ?? string.Empty) + (value ?? string.Empty));
      }

      public virtual void Backspace() {
         if (!string.IsNullOrEmpty(Value)) {
            // Removes only the final character; an empty or null value is left unchanged.
            SetValue(Value.Remove(Value.Length - 1));
         }
      }
      #endregion

      #region IInputLine Members

      public IInputFieldHost GetHost() {
         return mHost;
      }

      public void SetHost(IInputFieldHost host) {
         mHost = host;
      }

      public bool Selected {
         get {
            return mSelected;
         }
         set {
            // Refreshes only on an actual change, so the selection marker is redrawn only when it
            // toggles.
            if (mSelected != value) {
               mSelected = value;
               Refresh();
            }
         }
      }

      public virtual string Value {
         get {
            return mValue;
         }
      }

      public virtual void SetValue(string value) {
         // The equality check avoids redundant label updates and host notifications when the same
         // text is set again.
         if (mValue != value) {
            mValue = value;
            Refresh();
         }
      }

      public virtual string GetInitialValue() {
          return mInitialValue;
      }

      public virtual void SetInitialValue(string value) {
         mInitialValue = value;
      }

      public virtual string FormattedValue {
            get { return Value; }
      }

      public virtual bool IsEmpty {
            get { return string.IsNullOrEmpty(Value); }
      }

      public int GetLineNumber() {
         return mLineNumber;
      }

      private void SetLineNumber(int value) {
         mLineNumber = value;
      }

      public NumberPadOptions.NumberPadTypes GetPadType() {
         return mNumberPadType;
      }

      private void SetPadType(NumberPadOptions.NumberPadTypes value) {
         mNumberPadType = value;
      }

      public Label GetValueLabel() {
         return mFormattedValueLabel;
      }

      private void SetValueLabel(Label value) {
         mFormattedValueLabel = value;
      }

      public Label GetTitleLabel() {
         return mLabel;
      }

      private void SetTitleLabel(Label value) {
         mLabel = value;
      }

      protected void NotifyHost() {
            if (GetHost() != null) {
                GetHost().OnInputChanged(this);
            }
      }

      protected void Refresh() {
            // The host is notified before the label is rewritten, so its handler runs while the
            // label still shows the previous text.
            NotifyHost();
            GetValueLabel().Text = this.Selected ? FormattedValue + "<<" : FormattedValue;
        }
        #endregion
    }
}
