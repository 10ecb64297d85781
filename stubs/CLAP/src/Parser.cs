// Stand-in for the CLAP command-line parser library (CLAP.Parser<T>): runs the static [Verb] method of T
// that the command line names (or the default verb) with its parameters from "-name=value" or "/name:value"
// arguments, matched by parameter name or alias, case-insensitively.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace CLAP
{
    public sealed class Register
    {
        internal Action<ExceptionContext> Error;
        internal Action<string> Help;
        internal string[] HelpNames = new string[0];
        internal Action<string> EmptyHelp;

        public void ErrorHandler(Action<ExceptionContext> handler) { Error = handler; }

        public void HelpHandler(string names, Action<string> handler)
        {
            HelpNames = names.Split(',').Select(n => n.Trim()).ToArray();
            Help = handler;
        }

        public void EmptyHelpHandler(Action<string> handler) { EmptyHelp = handler; }
    }

    public class Parser<T>
    {
        private const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public Parser() { Register = new Register(); }

        public Register Register { get; private set; }

        public void RunStatic(string[] args)
        {
            if (args.Length == 0 && Register.EmptyHelp != null)
            {
                Register.EmptyHelp(GetHelpString());
                return;
            }
            if (args.Length == 1 && Register.Help != null && Register.HelpNames.Contains(args[0].TrimStart('-', '/'), StringComparer.OrdinalIgnoreCase))
            {
                Register.Help(GetHelpString());
                return;
            }
            try
            {
                Run(args);
            }
            catch (Exception ex)
            {
                var inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                if (Register.Error == null)
                    throw;
                Register.Error(new ExceptionContext(inner));
            }
        }

        private static IEnumerable<MethodInfo> Verbs()
        {
            return typeof(T).GetMethods(Statics).Where(m => m.IsDefined(typeof(VerbAttribute), false));
        }

        private static void Run(string[] args)
        {
            var rest = args.ToList();
            MethodInfo verb = null;
            if (rest.Count > 0 && !rest[0].StartsWith("-") && !rest[0].StartsWith("/"))
            {
                verb = Verbs().FirstOrDefault(m => string.Equals(m.Name, rest[0], StringComparison.OrdinalIgnoreCase));
                if (verb == null)
                    throw new ArgumentException("Verb '" + rest[0] + "' was not found");
                rest.RemoveAt(0);
            }
            if (verb == null)
                verb = Verbs().FirstOrDefault(m => ((VerbAttribute)m.GetCustomAttributes(typeof(VerbAttribute), false)[0]).IsDefault);
            if (verb == null)
                throw new ArgumentException("No verb was given and there is no default verb");

            var named = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var arg in rest)
            {
                if (!arg.StartsWith("-") && !arg.StartsWith("/"))
                    throw new ArgumentException("Argument '" + arg + "' is not a parameter");
                var body = arg.TrimStart('-', '/');
                var separator = body.IndexOfAny(new[] { '=', ':' });
                named[separator < 0 ? body : body.Substring(0, separator)] = separator < 0 ? "true" : body.Substring(separator + 1);
            }

            var parameters = verb.GetParameters();
            var values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                var p = parameters[i];
                var attribute = (ParameterAttribute)p.GetCustomAttributes(typeof(ParameterAttribute), false).FirstOrDefault();
                var names = new List<string> { p.Name };
                if (attribute != null && !string.IsNullOrEmpty(attribute.Aliases))
                    names.AddRange(attribute.Aliases.Split(',').Select(a => a.Trim()));
                var name = names.FirstOrDefault(named.ContainsKey);
                if (name == null)
                {
                    if (attribute != null && attribute.Required)
                        throw new ArgumentException("Missing argument for required parameter '" + p.Name + "'");
                    values[i] = p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null;
                    continue;
                }
                // Only types that Convert.ChangeType handles can be parameters in this stub, so an
                // enum or array parameter throws here, while CLAP itself parses enum and array
                // values.
                values[i] = Convert.ChangeType(named[name], p.ParameterType);
                named.Remove(name);
            }
            if (named.Count > 0)
                throw new ArgumentException("Unknown parameter '" + named.Keys.First() + "'");
            verb.Invoke(null, values);
        }

        private static string GetHelpString()
        {
            var help = new StringBuilder();
            foreach (var verb in Verbs())
            {
                help.Append(verb.Name);
                foreach (var p in verb.GetParameters())
                {
                    var attribute = (ParameterAttribute)p.GetCustomAttributes(typeof(ParameterAttribute), false).FirstOrDefault();
                    help.Append(" -").Append(p.Name);
                    if (attribute != null && !string.IsNullOrEmpty(attribute.Aliases))
                        help.Append(" (-").Append(attribute.Aliases.Replace(",", ", -")).Append(")");
                    if (attribute != null && attribute.Required)
                        help.Append(" [required]");
                }
                help.AppendLine();
            }
            return help.ToString();
        }
    }
}
