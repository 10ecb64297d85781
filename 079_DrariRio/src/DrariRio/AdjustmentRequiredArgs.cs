/*
 * Holds a label text and a flag for showing a continue button.
 */
using TelteBex;
using DrariRio;

namespace DrariRio
{
    public class AdjustmentRequiredArgs
    {
        public string LabelText;
        public bool ShowContinueButton;
    }
}
