/*
 * Serves Resource requests whose parameter starts with "QR" by encoding the query's "code" value
 * as a 200 by 200 pixel PNG QR code with medium error correction.
 */
namespace Zallenix.Loyalty.TelteTor.Amob
{
    using System.Collections.Specialized;
    using System.IO;
    using System.Text;
    using SyveTix.Http;
    using SyveTix.REST;
    using GalviVik;
    using GalviVik.SubHandlers;
    using System.Net;
    using System.Drawing.Imaging;
    using ZXing;
    using ZXing.QrCode;

    public class QrCodeWebResourceHandler : ZallenixWebRequestHandlerBase
    {
        public override bool CanHandle(RequestType type, HttpRequest request, int termId, string parameter)
        {
            return type == RequestType.Resource && parameter.StartsWith("QR", System.StringComparison.InvariantCultureIgnoreCase);
        }

        public override RESTResponse Handle(IGalviVikContext context, RequestType type, HttpRequest request, int termId, string parameter)
        {
            NameValueCollection parameters = request.GetParameters();
            // GetParameters reads the query, so the text to encode must be passed as ?code=...; a
            // missing key yields null.
            string data = parameters["code"];

            var barcodeWriter = new BarcodeWriter();
            barcodeWriter.Format = BarcodeFormat.QR_CODE;
            barcodeWriter.Options = new QrCodeEncodingOptions
            {
                ErrorCorrection = ZXing.QrCode.Internal.ErrorCorrectionLevel.M,
                Height = 200,
                Width = 200
            };

            byte[] bytes;
            using (var memoryStream = new MemoryStream())
            {
                using ( var image = barcodeWriter.Write(data) )
                {
                    image.Save(memoryStream, ImageFormat.Png);
                    // The PNG bytes are copied out before the image and stream are disposed.
                    bytes = memoryStream.ToArray();
                }
            }

            return new RESTResponse(HttpStatusCode.OK, bytes, "image/png", Encoding.Default);
        }
    }
}
