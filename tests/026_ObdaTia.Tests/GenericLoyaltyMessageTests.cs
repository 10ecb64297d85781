/*
 * Checks the XML round trips of the generic loyalty messages. An Assign request is parsed into
 * typed fields, then a response built from its ids is written back and read as XML. A Callback is
 * written as a request and its answer is parsed from a response.
 */
using System.Xml.Linq;
using TelteBex;
using Xunit;
using ZallenixGenericLoyaltyClient.Messages;

public class GenericLoyaltyMessageTests
{
    private static readonly ILogWriter Log = new NullLogWriter();

    [Fact]
    public void AssignRequestIsReadAndAnsweredWithItsIds()
    {
        var request = AssignMessage.FromRequestXml(
            "<Request><Assign><TerminalID>77</TerminalID><POSStationID>2</POSStationID><TransactionID>T1</TransactionID>" +
            "<CardNumber>1101000113003509</CardNumber><CheckId>65537</CheckId></Assign></Request>", Log);
        Assert.Equal("77", request.TerminalID);
        // CheckId is parsed to an int, while TerminalID stays a string.
        Assert.Equal(65537, request.CheckId);

        var response = new AssignMessage { TerminalID = request.TerminalID, TransactionID = request.TransactionID, CardNumber = request.CardNumber, ApprovalStatus = true, MemberName = "John Doe" };
        response.AddAction(new Action { SequenceID = 1, TypeVal = "PrintVoucher", VoucherText = "Thanks" });
        // ToResponseXml puts the fields under a single Assign element, so the test reads them from
        // there.
        XElement assign = XElement.Parse(AssignMessage.ToResponseXml(response)).Element("Assign");
        Assert.Equal("true", (string)assign.Element("ApprovalStatus"));
        // The action's TypeVal is written as its Type element, nested under Actions and Action.
        Assert.Equal("PrintVoucher", (string)assign.Element("Actions").Element("Action").Element("Type"));
    }

    [Fact]
    public void CallbackGoesOutAsRequestAndComesBackAsResponse()
    {
        string xml = CallbackMessage.ToRequestXml(new CallbackMessage { CallbackType = "YesNo", HeaderText = "Join?", CardNumber = "110" });
        Assert.StartsWith("<Request>", xml);
        Assert.Equal("Join?", (string)XElement.Parse(xml).Element("Callback").Element("Header"));
        // No action was added, so no Actions element is written at all.
        Assert.Null(XElement.Parse(xml).Element("Callback").Element("Actions"));

        var answer = CallbackMessage.FromResponseXml("<Response><Callback><CardNumber>110</CardNumber><ApprovalStatus>true</ApprovalStatus></Callback></Response>", Log);
        Assert.True(answer.ApprovalStatus);
        // A response without a Callback element gives null rather than an empty message.
        Assert.Null(CallbackMessage.FromResponseXml("<Response />", Log));
    }
}
