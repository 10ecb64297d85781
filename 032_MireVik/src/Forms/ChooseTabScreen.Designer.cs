namespace MireVik.Forms
{
  using System.Drawing;
  using System.Windows.Forms;

  public partial class ChooseTabScreen
  {
    private System.ComponentModel.IContainer components;

    private Panel panel1;

    private RalreTia.Keyboard_Symbols keyboard1;

    private FlowLayoutPanel flowLayoutPanel1;

    private FancyButton.AlohaFancyButton alohaFancyButton3;

    private FancyButton.AlohaFancyButton alohaFancyButton2;

    private TextBox textBox1;

    private Panel panel2;

    private Panel panel3;

    private void InitializeComponent()
    {
      this.panel1 = new Panel();
      this.panel2 = new Panel();
      this.textBox1 = new TextBox();
      this.flowLayoutPanel1 = new FlowLayoutPanel();
      this.alohaFancyButton3 = new FancyButton.AlohaFancyButton();
      this.alohaFancyButton2 = new FancyButton.AlohaFancyButton();
      this.keyboard1 = new RalreTia.Keyboard_Symbols();
      this.panel3 = new Panel();
      this.panel1.SuspendLayout();
      this.panel2.SuspendLayout();
      this.panel3.SuspendLayout();
      this.SuspendLayout();

      // panel1
      this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.panel1.BackColor = Color.FromArgb(43, 107, 166);
      this.panel1.Controls.Add(this.panel3);
      this.panel1.Controls.Add(this.keyboard1);
      this.panel1.Location = new Point(12, 12);
      this.panel1.Name = "panel1";
      this.panel1.Size = new Size(1000, 744);
      this.panel1.TabIndex = 0;

      // panel2
      this.panel2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.panel2.BackColor = Color.White;
      this.panel2.Controls.Add(this.textBox1);
      this.panel2.Location = new Point(3, 360);
      this.panel2.Name = "panel2";
      this.panel2.Size = new Size(379, 47);
      this.panel2.TabIndex = 7;

      // textBox1
      this.textBox1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      this.textBox1.BorderStyle = BorderStyle.None;
      this.textBox1.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.textBox1.Location = new Point(3, 11);
      this.textBox1.Name = "textBox1";
      this.textBox1.Size = new Size(373, 24);
      this.textBox1.TabIndex = 2;

      // flowLayoutPanel1
      this.flowLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.flowLayoutPanel1.AutoScroll = true;
      this.flowLayoutPanel1.BackColor = Color.FromArgb(0, 121, 193);
      this.flowLayoutPanel1.Location = new Point(3, 3);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      this.flowLayoutPanel1.Size = new Size(639, 339);
      this.flowLayoutPanel1.TabIndex = 6;

      // alohaFancyButton3
      this.alohaFancyButton3.ActualBackColor = Color.Empty;
      this.alohaFancyButton3.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.alohaFancyButton3.BackColor = Color.FromArgb(128, 207, 255);
      this.alohaFancyButton3.BorderColor = Color.Empty;
      this.alohaFancyButton3.ButtonImage = null;
      this.alohaFancyButton3.CornerRadius = 10;
      this.alohaFancyButton3.DarkColorFactor = 0.25D;
      this.alohaFancyButton3.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
      this.alohaFancyButton3.DrawWhenDisabled = true;
      this.alohaFancyButton3.EndColor = Color.Empty;
      this.alohaFancyButton3.Font = new Font("Arial", 18F, FontStyle.Bold, GraphicsUnit.Point, 0);
      this.alohaFancyButton3.ForeColor = Color.White;
      this.alohaFancyButton3.IndicateSelectedButton = false;
      this.alohaFancyButton3.LightColorFactor = 0.75D;
      this.alohaFancyButton3.Location = new Point(518, 359);
      this.alohaFancyButton3.Name = "alohaFancyButton3";
      this.alohaFancyButton3.NumberOfSteps = 1;
      this.alohaFancyButton3.RoundedEdgePercent = 20D;
      this.alohaFancyButton3.Size = new Size(124, 48);
      this.alohaFancyButton3.StartColor = Color.Empty;
      this.alohaFancyButton3.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
      this.alohaFancyButton3.TabIndex = 5;
      this.alohaFancyButton3.Text = "Cancel";
      this.alohaFancyButton3.TextColorDisabled = Color.Gray;
      this.alohaFancyButton3.TextTop = null;
      this.alohaFancyButton3.UseVisualStyleBackColor = false;
      this.alohaFancyButton3.Click += this.alohaFancyButton3_Click;

      // alohaFancyButton2
      this.alohaFancyButton2.ActualBackColor = Color.Empty;
      this.alohaFancyButton2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.alohaFancyButton2.BackColor = Color.FromArgb(128, 207, 255);
      this.alohaFancyButton2.BorderColor = Color.Empty;
      this.alohaFancyButton2.ButtonImage = null;
      this.alohaFancyButton2.CornerRadius = 10;
      this.alohaFancyButton2.DarkColorFactor = 0.25D;
      this.alohaFancyButton2.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
      this.alohaFancyButton2.DrawWhenDisabled = true;
      this.alohaFancyButton2.EndColor = Color.Empty;
      this.alohaFancyButton2.Font = new Font("Arial", 18F, FontStyle.Bold, GraphicsUnit.Point, 0);
      this.alohaFancyButton2.ForeColor = Color.White;
      this.alohaFancyButton2.IndicateSelectedButton = false;
      this.alohaFancyButton2.LightColorFactor = 0.75D;
      this.alohaFancyButton2.Location = new Point(388, 359);
      this.alohaFancyButton2.Name = "alohaFancyButton2";
      this.alohaFancyButton2.NumberOfSteps = 1;
      this.alohaFancyButton2.RoundedEdgePercent = 20D;
      this.alohaFancyButton2.Size = new Size(124, 48);
      this.alohaFancyButton2.StartColor = Color.Empty;
      this.alohaFancyButton2.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
      this.alohaFancyButton2.TabIndex = 4;
      this.alohaFancyButton2.Text = "Refresh";
      this.alohaFancyButton2.TextColorDisabled = Color.Gray;
      this.alohaFancyButton2.TextTop = null;
      this.alohaFancyButton2.UseVisualStyleBackColor = false;
      this.alohaFancyButton2.Click += this.alohaFancyButton2_Click;

      // keyboard1
      this.keyboard1.Anchor = AnchorStyles.Bottom;
      this.keyboard1.AutoSize = true;
      this.keyboard1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.keyboard1.BackColor = Color.Transparent;
      this.keyboard1.ButtonProperties.ActualBackColor = Color.Empty;
      this.keyboard1.ButtonProperties.BorderColor = Color.Empty;
      this.keyboard1.ButtonProperties.ButtonImage = null;
      this.keyboard1.ButtonProperties.CornerRadius = 6;
      this.keyboard1.ButtonProperties.DarkColorFactor = 0.25D;
      this.keyboard1.ButtonProperties.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
      this.keyboard1.ButtonProperties.DrawWhenDisabled = true;
      this.keyboard1.ButtonProperties.EndColor = Color.DarkGray;
      this.keyboard1.ButtonProperties.LightColorFactor = 0.75D;
      this.keyboard1.ButtonProperties.NumberOfSteps = 1;
      this.keyboard1.ButtonProperties.RoundedEdgePercent = 20D;
      this.keyboard1.ButtonProperties.StartColor = Color.WhiteSmoke;
      this.keyboard1.ButtonProperties.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
      this.keyboard1.ButtonProperties.TextColorDisabled = Color.Gray;
      this.keyboard1.Location = new Point(178, 496);
      this.keyboard1.MaximumSize = new Size(645, 245);
      this.keyboard1.MinimumSize = new Size(645, 245);
      this.keyboard1.Name = "keyboard1";
      this.keyboard1.Size = new Size(645, 245);
      this.keyboard1.TabIndex = 0;

      // panel3
      this.panel3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.panel3.Controls.Add(this.flowLayoutPanel1);
      this.panel3.Controls.Add(this.panel2);
      this.panel3.Controls.Add(this.alohaFancyButton2);
      this.panel3.Controls.Add(this.alohaFancyButton3);
      this.panel3.Location = new Point(178, 77);
      this.panel3.Name = "panel3";
      this.panel3.Size = new Size(645, 413);
      this.panel3.TabIndex = 8;

      // ChooseTabScreen
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(1024, 768);
      this.Controls.Add(this.panel1);
      this.FormBorderStyle = FormBorderStyle.None;
      this.Name = "ChooseTabScreen";
      this.SizeGripStyle = SizeGripStyle.Hide;
      this.Text = "ChooseTabScreen";
      this.TopMost = true;
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.panel2.ResumeLayout(false);
      this.panel2.PerformLayout();
      this.panel3.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
