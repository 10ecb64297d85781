/*
 * Reads the install directory from the registry, walks each subdirectory of its Source folder for
 * a FOH folder, and keeps the names of files whose same-named copy in the BIN folder under
 * AtgSettings.Instance.FenviviaDir passes the verifier manager. Kept names go, one encrypted
 * Base64 line each, into a list file in that BIN folder. The file is rewritten only when its
 * decrypted contents differ from the kept set, and deleted when nothing passes. AddVerifier and
 * Verify pass straight through to the same verifier manager that CreateFOHPluginFile uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TelteBex;
using Microsoft.Win32;

namespace FOHPluginVerifier
{
    #region Types

    public enum AuthorizedLocation
    {
        BOH, TERMINAL, BOTH, NOWHERE
    }

    #endregion

    internal class VerificationManager
    {
        private const string PluginFileName = "ATGFOHPL.ins";

        private readonly ILogWriter _debout;
        /// <summary>
        /// Taken from the "Location" value; empty when neither key exists, so Path.Combine yields a
        /// bare "Source" resolved against the current directory.
        /// </summary>
        private readonly string _atgDir;
        private readonly PluginVerifierManager _pluginVerifierManager;

        public VerificationManager(ILogWriter write)
        {
            _debout = write;
            _pluginVerifierManager = new PluginVerifierManager(write);
            
            using (var regKey = Registry.LocalMachine.OpenSubKey(@"Software\SytaFen\AlohaTransactionGateway"))
            {
                if (regKey == null)
                {
                    // Second lookup under Wow6432Node, where 32-bit installs keep their keys on
                    // 64-bit Windows.
                    using (var reg32Bit = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\SytaFen\AlohaTransactionGateway"))
                        _atgDir = reg32Bit != null ? reg32Bit.GetValue("Location", string.Empty).ToString() : string.Empty;
                }
                else
                {
                    _atgDir = regKey.GetValue("Location", string.Empty).ToString();
                }
            }
        }

        public void CreateFOHPluginFile()
        {
            _debout.WriteFunctionStart(MethodInfo.GetCurrentMethod().Name);
            try
            {
                #region Get List of FOH Plugins

                var newFohPlugins = new List<string>();

                var dir = Path.Combine(_atgDir, "Source");
                var dirInfo = new DirectoryInfo(dir);

                // Each subdirectory counts as one plugin; ones without a FOH subfolder add
                // nothing.
                foreach (DirectoryInfo plugin in dirInfo.GetDirectories())
                {
                    var fohDir = new DirectoryInfo(Path.Combine(plugin.FullName, "FOH"));
                    if (fohDir.Exists)
                    {
                        foreach (FileInfo file in fohDir.GetFiles())
                        {
                            // The check runs on the BIN copy of the file, not the Source copy,
                            // while only the bare name is recorded.
                            var fullName = FileNameOnFOH(file.Name);
                            if (_pluginVerifierManager.Verify(fullName))
                            {
                                newFohPlugins.Add(file.Name);
                                _debout.Write("Adding {0} to FOH Plugins File", file.Name);
                            }
                            else
                            {
                                _debout.WriteCustom(@"FOHPluginChecker", "{0} was not added to FOH plugins file", file.Name);
                            }
                        }
                    }
                }

                #endregion

                _debout.Write("Found {0} New FOH Plugins", newFohPlugins.Count);

                #region Handle Logic
                if (newFohPlugins.Count > 0)
                {
                    //Only rewrite the plugin file if we have installed new plugins
                    if (!IsPluginFileUpToDate(newFohPlugins))
                    {
                        // FileMode.Create truncates any existing file, so the list is replaced,
                        // not appended to.
                        using (var writer = new StreamWriter(new FileStream(FileNameOnFOH(PluginFileName), FileMode.Create)))
                        {
                            using (var encryptor = new AtgPasswordEncryption())
                            {
                                // Lines follow discovery order; IsPluginFileUpToDate decrypts this
                                // same format back.
                                foreach (string encrypted in newFohPlugins.Select(x => encryptor.GetEncryptedStringInBase64(x)))
                                    writer.WriteLine(encrypted);
                            }
                        }
                        _debout.Write("Updated " + PluginFileName + " file for new plugins");
                    }
                    else
                    {
                        _debout.Write("Plugin file was already up to date.");
                    }
                }
                else
                {
                    _debout.Write("There are no active New FOH plugins, deleting " + PluginFileName);
                    if (File.Exists(FileNameOnFOH(PluginFileName)))
                        File.Delete(FileNameOnFOH(PluginFileName));
                }
                #endregion
            }
            catch (Exception ex)
            {
                _debout.WriteException(MethodInfo.GetCurrentMethod().Name, ex);
                // Rethrowing keeps the original stack, and the finally block still logs the
                // function end.
                throw;
            }
            finally
            {
                _debout.WriteFunctionEnd(MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Compares as multisets: each decrypted line must remove one matching entry from a copy of
        /// the list, and a line with no match returns false at once. Example: list {a, b} with
        /// lines a, b gives true; lines a, a fails on the second a; a lone line a leaves b
        /// unconsumed, so false.
        /// </summary>
        private bool IsPluginFileUpToDate(List<string> newFohPlugins)
        {
            if (File.Exists(FileNameOnFOH(PluginFileName)))
            {
                var newList = new List<string>(newFohPlugins);

                using (var reader = new StreamReader(new FileStream(FileNameOnFOH(PluginFileName), FileMode.Open)))
                {
                    using (var encryptor = new AtgPasswordEncryption())
                    {
                        while (!reader.EndOfStream)
                        {
                            var decryptedString = encryptor.GetDecryptedString(reader.ReadLine());
                            if (newList.Contains(decryptedString))
                                newList.Remove(decryptedString);
                            else
                                return false;
                        }
                    }
                }

                return newList.Count <= 0;
            }

            // A missing file matches only an empty list; CreateFOHPluginFile passes a non-empty
            // one, so a missing file always leads to a write.
            return newFohPlugins.Count == 0;
        }

        private string FileNameOnFOH(string fileName)
        {
            // Joins "BIN\\" plus the name onto the configured directory.
            var filename = Path.Combine(AtgSettings.Instance.FenviviaDir, "BIN\\" + fileName);

            return filename;
        }

        public void AddVerifier(object verifier)
        {
            _pluginVerifierManager.AddVerifier(verifier);
        }

        public IList<string> Verify(IEnumerable<string> files)
        {
            // Returns the passing subset in input order, materialised so the sequence is read
            // once.
            return files.Where(x => _pluginVerifierManager.Verify(x)).ToList();
        }
    }
}
