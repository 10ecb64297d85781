/*
 * Codes are 16-bit values: the high byte, picked out by FQ_MASK_ERROR, gives a category, and the
 * low byte, picked out by FQ_MASK_PARAM, gives a detail within it.
 */
namespace Fenvivia.Ixtafen.Loyalty.Server.Api
{
    /// <summary>
    /// Result, error and log codes used by the loyalty API
    /// </summary>
    public static class ApiConstants
    {
        public const int FQ_MASK_ERROR = 0xFF00;
        public const int FQ_MASK_PARAM = 0x00FF;
        /// <summary>
        /// Zero in both bytes, so masking a success code gives no category and no detail.
        /// </summary>
        public const int FQ_OK = 0x0000;
        public const int FQ_ERROR_CARD_NUMBER = 0x0100;
        public const int FQ_ERROR_CARD_NUMBER_NOT_YET_ACTIVE = 0x0500;
        public const int FQ_ERROR_CARD_NUMBER_CARD_EXPIRED = 0x0600;
        public const int FQ_ERROR_SERIES = 0x0200;
        public const int FQ_ERROR_MANAGER = 0x0300;
        /// <summary>
        /// Manager codes keep FQ_ERROR_MANAGER in the high byte: 0x0304 &amp; FQ_MASK_ERROR gives
        /// 0x0300, and 0x0304 &amp; FQ_MASK_PARAM gives 0x04.
        /// </summary>
        public const int FQ_PARAM_MANAGER_MAX_CHECKS = 0x0301;
        public const int FQ_PARAM_MANAGER_MAG_CARD_ONLY = 0x0302;
        public const int FQ_PARAM_MANAGER_SERIES = 0x0304;
        public const int FQ_ERROR_NOT_LICENSED = 0x0400;
        public const int FQ_ERROR_IMMEDIATE_UNKNOWN = 0x7F00;
        public const int FQ_ERROR_LOOKUP_ERROR = 0x0500;
        /// <summary>
        /// From here on the category byte is 0x80 or higher.
        /// </summary>
        public const int FQ_ERROR_TIMEOUT = 0x8000;
        public const int FQ_ERROR_CANCEL = 0x8100;
        public const int FQ_ERROR_CONNECTION = 0x8200;
        public const int FQ_ERROR_DISK = 0x8300;
        public const int FQ_ERROR_OS = 0x8400;
        public const int FQ_ERROR_AUTHORIZATION = 0x8500;
        public const int FQ_ERROR_MANUAL_ENTRY = 0x8600;
        public const int FQ_ERROR_INACTIVE = 0x8700;
        public const int FQ_ERROR_OVERFLOW = 0x8800;
        public const int FQ_ERROR_DELAYED_UNKNOWN = 0xFF00;
        /// <summary>
        /// Log codes use category bytes 0xF0 to 0xF3 and have a zero detail byte.
        /// </summary>
        public const int FQ_LOG_INFO = 0xF000;
        public const int FQ_LOG_FATAL_DEFECT = 0xF100;
        public const int FQ_LOG_FATAL_DISK = 0xF200;
        public const int FQ_LOG_FATAL_OS = 0xF300;
    }
}
