using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TelteBex.Config.Loyalty;
using FancyButton;

namespace RalreTia.Controls
{
    /// <summary>
    /// Keypad (digits, Clear, OK) placed on a dialog. The input lines are the dialog's own labels,
    /// listed in Lines; the entry logic is NumberPadController's.
    /// </summary>
    [ComVisible(false)]
    public class NumberPadControl : UserControl
    {
        private readonly NumberPadSettings _settings = new NumberPadSettings();
        private readonly NumberPadController _controller;
        private readonly List<AlohaFancyButton> _buttons = new List<AlohaFancyButton>();
        private AlohaFancyButton _buttonClear;
        private AlohaFancyButton _buttonOk;

        public List<InputLineItem> Lines { get; } = new List<InputLineItem>();

        public string FormatCurrencyValue
        {
            get { return _settings.CurrencyFormat; }
            set { _settings.CurrencyFormat = value; }
        }

        /// <summary>
        /// When true, Clear resets the whole pad back to the first line; otherwise it clears the
        /// current line only.
        /// </summary>
        public bool ResetOnClear { get; set; }

        public bool OkButtonEnabled
        {
            get { return _buttonOk.Enabled; }
            set { _buttonOk.Enabled = value; }
        }

        public string TextClearButton
        {
            get { return _buttonClear.Text; }
            set { _buttonClear.Text = _settings.ClearButtonText = value; }
        }

        public string TextOkButton
        {
            get { return _buttonOk.Text; }
            set { _buttonOk.Text = _settings.OkButtonText = value; }
        }

        public event InputChangedEvent CurrentInputChanged
        {
            add { _controller.CurrentInputChanged += value; }
            remove { _controller.CurrentInputChanged -= value; }
        }

        public event EventHandler ValuesEntered;
        public event EventHandler OkClicked;
        public event EventHandler ResetTimeoutEvent;

        public string CurrentValue
        {
            get { return _controller.CurrentValue; }
        }

        public int CurrentInputLineIndex
        {
            get { return _controller.CurrentInputLineIndex; }
        }

        public NumberPadControl()
        {
            _controller = new NumberPadController(_settings);
            _controller.AllInputValuesEntered += o => ValuesEntered?.Invoke(this, EventArgs.Empty);
            _controller.TogglePoundKey += text => _buttonOk.Text = text;

            string[] keys = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "Clear", "0", "OK" };
            for (int i = 0; i < keys.Length; i++)
            {
                var button = new AlohaFancyButton();
                button.Text = keys[i];
                button.Name = "button" + keys[i];
                button.SetBounds(4 + (i % 3) * 80, 4 + (i / 3) * 70, 76, 66);
                button.Click += OnButtonClick;
                _buttons.Add(button);
                Controls.Add(button);
            }
            _buttonClear = _buttons[9];
            _buttonOk = _buttons[11];
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            ResetTimeoutEvent?.Invoke(sender, e);
            if (sender == _buttonClear)
            {
                if (ResetOnClear) _controller.Reset(); else _controller.ClickClearButton();
            }
            else if (sender == _buttonOk)
            {
                _controller.ClickNext(_buttonOk.Text);
                OkClicked?.Invoke(this, e);
            }
            else
            {
                _controller.ClickNumberButton(((Control)sender).Text);
            }
        }

        /// <summary>
        /// Binds Lines to the option slots: slot i gives the caption and default of line i, and its
        /// type unless the line sets UseInputType.
        /// </summary>
        public void SetOptions(NumberPadOptions options)
        {
            InputOptions[] inputs = options.GetInputs();
            _controller.BeginInitialize(options.TogglePoundKey);
            for (int i = 0; i < Lines.Count && i < inputs.Length; i++)
            {
                InputLineItem line = Lines[i];
                _controller.SetupInputLine(inputs[i].Label, line.Label, line.Value,
                    line.UseInputType ? line.InputType : inputs[i].InputType, inputs[i].Default);
            }
            _controller.EndInitialize();
        }

        public void SetDefaultFont(FontUtils fontUtils, FontItem fontSetting)
        {
            for (int i = 0; i < _buttons.Count; i++)
            {
                AlohaFancyButton button = _buttons[i];
                fontUtils.SetDefaultFont(ref button, fontSetting);
            }
        }

        public string GetValue(int index)
        {
            return _controller.GetValueAtIndex(index);
        }

        public decimal GetDecimalValue(int index)
        {
            decimal value;
            decimal.TryParse(GetValue(index), System.Globalization.NumberStyles.Currency, System.Globalization.CultureInfo.InvariantCulture, out value);
            return value;
        }

        public void SetValue(string text)
        {
            _controller.ChangeText(text);
        }

        public void Next()
        {
            _controller.ClickNext();
        }

        public void Backspace()
        {
            _controller.ClickBackspace();
        }

        public void Reset()
        {
            _controller.Reset();
        }
    }
}
