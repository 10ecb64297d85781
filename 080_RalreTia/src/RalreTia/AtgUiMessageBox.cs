/*
 * A top-most Windows Forms message box that shows wrapped text in a centred label, with either a
 * chosen set of buttons or none. With no buttons, a left or right mouse press reported by
 * MouseHookService closes it through DialogOK. The constructors first pick the visible buttons.
 * When ConfigButtons rejects the request, or in the button-less constructor, they register
 * MouseEventHandler with the hook; FormClosing later removes that handler. Assigning Text runs the
 * message through SplitText and WrapText. The button panel's Layout event recentres whatever
 * buttons are visible, and Paint clips the window to a rounded shape when CornerRadius is
 * positive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using TelteBex;
using FancyButton;
using MouseHooks;

namespace RalreTia
{
public class AtgUiMessageBox : AtgFormBase
{
    /// <summary>
    /// ConfigButtons returns false at the first value it has no button for, such as
    /// DialogResult.None, and only then is the mouse hook installed. A null array returns true, so
    /// the box then has no buttons and no hook.
    /// </summary>
    public AtgUiMessageBox(ILogWriter logWriter, DialogResult[] buttons)
        : base(logWriter, "AtgUiMessageBox")
    {
        InitializeComponent();
        labelMessage.BorderStyle = BorderStyle.None;
        if (!ConfigButtons(buttons))
            SetMouseEventHandler();
        LogWriter.Write(2, "AtgUiMessageBox(logWriter, {0}) Object Created ...", buttons);
    }


    /// <summary>
    /// A MessageBoxButtons value outside the six handled cases leaves every button hidden and
    /// installs the mouse hook, so a mouse press closes the box.
    /// </summary>
    public AtgUiMessageBox(ILogWriter logWriter, MessageBoxButtons buttons)
        : base(logWriter, "AtgUiMessageBox")
    {
        InitializeComponent();
        labelMessage.BorderStyle = BorderStyle.None;
        if (!ConfigButtons(buttons))
            SetMouseEventHandler();
        LogWriter.Write(2, "AtgUiMessageBox(logWriter, {0}) Object Created ...", buttons);
    }

    /// <summary>
    /// This constructor always has no buttons and always installs the hook, so any left or right
    /// press dismisses it.
    /// </summary>
    public AtgUiMessageBox(ILogWriter logWriter)
        : base(logWriter, "AtgUiMessageBox")
    {
        InitializeComponent();
        labelMessage.BorderStyle = BorderStyle.None;
        HideButtons();
        SetMouseEventHandler();
        LogWriter.Write(2, "AtgUiMessageBox(logWriter) Object Created ...");
    }

    public int MaxLineLength
    {
        get { return _iMaxLineLength; }
        // The value is clamped to the range 16 to 100, so 10 becomes 16 and 200 becomes 100. It
        // only affects later assignments to Text.
        set { _iMaxLineLength = Math.Min(Math.Max(16, value), 100); }
    }

    public int CornerRadius
    {
        get { return _iCornerRadius; }
        // The value is used as the diameter of each corner arc in UiMessageBox_Paint. Zero or a
        // negative value leaves the form rectangular.
        set { _iCornerRadius = value; }
    }

    /// <summary>
    /// The getter returns the label text as stored. After a set, that text ends with a line break,
    /// because every line is appended with AppendLine.
    /// </summary>
    public string Text
    {
        get { return labelMessage.Text; }
        set
        {
            try
            {
                // Blank lines are lost, since SplitText drops empty entries: "Hello\r\n\r\nWorld"
                // is shown as two lines. For a null value SplitText logs its own exception and
                // returns null, so the label is set to null. An empty string splits to no lines
                // and is assigned as is.
                string[] textArray = SplitText(value, _iMaxLineLength);
                if (textArray != null && textArray.Length > 0)
                {
                    StringBuilder sb = new StringBuilder(textArray.Length);
                    foreach (string text in textArray)
                        sb.AppendLine(text);
                    labelMessage.Text = sb.ToString();
                }
                else
                    labelMessage.Text = value;
            }
            catch (Exception e)
            {
                LogWriter.WriteException("AtgUiMessageBox.Text", e, "Text", 99);
            }
        }
    }

    public Control.ControlCollection GetButtons()
    {
        // Returns the panel's control collection itself, so a caller can show, hide or relabel
        // buttons. ArrangeButtons recentres them on the panel's next layout.
        return panelForButtons.Controls;
    }

    #region Private Methods For MouseEventHandler

    /// <summary>
    /// Every message except mouse moves is logged. While any button is visible the handler does
    /// nothing, so buttons, not outside clicks, decide the result.
    /// </summary>
    private void MouseEventHandler(MouseHookService.MouseMessage hookEventTypes, Point point)
    {
        if (hookEventTypes != MouseHookService.MouseMessage.WM_MOUSEMOVE)
            LogWriter.Write(DebugLevel.Detailed, "AtgUiMessageBox.MouseEventHandler({0}, Point({1},{2})", hookEventTypes, point.X, point.Y );

        if (IsButtonVisible())
            return;
        try
        {
            if ((hookEventTypes == MouseHookService.MouseMessage.WM_LBUTTONDOWN) || (hookEventTypes == MouseHookService.MouseMessage.WM_RBUTTONDOWN))
            {
                LogWriter.Write(DebugLevel.Detailed, "AtgUiMessageBox.MouseEventHandler : Calling DialogOK()");
                this.DialogOK();
            }
        }
        catch (Exception e)
        {
            LogWriter.WriteException("AtgUiMessageBox.MouseEventHandler", e, "MouseEventHandler", 129);
        }
    }

    /// <summary>
    /// The hook is installed before the handler is added. A failure in either step is only logged,
    /// and the constructor carries on.
    /// </summary>
    private void SetMouseEventHandler()
    {
        LogWriter.Write(2, "AtgUiMessageBox.SetMouseEventHandler() called");

        try
        {
            MouseHookService.InstallHook(LogWriter);
            MouseHookService.AddMouseHandler(new MouseHookService.MouseMessageHandler(MouseEventHandler));
        }
        catch (Exception e)
        {
            LogWriter.WriteException("AtgUiMessageBox.SetMouseEventHandler", e, "SetMouseEventHandler", 144);
        }
    }

    /// <summary>
    /// A new delegate for the same method and instance is passed. Delegates compare equal by target
    /// and method, so it names the handler added in SetMouseEventHandler. This also runs for boxes
    /// that never installed the hook.
    /// </summary>
    private void UiMessageBox_FormClosing(object sender, FormClosingEventArgs e)
    {
        LogWriter.Write(2, "AtgUiMessageBox.UiMessageBox_FormClosing(...) called");
        try
        {
            MouseHookService.RemoveHook(new MouseHookService.MouseMessageHandler(MouseEventHandler));
        }
        catch (Exception ex)
        {
            LogWriter.WriteException("AtgUiMessageBox.SetMouseEventHandler", ex, "UiMessageBox_FormClosing", 157);
        }
    }

    #endregion

    #region Private Methods

    private void buttonOk_Click(object sender, EventArgs e)
    {
        DialogOK();
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
        DialogCancel();
    }

    /// <summary>
    /// OK and Cancel go through the base DialogOK and DialogCancel. This and the other result
    /// buttons call KillTimeOut, set DialogResult and then close.
    /// </summary>
    private void buttonYes_Click(object sender, EventArgs e)
    {
        KillTimeOut();
        DialogResult = DialogResult.Yes;
        this.Close();
    }

    private void buttonNo_Click(object sender, EventArgs e)
    {
        KillTimeOut();
        DialogResult = DialogResult.No;
        this.Close();
    }

    private void buttonAbort_Click(object sender, EventArgs e)
    {
        KillTimeOut();
        DialogResult = DialogResult.Abort;
        this.Close();
    }

    private void buttonRetry_Click(object sender, EventArgs e)
    {
        KillTimeOut();
        DialogResult = DialogResult.Retry;
        this.Close();
    }

    private void buttonIgnore_Click(object sender, EventArgs e)
    {
        KillTimeOut();
        DialogResult = DialogResult.Ignore;
        this.Close();
    }

    /// <summary>
    /// Layout fires on resizes and child changes. Recentring on each one keeps the buttons centred
    /// after visibility changes made through GetButtons.
    /// </summary>
    private void panelForButtons_Layout(object sender, LayoutEventArgs e)
    {
        if (sender == panelForButtons)
            ArrangeButtons();
    }

    /// <summary>
    /// Splits one line into pieces of at most nNumOfCharsPerLine characters, breaking at the last
    /// space before that limit. It returns null for null input, and a single-item list for empty
    /// text or text that already fits.
    /// </summary>
    private List<string> WrapText(string text, int nNumOfCharsPerLine)
    {
        try
        {
            if (string.IsNullOrEmpty(text))
            {
                if (text == null)
                    return null;
            }
            else if (text.Length > nNumOfCharsPerLine)
            {
                int nIndex = text.IndexOf(' ');
                int nChars = nIndex + 1;
                // With no space within the limit, the line is cut hard at nNumOfCharsPerLine - 1
                // characters. With a limit of 16, a 40-character word yields 15, then 15, then 10.
                if ((nIndex < 0) || (nIndex > nNumOfCharsPerLine))
                {
                    nChars = nNumOfCharsPerLine - 1;
                }
                else
                {
                    // The loop moves nChars past each space found before the limit. For "aaa bbb
                    // ccc ddd" with a limit of 10, the spaces at 3 and 7 give nChars 8, and the
                    // space at 11 stops the loop. A space exactly at the limit still ends the
                    // first line at that space.
                    while ((nIndex > 0) && (nIndex < nNumOfCharsPerLine))
                    {
                        nChars = nIndex + 1;
                        nIndex = text.IndexOf(' ', nChars);
                    }
                }
                if (nChars > 0)
                {
                    List<string> listOfLines = new List<string>(1 + (text.Length / nNumOfCharsPerLine));
                    // The space the break falls on is dropped from the line; the example yields
                    // "aaa bbb" and then "ccc ddd".
                    if (text[nChars - 1] == ' ')
                        listOfLines.Add(text.Substring(0, nChars - 1));
                    else
                        listOfLines.Add(text.Substring(0, nChars));
                    string remainder = text.Substring(nChars);
                    // Only a remainder that is still too long recurses. If that call fails and
                    // returns null, the remainder is kept unwrapped.
                    if (remainder.Length > nNumOfCharsPerLine)
                    {
                        List<string> newList = WrapText(remainder, nNumOfCharsPerLine);
                        if ((newList != null) && (newList.Count > 0))
                            listOfLines.AddRange(newList);
                        else
                            listOfLines.Add(remainder);
                    }
                    else
                        listOfLines.Add(remainder);

                    return listOfLines;
                }
            }

            return new List<string>() {text};
        }
        catch (Exception e)
        {
            LogWriter.WriteException("AtgUiMessageBox.WrapText", e, "WrapText", 266);
        }
        // A null return signals a logged exception, and SplitText then keeps the original line
        // unwrapped.
        return null;
    }

    /// <summary>
    /// Splits the text on CR and LF, dropping empty pieces, so "\r\n" never produces a blank line.
    /// Lines longer than nNumOfCharsPerLine are then passed to WrapText. Null text throws inside
    /// the try, so the method logs and returns null.
    /// </summary>
    private string[] SplitText(string text, int nNumOfCharsPerLine)
    {
        try
        {
            string[] textArray = text.Split(new char[] {'\n', '\r'}, StringSplitOptions.RemoveEmptyEntries);
            if ((textArray != null) && (textArray.Length > 0))
            {
                bool bLongLines = false;
                // The scan stops at the first over-long line. If none is found, the split array is
                // returned as is, without building a new list.
                foreach (string line in textArray)
                {
                    bLongLines = (line.Length > nNumOfCharsPerLine);
                    if (bLongLines)
                        break;
                }

                if (bLongLines)
                {
                    List<string> listOfLines = new List<string>(textArray.Length);
                    foreach (string line in textArray)
                    {
                        if (line.Length > nNumOfCharsPerLine)
                        {
                            List<string> linesList = WrapText(line, nNumOfCharsPerLine);
                            if (linesList == null)
                            {
                                LogWriter.Write(LogSeverityLevel.Warning,"AtgUiMessageBox.SplitText : Could not wrap text line {0} : \"{1}\"", listOfLines.Count, line);
                                listOfLines.Add(line);
                            }
                            else
                                listOfLines.AddRange(linesList);
                        }
                        else
                            listOfLines.Add(line);
                    }
                    textArray = listOfLines.ToArray();
                }
            }
            return textArray;
        }
        catch (Exception e)
        {
            LogWriter.WriteException("AtgUiMessageBox.SplitText", e, "SplitText", 318);
        }
        return null;
    }

    /// <summary>
    /// Centres the visible buttons horizontally with 24 pixels between them, in the panel's control
    /// order (Ok, Yes, Abort, Retry, No, Ignore, Cancel), and changes only their X. For three
    /// 105-wide buttons on a 792-wide panel the total is 3 × 129 - 24 = 363. That gives x = 214, so
    /// the buttons sit at 214, 343 and 472.
    /// </summary>
    private void ArrangeButtons()
    {
        try
        {
            int nSpaceBetweenButtons = 24;
            int buttonsWidth = 0;
            foreach(Control button in panelForButtons.Controls)
            {
                if (button.Visible)
                    buttonsWidth += button.Width + nSpaceBetweenButtons;
            }

            if (buttonsWidth > nSpaceBetweenButtons)
                buttonsWidth -= nSpaceBetweenButtons;

            // When the buttons are wider than the panel, x is 0 and they run off the right edge.
            // With none visible, nothing is moved.
            int x = Math.Max(panelForButtons.Width - buttonsWidth, 0) / 2;

            foreach (Control button in panelForButtons.Controls)
            {
                if (button.Visible)
                {
                    Point pt = button.Location;
                    pt.X = x;
                    button.Location = pt;
                    x += button.Width + nSpaceBetweenButtons;
                }
            }
        }
        catch (Exception e)
        {
            LogWriter.WriteException("AtgUiMessageBox.ArrangeButtons", e, "ArrangeButtons", 354);
        }
    }

    private bool IsButtonVisible()
    {
        foreach (Control button in panelForButtons.Controls)
        {
            if (button.Visible)
                return true;
        }
        return false;
    }

    private void HideButtons()
    {
        foreach (Control button in panelForButtons.Controls)
            button.Visible = false;
    }

    /// <summary>
    /// All buttons are hidden first, so an earlier configuration never leaks through. An unhandled
    /// value returns false with every button hidden.
    /// </summary>
    private bool ConfigButtons(MessageBoxButtons buttons)
    {
        HideButtons();
        switch (buttons)
        {
            case MessageBoxButtons.YesNoCancel:
                buttonYes.Visible = true;
                buttonNo.Visible = true;
                buttonCancel.Visible = true;
                break;
            case MessageBoxButtons.YesNo:
                buttonYes.Visible = true;
                buttonNo.Visible = true;
                break;
            case MessageBoxButtons.RetryCancel:
                buttonRetry.Visible = true;
                buttonCancel.Visible = true;
                break;
            case MessageBoxButtons.OK:
                buttonOk.Visible = true;
                break;
            case MessageBoxButtons.OKCancel:
                buttonOk.Visible = true;
                buttonCancel.Visible = true;
                break;
            case MessageBoxButtons.AbortRetryIgnore:
                buttonAbort.Visible = true;
                buttonRetry.Visible = true;
                buttonIgnore.Visible = true;
                break;
            default:
                return false;
        }
        return true;
    }

    /// <summary>
    /// Buttons shown before an unsupported value stay visible, and values after it are not
    /// processed. Duplicate values are harmless. Screen order comes from the panel, not from the
    /// array.
    /// </summary>
    private bool ConfigButtons(DialogResult[] buttons)
    {
        HideButtons();
        if (buttons != null)
        {
            foreach (DialogResult result in buttons)
            {
                switch (result)
                {
                    case DialogResult.OK:
                        buttonOk.Visible = true;
                        break;
                    case DialogResult.Cancel:
                        buttonCancel.Visible = true;
                        break;
                    case DialogResult.Abort:
                        buttonAbort.Visible = true;
                        break;
                    case DialogResult.Retry:
                        buttonRetry.Visible = true;
                        break;
                    case DialogResult.Ignore:
                        buttonIgnore.Visible = true;
                        break;
                    case DialogResult.Yes:
                        buttonYes.Visible = true;
                        break;
                    case DialogResult.No:
                        buttonNo.Visible = true;
                        break;
                    default:
                        return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Builds a path from four corner arcs of diameter d and a full-width band from d/2 to Height -
    /// d/2, then makes it the window region. The region and the borderless style are set again on
    /// every paint while CornerRadius is positive.
    /// </summary>
    private void UiMessageBox_Paint(object sender, PaintEventArgs e)
    {
        if (CornerRadius <= 0)
            return;

        // create rounded rectangle
        GraphicsPath gp = new GraphicsPath();
        int d = CornerRadius;

        /* Top Left Corner  */
        gp.AddArc(0, 0, d, d, 180, 90);
        /* Top Right Corner */
        gp.AddArc(Width - d - 1, 0, d, d, 270, 90);
        /*            Middle              */
        gp.AddRectangle(new Rectangle(0, d/2, Width, Height - d));
        /*       Bottom Left Corner       */
        gp.AddArc(0, Height - d, d, d, -270, 90);
        /*      Bottom Right Corner       */
        gp.AddArc(Width - d - 1, Height - d, d, d, 360, 90);

        /* Set Form border to new shape */
        Region = new Region(gp);
        this.FormBorderStyle = FormBorderStyle.None;
    }

    #endregion 

    #region Dispose

    /// <summary>
    /// The designer container is disposed only when disposing managed state; the base form handles
    /// the rest.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
            components.Dispose();
        base.Dispose(disposing);
    }

    #endregion

    #region Windows Form Designer generated code


    /// <summary>
    /// This method is required for Windows Forms designer support.
    /// Do not change the method contents inside the source code editor. The Forms designer might
    /// not be able to load this method if it was changed manually.
    /// </summary>
    private void InitializeComponent() {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AtgUiMessageBox));
        this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        this.pbLogo = new System.Windows.Forms.PictureBox();
        this.panelForButtons = new System.Windows.Forms.Panel();
        this.buttonOk = new FancyButton.AlohaFancyButton();
        this.buttonYes = new FancyButton.AlohaFancyButton();
        this.buttonAbort = new FancyButton.AlohaFancyButton();
        this.buttonRetry = new FancyButton.AlohaFancyButton();
        this.buttonNo = new FancyButton.AlohaFancyButton();
        this.buttonIgnore = new FancyButton.AlohaFancyButton();
        this.buttonCancel = new FancyButton.AlohaFancyButton();
        this.labelMessage = new System.Windows.Forms.Label();
        this.tableLayoutPanel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
        this.panelForButtons.SuspendLayout();
        this.SuspendLayout();
        // 
        // tableLayoutPanel1
        // 
        this.tableLayoutPanel1.ColumnCount = 1;
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tableLayoutPanel1.Controls.Add(this.pbLogo, 0, 0);
        this.tableLayoutPanel1.Controls.Add(this.panelForButtons, 0, 2);
        this.tableLayoutPanel1.Controls.Add(this.labelMessage, 0, 1);
        this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        this.tableLayoutPanel1.RowCount = 3;
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 81F));
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 70F));
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
        this.tableLayoutPanel1.Size = new System.Drawing.Size(798, 598);
        this.tableLayoutPanel1.TabIndex = 0;
        // 
        // pbLogo
        // 
        this.pbLogo.Dock = System.Windows.Forms.DockStyle.Fill;
        this.pbLogo.Location = new System.Drawing.Point(3, 3);
        this.pbLogo.Name = "pbLogo";
        this.pbLogo.Size = new System.Drawing.Size(792, 75);
        this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
        this.pbLogo.TabIndex = 65;
        this.pbLogo.TabStop = false;
        // 
        // panelForButtons
        // 
        this.panelForButtons.Controls.Add(this.buttonOk);
        this.panelForButtons.Controls.Add(this.buttonYes);
        this.panelForButtons.Controls.Add(this.buttonAbort);
        this.panelForButtons.Controls.Add(this.buttonRetry);
        this.panelForButtons.Controls.Add(this.buttonNo);
        this.panelForButtons.Controls.Add(this.buttonIgnore);
        this.panelForButtons.Controls.Add(this.buttonCancel);
        this.panelForButtons.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panelForButtons.Location = new System.Drawing.Point(3, 445);
        this.panelForButtons.Name = "panelForButtons";
        this.panelForButtons.Size = new System.Drawing.Size(792, 150);
        this.panelForButtons.TabIndex = 66;
        this.panelForButtons.Layout += new System.Windows.Forms.LayoutEventHandler(this.panelForButtons_Layout);
        // 
        // buttonOk
        // 
        this.buttonOk.ActualBackColor = System.Drawing.Color.Empty;
        this.buttonOk.BackColor = System.Drawing.SystemColors.ControlLight;
        this.buttonOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonOk.BackgroundImage")));
        this.buttonOk.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        this.buttonOk.BorderColor = System.Drawing.Color.Empty;
        this.buttonOk.ButtonImage = null;
        this.buttonOk.CornerRadius = 6;
        this.buttonOk.DarkColorFactor = 0.25D;
        this.buttonOk.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
        this.buttonOk.DrawWhenDisabled = true;
        this.buttonOk.EndColor = System.Drawing.Color.Empty;
        this.buttonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.buttonOk.IndicateSelectedButton = false;
        this.buttonOk.LightColorFactor = 0.75D;
        this.buttonOk.Location = new System.Drawing.Point(3, 4);
        this.buttonOk.Name = "buttonOk";
        this.buttonOk.NumberOfSteps = 1;
        this.buttonOk.RoundedEdgePercent = 20D;
        this.buttonOk.Size = new System.Drawing.Size(105, 45);
        this.buttonOk.StartColor = System.Drawing.Color.Empty;
        this.buttonOk.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
        this.buttonOk.TabIndex = 52;
        this.buttonOk.Text = "OK";
        this.buttonOk.TextColorDisabled = System.Drawing.Color.Gray;
        this.buttonOk.TextTop = null;
        this.buttonOk.UseVisualStyleBackColor = false;
        this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
        // 
        // buttonYes
        // 
        this.buttonYes.ActualBackColor = System.Drawing.Color.Empty;
        this.buttonYes.BackColor = System.Drawing.SystemColors.ControlLight;
        this.buttonYes.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonYes.BackgroundImage")));
        this.buttonYes.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        this.buttonYes.BorderColor = System.Drawing.Color.Empty;
        this.buttonYes.ButtonImage = null;
        this.buttonYes.CornerRadius = 6;
        this.buttonYes.DarkColorFactor = 0.25D;
        this.buttonYes.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
        this.buttonYes.DrawWhenDisabled = true;
        this.buttonYes.EndColor = System.Drawing.Color.Empty;
        this.buttonYes.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.buttonYes.IndicateSelectedButton = false;
        this.buttonYes.LightColorFactor = 0.75D;
        this.buttonYes.Location = new System.Drawing.Point(114, 4);
        this.buttonYes.Name = "buttonYes";
        this.buttonYes.NumberOfSteps = 1;
        this.buttonYes.RoundedEdgePercent = 20D;
        this.buttonYes.Size = new System.Drawing.Size(105, 45);
        this.buttonYes.StartColor = System.Drawing.Color.Empty;
        this.buttonYes.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
        this.buttonYes.TabIndex = 53;
        this.buttonYes.Text = "Yes";
        this.buttonYes.TextColorDisabled = System.Drawing.Color.Gray;
        this.buttonYes.TextTop = null;
        this.buttonYes.UseVisualStyleBackColor = false;
        this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
        // 
        // buttonAbort
        // 
        this.buttonAbort.ActualBackColor = System.Drawing.Color.Empty;
        this.buttonAbort.BackColor = System.Drawing.SystemColors.ControlLight;
        this.buttonAbort.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonAbort.BackgroundImage")));
        this.buttonAbort.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        this.buttonAbort.BorderColor = System.Drawing.Color.Empty;
        this.buttonAbort.ButtonImage = null;
        this.buttonAbort.CornerRadius = 6;
        this.buttonAbort.DarkColorFactor = 0.25D;
        this.buttonAbort.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
        this.buttonAbort.DrawWhenDisabled = true;
        this.buttonAbort.EndColor = System.Drawing.Color.Empty;
        this.buttonAbort.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.buttonAbort.IndicateSelectedButton = false;
        this.buttonAbort.LightColorFactor = 0.75D;
        this.buttonAbort.Location = new System.Drawing.Point(225, 4);
        this.buttonAbort.Name = "buttonAbort";
        this.buttonAbort.NumberOfSteps = 1;
        this.buttonAbort.RoundedEdgePercent = 20D;
        this.buttonAbort.Size = new System.Drawing.Size(105, 45);
        this.buttonAbort.StartColor = System.Drawing.Color.Empty;
        this.buttonAbort.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
        this.buttonAbort.TabIndex = 54;
        this.buttonAbort.Text = "Abort";
        this.buttonAbort.TextColorDisabled = System.Drawing.Color.Gray;
        this.buttonAbort.TextTop = null;
        this.buttonAbort.UseVisualStyleBackColor = false;
        this.buttonAbort.Click += new System.EventHandler(this.buttonAbort_Click);
        // 
        // buttonRetry
        // 
        this.buttonRetry.ActualBackColor = System.Drawing.Color.Empty;
        this.buttonRetry.BackColor = System.Drawing.SystemColors.ControlLight;
        this.buttonRetry.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonRetry.BackgroundImage")));
        this.buttonRetry.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        this.buttonRetry.BorderColor = System.Drawing.Color.Empty;
        this.buttonRetry.ButtonImage = null;
        this.buttonRetry.CornerRadius = 6;
        this.buttonRetry.DarkColorFactor = 0.25D;
        this.buttonRetry.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
        this.buttonRetry.DrawWhenDisabled = true;
        this.buttonRetry.EndColor = System.Drawing.Color.Empty;
        this.buttonRetry.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.buttonRetry.IndicateSelectedButton = false;
        this.buttonRetry.LightColorFactor = 0.75D;
        this.buttonRetry.Location = new System.Drawing.Point(336, 4);
        this.buttonRetry.Name = "buttonRetry";
        this.buttonRetry.NumberOfSteps = 1;
        this.buttonRetry.RoundedEdgePercent = 20D;
        this.buttonRetry.Size = new System.Drawing.Size(105, 45);
        this.buttonRetry.StartColor = System.Drawing.Color.Empty;
        this.buttonRetry.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
        this.buttonRetry.TabIndex = 55;
        this.buttonRetry.Text = "Retry";
        this.buttonRetry.TextColorDisabled = System.Drawing.Color.Gray;
        this.buttonRetry.TextTop = null;
        this.buttonRetry.UseVisualStyleBackColor = false;
        this.buttonRetry.Click += new System.EventHandler(this.buttonRetry_Click);
        // 
        // buttonNo
        // 
        this.buttonNo.ActualBackColor = System.Drawing.Color.Empty;
        this.buttonNo.BackColor = System.Drawing.SystemColors.ControlLight;
        this.buttonNo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonNo.BackgroundImage")));
        this.buttonNo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        this.buttonNo.BorderColor = System.Drawing.Color.Empty;
        this.buttonNo.ButtonImage = null;
        this.buttonNo.CornerRadius = 6;
        this.buttonNo.DarkColorFactor = 0.25D;
        this.buttonNo.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
        this.buttonNo.DrawWhenDisabled = true;
        this.buttonNo.EndColor = System.Drawing.Color.Empty;
        this.buttonNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.buttonNo.IndicateSelectedButton = false;
        this.buttonNo.LightColorFactor = 0.75D;
        this.buttonNo.Location = new System.Drawing.Point(447, 4);
        this.buttonNo.Name = "buttonNo";
        this.buttonNo.NumberOfSteps = 1;
        this.buttonNo.RoundedEdgePercent = 20D;
        this.buttonNo.Size = new System.Drawing.Size(105, 45);
        this.buttonNo.StartColor = System.Drawing.Color.Empty;
        this.buttonNo.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
        this.buttonNo.TabIndex = 56;
        this.buttonNo.Text = "No";
        this.buttonNo.TextColorDisabled = System.Drawing.Color.Gray;
        this.buttonNo.TextTop = null;
        this.buttonNo.UseVisualStyleBackColor = false;
        this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
        // 
        // buttonIgnore
        // 
        this.buttonIgnore.ActualBackColor = System.Drawing.Color.Empty;
        this.buttonIgnore.BackColor = System.Drawing.SystemColors.ControlLight;
        this.buttonIgnore.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonIgnore.BackgroundImage")));
        this.buttonIgnore.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        this.buttonIgnore.BorderColor = System.Drawing.Color.Empty;
        this.buttonIgnore.ButtonImage = null;
        this.buttonIgnore.CornerRadius = 6;
        this.buttonIgnore.DarkColorFactor = 0.25D;
        this.buttonIgnore.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
        this.buttonIgnore.DrawWhenDisabled = true;
        this.buttonIgnore.EndColor = System.Drawing.Color.Empty;
        this.buttonIgnore.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.buttonIgnore.IndicateSelectedButton = false;
        this.buttonIgnore.LightColorFactor = 0.75D;
        this.buttonIgnore.Location = new System.Drawing.Point(558, 4);
        this.buttonIgnore.Name = "buttonIgnore";
        this.buttonIgnore.NumberOfSteps = 1;
        this.buttonIgnore.RoundedEdgePercent = 20D;
        this.buttonIgnore.Size = new System.Drawing.Size(105, 45);
        this.buttonIgnore.StartColor = System.Drawing.Color.Empty;
        this.buttonIgnore.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
        this.buttonIgnore.TabIndex = 57;
        this.buttonIgnore.Text = "Ignore";
        this.buttonIgnore.TextColorDisabled = System.Drawing.Color.Gray;
        this.buttonIgnore.TextTop = null;
        this.buttonIgnore.UseVisualStyleBackColor = false;
        this.buttonIgnore.Click += new System.EventHandler(this.buttonIgnore_Click);
        // 
        // buttonCancel
        // 
        this.buttonCancel.ActualBackColor = System.Drawing.Color.Empty;
        this.buttonCancel.BackColor = System.Drawing.SystemColors.ControlLight;
        this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
        this.buttonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        this.buttonCancel.BorderColor = System.Drawing.Color.Empty;
        this.buttonCancel.ButtonImage = null;
        this.buttonCancel.CornerRadius = 6;
        this.buttonCancel.DarkColorFactor = 0.25D;
        this.buttonCancel.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
        this.buttonCancel.DrawWhenDisabled = true;
        this.buttonCancel.EndColor = System.Drawing.Color.Empty;
        this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.buttonCancel.IndicateSelectedButton = false;
        this.buttonCancel.LightColorFactor = 0.75D;
        this.buttonCancel.Location = new System.Drawing.Point(669, 4);
        this.buttonCancel.Name = "buttonCancel";
        this.buttonCancel.NumberOfSteps = 1;
        this.buttonCancel.RoundedEdgePercent = 20D;
        this.buttonCancel.Size = new System.Drawing.Size(105, 45);
        this.buttonCancel.StartColor = System.Drawing.Color.Empty;
        this.buttonCancel.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
        this.buttonCancel.TabIndex = 58;
        this.buttonCancel.Text = "Cancel";
        this.buttonCancel.TextColorDisabled = System.Drawing.Color.Gray;
        this.buttonCancel.TextTop = null;
        this.buttonCancel.UseVisualStyleBackColor = false;
        this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
        // 
        // labelMessage
        // 
        this.labelMessage.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.labelMessage.AutoSize = true;
        this.labelMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.labelMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.labelMessage.Location = new System.Drawing.Point(389, 250);
        this.labelMessage.MinimumSize = new System.Drawing.Size(20, 20);
        this.labelMessage.Name = "labelMessage";
        this.labelMessage.Size = new System.Drawing.Size(20, 22);
        this.labelMessage.TabIndex = 67;
        // 
        // AtgUiMessageBox
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(798, 598);
        this.Controls.Add(this.tableLayoutPanel1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.Name = "AtgUiMessageBox";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.TopMost = true;
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UiMessageBox_FormClosing);
        this.Paint += new System.Windows.Forms.PaintEventHandler(this.UiMessageBox_Paint);
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
        this.panelForButtons.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    #endregion

    #region Fields
    /// <summary>
    /// Maximum characters per line used by the Text setter. The MaxLineLength setter clamps every
    /// later value to 16–100.
    /// </summary>
    private int _iMaxLineLength = 64;
    private IContainer components;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.PictureBox pbLogo;
    private FancyButton.AlohaFancyButton buttonOk;
    private FancyButton.AlohaFancyButton buttonYes;
    /// <summary>
    /// Holds all seven buttons. The order in which InitializeComponent adds them is the
    /// left-to-right order ArrangeButtons uses.
    /// </summary>
    private System.Windows.Forms.Panel panelForButtons;
    private FancyButton.AlohaFancyButton buttonAbort;
    private FancyButton.AlohaFancyButton buttonNo;
    /// <summary>
    /// The label auto-sizes and is not anchored, so it stays centred in the table's middle row. The
    /// constructors remove the border the designer gives it.
    /// </summary>
    private System.Windows.Forms.Label labelMessage;
    private FancyButton.AlohaFancyButton buttonIgnore;
    private FancyButton.AlohaFancyButton buttonRetry;
    private FancyButton.AlohaFancyButton buttonCancel;
    /// <summary>
    /// Defaults to 0, so the window keeps its rectangular shape unless CornerRadius is set.
    /// </summary>
    private int _iCornerRadius;
    #endregion
}
}
