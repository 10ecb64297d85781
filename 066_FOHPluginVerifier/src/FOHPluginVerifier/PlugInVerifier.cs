/*
 * Checks a plug-in assembly file in three stages, each run by its own kind of registered strategy:
 * checks on the file path before loading, checks on the loaded Assembly, and checks on an instance
 * of each exported concrete type that matches a registered base type. Strategies are added first.
 * Init then hands each one the log writer and blocks further additions, and VerifyPlugIn runs the
 * stages in order, stopping at the first stage that fails. The log writer is held in a static
 * property, so all instances share it. PluginVerifierManager wraps one verifier and calls Init
 * lazily before the first check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TelteBex;

namespace FOHPluginVerifier
{
    public class PlugInVerifier : MarshalByRefObject
    {
        private bool InitCalled;
        /// <summary>
        /// Maps a base type or interface to the strategies that want instances of it. A strategy
        /// that names several types sits in several lists, so Init and VerifyCompleted reach it
        /// once per list.
        /// </summary>
        private Dictionary<Type, List<IAssemblyTypeVerificationStrategy>> typeVerifiers 
            = new Dictionary<Type, List<IAssemblyTypeVerificationStrategy>>();
        private List<IBeforeLoadAssemblyVerificationStrategy> preLoadVerifiers 
            = new List<IBeforeLoadAssemblyVerificationStrategy>();
        private List<ILoadedAssemblyVerificationStrategy> postLoadVerifiers 
            = new List<ILoadedAssemblyVerificationStrategy>();
        private AtgSetting PlugInSettings { get; set; }
        /// <summary>
        /// Null until Init runs. VerifyPlugIn uses it without a null check before its try block, so
        /// Init must be called before VerifyPlugIn.
        /// </summary>
        public static ILogWriter DeboutObj { get; private set; }

        public PlugInVerifier()
        {
            PlugInSettings = AtgSettings.Instance.GetSettingByKey("AtgPlugIns");
        }

        public void AddVerifier(IBeforeLoadAssemblyVerificationStrategy verifier)
        {
            // The flag is set at the start of Init and never cleared, so every AddVerifier
            // overload throws once Init has been called.
            if (InitCalled)
                throw new Exception("Cannot add verifiers after init has been called.");
            preLoadVerifiers.Add(verifier);
        }

        public void AddVerifier(ILoadedAssemblyVerificationStrategy verifier)
        {
            if (InitCalled)
                throw new Exception("Cannot add verifiers after init has been called.");
            postLoadVerifiers.Add(verifier);
        }

        public void AddVerifier(IAssemblyTypeVerificationStrategy verifier)
        {
            if (InitCalled)
                throw new Exception("Cannot add verifiers after init has been called.");
            // Registers the same verifier under each type it names. An empty VerifyTypes registers
            // nothing, so such a verifier is never initialised or asked VerifyCompleted.
            foreach (Type type in verifier.VerifyTypes)
            {
                if (typeVerifiers.ContainsKey(type))
                    typeVerifiers[type].Add(verifier);
                else
                    typeVerifiers[type] = new List<IAssemblyTypeVerificationStrategy> { verifier };
            }
        }

        public void AddVerifier(Object o)
        {
            // The interfaces are tested in this order, so an object implementing more than one is
            // registered only under the first match. For example, an object that is both a type
            // strategy and a pre-load strategy becomes a type strategy only.
            if (o is IAssemblyTypeVerificationStrategy)
                AddVerifier(o as IAssemblyTypeVerificationStrategy);
            else if (o is IBeforeLoadAssemblyVerificationStrategy)
                AddVerifier(o as IBeforeLoadAssemblyVerificationStrategy);
            else if (o is ILoadedAssemblyVerificationStrategy)
                AddVerifier(o as ILoadedAssemblyVerificationStrategy);
            else
                throw new ArgumentException(
                    "Verifier Object does not implement IAssemblyTypeVerificationStrategy,"
                    + " IBeforeLoadAssemblyVerificationStrategy, or ILoadedAssemblyVerificationStrategy.");
        }

        public void CreateAndAddVerifier<T>()
            where T : new()
        {
            AddVerifier(new T());
        }

        public void Init(ILogWriter deboutObj)
        {
            // Set before any strategy's Init runs, so a strategy that throws during Init still
            // leaves adding blocked.
            InitCalled = true;
            DeboutObj = deboutObj;
            foreach (Type type in typeVerifiers.Keys)
            {
                foreach (IAssemblyTypeVerificationStrategy verifier in typeVerifiers[type])
                {
                    verifier.Init(deboutObj);        
                }
            }
            foreach (IBeforeLoadAssemblyVerificationStrategy strategy in preLoadVerifiers)
            {
                strategy.Init(deboutObj);
            }
            foreach (ILoadedAssemblyVerificationStrategy strategy in postLoadVerifiers)
            {
                strategy.Init(deboutObj);
            }
        }

        /// <summary>
        /// Returns the exported types, or an empty list for a null assembly. When some types fail
        /// to load, the non-null entries of the exception's Types array are used instead.
        /// </summary>
        private IList<Type> GetTypes(Assembly assm)
        {
            List<Type> verified = new List<Type>();
            if (assm != null)
            {
                try
                {
                    verified.AddRange(assm.GetExportedTypes());
                }
                catch (ReflectionTypeLoadException ex)
                {
                    DeboutLoadExceptions(ex, DeboutObj);
                    verified.Clear();
                    foreach (Type type in ex.Types)
                    {
                        if (type != null)
                        {
                            verified.Add(type);
                        }
                    }
                }
            }
            return verified;
        }

        private static void DeboutLoadExceptions(ReflectionTypeLoadException loadEx, ILogWriter deboutObj)
        {
            if (loadEx != null && null != deboutObj)
            {
                // Pairs Types[i] with LoaderExceptions[i] by position. An index that has an
                // exception logs it, and a loaded type with no matching exception is logged as
                // loaded.
                for (int i = 0; i < loadEx.Types.Length; ++i)
                {
                    Type type = loadEx.Types[i];
                    if (i < loadEx.LoaderExceptions.Length)
                    {
                        Exception ex = loadEx.LoaderExceptions[i];
                        if (ex != null)
                        {
                            if (null != deboutObj)
                                deboutObj.WriteException("\tLoaderException", ex, "DeboutLoadExceptions", 155);
                        }
                        else if (type != null && null != deboutObj)
                        {
                            deboutObj.Write("\tType {0} Loaded correctly", type.Name);
                        }
                    }
                    else if (type != null && null != deboutObj)
                    {
                        deboutObj.Write("\tType {0} Loaded correctly", type.Name);
                    }
                }
            }
        }


        private bool ArePreLoadStrategiesSatisfied(string assemblyFile)
        {
            DeboutObj.WriteFunctionStart("ArePreLoadStrategiesSatisfied", assemblyFile);
            bool verified = true;
            // Runs every strategy even after one fails, so each failure is logged. With no
            // strategies the result is true.
            foreach (IBeforeLoadAssemblyVerificationStrategy strategy in preLoadVerifiers)
            {
                bool isVerified = strategy.Verify(assemblyFile);
                if (!isVerified)
                    DeboutObj.Write(LogSeverityLevel.WARNING, "{0} failed verification", strategy.Name);
                verified &= isVerified;
            }
            DeboutObj.Write(LogSeverityLevel.DEBUG, "ArePreLoadStrategiesSatisfied returning {0}", verified);
            return verified;
        }

        private bool AreLoadedAssemblyStrategiesSatisfied(Assembly asm)
        {
            DeboutObj.WriteFunctionStart("AreLoadedAssemblyStrategiesSatisfied");
            bool verified = true;
            // Same rule as the pre-load check: every strategy runs, and the result is true only if
            // all pass or none are registered.
            foreach (ILoadedAssemblyVerificationStrategy strategy in postLoadVerifiers)
            {
                bool isVerified = strategy.Verify(asm);
                if (!isVerified)
                    DeboutObj.Write(LogSeverityLevel.WARNING, "{0} failed verification", strategy.Name);
                verified &= isVerified;
            }
            DeboutObj.Write(LogSeverityLevel.DEBUG, 
                "AreLoadedAssemblyStrategiesSatisfied returning {0}", verified);
            return verified;
        }

        /// <summary>
        /// Returns true only if all three stages pass and every type strategy reports completion.
        /// Any exception inside the try, including a failure to create a type instance, is logged
        /// and gives false. The finally logs the result on every path, including the early return
        /// after a failed load.
        /// </summary>
        public bool VerifyPlugIn(string assemblyFile)
        {
            DeboutObj.WriteFunctionStart("VerifyPlugIn", assemblyFile);
            bool verified = false;
            try
            {
                if (ArePreLoadStrategiesSatisfied(assemblyFile))
                {
                    Assembly loadedAssembly = null;
                    try
                    {
                        // Load exceptions are caught here, so a bad file gives false through the
                        // null test below instead of reaching the outer catch.
                        loadedAssembly = Assembly.LoadFrom(assemblyFile);
                    }
                    catch (ReflectionTypeLoadException reflExOnLoad)
                    {
                        DeboutObj.Write(LogSeverityLevel.ERROR, "Invalid DLL {0} in ATG plug in folder", assemblyFile);
                        DeboutObj.Write(LogSeverityLevel.ERROR, "Error on load{0}", reflExOnLoad.Message);
                        DeboutLoadExceptions(reflExOnLoad, DeboutObj);
                    }
                    catch (Exception exOnLoad)
                    {
                        if (null != DeboutObj)
                        {
                            DeboutObj.Write(LogSeverityLevel.ERROR, "Invalid DLL {0} in ATG plug in folder", assemblyFile);
                            DeboutObj.Write(LogSeverityLevel.ERROR, "Error on load{0}", exOnLoad.Message);
                        }
                    }
                    if (null == loadedAssembly)
                        return false;
                    if (null != DeboutObj)
                    {
                        DeboutObj.Write(LogSeverityLevel.DEBUG, ".....................................");
                        DeboutObj.Write(LogSeverityLevel.DEBUG, "Checking Plug In Assembly: {0}", assemblyFile);
                    }
                    if (AreLoadedAssemblyStrategiesSatisfied(loadedAssembly))
                    {
                        bool allTypeStrategiesSatisfied = true;
                        IList<Type> types = GetTypes(loadedAssembly);
                        DeboutObj.Write("Loaded {0} types in assembly {1}", types.Count, loadedAssembly);
                        foreach (Type type in types)
                        {
                            // One instance per type. It is created only when some key type
                            // matches a concrete, non-generic type (abstract classes, interfaces
                            // and open generics are skipped), then shared by every verifier under
                            // every matching key. Creation needs a public parameterless
                            // constructor, and a failure there ends the whole check as false
                            // through the outer catch.
                            Object instance = null;
                            foreach (Type verifyingType in typeVerifiers.Keys)
                            {
                                // For example, with the key IPlugin and a public class Foo :
                                // IPlugin, Foo is created once and handed to each IPlugin
                                // strategy. An abstract Foo, or a generic Foo<T>, is skipped.
                                if (verifyingType.IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters)
                                {
                                    // This is a type we want to check. Create an instance so we can peek inside.
                                    if (null == instance)
                                        instance = AppDomain.CurrentDomain.CreateInstanceFromAndUnwrap(assemblyFile, type.FullName);
                                    foreach (IAssemblyTypeVerificationStrategy verifier in typeVerifiers[verifyingType])
                                    {
                                        bool verifiedOnInstance = verifier.Verify(instance);
                                        if (!verifiedOnInstance)
                                            DeboutObj.Write(LogSeverityLevel.WARNING,
                                                "{0} failed verification", verifier.Name);
                                        else
                                            DeboutObj.Write("{0} passed verification on {1}", verifier.Name, type.Name);
                                        // Looping continues after a failure, so every strategy
                                        // sees every matching type and each failure is logged.
                                        allTypeStrategiesSatisfied &= verifiedOnInstance;
                                    }
                                }
                            }
                        }
                        bool allTypeVerifiersSatisfied = true;
                        // VerifyCompleted is asked of every type strategy even when no type
                        // matched its key, so a strategy can fail for never having seen a matching
                        // type.
                        foreach (List<IAssemblyTypeVerificationStrategy> strats in typeVerifiers.Values)
                        {
                            foreach (IAssemblyTypeVerificationStrategy strat in strats)
                            {
                                bool isVerified = strat.VerifyCompleted();
                                if (!isVerified)
                                    DeboutObj.Write(LogSeverityLevel.WARNING, "{0} was never verified", strat.Name);
                                allTypeVerifiersSatisfied &= isVerified;
                            }
                        }
                        verified = allTypeStrategiesSatisfied && allTypeVerifiersSatisfied;
                    }
                }
            }
            catch (Exception ex)
            {
                DeboutObj.WriteException("VerifyPlugin", ex, "VerifyPlugIn", 308);
                verified = false;
            }
            finally
            {
                DeboutObj.Write(LogSeverityLevel.DEBUG, "VerifyPlugIn returning {0}", verified);
            }
            return verified;
        }
    }

    public class PluginVerifierManager
    {
        private PlugInVerifier verifier;
        /// <summary>
        /// Tracks whether the inner verifier has been initialised, so Init runs exactly once, on
        /// the first Verify.
        /// </summary>
        private bool initCalled;
        private ILogWriter deboutObj;

        public PluginVerifierManager(ILogWriter _deboutObj)
        {
            verifier = new PlugInVerifier();
            deboutObj = _deboutObj;
        }

        public void AddVerifier(Object o)
        {
            verifier.AddVerifier(o);
        }

        /// <summary>
        /// Initialises on the first call. Any AddVerifier call after that point throws from the
        /// inner verifier.
        /// </summary>
        public bool Verify(string asmName)
        {
            if (!initCalled)
            {
                verifier.Init(deboutObj);
                initCalled = true;
            }
            return verifier.VerifyPlugIn(asmName);
        }
    }
}
