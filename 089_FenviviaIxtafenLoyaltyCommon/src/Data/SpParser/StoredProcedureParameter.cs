namespace Fenvivia.Ixtafen.Loyalty.Common.Data.SpParser
{
    public enum ParameterDirection
    {
        In,
        Out
    }

    /// <summary>
    /// One argument of a parsed EXEC: the procedure's parameter name (empty when positional), the
    /// variable passed to it (empty when none) and whether it is an OUTPUT argument.
    /// </summary>
    public class StoredProcedureParameter
    {
        public string SpParamName { get; set; }
        public string SubstituteVariableName { get; set; }
        public ParameterDirection Direction { get; set; }
    }
}
