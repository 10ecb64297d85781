/*
 * Implements an on-screen keyboard that uses its own Text property as the typed buffer. All
 * character keys share one handler that appends the key's visible caption, so the ".COM" key adds
 * four characters in one press. Space, BackSpace and Clear have their own handlers: they append a
 * blank, drop the last character, or empty the buffer. Every handler ends by raising the control's
 * Click, so a host can read Text after each press. Clear also raises ClearClicked before that
 * Click.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
 
namespace RalreTia
{
 public class Keyboard_Symbols : UserControl
 {
  public Keyboard_Symbols()
  {
   InitializeComponent();
   // Starts with an empty buffer once all keys have been built and wired.
   ClearText();
  }

  /// <summary>
  /// Created on first access by ButtonProperties, which passes this control to it.
  /// </summary>
  private FancyButtonProperties buttonProperties;

  /// <summary>Display settings applied to every key of this keyboard.</summary>
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  public FancyButtonProperties ButtonProperties { get { return buttonProperties ?? (buttonProperties = new FancyButtonProperties(this)); } }

  /// <summary>
  /// Empties the buffer and skips the assignment when Text is already empty. Both the constructor
  /// and the Clear key use it.
  /// </summary>
  public void ClearText()
  {
   if(Text != string.Empty)
   {
    Text = string.Empty;
   }
  }

  #region Code

  /// <summary>
  /// Shared by every character key. It appends the pressed key's caption, so with Text "AB",
  /// pressing the "1" key gives "AB1".
  /// </summary>
  private void button_Click(object sender, EventArgs e)
  {
   // The cast needs the sender to be a Control, which holds for each wiring in
   // InitializeComponent.
   Control button = (Control) sender;
   Text += button.Text;
   // Raised after Text has changed, so Click subscribers see the updated buffer.
   OnClick(e);
  }

  #endregion
  #region Designer
  public event EventHandler ClearClicked;

  void ClearText_Click(object sender, EventArgs e)
  {
   // Clearing comes first, so ClearClicked and Click handlers both see an empty Text. ClearClicked
   // receives the key as sender, while Click comes from this control.
   ClearText();
   if (ClearClicked!=null)
    ClearClicked(sender, e);
   OnClick(e);
  }

  private void buttonSpace_Click(object sender, EventArgs e)
  {
   Text += " ";
   OnClick(e);
  }

  private void buttonBackspace_Click(object sender, EventArgs e)
  {
   // This guard stops Substring from getting a length of -1. "AB" becomes "A", and an empty buffer
   // stays empty while Click is still raised.
   if(Text.Length > 0)
   {
    Text = Text.Substring(0, Text.Length - 1);
   }
   OnClick(e);
  }

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
   // The container is disposed only on an explicit Dispose call. base.Dispose then disposes the
   // child key controls.
   if(disposing && (components != null))
   {
        components.Dispose();
   }
   base.Dispose(disposing);
  }

  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent() {
          this.btnDotCom = new FancyButton.AlohaFancyButton();
          this.buttonBraceR = new FancyButton.AlohaFancyButton();
          this.buttonBraceL = new FancyButton.AlohaFancyButton();
          this.buttonBackspace = new FancyButton.AlohaFancyButton();
          this.buttonSpace = new FancyButton.AlohaFancyButton();
          this.buttonClear = new FancyButton.AlohaFancyButton();
          this.buttonM = new FancyButton.AlohaFancyButton();
          this.buttonN = new FancyButton.AlohaFancyButton();
          this.buttonB = new FancyButton.AlohaFancyButton();
          this.buttonV = new FancyButton.AlohaFancyButton();
          this.buttonC = new FancyButton.AlohaFancyButton();
          this.buttonX = new FancyButton.AlohaFancyButton();
          this.buttonZ = new FancyButton.AlohaFancyButton();
          this.buttonL = new FancyButton.AlohaFancyButton();
          this.buttonK = new FancyButton.AlohaFancyButton();
          this.buttonJ = new FancyButton.AlohaFancyButton();
          this.buttonH = new FancyButton.AlohaFancyButton();
          this.buttonG = new FancyButton.AlohaFancyButton();
          this.buttonF = new FancyButton.AlohaFancyButton();
          this.buttonD = new FancyButton.AlohaFancyButton();
          this.buttonS = new FancyButton.AlohaFancyButton();
          this.buttonA = new FancyButton.AlohaFancyButton();
          this.buttonP = new FancyButton.AlohaFancyButton();
          this.buttonO = new FancyButton.AlohaFancyButton();
          this.buttonI = new FancyButton.AlohaFancyButton();
          this.buttonU = new FancyButton.AlohaFancyButton();
          this.buttonY = new FancyButton.AlohaFancyButton();
          this.buttonT = new FancyButton.AlohaFancyButton();
          this.buttonR = new FancyButton.AlohaFancyButton();
          this.buttonE = new FancyButton.AlohaFancyButton();
          this.buttonW = new FancyButton.AlohaFancyButton();
          this.buttonQ = new FancyButton.AlohaFancyButton();
          this.buttonAccent = new FancyButton.AlohaFancyButton();
          this.button1 = new FancyButton.AlohaFancyButton();
          this.button2 = new FancyButton.AlohaFancyButton();
          this.button3 = new FancyButton.AlohaFancyButton();
          this.button4 = new FancyButton.AlohaFancyButton();
          this.button5 = new FancyButton.AlohaFancyButton();
          this.button6 = new FancyButton.AlohaFancyButton();
          this.button7 = new FancyButton.AlohaFancyButton();
          this.button8 = new FancyButton.AlohaFancyButton();
          this.button9 = new FancyButton.AlohaFancyButton();
          this.button0 = new FancyButton.AlohaFancyButton();
          this.buttonMinus = new FancyButton.AlohaFancyButton();
          this.buttonEq = new FancyButton.AlohaFancyButton();
          this.alohaFancyButton16 = new FancyButton.AlohaFancyButton();
          this.buttonSemi = new FancyButton.AlohaFancyButton();
          this.buttonQuote = new FancyButton.AlohaFancyButton();
          this.buttonComma = new FancyButton.AlohaFancyButton();
          this.buttonDot = new FancyButton.AlohaFancyButton();
          this.buttonTilde = new FancyButton.AlohaFancyButton();
          this.buttonExclamation = new FancyButton.AlohaFancyButton();
          this.buttonAtSign = new FancyButton.AlohaFancyButton();
          this.buttonNumberSign = new FancyButton.AlohaFancyButton();
          this.buttonDollarSign = new FancyButton.AlohaFancyButton();
          this.buttonPercent = new FancyButton.AlohaFancyButton();
          this.buttonCaret = new FancyButton.AlohaFancyButton();
          this.buttonAmpersand = new FancyButton.AlohaFancyButton();
          this.buttonAsterisk = new FancyButton.AlohaFancyButton();
          this.buttonLParentheses = new FancyButton.AlohaFancyButton();
          this.buttonRParentheses = new FancyButton.AlohaFancyButton();
          this.buttonUnderscore = new FancyButton.AlohaFancyButton();
          this.buttonPlus = new FancyButton.AlohaFancyButton();
          this.buttonLessThan = new FancyButton.AlohaFancyButton();
          this.buttonGreaterThan = new FancyButton.AlohaFancyButton();
          this.buttonSlash = new FancyButton.AlohaFancyButton();
          this.buttonQuestionMark = new FancyButton.AlohaFancyButton();
          this.buttonColon = new FancyButton.AlohaFancyButton();
          this.buttonDoubleQuote = new FancyButton.AlohaFancyButton();
          this.SuspendLayout();
          // 
          // btnDotCom
          // 
          this.btnDotCom.ActualBackColor = Color.Empty;
          this.btnDotCom.BackColor = SystemColors.ControlLight;
          this.btnDotCom.BorderColor = Color.Empty;
          this.btnDotCom.ButtonImage = null;
          this.btnDotCom.CornerRadius = 20;
          this.btnDotCom.DarkColorFactor = 0.25;
          this.btnDotCom.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.btnDotCom.DrawWhenDisabled = true;
          this.btnDotCom.EndColor = Color.Empty;
          this.btnDotCom.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.btnDotCom.IndicateSelectedButton = false;
          this.btnDotCom.LightColorFactor = 0.75;
          this.btnDotCom.Location = new Point(6, 250);
          this.btnDotCom.Name = "btnDotCom";
          this.btnDotCom.NumberOfSteps = 1;
          this.btnDotCom.RoundedEdgePercent = 20;
          this.btnDotCom.Size = new Size(86, 45);
          this.btnDotCom.StartColor = Color.Empty;
          this.btnDotCom.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.btnDotCom.TabIndex = 137;
          this.btnDotCom.Tag = "A";
          this.btnDotCom.Text = ".COM";
          this.btnDotCom.TextColorDisabled = Color.Gray;
          this.btnDotCom.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.btnDotCom.TextTop = null;
          this.btnDotCom.UseMnemonic = false;
          this.btnDotCom.UseVisualStyleBackColor = false;
          this.btnDotCom.Click += new EventHandler(this.button_Click);
          // 
          // buttonBraceR
          // 
          this.buttonBraceR.ActualBackColor = Color.Empty;
          this.buttonBraceR.BackColor = SystemColors.ControlLight;
          this.buttonBraceR.BorderColor = Color.Empty;
          this.buttonBraceR.ButtonImage = null;
          this.buttonBraceR.CornerRadius = 20;
          this.buttonBraceR.DarkColorFactor = 0.25;
          this.buttonBraceR.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonBraceR.DrawWhenDisabled = true;
          this.buttonBraceR.EndColor = Color.Empty;
          this.buttonBraceR.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonBraceR.IndicateSelectedButton = false;
          this.buttonBraceR.LightColorFactor = 0.75;
          this.buttonBraceR.Location = new Point(56, 150);
          this.buttonBraceR.Name = "buttonBraceR";
          this.buttonBraceR.NumberOfSteps = 1;
          this.buttonBraceR.RoundedEdgePercent = 20;
          this.buttonBraceR.Size = new Size(45, 45);
          this.buttonBraceR.StartColor = Color.Empty;
          this.buttonBraceR.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonBraceR.TabIndex = 97;
          this.buttonBraceR.Tag = "}";
          this.buttonBraceR.Text = "]";
          this.buttonBraceR.TextColorDisabled = Color.Gray;
          this.buttonBraceR.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonBraceR.TextTop = null;
          this.buttonBraceR.UseVisualStyleBackColor = false;
          this.buttonBraceR.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonBraceL
          // 
          this.buttonBraceL.ActualBackColor = Color.Empty;
          this.buttonBraceL.BackColor = SystemColors.ControlLight;
          this.buttonBraceL.BorderColor = Color.Empty;
          this.buttonBraceL.ButtonImage = null;
          this.buttonBraceL.CornerRadius = 20;
          this.buttonBraceL.DarkColorFactor = 0.25;
          this.buttonBraceL.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonBraceL.DrawWhenDisabled = true;
          this.buttonBraceL.EndColor = Color.Empty;
          this.buttonBraceL.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonBraceL.IndicateSelectedButton = false;
          this.buttonBraceL.LightColorFactor = 0.75;
          this.buttonBraceL.Location = new Point(6, 150);
          this.buttonBraceL.Name = "buttonBraceL";
          this.buttonBraceL.NumberOfSteps = 1;
          this.buttonBraceL.RoundedEdgePercent = 20;
          this.buttonBraceL.Size = new Size(45, 45);
          this.buttonBraceL.StartColor = Color.Empty;
          this.buttonBraceL.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonBraceL.TabIndex = 96;
          this.buttonBraceL.Tag = "{";
          this.buttonBraceL.Text = "[";
          this.buttonBraceL.TextColorDisabled = Color.Gray;
          this.buttonBraceL.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonBraceL.TextTop = null;
          this.buttonBraceL.UseVisualStyleBackColor = false;
          this.buttonBraceL.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonBackspace
          // 
          this.buttonBackspace.ActualBackColor = Color.Empty;
          this.buttonBackspace.BackColor = SystemColors.ControlLight;
          this.buttonBackspace.BorderColor = Color.Empty;
          this.buttonBackspace.ButtonImage = null;
          this.buttonBackspace.CornerRadius = 20;
          this.buttonBackspace.DarkColorFactor = 0.25;
          this.buttonBackspace.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonBackspace.DrawWhenDisabled = true;
          this.buttonBackspace.EndColor = Color.Empty;
          this.buttonBackspace.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonBackspace.IndicateSelectedButton = false;
          this.buttonBackspace.LightColorFactor = 0.75;
          this.buttonBackspace.Location = new Point(520, 250);
          this.buttonBackspace.Name = "buttonBackspace";
          this.buttonBackspace.NumberOfSteps = 1;
          this.buttonBackspace.RoundedEdgePercent = 20;
          this.buttonBackspace.Size = new Size(124, 45);
          this.buttonBackspace.StartColor = Color.Empty;
          this.buttonBackspace.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonBackspace.TabIndex = 123;
          this.buttonBackspace.Text = "BackSpace";
          this.buttonBackspace.TextColorDisabled = Color.Gray;
          this.buttonBackspace.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonBackspace.TextTop = null;
          this.buttonBackspace.UseMnemonic = false;
          this.buttonBackspace.UseVisualStyleBackColor = false;
          this.buttonBackspace.Click += new System.EventHandler(this.buttonBackspace_Click);
          // 
          // buttonSpace
          // 
          this.buttonSpace.ActualBackColor = Color.Empty;
          this.buttonSpace.BackColor = SystemColors.ControlLight;
          this.buttonSpace.BorderColor = Color.Empty;
          this.buttonSpace.ButtonImage = null;
          this.buttonSpace.CornerRadius = 20;
          this.buttonSpace.DarkColorFactor = 0.25;
          this.buttonSpace.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonSpace.DrawWhenDisabled = true;
          this.buttonSpace.EndColor = Color.Empty;
          this.buttonSpace.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonSpace.IndicateSelectedButton = false;
          this.buttonSpace.LightColorFactor = 0.75;
          this.buttonSpace.Location = new Point(222, 250);
          this.buttonSpace.Margin = new Padding(0);
          this.buttonSpace.Name = "buttonSpace";
          this.buttonSpace.NumberOfSteps = 1;
          this.buttonSpace.RoundedEdgePercent = 20;
          this.buttonSpace.Size = new Size(293, 45);
          this.buttonSpace.StartColor = Color.Empty;
          this.buttonSpace.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonSpace.TabIndex = 122;
          this.buttonSpace.Text = "Space";
          this.buttonSpace.TextColorDisabled = Color.Gray;
          this.buttonSpace.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonSpace.TextTop = null;
          this.buttonSpace.UseMnemonic = false;
          this.buttonSpace.UseVisualStyleBackColor = false;
          this.buttonSpace.Click += new System.EventHandler(this.buttonSpace_Click);
          // 
          // buttonClear
          // 
          this.buttonClear.ActualBackColor = Color.Empty;
          this.buttonClear.BackColor = SystemColors.ControlLight;
          this.buttonClear.BackgroundImageLayout = ImageLayout.None;
          this.buttonClear.BorderColor = Color.Empty;
          this.buttonClear.ButtonImage = null;
          this.buttonClear.CornerRadius = 20;
          this.buttonClear.DarkColorFactor = 0.25;
          this.buttonClear.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonClear.DrawWhenDisabled = true;
          this.buttonClear.EndColor = Color.Empty;
          this.buttonClear.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonClear.IndicateSelectedButton = false;
          this.buttonClear.LightColorFactor = 0.75;
          this.buttonClear.Location = new Point(97, 250);
          this.buttonClear.Name = "buttonClear";
          this.buttonClear.NumberOfSteps = 1;
          this.buttonClear.RoundedEdgePercent = 20;
          this.buttonClear.Size = new Size(120, 45);
          this.buttonClear.StartColor = Color.Empty;
          this.buttonClear.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonClear.TabIndex = 121;
          this.buttonClear.Text = "Clear";
          this.buttonClear.TextColorDisabled = Color.Gray;
          this.buttonClear.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonClear.TextTop = null;
          this.buttonClear.UseMnemonic = false;
          this.buttonClear.UseVisualStyleBackColor = false;
          this.buttonClear.Click += new System.EventHandler(this.ClearText_Click);
          // 
          // buttonM
          // 
          this.buttonM.ActualBackColor = Color.Empty;
          this.buttonM.BackColor = SystemColors.ControlLight;
          this.buttonM.BorderColor = Color.Empty;
          this.buttonM.ButtonImage = null;
          this.buttonM.CornerRadius = 20;
          this.buttonM.DarkColorFactor = 0.25;
          this.buttonM.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonM.DrawWhenDisabled = true;
          this.buttonM.EndColor = Color.Empty;
          this.buttonM.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonM.IndicateSelectedButton = false;
          this.buttonM.LightColorFactor = 0.75;
          this.buttonM.Location = new Point(428, 200);
          this.buttonM.Name = "buttonM";
          this.buttonM.NumberOfSteps = 1;
          this.buttonM.RoundedEdgePercent = 20;
          this.buttonM.Size = new Size(45, 45);
          this.buttonM.StartColor = Color.Empty;
          this.buttonM.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonM.TabIndex = 115;
          this.buttonM.Tag = "M";
          this.buttonM.Text = "M";
          this.buttonM.TextColorDisabled = Color.Gray;
          this.buttonM.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonM.TextTop = null;
          this.buttonM.UseVisualStyleBackColor = false;
          this.buttonM.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonN
          // 
          this.buttonN.ActualBackColor = Color.Empty;
          this.buttonN.BackColor = SystemColors.ControlLight;
          this.buttonN.BorderColor = Color.Empty;
          this.buttonN.ButtonImage = null;
          this.buttonN.CornerRadius = 20;
          this.buttonN.DarkColorFactor = 0.25;
          this.buttonN.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonN.DrawWhenDisabled = true;
          this.buttonN.EndColor = Color.Empty;
          this.buttonN.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonN.IndicateSelectedButton = false;
          this.buttonN.LightColorFactor = 0.75;
          this.buttonN.Location = new Point(378, 200);
          this.buttonN.Name = "buttonN";
          this.buttonN.NumberOfSteps = 1;
          this.buttonN.RoundedEdgePercent = 20;
          this.buttonN.Size = new Size(45, 45);
          this.buttonN.StartColor = Color.Empty;
          this.buttonN.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonN.TabIndex = 114;
          this.buttonN.Tag = "N";
          this.buttonN.Text = "N";
          this.buttonN.TextColorDisabled = Color.Gray;
          this.buttonN.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonN.TextTop = null;
          this.buttonN.UseVisualStyleBackColor = false;
          this.buttonN.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonB
          // 
          this.buttonB.ActualBackColor = Color.Empty;
          this.buttonB.BackColor = SystemColors.ControlLight;
          this.buttonB.BorderColor = Color.Empty;
          this.buttonB.ButtonImage = null;
          this.buttonB.CornerRadius = 20;
          this.buttonB.DarkColorFactor = 0.25;
          this.buttonB.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonB.DrawWhenDisabled = true;
          this.buttonB.EndColor = Color.Empty;
          this.buttonB.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonB.IndicateSelectedButton = false;
          this.buttonB.LightColorFactor = 0.75;
          this.buttonB.Location = new Point(328, 200);
          this.buttonB.Name = "buttonB";
          this.buttonB.NumberOfSteps = 1;
          this.buttonB.RoundedEdgePercent = 20;
          this.buttonB.Size = new Size(45, 45);
          this.buttonB.StartColor = Color.Empty;
          this.buttonB.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonB.TabIndex = 113;
          this.buttonB.Tag = "B";
          this.buttonB.Text = "B";
          this.buttonB.TextColorDisabled = Color.Gray;
          this.buttonB.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonB.TextTop = null;
          this.buttonB.UseVisualStyleBackColor = false;
          this.buttonB.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonV
          // 
          this.buttonV.ActualBackColor = Color.Empty;
          this.buttonV.BackColor = SystemColors.ControlLight;
          this.buttonV.BorderColor = Color.Empty;
          this.buttonV.ButtonImage = null;
          this.buttonV.CornerRadius = 20;
          this.buttonV.DarkColorFactor = 0.25;
          this.buttonV.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonV.DrawWhenDisabled = true;
          this.buttonV.EndColor = Color.Empty;
          this.buttonV.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonV.IndicateSelectedButton = false;
          this.buttonV.LightColorFactor = 0.75;
          this.buttonV.Location = new Point(278, 200);
          this.buttonV.Name = "buttonV";
          this.buttonV.NumberOfSteps = 1;
          this.buttonV.RoundedEdgePercent = 20;
          this.buttonV.Size = new Size(45, 45);
          this.buttonV.StartColor = Color.Empty;
          this.buttonV.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonV.TabIndex = 112;
          this.buttonV.Tag = "V";
          this.buttonV.Text = "V";
          this.buttonV.TextColorDisabled = Color.Gray;
          this.buttonV.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonV.TextTop = null;
          this.buttonV.UseVisualStyleBackColor = false;
          this.buttonV.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonC
          // 
          this.buttonC.ActualBackColor = Color.Empty;
          this.buttonC.BackColor = SystemColors.ControlLight;
          this.buttonC.BorderColor = Color.Empty;
          this.buttonC.ButtonImage = null;
          this.buttonC.CornerRadius = 20;
          this.buttonC.DarkColorFactor = 0.25;
          this.buttonC.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonC.DrawWhenDisabled = true;
          this.buttonC.EndColor = Color.Empty;
          this.buttonC.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonC.IndicateSelectedButton = false;
          this.buttonC.LightColorFactor = 0.75;
          this.buttonC.Location = new Point(228, 200);
          this.buttonC.Name = "buttonC";
          this.buttonC.NumberOfSteps = 1;
          this.buttonC.RoundedEdgePercent = 20;
          this.buttonC.Size = new Size(45, 45);
          this.buttonC.StartColor = Color.Empty;
          this.buttonC.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonC.TabIndex = 111;
          this.buttonC.Tag = "C";
          this.buttonC.Text = "C";
          this.buttonC.TextColorDisabled = Color.Gray;
          this.buttonC.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonC.TextTop = null;
          this.buttonC.UseVisualStyleBackColor = false;
          this.buttonC.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonX
          // 
          this.buttonX.ActualBackColor = Color.Empty;
          this.buttonX.BackColor = SystemColors.ControlLight;
          this.buttonX.BorderColor = Color.Empty;
          this.buttonX.ButtonImage = null;
          this.buttonX.CornerRadius = 20;
          this.buttonX.DarkColorFactor = 0.25;
          this.buttonX.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonX.DrawWhenDisabled = true;
          this.buttonX.EndColor = Color.Empty;
          this.buttonX.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonX.IndicateSelectedButton = false;
          this.buttonX.LightColorFactor = 0.75;
          this.buttonX.Location = new Point(178, 200);
          this.buttonX.Name = "buttonX";
          this.buttonX.NumberOfSteps = 1;
          this.buttonX.RoundedEdgePercent = 20;
          this.buttonX.Size = new Size(45, 45);
          this.buttonX.StartColor = Color.Empty;
          this.buttonX.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonX.TabIndex = 110;
          this.buttonX.Tag = "X";
          this.buttonX.Text = "X";
          this.buttonX.TextColorDisabled = Color.Gray;
          this.buttonX.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonX.TextTop = null;
          this.buttonX.UseVisualStyleBackColor = false;
          this.buttonX.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonZ
          // 
          this.buttonZ.ActualBackColor = Color.Empty;
          this.buttonZ.BackColor = SystemColors.ControlLight;
          this.buttonZ.BorderColor = Color.Empty;
          this.buttonZ.ButtonImage = null;
          this.buttonZ.CornerRadius = 20;
          this.buttonZ.DarkColorFactor = 0.25;
          this.buttonZ.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonZ.DrawWhenDisabled = true;
          this.buttonZ.EndColor = Color.Empty;
          this.buttonZ.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonZ.IndicateSelectedButton = false;
          this.buttonZ.LightColorFactor = 0.75;
          this.buttonZ.Location = new Point(128, 200);
          this.buttonZ.Name = "buttonZ";
          this.buttonZ.NumberOfSteps = 1;
          this.buttonZ.RoundedEdgePercent = 20;
          this.buttonZ.Size = new Size(45, 45);
          this.buttonZ.StartColor = Color.Empty;
          this.buttonZ.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonZ.TabIndex = 109;
          this.buttonZ.Tag = "Z";
          this.buttonZ.Text = "Z";
          this.buttonZ.TextColorDisabled = Color.Gray;
          this.buttonZ.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonZ.TextTop = null;
          this.buttonZ.UseVisualStyleBackColor = false;
          this.buttonZ.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonL
          // 
          this.buttonL.ActualBackColor = Color.Empty;
          this.buttonL.BackColor = SystemColors.ControlLight;
          this.buttonL.BorderColor = Color.Empty;
          this.buttonL.ButtonImage = null;
          this.buttonL.CornerRadius = 20;
          this.buttonL.DarkColorFactor = 0.25;
          this.buttonL.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonL.DrawWhenDisabled = true;
          this.buttonL.EndColor = Color.Empty;
          this.buttonL.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonL.IndicateSelectedButton = false;
          this.buttonL.LightColorFactor = 0.75;
          this.buttonL.Location = new Point(506, 150);
          this.buttonL.Name = "buttonL";
          this.buttonL.NumberOfSteps = 1;
          this.buttonL.RoundedEdgePercent = 20;
          this.buttonL.Size = new Size(45, 45);
          this.buttonL.StartColor = Color.Empty;
          this.buttonL.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonL.TabIndex = 106;
          this.buttonL.Tag = "L";
          this.buttonL.Text = "L";
          this.buttonL.TextColorDisabled = Color.Gray;
          this.buttonL.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonL.TextTop = null;
          this.buttonL.UseVisualStyleBackColor = false;
          this.buttonL.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonK
          // 
          this.buttonK.ActualBackColor = Color.Empty;
          this.buttonK.BackColor = SystemColors.ControlLight;
          this.buttonK.BorderColor = Color.Empty;
          this.buttonK.ButtonImage = null;
          this.buttonK.CornerRadius = 20;
          this.buttonK.DarkColorFactor = 0.25;
          this.buttonK.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonK.DrawWhenDisabled = true;
          this.buttonK.EndColor = Color.Empty;
          this.buttonK.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonK.IndicateSelectedButton = false;
          this.buttonK.LightColorFactor = 0.75;
          this.buttonK.Location = new Point(456, 150);
          this.buttonK.Name = "buttonK";
          this.buttonK.NumberOfSteps = 1;
          this.buttonK.RoundedEdgePercent = 20;
          this.buttonK.Size = new Size(45, 45);
          this.buttonK.StartColor = Color.Empty;
          this.buttonK.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonK.TabIndex = 105;
          this.buttonK.Tag = "K";
          this.buttonK.Text = "K";
          this.buttonK.TextColorDisabled = Color.Gray;
          this.buttonK.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonK.TextTop = null;
          this.buttonK.UseVisualStyleBackColor = false;
          this.buttonK.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonJ
          // 
          this.buttonJ.ActualBackColor = Color.Empty;
          this.buttonJ.BackColor = SystemColors.ControlLight;
          this.buttonJ.BorderColor = Color.Empty;
          this.buttonJ.ButtonImage = null;
          this.buttonJ.CornerRadius = 20;
          this.buttonJ.DarkColorFactor = 0.25;
          this.buttonJ.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonJ.DrawWhenDisabled = true;
          this.buttonJ.EndColor = Color.Empty;
          this.buttonJ.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonJ.IndicateSelectedButton = false;
          this.buttonJ.LightColorFactor = 0.75;
          this.buttonJ.Location = new Point(406, 150);
          this.buttonJ.Name = "buttonJ";
          this.buttonJ.NumberOfSteps = 1;
          this.buttonJ.RoundedEdgePercent = 20;
          this.buttonJ.Size = new Size(45, 45);
          this.buttonJ.StartColor = Color.Empty;
          this.buttonJ.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonJ.TabIndex = 104;
          this.buttonJ.Tag = "J";
          this.buttonJ.Text = "J";
          this.buttonJ.TextColorDisabled = Color.Gray;
          this.buttonJ.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonJ.TextTop = null;
          this.buttonJ.UseVisualStyleBackColor = false;
          this.buttonJ.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonH
          // 
          this.buttonH.ActualBackColor = Color.Empty;
          this.buttonH.BackColor = SystemColors.ControlLight;
          this.buttonH.BorderColor = Color.Empty;
          this.buttonH.ButtonImage = null;
          this.buttonH.CornerRadius = 20;
          this.buttonH.DarkColorFactor = 0.25;
          this.buttonH.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonH.DrawWhenDisabled = true;
          this.buttonH.EndColor = Color.Empty;
          this.buttonH.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonH.IndicateSelectedButton = false;
          this.buttonH.LightColorFactor = 0.75;
          this.buttonH.Location = new Point(356, 150);
          this.buttonH.Name = "buttonH";
          this.buttonH.NumberOfSteps = 1;
          this.buttonH.RoundedEdgePercent = 20;
          this.buttonH.Size = new Size(45, 45);
          this.buttonH.StartColor = Color.Empty;
          this.buttonH.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonH.TabIndex = 103;
          this.buttonH.Tag = "H";
          this.buttonH.Text = "H";
          this.buttonH.TextColorDisabled = Color.Gray;
          this.buttonH.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonH.TextTop = null;
          this.buttonH.UseVisualStyleBackColor = false;
          this.buttonH.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonG
          // 
          this.buttonG.ActualBackColor = Color.Empty;
          this.buttonG.BackColor = SystemColors.ControlLight;
          this.buttonG.BorderColor = Color.Empty;
          this.buttonG.ButtonImage = null;
          this.buttonG.CornerRadius = 20;
          this.buttonG.DarkColorFactor = 0.25;
          this.buttonG.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonG.DrawWhenDisabled = true;
          this.buttonG.EndColor = Color.Empty;
          this.buttonG.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonG.IndicateSelectedButton = false;
          this.buttonG.LightColorFactor = 0.75;
          this.buttonG.Location = new Point(306, 150);
          this.buttonG.Name = "buttonG";
          this.buttonG.NumberOfSteps = 1;
          this.buttonG.RoundedEdgePercent = 20;
          this.buttonG.Size = new Size(45, 45);
          this.buttonG.StartColor = Color.Empty;
          this.buttonG.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonG.TabIndex = 102;
          this.buttonG.Tag = "G";
          this.buttonG.Text = "G";
          this.buttonG.TextColorDisabled = Color.Gray;
          this.buttonG.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonG.TextTop = null;
          this.buttonG.UseVisualStyleBackColor = false;
          this.buttonG.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonF
          // 
          this.buttonF.ActualBackColor = Color.Empty;
          this.buttonF.BackColor = SystemColors.ControlLight;
          this.buttonF.BorderColor = Color.Empty;
          this.buttonF.ButtonImage = null;
          this.buttonF.CornerRadius = 20;
          this.buttonF.DarkColorFactor = 0.25;
          this.buttonF.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonF.DrawWhenDisabled = true;
          this.buttonF.EndColor = Color.Empty;
          this.buttonF.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonF.IndicateSelectedButton = false;
          this.buttonF.LightColorFactor = 0.75;
          this.buttonF.Location = new Point(256, 150);
          this.buttonF.Name = "buttonF";
          this.buttonF.NumberOfSteps = 1;
          this.buttonF.RoundedEdgePercent = 20;
          this.buttonF.Size = new Size(45, 45);
          this.buttonF.StartColor = Color.Empty;
          this.buttonF.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonF.TabIndex = 101;
          this.buttonF.Tag = "F";
          this.buttonF.Text = "F";
          this.buttonF.TextColorDisabled = Color.Gray;
          this.buttonF.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonF.TextTop = null;
          this.buttonF.UseVisualStyleBackColor = false;
          this.buttonF.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonD
          // 
          this.buttonD.ActualBackColor = Color.Empty;
          this.buttonD.BackColor = SystemColors.ControlLight;
          this.buttonD.BorderColor = Color.Empty;
          this.buttonD.ButtonImage = null;
          this.buttonD.CornerRadius = 20;
          this.buttonD.DarkColorFactor = 0.25;
          this.buttonD.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonD.DrawWhenDisabled = true;
          this.buttonD.EndColor = Color.Empty;
          this.buttonD.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonD.IndicateSelectedButton = false;
          this.buttonD.LightColorFactor = 0.75;
          this.buttonD.Location = new Point(206, 150);
          this.buttonD.Name = "buttonD";
          this.buttonD.NumberOfSteps = 1;
          this.buttonD.RoundedEdgePercent = 20;
          this.buttonD.Size = new Size(45, 45);
          this.buttonD.StartColor = Color.Empty;
          this.buttonD.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonD.TabIndex = 100;
          this.buttonD.Tag = "D";
          this.buttonD.Text = "D";
          this.buttonD.TextColorDisabled = Color.Gray;
          this.buttonD.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonD.TextTop = null;
          this.buttonD.UseVisualStyleBackColor = false;
          this.buttonD.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonS
          // 
          this.buttonS.ActualBackColor = Color.Empty;
          this.buttonS.BackColor = SystemColors.ControlLight;
          this.buttonS.BorderColor = Color.Empty;
          this.buttonS.ButtonImage = null;
          this.buttonS.CornerRadius = 20;
          this.buttonS.DarkColorFactor = 0.25;
          this.buttonS.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonS.DrawWhenDisabled = true;
          this.buttonS.EndColor = Color.Empty;
          this.buttonS.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonS.IndicateSelectedButton = false;
          this.buttonS.LightColorFactor = 0.75;
          this.buttonS.Location = new Point(156, 150);
          this.buttonS.Name = "buttonS";
          this.buttonS.NumberOfSteps = 1;
          this.buttonS.RoundedEdgePercent = 20;
          this.buttonS.Size = new Size(45, 45);
          this.buttonS.StartColor = Color.Empty;
          this.buttonS.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonS.TabIndex = 99;
          this.buttonS.Tag = "S";
          this.buttonS.Text = "S";
          this.buttonS.TextColorDisabled = Color.Gray;
          this.buttonS.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonS.TextTop = null;
          this.buttonS.UseVisualStyleBackColor = false;
          this.buttonS.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonA
          // 
          this.buttonA.ActualBackColor = Color.Empty;
          this.buttonA.BackColor = SystemColors.ControlLight;
          this.buttonA.BorderColor = Color.Empty;
          this.buttonA.ButtonImage = null;
          this.buttonA.CornerRadius = 20;
          this.buttonA.DarkColorFactor = 0.25;
          this.buttonA.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonA.DrawWhenDisabled = true;
          this.buttonA.EndColor = Color.Empty;
          this.buttonA.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonA.IndicateSelectedButton = false;
          this.buttonA.LightColorFactor = 0.75;
          this.buttonA.Location = new Point(106, 150);
          this.buttonA.Name = "buttonA";
          this.buttonA.NumberOfSteps = 1;
          this.buttonA.RoundedEdgePercent = 20;
          this.buttonA.Size = new Size(45, 45);
          this.buttonA.StartColor = Color.Empty;
          this.buttonA.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonA.TabIndex = 98;
          this.buttonA.Tag = "A";
          this.buttonA.Text = "A";
          this.buttonA.TextColorDisabled = Color.Gray;
          this.buttonA.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonA.TextTop = null;
          this.buttonA.UseVisualStyleBackColor = false;
          this.buttonA.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonP
          // 
          this.buttonP.ActualBackColor = Color.Empty;
          this.buttonP.BackColor = SystemColors.ControlLight;
          this.buttonP.BorderColor = Color.Empty;
          this.buttonP.ButtonImage = null;
          this.buttonP.CornerRadius = 20;
          this.buttonP.DarkColorFactor = 0.25;
          this.buttonP.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonP.DrawWhenDisabled = true;
          this.buttonP.EndColor = Color.Empty;
          this.buttonP.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonP.IndicateSelectedButton = false;
          this.buttonP.LightColorFactor = 0.75;
          this.buttonP.Location = new Point(528, 100);
          this.buttonP.Name = "buttonP";
          this.buttonP.NumberOfSteps = 1;
          this.buttonP.RoundedEdgePercent = 20;
          this.buttonP.Size = new Size(45, 45);
          this.buttonP.StartColor = Color.Empty;
          this.buttonP.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonP.TabIndex = 95;
          this.buttonP.Tag = "P";
          this.buttonP.Text = "P";
          this.buttonP.TextColorDisabled = Color.Gray;
          this.buttonP.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonP.TextTop = null;
          this.buttonP.UseVisualStyleBackColor = false;
          this.buttonP.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonO
          // 
          this.buttonO.ActualBackColor = Color.Empty;
          this.buttonO.BackColor = SystemColors.ControlLight;
          this.buttonO.BorderColor = Color.Empty;
          this.buttonO.ButtonImage = null;
          this.buttonO.CornerRadius = 20;
          this.buttonO.DarkColorFactor = 0.25;
          this.buttonO.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonO.DrawWhenDisabled = true;
          this.buttonO.EndColor = Color.Empty;
          this.buttonO.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonO.IndicateSelectedButton = false;
          this.buttonO.LightColorFactor = 0.75;
          this.buttonO.Location = new Point(478, 100);
          this.buttonO.Name = "buttonO";
          this.buttonO.NumberOfSteps = 1;
          this.buttonO.RoundedEdgePercent = 20;
          this.buttonO.Size = new Size(45, 45);
          this.buttonO.StartColor = Color.Empty;
          this.buttonO.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonO.TabIndex = 94;
          this.buttonO.Tag = "O";
          this.buttonO.Text = "O";
          this.buttonO.TextColorDisabled = Color.Gray;
          this.buttonO.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonO.TextTop = null;
          this.buttonO.UseVisualStyleBackColor = false;
          this.buttonO.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonI
          // 
          this.buttonI.ActualBackColor = Color.Empty;
          this.buttonI.BackColor = SystemColors.ControlLight;
          this.buttonI.BorderColor = Color.Empty;
          this.buttonI.ButtonImage = null;
          this.buttonI.CornerRadius = 20;
          this.buttonI.DarkColorFactor = 0.25;
          this.buttonI.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonI.DrawWhenDisabled = true;
          this.buttonI.EndColor = Color.Empty;
          this.buttonI.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonI.IndicateSelectedButton = false;
          this.buttonI.LightColorFactor = 0.75;
          this.buttonI.Location = new Point(428, 100);
          this.buttonI.Name = "buttonI";
          this.buttonI.NumberOfSteps = 1;
          this.buttonI.RoundedEdgePercent = 20;
          this.buttonI.Size = new Size(45, 45);
          this.buttonI.StartColor = Color.Empty;
          this.buttonI.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonI.TabIndex = 93;
          this.buttonI.Tag = "I";
          this.buttonI.Text = "I";
          this.buttonI.TextColorDisabled = Color.Gray;
          this.buttonI.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonI.TextTop = null;
          this.buttonI.UseVisualStyleBackColor = false;
          this.buttonI.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonU
          // 
          this.buttonU.ActualBackColor = Color.Empty;
          this.buttonU.BackColor = SystemColors.ControlLight;
          this.buttonU.BorderColor = Color.Empty;
          this.buttonU.ButtonImage = null;
          this.buttonU.CornerRadius = 20;
          this.buttonU.DarkColorFactor = 0.25;
          this.buttonU.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonU.DrawWhenDisabled = true;
          this.buttonU.EndColor = Color.Empty;
          this.buttonU.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonU.IndicateSelectedButton = false;
          this.buttonU.LightColorFactor = 0.75;
          this.buttonU.Location = new Point(378, 100);
          this.buttonU.Name = "buttonU";
          this.buttonU.NumberOfSteps = 1;
          this.buttonU.RoundedEdgePercent = 20;
          this.buttonU.Size = new Size(45, 45);
          this.buttonU.StartColor = Color.Empty;
          this.buttonU.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonU.TabIndex = 92;
          this.buttonU.Tag = "U";
          this.buttonU.Text = "U";
          this.buttonU.TextColorDisabled = Color.Gray;
          this.buttonU.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonU.TextTop = null;
          this.buttonU.UseVisualStyleBackColor = false;
          this.buttonU.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonY
          // 
          this.buttonY.ActualBackColor = Color.Empty;
          this.buttonY.BackColor = SystemColors.ControlLight;
          this.buttonY.BorderColor = Color.Empty;
          this.buttonY.ButtonImage = null;
          this.buttonY.CornerRadius = 20;
          this.buttonY.DarkColorFactor = 0.25;
          this.buttonY.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonY.DrawWhenDisabled = true;
          this.buttonY.EndColor = Color.Empty;
          this.buttonY.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonY.IndicateSelectedButton = false;
          this.buttonY.LightColorFactor = 0.75;
          this.buttonY.Location = new Point(328, 100);
          this.buttonY.Name = "buttonY";
          this.buttonY.NumberOfSteps = 1;
          this.buttonY.RoundedEdgePercent = 20;
          this.buttonY.Size = new Size(45, 45);
          this.buttonY.StartColor = Color.Empty;
          this.buttonY.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonY.TabIndex = 91;
          this.buttonY.Tag = "Y";
          this.buttonY.Text = "Y";
          this.buttonY.TextColorDisabled = Color.Gray;
          this.buttonY.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonY.TextTop = null;
          this.buttonY.UseVisualStyleBackColor = false;
          this.buttonY.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonT
          // 
          this.buttonT.ActualBackColor = Color.Empty;
          this.buttonT.BackColor = SystemColors.ControlLight;
          this.buttonT.BorderColor = Color.Empty;
          this.buttonT.ButtonImage = null;
          this.buttonT.CornerRadius = 20;
          this.buttonT.DarkColorFactor = 0.25;
          this.buttonT.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonT.DrawWhenDisabled = true;
          this.buttonT.EndColor = Color.Empty;
          this.buttonT.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonT.IndicateSelectedButton = false;
          this.buttonT.LightColorFactor = 0.75;
          this.buttonT.Location = new Point(278, 100);
          this.buttonT.Name = "buttonT";
          this.buttonT.NumberOfSteps = 1;
          this.buttonT.RoundedEdgePercent = 20;
          this.buttonT.Size = new Size(45, 45);
          this.buttonT.StartColor = Color.Empty;
          this.buttonT.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonT.TabIndex = 90;
          this.buttonT.Tag = "T";
          this.buttonT.Text = "T";
          this.buttonT.TextColorDisabled = Color.Gray;
          this.buttonT.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonT.TextTop = null;
          this.buttonT.UseVisualStyleBackColor = false;
          this.buttonT.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonR
          // 
          this.buttonR.ActualBackColor = Color.Empty;
          this.buttonR.BackColor = SystemColors.ControlLight;
          this.buttonR.BorderColor = Color.Empty;
          this.buttonR.ButtonImage = null;
          this.buttonR.CornerRadius = 20;
          this.buttonR.DarkColorFactor = 0.25;
          this.buttonR.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonR.DrawWhenDisabled = true;
          this.buttonR.EndColor = Color.Empty;
          this.buttonR.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonR.IndicateSelectedButton = false;
          this.buttonR.LightColorFactor = 0.75;
          this.buttonR.Location = new Point(228, 100);
          this.buttonR.Name = "buttonR";
          this.buttonR.NumberOfSteps = 1;
          this.buttonR.RoundedEdgePercent = 20;
          this.buttonR.Size = new Size(45, 45);
          this.buttonR.StartColor = Color.Empty;
          this.buttonR.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonR.TabIndex = 89;
          this.buttonR.Tag = "R";
          this.buttonR.Text = "R";
          this.buttonR.TextColorDisabled = Color.Gray;
          this.buttonR.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonR.TextTop = null;
          this.buttonR.UseVisualStyleBackColor = false;
          this.buttonR.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonE
          // 
          this.buttonE.ActualBackColor = Color.Empty;
          this.buttonE.BackColor = SystemColors.ControlLight;
          this.buttonE.BorderColor = Color.Empty;
          this.buttonE.ButtonImage = null;
          this.buttonE.CornerRadius = 20;
          this.buttonE.DarkColorFactor = 0.25;
          this.buttonE.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonE.DrawWhenDisabled = true;
          this.buttonE.EndColor = Color.Empty;
          this.buttonE.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonE.IndicateSelectedButton = false;
          this.buttonE.LightColorFactor = 0.75;
          this.buttonE.Location = new Point(178, 100);
          this.buttonE.Name = "buttonE";
          this.buttonE.NumberOfSteps = 1;
          this.buttonE.RoundedEdgePercent = 20;
          this.buttonE.Size = new Size(45, 45);
          this.buttonE.StartColor = Color.Empty;
          this.buttonE.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonE.TabIndex = 88;
          this.buttonE.Tag = "E";
          this.buttonE.Text = "E";
          this.buttonE.TextColorDisabled = Color.Gray;
          this.buttonE.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonE.TextTop = null;
          this.buttonE.UseVisualStyleBackColor = false;
          this.buttonE.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonW
          // 
          this.buttonW.ActualBackColor = Color.Empty;
          this.buttonW.BackColor = SystemColors.ControlLight;
          this.buttonW.BorderColor = Color.Empty;
          this.buttonW.ButtonImage = null;
          this.buttonW.CornerRadius = 20;
          this.buttonW.DarkColorFactor = 0.25;
          this.buttonW.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonW.DrawWhenDisabled = true;
          this.buttonW.EndColor = Color.Empty;
          this.buttonW.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonW.IndicateSelectedButton = false;
          this.buttonW.LightColorFactor = 0.75;
          this.buttonW.Location = new Point(128, 100);
          this.buttonW.Name = "buttonW";
          this.buttonW.NumberOfSteps = 1;
          this.buttonW.RoundedEdgePercent = 20;
          this.buttonW.Size = new Size(45, 45);
          this.buttonW.StartColor = Color.Empty;
          this.buttonW.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonW.TabIndex = 87;
          this.buttonW.Tag = "W";
          this.buttonW.Text = "W";
          this.buttonW.TextColorDisabled = Color.Gray;
          this.buttonW.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonW.TextTop = null;
          this.buttonW.UseVisualStyleBackColor = false;
          this.buttonW.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonQ
          // 
          this.buttonQ.ActualBackColor = Color.Empty;
          this.buttonQ.BackColor = SystemColors.ControlLight;
          this.buttonQ.BorderColor = Color.Empty;
          this.buttonQ.ButtonImage = null;
          this.buttonQ.CornerRadius = 20;
          this.buttonQ.DarkColorFactor = 0.25;
          this.buttonQ.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonQ.DrawWhenDisabled = true;
          this.buttonQ.EndColor = Color.Empty;
          this.buttonQ.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonQ.IndicateSelectedButton = false;
          this.buttonQ.LightColorFactor = 0.75;
          this.buttonQ.Location = new Point(78, 100);
          this.buttonQ.Name = "buttonQ";
          this.buttonQ.NumberOfSteps = 1;
          this.buttonQ.RoundedEdgePercent = 20;
          this.buttonQ.Size = new Size(45, 45);
          this.buttonQ.StartColor = Color.Empty;
          this.buttonQ.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonQ.TabIndex = 86;
          this.buttonQ.Tag = "Q";
          this.buttonQ.Text = "Q";
          this.buttonQ.TextColorDisabled = Color.Gray;
          this.buttonQ.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonQ.TextTop = null;
          this.buttonQ.UseVisualStyleBackColor = false;
          this.buttonQ.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonAccent
          // 
          this.buttonAccent.ActualBackColor = Color.Empty;
          this.buttonAccent.BackColor = SystemColors.ControlLight;
          this.buttonAccent.BorderColor = Color.Empty;
          this.buttonAccent.ButtonImage = null;
          this.buttonAccent.CornerRadius = 20;
          this.buttonAccent.DarkColorFactor = 0.25;
          this.buttonAccent.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonAccent.DrawWhenDisabled = true;
          this.buttonAccent.EndColor = Color.Empty;
          this.buttonAccent.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonAccent.IndicateSelectedButton = false;
          this.buttonAccent.LightColorFactor = 0.75;
          this.buttonAccent.Location = new Point(6, 50);
          this.buttonAccent.Name = "buttonAccent";
          this.buttonAccent.NumberOfSteps = 1;
          this.buttonAccent.RoundedEdgePercent = 20;
          this.buttonAccent.Size = new Size(45, 45);
          this.buttonAccent.StartColor = Color.Empty;
          this.buttonAccent.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonAccent.TabIndex = 136;
          this.buttonAccent.Tag = "~";
          this.buttonAccent.Text = "`";
          this.buttonAccent.TextColorDisabled = Color.Gray;
          this.buttonAccent.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonAccent.TextTop = null;
          this.buttonAccent.UseVisualStyleBackColor = false;
          this.buttonAccent.Click += new System.EventHandler(this.button_Click);
          // 
          // button1
          // 
          this.button1.ActualBackColor = Color.Empty;
          this.button1.BackColor = SystemColors.ControlLight;
          this.button1.BorderColor = Color.Empty;
          this.button1.ButtonImage = null;
          this.button1.CornerRadius = 20;
          this.button1.DarkColorFactor = 0.25;
          this.button1.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.button1.DrawWhenDisabled = true;
          this.button1.EndColor = Color.Empty;
          this.button1.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.button1.ForeColor = SystemColors.ControlText;
          this.button1.IndicateSelectedButton = false;
          this.button1.LightColorFactor = 0.75;
          this.button1.Location = new Point(56, 50);
          this.button1.Name = "button1";
          this.button1.NumberOfSteps = 1;
          this.button1.RoundedEdgePercent = 20;
          this.button1.Size = new Size(45, 45);
          this.button1.StartColor = Color.Empty;
          this.button1.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.button1.TabIndex = 124;
          this.button1.Tag = "!";
          this.button1.Text = "1";
          this.button1.TextColorDisabled = Color.Gray;
          this.button1.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.button1.TextTop = null;
          this.button1.UseVisualStyleBackColor = false;
          this.button1.Click += new System.EventHandler(this.button_Click);
          // 
          // button2
          // 
          this.button2.ActualBackColor = Color.Empty;
          this.button2.BackColor = SystemColors.ControlLight;
          this.button2.BorderColor = Color.Empty;
          this.button2.ButtonImage = null;
          this.button2.CornerRadius = 20;
          this.button2.DarkColorFactor = 0.25;
          this.button2.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.button2.DrawWhenDisabled = true;
          this.button2.EndColor = Color.Empty;
          this.button2.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.button2.IndicateSelectedButton = false;
          this.button2.LightColorFactor = 0.75;
          this.button2.Location = new Point(106, 50);
          this.button2.Name = "button2";
          this.button2.NumberOfSteps = 1;
          this.button2.RoundedEdgePercent = 20;
          this.button2.Size = new Size(45, 45);
          this.button2.StartColor = Color.Empty;
          this.button2.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.button2.TabIndex = 125;
          this.button2.Tag = "@";
          this.button2.Text = "2";
          this.button2.TextColorDisabled = Color.Gray;
          this.button2.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.button2.TextTop = null;
          this.button2.UseVisualStyleBackColor = false;
          this.button2.Click += new System.EventHandler(this.button_Click);
          // 
          // button3
          // 
          this.button3.ActualBackColor = Color.Empty;
          this.button3.BackColor = SystemColors.ControlLight;
          this.button3.BorderColor = Color.Empty;
          this.button3.ButtonImage = null;
          this.button3.CornerRadius = 20;
          this.button3.DarkColorFactor = 0.25;
          this.button3.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.button3.DrawWhenDisabled = true;
          this.button3.EndColor = Color.Empty;
          this.button3.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.button3.IndicateSelectedButton = false;
          this.button3.LightColorFactor = 0.75;
          this.button3.Location = new Point(156, 50);
          this.button3.Name = "button3";
          this.button3.NumberOfSteps = 1;
          this.button3.RoundedEdgePercent = 20;
          this.button3.Size = new Size(45, 45);
          this.button3.StartColor = Color.Empty;
          this.button3.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.button3.TabIndex = 126;
          this.button3.Tag = "#";
          this.button3.Text = "3";
          this.button3.TextColorDisabled = Color.Gray;
          this.button3.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.button3.TextTop = null;
          this.button3.UseVisualStyleBackColor = false;
          this.button3.Click += new System.EventHandler(this.button_Click);
          // 
          // button4
          // 
          this.button4.ActualBackColor = Color.Empty;
          this.button4.BackColor = SystemColors.ControlLight;
          this.button4.BorderColor = Color.Empty;
          this.button4.ButtonImage = null;
          this.button4.CornerRadius = 20;
          this.button4.DarkColorFactor = 0.25;
          this.button4.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.button4.DrawWhenDisabled = true;
          this.button4.EndColor = Color.Empty;
          this.button4.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.button4.IndicateSelectedButton = false;
          this.button4.LightColorFactor = 0.75;
          this.button4.Location = new Point(206, 50);
          this.button4.Name = "button4";
          this.button4.NumberOfSteps = 1;
          this.button4.RoundedEdgePercent = 20;
          this.button4.Size = new Size(45, 45);
          this.button4.StartColor = Color.Empty;
          this.button4.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.button4.TabIndex = 127;
          this.button4.Tag = "$";
          this.button4.Text = "4";
          this.button4.TextColorDisabled = Color.Gray;
          this.button4.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.button4.TextTop = null;
          this.button4.UseVisualStyleBackColor = false;
          this.button4.Click += new System.EventHandler(this.button_Click);
          // 
          // button5
          // 
          this.button5.ActualBackColor = Color.Empty;
          this.button5.BackColor = SystemColors.ControlLight;
          this.button5.BorderColor = Color.Empty;
          this.button5.ButtonImage = null;
          this.button5.CornerRadius = 20;
          this.button5.DarkColorFactor = 0.25;
          this.button5.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.button5.DrawWhenDisabled = true;
          this.button5.EndColor = Color.Empty;
          this.button5.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.button5.IndicateSelectedButton = false;
          this.button5.LightColorFactor = 0.75;
          this.button5.Location = new Point(256, 50);
          this.button5.Name = "button5";
          this.button5.NumberOfSteps = 1;
          this.button5.RoundedEdgePercent = 20;
          this.button5.Size = new Size(45, 45);
          this.button5.StartColor = Color.Empty;
          this.button5.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.button5.TabIndex = 128;
          this.button5.Tag = "%";
          this.button5.Text = "5";
          this.button5.TextColorDisabled = Color.Gray;
          this.button5.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.button5.TextTop = null;
          this.button5.UseVisualStyleBackColor = false;
          this.button5.Click += new System.EventHandler(this.button_Click);
          // 
          // button6
          // 
          this.button6.ActualBackColor = Color.Empty;
          this.button6.BackColor = SystemColors.ControlLight;
          this.button6.BorderColor = Color.Empty;
          this.button6.ButtonImage = null;
          this.button6.CornerRadius = 20;
          this.button6.DarkColorFactor = 0.25;
          this.button6.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.button6.DrawWhenDisabled = true;
          this.button6.EndColor = Color.Empty;
          this.button6.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.button6.IndicateSelectedButton = false;
          this.button6.LightColorFactor = 0.75;
          this.button6.Location = new Point(306, 50);
          this.button6.Name = "button6";
          this.button6.NumberOfSteps = 1;
          this.button6.RoundedEdgePercent = 20;
          this.button6.Size = new Size(45, 45);
          this.button6.StartColor = Color.Empty;
          this.button6.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.button6.TabIndex = 129;
          this.button6.Tag = "^";
          this.button6.Text = "6";
          this.button6.TextColorDisabled = Color.Gray;
          this.button6.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.button6.TextTop = null;
          this.button6.UseVisualStyleBackColor = false;
          this.button6.Click += new System.EventHandler(this.button_Click);
          // 
          // button7
          // 
          this.button7.ActualBackColor = Color.Empty;
          this.button7.BackColor = SystemColors.ControlLight;
          this.button7.BorderColor = Color.Empty;
          this.button7.ButtonImage = null;
          this.button7.CornerRadius = 20;
          this.button7.DarkColorFactor = 0.25;
          this.button7.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.button7.DrawWhenDisabled = true;
          this.button7.EndColor = Color.Empty;
          this.button7.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.button7.IndicateSelectedButton = false;
          this.button7.LightColorFactor = 0.75;
          this.button7.Location = new Point(356, 50);
          this.button7.Name = "button7";
          this.button7.NumberOfSteps = 1;
          this.button7.RoundedEdgePercent = 20;
          this.button7.Size = new Size(45, 45);
          this.button7.StartColor = Color.Empty;
          this.button7.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.button7.TabIndex = 130;
          this.button7.Tag = "&";
          this.button7.Text = "7";
          this.button7.TextColorDisabled = Color.Gray;
          this.button7.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.button7.TextTop = null;
          this.button7.UseVisualStyleBackColor = false;
          this.button7.Click += new System.EventHandler(this.button_Click);
          // 
          // button8
          // 
          this.button8.ActualBackColor = Color.Empty;
          this.button8.BackColor = SystemColors.ControlLight;
          this.button8.BorderColor = Color.Empty;
          this.button8.ButtonImage = null;
          this.button8.CornerRadius = 20;
          this.button8.DarkColorFactor = 0.25;
          this.button8.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.button8.DrawWhenDisabled = true;
          this.button8.EndColor = Color.Empty;
          this.button8.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.button8.IndicateSelectedButton = false;
          this.button8.LightColorFactor = 0.75;
          this.button8.Location = new Point(406, 50);
          this.button8.Name = "button8";
          this.button8.NumberOfSteps = 1;
          this.button8.RoundedEdgePercent = 20;
          this.button8.Size = new Size(45, 45);
          this.button8.StartColor = Color.Empty;
          this.button8.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.button8.TabIndex = 131;
          this.button8.Tag = "*";
          this.button8.Text = "8";
          this.button8.TextColorDisabled = Color.Gray;
          this.button8.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.button8.TextTop = null;
          this.button8.UseVisualStyleBackColor = false;
          this.button8.Click += new System.EventHandler(this.button_Click);
          // 
          // button9
          // 
          this.button9.ActualBackColor = Color.Empty;
          this.button9.BackColor = SystemColors.ControlLight;
          this.button9.BorderColor = Color.Empty;
          this.button9.ButtonImage = null;
          this.button9.CornerRadius = 20;
          this.button9.DarkColorFactor = 0.25;
          this.button9.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.button9.DrawWhenDisabled = true;
          this.button9.EndColor = Color.Empty;
          this.button9.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.button9.IndicateSelectedButton = false;
          this.button9.LightColorFactor = 0.75;
          this.button9.Location = new Point(456, 50);
          this.button9.Name = "button9";
          this.button9.NumberOfSteps = 1;
          this.button9.RoundedEdgePercent = 20;
          this.button9.Size = new Size(45, 45);
          this.button9.StartColor = Color.Empty;
          this.button9.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.button9.TabIndex = 132;
          this.button9.Tag = "(";
          this.button9.Text = "9";
          this.button9.TextColorDisabled = Color.Gray;
          this.button9.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.button9.TextTop = null;
          this.button9.UseVisualStyleBackColor = false;
          this.button9.Click += new System.EventHandler(this.button_Click);
          // 
          // button0
          // 
          this.button0.ActualBackColor = Color.Empty;
          this.button0.BackColor = SystemColors.ControlLight;
          this.button0.BorderColor = Color.Empty;
          this.button0.ButtonImage = null;
          this.button0.CornerRadius = 20;
          this.button0.DarkColorFactor = 0.25;
          this.button0.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.button0.DrawWhenDisabled = true;
          this.button0.EndColor = Color.Empty;
          this.button0.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.button0.IndicateSelectedButton = false;
          this.button0.LightColorFactor = 0.75;
          this.button0.Location = new Point(506, 50);
          this.button0.Name = "button0";
          this.button0.NumberOfSteps = 1;
          this.button0.RoundedEdgePercent = 20;
          this.button0.Size = new Size(45, 45);
          this.button0.StartColor = Color.Empty;
          this.button0.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.button0.TabIndex = 133;
          this.button0.Tag = ")";
          this.button0.Text = "0";
          this.button0.TextColorDisabled = Color.Gray;
          this.button0.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.button0.TextTop = null;
          this.button0.UseVisualStyleBackColor = false;
          this.button0.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonMinus
          // 
          this.buttonMinus.ActualBackColor = Color.Empty;
          this.buttonMinus.BackColor = SystemColors.ControlLight;
          this.buttonMinus.BorderColor = Color.Empty;
          this.buttonMinus.ButtonImage = null;
          this.buttonMinus.CornerRadius = 20;
          this.buttonMinus.DarkColorFactor = 0.25;
          this.buttonMinus.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonMinus.DrawWhenDisabled = true;
          this.buttonMinus.EndColor = Color.Empty;
          this.buttonMinus.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonMinus.IndicateSelectedButton = false;
          this.buttonMinus.LightColorFactor = 0.75;
          this.buttonMinus.Location = new Point(556, 50);
          this.buttonMinus.Name = "buttonMinus";
          this.buttonMinus.NumberOfSteps = 1;
          this.buttonMinus.RoundedEdgePercent = 20;
          this.buttonMinus.Size = new Size(45, 45);
          this.buttonMinus.StartColor = Color.Empty;
          this.buttonMinus.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonMinus.TabIndex = 134;
          this.buttonMinus.Tag = "_";
          this.buttonMinus.Text = "-";
          this.buttonMinus.TextColorDisabled = Color.Gray;
          this.buttonMinus.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonMinus.TextTop = null;
          this.buttonMinus.UseVisualStyleBackColor = false;
          this.buttonMinus.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonEq
          // 
          this.buttonEq.ActualBackColor = Color.Empty;
          this.buttonEq.BackColor = SystemColors.ControlLight;
          this.buttonEq.BorderColor = Color.Empty;
          this.buttonEq.ButtonImage = null;
          this.buttonEq.CornerRadius = 20;
          this.buttonEq.DarkColorFactor = 0.25;
          this.buttonEq.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonEq.DrawWhenDisabled = true;
          this.buttonEq.EndColor = Color.Empty;
          this.buttonEq.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonEq.IndicateSelectedButton = false;
          this.buttonEq.LightColorFactor = 0.75;
          this.buttonEq.Location = new Point(606, 50);
          this.buttonEq.Name = "buttonEq";
          this.buttonEq.NumberOfSteps = 1;
          this.buttonEq.RoundedEdgePercent = 20;
          this.buttonEq.Size = new Size(45, 45);
          this.buttonEq.StartColor = Color.Empty;
          this.buttonEq.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonEq.TabIndex = 135;
          this.buttonEq.Tag = "+";
          this.buttonEq.Text = "=";
          this.buttonEq.TextColorDisabled = Color.Gray;
          this.buttonEq.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonEq.TextTop = null;
          this.buttonEq.UseVisualStyleBackColor = false;
          this.buttonEq.Click += new System.EventHandler(this.button_Click);
          // 
          // alohaFancyButton16
          // 
          this.alohaFancyButton16.ActualBackColor = Color.Transparent;
          this.alohaFancyButton16.BackColor = SystemColors.ControlLight;
          this.alohaFancyButton16.BorderColor = Color.Transparent;
          this.alohaFancyButton16.ButtonImage = null;
          this.alohaFancyButton16.CornerRadius = 20;
          this.alohaFancyButton16.DarkColorFactor = 0.25;
          this.alohaFancyButton16.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.alohaFancyButton16.DrawWhenDisabled = true;
          this.alohaFancyButton16.EndColor = Color.DarkGray;
          this.alohaFancyButton16.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.alohaFancyButton16.IndicateSelectedButton = false;
          this.alohaFancyButton16.LightColorFactor = 0.75;
          this.alohaFancyButton16.Location = new Point(28, 100);
          this.alohaFancyButton16.Name = "alohaFancyButton16";
          this.alohaFancyButton16.NumberOfSteps = 1;
          this.alohaFancyButton16.RoundedEdgePercent = 20;
          this.alohaFancyButton16.Size = new Size(45, 45);
          this.alohaFancyButton16.StartColor = Color.WhiteSmoke;
          this.alohaFancyButton16.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.alohaFancyButton16.TabIndex = 84;
          this.alohaFancyButton16.Text = "\\";
          this.alohaFancyButton16.TextColorDisabled = Color.Gray;
          this.alohaFancyButton16.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.alohaFancyButton16.TextTop = null;
          this.alohaFancyButton16.UseVisualStyleBackColor = false;
          this.alohaFancyButton16.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonSemi
          // 
          this.buttonSemi.ActualBackColor = Color.Empty;
          this.buttonSemi.BackColor = SystemColors.ControlLight;
          this.buttonSemi.BorderColor = Color.Empty;
          this.buttonSemi.ButtonImage = null;
          this.buttonSemi.CornerRadius = 20;
          this.buttonSemi.DarkColorFactor = 0.25;
          this.buttonSemi.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonSemi.DrawWhenDisabled = true;
          this.buttonSemi.EndColor = Color.Empty;
          this.buttonSemi.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonSemi.IndicateSelectedButton = false;
          this.buttonSemi.LightColorFactor = 0.75;
          this.buttonSemi.Location = new Point(556, 150);
          this.buttonSemi.Name = "buttonSemi";
          this.buttonSemi.NumberOfSteps = 1;
          this.buttonSemi.RoundedEdgePercent = 20;
          this.buttonSemi.Size = new Size(45, 45);
          this.buttonSemi.StartColor = Color.Empty;
          this.buttonSemi.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonSemi.TabIndex = 107;
          this.buttonSemi.Tag = ":";
          this.buttonSemi.Text = ";";
          this.buttonSemi.TextColorDisabled = Color.Gray;
          this.buttonSemi.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonSemi.TextTop = null;
          this.buttonSemi.UseVisualStyleBackColor = false;
          this.buttonSemi.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonQuote
          // 
          this.buttonQuote.ActualBackColor = Color.Empty;
          this.buttonQuote.BackColor = SystemColors.ControlLight;
          this.buttonQuote.BorderColor = Color.Empty;
          this.buttonQuote.ButtonImage = null;
          this.buttonQuote.CornerRadius = 20;
          this.buttonQuote.DarkColorFactor = 0.25;
          this.buttonQuote.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonQuote.DrawWhenDisabled = true;
          this.buttonQuote.EndColor = Color.Empty;
          this.buttonQuote.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonQuote.IndicateSelectedButton = false;
          this.buttonQuote.LightColorFactor = 0.75;
          this.buttonQuote.Location = new Point(606, 150);
          this.buttonQuote.Name = "buttonQuote";
          this.buttonQuote.NumberOfSteps = 1;
          this.buttonQuote.RoundedEdgePercent = 20;
          this.buttonQuote.Size = new Size(45, 45);
          this.buttonQuote.StartColor = Color.Empty;
          this.buttonQuote.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonQuote.TabIndex = 108;
          this.buttonQuote.Tag = "\"";
          this.buttonQuote.Text = "'";
          this.buttonQuote.TextColorDisabled = Color.Gray;
          this.buttonQuote.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonQuote.TextTop = null;
          this.buttonQuote.UseVisualStyleBackColor = false;
          this.buttonQuote.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonComma
          // 
          this.buttonComma.ActualBackColor = Color.Empty;
          this.buttonComma.BackColor = SystemColors.ControlLight;
          this.buttonComma.BorderColor = Color.Empty;
          this.buttonComma.ButtonImage = null;
          this.buttonComma.CornerRadius = 20;
          this.buttonComma.DarkColorFactor = 0.25;
          this.buttonComma.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonComma.DrawWhenDisabled = true;
          this.buttonComma.EndColor = Color.Empty;
          this.buttonComma.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonComma.IndicateSelectedButton = false;
          this.buttonComma.LightColorFactor = 0.75;
          this.buttonComma.Location = new Point(478, 200);
          this.buttonComma.Name = "buttonComma";
          this.buttonComma.NumberOfSteps = 1;
          this.buttonComma.RoundedEdgePercent = 20;
          this.buttonComma.Size = new Size(45, 45);
          this.buttonComma.StartColor = Color.Empty;
          this.buttonComma.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonComma.TabIndex = 116;
          this.buttonComma.Tag = "<";
          this.buttonComma.Text = ",";
          this.buttonComma.TextColorDisabled = Color.Gray;
          this.buttonComma.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonComma.TextTop = null;
          this.buttonComma.UseVisualStyleBackColor = false;
          this.buttonComma.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonDot
          // 
          this.buttonDot.ActualBackColor = Color.Empty;
          this.buttonDot.BackColor = SystemColors.ControlLight;
          this.buttonDot.BorderColor = Color.Empty;
          this.buttonDot.ButtonImage = null;
          this.buttonDot.CornerRadius = 20;
          this.buttonDot.DarkColorFactor = 0.25;
          this.buttonDot.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonDot.DrawWhenDisabled = true;
          this.buttonDot.EndColor = Color.Empty;
          this.buttonDot.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonDot.IndicateSelectedButton = false;
          this.buttonDot.LightColorFactor = 0.75;
          this.buttonDot.Location = new Point(528, 200);
          this.buttonDot.Name = "buttonDot";
          this.buttonDot.NumberOfSteps = 1;
          this.buttonDot.RoundedEdgePercent = 20;
          this.buttonDot.Size = new Size(45, 45);
          this.buttonDot.StartColor = Color.Empty;
          this.buttonDot.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonDot.TabIndex = 117;
          this.buttonDot.Tag = ">";
          this.buttonDot.Text = ".";
          this.buttonDot.TextColorDisabled = Color.Gray;
          this.buttonDot.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonDot.TextTop = null;
          this.buttonDot.UseVisualStyleBackColor = false;
          this.buttonDot.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonTilde
          // 
          this.buttonTilde.ActualBackColor = Color.Transparent;
          this.buttonTilde.BackColor = SystemColors.ControlLight;
          this.buttonTilde.BackgroundImageLayout = ImageLayout.None;
          this.buttonTilde.BorderColor = Color.Transparent;
          this.buttonTilde.ButtonImage = null;
          this.buttonTilde.CornerRadius = 20;
          this.buttonTilde.DarkColorFactor = 0.25;
          this.buttonTilde.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonTilde.DrawWhenDisabled = true;
          this.buttonTilde.EndColor = Color.DarkGray;
          this.buttonTilde.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonTilde.ForeColor = SystemColors.ControlText;
          this.buttonTilde.IndicateSelectedButton = false;
          this.buttonTilde.LightColorFactor = 0.75;
          this.buttonTilde.Location = new Point(28, 0);
          this.buttonTilde.Name = "buttonTilde";
          this.buttonTilde.NumberOfSteps = 1;
          this.buttonTilde.RoundedEdgePercent = 20;
          this.buttonTilde.Size = new Size(45, 45);
          this.buttonTilde.StartColor = Color.WhiteSmoke;
          this.buttonTilde.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonTilde.TabIndex = 75;
          this.buttonTilde.Text = "~";
          this.buttonTilde.TextColorDisabled = Color.Gray;
          this.buttonTilde.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonTilde.TextTop = null;
          this.buttonTilde.UseVisualStyleBackColor = false;
          this.buttonTilde.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonExclamation
          // 
          this.buttonExclamation.ActualBackColor = Color.Transparent;
          this.buttonExclamation.BackColor = SystemColors.ControlLight;
          this.buttonExclamation.BorderColor = Color.Transparent;
          this.buttonExclamation.ButtonImage = null;
          this.buttonExclamation.CornerRadius = 20;
          this.buttonExclamation.DarkColorFactor = 0.25;
          this.buttonExclamation.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonExclamation.DrawWhenDisabled = true;
          this.buttonExclamation.EndColor = Color.DarkGray;
          this.buttonExclamation.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonExclamation.IndicateSelectedButton = false;
          this.buttonExclamation.LightColorFactor = 0.75;
          this.buttonExclamation.Location = new Point(78, 0);
          this.buttonExclamation.Name = "buttonExclamation";
          this.buttonExclamation.NumberOfSteps = 1;
          this.buttonExclamation.RoundedEdgePercent = 20;
          this.buttonExclamation.Size = new Size(45, 45);
          this.buttonExclamation.StartColor = Color.WhiteSmoke;
          this.buttonExclamation.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonExclamation.TabIndex = 38;
          this.buttonExclamation.Text = "!";
          this.buttonExclamation.TextColorDisabled = Color.Gray;
          this.buttonExclamation.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonExclamation.TextTop = null;
          this.buttonExclamation.UseVisualStyleBackColor = false;
          this.buttonExclamation.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonAtSign
          // 
          this.buttonAtSign.ActualBackColor = Color.Transparent;
          this.buttonAtSign.BackColor = SystemColors.ControlLight;
          this.buttonAtSign.BorderColor = Color.Transparent;
          this.buttonAtSign.ButtonImage = null;
          this.buttonAtSign.CornerRadius = 20;
          this.buttonAtSign.DarkColorFactor = 0.25;
          this.buttonAtSign.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonAtSign.DrawWhenDisabled = true;
          this.buttonAtSign.EndColor = Color.DarkGray;
          this.buttonAtSign.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonAtSign.IndicateSelectedButton = false;
          this.buttonAtSign.LightColorFactor = 0.75;
          this.buttonAtSign.Location = new Point(128, 0);
          this.buttonAtSign.Name = "buttonAtSign";
          this.buttonAtSign.NumberOfSteps = 1;
          this.buttonAtSign.RoundedEdgePercent = 20;
          this.buttonAtSign.Size = new Size(45, 45);
          this.buttonAtSign.StartColor = Color.WhiteSmoke;
          this.buttonAtSign.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonAtSign.TabIndex = 59;
          this.buttonAtSign.Text = "@";
          this.buttonAtSign.TextColorDisabled = Color.Gray;
          this.buttonAtSign.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonAtSign.TextTop = null;
          this.buttonAtSign.UseVisualStyleBackColor = false;
          this.buttonAtSign.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonNumberSign
          // 
          this.buttonNumberSign.ActualBackColor = Color.Transparent;
          this.buttonNumberSign.BackColor = SystemColors.ControlLight;
          this.buttonNumberSign.BorderColor = Color.Transparent;
          this.buttonNumberSign.ButtonImage = null;
          this.buttonNumberSign.CornerRadius = 20;
          this.buttonNumberSign.DarkColorFactor = 0.25;
          this.buttonNumberSign.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonNumberSign.DrawWhenDisabled = true;
          this.buttonNumberSign.EndColor = Color.DarkGray;
          this.buttonNumberSign.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonNumberSign.IndicateSelectedButton = false;
          this.buttonNumberSign.LightColorFactor = 0.75;
          this.buttonNumberSign.Location = new Point(178, 0);
          this.buttonNumberSign.Name = "buttonNumberSign";
          this.buttonNumberSign.NumberOfSteps = 1;
          this.buttonNumberSign.RoundedEdgePercent = 20;
          this.buttonNumberSign.Size = new Size(45, 45);
          this.buttonNumberSign.StartColor = Color.WhiteSmoke;
          this.buttonNumberSign.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonNumberSign.TabIndex = 60;
          this.buttonNumberSign.Text = "#";
          this.buttonNumberSign.TextColorDisabled = Color.Gray;
          this.buttonNumberSign.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonNumberSign.TextTop = null;
          this.buttonNumberSign.UseVisualStyleBackColor = false;
          this.buttonNumberSign.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonDollarSign
          // 
          this.buttonDollarSign.ActualBackColor = Color.Transparent;
          this.buttonDollarSign.BackColor = SystemColors.ControlLight;
          this.buttonDollarSign.BorderColor = Color.Transparent;
          this.buttonDollarSign.ButtonImage = null;
          this.buttonDollarSign.CornerRadius = 20;
          this.buttonDollarSign.DarkColorFactor = 0.25;
          this.buttonDollarSign.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonDollarSign.DrawWhenDisabled = true;
          this.buttonDollarSign.EndColor = Color.DarkGray;
          this.buttonDollarSign.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonDollarSign.IndicateSelectedButton = false;
          this.buttonDollarSign.LightColorFactor = 0.75;
          this.buttonDollarSign.Location = new Point(228, 0);
          this.buttonDollarSign.Name = "buttonDollarSign";
          this.buttonDollarSign.NumberOfSteps = 1;
          this.buttonDollarSign.RoundedEdgePercent = 20;
          this.buttonDollarSign.Size = new Size(45, 45);
          this.buttonDollarSign.StartColor = Color.WhiteSmoke;
          this.buttonDollarSign.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonDollarSign.TabIndex = 61;
          this.buttonDollarSign.Text = "$";
          this.buttonDollarSign.TextColorDisabled = Color.Gray;
          this.buttonDollarSign.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonDollarSign.TextTop = null;
          this.buttonDollarSign.UseVisualStyleBackColor = false;
          this.buttonDollarSign.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonPercent
          // 
          this.buttonPercent.ActualBackColor = Color.Transparent;
          this.buttonPercent.BackColor = SystemColors.ControlLight;
          this.buttonPercent.BorderColor = Color.Transparent;
          this.buttonPercent.ButtonImage = null;
          this.buttonPercent.CornerRadius = 20;
          this.buttonPercent.DarkColorFactor = 0.25;
          this.buttonPercent.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonPercent.DrawWhenDisabled = true;
          this.buttonPercent.EndColor = Color.DarkGray;
          this.buttonPercent.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonPercent.IndicateSelectedButton = false;
          this.buttonPercent.LightColorFactor = 0.75;
          this.buttonPercent.Location = new Point(278, 0);
          this.buttonPercent.Name = "buttonPercent";
          this.buttonPercent.NumberOfSteps = 1;
          this.buttonPercent.RoundedEdgePercent = 20;
          this.buttonPercent.Size = new Size(45, 45);
          this.buttonPercent.StartColor = Color.WhiteSmoke;
          this.buttonPercent.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonPercent.TabIndex = 62;
          this.buttonPercent.Text = "%";
          this.buttonPercent.TextColorDisabled = Color.Gray;
          this.buttonPercent.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonPercent.TextTop = null;
          this.buttonPercent.UseVisualStyleBackColor = false;
          this.buttonPercent.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonCaret
          // 
          this.buttonCaret.ActualBackColor = Color.Transparent;
          this.buttonCaret.BackColor = SystemColors.ControlLight;
          this.buttonCaret.BorderColor = Color.Transparent;
          this.buttonCaret.ButtonImage = null;
          this.buttonCaret.CornerRadius = 20;
          this.buttonCaret.DarkColorFactor = 0.25;
          this.buttonCaret.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonCaret.DrawWhenDisabled = true;
          this.buttonCaret.EndColor = Color.DarkGray;
          this.buttonCaret.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonCaret.IndicateSelectedButton = false;
          this.buttonCaret.LightColorFactor = 0.75;
          this.buttonCaret.Location = new Point(328, 0);
          this.buttonCaret.Name = "buttonCaret";
          this.buttonCaret.NumberOfSteps = 1;
          this.buttonCaret.RoundedEdgePercent = 20;
          this.buttonCaret.Size = new Size(45, 45);
          this.buttonCaret.StartColor = Color.WhiteSmoke;
          this.buttonCaret.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonCaret.TabIndex = 63;
          this.buttonCaret.Text = "^";
          this.buttonCaret.TextColorDisabled = Color.Gray;
          this.buttonCaret.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonCaret.TextTop = null;
          this.buttonCaret.UseVisualStyleBackColor = false;
          this.buttonCaret.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonAmpersand
          // 
          this.buttonAmpersand.ActualBackColor = Color.Transparent;
          this.buttonAmpersand.BackColor = SystemColors.ControlLight;
          this.buttonAmpersand.BorderColor = Color.Transparent;
          this.buttonAmpersand.ButtonImage = null;
          this.buttonAmpersand.CornerRadius = 20;
          this.buttonAmpersand.DarkColorFactor = 0.25;
          this.buttonAmpersand.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonAmpersand.DrawWhenDisabled = true;
          this.buttonAmpersand.EndColor = Color.DarkGray;
          this.buttonAmpersand.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonAmpersand.IndicateSelectedButton = false;
          this.buttonAmpersand.LightColorFactor = 0.75;
          this.buttonAmpersand.Location = new Point(378, 0);
          this.buttonAmpersand.Name = "buttonAmpersand";
          this.buttonAmpersand.NumberOfSteps = 1;
          this.buttonAmpersand.RoundedEdgePercent = 20;
          this.buttonAmpersand.Size = new Size(45, 45);
          this.buttonAmpersand.StartColor = Color.WhiteSmoke;
          this.buttonAmpersand.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonAmpersand.TabIndex = 64;
          this.buttonAmpersand.Tag = "";
          this.buttonAmpersand.Text = "&";
          this.buttonAmpersand.TextColorDisabled = Color.Gray;
          this.buttonAmpersand.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonAmpersand.TextTop = null;
          this.buttonAmpersand.UseMnemonic = false;
          this.buttonAmpersand.UseVisualStyleBackColor = false;
          this.buttonAmpersand.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonAsterisk
          // 
          this.buttonAsterisk.ActualBackColor = Color.Transparent;
          this.buttonAsterisk.BackColor = SystemColors.ControlLight;
          this.buttonAsterisk.BorderColor = Color.Transparent;
          this.buttonAsterisk.ButtonImage = null;
          this.buttonAsterisk.CornerRadius = 20;
          this.buttonAsterisk.DarkColorFactor = 0.25;
          this.buttonAsterisk.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonAsterisk.DrawWhenDisabled = true;
          this.buttonAsterisk.EndColor = Color.DarkGray;
          this.buttonAsterisk.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonAsterisk.IndicateSelectedButton = false;
          this.buttonAsterisk.LightColorFactor = 0.75;
          this.buttonAsterisk.Location = new Point(428, 0);
          this.buttonAsterisk.Name = "buttonAsterisk";
          this.buttonAsterisk.NumberOfSteps = 1;
          this.buttonAsterisk.RoundedEdgePercent = 20;
          this.buttonAsterisk.Size = new Size(45, 45);
          this.buttonAsterisk.StartColor = Color.WhiteSmoke;
          this.buttonAsterisk.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonAsterisk.TabIndex = 37;
          this.buttonAsterisk.Text = "*";
          this.buttonAsterisk.TextColorDisabled = Color.Gray;
          this.buttonAsterisk.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonAsterisk.TextTop = null;
          this.buttonAsterisk.UseVisualStyleBackColor = false;
          this.buttonAsterisk.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonLParentheses
          // 
          this.buttonLParentheses.ActualBackColor = Color.Transparent;
          this.buttonLParentheses.BackColor = SystemColors.ControlLight;
          this.buttonLParentheses.BorderColor = Color.Transparent;
          this.buttonLParentheses.ButtonImage = null;
          this.buttonLParentheses.CornerRadius = 20;
          this.buttonLParentheses.DarkColorFactor = 0.25;
          this.buttonLParentheses.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonLParentheses.DrawWhenDisabled = true;
          this.buttonLParentheses.EndColor = Color.DarkGray;
          this.buttonLParentheses.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonLParentheses.IndicateSelectedButton = false;
          this.buttonLParentheses.LightColorFactor = 0.75;
          this.buttonLParentheses.Location = new Point(478, 0);
          this.buttonLParentheses.Name = "buttonLParentheses";
          this.buttonLParentheses.NumberOfSteps = 1;
          this.buttonLParentheses.RoundedEdgePercent = 20;
          this.buttonLParentheses.Size = new Size(45, 45);
          this.buttonLParentheses.StartColor = Color.WhiteSmoke;
          this.buttonLParentheses.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonLParentheses.TabIndex = 66;
          this.buttonLParentheses.Text = "(";
          this.buttonLParentheses.TextColorDisabled = Color.Gray;
          this.buttonLParentheses.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonLParentheses.TextTop = null;
          this.buttonLParentheses.UseVisualStyleBackColor = false;
          this.buttonLParentheses.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonRParentheses
          // 
          this.buttonRParentheses.ActualBackColor = Color.Transparent;
          this.buttonRParentheses.BackColor = SystemColors.ControlLight;
          this.buttonRParentheses.BorderColor = Color.Transparent;
          this.buttonRParentheses.ButtonImage = null;
          this.buttonRParentheses.CornerRadius = 20;
          this.buttonRParentheses.DarkColorFactor = 0.25;
          this.buttonRParentheses.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonRParentheses.DrawWhenDisabled = true;
          this.buttonRParentheses.EndColor = Color.DarkGray;
          this.buttonRParentheses.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonRParentheses.IndicateSelectedButton = false;
          this.buttonRParentheses.LightColorFactor = 0.75;
          this.buttonRParentheses.Location = new Point(528, 0);
          this.buttonRParentheses.Name = "buttonRParentheses";
          this.buttonRParentheses.NumberOfSteps = 1;
          this.buttonRParentheses.RoundedEdgePercent = 20;
          this.buttonRParentheses.Size = new Size(45, 45);
          this.buttonRParentheses.StartColor = Color.WhiteSmoke;
          this.buttonRParentheses.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonRParentheses.TabIndex = 67;
          this.buttonRParentheses.Text = ")";
          this.buttonRParentheses.TextColorDisabled = Color.Gray;
          this.buttonRParentheses.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonRParentheses.TextTop = null;
          this.buttonRParentheses.UseVisualStyleBackColor = false;
          this.buttonRParentheses.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonUnderscore
          // 
          this.buttonUnderscore.ActualBackColor = Color.Transparent;
          this.buttonUnderscore.BackColor = SystemColors.ControlLight;
          this.buttonUnderscore.BorderColor = Color.Transparent;
          this.buttonUnderscore.ButtonImage = null;
          this.buttonUnderscore.CornerRadius = 20;
          this.buttonUnderscore.DarkColorFactor = 0.25;
          this.buttonUnderscore.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonUnderscore.DrawWhenDisabled = true;
          this.buttonUnderscore.EndColor = Color.DarkGray;
          this.buttonUnderscore.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonUnderscore.ForeColor = SystemColors.ControlText;
          this.buttonUnderscore.IndicateSelectedButton = false;
          this.buttonUnderscore.LightColorFactor = 0.75;
          this.buttonUnderscore.Location = new Point(578, 0);
          this.buttonUnderscore.Name = "buttonUnderscore";
          this.buttonUnderscore.NumberOfSteps = 1;
          this.buttonUnderscore.RoundedEdgePercent = 20;
          this.buttonUnderscore.Size = new Size(45, 45);
          this.buttonUnderscore.StartColor = Color.WhiteSmoke;
          this.buttonUnderscore.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonUnderscore.TabIndex = 69;
          this.buttonUnderscore.Text = "_";
          this.buttonUnderscore.TextColorDisabled = Color.Gray;
          this.buttonUnderscore.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonUnderscore.TextTop = null;
          this.buttonUnderscore.UseVisualStyleBackColor = false;
          this.buttonUnderscore.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonPlus
          // 
          this.buttonPlus.ActualBackColor = Color.Transparent;
          this.buttonPlus.BackColor = SystemColors.ControlLight;
          this.buttonPlus.BorderColor = Color.Transparent;
          this.buttonPlus.ButtonImage = null;
          this.buttonPlus.CornerRadius = 20;
          this.buttonPlus.DarkColorFactor = 0.25;
          this.buttonPlus.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonPlus.DrawWhenDisabled = true;
          this.buttonPlus.EndColor = Color.DarkGray;
          this.buttonPlus.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonPlus.ForeColor = SystemColors.ControlText;
          this.buttonPlus.IndicateSelectedButton = false;
          this.buttonPlus.LightColorFactor = 0.75;
          this.buttonPlus.Location = new Point(628, 0);
          this.buttonPlus.Name = "buttonPlus";
          this.buttonPlus.NumberOfSteps = 1;
          this.buttonPlus.RoundedEdgePercent = 20;
          this.buttonPlus.Size = new Size(45, 45);
          this.buttonPlus.StartColor = Color.WhiteSmoke;
          this.buttonPlus.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonPlus.TabIndex = 70;
          this.buttonPlus.Text = "+";
          this.buttonPlus.TextColorDisabled = Color.Gray;
          this.buttonPlus.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonPlus.TextTop = null;
          this.buttonPlus.UseVisualStyleBackColor = false;
          this.buttonPlus.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonLessThan
          // 
          this.buttonLessThan.ActualBackColor = Color.Transparent;
          this.buttonLessThan.BackColor = SystemColors.ControlLight;
          this.buttonLessThan.BorderColor = Color.Transparent;
          this.buttonLessThan.ButtonImage = null;
          this.buttonLessThan.CornerRadius = 20;
          this.buttonLessThan.DarkColorFactor = 0.25;
          this.buttonLessThan.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonLessThan.DrawWhenDisabled = true;
          this.buttonLessThan.EndColor = Color.DarkGray;
          this.buttonLessThan.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonLessThan.IndicateSelectedButton = false;
          this.buttonLessThan.LightColorFactor = 0.75;
          this.buttonLessThan.Location = new Point(28, 200);
          this.buttonLessThan.Name = "buttonLessThan";
          this.buttonLessThan.NumberOfSteps = 1;
          this.buttonLessThan.RoundedEdgePercent = 20;
          this.buttonLessThan.Size = new Size(45, 45);
          this.buttonLessThan.StartColor = Color.WhiteSmoke;
          this.buttonLessThan.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonLessThan.TabIndex = 80;
          this.buttonLessThan.Text = "<";
          this.buttonLessThan.TextColorDisabled = Color.Gray;
          this.buttonLessThan.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonLessThan.TextTop = null;
          this.buttonLessThan.UseVisualStyleBackColor = false;
          this.buttonLessThan.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonGreaterThan
          // 
          this.buttonGreaterThan.ActualBackColor = Color.Transparent;
          this.buttonGreaterThan.BackColor = SystemColors.ControlLight;
          this.buttonGreaterThan.BorderColor = Color.Transparent;
          this.buttonGreaterThan.ButtonImage = null;
          this.buttonGreaterThan.CornerRadius = 20;
          this.buttonGreaterThan.DarkColorFactor = 0.25;
          this.buttonGreaterThan.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonGreaterThan.DrawWhenDisabled = true;
          this.buttonGreaterThan.EndColor = Color.DarkGray;
          this.buttonGreaterThan.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonGreaterThan.IndicateSelectedButton = false;
          this.buttonGreaterThan.LightColorFactor = 0.75;
          this.buttonGreaterThan.Location = new Point(78, 200);
          this.buttonGreaterThan.Name = "buttonGreaterThan";
          this.buttonGreaterThan.NumberOfSteps = 1;
          this.buttonGreaterThan.RoundedEdgePercent = 20;
          this.buttonGreaterThan.Size = new Size(45, 45);
          this.buttonGreaterThan.StartColor = Color.WhiteSmoke;
          this.buttonGreaterThan.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonGreaterThan.TabIndex = 81;
          this.buttonGreaterThan.Text = ">";
          this.buttonGreaterThan.TextColorDisabled = Color.Gray;
          this.buttonGreaterThan.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonGreaterThan.TextTop = null;
          this.buttonGreaterThan.UseVisualStyleBackColor = false;
          this.buttonGreaterThan.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonSlash
          // 
          this.buttonSlash.ActualBackColor = Color.Empty;
          this.buttonSlash.BackColor = SystemColors.ControlLight;
          this.buttonSlash.BorderColor = Color.Empty;
          this.buttonSlash.ButtonImage = null;
          this.buttonSlash.CornerRadius = 20;
          this.buttonSlash.DarkColorFactor = 0.25;
          this.buttonSlash.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonSlash.DrawWhenDisabled = true;
          this.buttonSlash.EndColor = Color.Empty;
          this.buttonSlash.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonSlash.IndicateSelectedButton = false;
          this.buttonSlash.LightColorFactor = 0.75;
          this.buttonSlash.Location = new Point(578, 200);
          this.buttonSlash.Name = "buttonSlash";
          this.buttonSlash.NumberOfSteps = 1;
          this.buttonSlash.RoundedEdgePercent = 20;
          this.buttonSlash.Size = new Size(45, 45);
          this.buttonSlash.StartColor = Color.Empty;
          this.buttonSlash.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonSlash.TabIndex = 118;
          this.buttonSlash.Tag = "?";
          this.buttonSlash.Text = "/";
          this.buttonSlash.TextColorDisabled = Color.Gray;
          this.buttonSlash.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonSlash.TextTop = null;
          this.buttonSlash.UseVisualStyleBackColor = false;
          this.buttonSlash.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonQuestionMark
          // 
          this.buttonQuestionMark.ActualBackColor = Color.Transparent;
          this.buttonQuestionMark.BackColor = SystemColors.ControlLight;
          this.buttonQuestionMark.BorderColor = Color.Transparent;
          this.buttonQuestionMark.ButtonImage = null;
          this.buttonQuestionMark.CornerRadius = 20;
          this.buttonQuestionMark.DarkColorFactor = 0.25;
          this.buttonQuestionMark.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonQuestionMark.DrawWhenDisabled = true;
          this.buttonQuestionMark.EndColor = Color.DarkGray;
          this.buttonQuestionMark.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonQuestionMark.IndicateSelectedButton = false;
          this.buttonQuestionMark.LightColorFactor = 0.75;
          this.buttonQuestionMark.Location = new Point(628, 200);
          this.buttonQuestionMark.Name = "buttonQuestionMark";
          this.buttonQuestionMark.NumberOfSteps = 1;
          this.buttonQuestionMark.RoundedEdgePercent = 20;
          this.buttonQuestionMark.Size = new Size(45, 45);
          this.buttonQuestionMark.StartColor = Color.WhiteSmoke;
          this.buttonQuestionMark.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonQuestionMark.TabIndex = 58;
          this.buttonQuestionMark.Text = "?";
          this.buttonQuestionMark.TextColorDisabled = Color.Gray;
          this.buttonQuestionMark.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonQuestionMark.TextTop = null;
          this.buttonQuestionMark.UseVisualStyleBackColor = false;
          this.buttonQuestionMark.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonColon
          // 
          this.buttonColon.ActualBackColor = Color.Empty;
          this.buttonColon.BackColor = SystemColors.ControlLight;
          this.buttonColon.BorderColor = Color.Empty;
          this.buttonColon.ButtonImage = null;
          this.buttonColon.CornerRadius = 20;
          this.buttonColon.DarkColorFactor = 0.25;
          this.buttonColon.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonColon.DrawWhenDisabled = true;
          this.buttonColon.EndColor = Color.Empty;
          this.buttonColon.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonColon.IndicateSelectedButton = false;
          this.buttonColon.LightColorFactor = 0.75;
          this.buttonColon.Location = new Point(578, 100);
          this.buttonColon.Name = "buttonColon";
          this.buttonColon.NumberOfSteps = 1;
          this.buttonColon.RoundedEdgePercent = 20;
          this.buttonColon.Size = new Size(45, 45);
          this.buttonColon.StartColor = Color.Empty;
          this.buttonColon.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonColon.TabIndex = 77;
          this.buttonColon.Text = ":";
          this.buttonColon.TextColorDisabled = Color.Gray;
          this.buttonColon.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonColon.TextTop = null;
          this.buttonColon.UseVisualStyleBackColor = false;
          this.buttonColon.Click += new System.EventHandler(this.button_Click);
          // 
          // buttonDoubleQuote
          // 
          this.buttonDoubleQuote.ActualBackColor = Color.Transparent;
          this.buttonDoubleQuote.BackColor = SystemColors.ControlLight;
          this.buttonDoubleQuote.BorderColor = Color.Transparent;
          this.buttonDoubleQuote.ButtonImage = null;
          this.buttonDoubleQuote.CornerRadius = 20;
          this.buttonDoubleQuote.DarkColorFactor = 0.25;
          this.buttonDoubleQuote.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
          this.buttonDoubleQuote.DrawWhenDisabled = true;
          this.buttonDoubleQuote.EndColor = Color.DarkGray;
          this.buttonDoubleQuote.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          this.buttonDoubleQuote.ForeColor = SystemColors.ControlText;
          this.buttonDoubleQuote.IndicateSelectedButton = false;
          this.buttonDoubleQuote.LightColorFactor = 0.75;
          this.buttonDoubleQuote.Location = new Point(628, 100);
          this.buttonDoubleQuote.Name = "buttonDoubleQuote";
          this.buttonDoubleQuote.NumberOfSteps = 1;
          this.buttonDoubleQuote.RoundedEdgePercent = 20;
          this.buttonDoubleQuote.Size = new Size(45, 45);
          this.buttonDoubleQuote.StartColor = Color.WhiteSmoke;
          this.buttonDoubleQuote.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
          this.buttonDoubleQuote.TabIndex = 71;
          this.buttonDoubleQuote.Text = "\"";
          this.buttonDoubleQuote.TextColorDisabled = Color.Gray;
          this.buttonDoubleQuote.TextImageRelation = TextImageRelation.TextBeforeImage;
          this.buttonDoubleQuote.TextTop = null;
          this.buttonDoubleQuote.UseVisualStyleBackColor = false;
          this.buttonDoubleQuote.Click += new System.EventHandler(this.button_Click);
          // 
          // Keyboard_Symbols
          // 
          this.AutoScaleMode = AutoScaleMode.None;
          this.BackColor = Color.Transparent;
          this.Controls.Add(this.btnDotCom);
          this.Controls.Add(this.buttonBraceR);
          this.Controls.Add(this.buttonBraceL);
          this.Controls.Add(this.buttonBackspace);
          this.Controls.Add(this.buttonSpace);
          this.Controls.Add(this.buttonClear);
          this.Controls.Add(this.buttonM);
          this.Controls.Add(this.buttonN);
          this.Controls.Add(this.buttonB);
          this.Controls.Add(this.buttonV);
          this.Controls.Add(this.buttonC);
          this.Controls.Add(this.buttonX);
          this.Controls.Add(this.buttonZ);
          this.Controls.Add(this.buttonL);
          this.Controls.Add(this.buttonK);
          this.Controls.Add(this.buttonJ);
          this.Controls.Add(this.buttonH);
          this.Controls.Add(this.buttonG);
          this.Controls.Add(this.buttonF);
          this.Controls.Add(this.buttonD);
          this.Controls.Add(this.buttonS);
          this.Controls.Add(this.buttonA);
          this.Controls.Add(this.buttonP);
          this.Controls.Add(this.buttonO);
          this.Controls.Add(this.buttonI);
          this.Controls.Add(this.buttonU);
          this.Controls.Add(this.buttonY);
          this.Controls.Add(this.buttonT);
          this.Controls.Add(this.buttonR);
          this.Controls.Add(this.buttonE);
          this.Controls.Add(this.buttonW);
          this.Controls.Add(this.buttonQ);
          this.Controls.Add(this.buttonAccent);
          this.Controls.Add(this.button1);
          this.Controls.Add(this.button2);
          this.Controls.Add(this.button3);
          this.Controls.Add(this.button4);
          this.Controls.Add(this.button5);
          this.Controls.Add(this.button6);
          this.Controls.Add(this.button7);
          this.Controls.Add(this.button8);
          this.Controls.Add(this.button9);
          this.Controls.Add(this.button0);
          this.Controls.Add(this.buttonMinus);
          this.Controls.Add(this.buttonEq);
          this.Controls.Add(this.alohaFancyButton16);
          this.Controls.Add(this.buttonSemi);
          this.Controls.Add(this.buttonQuote);
          this.Controls.Add(this.buttonComma);
          this.Controls.Add(this.buttonDot);
          this.Controls.Add(this.buttonTilde);
          this.Controls.Add(this.buttonExclamation);
          this.Controls.Add(this.buttonAtSign);
          this.Controls.Add(this.buttonNumberSign);
          this.Controls.Add(this.buttonDollarSign);
          this.Controls.Add(this.buttonPercent);
          this.Controls.Add(this.buttonCaret);
          this.Controls.Add(this.buttonAmpersand);
          this.Controls.Add(this.buttonAsterisk);
          this.Controls.Add(this.buttonLParentheses);
          this.Controls.Add(this.buttonRParentheses);
          this.Controls.Add(this.buttonUnderscore);
          this.Controls.Add(this.buttonPlus);
          this.Controls.Add(this.buttonLessThan);
          this.Controls.Add(this.buttonGreaterThan);
          this.Controls.Add(this.buttonSlash);
          this.Controls.Add(this.buttonQuestionMark);
          this.Controls.Add(this.buttonColon);
          this.Controls.Add(this.buttonDoubleQuote);
          this.Name = "Keyboard_Symbols";
          this.Size = new Size(678, 300);
          this.ResumeLayout(false);
  }

  private IContainer components;
  private FancyButton.AlohaFancyButton buttonQ;
  private FancyButton.AlohaFancyButton buttonW;
  private FancyButton.AlohaFancyButton buttonE;
  private FancyButton.AlohaFancyButton buttonR;
  private FancyButton.AlohaFancyButton buttonT;
  private FancyButton.AlohaFancyButton buttonY;
  private FancyButton.AlohaFancyButton buttonU;
  private FancyButton.AlohaFancyButton buttonI;
  private FancyButton.AlohaFancyButton buttonO;
  private FancyButton.AlohaFancyButton buttonP;
  private FancyButton.AlohaFancyButton buttonA;
  private FancyButton.AlohaFancyButton buttonS;
  private FancyButton.AlohaFancyButton buttonD;
  private FancyButton.AlohaFancyButton buttonF;
  private FancyButton.AlohaFancyButton buttonG;
  private FancyButton.AlohaFancyButton buttonH;
  private FancyButton.AlohaFancyButton buttonJ;
  private FancyButton.AlohaFancyButton buttonK;
  private FancyButton.AlohaFancyButton buttonL;
  private FancyButton.AlohaFancyButton buttonSlash;
  private FancyButton.AlohaFancyButton buttonZ;
  private FancyButton.AlohaFancyButton buttonX;
  private FancyButton.AlohaFancyButton buttonC;
  private FancyButton.AlohaFancyButton buttonV;
  private FancyButton.AlohaFancyButton buttonB;
  private FancyButton.AlohaFancyButton buttonN;
  private FancyButton.AlohaFancyButton buttonM;
  private FancyButton.AlohaFancyButton buttonSemi;
  private FancyButton.AlohaFancyButton buttonClear;
  private FancyButton.AlohaFancyButton buttonSpace;
  private FancyButton.AlohaFancyButton buttonBackspace;
  private FancyButton.AlohaFancyButton buttonDot;
  private FancyButton.AlohaFancyButton buttonBraceL;
  private FancyButton.AlohaFancyButton buttonComma;
  private FancyButton.AlohaFancyButton buttonQuote;
  private FancyButton.AlohaFancyButton buttonBraceR;
  private FancyButton.AlohaFancyButton button1;
  private FancyButton.AlohaFancyButton button2;
  private FancyButton.AlohaFancyButton button3;
  private FancyButton.AlohaFancyButton button4;
  private FancyButton.AlohaFancyButton button5;
  private FancyButton.AlohaFancyButton button6;
  private FancyButton.AlohaFancyButton button7;
  private FancyButton.AlohaFancyButton button8;
  private FancyButton.AlohaFancyButton button9;
  private FancyButton.AlohaFancyButton button0;
  private FancyButton.AlohaFancyButton buttonEq;
  private FancyButton.AlohaFancyButton buttonMinus;
  private FancyButton.AlohaFancyButton buttonAccent;
  private FancyButton.AlohaFancyButton buttonTilde;
  private FancyButton.AlohaFancyButton buttonExclamation;
  private FancyButton.AlohaFancyButton buttonAtSign;
  private FancyButton.AlohaFancyButton buttonNumberSign;
  private FancyButton.AlohaFancyButton buttonDollarSign;
  private FancyButton.AlohaFancyButton buttonPercent;
  private FancyButton.AlohaFancyButton buttonCaret;
  private FancyButton.AlohaFancyButton buttonAmpersand;
  private FancyButton.AlohaFancyButton buttonAsterisk;
  private FancyButton.AlohaFancyButton buttonLParentheses;
  private FancyButton.AlohaFancyButton buttonRParentheses;
  private FancyButton.AlohaFancyButton buttonUnderscore;
  private FancyButton.AlohaFancyButton buttonPlus;
  /// <summary>
  /// This is the backslash key, whose caption is "\". It is wired to button_Click like the other
  /// character keys.
  /// </summary>
  private FancyButton.AlohaFancyButton alohaFancyButton16;
  private FancyButton.AlohaFancyButton buttonColon;
  private FancyButton.AlohaFancyButton buttonDoubleQuote;
  private FancyButton.AlohaFancyButton buttonQuestionMark;
  private FancyButton.AlohaFancyButton buttonGreaterThan;
  private FancyButton.AlohaFancyButton buttonLessThan;
  private FancyButton.AlohaFancyButton btnDotCom;
  #endregion
 }
}
