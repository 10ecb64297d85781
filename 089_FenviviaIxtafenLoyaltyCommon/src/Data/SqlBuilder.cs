/*
 * Builds SQL text line by line and fills "@name" placeholders with literals made from .NET values.
 * It records where each inserted literal sits, so later fills never rewrite text inside it. Append
 * and the + and * operators grow the text, and the static ToSql family turns a value into a
 * literal, quoting strings and choosing a date syntax by dialect. The named Param and Fragment
 * calls and ParamList first run Prepare, which saves the unfilled text and its value spans once;
 * ResetParams restores that saved copy so the same template can be filled again. The default
 * dialect is static and shared by every builder.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using Fenvivia.Ixtafen.Loyalty.Common.Extensions;

namespace Fenvivia.Ixtafen.Loyalty.Common.Data {
  /// <summary>
  /// The debugger shows the current SQL text.
  /// </summary>
  [DebuggerDisplay("{_internalString}")]
  public class SqlBuilder {
    private string _internalString;
    /// <summary>
    /// Set true by the first Prepare; Reset clears it so the next Prepare takes a new snapshot.
    /// </summary>
    private bool _isPrepared = false;
    /// <summary>
    /// The text as it was at the first Prepare, with _parameterizedValues holding its value spans;
    /// ResetParams copies both back.
    /// </summary>
    private string _parameterizedQuery;
    // Start and length of each value put into _internalString, in order: placeholders are looked
    // for only outside them, so the text of a value is never taken for another placeholder.
    private List<int[]> _values = new List<int[]>();
    private List<int[]> _parameterizedValues = new List<int[]>();
    /// <summary>
    /// Used whenever a call passes SQLDialect.UseDefault, including every ToSql overload that takes
    /// no dialect argument.
    /// </summary>
    private static SQLDialect s_defaultDial;

    public static SQLDialect DefaultDialect {
      get { return s_defaultDial; }
      set { s_defaultDial = value; }
    }

    public SqlBuilder() {
      Reset();
    }

    public SqlBuilder(string value) {
      _isPrepared = false;
      _isPrepared = _isPrepared;
      _internalString = value;
    }

    /// <summary>
    /// Only the text, spans and flag are cleared; the old snapshot stays until the next Prepare
    /// overwrites it.
    /// </summary>
    public void Reset() {
      _isPrepared = false;
      _internalString = "";
      _values.Clear();
    }

    /// <summary>
    /// New text goes after the end, so the recorded value spans keep their starts. Text appended
    /// after the first Prepare is not in the snapshot, so ResetParams drops it.
    /// </summary>
    public void Append(string format, params object[] args) {
      _internalString = _internalString + string.Format(format, args) + Environment.NewLine;
    }

    public override string ToString() {
      return _internalString;
    }

    public void Copy() {
    }

    public static SqlBuilder operator +(SqlBuilder v1, SqlBuilder v2) {
      // The result is a new builder that has not been prepared; v2's spans are shifted by v1's
      // length because v2's text starts there.
      return new SqlBuilder(v1._internalString + v2._internalString + Environment.NewLine).Join(v1, v2);
    }

    public static SqlBuilder operator *(SqlBuilder v1, SqlBuilder v2) {
      // v2 becomes its text through the implicit string conversion; the comma and newline come
      // after it, so spans shifted by v1's length still point at the values.
      return new SqlBuilder(v1._internalString + v2 + "," + Environment.NewLine).Join(v1, v2);
    }

    // Keeps the values of both halves marked as values in the builder made of them.
    private SqlBuilder Join(SqlBuilder v1, SqlBuilder v2) {
      _values.AddRange(v1._values);
      _values.AddRange(v2._values.Select(v => new[] { v[0] + v1._internalString.Length, v[1] }));
      return this;
    }

    public static implicit operator SqlBuilder(string value) {
      return new SqlBuilder(value);
    }

    public static implicit operator string(SqlBuilder builder) {
      return builder.ToString();
    }

    /// <summary>
    /// Doubling single quotes keeps the value one literal: it's becomes 'it''s'.
    /// </summary>
    public static string Quote(string value, bool endComma) {
      // escape quotes
      value = value.Replace("'", "''");

      if (endComma) {
        return "'" + value + "',";
      }

      return "'" + value + "'";
    }

    public static string Quote(string value) {
      return Quote(value, false);
    }

    /// <summary>
    /// Works like Quote with double quotes doubled, so a"b becomes "a""b".
    /// </summary>
    public static string DoubleQuote(string value, bool endComma) {
      // escape quotes
      value = value.Replace("\"", "\"\"");

      if (endComma) {
        return "\"" + value + "\",";
      }

      return "\"" + value + "\"";
    }

    public static string AddComma(string value) {
      return value + ",";
    }

    public static string AddComma<T>(T value) {
      return value.ToString() + ",";
    }

    /// <summary>
    /// Returns an array of strings quoted and separated by provided delimiter.
    /// </summary>
    public static string JoinWithQuotes(string[] sourceArray, string delimiter) {
      // The array passed in is changed in place, so the caller's array ends up holding the quoted
      // forms. For example, {"a","b'c"} with "," gives 'a','b''c'.
      for (int i = sourceArray.GetLowerBound(0); i <= sourceArray.GetUpperBound(0); i++) {
        sourceArray[i] = Quote(sourceArray[i]);
      }
      return string.Join(delimiter, sourceArray);
    }

    /// <summary>
    /// Returns an array of strings quoted and comma separated.
    /// </summary>
    public static string JoinWithQuotes(string[] sourceArray) {
      return JoinWithQuotes(sourceArray, ",");
    }

    /// <summary>
    ///   Converts an array of strings into a quoted, comma delimited value
    ///   suitable for an IN clause.
    /// </summary>
    public static string ArrayToIN(string[] sourceArray) {
      // An empty array gives IN().
      return "IN(" + JoinWithQuotes(sourceArray) + ")";
    }

    /// <summary>
    /// Iterates through a collection and formats them all by passing their contents through
    /// <see cref="ToSql(object)"/> and comma delimits the result.
    /// </summary>
    public static string ToSql<T>(IEnumerable<T> value) {
      // Each element is formatted on its own with the default dialect, so {1, 2} yields the items
      // 1 and 2 before they are joined.
      List<string> values = new List<string>();
      foreach (T val in value) {
        values.Add(ToSql(val));
      }
      return values.ToCSV();
    }

    public static string ToSql(object value) {
      return ToSql(value, "", true, SQLDialect.UseDefault);
    }

    public static string ToSql(object value, bool addComma) {
      return ToSql(value, "", addComma, SQLDialect.UseDefault);
    }

    public static string ToSql(object value, string format, bool addComma) {
      return ToSql(value, format, addComma, SQLDialect.UseDefault);
    }

    /// <summary>
    /// Formats the provided value according to the datatype in csharp.
    /// </summary>
    public static string ToSql(object value, string format, bool addComma, SQLDialect dialect) {
      string returnValue = "";

      // UseDefault is swapped for the static default before the dialect switch below.
      if (dialect == SQLDialect.UseDefault) dialect = DefaultDialect;
      // Both null and DBNull become the bare keyword null.
      if (value == null) return "null";

      SoapHexBinary secVal;
      switch (Type.GetTypeCode(value.GetType())) {
        case TypeCode.DBNull:
          returnValue = "null";
          break;
        case TypeCode.Boolean:
          // Booleans become the bit literals 1 or 0.
          returnValue = (Convert.ToBoolean(value)) ? "1" : "0";
          break;
        case TypeCode.DateTime:
          switch (dialect) {
            case SQLDialect.Oracle:
              // The format argument is ignored here. The date text comes from the current
              // culture's short date pattern, while the mask passed to To_Date is fixed to
              // mm/dd/yyyy.
              returnValue = "To_Date('" + Convert.ToDateTime(value).ToShortDateString() + "','mm/dd/yyyy')";
              break;
            case SQLDialect.ODBC:
            case SQLDialect.SQLServer:
              // With no format, the current culture's short date is quoted; otherwise the given
              // format is used, for example yyyy-MM-dd.
              if (string.IsNullOrEmpty(format)) {
                returnValue = Quote(Convert.ToDateTime(value).ToShortDateString());
              } else {
                returnValue = Quote(Convert.ToDateTime(value).ToString(format));
              }
              break;
            case SQLDialect.MSAccess:
              returnValue = "#" + Convert.ToDateTime(value).ToShortDateString() + "#";
              break;
            // Gives unquoted text in the given format; a dialect not listed in this switch leaves
            // the result empty.
            case SQLDialect.Other:
              returnValue = Convert.ToDateTime(value).ToString(format);
              break;
          }

          break;
        case TypeCode.Char:
        case TypeCode.String:
          returnValue = Quote(Convert.ToString(value));
          break;
        case TypeCode.Decimal:
          // Invariant culture keeps the decimal point a dot whatever the thread culture, so 1.5m
          // gives 1.5; the integer cases below format with the current culture.
          returnValue = Convert.ToDecimal(value).ToString(format, CultureInfo.InvariantCulture);
          break;
        // Byte, Int16 and Int32 all widen to Int32. SByte, UInt16, UInt32 and UInt64 reach the
        // default case and throw.
        case TypeCode.Byte:
        case TypeCode.Int16:
        case TypeCode.Int32:
          returnValue = Convert.ToInt32(value).ToString(format);
          break;
        case TypeCode.Int64:
          returnValue = Convert.ToInt64(value).ToString(format);
          break;
        case TypeCode.Double:
          returnValue = Convert.ToDouble(value).ToString(format, CultureInfo.InvariantCulture);
          break;
        case TypeCode.Single:
          returnValue = Convert.ToSingle(value).ToString(format, CultureInfo.InvariantCulture);
          break;
        case TypeCode.Object:
          if (value is Guid) {
            // The "D" format gives the hyphenated 36-character form, quoted like a string.
            returnValue = Quote(((Guid)value).ToString("D"));
          } else if (value is byte[]) {
            // Bytes become a hex literal, so {0x0A, 0xFF} gives 0x0AFF.
            secVal = new SoapHexBinary((byte[])value);
            returnValue = "0x" + secVal;
          } else {
            // Params<T> matches this message text to skip properties that cannot be formatted.
            throw new Exception("Data type " + value.GetType().Name + " is not supported by FormatForSQL()");
          }
          break;
        default:
          throw new Exception("Data type " + value.GetType().Name + " is not supported by FormatForSQL()");
      }

      return returnValue;
    }

    public SqlBuilder Param(int index, object value) {
      // Unlike the named overloads, this one does not call Prepare first, so it fills the live
      // text without taking a snapshot.
      return Put("@" + index, ToSql(value, false), true);
    }

    public SqlBuilder Param(string name, object value) {
      Prepare();
      return Put("@" + name, ToSql(value, false), true);
    }

    public SqlBuilder Param(string name, object value, string format) {
      Prepare();
      return Put("@" + name, ToSql(value, format, false), true);
    }

    /// <summary>
    /// ICollection&lt;T&gt; and List&lt;T&gt; arguments come here and are written as a
    /// comma-separated list of literals.
    /// </summary>
    public SqlBuilder Param<T>(string name, ICollection<T> value) {
      Prepare();
      return Put("@" + name, ToSql(value), true);
    }

    public SqlBuilder Param<T>(string name, List<T> value) {
      Prepare();
      return Put("@" + name, ToSql(value), true);
    }

    /// <summary>
    /// A value here is formatted as one object, so a collection gets the list form only when its
    /// static type matches an overload above.
    /// </summary>
    public SqlBuilder Param<T>(string name, T value) {
      Prepare();
      return Put("@" + name, ToSql(value), true);
    }

    public SqlBuilder Param(string name, string value, int maxLength) {
      // The length is checked before formatting: with maxLength 3, "abcd" throws. A null value
      // fails when Length is read.
      if (value.Length > maxLength) throw new InvalidOperationException(string.Format("Field {0} only supports {1} characters but the value specified is {2} long.", name, maxLength, value.Length));

      return Param(name, value);
    }

    public SqlBuilder Fragment(string name, string sqlFragment) {
      Prepare();
      // The fragment is inserted unquoted and is not marked as a value, so later calls can still
      // fill the placeholders inside it.
      return Put("@" + name, sqlFragment, false);
    }

    public SqlBuilder ParamList(params object[] args) {
      Prepare();
      // Going back to the snapshot lets each ParamList call fill the same template afresh.
      ResetParams();
      // Filling from the last index down matters because placeholders match as plain text. With 11
      // arguments, @10 is filled before @1, so @1 cannot match the start of @10.
      for (int i = args.Length - 1; i >= 0; i--) {
        Put("@" + i, ToSql(args[i], false), true);
      }
      return this;
    }

    /// <summary>
    /// Returns an escaped SQL parameter string for each public property on the object.
    /// </summary>
    public SqlBuilder Params<T>(T parameters) {
      // Each field fills a placeholder named after the field plus "Param", so field Name fills
      // @NameParam.
      string[] fields = EntityHelper.GetFieldNames<T>().ToArray();

      foreach (string field in fields) {
        try {
          Param(field + "Param", EntityHelper.GetProperty<T>(parameters, field));
        }
        catch (Exception e) {
          // Only values that ToSql cannot format are skipped; any other failure propagates.
          if (!e.Message.Contains("is not supported by FormatForSQL")) {
            throw;
          }
        }
      }

      return this;
    }

    public SqlBuilder ResetParams() {
      // Call this only after Prepare, because before it the saved query is null. The span list is
      // copied so later Puts leave the snapshot unchanged.
      _internalString = _parameterizedQuery;
      _values = new List<int[]>(_parameterizedValues);
      return this;
    }

    /// <summary>
    /// Replaces the placeholder with the sql in the text outside the values already put in, so a
    /// value is never read again for placeholders. The sql of a value (isValue) is marked as one;
    /// a fragment is sql and its placeholders are filled by later calls.
    /// </summary>
    private SqlBuilder Put(string placeholder, string sql, bool isValue) {
      var text = new System.Text.StringBuilder();
      var values = new List<int[]>();
      // at marks where the next unread text starts. Each turn of the loop handles the gap before
      // value v, and the last turn handles the tail after the last value.
      int at = 0;
      for (int v = 0; v <= _values.Count; v++) {
        int end = v < _values.Count ? _values[v][0] : _internalString.Length;
        // The gap is split on the placeholder, so k matches give k+1 parts with the sql placed
        // between them. For example, Param("a", "@b") on "@a,@b" gives '@b',@b with span [0,4].
        // Param("b", 1) then skips that span and splits only ",@b", giving '@b',1.
        string[] parts = _internalString.Substring(at, end - at).Split(new[] { placeholder }, StringSplitOptions.None);
        for (int p = 0; p < parts.Length; p++) {
          if (p > 0) {
            if (isValue) values.Add(new[] { text.Length, sql.Length });
            text.Append(sql);
          }
          text.Append(parts[p]);
        }
        if (v < _values.Count) {
          // Each existing value is copied unchanged at its new start, which keeps the span list in
          // text order.
          values.Add(new[] { text.Length, _values[v][1] });
          text.Append(_internalString, end, _values[v][1]);
          at = end + _values[v][1];
        }
      }
      _internalString = text.ToString();
      _values = values;
      return this;
    }

    public void Prepare() {
      if (!_isPrepared) {
        _parameterizedQuery = _internalString;
        // This is a copy, so spans that Join adds later leave the snapshot unchanged.
        _parameterizedValues = new List<int[]>(_values);
        _isPrepared = true;
      }
    }
  }
}
