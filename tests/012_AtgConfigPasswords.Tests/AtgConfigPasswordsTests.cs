/*
 * Runs the command-line program's non-public static Main by reflection with console output
 * captured. The tests then check that the printed text decrypts back to the argument through
 * AtgPasswordEncryption, and that /? prints usage.
 */
using System;
using System.IO;
using System.Reflection;
using TelteBex;
using Xunit;

namespace AtgConfigPasswords.Tests
{
    public class AtgConfigPasswordsTests
    {
        // Program.Main as the command line starts it, with its console output captured.
        private static string RunMain(params string[] args)
        {
            MethodInfo main = Assembly.Load("AtgConfigPasswords").GetType("AtgConfigPasswords.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                main.Invoke(null, new object[] { args });
            }
            finally
            {
                // Restores the console even when Main throws, so later tests write to the real
                // console.
                Console.SetOut(console);
            }
            // Trimming removes the newline WriteLine adds, leaving just the encrypted text.
            return output.ToString().Trim();
        }

        [Fact]
        public void ArgumentIsPrintedEncryptedInBase64()
        {
            string printed = RunMain("secret");
            Assert.NotEqual("secret", printed);
            using (AtgPasswordEncryption ape = new AtgPasswordEncryption())
            {
                Assert.Equal("secret", ape.GetDecryptedString(printed));
            }
        }

        [Fact]
        public void QuestionMarkPrintsUsage()
        {
            Assert.StartsWith("Usage: ", RunMain("/?"));
        }
    }
}
