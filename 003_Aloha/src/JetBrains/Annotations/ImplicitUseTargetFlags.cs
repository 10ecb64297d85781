using System;

namespace JetBrains.Annotations
{
	/// <summary>
	/// Specify what member of method with <see cref="MeansImplicitUseAttribute"/> considered used.
	/// </summary>
	[Flags]
	public enum ImplicitUseTargetFlags
	{
		/// <summary>
		/// Default covers only the marked entity itself, value 1.
		/// </summary>
		Default = Itself,
		Itself = 1,
		/// <summary>Mean that members of mareked method or type implicitly used.</summary>
		Members = 2,
		/// <summary>
		/// Itself | Members gives 3.
		/// </summary>
		WithMembers = Itself | Members
	}
}
