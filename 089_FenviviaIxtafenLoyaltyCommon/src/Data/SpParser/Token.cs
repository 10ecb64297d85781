namespace Fenvivia.Ixtafen.Loyalty.Common.Data.SpParser
{
	/// <summary>
	/// The values are numbered from 1, so a default Kind of 0 matches none of the named values.
	/// </summary>
	enum Kind
	{
		/// <summary>
		/// End of file marker
		/// </summary>
		EOF = 1,

		/// <summary>
		/// Comma
		/// </summary>
		Comma = 2,

		/// <summary>
		/// Less than
		/// </summary>
		LessThan = 3,

		/// <summary>
		/// GreaterThan
		/// </summary>
		GreaterThan = 4,

		/// <summary>
		/// Equal
		/// </summary>
		Equals = 5,

		/// <summary>
		/// Left Parentheses
		/// </summary>
		LeftParen = 6,

		/// <summary>
		/// Right Parentheses
		/// </summary>
		RightParen = 7,

		/// <summary>
		/// A literal is a number or a quoted string expressed directly rather than through some reference
		/// </summary>
		Literal = 8,

		/// <summary>
		/// An identifier is a sequence of characters that is not a literal and not a keyword.  An identifer may refer to a table name, a column name, etc.
		/// </summary>
		Identifier = 9,

		/// <summary>
		/// SQL keyword.  Keywords include commands (INSERT, SELECT), clauses (FROM, WHERE) and other keyword words in which to express queries and statments, but 
		/// which are not themselves table or column names
		/// </summary>
		Keyword = 10,

		/// <summary>
		/// An unknown token type could occur if we encounter a character that has no meaning to SQL.
		/// </summary>
		Unknown = 11,

		/// <summary>
		/// The Stored Procedure name
		/// </summary>
		SpName = 12,
		/// <summary>
		/// Parameter name e.g. @param1
		/// </summary>
		SpParameterName = 13,

		/// <summary>
		/// Parameter type e.g. int
		/// </summary>
		SpParameterType = 14,

		/// <summary>
		/// Parameter length e.g. (255)
		/// </summary>
		SpParameterLength = 15,

		/// <summary>
		/// Dot
		/// </summary>
		Dot = 16,

		/// <summary>
		/// Variable beginning with '@'
		/// </summary>
		SqlVar = 17,

		/// <summary>
		/// Other symbol character
		/// </summary>
		Symbol = 18
	}

	/// <summary>
	/// As a struct, default(Token) has a TokenType of 0, which matches no Kind value, and a null
	/// StrValue.
	/// </summary>
	struct Token
	{
		public readonly Kind TokenType;
		public readonly string StrValue;
		public readonly int StartingLine;
		public readonly int StartingColumn;
		
		private Token(string s, int startingLine, int startingColumn)
		{
			StrValue = s;
			// A string with no kind is always an identifier.
			TokenType = Kind.Identifier;
			StartingLine = startingLine;
			StartingColumn = startingColumn;
		}

		private Token(Kind k, int startingLine, int startingColumn)
		{
			// Tokens built from a kind alone carry no text, so StrValue is null for them.
			StrValue = null;
			TokenType = k;
			StartingLine = startingLine;
			StartingColumn = startingColumn;
		}

		private Token(string s, Kind k, int startingLine, int startingColumn)
		{
			StrValue = s;
			TokenType = k;
			StartingLine = startingLine;
			StartingColumn = startingColumn;
		}

		public static Token Create(Kind k, string s, int startingLine, int startingColumn)
		{
			return new Token(s, k, startingLine, startingColumn);
		}

		public static Token Create(Kind k, char c, int startingLine, int startingColumn)
		{
			// Single-character tokens such as commas and parentheses keep their character as a
			// one-character string.
			return new Token(c.ToString(), k, startingLine, startingColumn);
		}

		public static Token Create(string s, int startingLine, int startingColumn)
		{
			return new Token(s, startingLine, startingColumn);
		}

		public static Token Create(Kind k, int startingLine, int startingColumn)
		{
			return new Token(k, startingLine, startingColumn);
		}
	}
}
