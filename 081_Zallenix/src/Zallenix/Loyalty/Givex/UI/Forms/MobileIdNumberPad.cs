/*
 * A numeric keypad dialog that collects one entered value through a NumberPadController. At
 * construction, the options object sets the messages, colours, fonts, keypad visibility and
 * confirm text. Button clicks are forwarded to the controller. Controller events come back to
 * relabel and enable the OK button, and to close the dialog with OK once all values are entered.
 * Each time the form becomes visible, the controller and the magcard properties are reset. On
 * Load, the group box is docked or resized and centred for full-screen use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TelteBex;
using RalreTia;
using FancyButton;
using LayoutHelpers;

namespace Zallenix.Loyalty.Givex.UI.Forms {
  [System.Runtime.InteropServices.ComVisible(false)]
  public class MobileIdNumberPad : AtgFormBase, SybeDorInputDialog {
    /// <summary>
    /// When false, the completion handler copies Value1 into TransactionReceiptNumber before
    /// closing with OK.
    /// </summary>
    private bool _enterToNext;
    private ExtendedNumberPadOptions _options;
    /// <summary>
    /// Created in InitializeMe and holds the entered values that Value1 to Value5 expose.
    /// </summary>
    private NumberPadController _ctlr;

    #region Constructors (1)

    /// <summary>
    /// InitializeComponent must run before InitializeMe, because InitializeMe reads and restyles
    /// the designer-created controls. Layout waits for Load so that sizing happens once the form is
    /// being shown.
    /// </summary>
    public MobileIdNumberPad(ExtendedNumberPadOptions options, ILogWriter log, string createdBy = "MobileIdNumberPad")
      : base(log, createdBy) {
      InitializeComponent();
      InitializeMe(options);
      LogWriter.Write("NumberPad Created...");
      Load += SetSize;
      FormClosing += OnFormClosing;
    }

    /// <summary>
    /// A disabled button raises no Click, so once closing starts, buttonCancel_Click cannot call
    /// DialogCancel again.
    /// </summary>
    private void OnFormClosing(object c, FormClosingEventArgs e) {
      buttonCancel.Enabled = false;
    }

    #endregion Constructors

    #region Properties (5)

    public string MagcardTrackData { get; private set; }

    public string MagCardAccountNumber { get; private set; }

    public string TransactionReceiptNumber { get; private set; }

    /// <summary>
    /// The getter reads _options.Message, while the setter only writes the label, so reading back
    /// returns the configured text rather than the last assigned one.
    /// </summary>
    public string Message {
      get { return _options.Message; }
      set {
        _message1Label.Text = value;
        _message1Label.AutoSize = true;
        int top = 0;
        if (_options.ShowGroupboxFullScreen) {
          // In full-screen mode the message sits three font heights down; for example, a font
          // height of 20 gives top = 60.
          top = ((_options.LabelFont ?? _message1Label.Font).Height*3);
        }
        int messageWidth = _message1Label.Parent.Width;
        // Centres the auto-sized label in its parent; for example, parent width 774 and label
        // width 200 give x = 287.
        _message1Label.Location = new Point((messageWidth - _message1Label.Width)/2, top);
        Refresh();
      }}

    /// <summary>
    /// Only the first input line is set up in InitializeMe, so Value2 to Value5 depend on what the
    /// controller returns for lines never configured.
    /// </summary>
    public string Value1 { get { return _ctlr.Value1; } }

    public string Value2 { get { return _ctlr.Value2; } }

    public string Value3 { get { return _ctlr.Value3; } }

    public string Value4 { get { return _ctlr.Value4; } }

    public string Value5 { get { return _ctlr.Value5; } }

    #endregion Properties

    #region Methods (24)

    public void SetDefaultValue(string value) {
      _ctlr.SetDefaultValue(0, value);
    }

    /// <summary>
    /// Does nothing when no extended size is configured. The two offsets are computed from the
    /// group box's width before it is resized, so they must stay ahead of the Size assignment.
    /// </summary>
    private void SetupFullScreen() {
      if (_options.Extended.Size.IsEmpty == false) {
        var size = _options.Extended.Size;
        ControlLayout.CenterContentVertically(_groupBox1, size);
        _padContainer.Left = ControlLayout.CenterPoint(size, _padContainer.Size).X;
        int diff = ControlLayout.CenterOffset(_groupBox1.Width, size.Width, _label1.Right);
        int diff2 = ControlLayout.CenterOffset(_groupBox1.Width, size.Width, _value1Label.Left);
        _groupBox1.Size = _options.Extended.Size;
        _groupBox1.Location = _options.Extended.Location;
        ControlLayout.StretchWidthTo(_label1, diff);
        ControlLayout.MoveLeftEdge(_value1Label, diff2);
      }
    }

    /// <summary>
    /// Load handler: docking to Fill comes first, then SetupFullScreen may override size and
    /// location explicitly.
    /// </summary>
    private void SetSize(object sender, EventArgs e) {
      if (_options.ShowGroupboxFullScreen) {
        _groupBox1.Dock = DockStyle.Fill;
      }
      SetupFullScreen();
    }

    /// <summary>
    /// Card swipes are ignored by this dialog.
    /// </summary>
    public override void MagCardHandler() {
    }

    public override void BarCodeHandler() {

    }


    private void button_Click(object sender, EventArgs e) {
      LogWriter.Write("Number Entered");
      // Wired only to the ten digit buttons, so the button's Text ("0" to "9") is the digit passed
      // on.
      var btn = (AlohaFancyButton)sender;
      _ctlr.ClickNumberButton(btn.Text);
    }

    private void buttonClear_Click(object sender, EventArgs e) {
      LogWriter.Write("Clicked Clear");
      _ctlr.ClickClearButton();
    }

    private void DialogNext_Click(object sender, EventArgs e) {
      // A sender that is not an AlohaFancyButton gives null text: the log then says "OK" and the
      // controller receives null.
      var btn = sender as AlohaFancyButton;
      var buttonText = btn != null ? btn.Text : null;
      LogWriter.Write("Clicked " + SafeText(buttonText, "OK"));
      _ctlr.ClickNext(buttonText);
    }

    private void buttonCancel_Click(object sender, EventArgs e) {
      LogWriter.Write("Clicked Cancel");
      DialogCancel();
    }

    private void buttonBackspace_Click(object sender, EventArgs e) {
      LogWriter.Write("Clicked Backspace");
      _ctlr.ClickBackspace();
    }

    /// <summary>
    /// Returns default(T), which is null for the message strings, when the list is null or the
    /// index is past its end. For example, two configured messages leave _message3Label with null
    /// text.
    /// </summary>
    private static T Element<T>(IList<T> array, int idx) {
      if (array != null && idx < array.Count) {
        return array[idx];
      }
      return default(T);
    }

    private void InitializeMe(ExtendedNumberPadOptions c) {
      _options = c;
      _ctlr = new NumberPadController();
      // The controller decides the OK button's caption from this point on, overriding any confirm
      // text set below.
      _ctlr.TogglePoundKey += x => _okBtn.Text = x;
      _ctlr.AllInputValuesEntered += delegate {
                                       LogWriter.Write("All values entered ... dialog closing");
                                       if (_enterToNext == false) {
                                        TransactionReceiptNumber = Value1;
                                       }
                                       DialogOK();
                                     };
      // OK is enabled only while the current input is non-empty.
      _ctlr.CurrentInputChanged += (x, y) => _okBtn.Enabled = !y.IsEmpty;
      _message1Label.Text = Element(c.Extended.Messages, 0);
      _message2Label.Text = Element(c.Extended.Messages, 1);
      _message3Label.Text = Element(c.Extended.Messages, 2);
      c.SetTextColorOnControl(Controls);
      // A Form rejects some colours, such as transparent ones, by throwing. Any failure leaves the
      // designer's Window colour in place.
      try {
        BackColor = c.Background;
      }
      catch (Exception) {
      }
      // A background image takes precedence; the group box gradient is applied only when no image
      // is given.
      if (c.BackgroundIamge != null) {
        this.BackgroundImage = c.BackgroundIamge;
        this.BackgroundImageLayout = ImageLayout.Stretch;
      } else {
        _groupBox1.GradientFrom = c.GradientStart;
        _groupBox1.GradientTo = c.GradientEnd;
      }

      // Clears the designer placeholder before the controller takes over this label.
      _value1Label.Text = string.Empty;

      if (c.LabelFont != null) {
        var labels = new[] {_message1Label, _message2Label, _message3Label, _label1, _value1Label};
        SetLabelsFonts(c.LabelFont, c.AdjustLabels, labels);
      }
      // The input line is registered between BeginInitialize and EndInitialize.
      _ctlr.BeginInitialize();
      _ctlr.SetupInputLine(_options.Label1, _label1, _value1Label, _options.Type1, _options.Default1);
      _ctlr.EndInitialize();

      // Hides digits, Clear and Backspace, leaving only OK and Cancel for input-free use.
      if (c.ShowKeypad == false) {
        _zeroBtn.Hide();
        button1.Hide();
        button2.Hide();
        button3.Hide();
        button4.Hide();
        button5.Hide();
        button6.Hide();
        button7.Hide();
        button8.Hide();
        button9.Hide();
        _clearBtn.Hide();
        buttonBackspace.Hide();
      }
      if (string.IsNullOrEmpty(_options.Extended.ConfirmButtonText) == false) {
        _okBtn.Text = _options.Extended.ConfirmButtonText;
      }
      // Runs last so that styling sees the final button texts and visibility.
      c.SetButtonStyleOnControl(Controls);
    }

    private void SetLabelsFonts(Font font, bool autoSize, ICollection<Label> labels) {
      foreach (var label in labels) {
        label.Font = font;
        if (autoSize) {
          label.AutoSize = true;
        }
      }
    }

    /// <summary>
    /// Each time the form is shown, the controller and magcard fields are reset, so a reused
    /// instance starts blank.
    /// </summary>
    private void MobileIdNumberPad_VisibleChanged(object sender, EventArgs e) {
      if (!(sender is MobileIdNumberPad obj)) return;
      this.LogWriter.Write("NumberPad Visibility changed: " + obj.Visible);
      if (obj.Visible) {
        _ctlr.Reset();
        MagCardAccountNumber = string.Empty;
        MagcardTrackData = string.Empty;
      }
    }

    /// <summary>
    /// Null or empty gives the default. Otherwise the text is trimmed and line breaks are removed,
    /// so " Back\r\nspace" logs as "Backspace".
    /// </summary>
    private static string SafeText(string text, string defaultText) {
      if (string.IsNullOrEmpty(text)) {
        return defaultText;
      }
      return text.Trim().Replace("\r", "").Replace("\n", "");
    }

    #endregion Methods

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MobileIdNumberPad));
      this._groupBox1 = new RoundedGroupBox();
      this._padContainer = new System.Windows.Forms.Panel();
      this.button1 = new FancyButton.AlohaFancyButton();
      this.button2 = new FancyButton.AlohaFancyButton();
      this.button3 = new FancyButton.AlohaFancyButton();
      this.buttonBackspace = new FancyButton.AlohaFancyButton();
      this.button4 = new FancyButton.AlohaFancyButton();
      this.button5 = new FancyButton.AlohaFancyButton();
      this.button6 = new FancyButton.AlohaFancyButton();
      this.button7 = new FancyButton.AlohaFancyButton();
      this._okBtn = new FancyButton.AlohaFancyButton();
      this.button8 = new FancyButton.AlohaFancyButton();
      this._clearBtn = new FancyButton.AlohaFancyButton();
      this.button9 = new FancyButton.AlohaFancyButton();
      this.buttonCancel = new FancyButton.AlohaFancyButton();
      this._zeroBtn = new FancyButton.AlohaFancyButton();
      this._message3Label = new System.Windows.Forms.Label();
      this._message2Label = new System.Windows.Forms.Label();
      this._value1Label = new System.Windows.Forms.Label();
      this._label1 = new System.Windows.Forms.Label();
      this._message1Label = new System.Windows.Forms.Label();
      this._groupBox1.SuspendLayout();
      this._padContainer.SuspendLayout();
      this.SuspendLayout();
      // 
      // _groupBox1
      // 
      this._groupBox1.BackColor = System.Drawing.Color.Transparent;
      this._groupBox1.Controls.Add(this._padContainer);
      this._groupBox1.Controls.Add(this._message3Label);
      this._groupBox1.Controls.Add(this._message2Label);
      this._groupBox1.Controls.Add(this._value1Label);
      this._groupBox1.Controls.Add(this._label1);
      this._groupBox1.Controls.Add(this._message1Label);
      this._groupBox1.CornerRadius = 10F;
      this._groupBox1.DashPattern = new float[] {
        5F,
        5F};
      this._groupBox1.GradientAngle = 90F;
      this._groupBox1.GradientFrom = System.Drawing.Color.Transparent;
      this._groupBox1.GradientTo = System.Drawing.Color.Transparent;
      this._groupBox1.GroupBackColor = System.Drawing.Color.Transparent;
      this._groupBox1.GroupBorderColor = System.Drawing.Color.Transparent;
      this._groupBox1.GroupBorderWidth = 1;
      this._groupBox1.GroupFillType = RalreTia.RoundedGroupBox.FillType.LinearGradient;
      this._groupBox1.GroupLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
      this._groupBox1.Location = new System.Drawing.Point(12, 12);
      this._groupBox1.MinimumSize = new System.Drawing.Size(55, 0);
      this._groupBox1.Name = "groupBox1";
      this._groupBox1.SettingsName = "";
      this._groupBox1.Size = new System.Drawing.Size(774, 574);
      this._groupBox1.TabbedGroupBoxText = false;
      this._groupBox1.TabIndex = 49;
      this._groupBox1.TabStop = false;
      // 
      // _padContainer
      // 
      this._padContainer.Controls.Add(this.button1);
      this._padContainer.Controls.Add(this.button2);
      this._padContainer.Controls.Add(this.button3);
      this._padContainer.Controls.Add(this.buttonBackspace);
      this._padContainer.Controls.Add(this.button4);
      this._padContainer.Controls.Add(this.button5);
      this._padContainer.Controls.Add(this.button6);
      this._padContainer.Controls.Add(this.button7);
      this._padContainer.Controls.Add(this._okBtn);
      this._padContainer.Controls.Add(this.button8);
      this._padContainer.Controls.Add(this._clearBtn);
      this._padContainer.Controls.Add(this.button9);
      this._padContainer.Controls.Add(this.buttonCancel);
      this._padContainer.Controls.Add(this._zeroBtn);
      this._padContainer.Location = new System.Drawing.Point(223, 171);
      this._padContainer.Name = "padContainer";
      this._padContainer.Size = new System.Drawing.Size(322, 327);
      this._padContainer.TabIndex = 57;
      // 
      // button1
      // 
      this.button1.ActualBackColor = System.Drawing.Color.Empty;
      this.button1.BackColor = System.Drawing.Color.Silver;
      this.button1.BorderColor = System.Drawing.Color.Empty;
      this.button1.ButtonImage = null;
      this.button1.CornerRadius = 6;
      this.button1.DarkColorFactor = 0.25D;
      this.button1.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
      this.button1.DrawWhenDisabled = true;
      this.button1.EndColor = System.Drawing.Color.Empty;
      this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.button1.ForeColor = System.Drawing.SystemColors.ControlText;
      this.button1.IndicateSelectedButton = false;
      this.button1.LightColorFactor = 0.75D;
      this.button1.Location = new System.Drawing.Point(58, 3);
      this.button1.Name = "button1";
      this.button1.NumberOfSteps = 1;
      this.button1.RoundedEdgePercent = 20D;
      this.button1.Size = new System.Drawing.Size(65, 65);
      this.button1.StartColor = System.Drawing.Color.Empty;
      this.button1.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
      this.button1.TabIndex = 0;
      this.button1.Text = "1";
      this.button1.TextColorDisabled = System.Drawing.Color.Gray;
      this.button1.TextTop = null;
      this.button1.UseVisualStyleBackColor = false;
      this.button1.Click += new System.EventHandler(this.button_Click);
      // 
      // button2
      // 
      this.button2.ActualBackColor = System.Drawing.Color.Empty;
      this.button2.BackColor = System.Drawing.Color.Silver;
      this.button2.BorderColor = System.Drawing.Color.Empty;
      this.button2.ButtonImage = null;
      this.button2.CornerRadius = 6;
      this.button2.DarkColorFactor = 0.25D;
      this.button2.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
      this.button2.DrawWhenDisabled = true;
      this.button2.EndColor = System.Drawing.Color.Empty;
      this.button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
      this.button2.IndicateSelectedButton = false;
      this.button2.LightColorFactor = 0.75D;
      this.button2.Location = new System.Drawing.Point(129, 3);
      this.button2.Name = "button2";
      this.button2.NumberOfSteps = 1;
      this.button2.RoundedEdgePercent = 20D;
      this.button2.Size = new System.Drawing.Size(65, 65);
      this.button2.StartColor = System.Drawing.Color.Empty;
      this.button2.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
      this.button2.TabIndex = 1;
      this.button2.Text = "2";
      this.button2.TextColorDisabled = System.Drawing.Color.Gray;
      this.button2.TextTop = null;
      this.button2.UseVisualStyleBackColor = false;
      this.button2.Click += new System.EventHandler(this.button_Click);
      // 
      // button3
      // 
      this.button3.ActualBackColor = System.Drawing.Color.Empty;
      this.button3.BackColor = System.Drawing.Color.Silver;
      this.button3.BorderColor = System.Drawing.Color.Empty;
      this.button3.ButtonImage = null;
      this.button3.CornerRadius = 6;
      this.button3.DarkColorFactor = 0.25D;
      this.button3.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
      this.button3.DrawWhenDisabled = true;
      this.button3.EndColor = System.Drawing.Color.Empty;
      this.button3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
      this.button3.IndicateSelectedButton = false;
      this.button3.LightColorFactor = 0.75D;
      this.button3.Location = new System.Drawing.Point(200, 3);
      this.button3.Name = "button3";
      this.button3.NumberOfSteps = 1;
      this.button3.RoundedEdgePercent = 20D;
      this.button3.Size = new System.Drawing.Size(65, 65);
      this.button3.StartColor = System.Drawing.Color.Empty;
      this.button3.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
      this.button3.TabIndex = 2;
      this.button3.Text = "3";
      this.button3.TextColorDisabled = System.Drawing.Color.Gray;
      this.button3.TextTop = null;
      this.button3.UseVisualStyleBackColor = false;
      this.button3.Click += new System.EventHandler(this.button_Click);
      // 
      // buttonBackspace
      // 
      this.buttonBackspace.ActualBackColor = System.Drawing.Color.Empty;
      this.buttonBackspace.BackColor = System.Drawing.Color.Silver;
      this.buttonBackspace.BorderColor = System.Drawing.Color.Empty;
      this.buttonBackspace.ButtonImage = null;
      this.buttonBackspace.CornerRadius = 6;
      this.buttonBackspace.DarkColorFactor = 0.25D;
      this.buttonBackspace.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
      this.buttonBackspace.DrawWhenDisabled = true;
      this.buttonBackspace.EndColor = System.Drawing.Color.Empty;
      this.buttonBackspace.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
      this.buttonBackspace.IndicateSelectedButton = false;
      this.buttonBackspace.LightColorFactor = 0.75D;
      this.buttonBackspace.Location = new System.Drawing.Point(200, 201);
      this.buttonBackspace.Name = "buttonBackspace";
      this.buttonBackspace.NumberOfSteps = 1;
      this.buttonBackspace.RoundedEdgePercent = 20D;
      this.buttonBackspace.Size = new System.Drawing.Size(65, 65);
      this.buttonBackspace.StartColor = System.Drawing.Color.Empty;
      this.buttonBackspace.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
      this.buttonBackspace.TabIndex = 20;
      this.buttonBackspace.Text = " Back\r\nspace";
      this.buttonBackspace.TextColorDisabled = System.Drawing.Color.Gray;
      this.buttonBackspace.TextTop = null;
      this.buttonBackspace.UseVisualStyleBackColor = false;
      this.buttonBackspace.Click += new System.EventHandler(this.buttonBackspace_Click);
      // 
      // button4
      // 
      this.button4.ActualBackColor = System.Drawing.Color.Empty;
      this.button4.BackColor = System.Drawing.Color.Silver;
      this.button4.BorderColor = System.Drawing.Color.Empty;
      this.button4.ButtonImage = null;
      this.button4.CornerRadius = 6;
      this.button4.DarkColorFactor = 0.25D;
      this.button4.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
      this.button4.DrawWhenDisabled = true;
      this.button4.EndColor = System.Drawing.Color.Empty;
      this.button4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
      this.button4.IndicateSelectedButton = false;
      this.button4.LightColorFactor = 0.75D;
      this.button4.Location = new System.Drawing.Point(58, 69);
      this.button4.Name = "button4";
      this.button4.NumberOfSteps = 1;
      this.button4.RoundedEdgePercent = 20D;
      this.button4.Size = new System.Drawing.Size(65, 65);
      this.button4.StartColor = System.Drawing.Color.Empty;
      this.button4.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
      this.button4.TabIndex = 3;
      this.button4.Text = "4";
      this.button4.TextColorDisabled = System.Drawing.Color.Gray;
      this.button4.TextTop = null;
      this.button4.UseVisualStyleBackColor = false;
      this.button4.Click += new System.EventHandler(this.button_Click);
      // 
      // button5
      // 
      this.button5.ActualBackColor = System.Drawing.Color.Empty;
      this.button5.BackColor = System.Drawing.Color.Silver;
      this.button5.BorderColor = System.Drawing.Color.Empty;
      this.button5.ButtonImage = null;
      this.button5.CornerRadius = 6;
      this.button5.DarkColorFactor = 0.25D;
      this.button5.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
      this.button5.DrawWhenDisabled = true;
      this.button5.EndColor = System.Drawing.Color.Empty;
      this.button5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
      this.button5.IndicateSelectedButton = false;
      this.button5.LightColorFactor = 0.75D;
      this.button5.Location = new System.Drawing.Point(129, 69);
      this.button5.Name = "button5";
      this.button5.NumberOfSteps = 1;
      this.button5.RoundedEdgePercent = 20D;
      this.button5.Size = new System.Drawing.Size(65, 65);
      this.button5.StartColor = System.Drawing.Color.Empty;
      this.button5.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
      this.button5.TabIndex = 4;
      this.button5.Text = "5";
      this.button5.TextColorDisabled = System.Drawing.Color.Gray;
      this.button5.TextTop = null;
      this.button5.UseVisualStyleBackColor = false;
      this.button5.Click += new System.EventHandler(this.button_Click);
      // 
      // button6
      // 
      this.button6.ActualBackColor = System.Drawing.Color.Empty;
      this.button6.BackColor = System.Drawing.Color.Silver;
      this.button6.BorderColor = System.Drawing.Color.Empty;
      this.button6.ButtonImage = null;
      this.button6.CornerRadius = 6;
      this.button6.DarkColorFactor = 0.25D;
      this.button6.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
      this.button6.DrawWhenDisabled = true;
      this.button6.EndColor = System.Drawing.Color.Empty;
      this.button6.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
      this.button6.IndicateSelectedButton = false;
      this.button6.LightColorFactor = 0.75D;
      this.button6.Location = new System.Drawing.Point(200, 69);
      this.button6.Name = "button6";
      this.button6.NumberOfSteps = 1;
      this.button6.RoundedEdgePercent = 20D;
      this.button6.Size = new System.Drawing.Size(65, 65);
      this.button6.StartColor = System.Drawing.Color.Empty;
      this.button6.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
      this.button6.TabIndex = 5;
      this.button6.Text = "6";
      this.button6.TextColorDisabled = System.Drawing.Color.Gray;
      this.button6.TextTop = null;
      this.button6.UseVisualStyleBackColor = false;
      this.button6.Click += new System.EventHandler(this.button_Click);
      // 
      // button7
      // 
      this.button7.ActualBackColor = System.Drawing.Color.Empty;
      this.button7.BackColor = System.Drawing.Color.Silver;
      this.button7.BorderColor = System.Drawing.Color.Empty;
      this.button7.ButtonImage = null;
      this.button7.CornerRadius = 6;
      this.button7.DarkColorFactor = 0.25D;
      this.button7.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
      this.button7.DrawWhenDisabled = true;
      this.button7.EndColor = System.Drawing.Color.Empty;
      this.button7.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
      this.button7.IndicateSelectedButton = false;
      this.button7.LightColorFactor = 0.75D;
      this.button7.Location = new System.Drawing.Point(58, 135);
      this.button7.Name = "button7";
      this.button7.NumberOfSteps = 1;
      this.button7.RoundedEdgePercent = 20D;
      this.button7.Size = new System.Drawing.Size(65, 65);
      this.button7.StartColor = System.Drawing.Color.Empty;
      this.button7.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
      this.button7.TabIndex = 6;
      this.button7.Text = "7";
      this.button7.TextColorDisabled = System.Drawing.Color.Gray;
      this.button7.TextTop = null;
      this.button7.UseVisualStyleBackColor = false;
      this.button7.Click += new System.EventHandler(this.button_Click);
      // 
      // _okBtn
      // 
      this._okBtn.ActualBackColor = System.Drawing.Color.Empty;
      this._okBtn.BackColor = System.Drawing.Color.Silver;
      this._okBtn.BorderColor = System.Drawing.Color.Empty;
      this._okBtn.ButtonImage = null;
      this._okBtn.CornerRadius = 6;
      this._okBtn.DarkColorFactor = 0.25D;
      this._okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
      this._okBtn.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
      this._okBtn.DrawWhenDisabled = true;
      this._okBtn.EndColor = System.Drawing.Color.Empty;
      this._okBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
      this._okBtn.ForeColor = System.Drawing.Color.Black;
      this._okBtn.IndicateSelectedButton = false;
      this._okBtn.LightColorFactor = 0.75D;
      this._okBtn.Location = new System.Drawing.Point(18, 276);
      this._okBtn.Name = "buttonCellOK";
      this._okBtn.NumberOfSteps = 1;
      this._okBtn.RoundedEdgePercent = 20D;
      this._okBtn.Size = new System.Drawing.Size(105, 45);
      this._okBtn.StartColor = System.Drawing.Color.Empty;
      this._okBtn.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
      this._okBtn.TabIndex = 30;
      this._okBtn.Text = " Redeem\r\nMobile ID";
      this._okBtn.TextColorDisabled = System.Drawing.Color.Gray;
      this._okBtn.TextTop = null;
      this._okBtn.UseVisualStyleBackColor = false;
      this._okBtn.Click += new System.EventHandler(this.DialogNext_Click);
      // 
      // button8
      // 
      this.button8.ActualBackColor = System.Drawing.Color.Empty;
      this.button8.BackColor = System.Drawing.Color.Silver;
      this.button8.BorderColor = System.Drawing.Color.Empty;
      this.button8.ButtonImage = null;
      this.button8.CornerRadius = 6;
      this.button8.DarkColorFactor = 0.25D;
      this.button8.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
      this.button8.DrawWhenDisabled = true;
      this.button8.EndColor = System.Drawing.Color.Empty;
      this.button8.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
      this.button8.IndicateSelectedButton = false;
      this.button8.LightColorFactor = 0.75D;
      this.button8.Location = new System.Drawing.Point(129, 135);
      this.button8.Name = "button8";
      this.button8.NumberOfSteps = 1;
      this.button8.RoundedEdgePercent = 20D;
      this.button8.Size = new System.Drawing.Size(65, 65);
      this.button8.StartColor = System.Drawing.Color.Empty;
      this.button8.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
      this.button8.TabIndex = 7;
      this.button8.Text = "8";
      this.button8.TextColorDisabled = System.Drawing.Color.Gray;
      this.button8.TextTop = null;
      this.button8.UseVisualStyleBackColor = false;
      this.button8.Click += new System.EventHandler(this.button_Click);
      // 
      // _clearBtn
      // 
      this._clearBtn.ActualBackColor = System.Drawing.Color.Empty;
      this._clearBtn.BackColor = System.Drawing.Color.Silver;
      this._clearBtn.BorderColor = System.Drawing.Color.Empty;
      this._clearBtn.ButtonImage = null;
      this._clearBtn.CornerRadius = 6;
      this._clearBtn.DarkColorFactor = 0.25D;
      this._clearBtn.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
      this._clearBtn.DrawWhenDisabled = true;
      this._clearBtn.EndColor = System.Drawing.Color.Empty;
      this._clearBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
      this._clearBtn.ForeColor = System.Drawing.Color.Blue;
      this._clearBtn.IndicateSelectedButton = false;
      this._clearBtn.LightColorFactor = 0.75D;
      this._clearBtn.Location = new System.Drawing.Point(58, 201);
      this._clearBtn.Name = "buttonClear";
      this._clearBtn.NumberOfSteps = 1;
      this._clearBtn.RoundedEdgePercent = 20D;
      this._clearBtn.Size = new System.Drawing.Size(65, 65);
      this._clearBtn.StartColor = System.Drawing.Color.Empty;
      this._clearBtn.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
      this._clearBtn.TabIndex = 10;
      this._clearBtn.Text = "Clear";
      this._clearBtn.TextColorDisabled = System.Drawing.Color.Gray;
      this._clearBtn.TextTop = null;
      this._clearBtn.UseVisualStyleBackColor = false;
      this._clearBtn.Click += new System.EventHandler(this.buttonClear_Click);
      // 
      // button9
      // 
      this.button9.ActualBackColor = System.Drawing.Color.Empty;
      this.button9.BackColor = System.Drawing.Color.Silver;
      this.button9.BorderColor = System.Drawing.Color.Empty;
      this.button9.ButtonImage = null;
      this.button9.CornerRadius = 6;
      this.button9.DarkColorFactor = 0.25D;
      this.button9.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
      this.button9.DrawWhenDisabled = true;
      this.button9.EndColor = System.Drawing.Color.Empty;
      this.button9.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
      this.button9.IndicateSelectedButton = false;
      this.button9.LightColorFactor = 0.75D;
      this.button9.Location = new System.Drawing.Point(200, 135);
      this.button9.Name = "button9";
      this.button9.NumberOfSteps = 1;
      this.button9.RoundedEdgePercent = 20D;
      this.button9.Size = new System.Drawing.Size(65, 65);
      this.button9.StartColor = System.Drawing.Color.Empty;
      this.button9.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
      this.button9.TabIndex = 8;
      this.button9.Text = "9";
      this.button9.TextColorDisabled = System.Drawing.Color.Gray;
      this.button9.TextTop = null;
      this.button9.UseVisualStyleBackColor = false;
      this.button9.Click += new System.EventHandler(this.button_Click);
      // 
      // buttonCancel
      // 
      this.buttonCancel.ActualBackColor = System.Drawing.Color.Empty;
      this.buttonCancel.BackColor = System.Drawing.Color.Silver;
      this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
      this.buttonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
      this.buttonCancel.BorderColor = System.Drawing.Color.Empty;
      this.buttonCancel.ButtonImage = null;
      this.buttonCancel.CornerRadius = 6;
      this.buttonCancel.DarkColorFactor = 0.25D;
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
      this.buttonCancel.DrawWhenDisabled = true;
      this.buttonCancel.EndColor = System.Drawing.Color.Empty;
      this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.buttonCancel.ImageKey = "(none)";
      this.buttonCancel.IndicateSelectedButton = false;
      this.buttonCancel.LightColorFactor = 0.75D;
      this.buttonCancel.Location = new System.Drawing.Point(200, 276);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.NumberOfSteps = 1;
      this.buttonCancel.RoundedEdgePercent = 20D;
      this.buttonCancel.Size = new System.Drawing.Size(105, 45);
      this.buttonCancel.StartColor = System.Drawing.Color.Empty;
      this.buttonCancel.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
      this.buttonCancel.TabIndex = 40;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.TextColorDisabled = System.Drawing.Color.Gray;
      this.buttonCancel.TextTop = null;
      this.buttonCancel.UseVisualStyleBackColor = false;
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // _zeroBtn
      // 
      this._zeroBtn.ActualBackColor = System.Drawing.Color.Empty;
      this._zeroBtn.BackColor = System.Drawing.Color.Silver;
      this._zeroBtn.BorderColor = System.Drawing.Color.Empty;
      this._zeroBtn.ButtonImage = null;
      this._zeroBtn.CornerRadius = 6;
      this._zeroBtn.DarkColorFactor = 0.25D;
      this._zeroBtn.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
      this._zeroBtn.DrawWhenDisabled = true;
      this._zeroBtn.EndColor = System.Drawing.Color.Empty;
      this._zeroBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
      this._zeroBtn.IndicateSelectedButton = false;
      this._zeroBtn.LightColorFactor = 0.75D;
      this._zeroBtn.Location = new System.Drawing.Point(129, 201);
      this._zeroBtn.Name = "button0";
      this._zeroBtn.NumberOfSteps = 1;
      this._zeroBtn.RoundedEdgePercent = 20D;
      this._zeroBtn.Size = new System.Drawing.Size(65, 65);
      this._zeroBtn.StartColor = System.Drawing.Color.Empty;
      this._zeroBtn.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
      this._zeroBtn.TabIndex = 15;
      this._zeroBtn.Text = "0";
      this._zeroBtn.TextColorDisabled = System.Drawing.Color.Gray;
      this._zeroBtn.TextTop = null;
      this._zeroBtn.UseVisualStyleBackColor = false;
      this._zeroBtn.Click += new System.EventHandler(this.button_Click);
      // 
      // _message3Label
      // 
      this._message3Label.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right));
      this._message3Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._message3Label.Location = new System.Drawing.Point(0, 102);
      this._message3Label.Name = "lblMessage3";
      this._message3Label.Size = new System.Drawing.Size(762, 24);
      this._message3Label.TabIndex = 56;
      this._message3Label.Text = "Dialog Message";
      this._message3Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // _message2Label
      // 
      this._message2Label.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right));
      this._message2Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._message2Label.Location = new System.Drawing.Point(0, 77);
      this._message2Label.Name = "lblMessage2";
      this._message2Label.Size = new System.Drawing.Size(762, 24);
      this._message2Label.TabIndex = 55;
      this._message2Label.Text = "Dialog Message";
      this._message2Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // _value1Label
      // 
      this._value1Label.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._value1Label.BackColor = System.Drawing.Color.Transparent;
      this._value1Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._value1Label.Location = new System.Drawing.Point(393, 139);
      this._value1Label.Name = "lblValue1";
      this._value1Label.Size = new System.Drawing.Size(357, 18);
      this._value1Label.TabIndex = 54;
      this._value1Label.Text = "Value 1";
      this._value1Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _label1
      // 
      this._label1.BackColor = System.Drawing.Color.Transparent;
      this._label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._label1.Location = new System.Drawing.Point(13, 139);
      this._label1.Name = "lblLabel1";
      this._label1.Size = new System.Drawing.Size(357, 18);
      this._label1.TabIndex = 53;
      this._label1.Text = "Label 1";
      this._label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // _message1Label
      // 
      this._message1Label.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right));
      this._message1Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._message1Label.Location = new System.Drawing.Point(0, 52);
      this._message1Label.Name = "lblMessage1";
      this._message1Label.Size = new System.Drawing.Size(762, 24);
      this._message1Label.TabIndex = 52;
      this._message1Label.Text = "Dialog Message";
      this._message1Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // MobileIdNumberPad
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.ClientSize = new System.Drawing.Size(798, 598);
      this.Controls.Add(this._groupBox1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Name = "MobileIdNumberPad";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.VisibleChanged += new System.EventHandler(this.MobileIdNumberPad_VisibleChanged);
      this._groupBox1.ResumeLayout(false);
      this._padContainer.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #region Windows Form Designer generated code (1)

    private System.ComponentModel.IContainer components = null;

    private FancyButton.AlohaFancyButton _clearBtn;
    private FancyButton.AlohaFancyButton _okBtn;
    private FancyButton.AlohaFancyButton _zeroBtn;
    private FancyButton.AlohaFancyButton button1;
    private FancyButton.AlohaFancyButton button2;
    private FancyButton.AlohaFancyButton button3;
    private FancyButton.AlohaFancyButton button4;
    private FancyButton.AlohaFancyButton button5;
    private FancyButton.AlohaFancyButton button6;
    private FancyButton.AlohaFancyButton button7;
    private FancyButton.AlohaFancyButton button8;
    private FancyButton.AlohaFancyButton button9;
    private FancyButton.AlohaFancyButton buttonBackspace;
    private RoundedGroupBox _groupBox1;
    private System.Windows.Forms.Panel _padContainer;

    private FancyButton.AlohaFancyButton buttonCancel;

    private System.Windows.Forms.Label _label1;

    private System.Windows.Forms.Label _message1Label;
    private System.Windows.Forms.Label _message2Label;
    private System.Windows.Forms.Label _message3Label;

    private System.Windows.Forms.Label _value1Label;

    #endregion Windows Form Designer generated code

    #region SybeDorInputDialog Members

    /// <summary>
    /// Explicit interface members forward to the form's own Tag and DialogResult.
    /// </summary>
    object SybeDorInputDialog.Tag {
      get { return Tag; }
      set { Tag = value; }
    }

    DialogResult SybeDorInputDialog.DialogResult => DialogResult;

    #endregion
  }
}
