/*
 * Gives the offline texts for closing a check, general use and short-code assignment.
 */
namespace App.Texts
{
    internal interface IOfflineTexts
    {
        string GetCloseCheckMessage();
        string GetGenericMessage();
        string GetAssignMemberByShortCodeMessage();
    }
}
