/*
 * Error categories passed to IErrorHandler, with GenericFailure at zero.
 */
namespace log4net.Core {
    public enum ErrorCode {
        GenericFailure = 0,
        WriteFailure,
        FlushFailure,
        CloseFailure,
        FileOpenFailure,
        MissingLayout,
        AddressParseFailure
    }
}
