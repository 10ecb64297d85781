using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using TelteBex;

namespace FOHPluginVerifier
{
    /// <summary>
    /// /Signature: accepts only files that carry a strong-name public key. It reads the file's
    /// assembly name without loading it; a file that is no assembly fails.
    /// </summary>
    [Serializable]
    internal class SignatureVerifier : IBeforeLoadAssemblyVerificationStrategy
    {
        private ILogWriter _debout;

        public void Init(ILogWriter deboutObj)
        {
            _debout = deboutObj;
        }

        public bool Verify(string assemblyFile)
        {
            try
            {
                byte[] key = AssemblyName.GetAssemblyName(assemblyFile).GetPublicKey();
                return key != null && key.Length > 0;
            }
            catch (Exception ex)
            {
                _debout.WriteException("SignatureVerifier.Verify", ex);
                return false;
            }
        }

        public string Name
        {
            get { return "Signature Verifier"; }
        }
    }

    /// <summary>
    /// /Config=config.xml: accepts only the files the configuration lists, as
    /// &lt;PlugIn File="Name.dll" /&gt; elements anywhere in the file (names compared without case).
    /// </summary>
    [Serializable]
    internal class ConfigVerifier : IBeforeLoadAssemblyVerificationStrategy
    {
        private readonly string _configFile;
        private readonly List<string> _files = new List<string>();

        public ConfigVerifier(string configFile)
        {
            _configFile = configFile;
        }

        public void Init(ILogWriter deboutObj)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(_configFile);
            foreach (XmlElement plugIn in doc.GetElementsByTagName("PlugIn"))
                _files.Add(plugIn.GetAttribute("File").ToUpperInvariant());
            deboutObj.Write("{0} lists {1} plug-in files", _configFile, _files.Count);
        }

        public bool Verify(string assemblyFile)
        {
            return _files.Contains(Path.GetFileName(assemblyFile).ToUpperInvariant());
        }

        public string Name
        {
            get { return "Config Verifier"; }
        }
    }

    /// <summary>
    /// /Version=version.xml: a file listed as &lt;PlugIn File="Name.dll" MinPOSVersion="12.3" /&gt;
    /// is accepted only when the installed POS is at least that version; unlisted files pass.
    /// </summary>
    [Serializable]
    internal class POSVersionVerifier : IBeforeLoadAssemblyVerificationStrategy
    {
        private readonly string _versionFile;
        private readonly Dictionary<string, Version> _minVersions = new Dictionary<string, Version>();
        private ILogWriter _debout;

        public POSVersionVerifier(string versionFile)
        {
            _versionFile = versionFile;
        }

        public void Init(ILogWriter deboutObj)
        {
            _debout = deboutObj;
            XmlDocument doc = new XmlDocument();
            doc.Load(_versionFile);
            foreach (XmlElement plugIn in doc.GetElementsByTagName("PlugIn"))
                _minVersions[plugIn.GetAttribute("File").ToUpperInvariant()] = new Version(plugIn.GetAttribute("MinPOSVersion"));
        }

        public bool Verify(string assemblyFile)
        {
            Version minVersion;
            if (!_minVersions.TryGetValue(Path.GetFileName(assemblyFile).ToUpperInvariant(), out minVersion))
                return true;
            Version posVersion = AtgSettings.Instance.POSVersion;
            _debout.Write("{0} needs POS {1}, installed POS is {2}", assemblyFile, minVersion, posVersion);
            return posVersion >= minVersion;
        }

        public string Name
        {
            get { return "POS Version Verifier"; }
        }
    }

    /// <summary>
    /// /Location=n: n is the terminal the plug-ins are checked for; below 1 (the controller passes
    /// -2) it is the back office. An assembly marked TelteBex.AtgFohPlugInAssembly runs on
    /// terminals, any other on the back office, and it passes only where it is authorized.
    /// </summary>
    [Serializable]
    internal class LocationVerifier : ILoadedAssemblyVerificationStrategy
    {
        private readonly AuthorizedLocation _location;

        public LocationVerifier(string location)
        {
            _location = Int32.Parse(location) > 0 ? AuthorizedLocation.TERMINAL : AuthorizedLocation.BOH;
        }

        public void Init(ILogWriter deboutObj)
        {
        }

        public bool Verify(Assembly asm)
        {
            AuthorizedLocation authorized = new IsFOHPluginVerifier().Verify(asm)
                ? AuthorizedLocation.TERMINAL : AuthorizedLocation.BOH;
            return authorized == _location;
        }

        public string Name
        {
            get { return "Location Verifier"; }
        }
    }
}
