/*
 * Builds ready-to-send PayPalRequest objects for the PayPal REST endpoints: retail locations,
 * tabs, invoices, payments, logo upload, sale refunds and tab photos. The constructor picks the
 * API host once. Each factory method composes an HTTPS URI from that host and a formatted path,
 * queues builder delegates for method and headers, and writes any JSON body into a MemoryStream
 * via PayPalJsonConvert. Nothing is sent here; the caller invokes GetResponse on the returned
 * request, which adds the bearer token from the shared AccessManager. GetTabs needs LocationId to
 * be set first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using TelteBex;
using SybeDorCommon;
using SybeDorPayPalServer;

namespace PridaZo
{
    public class PayPalServerConnection : IPayPalServerConnection, SybeDorServiceBase
    {

        private string server;
        public string LocationId { get; set; }
        private readonly AccessManager _access;
        private string Token
        {
            get
            {
                return _access.Access;
            }
        }

        private readonly ILogWriter debout;
        
        /// <summary>
        /// Maps "Live" to the production host and "Sandbox" to the sandbox host; any other value,
        /// including null, logs warnings and falls back to the sandbox host.
        /// </summary>
        private void SetServer(string serverType)
        {

            if (serverType == "Live")
            {
                server = "api.paypal.com";
                return;
            }

            if (serverType == "Sandbox")
            {
                server = "api.sandbox.paypal.com";
                return;
            }

            debout.Write(LogSeverityLevel.warning, "serverType set to non-standard type {0}", serverType);
            debout.Write(LogSeverityLevel.warning, "Valid values are \"Sim\", \"Sandbox\", and \"Live\"");
            debout.Write(LogSeverityLevel.warning, "Defaulting to Sandbox");
            server = "api.sandbox.paypal.com";
        }
        /// <summary>
        /// Created once per instance and returned by Ping, so a caller can tell whether two pings
        /// reached the same connection object.
        /// </summary>
        Guid guid = Guid.NewGuid();
        public PayPalServerConnection(string serverType, AccessManager acc, ILogWriter l)
        {
            _access = acc;
            debout = l;
            SetServer(serverType);


        }

        private void BuildRetailRequest(ref PayPalRequest req, string apiPath, params object[] args)
        {
            if (args != null && args.Length > 0)
            {
                apiPath = string.Format(apiPath, args);
            }
            req.Uri = string.Format("https://{0}/retail/merchant/v1{1}", server, apiPath);

            req.BuildRequest(x =>
            {
                // Turns off Expect: 100-continue, so a body is sent without waiting for an interim
                // server reply.
                x.ServicePoint.Expect100Continue = false;
                return x;
            });

            req.BuildRequest(x =>
            {
                x.Accept = "application/json";
                return x;
            });
        }

        private void BuildRefundRequest(ref PayPalRequest req, string apiPath, params object[] args)
        {
            if (args != null && args.Length > 0)
            {
                apiPath = string.Format(apiPath, args);
            }
            req.Uri = string.Format("https://{0}/v1/payments/sale/{1}", server, apiPath);

            req.BuildRequest(x =>
            {
                x.ServicePoint.Expect100Continue = false;
                return x;
            });


            req.BuildRequest(x =>
            {
                x.Accept = "application/json";
                return x;
            });
        }

        public IPayPalRequest GetLocations()
        {
            PayPalRequest req = new PayPalRequest(_access, debout);
            BuildRetailRequest(ref req, "/locations");
            return req;
        }

        /// <summary>
        /// Throws InvalidDataException when LocationId is null or empty; a lastPoll value adds an
        /// If-Modified-Since header.
        /// </summary>
        public IPayPalRequest GetTabs(DateTime? lastPoll = null)
        {
            if (string.IsNullOrEmpty(LocationId))
            {
                throw new InvalidDataException("LocationId must be set before this call is made.");
            }
            PayPalRequest req = new PayPalRequest(_access, debout);
            BuildRetailRequest(ref req, "/locations/{0}/tabs", LocationId);

            if (lastPoll != null)
            {
                req.BuildRequest(x =>
                {
                    x.IfModifiedSince = lastPoll.Value;
                    return x;
                });
            }
            return req;
        }

        public IPayPalRequest CreateInvoice(Invoice invoice)
        {
            PayPalRequest req = new PayPalRequest(_access, debout);
            BuildRetailRequest(ref req, "/invoices");
            req.BuildRequest(x =>
            {
                x.Method = "POST";
                return x;
            });

            // The StreamWriter is flushed but not disposed, because disposing it would close the
            // MemoryStream; the stream is left at its end, and GetResponse rewinds it before
            // sending.
            req.Data = new MemoryStream();
            StreamWriter wr = new StreamWriter(req.Data);
            wr.Write(PayPalJsonConvert.SerializeObject(invoice));
            wr.Flush();
            return req;
        }

        public IPayPalRequest UpdateInvoice(string InvoiceId, Invoice invoice)
        {
            PayPalRequest req = new PayPalRequest(_access, debout);
            BuildRetailRequest(ref req, "/invoices/{0}", InvoiceId);
            req.BuildRequest(x =>
            {
                x.Method = "PUT";
                return x;
            });

            req.Data = new MemoryStream();
            StreamWriter wr = new StreamWriter(req.Data);
            wr.Write(PayPalJsonConvert.SerializeObject(invoice));
            wr.Flush();
            return req;
        }

        /// <summary>
        /// photoUrl must be a full URL; the two characters before the last dot are replaced by
        /// size, e.g. photo_ab.jpg with size "cd" gives photo_cd.jpg. Substring throws
        /// ArgumentOutOfRangeException when there is no dot or the last dot comes before the third
        /// character.
        /// </summary>
        public IPayPalRequest GetTabImage(string photoUrl, string size)
        {
            debout.Write(LogSeverityLevel.debug, "Attempting to download photo {0}, size {1}", photoUrl, size);
            PayPalRequest req = new PayPalRequest(_access, debout);
            string photoSizePath, fileType, fullPhotoUrl;
            photoSizePath = photoUrl.Substring(0, photoUrl.LastIndexOf(".") - 2);
            fileType = photoUrl.Substring(photoUrl.LastIndexOf("."));
            fullPhotoUrl = photoSizePath + size + fileType;
            debout.Write(LogSeverityLevel.debug, "Final URL: {0}", fullPhotoUrl);
            req.Uri = fullPhotoUrl;
            req.BuildRequest(x =>
            {
                // Token is read when the request is built, so a rebuild after a refresh picks up
                // the new access value.
                x.Headers.Add("Authorization", $"Bearer {Token}");
                return x;
            });
            return req;
        }

        public IPayPalRequest UpdateLocation(Location loc)
        {
            PayPalRequest req = new PayPalRequest(_access, debout);
            // A location without an id is posted to /locations, and one with an id to
            // /locations/{id}.
            BuildRetailRequest(ref req, string.IsNullOrEmpty(loc.id) ? "/locations" : $"/locations/{loc.id}");
            req.BuildRequest(x =>
            {
                x.Method = "POST";
                return x;
            });
            req.Data = new MemoryStream();
            StreamWriter wr = new StreamWriter(req.Data);
            wr.Write(PayPalJsonConvert.SerializeObject(loc));
            wr.Flush();
            return req;
        }

        public IPayPalRequest PerformPayment(string invoiceId, string tabId)
        {
            PayPalRequest req = new PayPalRequest(_access, debout);
            BuildRetailRequest(ref req, "/pay");
            req.BuildRequest(x =>
            {
                x.Method = "POST";
                return x;
            });

            req.Data = new MemoryStream();
            StreamWriter wr = new StreamWriter(req.Data);

            // The body is a flat JSON object with paymentType fixed to Tab plus the given tab and
            // invoice ids.
            wr.Write(PayPalJsonConvert.SerializeObject(new Dictionary<string, string>()
            {
                { "paymentType", "Tab" },
                { "tabId", tabId },
                { "invoiceId", invoiceId }
            }));
            wr.Flush();
            return req;
        }

        public IPayPalRequest PerformPaymentVoid(string tranId)
        {
            PayPalRequest req = new PayPalRequest(_access, debout);
            BuildRefundRequest(ref req, "{0}/refund", tranId);
            req.BuildRequest(x =>
            {
                x.Method = "POST";
                return x;
            });

            req.Data = new MemoryStream();
            StreamWriter wr = new StreamWriter(req.Data);

            // Sends only the non-platform flag, with no amount field.
            wr.Write(PayPalJsonConvert.SerializeObject(new Dictionary<string, string>()
            {
                { "is_non_platform_transaction", "yes" },
            }));
            wr.Flush();
            return req;
        }

        public IPayPalRequest PerformPartialRefund(string tranId, double amtToRefund)
        {
            PayPalRequest req = new PayPalRequest(_access, debout);
            BuildRefundRequest(ref req, "{0}/refund", tranId);
            req.BuildRequest(x =>
            {
                x.Method = "POST";
                return x;
            });

            req.Data = new MemoryStream();
            StreamWriter wr = new StreamWriter(req.Data);

            wr.Write(PayPalJsonConvert.SerializeObject(new Dictionary<string, object>()
            {
                { "amount", new Dictionary<string, string>
                            {
                                { "total", amtToRefund.ToString(System.Globalization.CultureInfo.InvariantCulture) },
                                { "currency", "USD" }
                            }
                },
                { "is_non_platform_transaction", "yes" },
            }));
            wr.Flush();
            return req;
        }

        public Guid Ping()
        {
            return guid;
        }

        public IPayPalRequest UploadImage(Location l, string filename)
        {
            PayPalRequest req = new PayPalRequest(_access, debout);
            BuildRetailRequest(ref req, "/locations/{0}/logo", l.id);
            req.BuildRequest(x =>
            {
                x.Method = "POST";
                return x;
            });

            // A new GUID per upload gives a boundary unlikely to appear in the file bytes; the
            // content type quotes it, which LogRequest relies on to find it.
            string boundary = $"----=_Part_2_{Guid.NewGuid()}";
            req.BuildRequest(x =>
            {
                x.ContentType = $"multipart/form-data; boundary=\"{boundary}\"";
                return x;
            });

            req.BuildRequest(x =>
            {
                x.Headers.Add("MIME-Version", "1.0");
                return x;
            });

            req.BuildRequest(x =>
            {
                x.KeepAlive = true;
                return x;
            });

            req.BuildRequest(x =>
            {
                x.Accept = "*/*";
                return x;
            });

            // Body layout: a blank line, the opening boundary, the part headers, a blank line, the
            // raw file bytes, a line break and the closing boundary.
            req.Data = new MemoryStream();
            StreamWriter wr = new StreamWriter(req.Data);
            wr.WriteLine();
            wr.WriteLine($"--{boundary}");
            wr.WriteLine("Content-Type: image/jpg; name=logo.jpg");
            wr.WriteLine("Content-Disposition: form-data; name=\"file\"; filename=\"logo.jpg\"");
            wr.WriteLine();
            // Flushing before CopyStream puts the header text ahead of the file bytes; the writer
            // then continues at the stream's end for the trailer.
            wr.Flush();
            // FileShare.ReadWrite lets the file be read while another process holds it open for
            // writing.
            using (Stream strm = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                PayPalRequest.CopyStream(strm, req.Data);
            }
            wr.WriteLine();
            wr.Write($"--{boundary}--");
            wr.Flush();

            return req;
        }

    }
}
