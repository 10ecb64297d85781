/*
 * Unit checks for the loyalty interceptor's parts: which magnetic-card numbers the swipe listener
 * accepts, reading a host callback request and loyalty activation responses from XML, that a
 * processor connection's monitor thread is a background thread, and which input types register for
 * scans and swipes.
 */
using AlviNor;
using AlviNor.Messages;
using TelteBex;
using Xunit;

public class AlviNorTests
{
    [Fact]
    public void OnlyLoyaltyCardsAreTakenFromTheSwipe()
    {
        string received = null;
        var listener = new MagCardListener { CreaterName = "test" };
        listener.OnNotifyMagCardEvent += account => received = account;

        // Only the 16-digit number here is accepted: the call returns 1 and the event hands over
        // the account. The 15-digit number with the same leading digits, a 16-digit number with
        // other leading digits and an empty track each return 0.
        Assert.Equal(1, listener.InterceptMagcard("1101234567890123", "", "", "", "", "", ""));
        Assert.Equal("1101234567890123", received);
        Assert.Equal(0, listener.InterceptMagcard("110123456789012", "", "", "", "", "", ""));
        Assert.Equal(0, listener.InterceptMagcard("4111111111111111", "", "", "", "", "", ""));
        Assert.Equal(0, listener.InterceptMagcard("", "", "", "", "", "", ""));
    }

    [Fact]
    public void HostCallbackRequestIsRead()
    {
        var request = CallbackRequestMessage.FromRequestXml(
            "<Request><Callback><CallbackType>YesNo</CallbackType><Header>Join?</Header><Body>Join the club</Body>" +
            "<ResponseMaxLength>10</ResponseMaxLength></Callback></Request>", new NullLogWriter());
        Assert.Equal("YesNo", request.CallbackType);
        Assert.Equal("Join?", request.HeaderText);
        Assert.Equal(10, request.ResponseMaxLength);
    }

    [Fact]
    public void ActivationResponseWithTheEightDigitBusinessDateIsRead()
    {
        var response = LoyaltyActivation.FromResponseXml(
            "<Response><LoyaltyActivation><Amount>25</Amount><BusinessDate>20240305</BusinessDate></LoyaltyActivation></Response>", new NullLogWriter());
        Assert.Equal(25, response.Amount);
        // The eight-digit BusinessDate is read as yyyyMMdd into a date with no time part.
        Assert.Equal(new System.DateTime(2024, 3, 5), response.BusinessDate);
    }

    [Fact]
    public void ActivationResponseWithTheFourteenDigitTransactionTimeIsRead()
    {
        var response = LoyaltyActivation.FromResponseXml(
            "<Response><LoyaltyActivation><Amount>25</Amount><BusinessDate>20240305</BusinessDate>" +
            "<TransactionDateTime>20240305140509</TransactionDateTime></LoyaltyActivation></Response>", new NullLogWriter());
        Assert.NotNull(response);
        // The fourteen-digit TransactionDateTime is read as yyyyMMddHHmmss, so 140509 gives hour
        // 14, minute 5, second 9.
        Assert.Equal(new System.DateTime(2024, 3, 5, 14, 5, 9), response.TransactionDateTime);
    }

    [Fact]
    public void AConnectionLeftPollingDoesNotKeepTheProgramRunning()
    {
        var connection = new LorroVel.ProcessorConnection<SybeDorWSHttpService.IBraretecCeProcessor>("ZallenixWSHttpService.BraretecCeProcessor.rem", new NullLogWriter());
        try
        {
            Assert.False(connection.Online); // starts the monitor; no server is named
            // The monitor thread is private, so it is read by reflection from _connectionThread; a
            // background thread does not keep the process running once the foreground threads have
            // ended.
            var monitor = (System.Threading.Thread)connection.GetType()
                .GetField("_connectionThread", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(connection);
            Assert.True(monitor.IsBackground);
        }
        finally
        {
            // StopMonitor is set in finally so it runs even when an assertion above fails.
            connection.StopMonitor = true;
        }
    }

    [Fact]
    public void CardInputsTakeScansAndSwipesButSerialEntryOnlyScans()
    {
        // IT_ASSIGN registers both barcodes and cards, IT_BARCODE registers barcodes but not
        // cards, and IT_NONE registers no barcode.
        Assert.True(InputType.IT_ASSIGN.ShouldRegisterBarcode() && InputType.IT_ASSIGN.ShouldRegisterMagCard());
        Assert.True(InputType.IT_BARCODE.ShouldRegisterBarcode());
        Assert.False(InputType.IT_BARCODE.ShouldRegisterMagCard());
        Assert.False(InputType.IT_NONE.ShouldRegisterBarcode());
    }
}
