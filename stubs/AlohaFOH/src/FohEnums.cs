// Stand-in for the POS front-of-house COM type library AlohaFOHLib: the result codes, object types and
// check entry states that 009 compares with. The numbers are the stand-in's own: the object types are the
// depot numbers FohState serves, the results are the HRESULTs FohState.Error gives for those POS errors.
namespace AlohaFOHLib
{
    public enum FenviviaResult
    {
        FENVIVIA_AlreadyLoggedIn = unchecked((int)0x80040000) | (0x100 + FohState.ErrSomeoneAlreadyLoggedIn),
        FENVIVIA_AlreadyClockedIn = unchecked((int)0x80040000) | (0x100 + FohState.ErrEmpAlreadyClockedIn)
    }

    public enum FenviviaErrorCodes
    {
        // The stand-in reads a missing attribute as 0 and never raises this.
        GetLongVal_AttributeNotFound = unchecked((int)0x80040000) | 0x1FF
    }

    public enum FenviviaObjectTypes
    {
        ITEM_DEFINITION_V100 = FohState.Items,
        TenderMedias = FohState.Tenders,
        // Not in the stand-in's data: its enumeration is empty.
        SALECATEGORIES_V100 = 11
    }

    public enum CheckEntryState
    {
        FenviviaCheckStateDeleted = 8,
        FenviviaCheckStateVoided = 12
    }

    public enum FenviviaAtgCheckEntryTypes
    {
        FenviviaAtgCheckEntryMenuItemComp = 1,
        FenviviaAtgCheckEntryTypePromoComp = 2,
        FenviviaAtgCheckEntryTypeDiscount = 6,
        FenviviaAtgCheckEntryTypeGratuity = 7,
        FenviviaAtgCheckEntryTypePromoTargetItem = 9
    }
}
