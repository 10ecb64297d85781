namespace TelteBex
{
    /// <summary>The modifier codes that the POS gives check entries.</summary>
    public static class ModifierCodesHelper
    {
        /// <summary>The code of an entry that was deleted from the check.</summary>
        private const int DeletedModifierCode = 8;

        /// <summary>The entry types of the POS's own check entries (not menu items).</summary>
        public const int ALOHA_INTERNAL_COMP_ID = 1;
        public const int ALOHA_INTERNAL_PROMO_ID = 2;
        public const int ALOHA_INTERNAL_SPC_MSG_ID = 3;
        public const int ALOHA_INTERNAL_COSMETIC_ID = 4;
        public const int ALOHA_INTERNAL_COMBO_ITEM_ID = 5;

        public static bool IsThisDeleted(int modifierCode)
        {
            return modifierCode == DeletedModifierCode;
        }

        public static bool IsThisDeleted(uint modifierCode)
        {
            return modifierCode == DeletedModifierCode;
        }
    }
}
