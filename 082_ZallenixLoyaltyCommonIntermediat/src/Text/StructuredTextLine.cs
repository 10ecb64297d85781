/*
 * Immutable text line with left, centered and right parts, none ever null: the constructor routes
 * every argument through private setters that turn null into an empty string.
 */
namespace Zallenix.Loyalty.Common.IntermediateXml.Text
{
    public class StructuredTextLine
    {
        private string m_LeftText = string.Empty;
        private string m_CenteredText = string.Empty;
        private string m_RightText = string.Empty;

        /// <summary>
        /// All parts default to empty, so new StructuredTextLine(center: "Total") holds only
        /// centered text.
        /// </summary>
        public StructuredTextLine(string left = "", string center = "", string right = "")
        {
            LeftText = left;
            CenteredText = center;
            RightText = right;
        }

        public string LeftText
        {
            get { return m_LeftText; }
            private set { m_LeftText = ReplaceNullByEmptyString(value); }
        }

        public string RightText
        {
            get { return m_RightText; }
            private set { m_RightText = ReplaceNullByEmptyString(value); }
        }

        public string CenteredText
        {
            get { return m_CenteredText; }
            private set { m_CenteredText = ReplaceNullByEmptyString(value); }
        }

        private string ReplaceNullByEmptyString(string value)
        {
            return string.IsNullOrEmpty(value) ? string.Empty : value;
        }
    }
}
