namespace AttributeStores
{
    /// <summary>
    /// Named text values kept for a check: GetAttribute reads the value under a name, SetAttribute
    /// stores a value under a name and tells whether it was kept.
    /// </summary>
    internal interface IAttributeStore
    {
        string GetAttribute(string name);

        bool SetAttribute(string name, string value);
    }
}
