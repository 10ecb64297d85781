/*
 * Shared element and attribute names of the intermediate XML, plus the separators that split text
 * into lines; the formatter creates its elements under these names.
 */
using System;

namespace Zallenix.Loyalty.Common.IntermediateXml.IntermediateXmlFormat
{
	public static class IntermediateXmlDefinition
	{
		/// <summary>
		/// Both "\n" and the platform newline split lines, so text with either kind of line ending
		/// still breaks at each separator.
		/// </summary>
		public static readonly string[] LineSeparator = { "\n", Environment.NewLine };

		public static readonly string RootElement = "Document";

		public static readonly string CenteredTextLineElement = "CenteredTextLine";
		public static readonly string TextLineParentElement = "TextLine";

		public static readonly string TextLineLeftElement = "Left";
		public static readonly string TextLineRightElement = "Right";

		public static readonly string QrStringElement = "QRString";
		public static readonly string BitmapElement = "Bitmap";

		public static readonly string BitmapDirectoryAttributeName = "dir";
		public static readonly string BitmapFileNameAttributeName = "filename";
		public static readonly string BitmapSizeAttributeName = "size";
	}
}
