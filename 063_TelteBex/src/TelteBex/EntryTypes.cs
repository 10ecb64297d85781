namespace TelteBex
{
    /// <summary>
    /// Check entry types as the POS gives them in an entry's TypeValue: a sold item is 0, as the
    /// front-of-house gives its items; the other numbers are this build's.
    /// </summary>
    public enum EntryTypes
    {
        EntrySale = 0,
        EntryTender,
        EntrySCD,
        EntryAutoGratuity,
        EntryAppliedTax,
        EntryPromotion,
        EntryContainer,
        EntryComboPromotion
    }

    /// <summary>
    /// Modifier codes of a check entry (ModCode) that mark it taken off the check, by their number
    /// in the POS's modifier code list: deleted before it was ordered, and deleted after it was
    /// printed.
    /// </summary>
    public enum ModCodes
    {
        BackOut = 8,
        Void = 12
    }

    /// <summary>Depot object types of the POS COM interface, by the numbers GetEnum takes.</summary>
    public enum FenviviaClasses
    {
        FOHITEMS = 12,
        EXTERNALDISPLAYDEFN = 128,
        EXTERNALDISPLAYTERMINAL = 265,
        TERMINALS = 780,
        LOCALSTATE = 800
    }

    /// <summary>Child enums of POS COM objects, by the numbers GetEnum takes.</summary>
    public enum FenviviaMemberIds
    {
        LOCALSTATE_EMPLOYEERECORD = 723
    }
}
