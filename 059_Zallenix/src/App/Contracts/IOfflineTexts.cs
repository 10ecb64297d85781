namespace App.Texts
{
    internal interface IOfflineTexts
    {
        string GetOfflineTitle();
        string GetOfflineBody();
        string GetOfflineFooter();
    }
}
