/*
 * Ushort keys passed to SerializedWithKey to tag serializable types, as CreditCardType and
 * TrackPosition do. The values are not in numeric order, and Module at 1000 sits among codes in
 * the 7000 range. Each value listed here is distinct, so each key maps to one name.
 */
namespace Aloha.Automation.Integration.Dtos {
    // ReSharper disable once InconsistentNaming
    public static class TypeCodes {
        public const ushort Event = 1;
        public const ushort ComActivity = 5;
        public const ushort ComActivityParameter = 15;
        public const ushort ButtonPressActivity = 29;
        public const ushort MagcardData = 50;
        public const ushort TrackPosition = 51;
        public const ushort CreditCardType = 52;
        public const ushort Annotation = 70;
        public const ushort Script = 80;
        public const ushort StoreRecorderStatus = 7000;
        public const ushort Module = 1000;
        public const ushort StartedTerminal = 7001;
        public const ushort ProductStartedActivityDto = 19;
        public const ushort StartAllProductsSetupRun = 101;
        public const ushort StopAllProductsSetupRun = 102;
        public const ushort StartAllServicesSetupRun = 7002;
        public const ushort StopAllServicesSetupRun = 7003;
        public const ushort Result = 200;
    }
}
