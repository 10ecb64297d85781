using DaltaDex;

namespace BraviRel
{
    /// <summary>Asks the cashier for a comp's serial number; the result goes back to the POS as the discount's approval.</summary>
    public delegate int GetCompSerialNumberValid(DiscountData data);

    /// <summary>The module's name, as the message boxes show it.</summary>
    internal static class General
    {
        public const string ModuleFriendlyName = "eFrequency Loyalty";
    }
}

namespace BraviRel
{
    /// <summary>
    /// Result codes of a card assignment, as the loyalty server and efreq.dll report them (the
    /// service-level byte, see ResolveAssignErrorCode): 0x0300 is the manager-approval error
    /// whose low bits say why (1 max visits, 2 manual entry, 4 card series), 0x1000 the error
    /// that names an open assignment elsewhere, 0x7F00 an unknown error.
    /// </summary>
    public enum eAssignmentResult
    {
        Success = 0x0000,
        PastMaxVisits = 0x0300,
        PastMaxVisitswithEFreq256 = 0x0301,
        ServerError_s65536_256 = 0x1000,
        IllegalTransitionInLoyaltyStateMachine = 0x1100,
        MultipleOpenAssignments = 0x1200,
        RestrictedMember = 0x1300,
        UnknownError = 0x7F00
    }
}
