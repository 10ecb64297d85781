// Stand-in for the POS front-of-house print interception type library (InterceptPrinting):
// the interfaces the FOH calls on a print interceptor and the document and notification kinds.
namespace InterceptPrinting
{
    /// <summary>Documents the FOH prints. RECEIPT and DOCTYPE_RECEIPT are the two spellings the callers use for one kind.</summary>
    public enum DOCTYPES
    {
        ALL_DOC_TYPES = 0,
        denCHIT = 1,
        RECEIPT = 2,
        DOCTYPE_RECEIPT = RECEIPT,
    }

    /// <summary>When an interceptor wants to hear of a print.</summary>
    public enum NOTIFY_OPTIONS
    {
        NOT_OPT_PREPRINT = 0,
        denPrintChit = 1,
        DELIVER_TO_CLIENT = 2,
        LOOKUP_CUSTOMER_POST_3 = 3,
    }

    public interface IInterceptAlohaPrinting
    {
        void PrePrint(DOCTYPES DocType, string XmlPrintStream);
        string PrintXML(int FOHDocumentType, string xmlIn);
        void PostPrint(DOCTYPES DocType, string XmlPrintStream);
    }

    public interface IInterceptAlohaPrinting2 : IInterceptAlohaPrinting
    {
        DOCTYPES[] GetSubscribeOptions();
        NOTIFY_OPTIONS[] GetNotifyOptions();
    }

    public interface IInterceptPrintLicense
    {
        string GetLicInfo();
    }
}
