/*
 * Builds SQL text from mapping parameters: keys beginning with "Col" hold column names and
 * "TableName" holds the table. GetDataAdapter wraps the select text in an SQL Server adapter. The
 * feature subclass supplies that text and merges its features into the first table of a data set,
 * matched by id.
 */
namespace Melbevia.Platform.WpfShell
{
  using System;
  using System.Data;
	using System.Text;
	using System.Collections;
	using Melbevia.Platform.Collections;
  using Melbevia.Platform.DataAccess;

  /// <summary>
	/// This class provides a very basic implementation of ILoadableConfiguration.
	/// </summary>
  public abstract class LoadableConfiguration : ILoadableConfiguration
  {

    #region public abstract void UpdateDataSet(DataSet dataset)
    /// <summary>
    /// Updates the given data set with the configured values.
    /// </summary>
    public abstract void UpdateDataSet(DataSet dataset);
    #endregion

    /// <summary>
    /// Returns null unless the connection is a SqlConnection. A transaction of another type becomes
    /// null.
    /// </summary>
    public virtual System.Data.IDbDataAdapter GetDataAdapter(IBaseDBConnection connection)
    {
      System.Data.SqlClient.SqlConnection connect = connection.Connection as System.Data.SqlClient.SqlConnection;
      System.Data.SqlClient.SqlTransaction transaction = connection.Transaction as System.Data.SqlClient.SqlTransaction;
      if (connect != null)
      {
        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(SelectCommand, connect, transaction);
        System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cmd);
        // The builder attaches itself to the adapter and derives insert, update and delete
        // commands from the select, so creating it is enough.
        System.Data.SqlClient.SqlCommandBuilder cb = new System.Data.SqlClient.SqlCommandBuilder(da);
        return da;
      }
      return null;
    }


    public virtual ParameterList MappingParameters
    {
      get
      {
        // Created lazily so that entries can be added through the getter.
        if (m_MappingParameters == null) {m_MappingParameters = new ParameterList();}
        return m_MappingParameters;
      }
      set {m_MappingParameters = value;}
    }


    public virtual void PrepareTable(IBaseDBConnection connection) { }
    protected abstract string SelectCommand {get;}
    /// <summary>
    /// Reads the field directly, so the mapping must have been set or read through
    /// MappingParameters first.
    /// </summary>
    protected string BuildSelectCommand()
    {
      StringBuilder cmd = new StringBuilder(100);
      cmd.Append("SELECT ");
      bool first = true;

      foreach (System.Collections.DictionaryEntry parameter in m_MappingParameters)
      {
        // Example: ColId=FeatureId, ColName=Name and TableName=Features give "SELECT FeatureId,
        // Name FROM Features". Only Col* keys become columns, in enumeration order.
        if (parameter.Key.ToString().Substring(0, 3) == "Col")
        {
          if (!first) { cmd.Append(", "); }
          cmd.Append(parameter.Value.ToString());
          first = false;
        }
      }

      cmd.Append(" FROM ");
      cmd.Append(GetParameter("TableName"));
      return cmd.ToString();
    }


    protected string BuildDeleteCommand()
    {
      // No WHERE clause, so every row of the table is removed.
      return "DELETE FROM " + GetParameter("TableName");
    }


    protected string GetRequiredParameter(string paramName)
    {
      string paramValue = GetParameter(paramName);
      // An empty value counts as missing.
      if (paramValue.Length == 0)
      {
        throw new System.InvalidOperationException(
          string.Format("Parameter {0} missing in LoadableConfiguration", paramName));
      }
      return paramValue;
    }


    protected string GetParameter(string paramName)
    {
      string param = string.Empty;
      if (m_MappingParameters.Contains(paramName)) {param = m_MappingParameters[paramName].ToString();}
      return param;
    }
    private ParameterList m_MappingParameters;
  }

  /// <summary>
  /// Summary description for FeatureManagerConfiguration.
  /// </summary>
  public abstract class FeatureManagerConfiguration : LoadableConfiguration, IFeatureManagerConfiguration, ILoadableConfiguration
  {
    #region public AppFeature[] GetFeatures()
    /// <summary>
    /// Returns a list of provides <see cref="AppFeature"/> objects.
    /// </summary>
    public abstract AppFeature[] GetFeatures();
    #endregion

    public FeatureManagerConfiguration()
      : base()
    {

    }

    public override void UpdateDataSet(DataSet dataset)
    {
      // All three column names are checked before the data set is touched.
      string colId = GetRequiredParameter("ColId");
      string colName = GetRequiredParameter("ColName");
      string colParent = GetRequiredParameter("ColParentFeatureId");
      
      DataTable table = dataset.Tables[0];
      AppFeature[] features = GetFeatures();
      DataRow[] rows;
      DataRow row;
      foreach (AppFeature feature in features)
      {
        // Quotes are doubled for the filter syntax, so O'Brien becomes 'O''Brien'. A null id
        // matches ''.
        rows = table.Select(colId + " = '" + (feature.FeatureId ?? string.Empty).Replace("'", "''") + "'");
        if (rows.Length == 1)
        {
          row = rows[0];
        }
        else if (rows.Length == 0)
        {
          // A new row starts with every column null and is filled in below.
          row = table.Rows.Add(new object[table.Columns.Count]);
        }
        else
        {
          // Rows already updated for earlier features keep their changes when this throws.
          throw new System.ApplicationException("More than one matching row found for ID " + feature.FeatureId);
        }

        row[colId] = feature.FeatureId;
        row[colName] = feature.Description;
        // An empty parent id is stored as DBNull.
        row[colParent] = feature.ParentFeatureId.Length == 0 ? (object)DBNull.Value : feature.ParentFeatureId;
      }
    }

    protected override string SelectCommand
    {
      get { return BuildSelectCommand(); }
    }


  }
}
