/*
 * Shows a touch-screen entry form where two text values are typed on an on-screen keyboard,
 * collected by a NumberPadController, and handed to a MemberEntryScreenController. The constructor
 * works in a fixed order, because each step uses controls the step before it created. It builds
 * the designer controls first, then binds the controller (which receives this form through
 * SetView) and the pad, and only then hooks the keyboard events. Keyboard text flows into the
 * pad's active input line, and OK moves the pad to its next line. When the pad reports that all
 * values are entered, the pair goes to the controller. Cancel and return-to-previous go straight
 * to the controller, and the controller drives the form through ILoyaltyDialog.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using RalreTia;
using RalreTia.Controls;
using TelteBex;

namespace DrariRio
{
	/// <summary>
	/// ILoyaltyDialog is implemented explicitly, so the members in that region are reachable only
	/// through an ILoyaltyDialog reference.
	/// </summary>
	public class MemberEntryScreen : AtgWindowBase, ILoyaltyDialog
	{
		/// <summary>
		/// Requirement for Visual Studio generated code.
		/// </summary>
		private System.ComponentModel.IContainer components;
		
		
		/// <summary>
		/// Set in InitializeCustomComponent; it receives the OK, cancel and return requests and the
		/// two entered values.
		/// </summary>
		private MemberEntryScreenController _controller;
		/// <summary>
		/// Owns the two input lines and their current values; keyboard text is pushed into it and
		/// the OK button steps it forward.
		/// </summary>
		private NumberPadController _numberPad;

		#region constructor - destructor

		public MemberEntryScreen (MemberEntryScreenController controller, AtgDialogOptions opts, ILogWriter log)
			: base(log,"MemberEntryScreen")
		{
			//
			// The InitializeComponent() call is required to initalize all the
			// controls that were designed using the Visual Studio .NET Designer.
			//
			LogWriter.Write (LogSeverityLevel.Info, ".......................................");
			LogWriter.Write (LogSeverityLevel.Info, "... Entering MemberEntrySearchScreen ...");

			// Must run first: InitializeCustomComponent reads pbLogo, the labels and the buttons,
			// and the handlers hooked below need keyboard to exist.
			InitializeComponentWithResourceManager (); 
			InitializeCustomComponent (controller, opts); 
            // Hooked here rather than in the designer method: keyboard text feeds the pad's active
            // value, and the keyboard's clear button resets the pad.
            this.keyboard.TextChanged += new EventHandler(this.keyboard_TextChanged);
            this.keyboard.ClearClicked += new EventHandler(this.ClearButton_Click);

			LogWriter.Write (LogSeverityLevel.Info, "... Leaving MemberEntrySearchScreen ...");
		}

		private void InitializeCustomComponent (MemberEntryScreenController controller, AtgDialogOptions opts)
		{
			LogWriter.Write (LogSeverityLevel.Info, "... Entering MemberEntrySearchScreen.InitializeCustomComponent ...");

			// Any exception here is logged and not rethrown, so the form is still constructed, but
			// every step after the failing one is skipped.
			try {
				// Logo image
				pbLogo.Image = opts.GetLogo ();

				//
				// Dialog creation and initialization
				//
				DialogTexts dt = controller.DialogTexts;

				_controller = controller;
				// Gives the controller a reference to this form so it can show, close, cancel and
				// query the dialog.
				_controller.SetView (this);

				// The pad's clear and OK captions and its currency format come from the same
				// dialog texts as the form's buttons.
				_numberPad = new NumberPadController (new NumberPadSettings {
					                                      ClearButtonText = dt.ClearButton,
					                                      OkButtonText = dt.OkButton,
					                                      CurrencyFormat = dt.CurrencyFormat
				                                      });

				// Subscribed before the input lines are set up, so the handler is in place for the
				// first completed entry.
				_numberPad.AllInputValuesEntered += HandleAllInputValuesEntered;
				// Must hold at least two entries; with fewer, indexing at [1] throws, the catch
				// logs it, and the buttons keep their designer texts and get no timer reset hooks.
				var inputLabels = _controller.GetInputLabelTexts();
				// Input lines are registered between BeginInitialize and EndInitialize; the first
				// pairs label1 with lblDisplayValue1, the second pairs label2 with
				// lblDisplayValue2, both as text input.
				_numberPad.BeginInitialize ();
				_numberPad.SetupInputLine (inputLabels[0], label1, lblDisplayValue1, NumberPadOptions.NumberPadTypes.Text, null);
				_numberPad.SetupInputLine (inputLabels[1], label2, lblDisplayValue2, NumberPadOptions.NumberPadTypes.Text, null);
				_numberPad.EndInitialize ();

				// Replace the designer captions with the controller's dialog texts.
				this.buttonCancel.Text = dt.CancelButton;
				this.buttonOK.Text = dt.OkButton;
				this.btnReturnPreviousDialogue.Text = dt.ReturnToPreviousPage;

                //Cancel timer
                this.buttonCancel.Click += new System.EventHandler(this.OnResetLogoutTimerBtnClick);
                // Each of these buttons now has two Click handlers; the designer's handler was
                // added first, so it runs before the logout timer reset.
                this.buttonOK.Click += new System.EventHandler(this.OnResetLogoutTimerBtnClick);
                this.btnReturnPreviousDialogue.Click += new System.EventHandler(this.OnResetLogoutTimerBtnClick);
			} catch (Exception ex) {
				LogWriter.WriteException ("MemberEntrySearchScreen.InitializeCustomComponent", ex);
			}

			LogWriter.Write (LogSeverityLevel.Info, "... Leaving MemberEntrySearchScreen.InitializeCustomComponent ...");
		}

		/// <summary>
		/// Raised by the pad when all values are in; passes them to OnOK in input line order,
		/// Value1 first, as a two-element array.
		/// </summary>
		private void HandleAllInputValuesEntered (object message)
		{
			_controller.OnOK (new string[2] { _numberPad.Value1, _numberPad.Value2 });
		}

		/// <summary>
		/// Moves the pad to its next input first, then empties the on-screen keyboard so typing
		/// starts fresh for that input. Completion is reported only through AllInputValuesEntered,
		/// never from here.
		/// </summary>
		private void HandleOkButtonClick (object sender, System.EventArgs e)
		{
			_numberPad.ClickNext ();
            this.keyboard.ClearText();
		}

		/// <summary>
		/// Cancel goes straight to the controller without reading the pad's values.
		/// </summary>
		private void HandleCancelButtonClick (object sender, System.EventArgs e)
		{
			_controller.OnCancel ();
		}

		/// <summary>
		/// Forwards to the controller, which decides what the previous dialog is.
		/// </summary>
		private void btnReturnPreviousDialogue_Click (object sender, EventArgs e)
		{
			_controller.OnReturnToPreviousDialog ();
		}

		/// <summary>
		/// Sends the keyboard's whole current text, not just the last key, to the pad on every
		/// change.
		/// </summary>
		private void keyboard_TextChanged (object sender, EventArgs e)
		{
			_numberPad.ChangeText(this.keyboard.Text);
		}
        /// <summary>
        /// Hooked to the keyboard's ClearClicked in the constructor; it resets the pad, not the
        /// keyboard itself.
        /// </summary>
        private void ClearButton_Click(object sender, EventArgs e)
        {
            _numberPad.Reset();
        }
        #endregion



        #region overwrites/events

        /// <summary>
        /// set this to your listener method
        /// </summary>
        protected override void OnResetLogoutTimerBtnClick(object sender, System.EventArgs e)
        {
            // Hooked to the keyboard's Click and to all three buttons; it only passes the call to
            // the base class.
            base.OnResetLogoutTimerBtnClick(sender, e);
        }
 
		#endregion
        

		#region ILoyaltyDialog pass-through overrides
		/// <summary>
		/// Each explicit member forwards to the form or its base class: Show to the form, CloseOK
		/// to DialogOK, Cancel to DialogCancel.
		/// </summary>
		void ILoyaltyDialog.Show ()
		{
			this.Show ();
		}

		void ILoyaltyDialog.CloseOK ()
		{
			DialogOK ();
		}

		void ILoyaltyDialog.Cancel ()
		{
			DialogCancel ();
		}
        bool ILoyaltyDialog.Visible {
            get {
                // Reports the form's own Visible property.
                return Visible;
            }
        }
        #endregion

        #region Dispose
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			// Owned components are released only on an explicit Dispose; the base call runs in
			// both cases.
			if (disposing) {
				if (components != null) {
					components.Dispose ();
				}
			}
			base.Dispose (disposing);
		}

		#endregion
	
		#region Windows Form Designer generated code

        
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponentWithResourceManager()
		{
			// Creates the controls and sets their look and layout between BeginInit/SuspendLayout
			// and EndInit/ResumeLayout, so layout is applied once at the end. It also wires the
			// designer-side Click handlers.
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MemberEntryScreen));
			this.btnReturnPreviousDialogue = new FancyButton.AlohaFancyButton();
			this.keyboard = new RalreTia.Keyboard_Symbols();
			this.lblDisplayValue1 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.pbLogo = new System.Windows.Forms.PictureBox();
			this.lblDisplayValue2 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonCancel = new FancyButton.AlohaFancyButton();
			this.buttonOK = new FancyButton.AlohaFancyButton();
			((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
			this.SuspendLayout();
			// 
			// btnReturnPreviousDialogue
			// 
			this.btnReturnPreviousDialogue.ActualBackColor = System.Drawing.Color.Transparent;
			this.btnReturnPreviousDialogue.BackColor = System.Drawing.SystemColors.ControlLight;
			// Background images are loaded from the form's resource file under these keys.
			this.btnReturnPreviousDialogue.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnReturnPreviousDialogue.BackgroundImage")));
			this.btnReturnPreviousDialogue.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.btnReturnPreviousDialogue.BorderColor = System.Drawing.Color.Transparent;
			this.btnReturnPreviousDialogue.ButtonImage = null;
			this.btnReturnPreviousDialogue.CornerRadius = 20;
			this.btnReturnPreviousDialogue.DarkColorFactor = 0.25;
			this.btnReturnPreviousDialogue.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Always;
			this.btnReturnPreviousDialogue.DrawWhenDisabled = true;
			this.btnReturnPreviousDialogue.EndColor = System.Drawing.Color.DarkGray;
			this.btnReturnPreviousDialogue.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnReturnPreviousDialogue.IndicateSelectedButton = false;
			this.btnReturnPreviousDialogue.LightColorFactor = 0.75;
			this.btnReturnPreviousDialogue.Location = new System.Drawing.Point(587, 493);
			this.btnReturnPreviousDialogue.Name = "btnReturnPreviousDialogue";
			this.btnReturnPreviousDialogue.NumberOfSteps = 1;
			this.btnReturnPreviousDialogue.RoundedEdgePercent = 20;
			this.btnReturnPreviousDialogue.Size = new System.Drawing.Size(185, 57);
			this.btnReturnPreviousDialogue.StartColor = System.Drawing.Color.WhiteSmoke;
			this.btnReturnPreviousDialogue.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.btnReturnPreviousDialogue.TabIndex = 57;
			// Placeholder, replaced by dt.ReturnToPreviousPage in InitializeCustomComponent.
			this.btnReturnPreviousDialogue.Text = "Return to\r\nPrevious Page";
			this.btnReturnPreviousDialogue.TextColorDisabled = System.Drawing.Color.Gray;
			this.btnReturnPreviousDialogue.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.btnReturnPreviousDialogue.TextTop = null;
			// With UseMnemonic off, an ampersand in the runtime text shows literally instead of
			// marking an access key.
			this.btnReturnPreviousDialogue.UseMnemonic = false;
			this.btnReturnPreviousDialogue.UseVisualStyleBackColor = false;
			this.btnReturnPreviousDialogue.Click += new System.EventHandler(this.btnReturnPreviousDialogue_Click);
			// 
			// keyboard
			// 
			this.keyboard.BackColor = System.Drawing.Color.Transparent;
			this.keyboard.Location = new System.Drawing.Point(48, 164);
			this.keyboard.Name = "keyboard";
			this.keyboard.Size = new System.Drawing.Size(676, 300);
			this.keyboard.TabIndex = 56;
			// Only the keyboard's Click resets the logout timer here; its TextChanged and
			// ClearClicked handlers are hooked in the constructor.
			this.keyboard.Click += new System.EventHandler(this.OnResetLogoutTimerBtnClick);
			// 
			// lblDisplayValue1
			// 
			this.lblDisplayValue1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblDisplayValue1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDisplayValue1.Location = new System.Drawing.Point(199, 101);
			this.lblDisplayValue1.Name = "lblDisplayValue1";
			this.lblDisplayValue1.Size = new System.Drawing.Size(573, 23);
			this.lblDisplayValue1.TabIndex = 55;
			// Placeholder text; this label is given to the pad as the first input's value display.
			this.lblDisplayValue1.Text = "value1";
			this.lblDisplayValue1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblDisplayValue1.UseMnemonic = false;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
			// Both caption labels end at x 193 (6 + 187 here, 12 + 181 for label2), and both
			// values start at 199. This keeps the right-aligned captions beside the left-aligned
			// values.
			this.label1.Location = new System.Drawing.Point(6, 101);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(187, 23);
			this.label1.TabIndex = 54;
			this.label1.Text = "label1";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label1.UseMnemonic = false;
			// 
			// pbLogo
			// 
			this.pbLogo.Location = new System.Drawing.Point(12, 12);
			this.pbLogo.Name = "pbLogo";
			// Spans x 12 to 774, the same right edge as lblDisplayValue2 (199 + 575).
			this.pbLogo.Size = new System.Drawing.Size(762, 75);
			this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pbLogo.TabIndex = 53;
			this.pbLogo.TabStop = false;
			// 
			// lblDisplayValue2
			// 
			this.lblDisplayValue2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblDisplayValue2.ForeColor = System.Drawing.SystemColors.ControlText;
			// Second row sits directly under the first: 101 + 23 = 124.
			this.lblDisplayValue2.Location = new System.Drawing.Point(199, 124);
			this.lblDisplayValue2.Name = "lblDisplayValue2";
			this.lblDisplayValue2.Size = new System.Drawing.Size(575, 23);
			this.lblDisplayValue2.TabIndex = 51;
			this.lblDisplayValue2.Text = "value2";
			this.lblDisplayValue2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblDisplayValue2.UseMnemonic = false;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label2.Location = new System.Drawing.Point(12, 124);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(181, 23);
			this.label2.TabIndex = 50;
			this.label2.Text = "label2";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label2.UseMnemonic = false;
			// 
			// buttonCancel
			// 
			this.buttonCancel.ActualBackColor = System.Drawing.Color.Transparent;
			this.buttonCancel.BackColor = System.Drawing.SystemColors.ControlLight;
			this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
			this.buttonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.buttonCancel.BorderColor = System.Drawing.Color.Transparent;
			this.buttonCancel.ButtonImage = null;
			this.buttonCancel.CornerRadius = 20;
			this.buttonCancel.DarkColorFactor = 0.25;
			this.buttonCancel.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Always;
			this.buttonCancel.DrawWhenDisabled = true;
			this.buttonCancel.EndColor = System.Drawing.Color.DarkGray;
			this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonCancel.IndicateSelectedButton = false;
			this.buttonCancel.LightColorFactor = 0.75;
			// Bottom button row at y 492 to 493 holds OK at x 265, Cancel at 426 and Return at
			// 587. The buttons are 161 px apart, each 155 or more wide with a 6 px gap.
			this.buttonCancel.Location = new System.Drawing.Point(426, 492);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.NumberOfSteps = 1;
			this.buttonCancel.RoundedEdgePercent = 20;
			this.buttonCancel.Size = new System.Drawing.Size(155, 58);
			this.buttonCancel.StartColor = System.Drawing.Color.WhiteSmoke;
			this.buttonCancel.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.buttonCancel.TabIndex = 47;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.TextColorDisabled = System.Drawing.Color.Gray;
			this.buttonCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.buttonCancel.TextTop = null;
			this.buttonCancel.UseMnemonic = false;
			this.buttonCancel.UseVisualStyleBackColor = false;
			// Designer handler; the timer reset handler is appended later, so this one runs first.
			this.buttonCancel.Click += new System.EventHandler(this.HandleCancelButtonClick);
			// 
			// buttonOK
			// 
			this.buttonOK.ActualBackColor = System.Drawing.Color.Transparent;
			this.buttonOK.BackColor = System.Drawing.SystemColors.ControlLight;
			this.buttonOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonOK.BackgroundImage")));
			this.buttonOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.buttonOK.BorderColor = System.Drawing.Color.Transparent;
			this.buttonOK.ButtonImage = null;
			this.buttonOK.CornerRadius = 20;
			this.buttonOK.DarkColorFactor = 0.25;
			this.buttonOK.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Always;
			this.buttonOK.DrawWhenDisabled = true;
			this.buttonOK.EndColor = System.Drawing.Color.DarkGray;
			this.buttonOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonOK.IndicateSelectedButton = false;
			this.buttonOK.LightColorFactor = 0.75;
			this.buttonOK.Location = new System.Drawing.Point(265, 493);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.NumberOfSteps = 1;
			this.buttonOK.RoundedEdgePercent = 20;
			this.buttonOK.Size = new System.Drawing.Size(155, 58);
			this.buttonOK.StartColor = System.Drawing.Color.WhiteSmoke;
			this.buttonOK.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
			this.buttonOK.TabIndex = 46;
			this.buttonOK.Text = "OK";
			this.buttonOK.TextColorDisabled = System.Drawing.Color.Gray;
			this.buttonOK.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.buttonOK.TextTop = null;
			this.buttonOK.UseMnemonic = false;
			this.buttonOK.UseVisualStyleBackColor = false;
			// Designer handler, added before the timer reset handler, so it runs first.
			this.buttonOK.Click += new System.EventHandler(this.HandleOkButtonClick);
			// 
			// MemberEntryScreen
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			// The client area is a fixed 784x562, and the FixedSingle border blocks resizing. With
			// a Manual start position, placement is left to code.
			this.ClientSize = new System.Drawing.Size(784, 562);
			// Add order sets z-order, but none of these controls overlap (the keyboard ends at y
			// 464 and the buttons start at 492), so the order has no visible effect.
			this.Controls.Add(this.btnReturnPreviousDialogue);
			this.Controls.Add(this.keyboard);
			this.Controls.Add(this.pbLogo);
			this.Controls.Add(this.lblDisplayValue1);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.lblDisplayValue2);
			this.Controls.Add(this.label2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "MemberEntryScreen";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
		/// <summary>
		/// Designer-created controls, assigned only in InitializeComponentWithResourceManager, so
		/// they are null until the constructor has run it.
		/// </summary>
		private FancyButton.AlohaFancyButton buttonCancel;
		private FancyButton.AlohaFancyButton buttonOK;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblDisplayValue2;
		private System.Windows.Forms.PictureBox pbLogo;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblDisplayValue1;
		private RalreTia.Keyboard_Symbols keyboard;
		private FancyButton.AlohaFancyButton btnReturnPreviousDialogue;
	}
}
