/*
 * Saves the extension data of open checks to an XML file at end of day, then restores that data
 * onto checks when the connection becomes ready again. ProcessEndOfDay gathers each open check's
 * key-value pairs from GivexStorage into a CarryoverContainer and writes it to a file named after
 * the business day. ProcessCarryover first deletes files already marked processed. It then loads
 * each *.carryover file and checks it against the business day. For each check it can claim
 * through the "givexEODCO" attribute, it writes the attributes back. The enabled flag, directory,
 * terminal number and business day are read once in the constructor and used by both paths.
 */
namespace Carryover
{
    using System;
    using System.IO;
    using System.Xml.Serialization;
    using Zallenix.Loyalty.Givex;
    using Zallenix.Loyalty.Givex.Connect;
    using TelteBex;
    using AtgConnect;
    using ConnectionState;
    using KeypadScreen;
    using Storage;

    internal class CarryoverProcessor : ProcessHooks.IProcessLifecycle
    {
        private IConnectionStatus zallenixConnect;
        private ILogWriter logWriter;
        private bool carryoverEnabled;
        /// <summary>
        /// Read once in the constructor, this day names the written file and is the reference for
        /// IsCarryoverCurrent, so a processor that outlives a business-day change keeps using the
        /// old day.
        /// </summary>
        private DateTime dayOfBusiness;
        private string carryoverDataFilePath;
        private int terminalNumber;

        public CarryoverProcessor(IConnectionStatus zallenixConnect, IKeypadScreen settings, ILogWriter logWriter)
        {
            // Arguments are checked in the order zallenixConnect, logWriter, settings, and the
            // first null one found is the one reported.
            if (zallenixConnect == null)
            {
                throw new ArgumentNullException("zallenixConnect");
            }
            else if (logWriter == null)
            {
                throw new ArgumentNullException("logWriter");
            }
            else if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            this.zallenixConnect = zallenixConnect;
            this.logWriter = logWriter;
            carryoverEnabled = settings.IsCarryoverEnabled();
            carryoverDataFilePath = settings.GetCarryoverPath();
            terminalNumber = settings.GetTerminalNumber();
            dayOfBusiness = settings.GetDateOfBusiness();

            // Each transition to ready reruns ProcessCarryover, so restoring may run many times a
            // day; claimed checks and renamed files keep reruns from applying data twice.
            zallenixConnect.ReadyStateChanged += new ReadyStateChangedDel(OnReadyStateChanged);
        }

