namespace Fenvivia.Ixtafen.Loyalty.Common.Constants
{
    /// <summary>
    /// Error codes of the loyalty server (EFreqApiException.ErrorCode) that the client tells
    /// apart. A code that SybeDorEnterpriseLoyaltyClient.ErrorCodes also names has the same value
    /// there; the others are chosen here, as the server's numbering is not in the project.
    /// </summary>
    public enum LoyaltyErrorCodes
    {
        CardIntChkDigValidationFailed = 256,
        MemberIdNotFound = 2048,
        SearchUnableToCompleteSearch = 2304,
        MemberlessReservationAlreadyExists = 2560,
    }
}
