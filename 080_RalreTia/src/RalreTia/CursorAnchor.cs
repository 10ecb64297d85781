namespace RalreTia
{
    /// <summary>
    /// Anchor type for the embedded cursors: new Cursor(typeof(CursorAnchor), "SPECK.CUR") loads
    /// the manifest resource "RalreTia.SPECK.CUR".
    /// </summary>
    internal class CursorAnchor
    {
    }
}