        public void ProcessEndOfDay()
        {
            // When disconnected or disabled nothing is written and nothing is logged.
            if (!zallenixConnect.IsConnected() || !this.carryoverEnabled)
            {
                return; 
            }

            try
            {
                var serializer = new XmlSerializer(typeof(CarryoverContainer));

                // The name depends only on the business day, so a second end-of-day run on the
                // same day replaces the earlier file, because File.CreateText overwrites.
                var filePath = Path.Combine(GetCarryoverDirectory(), GetCarryoverFileName());

                // The container is built before the file is opened, so a failure while reading
                // checks leaves any earlier file for this day untouched.
                var container = CreateCarryoverContainer();
                using (StreamWriter writer = File.CreateText(filePath))
                {                
                   serializer.Serialize(writer, container);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the caller gets no sign that the file
                // was not written.
                logWriter.WriteException("ProcessEndOfDay", ex, "ProcessEndOfDay", 82);
            }
        }
        
        public void ProcessCarryover()
        {
            if (this.carryoverEnabled)
            {
                // Carryover is skipped while disconnected, because claiming and writing attributes
                // both go through the workstation.
                if (!this.zallenixConnect.IsConnected() || !this.carryoverEnabled)
                {
                    return;
                }

                try
                {
                    this.logWriter.WriteFunctionStart("ProcessCarryover");

                    var directoryPath = GetCarryoverDirectory();

                    var dirInfo = new DirectoryInfo(directoryPath);

                    // Files retired in an earlier pass are deleted here, which also frees the
                    // "._processed" names that File.Copy later in this pass must create.
                    RemoveProcessedCarryoverData(dirInfo);

                    var files = dirInfo.GetFiles("*.carryover");
                    foreach (var item in files)
                    {
                        // Each file is handled inside its own try, so one unreadable file does not
                        // stop the rest.
                        ProcessCarryoverDataFromFile(item);
                    }

                    this.logWriter.WriteFunctionEnd("ProcessCarryover");
                }
                catch (Exception ex)
                {
                    this.logWriter.WriteException("ProcessCarryover", ex, "ProcessCarryover", 109);
                }
            }
        }

        private void OnReadyStateChanged(ReadyStateChangedArgs args)
        {
            // Only a change to ready starts carryover; a change to not-ready is ignored.
            if (args.NewState)
            {
                this.ProcessCarryover();
            }
        }
        
        private string GetCarryoverDirectory()
        {
            string directoryPath = carryoverDataFilePath;
            // The directory is created on demand, so both writing and reading work on a first run;
            // a bad path throws here and is caught by the caller's try.
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            return directoryPath;
        }

        private string GetCarryoverFileName()
        {
            // For example, business day March 5, 2024 yields "LorviTo240305.carryover".
            var dateText = dayOfBusiness.ToString("yyMMdd");
            var fileName = string.Format("LorviTo{0}.carryover", dateText);
            return fileName;
        }

        private CarryoverContainer CreateCarryoverContainer()
        {
            var storage = new GivexStorage(this.zallenixConnect.GetWorkstation(), logWriter);
            var attributeContainer = new ObjectAttributeContainer();
            attributeContainer.ObjectType = StorageObject.Check;
            attributeContainer.Objects = new System.Collections.Generic.List<ObjectAttributeObject>();

            var checkIds = this.zallenixConnect.GetWorkstation().GetOpenCheckIds();
            foreach (var id in checkIds)
            {
                var checkObject = new ObjectAttributeObject();
                checkObject.Id = id;
                checkObject.Elements = new System.Collections.Generic.List<ObjectAttributeElement>();

                // Every key-value pair stored for the check becomes one element, keeping the
                // stored key and value unchanged.
                var attributes = storage.GetExtensionData(id);
                foreach (var item in attributes)
                {
                    var element = new ObjectAttributeElement(item.Key, item.Value);
                    checkObject.Elements.Add(element);
                }

                // Checks with no stored attributes are left out of the file.
                if (checkObject.Elements.Count > 0)
                {
                    attributeContainer.Objects.Add(checkObject);
                }
            }

            // Created is stamped with the current time by the default constructor, while
            // DayOfBusiness is set to the business day from settings.
            var container = new CarryoverContainer(attributeContainer, this.dayOfBusiness);

            return container;
        }

        private void RemoveProcessedCarryoverData(DirectoryInfo directory)
        {
            // This pattern matches the names that Path.ChangeExtension produces in
            // ProcessCarryoverDataFromFileImpl, such as "LorviTo240305._processed".
            var files = directory.GetFiles("*._processed");
            foreach (var file in files)
            {
                if (file != null)
                {
                    try
                    {
                        this.logWriter.Write(LogSeverityLevel.Debug, "Deleting file {0}", file.FullName);
                        // A file that cannot be deleted is logged and skipped, and deletion is
                        // attempted again on the next pass.
                        File.Delete(file.FullName);
                    }
                    catch (Exception ex)
                    {
                        this.logWriter.WriteException(
                            "File Delete Exception in RemoveProcessedCarryoverData", ex, "RemoveProcessedCarryoverData", 186);
                    }
                }
            }
        }

        private void ProcessCarryoverDataFromFile(FileInfo file)
        {
            try
            {
                this.ProcessCarryoverDataFromFileImpl(file);
            }
            catch (Exception ex)
            {
                this.logWriter.WriteException("ProcessCarryoverDataFromFile", ex, "ProcessCarryoverDataFromFile", 200);
            }
        }
        
        private void ProcessCarryoverDataFromFileImpl(FileInfo file)
        {
            this.logWriter.Write(LogSeverityLevel.Debug, "Loading file {0}", file.FullName);
            // This is null when the file is gone or cannot be parsed, and a null container falls
            // into the outdated branch, which logs "UNKNOWN" as the file day.
            var container = LoadSerializedCarryoverData(file.FullName);
            if (IsCarryoverCurrent(container))
            {
                foreach (var item in container.ObjectTypes)
                {
                    // Only check data is applied; containers for any other object type are passed
                    // over.
                    if (item.ObjectType == StorageObject.Check)
                    {
                        if (item.Objects != null)
                        {
                            ApplyCarryoverData(item);
                        }
                    }
                }
            }
            else
            {
                var fileDay = container != null ? container.DayOfBusiness.ToString("MM-dd-yy") : "UNKNOWN";
                var currentDay = dayOfBusiness.ToString("MM-dd-yy");
                this.logWriter.Write(
                    LogSeverityLevel.Warn,
                    "File {0} was created on business day {1}. Now is business day {2}." + 
                    "File is considered outdated and carryover will not be processed for this file. DateFormat = {3}",                        
                    file.FullName,
                    fileDay,
                    currentDay,
                    "MM-dd-yy");
            }

            // The file is retired whether its data was applied, outdated or unreadable, so it is
            // not loaded again on later ready transitions.
            try
            {
                this.logWriter.Write("Deleting file {0}", file.FullName);
                // For example, "LorviTo240305.carryover" becomes "LorviTo240305._processed",
                // because a period is added before an extension given without one.
                var processedPath = Path.ChangeExtension(file.FullName, "_processed");
                File.Copy(file.FullName, processedPath);                    
                File.Delete(file.FullName);
            }
            catch (Exception ex)
            {
                this.logWriter.WriteException(
                    "File Delete Exception in ProcessCarryoverData", ex, "ProcessCarryoverDataFromFileImpl", 239);
            }
        }

        private bool IsCarryoverCurrent(CarryoverContainer container)
        {
            if (container != null)
            {
                var fileDayOfBusiness = container.DayOfBusiness;
                // Example: file day Mar 5 and current day Mar 6 gives 24 hours, which is under
                // 24.1, so the file counts as current. Mar 7 gives 48 hours and falls through to
                // the age check. A file day later than the current day gives a negative difference
                // and also passes.
                var dayDifference = this.dayOfBusiness - fileDayOfBusiness;
                var maxDayHours = 24;
                var isSameDay = (dayDifference.TotalHours < maxDayHours + .1);
                if (!isSameDay)
                {
                    var created = container.Created;
                    var now = System.DateTime.Now;

                    // Fallback for an older business day: a file whose Created time is under 2
                    // hours old is still accepted. For example, created at 22:30 and checked at
                    // 23:45 gives an age of 1.25 hours, which passes.
                    var age = now - created;
                    var ageHours = age.TotalHours;
                    var maxAgeHours = 2f;
                    var isRecent = ageHours < maxAgeHours;
                    return isRecent;
                }

                return true;
            }

            return false;
        }

        private CarryoverContainer LoadSerializedCarryoverData(string filePath)
        {
            // A missing file returns null without logging, unlike a parse failure.
            if (!File.Exists(filePath))
            {
                return null;
            }

            try
            {
                var serializer = new XmlSerializer(typeof(CarryoverContainer));

                using (StreamReader reader = File.OpenText(filePath))
                {
                    var deserialized = serializer.Deserialize(reader);
                    var container = deserialized as CarryoverContainer;
                    return container;
                }
            }
            catch (Exception ex)
            {
                // A parse failure is logged and returns null, so the caller treats the file as
                // outdated and retires it.
                this.logWriter.WriteException("LoadSerializedCarryoverData", ex, "LoadSerializedCarryoverData", 273);
                return null;
            }
        }

        private void ApplyCarryoverData(ObjectAttributeContainer container)
        {
            // The terminal number, as text, is the value written to claim a check.
            var terminal = this.terminalNumber.ToString();
            foreach (var item in container.Objects)
            {
                // Objects with no elements are skipped before a claim is attempted, so they never
                // mark a check as carried over.
                if (item.Elements != null && item.Elements.Count > 0)
                {
                    if (TryClaimCheck(terminal, item))
                    {
                        foreach (var element in item.Elements)
                        {
                            // Attributes go onto the check id recorded in the file, one
                            // SetCheckAttribute call per element.
                            this.zallenixConnect.GetWorkstation().SetCheckAttribute(item.Id, element.Key, element.Value);
                        }
                    }
                }
            }
        }

        private bool TryClaimCheck(string terminal, ObjectAttributeObject checkObject)
        {
            var workstation = this.zallenixConnect.GetWorkstation();
            // "givexEODCO" holds the terminal that carried this check over; an empty or null value
            // means it is unclaimed.
            var carriedOverBy = workstation.GetCheckAttribute(checkObject.Id, "givexEODCO");
            if (string.IsNullOrEmpty(carriedOverBy))
            {
                // The claim is written and then read back, and it counts only if the stored value
                // equals this terminal's number. If another value was stored in between, the
                // read-back differs and the claim is refused.
                workstation.SetCheckAttribute(checkObject.Id, "givexEODCO", terminal);

                carriedOverBy = workstation.GetCheckAttribute(checkObject.Id, "givexEODCO");
                if (terminal == carriedOverBy)
                {
                    return true;
                }
            }

            // Reached for any check that already has a claimer, including this same terminal on an
            // earlier pass. Returning false there is what stops a rerun from writing the
            // attributes again.
            this.logWriter.Write(
                LogSeverityLevel.Debug,
                "Check {0} was carried over by different terminal: {1}",
                checkObject.Id,
                carriedOverBy);
            return false;
        }
    }
}
