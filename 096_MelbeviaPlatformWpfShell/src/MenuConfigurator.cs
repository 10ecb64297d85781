using Melbevia.Platform.Configuration;
using Melbevia.Platform.Xml;

using System;
using System.Xml;
using System.Reflection;
using System.Collections;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// MenuConfigurator extracts Menus collections from an
	/// XML file to a generic list object in the provided menu manager.
	/// </summary>
	public class MenuConfigurator : XmlConfigurator
	{
		/// <summary>
		/// Filled once in the constructor, so later Configure calls reuse the same parsed XML.
		/// </summary>
		private SortedList m_MenuItems = new SortedList();
				
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="xml">XML object document.</param>
		public MenuConfigurator( string xml ) : base( xml )
		{
			// Configurator reads configuration here
			ReadConfiguration();
		}

		// Implement base class method
		public override void Configure( IConfigurable configurable )
		{
			// Validate the passed in type
			MenuManager menuManager = configurable as MenuManager;
			// Only a MenuManager is accepted; anything else throws a ConfigurationException.
			if ( menuManager == null )
				throw new ConfigurationException( "Expected {0}, got {1}", typeof( MenuManager ), configurable.GetType() );

			// Let base class do reflection stuff
			base.Configure( configurable );

			// Copy the menu item list
			foreach ( string key in m_MenuItems.Keys )
			{
				// Merges key by key into the existing list, so entries from other sources survive
				// and matching keys are overwritten.
				menuManager.MenuItems[ key ] = m_MenuItems[ key ];
			}
		} // Configure

		// Read the XML configuration and repackage it in a more convenient form for later use.
		private void ReadConfiguration()
		{
			// Clear out any previous configuration
			m_MenuItems.Clear();

			// Iterate through the XML configuration
			XmlNodeList menuFeatures = Xml.DocumentElement.SelectNodes( "//MenuDefinition/Menus/Menu" );

			// Document order matters: a parent Menu node must come before its children or the
			// children are dropped.
			foreach ( XmlNode menuFeatureNode in menuFeatures )
			{
				// Parse the menu node and create a MenuItemDefinition structure
				MenuItemDefinition item = new MenuItemDefinition();
				// Hierarchy and Caption default to "0" when missing, so an item without Hierarchy
				// becomes top level key "0".
				ParseMenuFeatureNode( menuFeatureNode, item );

				// Check whether this is a top level application menu
				string[] splitHierarchy = item.Hierarchy.Split( new char[] { '.' } );

				// Check whether this is a top level item or not
				if ( splitHierarchy.Length == 1 )
				{
					// Add the item to the top level menu items
					m_MenuItems[ item.Hierarchy ] = item;
				}
				else
				{
					// Find the parent and add the new item to it's submenu collection
					MenuItemDefinition menuItemDefinition = m_MenuItems[ splitHierarchy[ 0 ] ] as MenuItemDefinition;

					if ( menuItemDefinition != null )
					{
						// Work down each level of the hierarchy
						for ( int i = 1; menuItemDefinition != null && i < splitHierarchy.Length - 1; i++)
						{
							// Same prefix walk as the assembly configurator: "1.2.3" resolves "1",
							// then "1.2", then adds the item there.
							string parentHierarchy = string.Join( ".", splitHierarchy, 0, i + 1 );
							menuItemDefinition = menuItemDefinition.SubMenus[ parentHierarchy ] as MenuItemDefinition;
						}
						
						// Found it, add the item to it's submenu
						if ( menuItemDefinition != null )
							menuItemDefinition.AddSubMenu( item );
					}
				}
			}
		}

		// Parse Menu XML node and populate menu item definition
		private void ParseMenuFeatureNode( XmlNode menuFeatureNode, MenuItemDefinition item )
		{
			// Extract values from xml nodes
			item.Hierarchy	= XmlHelper.FindNodeValue( menuFeatureNode, "Hierarchy", "0" ).Trim();
			item.CaptionId	= XmlHelper.FindNodeValue( menuFeatureNode, "Caption", "0" ).Trim();
			// Not trimmed, unlike Hierarchy and Caption.
			item.FeatureId  = XmlHelper.FindNodeValue( menuFeatureNode, "FeatureId" );
			
			// Check if the menu item has an assembly name
			string assemblyName = XmlHelper.FindNodeValue( menuFeatureNode, "Assembly" );
            // With no Assembly node the item keeps a null Action.
            if (assemblyName != null && assemblyName.Length > 0)
			{
				// Load up the assembly
				Assembly assembly = Assembly.Load( assemblyName );

				// Extract the class name
				string className = XmlHelper.FindNodeValue( menuFeatureNode, "Type" );
				if ( className != null && className.Length > 0 )
				{
					// Use reflection to instantiate the menu item's action type
					Type type = assembly.GetType( className );
					// The Type must have a public single string constructor; the feature id is
					// passed to it.
					ConstructorInfo ctor = type.GetConstructor( new Type[] { typeof( string ) } );
					item.Action = ctor.Invoke( new object[] { item.FeatureId } ) as IMenuAction;
				}
			}
		}
	}
}
