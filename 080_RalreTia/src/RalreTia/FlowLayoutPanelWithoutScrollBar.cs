namespace RalreTia
{
    using System.Windows.Forms;

    /// <summary>
    /// Flow layout panel that never shows scroll bars; the inputs dialog sizes itself to it.
    /// </summary>
    public class FlowLayoutPanelWithoutScrollBar : FlowLayoutPanel
    {
        public FlowLayoutPanelWithoutScrollBar()
        {
            AutoScroll = false;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                const int WS_HSCROLL = 0x00100000, WS_VSCROLL = 0x00200000;
                CreateParams cp = base.CreateParams;
                cp.Style &= ~(WS_HSCROLL | WS_VSCROLL);
                return cp;
            }
        }
    }
}
