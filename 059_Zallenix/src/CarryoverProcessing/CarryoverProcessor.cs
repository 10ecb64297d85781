/*
 * Saves the attributes of the terminal's open checks to a JSON file at end of day, and restores
 * them into the attribute store when the connection reports ready. ProcessEndOfDay builds a
 * CarryoverContainer from the open checks and writes it to the carryover directory.
 * ProcessCarryover first deletes leftover ._processed files. It then loads each .carryover file,
 * checks its business-day window, writes attributes back to each check this terminal is first to
 * claim, and renames the file to ._processed. Settings are read once in the constructor, so
 * configuration changes made afterwards are not seen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Zallenix.Loyalty.JALLAREL;
using TelteBex;
using System.Runtime.CompilerServices;
using AtgConnect;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using App.Connection;
using App.AttributeStores;
using App.Lifecycle;
using App.MemberEntries;
using App.PosConfiguration;
using CheckSession;
using Loyalty.AtgAttributes;
using Terminal.Entries;

namespace CarryoverProcessing
{
    class CarryoverProcessor : ILifecycle
    {
        #region private member variables

        private TelteBex.ILogWriter logWriter;
        private IConnectionHost atgConnect;
        /// <summary>
        /// Terminal number; it is the slot for CheckSessionStorage and the claim value written to
        /// each restored check.
        /// </summary>
        private int slotIdNumber;
        private bool isCarryOverEnabled;
        /// <summary>
        /// Business date taken from settings at construction. It names the output file, stamps the
        /// saved container, and is the reference point for the age test on load.
        /// </summary>
        private DateTime dateTimeLastRun;
        /// <summary>
        /// Created on first use by GetCarryoverPath if it does not exist.
        /// </summary>
        private string carryoverPath;
        /// <summary>
        /// Passed to OpenItemEntries when the end-of-day data is built.
        /// </summary>
        private int OpenItemId;
        #endregion private member variables


        #region construction/destruction
        /// <summary>
        /// constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CarryoverProcessor(IConnectionHost atgConnect, IPosConfiguration settings, TelteBex.ILogWriter logWriter)
        {
            if (atgConnect == null)
            {
                throw new ArgumentNullException("atgConnect");
            }
            if (logWriter == null)
            {
                throw new ArgumentNullException("logWriter");
            }
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            this.atgConnect = atgConnect;
            this.logWriter = logWriter;
            // The offline permission is the switch for both saving and restoring carryover data.
            isCarryOverEnabled = settings.IsOfflineAllowed();
            carryoverPath = settings.GetCarryoverPath();
            slotIdNumber = settings.GetTerminalNumber();
            OpenItemId = settings.OpenItemId;
            dateTimeLastRun = settings.GetDateOfBusiness();
            // Each report of the connection becoming ready triggers a restore pass through ProcessCarryover.
            atgConnect.ReadyStateChanged += atgConnect_ReadyStateChanged;
        }
        #endregion construction/destruction


        /// <summary>
        /// Process Open checks for Ready for CarryOver
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ProcessEndOfDay()
        {
            // Returns silently when disconnected or when offline mode is off, so no file is
            // written.
            if (!atgConnect.IsConnected() || !isCarryOverEnabled) return;

            try
            {
                // IsoDateTimeConverter writes Created and DayOfBusiness in ISO form, and
                // LoadSerializedCarryoverData reads them with the same converter.
                string json = JsonConvert.SerializeObject(EODCarryover(), Formatting.Indented, new IsoDateTimeConverter());
                var file = Path.Combine(GetCarryoverPath(), GetCarryoverFileName());
                // WriteAllText replaces an existing file of the same name, so a second end-of-day
                // run on the same business date overwrites the earlier snapshot; any failure is
                // logged and swallowed.
                File.WriteAllText(file, json);
            }
            catch (Exception ex)
            {
                logWriter.WriteException("ProcessEndOfDay", ex, "ProcessEndOfDay");
            }
        }

        /// <summary>
        /// Executed when the AtgConnect is finished booting up.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void atgConnect_ReadyStateChanged(ReadyStateChangedArgs args)
        {
            // Only the change to ready starts a pass; a change to not-ready is ignored.
            if (args.NewState)
            {
                ProcessCarryover();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ProcessCarryover()
        {
            // Same gate as ProcessEndOfDay: nothing is restored or cleaned up while disconnected or with
            // offline mode off.
            if (!atgConnect.IsConnected() || !isCarryOverEnabled) return;
            try
            {
                logWriter.WriteFunctionStart("ProcessCarryover");
                var path = GetCarryoverPath();
                var directory = new DirectoryInfo(path);
                // Runs before the scan, so files renamed to ._processed in the previous pass are
                // deleted now; the *.carryover pattern never matches them.
                RemoveProcessedCarryoverData(directory);

                // Subfolders are not searched, and files are handled in the order GetFiles returns
                // them.
                foreach (var file in directory.GetFiles("*.carryover", SearchOption.TopDirectoryOnly))
                {
                    ProcessCarryoverDataFromFile(file);
                }
                logWriter.WriteFunctionEnd("ProcessCarryover");
            }
            catch (Exception ex)
            {
                logWriter.WriteException("ProcessCarryover", ex, "ProcessCarryover");
            }
        }

        #region private functions
        /// <summary>
        /// Iterator body, run lazily as the caller enumerates. The finally block releases every
        /// check from GetAllChecks, open or closed, when enumeration ends or the enumerator is
        /// disposed, as the foreach in EODCarryover does.
        /// </summary>
        private IEnumerable<int> GetCurrentOpenCheckIds(IConnectionHost atgConnect)
        {
            var operation = atgConnect.GetTerminalOps();
            var checks = operation.GetAllChecks();

            try
            {
                foreach (var check in checks)
                {
                    if (!check.Closed)
                    {
                        yield return check.Id;
                    }
                }
            }
            finally
            {
                foreach (var check in checks)
                {
                    operation.CloseCheckOps(check);
                }
            }
        }

        private string GetCarryoverPath()
        {
            var path = carryoverPath;
            // CreateDirectory also creates missing parent folders; saving and restoring both go
            // through here, so the folder exists before it is written or listed.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        // returns name of the Carryover file
        private string GetCarryoverFileName()
        {
            // For example, business day yyMMdd gives BelmeRio{yyMMdd}.carryover. Only the
            // *.carryover pattern in ProcessCarryover picks it up.
            var date = dateTimeLastRun.ToString("yyMMdd");
            var name = $"BelmeRio{date}.carryover";
            return name;
        }

        /// <summary>
        /// Builds one OPENCHECK container with an entry for each open check. CheckSessionStorage
        /// supplies the attribute object for the check id, then OpenItemEntries loads attributes
        /// into that object's Elements. With no open checks, the Objects list is empty and is still
        /// saved.
        /// </summary>
        private CarryoverContainer EODCarryover()
        {
            IMemberEntries memberEntries = new OpenItemEntries(atgConnect, OpenItemId, logWriter);
            IAttributeStore attributeStore = new AtgAttributeStore(atgConnect, logWriter);
            var checkSessionStorage = new CheckSessionStorage(attributeStore, slotIdNumber, logWriter);
            var container = new ObjectAttributeContainer()
            {
                ObjectType = StorageClassId.OPENCHECK,
                Objects = new List<ObjectAttributeObject>()
            };
            foreach (int checkid in GetCurrentOpenCheckIds(atgConnect)) // foreach open check
            {
                var objAttrObj = checkSessionStorage.BuildAttributeObject(checkid);   // Modified openItem
                memberEntries.LoadAttributes(checkid, objAttrObj.Elements);
                container.Objects.Add(objAttrObj);
            }
            // The container constructor stamps Created with the current local time.
            return new CarryoverContainer(container, dateTimeLastRun); // List of openItem Attributes for each check
        }

        /// <summary>
        /// Remove all checks that have already been processed as a carryover
        /// </summary>
        /// <param name="directory">
        /// Directory information on the carryover directory
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveProcessedCarryoverData(DirectoryInfo directory)
        {
            // Non-recursive. A failed delete is logged and the loop goes on, leaving that file for
            // a later pass.
            foreach (var file in directory.GetFiles("*._processed"))
            {
                if (file != null)
                {
                    try
                    {
                        logWriter.Write(LogSeverityLevel.Notification, "Deleting file {0}", file.FullName);
                        File.Delete(file.FullName);
                    }
                    catch (Exception ex)
                    {
                        logWriter.WriteException("File Delete Exception in RemoveProcessedCarryoverData", ex, "RemoveProcessedCarryoverData");
                    }
                }
            }
        }

        /// <summary>
        /// Process Carryover data from carryover file. 
        /// </summary>
        /// <param name="file"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessCarryoverDataFromFile(FileInfo file)
        {
            try
            {
                // Errors are caught per file, so one bad file does not stop the remaining files in
                // ProcessCarryover.
                ProcessCarryoverDataFromFileImpl(file);
            }
            catch (Exception ex)
            {
                logWriter.WriteException("ProcessCarryoverDataFromFile", ex, "ProcessCarryoverDataFromFile");
            }
        }

        /// <summary>
        /// Real Code
        /// </summary>
        /// <param name="file"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessCarryoverDataFromFileImpl(FileInfo file)
        {
            logWriter.Write(LogSeverityLevel.Notification, "Loading file {0}", file.FullName);
            var carryover = LoadSerializedCarryoverData(file.FullName);
            // A null carryover, from a missing or unreadable file, takes the else branch and logs
            // UNKNOWN as its date.
            if (CarryoverOccurredThisBusinessDay(carryover))
            {
                IAttributeStore attributeAccess = new AtgAttributeStore(atgConnect, logWriter);
                foreach (ObjectAttributeContainer objTypeAndAttr in carryover.ObjectTypes)
                {
                    // Only OPENCHECK containers that have an Objects list are restored; other
                    // object types are skipped.
                    if (objTypeAndAttr.ObjectType == StorageClassId.OPENCHECK && objTypeAndAttr.Objects != null)
                    {
                        LoadCarryoverData(attributeAccess, objTypeAndAttr);
                    }
                }
            }
            else
            {
                var creationTime = carryover == null ? "UNKNOWN" : carryover.DayOfBusiness.ToString("MM-dd-yy");
                logWriter.Write(LogSeverityLevel.Warning, "File {0} was created on business day {1}. Now is business day {2}." +
                                          "File is considered outdated and carryover will not be processed for this file. DateFormat = {3}",
                                          file.FullName, creationTime, dateTimeLastRun.ToString("MM-dd-yy"), "MM-dd-yy");
            }
            //Cleanup: Mark the file as 'done' or delete it 
            {
                // Runs whether or not data was restored, so outdated and unreadable files are
                // retired too. File.Copy without overwrite throws if a ._processed file of that
                // name already exists; the error is logged and the .carryover file stays for the
                // next pass.
                try
                {
                    logWriter.Write("Deleting file {0}", file.FullName);
                    // For example, BelmeRio{yyMMdd}.carryover becomes BelmeRio{yyMMdd}._processed.
                    string new_file_extension = Path.ChangeExtension(file.FullName, "_processed");
                    File.Copy(file.FullName, new_file_extension);
                    File.Delete(file.FullName);
                }
                catch (Exception ex)
                {
                    logWriter.WriteException("File Delete Exception in ProcessCarryoverData", ex, "ProcessCarryoverDataFromFileImpl");
                }
            }
        }

        /// <summary>
        /// Determine if the carryover belongs to the current business day
        /// or was created within 2 hours of the present time. 
        /// </summary>
        /// <param name="carryover">
        /// Container that has a creation date and business day attribute
        /// </param>
        /// <returns>
        /// True - carryover business day was less than 24 hours ago, or it was created within 2 hours.
        /// False - carryover is outside of these time constraints.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CarryoverOccurredThisBusinessDay(CarryoverContainer carryover)
        {
            bool occurred = false;
            if (carryover != null)
            {

                // Compares business dates. For example, data saved on business day Monday and read
                // on Tuesday gives 24 h and passes. Read on Wednesday, it gives 48 h and falls
                // through to the Created test, which passes only if the file was written under 2
                // hours before DateTime.Now. A DayOfBusiness later than dateTimeLastRun gives a
                // negative span and also passes.
                if ((dateTimeLastRun - carryover.DayOfBusiness).TotalHours < 24.1) // give 6 minutes flex time
                {
                    occurred = true;
                }
                else if ((DateTime.Now - carryover.Created).TotalHours < 2)
                {
                    occurred = true;
                }
            }
            return occurred;
        }

        /// <summary>
        /// Load serialized carryover data and deserialize the object
        /// </summary>
        /// <param name="filename">
        /// File where serialized carryover data was dumped to
        /// </param>
        /// <returns>
        /// object of type Carryover.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private CarryoverContainer LoadSerializedCarryoverData(string filename)
        {
            // A missing file and a read or parse failure both return null, which the caller treats
            // as outdated.
            if (!File.Exists(filename))
            {
                return null;
            }
            try
            {
                string json = File.ReadAllText(filename);
                return JsonConvert.DeserializeObject<CarryoverContainer>(json, new IsoDateTimeConverter());
            }
            catch (Exception ex)
            {
                logWriter.WriteException("LoadSerializedCarryoverData", ex, "LoadSerializedCarryoverData");
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadCarryoverData(IAttributeStore attributeAccess, ObjectAttributeContainer carryover)
        {
            // Terminal number as text, the value written into and compared against the claim
            // attribute.
            string slotIdString = slotIdNumber.ToString();
            foreach (var objects in carryover.Objects)
            {
                // Objects with null or empty Elements are skipped before any claim is made, so
                // they leave the check unclaimed.
                if (objects.Elements != null && objects.Elements.Count > 0)
                {
                    if (CheckCarryoverOccurred(attributeAccess, slotIdString, objects))
                    {
                        foreach (var element in objects.Elements)
                        {
                            // Each saved key/value pair is written to the check with the same id
                            // as in the file.
                            attributeAccess.SetObjectAttribute(StorageClassId.OPENCHECK, objects.Id, element.Key, element.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Claims a check by writing this terminal's number into the emn8EODCO attribute and
        /// reading it back. Returns true only when the attribute was empty and the read-back
        /// matches; if another terminal wrote first, the values differ. An attribute already set,
        /// even by this terminal in an earlier pass, gives false, and the stored value is logged.
        /// </summary>
        private bool CheckCarryoverOccurred(IAttributeStore attributeAccess, string slotIdString, ObjectAttributeObject objects)
        {
            string temp = attributeAccess.GetObjectAttribute(StorageClassId.OPENCHECK, objects.Id, "emn8EODCO");
            if (String.IsNullOrEmpty(temp))
            {
                //"read" the value on the check
                attributeAccess.SetObjectAttribute(StorageClassId.OPENCHECK, objects.Id, "emn8EODCO", slotIdString);
                temp = attributeAccess.GetObjectAttribute(StorageClassId.OPENCHECK, objects.Id, "emn8EODCO");
                if (slotIdString == temp)
                {
                    return true;
                }
            }
            logWriter.Write(LogSeverityLevel.Notification, "Check {0} was carried over by different terminal: {1}", objects.Id, temp);
            return false;
        }
        #endregion private functions
    }
}
