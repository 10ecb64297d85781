namespace TelteBex
{
    /// <summary>The kinds of document the POS prints; Unknown for a number it does not list.</summary>
    public enum FOHDocumentTypes
    {
        Unknown = 0,
        eOrderCheck,
        FOHDocTypeCheck
    }
}
