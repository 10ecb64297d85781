/*
 * Tests for the FOHPluginVerifier command-line tool, which reach its non-public Program.Main and
 * CommandArgs.Process through reflection. The static constructor rebuilds a temp tree from
 * scratch: pos/BIN stands for the POS binaries, with IBERDIR pointing at pos, and
 * atg/Source/<name>/FOH holds the ATG copies. Two small plug-ins are compiled with CodeDom, only
 * one carrying the AtgFohPlugInAssembly marker, and each is placed in both folders. Tests that
 * depend on the working directory set it and restore it in a finally block.
 */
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
        /// <summary>
        /// Reached through a public type; every other type is then looked up by name.
        /// </summary>
        private static readonly Assembly Verifier = typeof(PlugInVerifier).Assembly;
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "FOHPluginVerifierTests");
        private static readonly string PosBin = Path.Combine(Root, "pos", "BIN");
        private static readonly string AtgDir = Path.Combine(Root, "atg");

        // A POS folder (settings and logs) and an ATG folder whose Source holds a marked FOH
        // plug-in and an unmarked one, each also installed in the POS BIN folder.
        static FOHPluginVerifierTests()
        {
            // Deleting any earlier tree keeps File.Copy, which does not overwrite, from failing
            // and removes any list file left from a previous run.
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
            Directory.CreateDirectory(PosBin);
            Environment.SetEnvironmentVariable("IBERDIR", Path.Combine(Root, "pos"));
            Environment.SetEnvironmentVariable("iberdir", Path.Combine(Root, "pos"));
            foreach (string name in new[] { "FohPlugIn", "BohPlugIn" })
            {
                string source = Path.Combine(AtgDir, "Source", name, "FOH");
                Directory.CreateDirectory(source);
                // Only FohPlugIn gets the marker attribute.
                BuildPlugIn(Path.Combine(PosBin, name + ".dll"), name == "FohPlugIn");
                File.Copy(Path.Combine(PosBin, name + ".dll"), Path.Combine(source, name + ".dll"));
            }
        }

        // A plug-in built for the test; marked ones carry TelteBex.AtgFohPlugInAssembly.
        private static void BuildPlugIn(string path, bool fohMarked)
        {
            CompilerParameters options = new CompilerParameters { OutputAssembly = path };
            // The marker attribute has to resolve against this referenced assembly for the build
            // to succeed.
            options.ReferencedAssemblies.Add(typeof(ILogWriter).Assembly.Location);
            string source = (fohMarked ? "[assembly: TelteBex.AtgFohPlugInAssembly]\n" : "")
                + "public class PlugIn { }";
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(options, source);
            // A build failure here makes the static constructor throw, so every test in the class
            // fails.
            Assert.False(results.Errors.HasErrors);
        }

        // Program.Main as the controller starts it; returns the exit code and standard output.
        private static Tuple<int, string> RunMain(params string[] args)
        {
            // Main is static and non-public; its string[] is passed as the single element of the
            // argument array.
            MethodInfo main = Verifier.GetType("FOHPluginVerifier.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            // Standard output is swapped for a StringWriter to capture what Main prints, and
            // restored in finally even if Main throws.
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
            // Process is static, so it is invoked with no target and returns the parsed arguments
            // as an object.
            return Verifier.GetType("FOHPluginVerifier.CommandArgs").GetMethod("Process").Invoke(null, new object[] { args });
        }

        private static T Get<T>(object cmdArgs, string member)
        {
            Type type = cmdArgs.GetType();
            PropertyInfo property = type.GetProperty(member);
            // A member may be a property or a field; if it is neither, GetField returns null and
            // the call throws.
            return (T)(property != null ? property.GetValue(cmdArgs) : type.GetField(member).GetValue(cmdArgs));
        }

        [Fact]
        public void ArgumentsGiveModeFilesAndVerifiers()
        {
            // "a.dll,,b.dll" splits into three entries, keeping the empty one. /Signature and
            // /Location=-2 add verifiers in argument order. "ignored" has no slash and changes
            // none of the checked members.
            object cmdArgs = ParseArgs("/CreateFOHFile", "/Files=a.dll,,b.dll", "/Signature", "/Location=-2", "ignored");
            Assert.True(Get<bool>(cmdArgs, "CreateFOHPluginFile"));
            Assert.Equal(new[] { "a.dll", "", "b.dll" }, Get<IEnumerable>(cmdArgs, "Files").Cast<string>());
            Assert.Equal(new[] { "SignatureVerifier", "LocationVerifier" },
                Get<IEnumerable>(cmdArgs, "Verifiers").Cast<object>().Select(v => v.GetType().Name));
        }

        [Fact]
        public void UnknownOrLowerCaseVerifierEndsWithExitCodeOne()
        {
            // The verifier switch is case-sensitive, so "/signature" is rejected.
            Assert.Equal(1, RunMain("/signature", "/Files=a.dll").Item1);
        }

        [Fact]
        public void VerifyPrintsAcceptedFilesAndDropsOneFailingARule()
        {
            string foh = Path.Combine(PosBin, "FohPlugIn.dll"), boh = Path.Combine(PosBin, "BohPlugIn.dll");
            // At the back office (-2) the FOH-marked plug-in fails the location rule.
            Tuple<int, string> run = RunMain("/Files=" + foh + "," + boh, "/Location=-2");
            Assert.Equal(0, run.Item1);
            // The output equals the one accepted path exactly, with no trailing newline.
            Assert.Equal(boh, run.Item2);
        }

        [Fact]
        public void FohListWithoutASourceFolderEndsWithExitCodeOne()
        {
            string current = Environment.CurrentDirectory;
            // PosBin has no Source folder beneath it.
            Environment.CurrentDirectory = PosBin;
            try
            {
                Assert.Equal(1, RunMain("/CreateFOHFile").Item1);
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
        }

        [Fact]
        public void FohListIsWrittenEncryptedAndDeletedWhenEmpty()
        {
            // The list is written to the BIN folder under IBERDIR, not to the working directory.
            string list = Path.Combine(PosBin, "ATGFOHPL.ins");
            string current = Environment.CurrentDirectory;
            // AtgDir holds the Source folder that the list is built from.
            Environment.CurrentDirectory = AtgDir;
            try
            {
                Assert.Equal(0, RunMain("/CreateFOHFile").Item1);
                using (AtgPasswordEncryption ape = new AtgPasswordEncryption())
                {
                    // Each line decrypts on its own to a bare file name; BohPlugIn is left out
                    // because it has no marker.
                    Assert.Equal(new[] { "FohPlugIn.dll" }, File.ReadAllLines(list).Select(ape.GetDecryptedString));
                }

                // With no marked plug-in left in Source, the list is removed.
                Directory.Move(Path.Combine(AtgDir, "Source", "FohPlugIn"), Path.Combine(Root, "FohPlugIn"));
                Assert.Equal(0, RunMain("/CreateFOHFile").Item1);
                Assert.False(File.Exists(list));
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
        }
    }
}
