namespace ItemFormatting
{
    /// <summary>
    /// Reads an object's indexed properties as text fields, one per index.
    /// </summary>
    internal delegate string[] FieldExtractor(object obj);
}
