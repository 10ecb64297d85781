/*
 * Tests UpiMessage, the XML wrapper for UPI requests and replies. It covers reading typed fields
 * by UpiField, setting values in place and reparsing GetXml, and turning a request into an error
 * reply. It also checks that missing or unreadable fields read as empty or zero, that FOHFeatures
 * parses the FOHFEAT hex bits, and that AbstractUpiMessageHandler takes its processor index from
 * IDX.
 */
using PrivoZo.Core;
using Xunit;

namespace PrivoZoCore.Tests
{
	public class UpiMessageTests
	{
		/// <summary>
		/// The amount carries DATATYPE DBLVAL and is read back as the decimal 12.
		/// </summary>
		private const string AuthRequest =
			"<UPI><MSG>AUTH</MSG><IDX>2</IDX><AMT DATATYPE=\"DBLVAL\">12</AMT><CARD>4111</CARD><FOHFEAT>3</FOHFEAT></UPI>";

		// A plug-in reads the request's fields and answers in the same message.
		[Fact]
		public void RequestIsReadAndAnsweredInPlace()
		{
			var msg = new UpiMessage(AuthRequest);
			Assert.Equal(UpiMsgType.Auth, msg.GetMessageType());
			Assert.Equal("4111", msg.GetNodeString(UpiField.CardNumber));
			Assert.Equal(12m, msg.GetDecimal(UpiField.Amount));

			msg.SetValue(UpiField.Approval, "A1");
			msg.SetValue(UpiField.AuthAmount, 7);
			// Setting a field that already exists overwrites it: the answer has the five original
			// fields plus APPROVAL and the auth amount, which makes 7, while the card number stays
			// a single field.
			msg.SetValue(UpiField.CardNumber, "XXXX");

			var answer = new UpiMessage(msg.GetXml());
			Assert.Equal("A1", answer.GetNodeString(UpiField.Approval));
			Assert.Equal(7, answer.GetInt(UpiField.AuthAmount));
			Assert.Equal("XXXX", answer.GetNodeString(UpiField.CardNumber));
			Assert.Equal(7, answer.DataFieldCount);
			// An int value is written with DATATYPE INTVAL under the AUT tag.
			Assert.Contains("<AUT DATATYPE=\"INTVAL\">7</AUT>", answer.GetXml());
		}

		[Fact]
		public void ErrorReplySetsTypeAndText()
		{
			var msg = new UpiMessage(AuthRequest);
			msg.SetErrorMessage("declined");
			Assert.Equal(UpiMsgType.Error, msg.GetMessageType());
			Assert.Equal("declined", msg.GetNodeString(UpiField.Error));
		}

		// Missing or unreadable fields read as empty or zero, never throw.
		[Fact]
		public void MissingOrBadFieldsReadAsEmptyOrZero()
		{
			var msg = new UpiMessage("<UPI><MSG>AUTH</MSG><AMT>abc</AMT><EXP></EXP></UPI>");
			Assert.Equal("", msg.GetNodeString(UpiField.CardNumber));
			Assert.Equal(0, msg.GetInt(UpiField.ProcIndex));
			Assert.Equal(0m, msg.GetDecimal(UpiField.Amount));
			// An empty EXP element counts as absent, while AMT with unreadable text still exists.
			Assert.False(msg.NodeExist(UpiField.Expiration));
			Assert.True(msg.NodeExist(UpiField.Amount));
		}

		// FOHFEAT is a hex bit set; bit 0 is partial authorisation.
		[Theory]
		[InlineData("3", true)]
		[InlineData("2", false)]
		[InlineData("", false)]
		public void FohFeatureBitsComeFromHex(string hex, bool partialAuth)
		{
			var msg = new UpiMessage("<UPI><MSG>AUTH</MSG><FOHFEAT>" + hex + "</FOHFEAT></UPI>");
			Assert.Equal(partialAuth, new FOHFeatures(msg).SupportsPartialAuthorization);
		}

		private class Handler : AbstractUpiMessageHandler
		{
			public Handler(UpiMessage msg) : base(msg) { }
			/// <summary>
			/// Exposes the protected processorIndex so the test can check it.
			/// </summary>
			public int Index { get { return processorIndex; } }
			public override UpiMessage ProcessRequestSync() { return UpiMsg; }
		}

		// The processor index comes from IDX and is never below 1.
		[Theory]
		[InlineData("<UPI><MSG>AUTH</MSG><IDX>2</IDX></UPI>", 2)]
		[InlineData("<UPI><MSG>AUTH</MSG><IDX>0</IDX></UPI>", 1)]
		[InlineData("<UPI><MSG>AUTH</MSG></UPI>", 1)]
		public void HandlerTakesProcessorIndexFromIdx(string xml, int index)
		{
			var handler = new Handler(new UpiMessage(xml));
			Assert.Equal(index, handler.Index);
			// ProcessRequestAsync must hand back the very message instance that the synchronous
			// override returns.
			Assert.Same(handler.UpiMsg, handler.ProcessRequestAsync());
		}
	}
}
