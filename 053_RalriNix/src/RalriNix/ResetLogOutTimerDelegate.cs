/*
 * Declares a parameterless void delegate; as with any C# delegate, several handlers can be
 * combined.
 */
using System.CodeDom.Compiler;

namespace RalriNix;

public delegate void ResetLogOutTimerDelegate();
