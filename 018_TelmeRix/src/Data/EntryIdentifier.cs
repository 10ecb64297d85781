namespace TelmeRix.Data {
// EntryIdentifier.cs

public class EntryIdentifier {
    /// <summary>
    /// Equality and hashing use both Source and Id, so the same Id from two sources counts as two
    /// entries.
    /// </summary>
    public EntrySource Source;
    public uint Id;

    public override bool Equals(object obj) {
        // If parameter is null return false.
        if (obj == null) {
            return false;
        }

        // If parameter cannot be cast to EntryIdentifier return false.
        var p = obj as EntryIdentifier;
        if (p == null) {
            return false;
        }

        // Return true if the Id and source match:
        return (Source == p.Source) && (Id == p.Id);
    }

    public override int GetHashCode() {
        // Mixes both fields with primes 17 and 23 so equal identifiers always hash alike, as
        // dictionary keys require.
        int hash = 17;
        hash = hash * 23 + Id.GetHashCode();
        hash = hash * 23 + Source.GetHashCode();
        return hash;
    }

    public override string ToString() {
        return string.Format("{0} {1}", Source, Id);
    }
}
}
