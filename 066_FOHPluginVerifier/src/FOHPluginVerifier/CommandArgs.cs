/*
 * Parses command-line switches into a flag, a file list and verifier objects built by reflection.
 * Process walks the arguments once. The create flag and the file list are matched first. Any other
 * argument that begins with a slash names a verifier. Any text after that argument's first equals
 * sign is passed to the verifier's one-string constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelteBex;

namespace FOHPluginVerifier
{
    class CommandArgs
    {
        // Command Line format
        // /Signature /Config=config.xml /Version=version.xml /Location=-2

        public bool CreateFOHPluginFile;

       


        /// <summary>
        /// Files and Verifiers start empty, so without a /Files= switch Files is an empty list
        /// rather than null.
        /// </summary>
        private CommandArgs()
        {
            this.Files = new List<string>();
            this.Verifiers = new List<object>();
        }

        public static CommandArgs Process(string[] args)
        {
            CommandArgs cmdArgs = new CommandArgs();
            foreach (string arg in args)
            {
                // Prefix matches are case-sensitive and are tested in this order, so these two
                // switches never reach the verifier branch. Arguments that do not start with a
                // slash are ignored.
                if (arg.StartsWith("/CreateFOHFile"))
                {
                    cmdArgs.CreateFOHPluginFile = true;
                }
                else if (arg.StartsWith("/Files="))
                {
                    // Skips the seven characters of "/Files=" and splits the rest on commas, so
                    // "/Files=a.dll,b.dll" gives "a.dll" and "b.dll".
                    cmdArgs.Files = arg.Substring(7).Split(',');
                }
                else if (arg.StartsWith("/"))
                {
                    string[] verifierInfo;
                    if (arg.Contains("="))
                    {
                        // Splits at the first equals sign only. "/Location=-2" yields the name
                        // "Location" and the argument "-2", and "/Config=a=b" keeps "a=b" as the
                        // argument.
                        int index = arg.IndexOf('=');
                        verifierInfo = new string[] { arg.Substring(1, index - 1), arg.Substring(index + 1) };
                    }
                    else
                    {
                        verifierInfo = new string[] { arg.Substring(1) };
                    }
                    cmdArgs.Verifiers.Add(CreateVerifier(verifierInfo));
                }
            }
            return cmdArgs;
        }

        private static object CreateVerifier(string[] verifierInfo)
        {
            Type type = GetVerifierType(verifierInfo[0]);
            if (verifierInfo.Length > 1)
            {
                return Activator.CreateInstance(type, new object[] { verifierInfo[1] });
            }
            else
            {
                return Activator.CreateInstance(type);
            }
        }

        private static Type GetVerifierType(string name)
        {
            switch (name)
            {
                case "Config":
                    return typeof(ConfigVerifier);
                case "Location":
                    return typeof(LocationVerifier);
                case "Version":
                    return typeof(POSVersionVerifier);
                case "Signature":
                    return typeof(SignatureVerifier);
                default:
                    // An unrecognised name throws, which stops Process and discards every argument
                    // parsed so far.
                    throw new ArgumentException(String.Format("Unknown verifier type {0}", name));
            }
        }

        public IList<Object> Verifiers
        {
            get;
            private set;
        }
        public IList<String> Files
        {
            get;
            private set;
        }
    }
}
