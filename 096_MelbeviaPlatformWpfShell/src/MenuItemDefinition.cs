using System;
using System.Collections;
using Melbevia.Platform.Collections;
using Melbevia.Platform.Configuration;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// MenuItemDefinition describes a menu. A menu can contain
	/// submenus that in turn can also contain submenus, etc.
	/// </summary>
	public class MenuItemDefinition
	{
		/// <summary>
		/// Dotted path such as "2.3", used as the key in the parent's SubMenus.
		/// </summary>
		private string m_Hierarchy;
		private string m_CaptionId;
		private IMenuAction m_MenuAction;
		/// <summary>
		/// Keyed by Hierarchy, so submenus list in string order: "10" sorts before "2".
		/// </summary>
		private SortedList m_SubMenus;
        private string m_FeatureId;
        /// <summary>
        /// Empty by default so the configurator's length check skips action loading.
        /// </summary>
        private string m_ActionAssembly = string.Empty;
        private string m_ActionType     = string.Empty; 
	 
		/// <summary>
		/// Initializes a new instance of the MenuItemDefinition class.
		/// </summary>
		public MenuItemDefinition()
		{
			// This constructor leaves FeatureId null, while the five argument one sets it to
			// whatever is passed.
			m_SubMenus = new SortedList();
		}

		/// <summary>
		/// Initializes a new instance of the MenuItemDefinition class.
		/// </summary>
		/// <param name="hierarchy">Hierarchy string.</param>
		/// <param name="captionId">Caption identifier.</param>
		/// <param name="actionAssembly"> Action assembly name.</param>
		/// <param name="actionType"> Action type name.</param>
		/// <param name="featureId">Feature identifier.</param>
		public MenuItemDefinition(string hierarchy, string captionId, string actionAssembly, string actionType, string featureId)
		{
			m_SubMenus        = new SortedList();
			m_Hierarchy       = hierarchy;
			m_CaptionId       = captionId;
			m_ActionAssembly  = actionAssembly;
			m_ActionType      = actionType;
			m_FeatureId       = featureId;
		}

		/// <summary>
		/// Initializes a new instance of the MenuItemDefinition class.
		/// </summary>
		/// <param name="hierarchy">Hierarchy string.</param>
		/// <param name="captionId">Caption identifier.</param>
		public MenuItemDefinition(string hierarchy, string captionId )
			: this ( hierarchy, captionId, "", "", "" )
		{
		}

		/// <summary>
		/// Gets or sets the hierarchy string.
		/// </summary>
		/// <value>Hierarchy string.</value>
		public string Hierarchy
		{
			get { return this.m_Hierarchy; }
			set { this.m_Hierarchy = value; }
		}
		
		/// <summary>
		/// Gets or sets the caption identifier.
		/// </summary>
		/// <value>Caption identifier.</value>
		public string CaptionId
		{
			get { return this.m_CaptionId; }
			set { this.m_CaptionId = value; }
		}

		/// <summary>
		/// Gets or sets the menu action implementation.
		/// </summary>
		/// <value>Menu Action IMenuAction implementation.</value>
		public IMenuAction Action
		{
			get { return this.m_MenuAction; }
			set { this.m_MenuAction = value; }
		}

		/// <summary>
		/// Gets or sets the feature identifier.
		/// </summary>
		/// <value>Feature identifier.</value>
		public string FeatureId
		{
			get { return this.m_FeatureId; }
			set { this.m_FeatureId = value; }
		}

		/// <summary>
		/// Gets or sets the Action assembly.
		/// </summary>
		/// <value>Assembly name.</value>
		public string ActionAssembly
		{
			get { return this.m_ActionAssembly; }
			set { this.m_ActionAssembly = value; }
		}

		/// <summary>
		/// Gets or sets the Action type.
		/// </summary>
		/// <value>The action type name.</value>
		public string ActionType
		{
			get { return this.m_ActionType; }
			set { this.m_ActionType = value; }
		}

		/// <summary>
		/// Gets the sub menus.
		/// </summary>
		/// <value>The sub menus.</value>
		public SortedList SubMenus
		{
			get { return this.m_SubMenus; }
		}
		
		/// <summary>
		/// Returns true if the menu item has submenus.
		/// </summary>
		/// <value>The property value.</value>
		public bool HasSubMenuItems
		{
			get 
			{
				// SubMenus is always created by both constructors; this guards the field all the
				// same.
				if ( m_SubMenus == null )
					return false;

				return m_SubMenus.Count > 0;
			}
		}

		/// <summary>
		/// Allows a sub menu to be added to the current menu.
		/// </summary>
		/// <param name="subMenu">Menu definition</param>
		public void AddSubMenu( MenuItemDefinition subMenu )
		{
			// Add throws ArgumentException if a submenu with the same Hierarchy is already
			// present.
			if ( m_SubMenus == null )
				m_SubMenus = new SortedList();

			// Add the new sub menu item to the collection
			m_SubMenus.Add( subMenu.Hierarchy, subMenu );
		}

		/// <summary>
		/// For Testing
		/// </summary>
		public void AddSubMenu()
		{
			// Only makes sure the list exists; it adds nothing.
			if ( m_SubMenus == null )
				m_SubMenus = new SortedList();

		}
	}
}
