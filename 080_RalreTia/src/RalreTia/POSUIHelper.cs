using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using FancyButton;
using TelteBex;
using AtgConnect;

namespace RalreTia
{
    /// <summary>
    /// Args passed when dialog in shell is closed
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class AtgDialogDoneArgs : EventArgs
	{
		#region Properties
        /// <summary>
        /// Indicates how the dialog was dismissed
        /// </summary>
		public DialogResult DialogResult { get; set; }

        /// <summary>
        /// The dialog that was closed
        /// </summary>
		public object Sender{get;set;}
		
		/// <summary>
		/// Only the three-argument constructor sets Tag; the two-argument one leaves it null.
		/// </summary>
		public object Tag{get;set;}

		#endregion

		#region Construction
        /// <summary>
        /// Constructes the one and only type of dialog args instance
        /// </summary>
        /// <param name="sender">sender of the closure</param>
        /// <param name="result">dialog result</param>
        /// <param name="tag">whatever</param>
		public AtgDialogDoneArgs(object sender, DialogResult result, object tag)
		{
			this.DialogResult = result;
            Sender = sender;
			this.Tag = tag;
		}

        /// <summary>
        /// Constructes the one and only type of dialog args instance
        /// </summary>
        /// <param name="sender">sender of the closure</param>
        /// <param name="result">dialog result</param>
        /// 
		public AtgDialogDoneArgs(object sender, DialogResult result)
		{
			this.DialogResult = result;
		    this.Sender = sender;
		}
		#endregion
	}

