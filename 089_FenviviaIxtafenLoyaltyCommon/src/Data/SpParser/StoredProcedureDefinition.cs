/*
 * Describes a stored procedure by its name, return value name and parameter list, and defines the
 * exception raised for parser compilation errors.
 */
using System;
using System.Collections.Generic;

namespace Fenvivia.Ixtafen.Loyalty.Common.Data.SpParser
{
    public class StoredProcedureDefinition
    {
        public string Name { get; set; }

        public string ReturnValueName { get; set; }

        public List<StoredProcedureParameter> Parameters { get; set; }
    }

    public class SpParserCompilationException : Exception
    {
        public SpParserCompilationException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// The message is built with string.Format, so the placeholders in format must match args
        /// or string.Format throws a FormatException.
        /// </summary>
        public SpParserCompilationException(string format, params object[] args)
            : base(string.Format(format, args))
        { }
    }
}
