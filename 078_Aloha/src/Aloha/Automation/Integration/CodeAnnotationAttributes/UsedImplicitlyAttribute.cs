using System;

namespace Aloha.Automation.Integration.CodeAnnotationAttributes
{
    /// <summary>
    /// Indicates that marked symbol is used implicitly
    /// (e.g. via reflection, in external library), so it should
    /// be highlighted as usage.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
        /// <summary>
        /// Initializes with <see cref="ImplicitUseTargetFlags.Default"/>,
        /// <see cref="ImplicitUseKindFlags.Default"/>.
        /// </summary>
        [UsedImplicitly]
        public UsedImplicitlyAttribute() : this(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.Default)
        {
        }

        /// <summary>
        /// Initializes with specified flags.
        /// </summary>
        [UsedImplicitly]
        public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags, ImplicitUseTargetFlags targetFlags)
        {
            // The other constructors all chain here, so any flag not passed in ends up as its
            // Default value.
            UseKindFlags = useKindFlags;
            TargetFlags = targetFlags;
        }

        /// <summary>
        /// Initializes with <see cref="ImplicitUseTargetFlags.Default"/>,
        /// </summary>
        [UsedImplicitly]
        public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags) : this(useKindFlags, ImplicitUseTargetFlags.Default)
        {
        }

        /// <summary>
        /// Initializes with <see cref="ImplicitUseKindFlags.Default"/>,
        /// </summary>
        [UsedImplicitly]
        public UsedImplicitlyAttribute(ImplicitUseTargetFlags targetFlags) : this(ImplicitUseKindFlags.Default, targetFlags)
        {
        }

        /// <summary>
        /// Both flags have private setters, so they cannot change once the attribute is
        /// constructed.
        /// </summary>
        [UsedImplicitly]
        public ImplicitUseKindFlags UseKindFlags { get; private set; }

        [UsedImplicitly]
        public ImplicitUseTargetFlags TargetFlags { get; private set; }
    }

}
