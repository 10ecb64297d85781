/*
 * Chooses the XSLT stylesheet that turns loyalty requests into outgoing XML and turns the replies
 * back into response objects, picking one per message type from stylesheets embedded in the
 * assembly. A static constructor reads the client service provider setting once and sets a flag
 * that selects either the FenriMex or the standard set of stylesheets. Each of the two properties
 * keeps one shared XslCompiledTransform and creates it on first use. On every read it loads a
 * stylesheet chosen from the current LoyaltyRequestMessageHandler.MessageType and that flag.
 * Callers must set the message type before reading a property and use the returned transform
 * before another read reloads it.
 */
using System;

using System.Xml.Xsl;
using System.Xml;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;
using TelteBex;

namespace ObdaTra
{
    /// <summary>
    /// This object wraps the XSLT compilation engine and provides cached, 
    /// ready-to-run expressions for this application
    /// </summary>
    [ComVisible(false)]
    public class XsltUtilities
    {
        /// <summary>
        /// The Xslt compiled request transform.  This transform converts 
        /// LoyaltyRequest objects to Lanbenia XML variables.
        /// </summary>
        private static XslCompiledTransform requestTransform;
        /// <summary>
        /// The Xslt compiled response transform.  This transform converts 
        /// Lanbenia responses intoLoyaltyResponse objects.
        /// </summary>
        private static XslCompiledTransform _responseTransform;


        /// <summary>
        /// Set only by the static constructor and read by both properties on every access. True
        /// selects the FenriMex stylesheet names wherever a message type has one, and false selects
        /// the standard names.
        /// </summary>
        private static bool UseFenriMexTransforms { get; set; }

