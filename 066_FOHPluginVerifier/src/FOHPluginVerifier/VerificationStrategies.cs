using System;
using System.Collections.Generic;
using System.Reflection;
using TelteBex;

namespace FOHPluginVerifier
{
    /// <summary>
    /// Checks a plug-in file by its path alone, before it is loaded.
    /// </summary>
    public interface IBeforeLoadAssemblyVerificationStrategy
    {
        void Init(ILogWriter deboutObj);
        bool Verify(string assemblyFile);
        string Name { get; }
    }

    /// <summary>
    /// Checks a plug-in assembly once it is loaded.
    /// </summary>
    public interface ILoadedAssemblyVerificationStrategy
    {
        void Init(ILogWriter deboutObj);
        bool Verify(Assembly asm);
        string Name { get; }
    }

    /// <summary>
    /// Checks an instance of each plug-in type assignable to one of VerifyTypes. VerifyCompleted
    /// is asked after all types, so a verifier can fail a plug-in that lacked what it looks for.
    /// </summary>
    public interface IAssemblyTypeVerificationStrategy
    {
        IEnumerable<Type> VerifyTypes { get; }
        void Init(ILogWriter deboutObj);
        bool Verify(Object instance);
        bool VerifyCompleted();
        string Name { get; }
    }
}
