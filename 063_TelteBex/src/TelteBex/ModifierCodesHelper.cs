namespace TelteBex
{
    /// <summary>The modifier codes that the POS gives check entries.</summary>
    public static class ModifierCodesHelper
    {
        /// <summary>The code of an entry that was deleted from the check.</summary>
        private const int DeletedModifierCode = 8;

        public static bool IsThisDeleted(int modifierCode)
        {
            return modifierCode == DeletedModifierCode;
        }
    }
}
