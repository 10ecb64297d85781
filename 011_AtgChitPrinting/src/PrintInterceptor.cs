using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using AlohaFOHLib;
using InterceptPrinting;
using System.Collections.Generic;
using TelteBex;

namespace AtgChitPrinting
{
    /// <summary>
    /// Class for Intercepting Chit Printing. This class implements the IInterceptAlohaPrinting
    /// COM interface from AlohaFOHLib.Atg assembly.
    /// </summary>
    [Guid("543059DC-67B7-4112-A6D2-D02835F61451")]
    public class PrintInterceptor : IInterceptAlohaPrinting2, IInterceptAlohaPrinting, IInterceptPrintLicense
    {
        private Dictionary<PrinterChitType, bool> m_PrintSuppressionConfiguration;

        /// <summary>
        /// PrintInterceptor constructor initializes the print intercept configuration.
        /// </summary>
        public PrintInterceptor()
        {
            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Debout.Write(".....................................");
            Debout.Write("AtgChitPrinting {0} is created...", version);
            Debout.Write(".....................................");

            // Throwing from the constructor makes object creation fail, which keeps the plug-in
            // from loading when the feature is off.
            if (!AtgSettings.Instance.GetSettingByKey("AtgPlugIns").GetBoolValue("AtgChitPrinting", false))
            {
                Debout.Write("Cannot load AtgChitPrinting : AtgChitPrinting is turned off in AtgPlugIns configuration");
                throw new Exception("Client Cannot Load because feature is turned off in configuration file");
            }

            InitializePrintSuppressionConfiguration();
        }


        /// <summary>
        /// Build the configuration Dictionary for whether or not to suppress chits being printed by certain printers.
        /// </summary>
        private void InitializePrintSuppressionConfiguration()
        {
            m_PrintSuppressionConfiguration = new Dictionary<PrinterChitType, bool>();

            //We presently only support chit suppression if the aloha.ini setting is "Expediter" : "Both"
            if (!AtgSettings.Instance.AlohaIniSettings.GetBoolValue("CHITBOTH", false))
            {
                Debout.Write("Will not suppress any chits as the Store Setting level chit type setting is not set to \"Both\"");
                return; //Leave the configuration dictionary empty
            }

            //We presently only support chit suppression up to version 12
            if (AtgSettings.Instance.POSVersion.Major > 12)
            {
                Debout.Write("Will not suppress any chits due to unsupported POS version");
                return; //Leave the configuration dictionary empty
            }

            //If we reached this point then we will consult the CHITOVERRIDE configurations
            var chitOverrideConfiguration = ReadOverrideConfiguration();
            PrinterChitType printerChitType;
            foreach (var kvp in chitOverrideConfiguration)
            {
                // PrinterChitType is a struct, so each Add and index below stores a copy; reusing
                // one local across iterations does not alias earlier keys.
                printerChitType.PrinterId = kvp.Key;
                foreach (EnumChitType chitType in Enum.GetValues(typeof(EnumChitType)))
                {
                    printerChitType.ChitType = chitType;
                    //By default, we only support the suppression of Kitchen and Bar chits
                    m_PrintSuppressionConfiguration.Add(printerChitType, chitType == EnumChitType.KitchenChit || chitType == EnumChitType.BarChit);
                }

                foreach (var chitType in kvp.Value)
                {
                    printerChitType.ChitType = chitType;
                    // An override clears suppression for that printer and type. A printer listed
                    // only under the kitchen override still has bar chits suppressed.
                    m_PrintSuppressionConfiguration[printerChitType] = false;
                }
            }
        }

        private Dictionary<int, List<EnumChitType>> ReadOverrideConfiguration()
        {
            var result = new Dictionary<int, List<EnumChitType>>();

            int expediterPrinterId = AtgSettings.Instance.AlohaIniSettings.GetIntValue("EXPEDITER", 0);

            var chitTypes = new[] { EnumChitType.KitchenChit, EnumChitType.BarChit };
            foreach (var chitType in chitTypes)
            {
                // This gives keys like "OVERRIDECHITKitchenChit", so renaming enum members changes
                // which setting is read.
                var keySuffix = "OVERRIDECHIT" + chitType.ToString();

                //  Retrieve comma delimited list of printers that override this chit type
                var PrinterIds = AtgSettings.Instance.AlohaIniSettings.GetStringValue(keySuffix, "");
                // Empty entries are removed, so an unset setting or a stray comma yields no
                // printer IDs.
                var printerIdStrList = PrinterIds.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);


                foreach (var printerIdStr in printerIdStrList)
                {
                    int printerId;
                    // Entries that are not positive integers, or that match the expediter printer,
                    // are dropped, so the expediter never gets suppression entries.
                    if (int.TryParse(printerIdStr, out printerId) && printerId > 0 && printerId != expediterPrinterId)
                    {
                        List<EnumChitType> chitTypeList;
                        if (!result.TryGetValue(printerId, out chitTypeList))
                        {
                            chitTypeList = new List<EnumChitType>();
                            result.Add(printerId, chitTypeList);
                        }
                        // A printer listed twice for the same chit type gets that type twice; the
                        // later loop only sets false again, so duplicates are harmless.
                        chitTypeList.Add(chitType);
                    }
                }
            }
            return result;
        }

