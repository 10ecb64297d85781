namespace MireVik.Forms
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  using TelteBex;

  using RalreTia;

  using SybeDorPayPalServer;

  public partial class ChooseTabScreen : AtgFormBase
  {
    #region Fields

    private readonly ILogWriter debout;

    private readonly SybeDorPayPalServer server;

    private Tab[] data;

    private ConfirmTabScreen confirm;

    /// <summary>
    /// The selected.
    /// </summary>
    public Tab Selected;

    /// <summary>
    /// The refresh event.
    /// </summary>
    public event EventHandler RefreshEvent;

    /// <summary>
    /// The success event.
    /// </summary>
    public event EventHandler<SuccessEventArgs> SuccessEvent;

    #endregion

    #region Constructors and Destructors
    /// <summary>
    /// Default logwriter.
    /// </summary>
    /// <remarks>
    /// required by the designer.
    /// </remarks>
    public ChooseTabScreen()
      : this(new NullLogWriter(), "Designer")
    {
    }
  
    /// <summary>
    /// Initializes a new instance of the ChooseTab class.
    /// </summary>
    public ChooseTabScreen(ILogWriter l, string createdBy, SybeDorPayPalServer server = null)
      : this(l, createdBy, RalreTia.POS.UI.AlohaWindowBounds.AlohaRect, server)
    {
    }

    /// <summary>
    /// Initializes a new instance of the ChooseTabScreen class.
    /// </summary>
    /// <param name="l">
    /// The l.
    /// </param>
    /// <param name="createdBy">
    /// The created by.
    /// </param>
    /// <param name="rect">
    /// The rect.
    /// </param>
    /// <param name="server">
    /// The server.
    /// </param>
    public ChooseTabScreen(ILogWriter l, string createdBy, Rectangle rect, SybeDorPayPalServer server = null)
      : base(l, createdBy, rect)
    {
      this.server = server;
      this.InitializeComponent();

      this.debout = l;
      this.keyboard1.TextChanged += this.keyboard1_TextChanged;
      this.textBox1.TextChanged += this.textBox1_TextChanged;
      Load += this.StretchOnLoad;
    }
    #endregion

    /// <summary>
    /// This default is sent to the confirmation screen unless the host sets CheckTotal first.
    /// </summary>
    public double CheckTotal = 5.99;

    public double? MaxTipAmount { get; set; }

    #region Methods

    private void StretchOnLoad(object sender, EventArgs e)
    {
      // Controls[0] is panel1, the only control the designer adds to the form. It is stretched to
      // the form's full size, which the base constructor sets from the bounds rectangle.
      Control c = this.Controls[0];
      c.Left = 0;
      c.Top = 0;
      c.Height = Height;
      c.Width = Width;
    }

    /// <summary>
    /// When the text changes on the textbox.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    private void textBox1_TextChanged(object sender, EventArgs e)
    {
      // The keyboard handler writes back into textBox1. Copying only when the texts differ keeps
      // the two TextChanged handlers from re-triggering each other.
      if (this.keyboard1.Text != this.textBox1.Text)
      {
        this.keyboard1.Text = this.textBox1.Text;
      }

      this.FilterList(this.textBox1.Text);
    }

    /// <summary>
    /// The filter list.
    /// </summary>
    /// <param name="s">
    /// The s.
    /// </param>
    private void FilterList(string s)
    {
      // An empty search restores the full list. If LoadData has not run yet, data is null and
      // ShowTabs shows the "no customers" label.
      if (String.IsNullOrEmpty(s) || this.data == null)
      {
        this.flowLayoutPanel1.Controls.Clear();
        this.ShowTabs(this.data);
        return;
      }

      var newTabList = new List<Tab>();
      foreach (Tab t in this.data)
      {
        // The match is a case-insensitive substring test, so "ann" matches "JOANNE".
        if (t.customerName.ToUpper().Contains(s.ToUpper()))
        {
          newTabList.Add(t);
        }
      }

      this.flowLayoutPanel1.Controls.Clear();
      this.ShowTabs(newTabList.ToArray());
    }

    /// <summary>
    /// The keyboard 1_ text changed.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    private void keyboard1_TextChanged(object sender, EventArgs e)
    {
      this.textBox1.Text = this.keyboard1.Text;
      this.textBox1.Invalidate();
    }

    #endregion

    /// <summary>
    /// The load data.
    /// </summary>
    /// <param name="tabs">
    /// The tabs.
    /// </param>
    public void LoadData(Tab[] tabs)
    {
      this.debout.WriteFunctionStart("LoadData");
      try
      {
        // thread invocation for safety in pos threading model
        if (this.flowLayoutPanel1.InvokeRequired)
        {
          this.debout.Write("Invoking");
          // Invoke runs LoadData again on the UI thread and waits for it. There InvokeRequired is
          // false, and that call catches and logs its own exceptions.
          this.Invoke(new MethodInvoker(() => this.LoadData(tabs)));
          return;
        }

        // data holds the full list of tabs returned from the server.
        // this list is filtered by the search box
        this.data = tabs;
        // data keeps the unfiltered list. FilterList only changes which tiles are shown and never
        // replaces data.
        this.ShowTabs(tabs);
      }
      catch (Exception ex)
      {
        this.debout.WriteException("LoadData", ex);
      }
      finally
      {
        this.debout.WriteFunctionEnd("LoadData");
      }
    }

    /// <summary>
    /// The show tabs.
    /// </summary>
    /// <param name="tabs">
    /// The tabs.
    /// </param>
    private void ShowTabs(Tab[] tabs)
    {
      this.debout.WriteFunctionStart("ShowTabs");
      try
      {
        this.flowLayoutPanel1.Controls.Clear();

        // The placeholder label fills the whole panel, so it is sized from the panel at the time
        // it is shown.
        if (tabs == null || tabs.Length == 0)
        {
          var none = new Label();
          none.AutoSize = false;
          none.TextAlign = ContentAlignment.MiddleCenter;
          none.ForeColor = Color.White;
          none.Font = new Font(@"Arial", 18F, FontStyle.Bold, GraphicsUnit.Point, 0);
          none.Left = 0;
          none.Top = 0;
          none.Width = flowLayoutPanel1.Width;
          none.Height = flowLayoutPanel1.Height;
          none.Text =
            @"There are no customers currently checked in.  Press Refresh to check for new customer check ins.";
          this.flowLayoutPanel1.Controls.Add(none);
          return;
        }

        foreach (Tab t in tabs)
        {
          // Only tabs whose status is exactly "active", compared case-sensitively, become tiles.
          if (t.status != "active")
          {
            continue;
          }

          var ctrl = new global::MireVik.Controls.TabControl();
          ctrl.Click += this.ctrl_Click;
          try
          {
            this.debout.Write("Loading tab {0}", t);
            ctrl.Load(t, this.server);
          }
          catch (Exception ex)
          {
            this.debout.Write(LogSeverityLevel.ERROR, "Exception while loading tab {0}", t);
            this.debout.WriteException("ShowTabs", ex);
            // A tab that fails to load is logged and left out, so one bad tab does not stop the
            // rest from showing.
            continue;
          }

          this.flowLayoutPanel1.Controls.Add(ctrl);
        }
      }
      catch (Exception ex)
      {
        this.debout.WriteException("ShowTabs", ex);
      }
      finally
      {
        this.debout.WriteFunctionEnd("ShowTabs");
      }
    }

    private void ctrl_Click(object sender, EventArgs e)
    {
      var ctrl = sender as global::MireVik.Controls.TabControl;
      if (ctrl == null)
      {
        return;
      }

      this.Selected = ctrl.Tab;
      // This screen stays hidden while the confirmation is open. Any result other than OK shows it
      // again.
      this.Hide();
      this.confirm = new ConfirmTabScreen(this.LogWriter, this._createdBy, this.WindowBounds, this.server);
      this.confirm.Load(this.Selected, this.CheckTotal, this.MaxTipAmount);
      this.confirm.DialogDone += this.confirm_DialogDone;
      this.confirm.Show();
    }

    void confirm_DialogDone(RalreTia.AtgDialogDoneArgs args)
    {
      if (args.DialogResult == DialogResult.OK)
      {
        // Tab, tip and amount come from the confirmation screen, not from Selected.
        var a = new SuccessEventArgs();
        a.Tab = this.confirm.Tab;
        a.Tip = this.confirm.Tip;
        a.Amount = this.confirm.Amount;

        if (this.SuccessEvent != null)
        {
          this.SuccessEvent(this, a);
          this.DialogOK();
        }
      }
      else 
      {
        Show();
      }
    }

    /// <summary>
    /// Cancel...
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    private void alohaFancyButton3_Click(object sender, EventArgs e)
    {
      this.DialogCancel();
    }

    /// <summary>
    /// Refresh..
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    private void alohaFancyButton2_Click(object sender, EventArgs e)
    {
      if (this.RefreshEvent != null)
      {
        // This screen does not fetch tabs itself. New tabs appear only when LoadData is called
        // again.
        this.RefreshEvent(this, null);
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">
    /// true if managed resources should be disposed; otherwise, false.
    /// </param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>Success event....</summary>
    public class SuccessEventArgs : EventArgs
    {
      /// <summary>
      /// Filled from the confirmation screen when it closes with OK.
      /// </summary>
      public Tab Tab;

      public double Amount;

      public double Tip;
    }
  }
}
