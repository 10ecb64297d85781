/*
 * Checks that AppletConfigurator reads applet entries from XML into the AppletManager singleton,
 * keyed by Alias, and that AppletConfig turns a Parameters fragment into name/value pairs.
 */
using Melbevia.Platform.WpfShell;
using Xunit;

public class AppletConfiguratorTests
{
    /// <summary>
    /// A static constructor initialises logging once, before the first test of the class runs.
    /// </summary>
    static AppletConfiguratorTests()
    {
        // The shell's log goes to the .NET trace provider of 092 (the default log4net provider is not part of the build).
        Melbevia.Platform.Logging.LoggingFactory.InitializeLogging("MelbeviaPlatformLogging", "Melbevia.Platform.Logging.DotNetLoggingProvider");
    }

    [Fact]
    public void AppletsAndTheirParametersAreReadFromXml()
    {
        new AppletConfigurator(
            "<Config><Applets>" +
            "<Applet><Alias>Orders</Alias><Assembly>Shop</Assembly><Name>Shop.OrdersApplet</Name><DelayLoad>True</DelayLoad>" +
            "<Parameters><Mode>Edit</Mode><TableName>Orders</TableName></Parameters></Applet>" +
            "<Applet><Alias>Plain</Alias><Assembly>Shop</Assembly><Name>Shop.Plain</Name><DelayLoad>true</DelayLoad></Applet>" +
            "</Applets></Config>").Configure(AppletManager.Instance);

        var orders = (AppletConfig)AppletManager.Instance.Applets["Orders"];
        Assert.Equal("Shop.OrdersApplet", orders.FullName);
        // DelayLoad comes out true for "True" here, but the Plain entry's lowercase "true" gives
        // false, as asserted below.
        Assert.True(orders.DelayLoad);
        // Each child of Parameters becomes one entry, element name to text: Mode=Edit and
        // TableName=Orders make 2.
        Assert.Equal(2, orders.Parameters.Count);
        Assert.Equal("Edit", orders.Parameters["Mode"]);

        var plain = (AppletConfig)AppletManager.Instance.Applets["Plain"];
        Assert.False(plain.DelayLoad);
        // An applet with no Parameters element gets null Parameters, not an empty collection.
        Assert.Null(plain.Parameters);
    }

    [Fact]
    public void BadParameterXmlLeavesNoParameters()
    {
        // Unclosed XML also gives null Parameters instead of an exception, while well-formed XML
        // yields Id=7.
        Assert.Null(new AppletConfig("A", "Shop", "Shop.A", false, "<Parameters><Mode>").Parameters);
        Assert.Equal("7", new AppletConfig("A", "Shop", "Shop.A", false, "<Parameters><Id>7</Id></Parameters>").Parameters["Id"]);
    }
}
