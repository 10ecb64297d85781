/*
 * Enumerations for assertion conditions and for implicit-use kinds and targets. The two Flags
 * enums combine bit values, and Default in each names a fixed combination of them.
 */
using System;

namespace Aloha.Automation.Integration.CodeAnnotationAttributes {
    public enum AssertionConditionType {
        IS_TRUE = 0, // ReSharper disable once UnusedMember.Global
        IS_FALSE, // ReSharper disable once UnusedMember.Global
        IS_NULL, // ReSharper disable once UnusedMember.Global
        IS_NOT_NULL
    }
    
    [Flags]
    public enum ImplicitUseKindFlags {
        /// <summary>
        /// Default is 7, with all three kind bits set.
        /// </summary>
        Default = Access | Assign | Instantiated,
        Access = 1,
        Assign = 2,
        Instantiated = 4
    }
    
    [Flags]
    public enum ImplicitUseTargetFlags {
        Default = Itself,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members
    }
}
