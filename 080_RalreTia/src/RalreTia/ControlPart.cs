namespace RalreTia
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Small control drawn by its subclass in the state it is in: pushed while the left mouse
    /// button is held on it, inactive when disabled, with the check state it was given.
    /// </summary>
    public abstract class ControlPart : Control
    {
        private bool pushed;
        private CheckState checkState = CheckState.Unchecked;

        protected ControlPart()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
        }

        public CheckState CheckState
        {
            get { return checkState; }
            set
            {
                if (checkState != value)
                {
                    checkState = value;
                    Invalidate();
                }
            }
        }

        protected abstract void RenderControl(Graphics g, ButtonState buttonState, CheckState checkState);

        protected override void OnPaint(PaintEventArgs e)
        {
            ButtonState state = !Enabled ? ButtonState.Inactive : pushed ? ButtonState.Pushed : ButtonState.Normal;
            RenderControl(e.Graphics, state, checkState);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                pushed = true;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            pushed = false;
            Invalidate();
        }
    }
}
