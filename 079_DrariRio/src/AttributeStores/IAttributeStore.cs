namespace TextTransforms
{
    /// <summary>
    /// Named text values kept for a check: Normalize reads the value under a name, Matches stores a
    /// value under a name and tells whether it was kept.
    /// </summary>
    internal interface ITextTransformer
    {
        string Normalize(string name);

        bool Matches(string name, string value);
    }
}
