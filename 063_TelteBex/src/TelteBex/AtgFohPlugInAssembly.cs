using System;

namespace TelteBex
{
/// <summary>
/// Marks a plug-in assembly that runs in the POS front of house: only assemblies carrying it
/// themselves go into the terminals' plug-in list (ATGFOHPL.ins).
/// </summary>
[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
public sealed class AtgFohPlugInAssembly : Attribute
{
}
}