        public string GetLicInfo()
        {
            return "LICENSE-INFO-PLACEHOLDER";
        }

        /// <summary>
        /// Registration Function. Is called when this class is registered as a COM object.
        /// </summary>
        /// <param name="regKey"></param>
        [ComRegisterFunction]
        static void Reg(string regKey)
        {
            RegistryKey regKeySoftware = Registry.ClassesRoot;
            // The COM registration key begins with "HKEY_CLASSES_ROOT\", which is 18 characters
            // long; the rest is the path under ClassesRoot.
            var pluginRegKey = regKey.Substring(18); //Remove text "HKEY_CLASSES_ROOT\"
            // Adding this component category subkey is the registration step the POS needs to find
            // the plug-in; Unreg removes the same path.
            regKeySoftware.CreateSubKey(pluginRegKey + "\\Implemented Categories\\{D0579B21-8915-4851-B99F-798F51E2A3BB}");
            Console.WriteLine("AtgChitPrinting.PrintInterceptor - Registration called...");
        }

        /// <summary>
        /// UnRegistration Function.
        /// </summary>
        /// <param name="regKey">Register Key to Unregister</param>
        [ComUnregisterFunction]
        static void Unreg(string regKey)
        {
            try
            {
                //Get rid of Plugin GUID library key
                RegistryKey regKeySoftware = Registry.ClassesRoot;
                var pluginRegKey = regKey.Substring(18); //Remove text "HKEY_CLASSES_ROOT\"
                // DeleteSubKey throws if the key is missing; the empty catch lets unregistration
                // finish anyway.
                regKeySoftware.DeleteSubKey(pluginRegKey + "\\Implemented Categories\\{D0579B21-8915-4851-B99F-798F51E2A3BB}");
                Console.WriteLine("AtgChitPrinting.PrintInterceptor - UnRegistration called...");
            }
            catch (Exception){}
        }

        /// <summary>
        /// Get the deBOUT logwriter for this plugin
        /// </summary>
        public static ILogWriter Debout
        {
            get
            {
                // Lazily created and shared by all instances; the null check is not locked, so two
                // threads racing here could each create a writer.
                if (m_Debout == null)
                {
                    m_Debout = DeboutWriter.ProvideLogWriter(@"AtgChitPrinting.PrintInterceptor", "DEBOUT.AtgChitPrinting");
                }
                return m_Debout;
            }
        }
        private static ILogWriter m_Debout = null;

        #region Implementation of IInterceptAlohaPrinting

        public void PrePrint(DOCTYPES documentType, string xmlPrintStream)
        {
        }

