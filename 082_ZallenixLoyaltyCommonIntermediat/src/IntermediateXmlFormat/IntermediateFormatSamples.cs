/*
 * Pairs of markup inputs and the XML structure StringToIntermediateFormat builds from them; each
 * Preprocessed constant matches the text constant just above it.
 */
namespace Zallenix.Loyalty.Common.IntermediateXml.IntermediateXmlFormat
{
	public class IntermediateFormatSamples
	{
		public const string SimpleMultilineText =
			"First row\n" +
			"Second row";
		public const string SimpleMultilineTextPreprocessed =
			"<Document>" +
			"<TextLine><Left>First row</Left></TextLine>" +
			"<TextLine><Left>Second row</Left></TextLine>" +
			"</Document>";

		/// <summary>
		/// A QR code alone on its line: the newline just before [QR] is dropped, so only the blank
		/// line remains, as an empty TextLine.
		/// </summary>
		public const string QrCodeSingleLine =
			"Here is your QR code:\n" +
			"\n" +
			"[QR]123456789012300\n" +
			"1234567890\n" +
			"12345\n" +
			"100000[/QR]";
		public const string QrCodeSingleLinePreprocessed =
			"<Document>" +
			"<TextLine><Left>Here is your QR code:</Left></TextLine>" +
			"<TextLine><Left></Left></TextLine>" +
			"<QRString>123456789012300\n1234567890\n12345\n100000</QRString>" +
			"</Document>";

		/// <summary>
		/// Codes placed back to back give consecutive QRString elements with no empty TextLine
		/// between them.
		/// </summary>
		public const string MultipleQrCodes =
			"First line\n" +
			"And here is your QR code:\n" +
			"[QR]123456789012300\n" +
			"1234567890\n" +
			"12345\n" +
			"100000[/QR]" +
			"[QR]Another\n" +
			"With\n" +
			"Line\n" +
			"Separators[/QR]";
		public const string MultipleQrCodesPreprocessed =
			"<Document>" +
			"<TextLine><Left>First line</Left></TextLine>" +
			"<TextLine><Left>And here is your QR code:</Left></TextLine>" +
			"<QRString>123456789012300\n1234567890\n12345\n100000</QRString>" +
			"<QRString>Another\nWith\nLine\nSeparators</QRString>" +
			"</Document>";

		/// <summary>
		/// A code inside a line splits that line into two TextLines, and the two trailing newlines
		/// add two empty TextLines.
		/// </summary>
		public const string QrCodeInsideLine =
			"Hello [QR]123456789012300\n" +
			"1234567890\n" +
			"12345\n" +
			"100000[/QR] code\n\n";
		public const string QrCodeInsideLinePreprocessed =
			"<Document>" +
			"<TextLine><Left>Hello </Left></TextLine>" +
			"<QRString>123456789012300\n1234567890\n12345\n100000</QRString>" +
			"<TextLine><Left> code</Left></TextLine>" +
			"<TextLine><Left></Left></TextLine>" +
			"<TextLine><Left></Left></TextLine>" +
			"</Document>";
	}
}
