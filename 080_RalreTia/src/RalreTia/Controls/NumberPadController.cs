/*
 * Drives a numeric keypad form that fills a sequence of input fields one at a time. Callers build
 * the fields between BeginInitialize and EndInitialize, then route key presses to the Click
 * methods, which edit the selected NumberPadField. ClickNext copies that field's value into a
 * five-slot array, advances, and raises AllInputValuesEntered once the index passes the last
 * field. When pound-key toggling is enabled, the Next key's caption switches between "#" and the
 * OK text depending on whether the current field is empty, and TogglePoundKey reports each switch.
 * Field edits reach CurrentInputChanged through the callback receiver interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NumberPadInput;

namespace RalreTia.Controls
{
    [ComVisible(false)]
    public class NumberPadController : Callbacks.ICallbackReceiver
    {
        /// <summary>
        /// Which caption the Next key should show: the configured OK text or "#".
        /// </summary>
        private enum NextKeyKind
        {
            OkClear = 0,
            Pound = 1
        }

        /// <summary>
        /// Captured values, one slot per field position. EndInitialize and Reset set them to empty
        /// strings, and ClickNext fills each slot as it leaves that field.
        /// </summary>
        private readonly string[] _values = new string[5];
        private readonly List<NumberPadField> _inputLines;

        private readonly NumberPadSettings _settings;

        /// <summary>
        /// Position handed to each new field. It counts only fields actually created, so hidden
        /// label pairs leave no gaps.
        /// </summary>
        private int _inputCount;
        /// <summary>
        /// Can run past the last field after the final ClickNext, so every use of CurrentInputLine
        /// is guarded by IsCurrentInputLineValid.
        /// </summary>
        private int _currentInputLineIndex;
        /// <summary>
        /// Set when a field becomes current while already holding text, so the next digit or
        /// backspace replaces the whole content instead of editing it.
        /// </summary>
        private bool _clearCurrentInput;
        private bool _togglePoundKey;
        /// <summary>
        /// True while the Next key shows "#"; it only changes when _togglePoundKey is set.
        /// </summary>
        private bool _inPoundKeyMode;

        private Action<string> _onTogglePoundKey;
        private Action<object> _onAllInputValuesEntered;
        private InputChangedEvent _onInputChanged;

        public string Value1
        {
            get { return _values[0]; }
        }

        public string Value2
        {
            get { return _values[1]; }
        }

        public string Value3
        {
            get { return _values[2]; }
        }

        public string Value4
        {
            get { return _values[3]; }
        }

        public string Value5
        {
            get { return _values[4]; }
        }

        public event Action<string> TogglePoundKey
        {
            add { _onTogglePoundKey += value; }
            remove { _onTogglePoundKey -= value; }
        }

        public event Action<object> AllInputValuesEntered
        {
            add { _onAllInputValuesEntered += value; }
            remove { _onAllInputValuesEntered -= value; }
        }

        public event InputChangedEvent CurrentInputChanged
        {
            add { _onInputChanged += value; }
            remove { _onInputChanged -= value; }
        }

        public NumberPadController(NumberPadSettings settings)
        {
            _inputLines = new List<NumberPadField>();
            _settings = settings;
        }

        private NumberPadField CurrentInputLine
        {
            get { return _inputLines[_currentInputLineIndex]; }
        }

        public bool IsCurrentInputLineValid
        {
            // False when there are no fields or once ClickNext has moved past the last one; with
            // three fields it turns false at index 3.
            get { return _currentInputLineIndex < _inputLines.Count; }
        }

        /// <summary>
        /// The current input field's value. This can be a string or decimal value
        /// </summary>
        public string CurrentValue
        {
            get
            {
                // After all fields are entered there is no current field, so the getter yields
                // null and the setter does nothing.
                if(IsCurrentInputLineValid == false)
                {
                    return null;
                }

                return CurrentInputLine.Value;
            }
            set
            {
                if(IsCurrentInputLineValid)
                {
                    CurrentInputLine.Value = value;
                }
            }
        }

        public int Count
        {
            get { return _inputLines.Count; }
        }

        public int CurrentInputLineIndex
        {
            get { return _currentInputLineIndex; }
        }

        public Label GetValueLabelAtIndex(int i)
        {
            return _inputLines[i].GetDisplayLabel();
        }

        public Label GetCaptionLabelAtIndex(int i)
        {
            return _inputLines[i].GetCaptionLabel();
        }

        public string GetValueAtIndex(int i)
        {
            // Throws for any index outside the created fields; a value read here stays empty until
            // ClickNext has passed that field.
            if (i < 0 || i >= Count)
            {
                throw new IndexOutOfRangeException();
            }

            return _values[i];
        }

        public void BeginInitialize()
        {
            BeginInitialize(false);
        }

        /// <summary>
        /// Starts a new build by dropping existing fields and rewinding the counters. It must come
        /// before the SetupInputLine calls, and EndInitialize must follow them.
        /// </summary>
        public void BeginInitialize(bool togglePoundKey)
        {
            _togglePoundKey = togglePoundKey;
            _inputCount = 0;
            _currentInputLineIndex = 0;
            _inputLines.Clear();
        }

        public void EndInitialize()
        {
            // Selects the first field and, if it already holds a default, arms overwrite mode;
            // then sets the Next key caption and blanks the stored values.
            if (IsCurrentInputLineValid)
            {
                CurrentInputLine.Selected = true;
                _clearCurrentInput = !CurrentInputLine.IsEmpty;
            }

            UpdateToggleButtonLabel();
            ResetValues();
        }

        /// <summary>
        /// Snapshot method to create a new input numberpad.  User can enter unlimited inputs prior 
        /// to binding
        /// </summary>
        /// <param name="optionLabel">Caption text used to prefix the numberpad's "caption" text item.</param>
        /// <param name="lblLabel">Passed in caption label from the parent.</param>
        /// <param name="lblValue">Passed in value label from the parent.</param>
        /// <param name="numberType">Determines how the stringvalue should be formatted.</param>
        public void SetupInputLine(string optionLabel, System.Windows.Forms.Label lblLabel, System.Windows.Forms.Label lblValue,
            NumberPadOptions.NumberPadTypes numberType, string defaultValue)
        {
            CreateInputLineHelper(optionLabel, lblLabel, lblValue, numberType, defaultValue);
        }

        /// <summary>
        /// Sets the input line with the provided default value if an input line entry with the index exists.
        /// </summary>
        /// <param name="inputLineIndex">Index of the input line.</param>
        /// <param name="defaultValue">The default value.</param>
        public void SetDefaultValue(int inputLineIndex, string defaultValue)
        {
            // Indexes outside the created fields are ignored rather than thrown.
            if(_inputLines != null && _inputLines.Count > inputLineIndex && inputLineIndex >= 0)
            {
                _inputLines[inputLineIndex].SetDefaultValue(defaultValue);
            }
        }

        public void ClickNumberButton(string buttonText)
        {
            if (IsCurrentInputLineValid)
            {
                // The first keypress on a prefilled field discards the old text.
                if (_clearCurrentInput)
                {
                    CurrentInputLine.Clear();
                    _clearCurrentInput = false;
                }

                CurrentInputLine.AppendText(buttonText);
                // Typing can make an empty field non-empty, which flips the Next key from "#" back
                // to OK.
                UpdateToggleButtonLabel();
            }
        }

        /// <summary>
        /// Purpose is to change the selected input line with provided value.
        /// </summary>
        /// <param name="text">Value that will be appended or inserted in the selected input value.</param>
        public void ChangeText(string text)
        {
            // Unlike ClickNumberButton, this neither consults the overwrite flag nor refreshes the
            // Next key caption.
            if (IsCurrentInputLineValid)
            {
                // Empty the current input to have allow the new text value to be inserted.
                CurrentInputLine.Clear();
                CurrentInputLine.AppendText(text);
            }
        }

        public void ClickClearButton()
        {
            if (IsCurrentInputLineValid)
            {
                CurrentInputLine.Clear();
                UpdateToggleButtonLabel();
            }
        }

        public void ClickNext(string senderText)
        {
            // In pound mode the Next key acts as a "#" keypress: the sender's text is appended and
            // the caption returns to OK without advancing.
            if (_togglePoundKey && _inPoundKeyMode && IsCurrentInputLineValid)
            {
                // Only applies while a current line exists.
                CurrentInputLine.AppendText(senderText);
                _inPoundKeyMode = false;
                OnTogglePoundKey(NextKeyKind.OkClear);
                return;
            }

            ClickNext();
        }

        public void ClickNext()
        {
            TransferInputData();
            // Once past the last field, each further call raises AllInputValuesEntered again,
            // since the index keeps increasing.
            if (IsCurrentInputLineValid == false)
            {
                // Signal if all the input valid fields are entered
                if (_onAllInputValuesEntered != null)
                {
                    _onAllInputValuesEntered(this);
                }
            }
            else
            {
                // The newly selected field may still hold text after its Reset, in which case the
                // first key overwrites it.
                _clearCurrentInput = !CurrentInputLine.IsEmpty;
                UpdateToggleButtonLabel();
            }
        }

        public void ClickBackspace()
        {
            if (IsCurrentInputLineValid)
            {
                if (_clearCurrentInput)
                {
                    CurrentInputLine.Clear();
                    _clearCurrentInput = false;
                }
                else
                {
                    CurrentInputLine.Backspace();
                }
                UpdateToggleButtonLabel();
            }
        }

        private void UpdateToggleButtonLabel()
        {
            if (ShouldTogglePoundKey())
            {
                if (_inPoundKeyMode)
                {
                    OnTogglePoundKey(NextKeyKind.OkClear);
                }
                else
                {
                    OnTogglePoundKey(NextKeyKind.Pound);
                }
                _inPoundKeyMode = !_inPoundKeyMode;
            }
        }

        private bool ShouldTogglePoundKey()
        {
            // True only when the caption is out of step with the field. Example: an empty field
            // with the mode false shows "#" and sets the mode true; typing "5" makes the field
            // non-empty with the mode true, so OK is shown and the mode becomes false.
            return _togglePoundKey && IsCurrentInputLineValid && CurrentInputLine.IsEmpty != _inPoundKeyMode;
        }

        public void Reset()
        {
            // Set all input fields to "unselected"
            foreach (NumberPadField input in _inputLines)
            {
                input.Selected = false;
                input.Reset();
            }

            // The index must point at the first field before ResetPoundKeyMode checks whether that
            // field is empty.
            ResetInputLineIndex();
            ResetPoundKeyMode();
            ResetValues();
        }

        private void ResetInputLineIndex()
        {
            _currentInputLineIndex = 0;
            if (IsCurrentInputLineValid)
            {
                CurrentInputLine.Selected = true;
            }
        }

        private void ResetPoundKeyMode()
        {
            if (_togglePoundKey)
            {
                // Forces the OK caption first, so the update that follows starts from a known
                // state and shows "#" only if the first field is empty.
                _inPoundKeyMode = false;
                OnTogglePoundKey(NextKeyKind.OkClear);
                UpdateToggleButtonLabel();
            }
        }
        
        private void TransferInputData()
        {
            // The value is stored before the index moves, so it lands in the slot of the field
            // being left.
            TransferCurrentInputLineValue();
            MoveToNextInputLine();
            SelectCurrentInputLine();
        }

        private void TransferCurrentInputLineValue()
        {
            // The destination slot is the line's position in the list.
            // Values at five or more are dropped without storing.
            if (IsCurrentInputLineValid && _currentInputLineIndex < _values.Length)
            {
                _values[_currentInputLineIndex] = CurrentInputLine.Value;
                CurrentInputLine.Selected = false;
            }
        }

        private void MoveToNextInputLine()
        {
            _currentInputLineIndex++;
        }

        private void SelectCurrentInputLine()
        {
            if (IsCurrentInputLineValid)
            {
                CurrentInputLine.Selected = true;
                CurrentInputLine.Reset();
            }
        }

        private void ResetValues()
        {
            for (int i = 0; i < _values.Length; i++)
            {
                _values[i] = string.Empty;
            }
        }

        private void OnTogglePoundKey(NextKeyKind state)
        {
            // Subscribers get the caption text itself: "#" in pound mode, otherwise the configured
            // OK text.
            string senderText = state == NextKeyKind.Pound ? "#" : _settings.OkButtonText;
            if (_onTogglePoundKey != null)
            {
                _onTogglePoundKey(senderText);
            }
        }

        private void CreateInputLineHelper(string optionLabel, Label lblLabel, Label lblValue, NumberPadOptions.NumberPadTypes numberType, string defaultValue)
        {
            // An empty caption hides the label pair and creates no field, so Count and the value
            // slots cover only captioned lines.
            if (string.IsNullOrEmpty(optionLabel))
            {
                lblLabel.Visible = lblValue.Visible = false;
            }
            else
            {
                // The field gets this controller as its callback receiver, which is how its
                // changes reach CurrentInputChanged.
                NumberPadField input = NumberPadField.Create(this, lblLabel, lblValue, defaultValue, numberType, _inputCount++, _settings);
                _inputLines.Add(input);

                // Use the passed-in labels
                lblLabel.Text = optionLabel;

                lblValue.Text = input.FormattedValue;
            }
        }

        /// <summary>
        /// Passes each change notification from a field on to CurrentInputChanged subscribers, with
        /// this controller as the sender.
        /// </summary>
        void Callbacks.ICallbackReceiver.Receive(NumberPadField input)
        {
            if (_onInputChanged != null)
            {
                _onInputChanged(this, input);
            }
        }
    }
}
