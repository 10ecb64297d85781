/*
 * Shows a dialog that collects several inputs at once and accepts them only when all are filled.
 * The constructor builds a controller from the input descriptions, adds one InputItem row per
 * description to a top-down flow panel, then applies colors and background from the message-box
 * options. The controller's PropertyChanged event drives OK's enabled state, and the
 * EnabledChanged handler recolors OK to match. OK and Cancel close through the base form's
 * DialogOK and DialogCancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RalreTia.Controls.MultiTypeInput
{
    public class MultiTypeInputDlg : AtgFormBase
    {
        protected MultiTypeInputController Controller;
        private IContainer components;
        private FlowLayoutPanelWithoutScrollBar InputsFlowLayoutPanel;
        private FancyButton.AlohaFancyButton CancelButton;
        private FancyButton.AlohaFancyButton OkButton;
        private TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// One row per input; OK is enabled once every input is set. Card inputs take swipes
        /// through the interceptor and helper given here.
        /// </summary>
        public MultiTypeInputDlg(InputItemData[] inputData, AtgMessageBoxOptions options, TelteBex.ILogWriter log,
            IMagCardInterceptor magCardInterceptor, IMagCardHelper magCardHelper, MagcardDataFields magcardDataField)
            : base(log, "MultiTypeInputDlg")
        {
            Controller = new MultiTypeInputController(inputData);
            InitializeComponent();
            foreach (InputItemData data in inputData)
            {
                InputsFlowLayoutPanel.Controls.Add(new InputItem(data, log, magCardInterceptor, magCardHelper, magcardDataField));
            }
            InitializeCustomComponent(options);
            // The handler is attached before the first Enabled assignment so a false start turns
            // OK gray; when it starts true no event fires and the designer's YellowGreen stays.
            OkButton.EnabledChanged += OkButton_EnabledChanged;
            OkButton.Enabled = Controller.AreAllSet;
            // Any controller property change re-reads AreAllSet, whichever property changed.
            Controller.PropertyChanged += (sender, e) => OkButton.Enabled = Controller.AreAllSet;
        }

        private void InitializeCustomComponent(AtgMessageBoxOptions param)
        {
            try
            {
                param.SetTextColorOnControl<Label>(Controls);
                this.BackColor = param.Background;
                if (param.BackgroundImage != null)
                {
                    this.BackgroundImage = param.BackgroundImage;
                    this.BackgroundImageLayout = ImageLayout.Stretch;
                }
            }
            catch (Exception ex)
            {
                // Styling errors are logged and swallowed, so the dialog still opens with its
                // designer colors.
                LogWriter.WriteException("AtgMessageBox.InitializeCustomComponent", ex, "InitializeCustomComponent", 77);
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            this.DialogOK();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.DialogCancel();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // InitializeComponent never assigns components, so the null check keeps disposal
                // from failing.
                IContainer container = this.components;
                if (container != null)
                    container.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Two 50% outer columns around two 200-pixel columns center OK and Cancel in row 1, while
        /// the input panel spans all four columns in row 0.
        /// </summary>
        private void InitializeComponent()
        {
            this.InputsFlowLayoutPanel = new FlowLayoutPanelWithoutScrollBar();
            this.CancelButton = new FancyButton.AlohaFancyButton();
            this.OkButton = new FancyButton.AlohaFancyButton();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            this.InputsFlowLayoutPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.InputsFlowLayoutPanel.AutoSize = true;
            this.InputsFlowLayoutPanel.BackColor = Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan((Control)this.InputsFlowLayoutPanel, 4);
            this.InputsFlowLayoutPanel.FlowDirection = FlowDirection.TopDown;
            this.InputsFlowLayoutPanel.Location = new Point(3, 3);
            this.InputsFlowLayoutPanel.Name = "InputsFlowLayoutPanel";
            this.InputsFlowLayoutPanel.Size = new Size(531, 0);
            this.InputsFlowLayoutPanel.TabIndex = 0;
            this.CancelButton.ActualBackColor = Color.Transparent;
            this.CancelButton.BackColor = SystemColors.ControlLight;
            this.CancelButton.BorderColor = Color.Empty;
            this.CancelButton.ButtonImage = null;
            this.CancelButton.CornerRadius = 10;
            this.CancelButton.DarkColorFactor = 0.25;
            this.CancelButton.DialogResult = DialogResult.Cancel;
            this.CancelButton.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.CancelButton.DrawWhenDisabled = true;
            this.CancelButton.EndColor = Color.Empty;
            this.CancelButton.Font = new Font("Arial", 18f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.CancelButton.IndicateSelectedButton = false;
            this.CancelButton.LightColorFactor = 0.75;
            this.CancelButton.Location = new Point(278, 36);
            this.CancelButton.Margin = new Padding(10, 30, 10, 10);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.NumberOfSteps = 1;
            this.CancelButton.RoundedEdgePercent = 20.0;
            this.CancelButton.Size = new Size(180, 65);
            this.CancelButton.StartColor = Color.Empty;
            this.CancelButton.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
            this.CancelButton.TabIndex = 0;
            this.CancelButton.Text = "Cancel";
            this.CancelButton.TextColorDisabled = Color.Gray;
            this.CancelButton.TextTop = null;
            this.CancelButton.UseVisualStyleBackColor = true;
            this.CancelButton.Click += new EventHandler(this.CancelButton_Click);
            this.OkButton.ActualBackColor = Color.Transparent;
            this.OkButton.BackColor = Color.YellowGreen;
            this.OkButton.BorderColor = Color.Empty;
            this.OkButton.ButtonImage = null;
            this.OkButton.CornerRadius = 10;
            this.OkButton.DarkColorFactor = 0.25;
            this.OkButton.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.OkButton.DrawWhenDisabled = true;
            this.OkButton.EndColor = Color.Empty;
            this.OkButton.Font = new Font("Arial", 18f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.OkButton.ForeColor = Color.Black;
            this.OkButton.IndicateSelectedButton = false;
            this.OkButton.LightColorFactor = 0.75;
            this.OkButton.Location = new Point(78, 36);
            this.OkButton.Margin = new Padding(10, 30, 10, 10);
            this.OkButton.Name = "OkButton";
            this.OkButton.NumberOfSteps = 1;
            this.OkButton.RoundedEdgePercent = 20.0;
            this.OkButton.Size = new Size(180, 65);
            this.OkButton.StartColor = Color.Empty;
            this.OkButton.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
            this.OkButton.TabIndex = 1;
            this.OkButton.Text = "OK";
            this.OkButton.TextColorDisabled = Color.Gray;
            this.OkButton.TextTop = null;
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new EventHandler(this.OkButton_Click);
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.BackColor = Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.tableLayoutPanel1.Controls.Add((Control)this.InputsFlowLayoutPanel, 0, 0);
            this.tableLayoutPanel1.Controls.Add((Control)this.OkButton, 1, 1);
            this.tableLayoutPanel1.Controls.Add((Control)this.CancelButton, 2, 1);
            this.tableLayoutPanel1.Location = new Point(12, 12);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new Size(537, 524);
            this.tableLayoutPanel1.TabIndex = 2;
            this.AcceptButton = (IButtonControl)this.OkButton;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(561, 548);
            this.Controls.Add((Control)this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Name = "MultiTypeInputDlg";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void OkButton_EnabledChanged(object sender, EventArgs e)
        {
            if (((Control)sender).Enabled)
                this.OkButton.BackColor = Color.YellowGreen;
            else
                this.OkButton.BackColor = Color.LightGray;
        }
    }
}
