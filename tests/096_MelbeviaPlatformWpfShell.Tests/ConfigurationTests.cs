/*
 * Covers two shell configurators: a FeatureManagerConfiguration that writes features into a
 * DataSet through a column mapping, and MenuConfigurator, which reads a dotted menu hierarchy from
 * XML into the MenuManager singleton.
 */
using System;
using System.Data;
using Melbevia.Platform.WpfShell;
using Xunit;

public class ConfigurationTests
{
    static ConfigurationTests()
    {
        Melbevia.Platform.Logging.LoggingFactory.InitializeLogging("MelbeviaPlatformLogging", "Melbevia.Platform.Logging.DotNetLoggingProvider");
    }

    /// <summary>
    /// Supplies a fixed feature array, so UpdateDataSet can run without any other feature source.
    /// </summary>
    private class Features : FeatureManagerConfiguration
    {
        public AppFeature[] List;
        public override AppFeature[] GetFeatures() { return List; }
    }

    // Feature ids are Guids (uniqueidentifier columns): a root feature, whose parent id is
    // empty, is written with a database null parent, its child with the root's id.
    [Fact]
    public void RootFeatureIsWrittenWithNoParent()
    {
        string root = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", child = "3f2504e0-4f89-11d3-9a0c-0305e82c3302";
        Features config = new Features();
        config.List = new[] {
            new AppFeature(root, "Orders", "Orders", "T1", "", FeatureVisibility.OperatorSecurity),
            new AppFeature(child, "Refund", "Refund", "T2", root, FeatureVisibility.OperatorSecurity) };
        // MappingParameters maps the configuration's keys to the DataTable's column names: ColId
        // to Id, ColName to Name, ColParentFeatureId to Parent. The other AppFeature values have
        // no mapped column here.
        config.MappingParameters.Add("ColId", "Id");
        config.MappingParameters.Add("ColName", "Name");
        config.MappingParameters.Add("ColParentFeatureId", "Parent");
        DataSet data = new DataSet();
        // The table must be named AppFeature, and its Id and Parent columns are typed Guid.
        DataTable table = data.Tables.Add("AppFeature");
        table.Columns.Add("Id", typeof(Guid));
        table.Columns.Add("Name", typeof(string));
        table.Columns.Add("Parent", typeof(Guid));

        config.UpdateDataSet(data);

        Assert.Equal(2, table.Rows.Count);
        Assert.True(table.Rows[0].IsNull("Parent"));
        // Row order follows the feature array: row 0 is the root, and row 1 is the child with the
        // root's Guid as its parent.
        Assert.Equal(new Guid(root), table.Rows[1]["Parent"]);
    }

    // A Menu node whose middle level has no Menu node is left out; the other menus still load.
    [Fact]
    public void MenuUnderAMissingMiddleLevelIsLeftOut()
    {
        // Hierarchy 1.2.1 has no 1.2 to hang from, so only 1 and 2 are added, and 1 ends up with
        // no sub items.
        MenuConfigurator config = new MenuConfigurator(
            "<Config><MenuDefinition><Menus>" +
            "<Menu><Hierarchy>1</Hierarchy><Caption>File</Caption></Menu>" +
            "<Menu><Hierarchy>1.2.1</Hierarchy><Caption>Recent</Caption></Menu>" +
            "<Menu><Hierarchy>2</Hierarchy><Caption>Edit</Caption></Menu>" +
            "</Menus></MenuDefinition></Config>");
        // MenuManager.Instance is shared, so the entries below are read by key from whatever the
        // singleton holds after Configure.
        config.Configure(MenuManager.Instance);

        Assert.Equal("File", ((MenuItemDefinition)MenuManager.Instance.MenuItems["1"]).CaptionId);
        Assert.False(((MenuItemDefinition)MenuManager.Instance.MenuItems["1"]).HasSubMenuItems);
        Assert.Equal("Edit", ((MenuItemDefinition)MenuManager.Instance.MenuItems["2"]).CaptionId);
    }
}
