/*
 * Records and replays button clicks on one WinForms form. StartAutomation hooks every Button in
 * the form's control tree while the recorder is recording, which turns each mouse click into a
 * ButtonPressActivityDto. It also registers an activity player that replays those activities by
 * clicking matching buttons with a real mouse click. StopAutomation removes the hooks and
 * unregisters that player.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using Cursor = System.Windows.Forms.Cursor;

namespace Aloha.Automation.Integration.WinForms
{
    public class FormAutomator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof (FormAutomator));

        private readonly Form m_ParentForm;

        private readonly IAutomationClient m_AutomationClient;

        /// <summary>
        /// Recorded activities carry the full type name, not the form's Name, and replay matches on
        /// it, so every open instance of one form class matches.
        /// </summary>
        private readonly string m_ParentFormTypeName;

        private IActivityPlayer m_ActivityPlayer;
        private readonly Module m_Product;

        public FormAutomator(Form parentForm, IAutomationClient automationClient, Module product)
        {
            m_Product = product;
            Log.InfoFormat("Creating form automator for {0} and type {1}", parentForm.Name, parentForm.GetType().FullName);
            m_ParentForm = parentForm;
            m_AutomationClient = automationClient;
            m_ParentFormTypeName = m_ParentForm.GetType().FullName;
        }

        /// <summary>
        /// Uses the shared AutomationClient.Instance. Errors are logged, not rethrown. If the
        /// constructor throws, the result is null; if StartAutomation throws, the instance already
        /// built is returned, possibly without its player registered.
        /// </summary>
        public static FormAutomator Create(Form parentForm, Module product)
        {
            FormAutomator formAutomator = null;
            try
            {
                formAutomator = new FormAutomator(parentForm, AutomationClient.Instance, product);
                formAutomator.StartAutomation();

            }
            catch (Exception exception)
            {
                Log.ErrorFormat("Exception was thrown while attempting to create the form automator. With message {0}", exception);
            }

            return formAutomator;
        }

        public void StartAutomation()
        {
            Log.InfoFormat("Starting automation for {0}", m_ParentForm);
            // Click handlers are added only if the recorder reports IsRecording at this check; the
            // player is registered either way, so replay works even when nothing is being
            // recorded.
            m_AutomationClient
                .PerformActionOnRecorder(recorder =>
                                                   {
                                                       if (recorder.IsRecording)
                                                       {
                                                           StartRecording(m_ParentForm);
                                                           return;
                                                       }

                                                       Log.DebugFormat("Store recorder is not recording, so this will not be listening for button presses");
                                                   });
            // This instance is registered, and is the one StopAutomation passes to Unregister.
            m_ActivityPlayer =
                new ActivityPlayer<ButtonPressActivityDto>(m_Product, 
                    PlayButtonClickOn, "Play button click on form {0}", m_ParentFormTypeName);

            m_AutomationClient.RegisterActivityPlayer(m_ActivityPlayer);
        }

        public void StopAutomation()
        {
            Log.InfoFormat("Stopping Automation for {0}", m_ParentForm);
            // Removing a handler with -= does nothing for buttons that never got one, so this is
            // fine whether or not recording was started.
            StopRecording(m_ParentForm);

            if (m_ActivityPlayer != null)
            {
                Log.DebugFormat("Removing Activity player for form {0}", m_ParentForm);
                m_AutomationClient.Unregister(m_ActivityPlayer);
            }
        }

        private void StopRecording(Control control)
        {
            foreach (Control childControl in control.Controls)
            {
                var button = childControl as Button;
                if (button != null)
                {
                    Log.DebugFormat("Removing recording of clicks on {0}", button.Name);
                    button.Click -= RecordButtonClick;
                }

                StopRecording(childControl);
            }
        }

        private void PlayButtonClickOn(ButtonPressActivityDto buttonPressActivityDto, DateTime occurredOn)
        {
            // Activities from any other form type are logged and skipped; the comparison ignores
            // case.
            if (string.Equals(buttonPressActivityDto.ParentFormTypeName, m_ParentFormTypeName, StringComparison.InvariantCultureIgnoreCase))
            {
                Log.InfoFormat("Play button click for activity {0}", buttonPressActivityDto);
                PlayButtonClickOn(m_ParentForm, buttonPressActivityDto);
            }
            else
            {
                Log.InfoFormat("Since {0} happened on {1} and not {2}, it will not be played here",
                               buttonPressActivityDto,
                               buttonPressActivityDto.ParentFormTypeName,
                               m_ParentFormTypeName);
            }
        }

        private void StartRecording(Control parentControl)
        {
            Log.DebugFormat("Start recording for parent Control {0}", parentControl.Name);
            // Recurses into every child, so buttons inside panels or group boxes are hooked too;
            // calling this twice would attach the handler twice and record each click twice.
            foreach (Control childControl in parentControl.Controls)
            {
                var button = childControl as Button;
                if (button != null)
                {
                    Log.DebugFormat("Adding event handler for button {0} with text {1}", button.Name, button.Text);
                    button.Click += RecordButtonClick;
                }

                StartRecording(childControl);
            }
        }

        private void RecordButtonClick(object sender, EventArgs eventArgs)
        {
            Log.Debug("Record button click called");
            var button = sender as Button;
            var mouseEventArgs = eventArgs as MouseEventArgs;
            // Click events that arrive without MouseEventArgs are ignored, so only mouse-driven
            // clicks are recorded.
            if (button != null && mouseEventArgs != null)
            {
                Log.InfoFormat("Recording button press activity in product {5} with Name {0}, Text {1}, X {2}, Y {3} and ParentForTypeName of {4}", button.Name,
                               button.Text,
                               mouseEventArgs.X,
                               mouseEventArgs.Y,
                               m_ParentFormTypeName,
                               m_Product);
                // The logged X and Y are relative to the button, but the stored X and Y are the
                // screen cursor position; IsModal and IsEncrypted stay false.
                m_AutomationClient.Record(new ButtonPressActivityDto { Name = button.Name, Text = button.Text, X = Cursor.Position.X, Y = Cursor.Position.Y, ParentFormTypeName = m_ParentFormTypeName, OriginatingProduct = m_Product});
            }
        }

        private static void PlayButtonClickOn(Control control, ButtonPressActivityDto buttonPressActivityDto)
        {
            var button = control as Button;
            Log.DebugFormat("Play button click for button {0} with text {1} at ({2},{3})", buttonPressActivityDto.Name, buttonPressActivityDto.Text,
                                                                buttonPressActivityDto.X, buttonPressActivityDto.Y);
            // Matches on Text alone and ignores the recorded Name and position. The children of a
            // matching button are not searched, but its siblings are, so every button in the tree
            // with that text gets clicked.
            if (button != null && button.Text == buttonPressActivityDto.Text)
            {
                ClickTheCenterOf(button);
            }
            else
            {
                foreach (Control childControl in control.Controls)
                {
                    PlayButtonClickOn(childControl, buttonPressActivityDto);
                }    
            }
        }

        private static void ClickTheCenterOf(Button button)
        {
            // Halving the size with integer division gives the centre in client coordinates, so a
            // 75 by 23 button gives (37, 11); that point is then converted to screen coordinates.
            Point centerPoint = button.PointToScreen(new Point(button.Width/2, button.Height/2));
            Log.InfoFormat("Clicking button {0} at point ({1}, {2})", button.Name, centerPoint.X, centerPoint.Y);
            MouseClicker.LeftClick(centerPoint.X, centerPoint.Y);
            Log.InfoFormat("Finishing clicking button {0} at ({1}, {2})", button.Name, centerPoint.X, centerPoint.Y);
        }
    }
}
