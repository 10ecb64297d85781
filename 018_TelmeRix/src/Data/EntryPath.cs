namespace TelmeRix.Data {
// Path to a display board entry.
public class EntryPath {
    // Head of a path.
    public DisplayBoardEntryDto Entry { get; set; }
    // Remaining path.
    public EntryPath SubPath { get; set; }
    // Number of nested levels.
    public int Level {
        get {
            // A single-entry path has level 0; each further SubPath adds 1.
            return SubPath == null ? 0 : 1 + SubPath.Level;
        }
    }
}
}
