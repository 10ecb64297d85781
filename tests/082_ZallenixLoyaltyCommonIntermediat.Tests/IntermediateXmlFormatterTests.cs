/*
 * Runs the formatter's own sample strings through StringToIntermediateFormat and compares the XML
 * text exactly. It also checks that empty input yields a document with no root element.
 */
using Xunit;
using Zallenix.Loyalty.Common.IntermediateXml.IntermediateXmlFormat;

namespace ZallenixLoyaltyCommonIntermediat.Tests
{
	public class IntermediateXmlFormatterTests
	{
		// The formatter's own samples: marked-up loyalty text and the XML it must become.
		[Theory]
		[InlineData(IntermediateFormatSamples.SimpleMultilineText, IntermediateFormatSamples.SimpleMultilineTextPreprocessed)]
		[InlineData(IntermediateFormatSamples.QrCodeSingleLine, IntermediateFormatSamples.QrCodeSingleLinePreprocessed)]
		[InlineData(IntermediateFormatSamples.MultipleQrCodes, IntermediateFormatSamples.MultipleQrCodesPreprocessed)]
		[InlineData(IntermediateFormatSamples.QrCodeInsideLine, IntermediateFormatSamples.QrCodeInsideLinePreprocessed)]
		public void MarkedUpTextBecomesIntermediateXml(string input, string expected)
		{
			var xml = new IntermediateXmlFormatter().StringToIntermediateFormat(input);
			// OuterXml is compared as text, so any difference in whitespace or attribute order
			// fails the case.
			Assert.Equal(expected, xml.OuterXml);
		}

		[Fact]
		public void EmptyTextGivesDocumentWithoutRoot()
		{
			// Empty input gives back a document rather than throwing; its DocumentElement is null.
			Assert.Null(new IntermediateXmlFormatter().StringToIntermediateFormat("").DocumentElement);
		}
	}
}
