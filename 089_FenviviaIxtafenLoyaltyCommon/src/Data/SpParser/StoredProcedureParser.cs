/*
 * Parses a stored procedure call such as "@rc = dbo.MyProc @a = @x OUTPUT, @b" into a
 * StoredProcedureDefinition by recursive descent. Parse primes a token stream from
 * StoredProcedureScanner, and each grammar method looks at the current token, consumes it through
 * Match or MoveNext, and then calls the method for the next rule. The name, the return variable
 * and the parameters are gathered in instance fields during that descent, and Parse copies them
 * into the result. Any token a rule does not accept throws SpParserCompilationException, with the
 * scanner's line and column added to the message.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Fenvivia.Ixtafen.Loyalty.Common.Data.SpParser
{
    public class StoredProcedureParser
    {
        /// <summary>
        /// Current is the lookahead token that every grammar method inspects. After Parse primes
        /// it, it stays one token ahead of what has been consumed.
        /// </summary>
        private IEnumerator<Token> _ts;
        private StoredProcedureScanner _scanner;
        /// <summary>
        /// These stay empty when the input has no return variable or no parameters, so the result
        /// never carries null for them.
        /// </summary>
        private string _spName = "";
        private string _returnValueName = "";
        private List<StoredProcedureParameter> _parameterNames = new List<StoredProcedureParameter>();

        /// <summary>
        /// Only Parse creates instances. Each call gets a fresh parser, so fields filled for one
        /// input never carry over to the next.
        /// </summary>
        private StoredProcedureParser() { }

        public static StoredProcedureDefinition Parse(string input)
        {
            TextReader reader = new StringReader(input);
            StoredProcedureParser parser = new StoredProcedureParser();
            parser._scanner = new StoredProcedureScanner();

            parser._ts = parser._scanner.Scan(reader);
            // Moves to the first token, so Current is valid before SpSpec reads it.
            parser._ts.MoveNext();

            parser.SpSpec();

            return new StoredProcedureDefinition { Name = parser._spName, Parameters = parser._parameterNames, ReturnValueName = parser._returnValueName };
        }

        private void Error(string format, params object[] args)
        {
            // This always throws, so no statement after an Error call in a switch case ever runs.
            throw new SpParserCompilationException(string.Format(format, args) + PositionSpec());
        }

        private string PositionSpec()
        {
            return string.Format(" at line {0}, col {1}", _scanner.Line, _scanner.Column);
        }

        private void Match(Kind expectedKind)
        {
            Match(expectedKind, string.Format("Found {0}, expecting {1}", _ts.Current.StrValue, expectedKind.ToString()));
        }

        private void Match(Kind expectedKind, string format, params object[] args)
        {
            Match(expectedKind, string.Format(format, args));
        }

        private void Match(Kind expectedKind, string errorMessage)
        {
            // A matching token is consumed. On a mismatch nothing is consumed and the given
            // message is thrown.
            if (_ts.Current.TokenType == expectedKind) _ts.MoveNext();
            else Error(errorMessage);
        }

        private Kind CurrentType()
        {
            return _ts.Current.TokenType;
        }

        private void MoveNext()
        {
            _ts.MoveNext();
        }

        private void SpSpec()
        {
            Kind kind = CurrentType();
            switch (kind)
            {
                case Kind.SqlVar:
                    {
                        Token var = _ts.Current;
                        Match(Kind.SqlVar);
                        Match(Kind.Equals, "Expecting '=' after return variable {0}", var.StrValue);
                        _returnValueName = var.StrValue;
                        SP();
                    }
                    break;

                default:
                    SP();
                    break;
            }
        }

        /// <summary>
        /// An Sql Server stored procedure specification
        /// It must start with an identifier
        /// </summary>
        private void SP()
        {
            Kind kind = CurrentType();
            switch (kind)
            {
                case Kind.Identifier:
                    // SpName consumes the name, so SpTail starts at the first token after it.
                    SpName();
                    SpTail();
                    break;

                default:
                    Error("Expecting valid stored procedure name.  Found '{0}'", _ts.Current.StrValue);
                    break;
            }
        }

        private void SpTail()
        {
            Kind kind = CurrentType();
            switch (kind)
            {
                case Kind.SqlVar:
                    ParameterList();
                    break;

                // A procedure with no parameters, such as "dbo.GetAll", ends here with an empty
                // parameter list.
                case Kind.EOF:
                    break;

                default:
                    // Argument 0 is the bad token and argument 1 the procedure name already
                    // parsed, which is why the placeholders appear in reverse order.
                    Error("Only sql variables are allowed after the stored procedure name '{1}'.  '{0}' is not a valid Sql variable because it does not start with the '@' symbol.", _ts.Current.StrValue, _spName);
                    break;
            }
        }

        private void SpName()
        {
            Kind kind = CurrentType();
            switch (kind)
            {
                case Kind.Identifier:
                    Token firstIdentifier = _ts.Current;
                    MoveNext();
                    SpNameTail(firstIdentifier);
                    break;

                default:
                    Error("Value '{0}' is invalid in a stored procedure name", _ts.Current.StrValue);
                    break;
            }
        }

        /// <summary>
        /// Builds the final name from one or two identifiers. "dbo.MyProc" becomes "dbo.MyProc",
        /// while "MyProc" is kept as it is and its following token is left for SpTail.
        /// </summary>
        private void SpNameTail(Token spFirstIdentifier)
        {
            Kind kind = CurrentType();
            switch (kind)
            {
                case Kind.Dot:
                    Match(Kind.Dot);
                    kind = CurrentType();
                    switch (kind)
                    {
                        case Kind.Identifier:
                            // The name is joined with a single '.', whatever spacing surrounded
                            // the dot in the input.
                            _spName = spFirstIdentifier.StrValue + '.' + _ts.Current.StrValue;
                            MoveNext();
                            break;
                        default:
                            Error("Invalid value '{0}' encountered in stored procedure name following '.'", _ts.Current.StrValue);
                            break;
                    }
                    break;

                default:
                    _spName = spFirstIdentifier.StrValue;
                    break;
            }
        }

        private void Parameter()
        {
            Kind kind = CurrentType();
            switch (kind)
            {
                case Kind.SqlVar:
                    Token name = _ts.Current;
                    MoveNext();
                    ParameterTail(name);
                    break;

                default:
                    return;
            }
        }

        private void ParameterTail(Token spParameterName)
        {
            StoredProcedureParameter variable;
            Kind kind = CurrentType();
            switch (kind)
            {
                case Kind.Equals:
                    Match(Kind.Equals);
                    kind = CurrentType();
                    switch (kind)
                    {
                        case Kind.SqlVar:
                            variable = new StoredProcedureParameter
                            {
                                SpParamName = spParameterName.StrValue,
                                SubstituteVariableName = _ts.Current.StrValue,
                                Direction = ParameterDirection.In
                            };
                            MoveNext();
                            // A following identifier equal to OUTPUT, in any letter case, marks
                            // the parameter as Out and is consumed. Any other token is left for
                            // ParameterListTail.
                            if (CurrentType() == Kind.Identifier &&
                                string.Compare(_ts.Current.StrValue, "OUTPUT", true) == 0)
                            {
                                variable.Direction = ParameterDirection.Out;
                                MoveNext();
                            }
                            _parameterNames.Add(variable);
                            break;
                        default:
                            Error(
                                "Parameter name '{0}' has an invalid substitute variable '{1}'.  Only variables beginning with '@' are allowed after the '='",
                                spParameterName.StrValue, _ts.Current.StrValue);
                            break;
                    }
                    break;

                // A positional parameter such as "@b," has no procedure-side name. The comma is
                // not consumed here, so ParameterListTail can match it.
                case Kind.Comma:
                    _parameterNames.Add(new StoredProcedureParameter { SpParamName = "", SubstituteVariableName = spParameterName.StrValue });
                    break;

                case Kind.Dot:
                    Error("Invalid character '.' encountered in parameter starting with '{0}'", spParameterName.StrValue);
                    break;

                case Kind.SqlVar:
                    _parameterNames.Add(new StoredProcedureParameter { SpParamName = _ts.Current.StrValue, SubstituteVariableName = "" });
                    break;

                // Also reached at EOF, so a last positional parameter "@b" is stored with an empty
                // SpParamName and "@b" as its substitute.
                default:
                    _parameterNames.Add(new StoredProcedureParameter { SpParamName = "", SubstituteVariableName = spParameterName.StrValue });
                    break;
            }
        }

        /*
     * <ParameterList> :== VARIABLE '=' <ParameterTail>
     *                   | <Parameter> <ParameterListTail>
     *  <ParameterListTail>==> ',' <ParameterList>
	    *                       |
     */

        private void ParameterList()
        {
            // Reached again after each comma. For "dbo.P @a," the EOF after the comma is rejected,
            // so a trailing comma is an error.
            Kind kind = CurrentType();
            switch (kind)
            {
                case Kind.SqlVar:
                    Parameter();
                    ParameterListTail();
                    break;

                case Kind.EOF:
                    Error("EOF encountered.  Expecting Sql parameter");
                    break;

                default:
                    Error("Invalid value '{0}' specified in parameter list", _ts.Current.StrValue);
                    break;
            }
        }

        /// <summary>
        /// Once a parameter is parsed, only a comma or the end of input may follow. Any other token
        /// stops parsing with an error.
        /// </summary>
        private void ParameterListTail()
        {
            Kind kind = CurrentType();
            switch (kind)
            {
                case Kind.Comma:
                    Match(Kind.Comma);
                    ParameterList();
                    break;

                case Kind.EOF:
                    break;

                default:
                    Error("Unexpected value '{0}' in parameter list", _ts.Current.StrValue);
                    break;
            }
        }
    }
}
