using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PosKeypad;
using Printing;

namespace Zallenix.Loyalty.Givex.UI.Forms
{
    // InputChangedEvent (raised when the current input of the number pad changes) is the one
    // declared in IInputLine.cs.
    #region Classes

    /// <summary>
    /// Class to manage the behavior of the number pad form
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class NumberPadController : IInputFieldHost
    {
        /// <summary>
        /// Caption shown on the pound key
        /// </summary>
        private enum PoundKeyMode
        {
            OK = 0,
            Pound = 1
        }

        /// <summary>
        /// value1
        /// </summary>
        public String Value1
        {
            get { return this.values[0]; }
        }

        /// <summary>
        /// value2
        /// </summary>
        public String Value2
        {
            get { return this.values[1]; }
        }

        /// <summary>
        /// value3
        /// </summary>
        public String Value3
        {
            get { return this.values[2]; }
        }

        /// <summary>
        /// value4
        /// </summary>
        public String Value4
        {
            get { return this.values[3]; }
        }

        /// <summary>
        /// value5
        /// </summary>
        public String Value5
        {
            get { return this.values[4]; }
        }

        /// <summary>
        /// event for TogglePoundKey
        /// </summary>
        public event Action<string> TogglePoundKey;

        /// <summary>
        /// event for AllInputValuesEntered
        /// </summary>
        public event Action<object> AllInputValuesEntered;

        /// <summary>
        /// event for CurrentInputChanged
        /// </summary>
        public event InputChangedEvent CurrentInputChanged;
        #region private methods
        /// <summary>
        /// method to fetch the current input line
        /// </summary>
        /// <returns>returns value</returns>
        private InputField FetchCurrentInput()
        {
            return this.inputs[this.index];
        }
        #endregion

        #region public methods
        /// <summary>
        /// Whether the current input line index points to an existing input
        /// </summary>
        public bool IsCurrentInputLineValid
        {
            // Becomes false once Next moves past the last line, or when no lines were set up.
            get { return this.index < this.inputs.Count; }
        }

        /// <summary>
        /// Current value
        /// </summary>
        public string CurrentValue
        {
            set
            {
                // Writes are dropped once every line has been passed.
                if (this.IsCurrentInputLineValid)
                    this.FetchCurrentInput().SetValue(value);
            }
            get
            {
                // Returns null after the last line has been passed, since no line is current then.
                if (!this.IsCurrentInputLineValid)
                    return null;
                else
                    return this.FetchCurrentInput().Value;
            }
        }

        /// <summary>
        /// Number of inputs
        /// </summary>
        public int Count
        {
            get { return this.inputs.Count; }
        }

        /// <summary>
        /// GetValueLabelAtIndex
        /// </summary>
        /// <param name="i">index to which data is set</param>
        /// <returns>returns lable</returns>
        public Label GetValueLabelAtIndex(int i)
        {
            return this.inputs[i].GetValueLabel();
        }

        /// <summary>
        /// GetCaptionLabelAtIndex
        /// </summary>
        /// <param name="i">index to which data is set</param>
        /// <returns>returns lable</returns>
        public Label GetCaptionLabelAtIndex(int i)
        {
            return this.inputs[i].GetTitleLabel();
        }

        /// <summary>
        /// Initializes the managed input options and prepares the controller
        /// </summary>
        public void BeginInitialize()
        {
            this.BeginInitialize(false);
        }

        /// <summary>
        /// Initializes the managed input options and prepares the controller
        /// </summary>
        /// <param name="togglePoundKey">toggle pound key</param>
        public void BeginInitialize(bool togglePoundKey)
        {
            // Called before any SetupInputLine; clears all lines and restarts numbering and
            // selection at the first line.
            this.isWithPoundKey = togglePoundKey;
            this.inputCount = 0;
            this.index = 0;
            this.inputs.Clear();
        }

        /// <summary>
        /// Completes the managed input options's initialization and makes the controller ready for use
        /// </summary>
        public void EndInitialize()
        {
            if (this.IsCurrentInputLineValid)
            {
                this.FetchCurrentInput().Selected = true;
                // If the first line starts with a default value, typing will overwrite it rather
                // than append.
                this.isCurrentValueNew = !this.FetchCurrentInput().IsEmpty;
            }

            this.RefreshPoundKey();
            // Stored values are cleared after setup, so Value1..Value5 read as empty strings until
            // lines are saved by moving past them.
            this.ClearValues();
        }

        /// <summary>
        /// Adds a managed input option to the controller
        /// </summary>
        /// <param name="optionLabel">An identifying label used to display the managed input</param>
        /// <param name="lblLabel">This is the template label control on the number pad form where the identifying label will be displayed</param>
        /// <param name="lblValue">This is the template label control on the number pad form where the inputted value will be displayed</param>
        /// <param name="numberType">The type of number allowed within the managed input</param>
        /// <param name="defaultValue">The default value of the managed input</param>
        public void SetupInputLine(string optionLabel, Label lblLabel, Label lblValue, RalreTia.NumberPadOptions.NumberPadTypes numberType, string defaultValue)
        {
            if (string.IsNullOrEmpty(optionLabel))
            {
                // An empty caption hides both labels and adds no line, so Count can be below the
                // number of label pairs on the form.
                lblLabel.Visible = lblValue.Visible = false;
                return;
            }

            // The running count gives each created line a sequential number; lines with an empty
            // caption are hidden and take no number.
            InputField input = InputField.Create(this, lblLabel, lblValue, defaultValue, numberType, this.inputCount++);
            this.inputs.Add(input);

            lblLabel.Text = optionLabel;
            lblValue.Text = input.FormattedValue;
        }

        /// <summary>
        /// Reassigns the default value of a managed input option
        /// </summary>
        /// <param name="inputLineIndex">The zero-based index of the managed input option being altered</param>
        /// <param name="defaultValue">The new default value of the managed input as a string</param>
        public void SetDefaultValue(int inputLineIndex, string defaultValue)
        {
            // Out-of-range indexes are ignored rather than throwing.
            if (this.inputs != null && this.inputs.Count > inputLineIndex && inputLineIndex >= 0)
                this.inputs[inputLineIndex].SetInitialValue(defaultValue);
        }

        /// <summary>
        /// Tells the controller that a number input has been clicked on the form
        /// </summary>
        /// <param name="buttonText">The text in the number input form button that was pressed</param>
        public void ClickNumberButton(string buttonText)
        {
            // The first key pressed on a prefilled line replaces the value instead of extending
            // it.
            if (this.isCurrentValueNew)
            {
                this.FetchCurrentInput().Clear();
                this.isCurrentValueNew = false;
            }

            this.FetchCurrentInput().FillInWith(buttonText);
            this.RefreshPoundKey();
        }

        /// <summary>
        /// Tells the controller that the Clear button has been pressed on the form
        /// </summary>
        public void ClickClearButton()
        {
            this.FetchCurrentInput().Clear();
            this.RefreshPoundKey();
        }

        /// <summary>
        /// Tells the controller that the OK or Next button has been pressed on the form
        /// </summary>
        /// <param name="senderText">senderText</param>
        public void ClickNext(string senderText)
        {
            // With a pound key and "#" showing, this press is typed into the line as a character
            // instead of moving on, and the caption goes back to "OK".
            if (this.isWithPoundKey && this.wasCurrentInputLineFilled)
            {
                this.FetchCurrentInput().FillInWith(senderText);
                this.wasCurrentInputLineFilled = false;
                OnTogglePoundKey(PoundKeyMode.OK);
            }
            else
            {
                // Saves the current line before the index moves; once the index passes the last
                // line, every later call that reads the current line without a validity check will
                // index out of range.
                this.GotoNextInputLine();

                if (!this.IsCurrentInputLineValid)
                {
                    if (this.AllInputValuesEntered != null)
                    {
                        this.AllInputValuesEntered(this);
                    }
                    return;
                }

                // A line already holding a value is marked so that the first digit or backspace
                // clears it instead of adding to or trimming it.
                this.isCurrentValueNew = !this.FetchCurrentInput().IsEmpty;
            }
        }

        /// <summary>
        /// Tells the controller that the Backspace button has been pressed on the form
        /// </summary>
        public void ClickBackspace()
        {
            if (this.IsCurrentInputLineValid)
            {
                if (this.isCurrentValueNew)
                {
                    this.FetchCurrentInput().Clear();
                    this.isCurrentValueNew = false;
                }
                else
                    this.FetchCurrentInput().Backspace();

                this.RefreshPoundKey();
            }
        }

        /// <summary>
        /// RefreshPoundKey
        /// </summary>
        private void RefreshPoundKey()
        {
            if (this.CanRefreshPoundKey())
            {
                if (this.wasCurrentInputLineFilled)
                    this.OnTogglePoundKey(PoundKeyMode.OK);
                else
                    this.OnTogglePoundKey(PoundKeyMode.Pound);

                // Flips the flag so it tracks the caption just sent: after this, the flag is true
                // while "#" is showing and false while "OK" is showing.
                this.wasCurrentInputLineFilled = !this.wasCurrentInputLineFilled;
            }
        }

        /// <summary>
        /// CanRefreshPoundKey
        /// </summary>
        private bool CanRefreshPoundKey()
        {
            // Refreshes only when the line's emptiness no longer matches the caption state, e.g.
            // an empty line with the flag false means "OK" must become "#".
            return this.isWithPoundKey && this.IsCurrentInputLineValid && (this.FetchCurrentInput().IsEmpty != this.wasCurrentInputLineFilled);
        }

        /// <summary>
        /// Resets the routine to clear all inputs, reset back to the first input line, and revert back to the orginal default values
        /// </summary>
        public void Reset()
        {
            foreach (InputField n in this.inputs)
            {
                n.Selected = false;
                n.Reset();
            }

            this.ResetIndex();
            this.ResetWasFilled();
            this.ClearValues();
        }

        /// <summary>
        /// ResetIndex
        /// </summary>
        private void ResetIndex()
        {
            this.index = 0;
            if (this.IsCurrentInputLineValid)
                this.FetchCurrentInput().Selected = true;
        }

        /// <summary>
        /// ResetWasFilled
        /// </summary>
        private void ResetWasFilled()
        {
            if (this.isWithPoundKey)
            {
                this.wasCurrentInputLineFilled = false;
                // Forces the caption to "OK" with the flag false first, so the refresh below sees
                // a known state and switches to "#" only if the first line is empty.
                this.OnTogglePoundKey(PoundKeyMode.OK);

                this.RefreshPoundKey();
            }
        }

        /// <summary>
        /// GotoNextInputLine
        /// </summary>
        private void GotoNextInputLine()
        {
            this.SaveCurrentInputLineValue();
            this.index++;

            this.SelectCurrentInput();
        }

        /// <summary>
        /// SaveCurrentInputLineValue
        /// </summary>
        private void SaveCurrentInputLineValue()
        {
            if (this.IsCurrentInputLineValid && this.FetchCurrentInput().GetLineNumber() < this.values.Length)
            {
                // The slot in values is chosen by the line's number among the lines set up with a
                // caption, so Value1..Value5 map to lines 0..4; a line numbered 5 or more is
                // neither stored nor deselected.
                this.values[this.FetchCurrentInput().GetLineNumber()] = this.FetchCurrentInput().Value;
                this.FetchCurrentInput().Selected = false;
            }
        }

        /// <summary>
        /// SelectCurrentInput
        /// </summary>
        private void SelectCurrentInput()
        {
            if (this.IsCurrentInputLineValid)
            {
                this.FetchCurrentInput().Selected = true;
                // Reset on the newly selected line reverts it to its default value, so edits made
                // before moving back onto a line are not kept.
                this.FetchCurrentInput().Reset();
            }
        }

        /// <summary>
        /// ClearValues
        /// </summary>
        private void ClearValues()
        {
            for (int i = 0; i < this.values.Length; i++)
                this.values[i] = string.Empty;
        }

        /// <summary>
        /// OnTogglePoundKey
        /// </summary>
        /// <param name="mode">mode</param>
        private void OnTogglePoundKey(PoundKeyMode mode)
        {
            // Subscribers get the caption text itself, "#" or "OK".
            string TogglePoundKeyValue = mode == PoundKeyMode.Pound ? "#" : "OK";
            if (this.TogglePoundKey != null)
            {
                this.TogglePoundKey(TogglePoundKeyValue);
            }
        }
        /// <summary>
        /// Forwards a line's change notification to CurrentInputChanged with this controller as
        /// sender.
        /// </summary>
        void IInputFieldHost.OnInputChanged(InputField input)
        {
            if (this.CurrentInputChanged != null)
                this.CurrentInputChanged(this, input);
        }
        #endregion
        #endregion

        #region Members
        private readonly string[] values;
        private readonly List<InputField> inputs;

        private int inputCount;
        private int index;

        bool isWithPoundKey = false;
        bool wasCurrentInputLineFilled = false;
        bool isCurrentValueNew = false;

        #endregion
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public NumberPadController()
        {
            // Fixed at five slots, matching Value1..Value5.
            this.values = new string[5];
            this.inputs = new List<InputField>();
        }
        #endregion
    }
}
