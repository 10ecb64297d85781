/*
 * Tracks a pending web request with its manager and Aloha request; HTML replies are pushed as
 * encoded bytes.
 */
using System.Text;

namespace Zallenix.Loyalty.TelteTor.Amob
{
    public interface IWebRequestTracker
    {
        WebRequestManager Manager { get; }
        IRequest AlohaRequest { get; }
        bool IsCompleted { get; }
        void PushHtmlResponse(byte[] htmlContent, Encoding encoding);
    }
}
