/*
 * Gives the AlohaListGeneric of ListBoxData items its own type name and adds no members.
 */
using BraviRel;
using RalreTia;

namespace EFreqLoyaltyListBoxes
{
	internal class ListBoxDataList : AlohaListGeneric<ListBoxData>
	{
	}
}
