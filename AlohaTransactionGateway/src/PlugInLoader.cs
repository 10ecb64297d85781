using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SybeDorCommon;
using TelteBex;

namespace AlohaTransactionGateway
{
    /// <summary>
    /// One assembly from the PlugIns folder and whether the host loads it.
    /// </summary>
    public class PlugInAssembly
    {
        public string File { get; set; }
        public Assembly Assembly { get; set; }
        public bool Loaded { get; set; }
        public string Reason { get; set; }
        /// <summary>Its licence says the settings switch need not be on (IgnoreConfigSetting).</summary>
        public bool IgnoreConfigSetting { get; set; }
        public List<Type> Types { get; set; }
    }

    /// <summary>
    /// Decides which assemblies in the PlugIns folder are plug-ins and which of them are loaded.
    /// An assembly is a plug-in when it holds a SybeDorPlugInLicense class. Each licence gets its
    /// licence callback; the plug-in is loaded when a licence lets it (AlwaysLoad, or an active
    /// licence) and its settings let it (IgnoreConfigSetting, or one of its GetConfigNames
    /// switched on in the AtgPlugIns section).
    /// </summary>
    public class PlugInLoader
    {
        public const string PlugInSwitchesKey = "AtgPlugIns";

        private readonly Func<string, bool> m_SwitchedOn;
        private readonly Action<string> m_Log;

        /// <summary>
        /// switchedOn tells whether one plug-in name is switched on in the settings.
        /// </summary>
        public PlugInLoader(Func<string, bool> switchedOn, Action<string> log)
        {
            m_SwitchedOn = switchedOn;
            m_Log = log;
        }

        /// <summary>The host's switches: the AtgPlugIns section of the settings.</summary>
        public static Func<string, bool> SwitchesOf(AtgSetting settings)
        {
            AtgSetting switches = settings.GetSettingByKey(PlugInSwitchesKey);
            return name => switches != null && switches.GetBoolValue(name, false);
        }

        /// <summary>
        /// Whether any of the comma-separated names is switched on.
        /// </summary>
        public bool IsSwitchedOn(string names)
        {
            return names.Split(',').Any(name => m_SwitchedOn(name.Trim()));
        }

        public List<PlugInAssembly> LoadFolder(string folder)
        {
            List<PlugInAssembly> plugIns = new List<PlugInAssembly>();
            if (!Directory.Exists(folder))
            {
                m_Log("No PlugIns folder at " + folder);
                return plugIns;
            }
            foreach (string file in Directory.GetFiles(folder, "*.dll").OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                PlugInAssembly plugIn = Load(file);
                m_Log(string.Format("Plug-in {0}: {1}", Path.GetFileName(file), plugIn.Loaded ? "loaded" : "not loaded, " + plugIn.Reason));
                plugIns.Add(plugIn);
            }
            return plugIns;
        }

        public PlugInAssembly Load(string file)
        {
            PlugInAssembly plugIn = new PlugInAssembly { File = file, Types = new List<Type>() };
            try
            {
                plugIn.Assembly = Assembly.LoadFrom(file);
                plugIn.Types.AddRange(plugIn.Assembly.GetTypes());
            }
            catch (ReflectionTypeLoadException e)
            {
                plugIn.Types.AddRange(e.Types.Where(t => t != null));
                m_Log(string.Format("{0}: some types did not load ({1})", Path.GetFileName(file), e.LoaderExceptions.FirstOrDefault()?.Message));
            }
            catch (Exception e)
            {
                plugIn.Reason = "cannot be read: " + e.Message;
                return plugIn;
            }

            List<Type> licenceTypes = Implementing<SybeDorPlugInLicense>(plugIn.Types).ToList();
            if (licenceTypes.Count == 0)
            {
                plugIn.Reason = "no SybeDorPlugInLicense class";
                return plugIn;
            }

            bool licensed = false;
            bool configured = false;
            foreach (Type licenceType in licenceTypes)
            {
                SybeDorPlugInLicense licence = (SybeDorPlugInLicense)Activator.CreateInstance(licenceType, true);
                List<string> configNames = licence.GetConfigNames().ToList();
                HostLicense callback = new HostLicense(configNames);
                licence.SetLicenseReference(callback);
                m_Log(string.Format("Licence {0} [{1}]: {2}; AlwaysLoad={3}", licenceType.FullName, string.Join(",", configNames), callback, licence.AlwaysLoad));

                licensed |= licence.AlwaysLoad || callback.IsLicenseActive();
                plugIn.IgnoreConfigSetting |= licence.IgnoreConfigSetting;
                configured |= licence.IgnoreConfigSetting || configNames.Any(IsSwitchedOn);
            }

            if (!licensed)
            {
                plugIn.Reason = "not licensed";
            }
            else if (!configured)
            {
                plugIn.Reason = "switched off in " + PlugInSwitchesKey;
            }
            plugIn.Loaded = licensed && configured;
            return plugIn;
        }

        /// <summary>The classes of the plug-in that the host creates for the interface T.</summary>
        public static IEnumerable<Type> Implementing<T>(IEnumerable<Type> types)
        {
            return types.Where(t => t.IsClass && !t.IsAbstract && Is<T>(t));
        }

        /// <summary>False also for a class that cannot be loaded here (a WPF window's type under Mono).</summary>
        public static bool Is<T>(Type type)
        {
            try
            {
                return typeof(T).IsAssignableFrom(type);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }
    }
}
