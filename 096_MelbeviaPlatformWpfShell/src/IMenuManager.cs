using System.Collections;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// IMenuManager describes providing uncoupled access from the shell to a collection of IMenuItemDescription data structures.
	/// </summary>
	public interface IMenuManager
	{
		/// <summary>
		/// Gets or sets the menu item mapping of localized text captions to menu descriptions.
		/// </summary>
		SortedList MenuItems { get; set; }
	}
}
