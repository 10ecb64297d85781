/*
 * Gathers the reference values a workflow's web service call carries before that call is made.
 * Each parameter's value comes from the store code setting, another Aloha.ini setting, or a user
 * question. The questions are shown in a terminal dialog, or sent to an Aloha Mobile device as an
 * HTML page whose form post is awaited. Answers return in question order and are written back to
 * the parameter slots they came from. The request then moves on to CallWebServiceState, or to
 * PostActionState when no answers came back.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using Zallenix.Loyalty.TelteTor;
using Zallenix.Loyalty.TelteTor.Amob;
using Zallenix.Loyalty.TelteTor.Helpers;
using Zallenix.Loyalty.TelteTor.Views;
using Zallenix.Loyalty.TelteTor.HtmlViews;
using Zallenix.Loyalty.TelteTor.HtmlViews.Models;
using TelteBex;
using RalreTia.Controls.MultiTypeInput;
using AlroLix;
using FenbeRia;
using AtgConnect;
using PaymentRequest = Zallenix.Loyalty.TelteTor.PaymentRequest;

namespace DrasaRix.StateMachine
{
    /// <summary>
    /// Fills the reference values from the call definition's parameters, slot by slot: the store
    /// code, an Aloha.ini value, or a value the user is asked for. All the questions go into one
    /// dialog (a page on Aloha Mobile) whose length limits come from the parameters. A cancelled
    /// or unanswered dialog ends the request without a call.
    /// </summary>
    internal class AskForInputState : BaseState
    {
        public override void Handle(StateContext context)
        {
            try
            {
                // Any exception while reading settings, rendering or asking is logged and handed
                // to FailRequest with a fixed message, so this handler never throws into the state
                // machine loop.
                DoHandle(context);
            }
            catch (Exception ex)
            {
                m_Debout.WriteException("AskForInputState.Handle", ex);
                FailRequest(context, "Cannot ask for the reference values.");
            }
        }

        private void DoHandle(StateContext context)
        {
            // A definition with no RefParameters is treated as an empty list, so no question is
            // asked and the request goes straight to the call.
            RefParameter[] parameters = context.Workflow.WebServiceDefinition.RefParameters ?? new RefParameter[0];
            var inputs = new List<InputItemData>();
            var inputSlots = new List<int>();
            // The loop is bounded by both arrays, and IdleState makes RefValues ten slots long.
            // With twelve parameters, only slots 0 to 9 are filled and the last two parameters are
            // ignored. A parameter of any other type leaves its slot null.
            for (int i = 0; i < parameters.Length && i < context.RefValues.Length; i++)
            {
                if (parameters[i] is RefMerchantServiceId)
                {
                    context.RefValues[i] = AtgSettings.Instance.AlohaIniSettings.GetStringValue(MELLALINConstants.StoreCode);
                }
                else if (parameters[i] is RefAlohaIniConstant)
                {
                    context.RefValues[i] = AtgSettings.Instance.AlohaIniSettings.GetStringValue(((RefAlohaIniConstant)parameters[i]).Key);
                }
                else if (parameters[i] is RefInputParameter)
                {
                    var input = (RefInputParameter)parameters[i];
                    inputs.Add(new InputItemData
                    {
                        LabelText = input.Message,
                        DataType = input.ParameterType == InputParameterType.Numeric ? DataType.Numeric : DataType.Alphanumeric,
                        MinLength = input.MinLimit,
                        MaxLength = input.MaxLimit
                    });
                    // Records which RefValues slot each question fills. For the parameters [store
                    // code, input, ini key, input], inputSlots is {1, 3}, so answer 0 goes to slot
                    // 1 and answer 1 to slot 3.
                    inputSlots.Add(i);
                }
            }

            if (inputs.Count > 0)
            {
                string[] values = context.IsAlohaMobile ? AskOnAlohaMobile(context, inputs.ToArray()) : AskOnTerminal(inputs.ToArray());
                // Null covers a dialog not closed with OK, a failed or timed-out page wait, and a
                // posted Cancel. PostActionState then sees no response, shows nothing and releases
                // the check.
                if (values == null)
                {
                    m_Debout.Write(LogSeverityLevel.Info, "Input cancelled, workflow '" + context.Workflow.Id + "' ends without a web service call.");
                    GoToState<PostActionState>(context);
                    return;
                }
                // Both ask methods return one value per question, so values and inputSlots have
                // the same length here.
                for (int i = 0; i < inputSlots.Count; i++)
                {
                    context.RefValues[inputSlots[i]] = values[i];
                }
            }
            GoToState<CallWebServiceState>(context);
        }

        private static string[] AskOnTerminal(InputItemData[] inputs)
        {
            using (MultiTypeInputDlg dialog = ViewsFactory.CreateMultiTypeInputDlg(inputs))
            {
                // The answers are read below from the InputItemData items passed in, after the
                // dialog has been disposed.
                if (ShowAndWait(dialog) != DialogResult.OK)
                    return null;
            }
            var values = new string[inputs.Length];
            for (int i = 0; i < inputs.Length; i++)
            {
                // An empty Value stays null in its slot, and any other Value is turned into text
                // with ToString.
                values[i] = inputs[i].Value == null ? null : inputs[i].Value.ToString();
            }
            return values;
        }

        private static string[] AskOnAlohaMobile(StateContext context, InputItemData[] inputs)
        {
            IWebRequestTracker webRequest = context.WebManager.FindOrCreateWebRequest(context.TerminalId, context.AlohaRequest);
            // A fresh GUID is put into the rendered page and passed to the wait, which ties the
            // awaited post to this dialog.
            string dialogId = Guid.NewGuid().ToString();
            byte[] html = HtmlViewsFactory.RenderMultiTypeInputDlg(inputs, dialogId, context.Workflow.Id);
            NameValueCollection postData;
            IWebRequestTracker postRequest;
            // A false return means the page was not answered in time or could not be sent. A
            // Cancel field in the post counts as cancellation whatever its value.
            if (!WebUIHelper.SendHtmlResponseAndWaitForPost(webRequest, html, HtmlViewsFactory.ContentEncoding, context.TerminalId,
                dialogId, context.WebManager.Settings.UserInputTimeout, out postData, out postRequest) || postData["Cancel"] != null)
                return null;
            var values = new string[inputs.Length];
            for (int i = 0; i < inputs.Length; i++)
            {
                // Field names come from GetInputId with the same index the page was rendered with.
                // A missing field gives null, because the NameValueCollection indexer returns null
                // for an absent key.
                values[i] = postData[MultiInputDialogModel.GetInputId(i)];
            }
            return values;
        }
    }
}
