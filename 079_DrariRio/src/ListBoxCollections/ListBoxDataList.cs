/*
 * A typed list of ListBoxData entries that adds no members.
 */
using System.Runtime;

namespace ListBoxCollections
{
    internal class ListBoxDataList : RalreTia.AlohaListGeneric<DrariRio.ListBoxData>
    {
    }
}
