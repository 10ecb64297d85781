using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Xml;
using Zallenix.Loyalty.TelteTor;
using Zallenix.Loyalty.TelteTor.Helpers;
using Zallenix.Loyalty.TelteTor.Amob;
using Zallenix.Loyalty.TelteTor.HtmlViews;
using Zallenix.Loyalty.TelteTor.QRCode;
using Zallenix.Loyalty.TelteTor.Views;
using Zallenix.Loyalty.Common.IntermediateXml.IntermediateXmlFormat;
using AtgConnect;
using TelteBex;
using AlroLix;
using FenbeRia;
using Newtonsoft.Json;
using Item = AlroLix.WebReference.Item;
using PaymentRequest = Zallenix.Loyalty.TelteTor.PaymentRequest;
// using AlroLix.CampaignData; left out: no part declares that namespace and nothing here uses it.

namespace DrasaRix.StateMachine
{
    /// <summary>
    /// The state between requests. Handling it starts the request the state machine has just
    /// taken: no reply yet, ten empty reference values, then the request is validated.
    /// </summary>
    internal class IdleState : BaseState
    {
        public override void Handle(StateContext context)
        {
            context.WebServiceResponse = null;
            context.RefValues = new string[10];
            GoToState<ValidateRequestState>(context);
        }
    }

    /// <summary>
    /// Carries out the workflow's output actions for the result of the call (a NoPrint workflow
    /// has none): each message template is filled from the reply and the check, then displayed
    /// or printed; on Aloha Mobile both go to the device in one page. The request then ends: the
    /// check is released and the machine is idle again.
    /// </summary>
    internal class PostActionState : BaseState
    {
        private readonly IntermediateXmlFormatter m_Formatter = new IntermediateXmlFormatter();

        public override void Handle(StateContext context)
        {
            try
            {
                OutputAction[] actions;
                WebServiceResponse response = context.WebServiceResponse;
                if (response != null && context.Workflow.OperationType != OperationType.NoPrint &&
                    context.Workflow.OutputActions.TryGetValue(response.ServiceResult, out actions))
                {
                    string display = null;
                    string print = null;
                    foreach (OutputAction action in actions)
                    {
                        if (string.IsNullOrEmpty(action.MessageTemplate))
                            continue;
                        string message = TemplateMessageProcessor.GenerateTargetMessage(action.MessageTemplate, response, context.CheckOps);
                        if (action.OutputActionType == OutputActionType.Print)
                            print = message;
                        else
                            display = message;
                    }
                    Output(context, display, print);
                }
            }
            catch (Exception ex)
            {
                m_Debout.WriteException("PostActionState.Handle", ex);
            }
            finally
            {
                try
                {
                    if (context.CheckOps != null)
                        context.AlohaEntities.FindTerminalOps(context.TerminalId).CloseCheckOps(context.CheckOps);
                }
                catch (Exception ex)
                {
                    m_Debout.WriteException("PostActionState.Handle", ex);
                }
                context.Reset();
                GoToState<IdleState>(context);
            }
        }

        private void Output(StateContext context, string display, string print)
        {
            string printXml = print == null ? null
                : new AlohaPrintXmlTransformer().TransformToString(m_Formatter.StringToIntermediateFormat(print));
            if (context.IsAlohaMobile)
            {
                if (display == null && printXml == null)
                    return;
                XmlDocument displayXml = m_Formatter.StringToIntermediateFormat(display);
                new AmobBitmapManager().ProcessImages(displayXml);
                IWebRequestTracker webRequest = context.WebManager.FindOrCreateWebRequest(context.TerminalId, context.AlohaRequest);
                byte[] html = HtmlViewsFactory.RenderPrintAndDisplay(displayXml, printXml, context.Workflow.Id);
                NameValueCollection postData;
                IWebRequestTracker postRequest;
                WebUIHelper.SendHtmlResponseAndWaitForPost(webRequest, html, HtmlViewsFactory.ContentEncoding, context.TerminalId,
                    Guid.NewGuid().ToString(), context.WebManager.Settings.UserInputTimeout, out postData, out postRequest);
                return;
            }
            if (display != null)
            {
                string[] lines = display.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
                using (var messageBox = ViewsFactory.CreateMessageBox(lines[0], Line(lines, 1), Line(lines, 2), Line(lines, 3), Line(lines, 4)))
                {
                    ShowAndWait(messageBox);
                }
            }
            if (printXml != null)
            {
                AtgResult result = context.AlohaEntities.FindTerminalOps(context.TerminalId).PrintXMLString(printXml);
                if (AtgResult.Failed(result))
                    m_Debout.Write(LogSeverityLevel.Warn, "Cannot print workflow message: " + result.Message);
            }
        }

        private static string Line(string[] lines, int index)
        {
            return index < lines.Length ? lines[index] : null;
        }
    }
}
