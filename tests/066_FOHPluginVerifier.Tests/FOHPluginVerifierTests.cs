using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.CSharp;
using TelteBex;
using Xunit;

namespace FOHPluginVerifier.Tests
{
    public class FOHPluginVerifierTests
    {
        private static readonly Assembly Verifier = typeof(PlugInVerifier).Assembly;

        // A plug-in built for the test; marked ones carry TelteBex.AtgFohPlugInAssembly.
        private static void BuildPlugIn(string path, bool fohMarked)
        {
            CompilerParameters options = new CompilerParameters { OutputAssembly = path };
            options.ReferencedAssemblies.Add(typeof(ILogWriter).Assembly.Location);
            string source = (fohMarked ? "[assembly: TelteBex.AtgFohPlugInAssembly]\n" : "")
                + "public class PlugIn { }";
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(options, source);
            Assert.False(results.Errors.HasErrors);
        }

        // Program.Main as the controller starts it; returns the exit code and standard output.
        private static Tuple<int, string> RunMain(params string[] args)
        {
            MethodInfo main = Verifier.GetType("FOHPluginVerifier.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                return Tuple.Create((int)main.Invoke(null, new object[] { args }), output.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        private static object ParseArgs(params string[] args)
        {
            return Verifier.GetType("FOHPluginVerifier.CommandArgs").GetMethod("Process").Invoke(null, new object[] { args });
        }

        private static T Get<T>(object cmdArgs, string member)
        {
            Type type = cmdArgs.GetType();
            PropertyInfo property = type.GetProperty(member);
            return (T)(property != null ? property.GetValue(cmdArgs) : type.GetField(member).GetValue(cmdArgs));
        }

        [Fact]
        public void ArgumentsGiveModeFilesAndVerifiers()
        {
            object cmdArgs = ParseArgs("/CreateFOHFile", "/Files=a.dll,,b.dll", "/Signature", "/Location=-2", "ignored");
            Assert.True(Get<bool>(cmdArgs, "CreateFOHPluginFile"));
            Assert.Equal(new[] { "a.dll", "", "b.dll" }, Get<IEnumerable>(cmdArgs, "Files").Cast<string>());
            Assert.Equal(new[] { "SignatureVerifier", "LocationVerifier" },
                Get<IEnumerable>(cmdArgs, "Verifiers").Cast<object>().Select(v => v.GetType().Name));
        }

        [Fact]
        public void UnknownOrLowerCaseVerifierIsRejected()
        {
            Exception ex = Assert.Throws<TargetInvocationException>(() => ParseArgs("/signature"));
            Assert.IsType<ArgumentException>(ex.InnerException);
        }
    }
}
