/*
 * Names the kinds of collection change, numbered zero through four.
 */
namespace Aloha.Platform
{
	public enum NotifyCollectionChangedAction
	{
		Add = 0,
		Remove = 1,
		Replace = 2,
		Move = 3,
		Reset = 4
	}
}
