/*
 * Splits stored procedure text into tokens, such as names, @-variables, commas, dots, equals signs
 * and symbols, and tags each with the line and column where it starts. Scan is a lazy iterator
 * that keeps the reader in a field for the Peek, Advance and ScanName helpers. Advance keeps Line
 * and Column current, and UpdateStartPosition copies them into the start fields that CreateToken
 * stamps on the next token. Any other character throws SpParserCompilationException.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace Fenvivia.Ixtafen.Loyalty.Common.Data.SpParser
{
    internal class StoredProcedureScanner
    {
        private TextReader _reader;

        #region Current Position

        private int _startColumn = 0;
        private int _startLine = 1;

        public int Line { get; private set; }
        public int Column { get; private set; }
        /// <summary>
        /// Peek returns -1 at end of input, and casting that to char gives this value.
        /// </summary>
        private const char _eof = '\uffff';

        #endregion

        #region public methods
        /// <summary>
        /// Nothing runs until the first MoveNext, so the reader must stay open while tokens are
        /// pulled.
        /// </summary>
        public IEnumerator<Token> Scan(TextReader reader)
        {
            _reader = reader;

            char c = (char)reader.Peek();
            Column = 0;
            Line = 1;
            UpdateStartPosition();

            while (Peek() != _eof)
            {
                c = Peek();
                if (Char.IsWhiteSpace(c))
                {
                    Advance();
                }
                else if (Char.IsLetter(c))
                {
                    yield return CreateToken(ScanName());
                }
                else if (c == ',')
                {
                    Advance();
                    yield return CreateToken(Kind.Comma, c.ToString());
                }
                else if (c == '.')
                {
                    Advance();
                    yield return CreateToken(Kind.Dot, c.ToString());
                }
                else if (c == '=')
                {
                    Advance();
                    yield return CreateToken(Kind.Equals, c.ToString());
                }
                else if (c == '@')
                {
                    Advance();
                    // The '@' is consumed before ScanName, so "@id" yields a SqlVar token "@id"; a
                    // lone '@' yields just "@".
                    yield return CreateToken(Kind.SqlVar, "@" + ScanName());
                }
                else if (Char.IsSymbol(c))
                {
                    Advance();
                    yield return CreateToken(Kind.Symbol, c.ToString());
                }
                else
                {
                    throw new SpParserCompilationException("Unexpected character '{0}' found", c);
                }

                // Runs after whitespace too, so the next token's start skips spaces.
                UpdateStartPosition();
            }

            if (Peek() == _eof)
            {
                // One EOF token is always yielded last, with the start position just after the
                // final character.
                yield return CreateToken(Kind.EOF);
            }
        }

        #endregion

        #region private/helper methdos

        private Token CreateToken(Kind k) { return Token.Create(k, _startLine, _startColumn); }
        private Token CreateToken(Kind k, String s) { return Token.Create(k, s, _startLine, _startColumn); }
        private Token CreateToken(Kind k, char c) { return Token.Create(k, c, _startLine, _startColumn); }
        private Token CreateToken(string s) { return Token.Create(s, _startLine, _startColumn); }

        private void UpdateStartPosition()
        {
            _startColumn = Column;
            _startLine = Line;
        }

        // peek at the next character without advancing the stream.
        private char Peek()
        {
            return (char)_reader.Peek();
        }

        // advances the stream one char, updates line/column information.
        // Returns the next char in the stream.
        private int Advance()
        {
            char c = (char)_reader.Peek();
            ++Column;
            if (c == '\n')
            {
                ++Line;
                Column = 0;
            }
            return _reader.Read();
        }

        // scans an identifier (e.g. sproc/parameter name)
        private String ScanName()
        {
            StringBuilder sb = new StringBuilder();
            char c = (char)_reader.Peek();
            // Letters, digits and underscores are accepted, so "sp_Get2" is read as a single name.
            while (Char.IsLetterOrDigit(c) || c == '_')
            {
                sb.Append((char)Advance());
                c = (char)_reader.Peek();
            }
            return sb.ToString();
        }

        #endregion

    }
}
