/*
 * Windows Installer custom actions for configuring an installation and cleaning up around it, all
 * in one static class. GetFenviviaLocation and IsEdcRunning write session properties. The
 * remaining actions read their inputs from CustomActionData, such as ALOHABIN, ATGBIN, ATGROOT,
 * ALOHADIR, UILEVEL and IBERROOT, so each needs those keys placed in its data. Several actions
 * work in pairs around shared state: StopFOH creates the tmp\STOP file that StartFOH deletes,
 * StopAlohaKitchen and StartAlohaKitchen act on the same service name, and IsEdcRunning records a
 * service state before StartEdc. Most actions catch every exception, log the message and stack
 * trace, and then return either Success or Failure, which is chosen per action.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.ServiceProcess;
using System.Threading;

using Microsoft.Deployment.WindowsInstaller;

using Microsoft.Win32;

namespace TelnoRio
{
    /// <summary>
    /// Holds only static entry points and private helpers, so no state carries between calls except
    /// what goes through the session and files on disk.
    /// </summary>
    public class CustomActions
    {

        #region CustomAction Code - IV_ALOHA

        /// <summary>
        /// Service name shared by StopAlohaKitchen and StartAlohaKitchen; both compare it against
        /// installed service names without regard to case.
        /// </summary>
        const string AlohaKitchenService = "AlohaKitchenService";



        #endregion CustomAction Code



        #region CustomAction Code - IV_ABSOLUTE

        /// <summary>
        /// Splits the path from FenviviaPath.GetFenviviaPath into IBERPATH, IBERROOT and
        /// IBERDIRNAME. It fails only when the parent folder does not exist. Because it writes
        /// session properties, it must run where properties can be set, and SetCMCPlugInConfig
        /// relies on IBERROOT being forwarded to it through CustomActionData.
        /// </summary>
        [CustomAction]
        public static ActionResult GetFenviviaLocation(Session session)
        {
            session.Log("GetFenviviaLocation entered");

            string fenviviaPath = FenviviaPath.GetFenviviaPath();
            string fenviviaRoot;
            string fenviviaDirName;

            // Trailing separators are stripped first so that LastIndexOf finds the separator
            // before the last folder name. For example, C:\Apps\Fenvivia\ becomes
            // C:\Apps\Fenvivia. TrimEnd removes every trailing backslash, not just one.
            if (fenviviaPath.EndsWith(@"\"))
            {
                fenviviaPath = fenviviaPath.TrimEnd('\\');
            }

            session.Log("Setting IBERPATH = {0}", fenviviaPath + @"\");
            // IBERPATH always ends in exactly one backslash, whatever form the source path had.
            session["IBERPATH"] = fenviviaPath + @"\";

            // IBERROOT is the parent of the install folder, and IBERDIRNAME is its last path part.
            // For example, C:\Apps\Fenvivia gives IBERROOT C:\Apps\ and IBERDIRNAME Fenvivia.
            fenviviaRoot = fenviviaPath.Substring(0, fenviviaPath.LastIndexOf('\\'));
            session.Log("Setting IBERROOT = {0}", fenviviaRoot + @"\");
            session["IBERROOT"] = fenviviaRoot + @"\";

            fenviviaDirName = fenviviaPath.Substring(fenviviaPath.LastIndexOf('\\') + 1);
            session.Log("Setting IBERDIRNAME = {0}", fenviviaDirName);
            session["IBERDIRNAME"] = fenviviaDirName;

            // The three properties are set before this check, so they stay set even when the
            // action returns Failure.
            if (!System.IO.Directory.Exists(fenviviaRoot))
            {
                session.Log("fenviviaRoot not found at: {0}", fenviviaRoot);
                return ActionResult.Failure;
            }
            return ActionResult.Success;
        }
        #endregion CustomAction Code



        /// <summary>
        /// Edits the plug-in configuration XML so it has an onlineOrderServer element with four
        /// fixed attributes, creating the element under cmcServer when it is missing. A missing
        /// file counts as success. A missing cmcServer element, or any exception, returns Failure
        /// and leaves the file unwritten.
        /// </summary>
        [CustomAction]
        public static ActionResult SetCMCPlugInConfig(Session session)
        {
            string configFile;
            XmlDocument doc;
            XmlNamespaceManager manager;

            XmlNode cmcNode;
            XmlNode olNode;
            XmlAttribute temp;
            string proxyString;

            session.Log("SetCMCPlugInConfig entered");

            try
            {
                configFile = @"C:\Program Files\Melbevia Systems\CMC\PluginConfiguration.xml";
                // No file means nothing to configure, so this returns Success rather than Failure.
                if (!File.Exists(configFile))
                {
                    session.Log("File not found, no edit required");
                    return ActionResult.Success;
                }

                doc = new XmlDocument();
                doc.Load(configFile);

                session.Log("config flle loaded: {0}", configFile);

                // The elements live in a namespace, and XPath 1.0 names without a prefix match
                // only elements in no namespace. The queries therefore bind the pi prefix through
                // this manager.
                manager = new XmlNamespaceManager(doc.NameTable);
                manager.AddNamespace("pi", "http://melbeviasystems.com/CommandCenter/PluginConfigurationSchema");


                cmcNode = doc.SelectSingleNode("//pi:cmcServer", manager);
                // The onlineOrderServer element is attached under cmcServer, so without it there
                // is nowhere to add the element. The action stops before any write.
                if (cmcNode == null)
                {
                    session.Log("cmcNode not found");
                    return ActionResult.Failure;
                }

                // Takes the first onlineOrderServer found anywhere in the document. It is not
                // limited to children of cmcServer.
                olNode = doc.SelectSingleNode("//pi:onlineOrderServer", manager);
                if (olNode == null)
                {
                    session.Log("Creating new Element for onlineOrderServer");
                    // The new element is created in the same namespace URI as the others, so the
                    // pi query above matches it on later runs. The action therefore edits the
                    // element instead of adding a second one.
                    olNode = cmcNode.AppendChild(doc.CreateElement(@"onlineOrderServer", @"http://melbeviasystems.com/CommandCenter/PluginConfigurationSchema"));
                }
                else
                {
                    session.Log("Existing element found for onlineOrderServer, editing");
                }

                // Clearing every attribute first means the element ends with exactly the four
                // written below, and any other attribute it had is dropped. Running the action
                // twice gives the same result.
                olNode.Attributes.RemoveAll();

                temp = doc.CreateAttribute("ipAddress");
                temp.Value = "weborder.alohaenterprise.com";
                olNode.Attributes.Append(temp);

                temp = doc.CreateAttribute("port");
                temp.Value = "8082";
                olNode.Attributes.Append(temp);

                temp = doc.CreateAttribute("ssl");
                temp.Value = "true";
                olNode.Attributes.Append(temp);

                temp = doc.CreateAttribute("proxy");
                // IBERROOT comes from CustomActionData, not from the session property that
                // GetFenviviaLocation sets, so the deferred action needs IBERROOT passed in its data.
                // The value already ends in a backslash, which is why none is added before
                // ZALLENIX.
                proxyString = string.Format(@"5000-5100,{0}ZALLENIX\Bin\ZallenixRdfProxy.dll,0", session.CustomActionData["IBERROOT"]);
                session.Log("proxy string: {0}", proxyString);
                temp.Value = proxyString;
                olNode.Attributes.Append(temp);
                session.Log("onlineOrderServer Element updated");


                // The file is deleted and then saved again at the same path. Nothing is written
                // until every node and attribute above has been built.
                File.Delete(configFile);
                doc.Save(configFile);


                return ActionResult.Success;
            }
            catch (Exception e)
            {
                session.Log("Error in SetCMCPlugInConfig: {0}", e.Message);
                session.Log(e.StackTrace);
                return ActionResult.Failure;
            }
        }


        /// <summary>
        /// Copies radacctl.lic from ATGBIN to ALOHABIN only when the destination is missing or
        /// smaller than the source, keeping one backup of the replaced file. A missing source, or
        /// any exception, returns Failure.
        /// </summary>
        [CustomAction]
        public static ActionResult CopyRadacctlFile(Session session)
        {
            string gSourceDir;
            string gDestDir;

            FileInfo sourceFile;
            FileInfo destFile;
            FileInfo destBackup;

            try
            {
                session.Log("CopyRadacctlFile entered");

                gSourceDir = session.CustomActionData["ATGBIN"];
                gDestDir = session.CustomActionData["ALOHABIN"];
                session.Log("Copy from \"{0}\" to \"{1}\"", gSourceDir, gDestDir);

                sourceFile = new FileInfo(System.IO.Path.Combine(gSourceDir, "radacctl.lic"));
                destFile = new FileInfo(System.IO.Path.Combine(gDestDir, "radacctl.lic"));
                destBackup = new FileInfo(System.IO.Path.Combine(gDestDir, "radacctl.lic.bak"));
                // Three cases follow. With no destination file, the source is copied as is. With a
                // source of 2048 bytes and a destination of 1024, the destination is backed up and
                // replaced. With a source of 1024 bytes and a destination of 2048, or equal sizes,
                // nothing is touched and the action still succeeds.
                if (!sourceFile.Exists)
                {
                    session.Log("Could not find source file {0}", sourceFile.FullName);
                    return ActionResult.Failure;
                }
                else if (!destFile.Exists)
                {
                    session.Log("Could not find destination file {0}, copying", destFile.FullName);
                    sourceFile.CopyTo(destFile.FullName);
                }
                else if (sourceFile.Length > destFile.Length)
                {
                    session.Log("Destination file is shorter, copying");

                    // File.Move throws when the target exists, so any older .bak is deleted first.
                    // Only the most recent replaced copy is kept.
                    if (destBackup.Exists)
                    {
                        session.Log("Deleting backup file {0}", destBackup.FullName);
                        destBackup.Delete();
                    }
                    else
                    {
                        session.Log("Old backup not found");
                    }

                    session.Log("Backing up {0} to {1}", destFile.FullName, destBackup.FullName);
                    // Moving the old file away also frees its name, so the CopyTo below, which
                    // does not overwrite, can succeed.
                    System.IO.File.Move(destFile.FullName, destBackup.FullName);

                    session.Log("Copying {0} to {1}", sourceFile.FullName, destFile.FullName);
                    sourceFile.CopyTo(destFile.FullName);
                }

                return ActionResult.Success;
            }
            catch (Exception e)
            {
                session.Log("CopyRadacctlFile Error: {0}", e.Message);
                session.Log(e.StackTrace);
                return ActionResult.Failure;
            }
        }



        /// <summary>
        /// Sets the last-write time of FOHADMBatch.dat in ALOHABIN to the current local time. A
        /// missing file and any exception both return Success, so this action never fails the
        /// install.
        /// </summary>
        [CustomAction]
        public static ActionResult TouchFOHADMBatch(Session session)
        {
            string gDestDir;
            string vFileName;
            FileInfo destFile;

            try
            {
                session.Log("TouchFOHADMBatch entered");

                gDestDir = session.CustomActionData["ALOHABIN"];
                vFileName = System.IO.Path.Combine(gDestDir, "FOHADMBatch.dat");
                session.Log(@"Changing Date on file ""{0}""", vFileName);
                destFile = new FileInfo(vFileName);
                if (!destFile.Exists)
                {
                    session.Log(@"File ""{0}"" not found!", vFileName);
                    return ActionResult.Success;
                }
                destFile.LastWriteTime = DateTime.Now;
                session.Log(@"File updated");

                return ActionResult.Success;
            }
            catch (Exception e)
            {
                session.Log("TouchFOHADMBatch Error: {0}", e.Message);
                session.Log(e.StackTrace);
                return ActionResult.Success;
            }
        }



        /// <summary>
        /// Deletes FOHADMBatch.dat from ALOHABIN. A missing file counts as success, but unlike
        /// TouchFOHADMBatch, an exception here returns Failure.
        /// </summary>
        [CustomAction]
        public static ActionResult RemoveFOHADMBatch(Session session)
        {
            string gDestDir;
            string vFileName;
            FileInfo destFile;

            try
            {
                session.Log("RemoveFOHADMBatch entered");

                gDestDir = session.CustomActionData["ALOHABIN"];
                vFileName = System.IO.Path.Combine(gDestDir, "FOHADMBatch.dat");
                session.Log(@"Deleteing file ""{0}""", vFileName);
                destFile = new FileInfo(vFileName);
                if (!destFile.Exists)
                {
                    session.Log(@"File ""{0}"" not found!", vFileName);
                    return ActionResult.Success;
                }
                destFile.Delete();
                session.Log(@"File deleted");

                return ActionResult.Success;
            }
            catch (Exception e)
            {
                session.Log("RemoveFOHADMBatch Error: {0}", e.Message);
                session.Log(e.StackTrace);
                return ActionResult.Failure;
            }
        }



        /// <summary>
        /// Checks that ZallenixSyncInclude.txt exists in ATGBIN and syncinclusionlist.cfg exists in
        /// ALOHABIN, then hands both paths and the session to SyncList.UpdateSyncList. A missing
        /// source returns Failure, while a missing destination returns Success without calling it.
        /// </summary>
        [CustomAction]
        public static ActionResult UpdateSyncList(Session session)
        {
            string gSourceDir;
            string gDestDir;

            string sourceFile;
            string destFile;

            try
            {
                session.Log("UpdateSyncList entered");

                gSourceDir = session.CustomActionData["ATGBIN"];
                gDestDir = session.CustomActionData["ALOHABIN"];

                session.Log(@"zallenixBin ""{0}""", gSourceDir);
                session.Log(@"alohaBin ""{0}""", gDestDir);

                sourceFile = System.IO.Path.Combine(gSourceDir, "ZallenixSyncInclude.txt");
                destFile = System.IO.Path.Combine(gDestDir, "syncinclusionlist.cfg");

                if (!File.Exists(sourceFile))
                {
                    session.Log("Could not find source file {0}", sourceFile);
                    return ActionResult.Failure;
                }
                else if (!File.Exists(destFile))
                {
                    session.Log("Could not find destination file {0}, no edit needed", destFile);
                    return ActionResult.Success;
                }

                // Any exception thrown from SyncList.UpdateSyncList is caught below and turns into
                // Failure.
                SyncList.UpdateSyncList(sourceFile, destFile, session);

                return ActionResult.Success;
            }
            catch (Exception e)
            {
                session.Log("UpdateSyncList Error: {0}", e.Message);
                session.Log(e.StackTrace);
                return ActionResult.Failure;
            }
        }



        /// <summary>
        /// Copies the Kitchen folder under ATGROOT into the install folder found in the registry,
        /// replacing files that are already there. When the registry key is absent, nothing is
        /// copied. Every error path returns Success and passes a message to TopMostMessageBox.Show.
        /// </summary>
        [CustomAction]
        public static ActionResult CopyAlohaKitchen(Session session)
        {
            // The value 5 stays in use if reading or converting UILEVEL throws, so the catch block
            // below still has a level to pass along.
            int uiLevel = 5;
            string zallenixRoot;
            RegistryKey hKey;
            string AlohaKitchenInstall;

            try
            {
                session.Log("CopyAlohaKitchen entered");

                uiLevel = Convert.ToInt32(session.CustomActionData["UILEVEL"]);
                session.Log("uiLevel {0}", uiLevel);

                zallenixRoot = session.CustomActionData["ATGROOT"];
                session.Log(@"zallenixRoot ""{0}""", zallenixRoot);

                // Opened read-only, because only InstallPath is read. A null result means the key
                // is absent, and that path is logged rather than treated as an error.
                hKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Melbevia Systems\Aloha Kitchen", false);
                try
                {
                    if (hKey != null)
                    {
                        AlohaKitchenInstall = hKey.GetValue("InstallPath").ToString();
                        // Plain string concatenation is used here, not Path.Combine. An
                        // InstallPath of C:\K\ gives C:\K\AlohaKitchen, so the separator must
                        // already be in the registry value.
                        AlohaKitchenInstall += "AlohaKitchen";

                        CopyFolder(new DirectoryInfo(Path.Combine(zallenixRoot, "Kitchen")), new DirectoryInfo(AlohaKitchenInstall), session, uiLevel);
                    }
                    else
                    {
                        session.Log("AlohaKitchen install Key not found");
                    }

                }
                finally
                {
                    // Disposing in finally releases the registry handle even when CopyFolder
                    // throws partway through a copy.
                    if (hKey != null) hKey.Dispose();
                }

                return ActionResult.Success;
            }
            catch (Exception e)
            {
                session.Log("CopyAlohaKitchen Error: {0}", e.Message);
                session.Log(e.StackTrace);
                TopMostMessageBox.Show("Could not copy AlohaKitchen files.", uiLevel, session);
                return ActionResult.Success;
            }
        }


        /// <summary>
        /// Recursively copies every file and subfolder of source into target, creating target
        /// folders as needed. When source does not exist it only logs and returns. A file that
        /// cannot be replaced passes a message to TopMostMessageBox.Show and rethrows, which stops
        /// the whole copy, including the remaining files and folders.
        /// </summary>
        private static void CopyFolder(DirectoryInfo source, DirectoryInfo target, Session session, int uiLevel)
        {
            session.Log("Copy from {0} to {1}", source.FullName, target.FullName);
            if (source.Exists)
            {
                if (!target.Exists)
                {
                    session.Log("Creating {0}", target.FullName);
                    target.Create();
                }

                foreach (FileInfo file in source.GetFiles())
                {
                    FileInfo tFile = new FileInfo(Path.Combine(target.FullName, file.Name));

                    // CopyTo without the overwrite flag throws when the target file exists, so an
                    // existing file is deleted first.
                    if (tFile.Exists)
                    {
                        session.Log("File {0} exists, trying to remove it.", tFile.FullName);
                        try
                        {
                            tFile.Delete();
                        }
                        catch (Exception e)
                        {
                            TopMostMessageBox.Show(string.Format("Could not replace file {0}", tFile.FullName), uiLevel, session);
                            throw e;
                        }
                    }

                    session.Log("Copying {0}\\{1}", target.FullName, file.Name);
                    file.CopyTo(Path.Combine(target.ToString(), file.Name));
                }

                foreach (DirectoryInfo subfolder in source.GetDirectories())
                {
                    DirectoryInfo subfolderTarget = new DirectoryInfo(Path.Combine(target.FullName, subfolder.Name));
                    // Each subfolder becomes a nested call with the same session and uiLevel, so
                    // the tree depth sets the recursion depth.
                    CopyFolder(subfolder, subfolderTarget, session, uiLevel);
                }
            }
        }


        /// <summary>
        /// Starts the CmcAgent service when it is stopped. The service is matched by a
        /// case-insensitive name search over all installed services. It does not wait for the
        /// service to reach Running, and errors are logged but still return Success.
        /// </summary>
        [CustomAction]
        public static ActionResult StartCommandCenter(Session session)
        {
            ServiceController[] scServices;

            try
            {
                session.Log("StartCommandCenter entered");

                // Scanning the whole list means a missing service is simply never matched. That
                // case needs no special handling and counts as success.
                scServices = ServiceController.GetServices();

                foreach (ServiceController svc in scServices)
                {
                    if (string.Compare(svc.ServiceName, "CmcAgent", true) == 0)
                    {
                        session.Log("Found CmcAgent service");

                        if (svc.Status == ServiceControllerStatus.Stopped)
                        {
                            session.Log("Starting the CmcAgent service");
                            svc.Start();
                        }
                    }
                }
                return ActionResult.Success;
            }
            catch (Exception e)
            {
                session.Log("StartCommandCenter Error: {0}", e.Message);
                session.Log(e.StackTrace);
                return ActionResult.Success;
            }
        }



        /// <summary>
        /// Stops the service named by AlohaKitchenService and waits a bounded time for it to reach
        /// Stopped. Any state other than Stopped triggers the stop. Errors are logged and the
        /// action still returns Success.
        /// </summary>
        [CustomAction]
        public static ActionResult StopAlohaKitchen(Session session)
        {
            ServiceController[] scServices;

            try
            {
                session.Log("StopAlohaKitchen entered");

                scServices = ServiceController.GetServices();

                foreach (ServiceController svc in scServices)
                {
                    if (string.Compare(svc.ServiceName, AlohaKitchenService, true) == 0)
                    {
                        session.Log("Found {0} service", AlohaKitchenService);
                        session.Log("Service Status == {0}", svc.Status);

                        if (svc.Status != ServiceControllerStatus.Stopped)
                        {
                            session.Log("Stopping the {0} service", AlohaKitchenService);
                            svc.Stop();

                            // ServiceController caches Status, so Refresh is needed before each
                            // check, or the loop would see the old value forever.
                            svc.Refresh();
                            // The loop sleeps while sanity is 0 through 20, which is 21 sleeps of
                            // 500 ms, so it waits at most about 10.5 seconds. Then it gives up and
                            // continues without failing, and the logged status shows whether the
                            // stop finished.
                            int sanity = 0;
                            while (svc.Status != System.ServiceProcess.ServiceControllerStatus.Stopped)
                            {
                                if (sanity > 20) break;
                                Thread.Sleep(500);
                                svc.Refresh();
                                sanity++;
                            }
                            session.Log("service status after waiting: {0}, sanity == {1}", svc.Status, sanity);

                        }
                    }
                }
                return ActionResult.Success;
            }
            catch (Exception e)
            {
                session.Log("StopAlohaKitchen Error: {0}", e.Message);
                session.Log(e.StackTrace);
                return ActionResult.Success;
            }
        }



        /// <summary>
        /// Starts the service named by AlohaKitchenService only when its status is exactly Stopped.
        /// A service in StopPending or any other state is left alone, and no wait follows the
        /// start.
        /// </summary>
        [CustomAction]
        public static ActionResult StartAlohaKitchen(Session session)
        {
            ServiceController[] scServices;

            try
            {
                session.Log("StartAlohaKitchen entered");

                scServices = ServiceController.GetServices();

                foreach (ServiceController svc in scServices)
                {
                    if (string.Compare(svc.ServiceName, AlohaKitchenService, true) == 0)
                    {
                        session.Log("Found {0} service", AlohaKitchenService);
                        session.Log("Service Status == {0}", svc.Status);

                        if (svc.Status == ServiceControllerStatus.Stopped)
                        {
                            session.Log("Starting the {0} service", AlohaKitchenService);
                            svc.Start();
                        }
                    }
                }
                return ActionResult.Success;
            }
            catch (Exception e)
            {
                session.Log("StartAlohaKitchen Error: {0}", e.Message);
                session.Log(e.StackTrace);
                return ActionResult.Success;
            }
        }



        /// <summary>
        /// Writes the single character 1 into tmp\STOP under ALOHADIR, creating the file or
        /// overwriting it. StartFOH later removes the same file. If the tmp folder is missing, the
        /// write throws, and the error is logged with the action still returning Success.
        /// </summary>
        [CustomAction]
        public static ActionResult StopFOH(Session session)
        {
            string gDir;
            FileInfo aFile;
            StreamWriter aWriter;

            try
            {
                session.Log("StopFOH entered");

                gDir = session.CustomActionData["ALOHADIR"];
                session.Log(@"alohaRoot ""{0}""", gDir);

                aFile = new FileInfo(System.IO.Path.Combine(gDir, @"tmp\STOP"));

                using (aWriter = new StreamWriter(aFile.FullName))
                {
                    aWriter.Write("1");
                }

                System.Threading.Thread.Sleep(1500); // give stop file 1.5 seconds to settle before we seek

                return ActionResult.Success;
            }
            catch (Exception e)
            {
                session.Log("StopFOH Error: {0}", e.Message);
                session.Log(e.StackTrace);
                return ActionResult.Success;
            }
        }



        /// <summary>
        /// Removes the tmp\STOP file under ALOHADIR that StopFOH created. When the file is absent,
        /// it returns at once without the pause. Errors are logged and the action still returns
        /// Success.
        /// </summary>
        [CustomAction]
        public static ActionResult StartFOH(Session session)
        {
            string gDir;
            FileInfo aFile;

            try
            {
                session.Log("StartFOH entered");

                gDir = session.CustomActionData["ALOHADIR"];
                session.Log(@"alohaRoot ""{0}""", gDir);

                aFile = new FileInfo(System.IO.Path.Combine(gDir, @"tmp\STOP"));
                if (aFile.Exists)
                {
                    System.Threading.Thread.Sleep(1500); // give stop file 1.5 seconds to settle before we delete it
                    aFile.Delete();
                }
                return ActionResult.Success;
            }
            catch (Exception e)
            {
                session.Log("StartFOH Error: {0}", e.Message);
                session.Log(e.StackTrace);
                return ActionResult.Success;
            }
        }


        /// <summary>
        /// For each subfolder of Source under ATGROOT, deletes installed files whose names match
        /// files in that subfolder's BOH, FOH and UPI folders. For example, Source\X\FOH\a.dll
        /// causes BIN\a.dll under ALOHADIR to be deleted. Errors are logged and the action always
        /// returns Success.
        /// </summary>
        [CustomAction]
        public static ActionResult RemovePlugInFiles(Session session)
        {
            string gDir;
            string gZallenixRoot;

            DirectoryInfo gSourceDir;
            DirectoryInfo gZallenixPlugInDir;
            DirectoryInfo gAlohaBinDir;
            DirectoryInfo gZallenixBinDir;

            DirectoryInfo gBohDir;
            DirectoryInfo gFohDir;
            DirectoryInfo gUpiDir;

            try
            {
                session.Log("RemovePlugInFiles entered");

                gDir = session.CustomActionData["ALOHADIR"];
                session.Log(@"alohaRoot ""{0}""", gDir);
                gZallenixRoot = session.CustomActionData["ATGROOT"];
                session.Log(@"zallenixRoot ""{0}""", gZallenixRoot);

                gSourceDir = new DirectoryInfo(Path.Combine(gZallenixRoot, "Source"));
                session.Log("Checking sourceDir {0}", gSourceDir.FullName);
                gZallenixPlugInDir = new DirectoryInfo(Path.Combine(gZallenixRoot, @"bin\plugIns"));
                session.Log("Using zallenixPlugInDir {0}", gZallenixPlugInDir.FullName);
                gAlohaBinDir = new DirectoryInfo(Path.Combine(gDir, "BIN"));
                session.Log("Using alohaBinDir {0}", gAlohaBinDir.FullName);
                gZallenixBinDir = new DirectoryInfo(Path.Combine(gZallenixRoot, "bin"));
                session.Log("Using zallenixBinDir {0}", gZallenixBinDir.FullName);

                // If Source does not exist, GetDirectories throws, and the catch below ends the
                // action with Success after nothing has been removed.
                foreach (DirectoryInfo vDir in gSourceDir.GetDirectories())
                {
                    gBohDir = new DirectoryInfo(Path.Combine(vDir.FullName, "BOH"));
                    session.Log("Cleaning based on bohDir {0}", gBohDir.FullName);
                    // Each pairing sends one source folder to one install folder: BOH goes to
                    // bin\plugIns, FOH goes to the BIN folder, and UPI goes to bin. CleanFolder
                    // never throws, so all three run for every subfolder.
                    CleanFolder(gBohDir, gZallenixPlugInDir, session);
                    gFohDir = new DirectoryInfo(Path.Combine(vDir.FullName, "FOH"));
                    session.Log("Cleaning based on fohDir {0}", gFohDir.FullName);
                    CleanFolder(gFohDir, gAlohaBinDir, session);
                    gUpiDir = new DirectoryInfo(Path.Combine(vDir.FullName, "UPI"));
                    session.Log("Cleaning based on upiDir {0}", gUpiDir.FullName);
                    CleanFolder(gUpiDir, gZallenixBinDir, session);
                }

                return ActionResult.Success;
            }
            catch (Exception e)
            {
                session.Log("RemovePlugInFiles Error: {0}", e.Message);
                session.Log(e.StackTrace);
                return ActionResult.Success;
            }
        }


        /// <summary>
        /// Deletes each file in dest that has the same name as a top-level file in source, matching
        /// by name only, with no size or content check. Subfolders of source are not visited. It
        /// never throws: a missing folder ends it early, and one failed delete is logged without
        /// stopping the others.
        /// </summary>
        private static void CleanFolder(DirectoryInfo source, DirectoryInfo dest, Session session)
        {
            try
            {
                string fileName;

                if (!source.Exists)
                {
                    session.Log("source {0} not there", source.FullName);
                    return;
                }

                if (!dest.Exists)
                {
                    session.Log("dest {0} not there", dest.FullName);
                    return;
                }

                foreach (FileInfo file in source.GetFiles())
                {
                    fileName = Path.Combine(dest.FullName, file.Name);
                    if (File.Exists(fileName))
                    {
                        try
                        {
                            session.Log("Found file to delete: {0}", fileName);
                            File.Delete(fileName);
                        }
                        catch (Exception e)
                        {
                            session.Log("Delete File Error: {0}", e.Message);
                            session.Log(e.StackTrace);
                        }
                    }
                    else
                    {
                        session.Log("Unable to find file to delete: {0}", fileName);
                    }
                }
            }
            catch (Exception e)
            {
                session.Log("CleanFolder Error: {0}", e.Message);
                session.Log(e.StackTrace);
            }
        }



        /// <summary>
        /// Records in the EDCRUNNING session property whether the EdcSvr service is currently
        /// Running, for StartEdc or conditions to use. It always returns Success.
        /// </summary>
        [CustomAction]
        public static ActionResult IsEdcRunning(Session session)
        {
            try
            {
                var edcService = new ServiceController("EdcSvr");

                // Running gives TRUE, and every other state, including StartPending, gives an
                // empty value. If reading Status throws, for example because no such service is
                // installed, the property is left unchanged.
                session["EDCRUNNING"] = edcService.Status == ServiceControllerStatus.Running ? "TRUE" : "";

                session.Log("Set EdcRunning in CustomActionData to {0}", session["EDCRUNNING"]);
            }
            catch (Exception e)
            {
                session.Log("IsEdcRunning Error: {0}", e.Message);
                session.Log(e.StackTrace);
            }
            return ActionResult.Success;
        }


        /// <summary>
        /// Calls Start on EdcSvr whatever its current state. An exception, such as the one raised
        /// when the service is already running or is not installed, is logged, and the action still
        /// returns Success.
        /// </summary>
        [CustomAction]
        public static ActionResult StartEdc(Session session)
        {
            try
            {
                var edcService = new ServiceController("EdcSvr");

                edcService.Start();
            }

            catch (Exception e)
            {
                session.Log("StartEdc Error: {0}", e.Message);
                session.Log(e.StackTrace);
            }
            return ActionResult.Success;
        }

    }
}
