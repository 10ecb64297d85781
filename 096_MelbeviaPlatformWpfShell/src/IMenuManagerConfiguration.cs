namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// Summary description for IMenuManagerConfiguration.
	/// </summary>
	public interface IMenuManagerConfiguration : ILoadableConfiguration
	{
		/// <summary>
		/// Derived classes are responsible for returning a list of menu items.
		/// </summary>
		/// <returns>
		/// One or more menus; first-level items should have null hierarchies, 
		/// second-level items should have hierarchies like "x", where x is an integer, 
		/// with numbers starting from one for each item at a given level, third-level
		/// items should be of the form "x.y", where y is numbered starting at one within
		/// its parent, etc.  The first component of all hierarchical strings represents
		/// the first-level item in which the second-level item resides.  The first two
		/// components of all three-level items represent the first and second-level items
		/// in which the third-level item resides, etc.
		/// </returns>
		MenuItemDefinition[] GetMenus();
	}
}
