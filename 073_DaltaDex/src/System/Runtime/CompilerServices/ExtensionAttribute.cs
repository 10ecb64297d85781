namespace System.Runtime.CompilerServices
{
	using System;

	/// <summary>
	///   Marks a method in an assembly as an extension.
	/// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Method | AttributeTargets.Class)]
    sealed class ExtensionAttribute : Attribute {}
}