        public string PrintXML(int fohDocumentType, string xmlIn)
        {
            PrinterChitType printData = default(PrinterChitType);

            Debout.Write("Handling PrintXMLEvent for terminal {0}", AtgSettings.Instance.TermNum);

            try
            {
                string errorString;
                var myPrintObj = new XmlPrinterDataWrapper(xmlIn);

                // A parse error is checked before reading any element, and the chit then prints
                // unchanged.
                if ((errorString = myPrintObj.GetLastError()) != null)
                {
                    Debout.Write(LogSeverityLevel.critical, errorString);
                    return xmlIn;
                }

                //  These invocations are dependent upon last error.   If it returns an error
                //      it returns false and sets the output value to 0.
                int documentType, partCount;
                // The calls short-circuit, so a failure in one leaves the later out values unset;
                // each of them returns false here, which makes the handler log and print the chit
                // unchanged.
                if (!myPrintObj.GetDocumentType(out documentType) || !myPrintObj.GetPrinterId(out printData.PrinterId) || !myPrintObj.GetChitType(out printData.ChitType) || !myPrintObj.GetPartCount(out partCount))
                {
                    errorString = myPrintObj.GetLastError();
                    Debout.Write(LogSeverityLevel.critical, errorString ?? "Could not get necessary data from the print XML");
                    return xmlIn;
                }

                // The FOH document type and the DOCTYPE element in the XML must both mark a chit;
                // anything else is returned unchanged so it prints as normal.
                if (fohDocumentType != (int)DOCTYPES.denCHIT || documentType != (int)DOCTYPES.denCHIT)     // Not a chit
                {
                    Debout.Write(LogSeverityLevel.info, "Got a document that is not a chit");
                    return xmlIn;
                }

                //  Before Aloha version 13, Chit type did not play well with receipts.  Typically they would always
                //      be classified as Kitchen chits and never as receipts.
                //  As such, it becomes necessary to use the part count to make a determination as to whether the "Chit" is being
                //      printed as a receipt or a chit.
                if (printData.ChitType == EnumChitType.KitchenChit || printData.ChitType == EnumChitType.Receipt)
                {
                    // A nonzero part count is read as a receipt, otherwise a kitchen chit; a
                    // receipt is never in the suppression map as true, so receipts always print.
                    printData.ChitType = partCount > 0 ? EnumChitType.Receipt : EnumChitType.KitchenChit;
                }

                //  Is this chit type part of the list of chits we want to suppress from this printer?
                bool shouldBeSuppressed;
                // A printer/chit-type pair missing from the map prints as normal, so an empty map
                // suppresses nothing.
                if (m_PrintSuppressionConfiguration.TryGetValue(printData, out shouldBeSuppressed) && shouldBeSuppressed)
                {
                    // Returning null stops this chit from printing; every other path returns the
                    // input XML unchanged, so the chit prints.
                    return null; // Don't print the chit
                }

            }
            catch (Exception ex)
            {
                // Any exception while reading the XML is logged and the chit is still printed,
                // since execution falls through to return the input.
                Debout.WriteException(@"PrintInterceptor.PrintXML()", ex, "PrintXML", 219);
            }
            return xmlIn;
        }

        public void PostPrint(DOCTYPES documentType, string xmlPrintStream)
        {

        }

        #endregion

        #region IInterceptAlohaPrinting2 Members

        /// <summary>
        /// Subscribes only to chit documents, which matches the chit-only check in PrintXML.
        /// </summary>
        public DOCTYPES[] GetSubscribeOptions()
        {
            DOCTYPES[] retObj = new DOCTYPES[1];
            retObj[0] = DOCTYPES.denCHIT;
            return retObj;
        }

        public NOTIFY_OPTIONS[] GetNotifyOptions()
        {
            NOTIFY_OPTIONS[] retObj = new NOTIFY_OPTIONS[1];
            retObj[0] = NOTIFY_OPTIONS.denPrintChit;
            return retObj;
        }

        #endregion
    }

    internal class XmlPrinterDataWrapper
    {
        readonly XmlPrinterData m_XmlPrinterData;

        public XmlPrinterDataWrapper(string xmlString)
        {
            m_XmlPrinterData = new XmlPrinterData(xmlString);
        }

        public bool GetDocumentType(out int documentType)
        {
            // Each getter reports success only if the wrapped data has no error and the element is
            // present; otherwise the out value is zero (KitchenChit for chit type).
            var dataElement = (DOCTYPE)m_XmlPrinterData.PrintObject.FindElement(typeof(DOCTYPE));
            if (GetLastError() == null && dataElement != null)
            {
                documentType = dataElement.Value;
                return true;
            }
            documentType = 0;
            return false;
        }
        public bool GetPrinterId(out int printerId)
        {
            var dataElement = (PRINTER)m_XmlPrinterData.PrintObject.FindElement(typeof(PRINTER));
            if (GetLastError() == null && dataElement != null)
            {
                printerId = dataElement.Value;
                return true;
            }
            printerId = 0;
            return false;
        }

        public bool GetPartCount(out int partCount)
        {
            var dataElement = (PARTCOUNT)m_XmlPrinterData.PrintObject.FindElement(typeof(PARTCOUNT));
            if (GetLastError() == null && dataElement != null)
            {
                partCount = dataElement.Value;
                return true;
            }
            partCount = 0;
            return false;
        }
        public bool GetChitType(out EnumChitType chitType)
        {
            var dataElement = (CHITTYPE)m_XmlPrinterData.PrintObject.FindElement(typeof(CHITTYPE));
            if (GetLastError() == null && dataElement != null)
            {
                chitType = dataElement.Value;
                return true;
            }
            chitType = EnumChitType.KitchenChit;
            return false;
        }


        public string GetLastError()
        {
            return XmlPrinterData.GetLastError(m_XmlPrinterData);
        }
    }

    /// <summary>
    /// Used as a dictionary key, so equality is the default struct equality over both fields.
    /// </summary>
    internal struct PrinterChitType
    {
        public int PrinterId;
        public EnumChitType ChitType;
    }
}
