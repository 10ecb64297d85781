/*
 * Stores and retrieves a user name and password for a Windows Installer session, kept encrypted in
 * one file inside a folder the caller supplies. SaveSetupData joins both values into a single
 * labelled string, encrypts it through ZallenixEncryption and replaces any existing file.
 * ReadSetupData reads the whole file back, decrypts it and passes the text to ExtractUserPass,
 * which splits it on the same labels and separator. Both public methods log their progress through
 * the Session and report failure by returning false instead of throwing.
 */
using System.IO;
using System.ServiceProcess;
using System.Diagnostics;
using System.Security.AccessControl;
using System;
using Microsoft.Deployment.WindowsInstaller;

namespace TelnoRio
{
    class ZallenixCryptoHelper
    {
        /// <summary>
        /// Save and read both combine this name with the folder they are given, so a round trip
        /// only works when both calls pass the same folder.
        /// </summary>
        private const string passwordFileName = "Zallenix.dat"; //file name of encrypted data
        
        /// <summary>
        /// Both outputs start empty, so a missing label or separator leaves that value empty
        /// instead of raising an error.
        /// </summary>
        private void ExtractUserPass(string sCombinedValue, out string userName, out string password, Session session)
        {
            session.Log("Entered ExtractUserPass");
            userName = "";
            password = "";
            try
            {
                if (String.IsNullOrEmpty(sCombinedValue))
                {
                    session.Log("sCombinedValue is empty");
                    return;
                }
                session.Log("sCombinedValue length: " + sCombinedValue.Length);
                //extract userId from encrypted value
                int nStart = sCombinedValue.IndexOf("username:");
                int nEnd = sCombinedValue.IndexOf("#~#");//custom separator between user name and password
                // The user name is taken only when the separator comes after the label; for
                // example "username:bob#~#password:x" gives nStart 0, nStartIndex 9, nEnd 12 and
                // len 3, which yields "bob".
                if (nStart > -1 && nEnd > nStart)
                {
                    int nStartIndex = nStart + "username:".Length;
                    int len = nEnd - nStartIndex;
                    userName = sCombinedValue.Substring(nStartIndex, len);
                    session.Log("userName: " + userName);
                }
                //extracts password from encrypted value
                int pwdStart = sCombinedValue.IndexOf("password:");
                if (pwdStart > -1)
                {
                    // The password is all the text after the first "password:" label, so it may
                    // itself contain the separator.
                    password = sCombinedValue.Substring(pwdStart + "password:".Length);
                    session.Log("Password Length: " + password.Length);
                }
                session.Log("ExtractUserPass complete");
            }
            catch (Exception exc)
            {
                session.Log("Error in ExtractUserPass");
                session.Log(exc.Message);
                session.Log(exc.StackTrace);
            }
        }

        public bool ReadSetupData(string extDatafolder, out string userName, out string password, Session session)
        {
            #region Initialization
            userName = string.Empty;
            password = string.Empty;
            #endregion Initialization
            try
            {
                string fileName = Path.Combine(extDatafolder, passwordFileName);
                session.Log("fileName == {0}", fileName);
                // A missing file returns false with empty outputs, which is the same result the
                // caller gets from a read failure.
                if (!File.Exists(fileName))
                {
                    session.Log("Setup Data Registry Key not found");
                    userName = string.Empty;
                    password = string.Empty;
                    return false;
                }
                string encryptedValue;
                using (TextReader tr = new StreamReader(fileName))
                {
                    encryptedValue = tr.ReadToEnd();
                }
                session.Log("Found encryptedValue");
                // DecryptString returns null on any error, and ExtractUserPass then leaves both
                // values empty, yet this method still returns true, so true here only means that
                // the file was read.
                string decryptedValue = ZallenixEncryption.DecryptString(encryptedValue);
                ExtractUserPass(decryptedValue, out userName, out password, session);
                return true;
            }
            catch (Exception exc)
            {
                session.Log("Error in ReadSetupData:");
                session.Log(exc.Message);
                session.Log(exc.StackTrace);
            }
            return false;
        }

        public bool SaveSetupData(string userName, string password, string extDatafolder, Session session)
        {
            session.Log("SaveSetupData started");
            try
            {
                string fileName = Path.Combine(extDatafolder, passwordFileName);
                session.Log("userName: " + userName);
                session.Log("password length: " + password.Length);
                session.Log("fileName == {0}", fileName);

                // This is the layout that ExtractUserPass parses; for example "bob" and "x" become
                // "username:bob#~#password:x".
                string value = "username:" + userName + "#~#password:" + password;
                string encryptedValue = ZallenixEncryption.EncryptString(value);                

                // The writer below opens in append mode, so without this delete the new ciphertext
                // would be added after the old one, and the file would no longer decrypt as a
                // single Base64 string.
                if (File.Exists(fileName))
                    File.Delete(fileName);
                using (TextWriter tw = new StreamWriter(fileName, true))
                {
                    tw.Write(encryptedValue);
                    tw.Flush();
                }
                session.Log("SaveSetupData completed");
                return true;
            }
            catch (Exception exc)
            {
                session.Log("Error in SaveSetupData:");
                session.Log(exc.Message);
                session.Log(exc.StackTrace);
            }
            return false;
        }
    }
}
