using System.Data;
using Melbevia.Platform.Collections;
using Melbevia.Platform.DataAccess;
using Melbevia.Platform.Localization;
using Melbevia.Platform.Runtime;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// Summary description for MenuManagerConfiguration.
	/// </summary>
	public abstract class MenuManagerConfiguration : LoadableConfiguration, IMenuManagerConfiguration
	{
		private ITextManager m_TextManager;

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
		public abstract MenuItemDefinition[] GetMenus();

		public MenuManagerConfiguration()
		{
			// Uses the TextManager from the application context, with a local TextManager when
			// none is registered.
			m_TextManager = AppContext.GetContext().GetObject( "TextManager", typeof( ITextManager ) ) as ITextManager;

			if ( m_TextManager == null )
				m_TextManager = new TextManager();
		}

		/// <summary>
		/// Ensures that existing configuration data is erased before new data is written.
		/// </summary>
		/// <param name="connection">Database connection object.</param>
		public override void PrepareTable( IBaseDBConnection connection )
		{
			// Inherit default behavior
			base.PrepareTable( connection );

			// Delete existing data rows
			string deleteCommand = BuildDeleteCommand();

			// An empty delete command skips the delete, so existing rows stay and are updated by
			// position.
			if ( deleteCommand.Length > 0 )
				connection.DataAccessor.ExecuteNonQuery( connection, CommandType.Text, deleteCommand, (IDataParameter[])null );
		}

		/// <summary>
		/// Adds rows for each menu item.
		/// </summary>
		/// <param name="dataset">A dataset to be updated.  Implementing classes are responsible for 
		/// casting based on the type expected by the connection object from GetDataAdapter.</param>
		public override void UpdateDataSet( DataSet dataset )
		{
			// Get the column names for the ID, name, feature and relative position
			string colId          = GetRequiredParameter( "ColId" );
			string colName        = GetRequiredParameter( "ColName" );
			string colAppFeatureId = GetRequiredParameter( "ColAppFeatureId" );
			string colRelPosition = GetRequiredParameter( "ColRelativePosition" );

			// Only the first table of the dataset is written.
			DataTable table = dataset.Tables[ 0 ];

			// Add one row per menu item
			int rowId;
			DataRow dataRow;

			// Row IDs are 1-based positions in GetMenus, e.g. the third item writes or updates the
			// row with ID 3.
			rowId = 1;

			// Update? Or insert?
			foreach ( MenuItemDefinition item in GetMenus() )
			{
				// The ID is placed into the filter text as a number.
				DataRow[] indexRows = table.Select( colId + " = " + rowId );

				// One match is updated, none appends a row of nulls, and more than one throws.
				if ( indexRows.Length == 1 )
					dataRow = indexRows[ 0 ];
				else if ( indexRows.Length == 0 )
					dataRow = table.Rows.Add( new object[ table.Columns.Count ] );
				else throw new System.ApplicationException( "More than one matching row found for ID " + rowId );

				dataRow[ colId ] = rowId;		// Might get overwritten by null values for unexpected columns
				// Falls back to the caption id itself when no text is found.
				dataRow[ colName ] = m_TextManager.GetText( item.CaptionId, item.CaptionId );
				// An empty feature id is stored as null; a null FeatureId throws here.
				dataRow[ colAppFeatureId ] = item.FeatureId.Length == 0 ? (object)System.DBNull.Value : item.FeatureId;
				// Relative position is the dotted hierarchy string.
				dataRow[ colRelPosition ] = item.Hierarchy;

				rowId++;
			}
		}

		/// <summary>
		/// Builds a select command.
		/// </summary>
		protected override string SelectCommand
		{
			get { return BuildSelectCommand(); }
		}
	}
}
