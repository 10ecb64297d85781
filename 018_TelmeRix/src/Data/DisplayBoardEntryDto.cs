namespace TelmeRix.Data {
// One row of a check as the display boards show it: an entry, comp, promo or upsell, with its
// display name and price text, under its parent row (null at the top level).
public class DisplayBoardEntryDto {
    public EntryIdentifier Id { get; set; }
    public string Name { get; set; }
    public string Price { get; set; }
    public DisplayBoardEntryDto Parent { get; set; }

    // The path from the top-level row down to this one.
    public EntryPath GetPath() {
        var path = new EntryPath { Entry = this };
        for (var parent = Parent; parent != null; parent = parent.Parent) {
            path = new EntryPath { Entry = parent, SubPath = path };
        }
        return path;
    }

    // The same row: equal ids under equal parents, up to the top level. Name and price may differ.
    public override bool Equals(object obj) {
        var other = obj as DisplayBoardEntryDto;
        if (other == null || !Equals(Id, other.Id)) {
            return false;
        }
        return Parent == null ? other.Parent == null : Parent.Equals(other.Parent);
    }

    public override int GetHashCode() {
        return Id == null ? 0 : Id.GetHashCode();
    }

    public override string ToString() {
        return string.Format("{0} '{1}' {2}", Id, Name, Price);
    }
}
}
