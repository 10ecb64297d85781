/*
 * Runs a keypad dialog for editing a payment amount and then its tip, both kept as strings of
 * whole cents. InitLabels seeds the two buffers and labels. okCount selects which buffer and label
 * the digit and Clear buttons edit, and the "<<" marker shows that field. The first OK moves from
 * amount to tip. The second stores Amount and Tip, then closes the dialog only if the tip is
 * within MaxTipAmount; otherwise it stays on the tip field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalreTia;
using RalreTia.POS.UI;
using TelteBex;
using FancyButton;
using System.Drawing.Design;

namespace MireVik.Forms
{
    public partial class AdjustPaymentScreen : RalreTia.AtgFormBase
    {
        /// <summary>
        /// Composite format that is filled with the maximum tip as currency when MaxTipAmount is
        /// set.
        /// </summary>
        private const string TipErrorText = "Error: Tip May Not Exceed {0:C}";
        /// <summary>
        /// Whole-cent digit strings for amount and tip; for example "1250" shows as 12.50 in the
        /// current currency format.
        /// </summary>
        private string amtBuf = "", tipBuf = "";
        private const string Marker = "<<";
        private const int maxOkCount = 1;
        private double? _maxTipAmt = null;

        public double Amount;
        public double Tip;

        public AdjustPaymentScreen()
            : this(new NullLogWriter(), "Designer")
        {
        }

        public AdjustPaymentScreen(ILogWriter l, string createdBy)
            : this(l, createdBy, AlohaWindowBounds.AlohaRect)
        {
        }

        public AdjustPaymentScreen(ILogWriter l, string createdBy, Rectangle rect)
            : base(l, createdBy, rect)
        {
            InitializeComponent();
            // Hooked to Load so the panel is resized to the form's size at that point.
            Load += new EventHandler(StretchOnLoad);
        }

        public double? MaxTipAmount
        {
            get { return _maxTipAmt; }
            set { _maxTipAmt = value; if (_maxTipAmt != null) { tipErrorLbl.Text = string.Format(TipErrorText, _maxTipAmt.Value); } }
        }

        private void StretchOnLoad(object sender, EventArgs e)
        {
            // The panel is the only control added to the form, so index 0 is it, and here it is
            // made to fill the whole form.
            Control container = Controls[0];
            container.Left = 0;
            container.Top = 0;
            container.Height = Height;
            container.Width = Width;
        }

        /// <summary>
        /// 0 while editing the amount and 1 while editing the tip. It reaches 2 after an accepted
        /// final OK, when both selectors below yield null and setting the buffer does nothing.
        /// </summary>
        int okCount = 0;
        private Label CurrentLabel
        {
            get
            {
                switch (okCount)
                {
                    case 0:
                        return label3;
                    case 1:
                        return tipAmountInputLbl;
                    default:
                        return null;
                }
            }
        }

        private string CurrentBuffer
        {
            get
            {
                switch (okCount)
                {
                    case 0:
                        return amtBuf;
                    case 1:
                        return tipBuf;
                    default:
                        return null;
                }
            }
            set
            {
                switch (okCount)
                {
                    case 0:
                        amtBuf = value;
                        break;
                    case 1:
                        tipBuf = value;
                        break;
                }
            }
        }

        public void InitLabels(double amt, double grat)
        {
            // Starting values are converted to cents, and only the amount label gets the marker,
            // since editing starts there.
            amtBuf = BuildBufFromValue(amt);
            tipBuf = BuildBufFromValue(grat);

            string amtLabel = AddMarker(FormatLabel(amtBuf));
            string gratLabel = FormatLabel(tipBuf);

            label3.Text = amtLabel;
            tipAmountInputLbl.Text = gratLabel;
        }

        private string BuildBufFromValue(double value)
        {
            // Rounds to whole cents: 12.5 gives 1250 and the string "1250".
            int i = (int)Math.Round(value * 100);
            return i.ToString();
        }

        private string FormatLabel(string data)
        {
            // Divides the cent string by 100 before currency formatting, so "12503" shows as
            // 125.03 in the current culture.
            return string.Format("{0:C}", double.Parse(data) / 100);
        }

        private string AddMarker(string data)
        {
            return data + Marker;
        }

        private string RemoveMarker(string data)
        {
            if (data.EndsWith(Marker))
            {
                data = data.Substring(0, data.Length - Marker.Length);
            }
            return data;
        }

        private string UnformatLabel(string data)
        {
            return ((int)(double.Parse(data.Substring(1)) * 100)).ToString();
        }

        private string Append(string a, string data)
        {
            return data + a;
        }

        private void alohaFancyButton1_Click(object sender, EventArgs e)
        {
            AlohaFancyButton button = sender as AlohaFancyButton;
            // Each digit is appended at the right, shifting earlier digits up one decimal place:
            // "1250" plus "3" becomes "12503".
            CurrentBuffer += button.Text;
            CurrentLabel.Text = AddMarker(FormatLabel(CurrentBuffer));
            CurrentLabel.Invalidate();

            if(CurrentLabel == tipAmountInputLbl)
            {
                // The error shows only when a maximum is set and the tip buffer, in currency
                // units, exceeds it.
                if (double.Parse(tipBuf) / 100 > MaxTipAmount.GetValueOrDefault() && MaxTipAmount != null)
                {
                    tipErrorLbl.Visible = true;
                }
                else
                {
                    tipErrorLbl.Visible = false;
                }
            }
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            // The marker is removed from the field being left before okCount moves on to the next
            // one.
            CurrentLabel.Text = RemoveMarker(CurrentLabel.Text);

            ++okCount;

            if (okCount > maxOkCount)
            {
                Amount = double.Parse(amtBuf) / 100;
                Tip = double.Parse(tipBuf) / 100;

                // Accepted only when a maximum is set and the tip does not exceed it. Otherwise
                // okCount goes back to the tip field and its marker returns, leaving the dialog
                // open.
                if (Tip <= MaxTipAmount.GetValueOrDefault() && MaxTipAmount != null)
                {
                    DialogOK();
                }
                else
                {
                    --okCount;
                    CurrentLabel.Text = AddMarker(CurrentLabel.Text);
                }
            }
            else
            {
                // After the first OK, this puts the marker on the tip label.
                CurrentLabel.Text = AddMarker(CurrentLabel.Text);
            }
        }

        private void clearBtn_Click(object sender, EventArgs e)
        {
            // Clear resets only the active field to zero cents and keeps its marker.
            CurrentBuffer = "0";
            CurrentLabel.Text = AddMarker(FormatLabel(CurrentBuffer));

            if (CurrentLabel == tipAmountInputLbl)
            {
                tipErrorLbl.Visible = false;
            }
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            DialogCancel();
        }
    }
}