    /// <summary>
    /// Sets up some common settings for aloha fancybuttons.  And the non aloha kind as well!
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class AtgDialogOptions
    {
        #region Properties
        /// <summary>
        /// The overall background color to use on the screens
        /// </summary>
        public Color Background { get; set;}

        /// <summary>
        /// The text color to use for label controls
        /// </summary>
        public Color TextColor{ get; set;}
        /// <summary>
        /// The logo file to use
        /// </summary>
        public string LogoFile{ get; set;}

        /// <summary>
        /// Label font for text
        /// </summary>
        public Font LabelFont  {get;set;}

        /// <summary>
        /// This is the gradient color for one point for coloring buttons.  Make it the same as background to avoid backgroundcolor for buttons only
        /// </summary>
        public Color GradientStart { get; set; }

        /// <summary>
        /// This is the gradient color for the other point for coloring buttons.  Make it the same as background to avoid backgroundcolor for buttons only
        /// </summary>
        public Color GradientEnd { get; set; }

        /// <summary>
        /// if the group box should be resized to cover the screen 
        /// </summary>
        public bool ShowGroupboxFullScreen { get; set; }

        /// <summary>
        /// Fancybutton style to use when / if SetButtonStyleOnControl is called
        /// </summary>
        public FancyButton.AlohaFancyButton.FancyButtonStyle? ButtonStyle {get;set;}
        #endregion

        #region Construction
        /// <summary>
        /// Gradient colours, label font and button style stay at their defaults until set;
        /// ButtonStyle null means SetButtonStyleOnControl does nothing.
        /// </summary>
        public AtgDialogOptions(Color backColor, Color textColor, string logoFile)
        {
            Background = backColor;
            TextColor = textColor;
            LogoFile = logoFile;
        }

        /// <summary>
        /// Colours left empty (the window's own) and no logo, until set.
        /// </summary>
        public AtgDialogOptions()
        {
        }

        /// <summary>
        /// Colours given as packed 32-bit ARGB values, as in SetBackground.
        /// </summary>
        public AtgDialogOptions(int backColorARGB, int textColorARGB, string logoFile)
            : this(Color.FromArgb(backColorARGB), Color.FromArgb(textColorARGB), logoFile)
        {
        }

        /// <summary>
        /// Copies the visual settings of another dialog.
        /// </summary>
        public AtgDialogOptions(AtgDialogOptions copy)
            : this(copy.Background, copy.TextColor, copy.LogoFile)
        {
            LabelFont = copy.LabelFont;
            GradientStart = copy.GradientStart;
            GradientEnd = copy.GradientEnd;
            ShowGroupboxFullScreen = copy.ShowGroupboxFullScreen;
            ButtonStyle = copy.ButtonStyle;
        }
        #endregion

		#region Methods
        /// <summary>
        /// The int is read as packed 32-bit ARGB, so 0xFF000000 (opaque black) gives alpha 255 and
        /// RGB 0,0,0; a value with a zero top byte is fully transparent.
        /// </summary>
        public void SetBackground(int backColorARGB)
        {
            Background =  Color.FromArgb(backColorARGB);
        }

        public void SetTextColor(int textColorARGB)
        {
            TextColor = Color.FromArgb(textColorARGB);
        }

        /// <summary>
        /// This is the gradient color for one point for coloring buttons.  Make it the same as background to avoid backgroundcolor for buttons only
        /// </summary>
        /// <param name="gradientStartColorARGB">color</param>
        public void SetGradientStart(int gradientStartColorARGB)
        {
            GradientStart = Color.FromArgb(gradientStartColorARGB);
        }

        public void SetGradientEnd(int gradientEndColorARGB)
        {
            GradientEnd = Color.FromArgb(gradientEndColorARGB);
        }

        /// <summary>
        /// Recurses into child controls first, then sets colour and font only on Labels; a null
        /// font keeps each label's current font. Failures on a single control are swallowed so the
        /// rest still get styled.
        /// </summary>
        public void SetTextColorOnControl(Control.ControlCollection ctls, Color c, Font font = null)
        {
            if (ctls != null)
            {
                foreach (Control ctl in ctls)
                {
                    SetTextColorOnControl(ctl.Controls, c, font);
                    if (ctl is Label)
                    {
                        try
                        {
                            ctl.ForeColor = c;
                            if(font != null)
                            {
                                ctl.Font = font;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetButtonStyleOnControl(Control.ControlCollection ctls)
        {
            // Without a ButtonStyle there is nothing to apply, so the control tree is left
            // unchanged.
            if(ctls == null || ButtonStyle.HasValue == false)
            {
                return;
            }
            foreach (Control ctl in ctls)
            {
                try
                {
                    var c = ctl as AlohaFancyButton;
                    if (c != null)
                    {
                        c.Style = ButtonStyle.Value;
                    }
                    // Children are visited even when the parent is not a fancy button; an
                    // exception in one branch skips only that control's subtree.
                    SetButtonStyleOnControl(ctl.Controls);
                }
                catch
                {
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetTextColorOnControl(Control.ControlCollection ctls)
        {
            SetTextColorOnControl(ctls, this.TextColor, this.LabelFont);
        }

        /// <summary>
        /// Same walk as the Label version but matches any control of type T, so passing Control
        /// styles every control in the tree.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetTextColorOnControl<T>(Control.ControlCollection ctls, Color c, Font font = null) where T:Control
        {
            if (ctls != null)
            {
                foreach (Control ctl in ctls)
                {
                    SetTextColorOnControl<T>(ctl.Controls, c, font);
                    if (ctl is T)
                    {
                        try
                        {
                            ctl.ForeColor = c;
                            if (font != null)
                            {
                                ctl.Font = font;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetTextColorOnControl<T>(Control.ControlCollection ctls) where T : Control
        {
            SetTextColorOnControl<T>(ctls, this.TextColor, this.LabelFont);
        }


        /// <summary>
        /// This overload does not recurse; only the controls in the given sequence are checked.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetTextColorOnControl<T>(IEnumerable<Control> ctls, Color c, Font font = null) where T : Control
        {
            if (ctls != null)
            {
                foreach (Control ctl in ctls)
                {
                    if (ctl is T)
                    {
                        try
                        {
                            ctl.ForeColor = c;
                            if (font != null)
                            {
                                ctl.Font = font;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetTextColorOnControl<T>(IEnumerable<Control> ctls) where T : Control
        {
            SetTextColorOnControl<T>(ctls, this.TextColor, this.LabelFont);
        }
        

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Image GetLogo()
        {
            if (string.IsNullOrEmpty(LogoFile))
            {
                return null;
            }
            // The logo is looked up in the bmp folder under FenviviaDir; a missing file or empty
            // LogoFile returns null rather than throwing.
            var aloha = Path.Combine(AtgSettings.Instance.FenviviaDir, @"bmp\" + LogoFile);
            if(File.Exists(aloha))
            {
                // Image.FromFile keeps the file locked until the returned image is disposed, and
                // each call loads a new image.
                return Image.FromFile(aloha);
            }
            return null;
        }
        #endregion
    }
}
