using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Fenvivia.Ixtafen.Loyalty.Common.Data
{
	public static class Sql
	{
		/// <summary>
		/// Creates a new SqlBuilder from a sql string.  You can reference members of your parameters object using the $ prefix (eg $customerId)
		/// when building your sql string and the system will automatically translate these into parameters.
		/// </summary>
		/// <param name="sqlString">The sql string.</param>
		/// <returns></returns>
		public static SqlBuilder Create(string sqlString)
		{
			return sqlString;
		}

		/// <summary>
		/// Creates a new SqlBuilder from a sql string and a parameters object.  You can reference members of your parameters object using the $ prefix (eg $customerId)
		/// when building your sql string and the system will automatically translate these into parameters.
		/// </summary>
		/// <param name="sqlString">The sql string.</param>
		/// <returns></returns>
		public static SqlBuilder Create<T>(string sqlString, T parameters)
		{
			SqlBuilder sb = sqlString;
			sb.Params(parameters);
			return sb;
		}

		/// <summary>
		/// Creates a new SqlBuilder from a sql string and a list of key/value pairs.  You can reference members of your key/value pairs using the $ prefix (eg $customerId)
		/// when building your sql string and the system will automatically translate these into parameters.
		/// </summary>
		/// <param name="sqlString">The sql string.</param>
		/// <param name="args">A set of key/value string pairs that are used to convert query strings into parameters.  For example passing $customerId will
		/// refer to the "customerId" key.</param>
		/// <returns></returns>
		public static SqlBuilder Create(string sqlString, params object[] args)
		{
			SqlBuilder sb = sqlString;

			// Arguments come as name/value pairs, so an odd count would leave one name with no
			// value.
			if (args.Length%2 == 1) throw new ArgumentException("The args parameter must contain an even number of objects");

			foreach (int i in Enumerable.Range(0, args.Length / 2).Select(k => k * 2).OrderByDescending(k => args[k].ToString().Length))
			{
				// Only the name is converted with ToString; the value is passed as it is, and a
				// null name throws.
				sb.Param(args[i].ToString(), args[i + 1]);
			}

			return sb;
		}

		/// <summary>
		/// Creates a sql string build for a stored procedure, appending a list of &lt;param name&gt; = &lt;@param name&gt; to the query string.
		/// </summary>
		/// <param name="spName">The name of the stored procedure</param>
		/// <param name="parameters">The parameters that will be sent to the stored procedure.</param>
		/// <returns></returns>
		public static SqlBuilder CreateSpAuto<T>(string spName, T parameters)
		{
			List<string> paramList = new List<string>();
			
			// Each public property becomes one "@Name=@NameParam" line; for example a property
			// CustomerId gives "@CustomerId=@CustomerIdParam".
			foreach(PropertyInfo prop in parameters.GetType().GetProperties())
			{
				paramList.Add(string.Format("@{0}=@{0}Param", prop.Name));
			}

			// The procedure name is followed by one parameter line each, joined by a newline and
			// two spaces; with no properties only the name and a newline are left.
			SqlBuilder sql = spName + "\n  " + paramList.ToDelimitedString("\n  ");

			// Params is expected to supply the values for the @NameParam placeholders built above.
			sql.Params(parameters);

			return sql;
		}

		private static string ToDelimitedString(this List<string> source, string delimiter)
		{
			return string.Join(delimiter, source.ToArray());
		}
	}
}
