/*
 * Feeds raw UPI XML to PayPalUPIPlugin.ProcessRequest and parses the reply. The reply's message
 * type is the request type prefixed with X. A batch settlement (BS) is approved without the back
 * office, an unsupported type gets the error "Operation not supported", and an ADJ refund is
 * declined as offline because the remoting connection is never started.
 */
using PrivoZo.Core;
using PrivoZo.PayPal;
using SybeDorPayPalServer;
using TelteBex;
using Xunit;

namespace PrivoZoPayPal.Tests
{
	public class PayPalUPIPluginTests
	{
		// The plug-in as the payment server creates it, with its connection to the back office not started.
		private static string Process(string request)
		{
			var log = new NullLogWriter();
			// The remoting connection is built but never started, so any request that needs the
			// back office sees it as offline.
			var plugin = new PayPalUPIPlugin(log, new RemotingConnection<SybeDorPayPalServer.SybeDorPayPalServer>("ZallenixPayPal.rem", 8899, log));
			string response = null;
			plugin.ProcessRequest(request, ref response);
			return response;
		}

		[Fact]
		public void SettlementIsApprovedLocallyAndOtherTypesDeclined()
		{
			var settle = new UpiMessage(Process("<UPI><MSG>BS</MSG><IDX>1</IDX></UPI>"));
			Assert.Equal("XBS", settle.GetNodeString("MSG"));
			Assert.Equal("APPROVED", settle.GetNodeString("SUC"));

			var other = new UpiMessage(Process("<UPI><MSG>BALANCE</MSG></UPI>"));
			Assert.Equal("XBALANCE", other.GetNodeString("MSG"));
			Assert.Equal("Operation not supported", other.GetNodeString("ERR"));
		}

		[Fact]
		public void RefundWhileTheBackOfficeIsOfflineIsDeclined()
		{
			var refund = new UpiMessage(Process("<UPI><MSG>ADJ</MSG><PRIORAPPROVAL>T1</PRIORAPPROVAL><AMT>10</AMT><TIP>2</TIP></UPI>"));
			Assert.Equal("XADJ", refund.GetNodeString("MSG"));
			Assert.Equal("Connection is offline", refund.GetNodeString("DEC"));
			// The declined reply has no SUC field, which reads as an empty string.
			Assert.Equal("", refund.GetNodeString("SUC"));
		}
	}
}
