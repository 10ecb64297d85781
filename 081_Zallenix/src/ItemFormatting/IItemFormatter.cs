namespace ItemFormatting
{
    /// <summary>
    /// Formats an object as several display lines.
    /// </summary>
    internal delegate string[] IItemFormatter(object obj);
}
