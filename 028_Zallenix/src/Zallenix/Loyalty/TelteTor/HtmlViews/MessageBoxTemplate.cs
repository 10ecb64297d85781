/*
 * Holds one compiled XSL renderer per dialog type, each built from an embedded resource when its
 * holder class is first used. HtmlViewsFactory turns caller data into the matching model and
 * renders it. Every render uses the shared ContentEncoding and a DISABLE_CANCEL parameter taken
 * from the current value of DisableCancelOnAlohaMobile. The factory's settings are public mutable
 * statics, and each render reads them at the time it runs.
 */
using System;
using System.Collections.Generic;
using RalreTia.Controls.MultiTypeInput;
using Zallenix.Loyalty.TelteTor.HtmlViews.Models;
using Zallenix.Loyalty.TelteTor.Properties;

namespace Zallenix.Loyalty.TelteTor.HtmlViews
{
    internal static class MessageBoxTemplate
    {
        /// <summary>
        /// Compiled the first time the class is used. A malformed resource causes a type
        /// initialization failure on that use and on every later use.
        /// </summary>
        public static HtmlTemplating<MessageBoxModel> Renderer =
                new HtmlTemplating<MessageBoxModel>(
                        Resources.MessageBox
                        );
    }
    internal static class MultiInputDialogTemplate
    {
        public static HtmlTemplating<MultiInputDialogModel> Renderer =
                new HtmlTemplating<MultiInputDialogModel>(
                        Resources.MultiInputDialog
                        );
    }

    internal static class PrintAndDisplayTemplate
    {
        public static HtmlTemplating<PrintAndDisplayModel> Renderer =
                new HtmlTemplating<PrintAndDisplayModel>(
                        Resources.PrintAndDisplay
                        );
    }

    internal static class HtmlViewsFactory
    {
        /// <summary>
        /// Used as the output encoding for all three renderers. It has no effect on the Base64
        /// print data, which is always encoded as UTF-8.
        /// </summary>
        public static System.Text.Encoding ContentEncoding = System.Text.Encoding.UTF8;
        public static bool DisableCancelOnAlohaMobile = false;
        /// <summary>
        /// Copied into each multi-input dialog model at render time, so changing it affects only
        /// dialogs rendered afterwards.
        /// </summary>
        public static string WaitScreenText = "Please wait";

        /// <summary>
        /// Each string in message becomes one Message entry, in the order given.
        /// </summary>
        public static byte[] RenderMessageBox(string boxTitle, params string[] message)
        {
            var model = new MessageBoxModel(message) { Title = boxTitle };
            return MessageBoxTemplate.Renderer.RenderHtml(model, ContentEncoding, GetRenderParameters());
        }

        public static byte[] RenderMultiTypeInputDlg(InputItemData[] inputData, string dialogId, string dialogTitle)
        {
            // Throws ArgumentNullException when inputData is null.
            var model = MultiInputDialogModel.BuildFromInputItemData(inputData);
            model.WaitScreenText = WaitScreenText;
            model.Title = dialogTitle;
            model.DialogId = dialogId;

            return MultiInputDialogTemplate.Renderer.RenderHtml(model, ContentEncoding, GetRenderParameters());
        }

        public static byte[] RenderPrintAndDisplay(System.Xml.XmlDocument displayXml, string printXml, string dialogTitle)
        {
            var model = new PrintAndDisplayModel();
            model.Title = dialogTitle;
            model.DisplayXml = displayXml;
            model.PrintXml = printXml;
            // The Base64 form is built from the UTF-8 bytes, so "<a/>" becomes "PGEvPg==". A null
            // printXml leaves both print fields null.
            model.PrintXmlBase64 = printXml == null ? null : Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(printXml));
            return PrintAndDisplayTemplate.Renderer.RenderHtml(model, ContentEncoding, GetRenderParameters());
        }

        private static IDictionary<string, object> GetRenderParameters()
        {
            // A new dictionary is built on every call, so each render sees the flag's current
            // value.
            return new Dictionary<string, object>
            {
                {"DISABLE_CANCEL", DisableCancelOnAlohaMobile}
            };
        }
    }
}
