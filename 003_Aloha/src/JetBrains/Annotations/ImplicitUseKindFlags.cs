using System;

namespace JetBrains.Annotations
{
	/// <summary>
	/// Specify what is considered to be used implicitly when marking
	/// type or method with <see cref="MeansImplicitUseAttribute"/>.
	/// </summary>
	[Flags]
	public enum ImplicitUseKindFlags
	{
		/// <summary>
		/// Default combines Access, Assign and fixed-signature instantiation, giving 1 + 2 + 4 = 7.
		/// </summary>
		Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
		/// <summary>Only entity marked with attribute considered used</summary>
		Access = 1,
		/// <summary>Indicates implicit assignment to a member</summary>
		Assign = 2,
		/// <summary>
		/// Indicates implicit initialization of a type with fixed constructor signature.
		/// That ,means that runtime constructs instances of this type.
		/// </summary>
		InstantiatedWithFixedConstructorSignature = 4,
		/// <summary>
		/// Indicates implicit initialization of a type.
		/// That ,means that runtime constructs instances of this type.
		/// </summary>
		InstantiatedNoFixedConstructorSignature = 8,
	}
}