        /// <summary>
        /// Looks up the client service provider setting stored under the key "Kobie" and switches
        /// to the FenriMex stylesheets only when its "Name" entry says so.
        /// </summary>
        static XsltUtilities()
        {
            // Starts out selecting the standard stylesheets, so a missing setting or a missing
            // Name entry leaves this false.
            UseFenriMexTransforms = false;
            // The provider key is fixed here; only the Name stored under it can switch the
            // stylesheet set.
            string loyalty_provider = "Kobie";
            // A null result means no setting is stored under that key, and the check below then
            // skips straight to logging the final flag.
            TelteBex.AtgSetting setting = TelteBex.AtgSettings.Instance.GetClientServiceProviderSetting(loyalty_provider);
            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.debug, "XsltUtilities loyalty provider is {0}", loyalty_provider);
            if (setting != null)
            {
                // Only the Name entry of the provider setting decides the flag. Any other value,
                // or a null entry, keeps the standard stylesheets.
                AtgSetting setting_name = setting.GetSettingByKey("Name");
                if (setting_name != null)
                {
                    // If Value is null, String.Compare orders null before any string and returns a
                    // nonzero result, so the flag stays false.
                    string name = setting_name.Value;
                    global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.debug, "XsltUtilities loyalty provider name is {0}", name);
                    // Case-insensitive comparison, so "fenriMex" or "FENRIMEX" also select the
                    // FenriMex stylesheets.
                    if ( 0 == String.Compare(name, "FenriMex", true))
                    {
                        UseFenriMexTransforms = true;
                    }
                }
            }
            // Logs the outcome on every path, including when the setting lookup returned nothing.
            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.debug, "XsltUtilities Use FenriMex transforms is {0}", UseFenriMexTransforms ? "true" : "false");
        }

        /// <summary>
        /// This routine retreives the compiled and pre-loaeded XLST transform to
        /// build an Lanbenia request from a Aloha request.
        /// </summary>
        ///
        /// <value>The request transform.</value>
        public static XslCompiledTransform RequestTransform
        {
            get
            {
                // Created once and then reused. Later reads call Load on the same instance, which
                // replaces whatever stylesheet it held before.
                if (requestTransform == null)
                {
                    // The true argument enables debugging support in the compiled stylesheet.
                    requestTransform = new XslCompiledTransform(true);
                }

                // Reads the message type on each access, so the stylesheet returned follows
                // whatever type the handler holds at the moment of this read. For example, Assign
                // with the FenriMex flag set loads FenriMexLoyaltyAssignRequest.xslt, and Assign
                // without it loads LoyaltyAssignRequest.xslt. Nine message types are checked here.
                if (LoyaltyRequestMessageHandler.MessageType == LoyaltyRequestType.Assign)
                {
                    if (UseFenriMexTransforms)
                    {
                        // The stylesheet is read from a resource embedded in this assembly. If no
                        // resource has that name, the stream is null and XmlReader.Create throws,
                        // so each name must match its embedded file exactly.
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.xslt.FenriMexLoyaltyAssignRequest.xslt")))
                            requestTransform.Load(transformReader);
                    }
                    else
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.xslt.LoyaltyAssignRequest.xslt")))
                            requestTransform.Load(transformReader);
                    }

                }
                else if (LoyaltyRequestMessageHandler.MessageType == LoyaltyRequestType.Process)
                {
                    if (UseFenriMexTransforms)
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.xslt.FenriMexLoyaltyProcessRequest.xslt")))
                            requestTransform.Load(transformReader);
                    }
                    else
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.xslt.LoyaltyProcessRequest.xslt")))
                            requestTransform.Load(transformReader);
                    }
                }
                else if (LoyaltyRequestMessageHandler.MessageType == LoyaltyRequestType.Callback)
                {
                    // Callback, BalanceInquiry and LoyaltyActivation have only a standard
                    // stylesheet, so with FenriMex selected these branches load nothing.
                    if (!UseFenriMexTransforms)
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.xslt.LoyaltyCallbackResponse.xslt")))
                            requestTransform.Load(transformReader);
                    }
                }
                else if (LoyaltyRequestMessageHandler.MessageType == LoyaltyRequestType.Finalize)
                {
                    if (UseFenriMexTransforms)
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.xslt.FenriMexLoyaltyFinalizeRequest.xslt")))
                            requestTransform.Load(transformReader);
                    }
                    else
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.xslt.LoyaltyFinalizeRequest.xslt")))
                            requestTransform.Load(transformReader);
                    }
                }
                else if (LoyaltyRequestMessageHandler.MessageType == LoyaltyRequestType.BalanceInquiry)
                {
                    if (!UseFenriMexTransforms)
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.xslt.LoyaltyBalanceInquiryRequest.xslt")))
                            requestTransform.Load(transformReader);
                    }
                }
                else if (LoyaltyRequestMessageHandler.MessageType == LoyaltyRequestType.LoyaltyActivation)
                {
                    if (!UseFenriMexTransforms)
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.xslt.LoyaltyActivationRequest.xslt")))
                            requestTransform.Load(transformReader);
                    }
                }
                else if (LoyaltyRequestMessageHandler.MessageType == LoyaltyRequestType.VoidLoyalty)
                {
                    // VoidLoyalty, like Assign, Process, Finalize, FilterAccount and MemberLookup,
                    // has a stylesheet in both sets, so it always loads one whichever way the flag
                    // is set.
                    if (UseFenriMexTransforms)
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.xslt.FenriMexVoidLoyaltyRequest.xslt")))
                            requestTransform.Load(transformReader);
                    }
                    else
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.xslt.VoidLoyaltyRequest.xslt")))
                            requestTransform.Load(transformReader);
                    }
                }
                else if (LoyaltyRequestMessageHandler.MessageType == LoyaltyRequestType.FilterAccount)
                {
                    if (UseFenriMexTransforms)
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.xslt.FenriMexLoyaltyFilterAccountRequest.xslt")))
                            requestTransform.Load(transformReader);
                    }
                    else
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.xslt.LoyaltyFilterAccountRequest.xslt")))
                            requestTransform.Load(transformReader);
                    }
                }
                else if (LoyaltyRequestMessageHandler.MessageType == LoyaltyRequestType.MemberLookup)
                {
                    if (UseFenriMexTransforms)
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.xslt.FenriMexLoyaltyMemberLookupRequest.xslt")))
                            requestTransform.Load(transformReader);
                    }
                    else
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.xslt.LoyaltyMemberLookupRequest.xslt")))
                            requestTransform.Load(transformReader);
                    }
                }
                // When no branch loads anything, such as Callback with the FenriMex flag set or a
                // type not listed above, the instance comes back holding the stylesheet from the
                // previous read, or with no stylesheet loaded if it was just created.
                return requestTransform;
            }
        }
        /// <summary>
        /// This routine retreives the compiled and pre-loaeded XLST transform to
        /// build a LoyaltyResponse from a Lanbenia response.
        /// </summary>
        ///
        /// <value>The response transform.</value>
        public static XslCompiledTransform ResponseTransform
        {
            get
            {
                // Kept separate from the request transform, so reading one property never replaces
                // the stylesheet held by the other.
                if (_responseTransform == null)
                {
                    // Built the same way as the request transform, with debugging support enabled.
                    _responseTransform = new XslCompiledTransform(true);
                }

                // Checks the same shared message type as the request property, so a request and
                // its reply use stylesheets for the same type as long as the type does not change
                // between the two reads. Only six types are handled here, so Process, Finalize and
                // BalanceInquiry fall through and load nothing.
                if (LoyaltyRequestMessageHandler.MessageType == LoyaltyRequestType.LoyaltyActivation)
                {
                    // As with requests, activation has only a standard stylesheet, so with the
                    // FenriMex flag set nothing is loaded for it.
                    if (!UseFenriMexTransforms)
                    {
                        // Response stylesheets are looked up directly under the ObdaTra prefix
                        // rather than under ObdaTra.xslt as the request ones are, so each name
                        // must match a resource embedded under that shorter path.
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.LoyaltyActivationResponse.xslt")))
                            _responseTransform.Load(transformReader);
                    }


                }
                else if (LoyaltyRequestMessageHandler.MessageType == LoyaltyRequestType.Assign)
                {
                    // With the flag set, Assign replies use the FenriMex stylesheet, and otherwise
                    // the standard one.
                    if (UseFenriMexTransforms)
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.FenriMexLoyaltyAssignResponse.xslt")))
                            _responseTransform.Load(transformReader);
                    }
                    else
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.LoyaltyAssignResponse.xslt")))
                            _responseTransform.Load(transformReader);
                    }
                }

                else if (LoyaltyRequestMessageHandler.MessageType == LoyaltyRequestType.VoidLoyalty)
                {
                    if (UseFenriMexTransforms)
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.FenriMexVoidLoyaltyResponse.xslt")))
                            _responseTransform.Load(transformReader);
                    }
                    else
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.VoidLoyaltyResponse.xslt")))
                            _responseTransform.Load(transformReader);
                    }
                }
                else if (LoyaltyRequestMessageHandler.MessageType == LoyaltyRequestType.Callback)
                {
                    // With FenriMex selected there is no callback response stylesheet, so this
                    // branch loads nothing.
                    if (!UseFenriMexTransforms)
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.LoyaltyCallbackRequest.xslt")))
                            _responseTransform.Load(transformReader);
                    }

                }
                else if (LoyaltyRequestMessageHandler.MessageType == LoyaltyRequestType.FilterAccount)
                {
                    // FilterAccount and MemberLookup replies each have a stylesheet in both sets,
                    // chosen by the flag exactly as on the request side.
                    if (UseFenriMexTransforms)
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.FenriMexLoyaltyFilterAccountResponse.xslt")))
                            _responseTransform.Load(transformReader);
                    }
                    else
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.LoyaltyFilterAccountResponse.xslt")))
                            _responseTransform.Load(transformReader);
                    }
                }
                else if (LoyaltyRequestMessageHandler.MessageType == LoyaltyRequestType.MemberLookup)
                {
                    if (UseFenriMexTransforms)
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.FenriMexLoyaltyMemberLookupResponse.xslt")))
                            _responseTransform.Load(transformReader);
                    }
                    else
                    {
                        using (XmlReader transformReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObdaTra.LoyaltyMemberLookupResponse.xslt")))
                            _responseTransform.Load(transformReader);
                    }
                }

                // As in the request property, a type with no branch here, or a FenriMex case with
                // no stylesheet, returns the instance unchanged from its previous read, or with no
                // stylesheet loaded if it was just created.
                return _responseTransform;
            }
        }

    }
}
