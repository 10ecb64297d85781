using System;
using System.Collections;
using System.Reflection;
using Melbevia.Platform.Configuration;
using Melbevia.Platform.Collections;
using Melbevia.Platform.Xml;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// MenuAssemblyConfigurator builds a SortedList of MenuItemDefinition 
	/// structures initialized from IMenuManagerConfiguration configurations.
	/// </summary>
	public class MenuAssemblyConfigurator : AssemblyConfigurator
	{
		private SortedList m_MenuItems = new SortedList();

		/// <summary>
		/// Scans the named assemblies for types implementing IMenuManagerConfiguration.
		/// </summary>
		public MenuAssemblyConfigurator(params string[] assemblyNames) : base( typeof(IMenuManagerConfiguration), assemblyNames )
		{
		}

		public override void Configure(IConfigurable configurable)
		{
			// Validate the configurable parameter
			MenuManager menuManager = configurable as MenuManager;

			// Only a MenuManager can receive the merged menus; any other configurable is rejected.
			if ( menuManager == null )
				throw new ConfigurationException( "Expected {0}, got {1}", typeof(MenuManager), configurable.GetType() );

			// The base scan calls ConfigureFromObject for each type found, filling m_MenuItems
			// before it is handed over.
			base.Configure( configurable );

			// The MenuItems setter stores a shallow clone of this list, replacing the manager's
			// previous menus.
			menuManager.MenuItems = this.m_MenuItems;
		} // Configure

		// This method is invoked for each configurable type found
		protected override void ConfigureFromObject(IConfigurable configurable, object obj)
		{
			// Validate the configurable parameter
			MenuManager menuManager = configurable as MenuManager;

			if ( menuManager != null )
			{
				// Validate the configuration source
				IMenuManagerConfiguration menuManagerConfiguration = obj as IMenuManagerConfiguration;

				if ( menuManagerConfiguration != null )
				{
					// Merge the menu definition into the MenuManager.MenuItems SortedList
					foreach ( MenuItemDefinition item in menuManagerConfiguration.GetMenus() )
					{
						// Set up the menu's action if defined
						this.PrepareMenuAction(item);

						// Add the menu definition to the SortedList of menu items
						this.AddMenuEntry(item);
					}
				} // if ( menuManagerConfiguration != null )
			} // if ( menuManager != null )

		} // ConfigureFromObject

        /// <summary>
        /// An empty or null ActionAssembly leaves Action unset; an empty ActionType loads the
        /// assembly but creates nothing.
        /// </summary>
        private void PrepareMenuAction(MenuItemDefinition item)
        {
            // Check if the item has an action assembly defined
            if (item.ActionAssembly != null && item.ActionAssembly.Length > 0)
            {
                // Load up the assembly
                Assembly assembly = Assembly.Load(item.ActionAssembly);

                // Check for the type
                if (item.ActionType != null && item.ActionType.Length > 0)
                {
                    // Use reflection to instantiate the menu item's action type and invoke its ctor
                    Type type = assembly.GetType(item.ActionType);
                    // Requires a public constructor taking one string; the result is cast with as,
                    // so a type that is not an IMenuAction yields a null Action.
                    ConstructorInfo ctor = type.GetConstructor(new Type[] { typeof(string) });
                    item.Action = ctor.Invoke(new object[] { item.FeatureId }) as IMenuAction;
                }
            }
        }

        /// <summary>
        /// Items must arrive parent first: a child whose top level key is absent is dropped
        /// silently.
        /// </summary>
        private void AddMenuEntry(MenuItemDefinition item)
		{
			// Check whether the new item is a top level menu
			string hierarchy = item.Hierarchy;
			
			// Split hireachy into its components
			string[] splitHierarchy = hierarchy.Split( new char[] { '.' } );

			// Check whether this is a top level item or not
			if ( splitHierarchy.Length == 1 )
			{
				// Add the item to the top level menu items
				this.m_MenuItems[ item.Hierarchy ] = item;
			}
			else
			{
				// Find the parent and add the new item to its submenu collection
				MenuItemDefinition menuItemDefinition = this.m_MenuItems[ splitHierarchy[ 0 ] ] as MenuItemDefinition;

				// Top level items are replaced on a duplicate key, while submenus use Add and
				// throw on one.
				if ( menuItemDefinition != null )
				{
					// Work down each level of the hierarchy
					for ( int i = 1; menuItemDefinition != null && i < splitHierarchy.Length - 1; i++ )
					{
						// Builds each ancestor key from the leading parts, e.g. "2.3.1" looks up
						// "2" then "2.3" before adding under "2.3".
						string parentHierarchy = string.Join( ".", splitHierarchy, 0, i + 1 );
						menuItemDefinition = menuItemDefinition.SubMenus[ parentHierarchy ] as MenuItemDefinition;
					}
					
					// Found it, add the item to its submenu
					if ( menuItemDefinition != null )
						menuItemDefinition.AddSubMenu( item );
				}
			}
		} // AddMenuEntry
	}
}
