/*
 * Checks that a form automator stops acting on played-back button presses once its automation is
 * stopped. ClientOverPlayer passes every player registration to one Player built over a recorder
 * that never records, so the test can call Play on it directly. Whether a press reached the form
 * is read from WatchedButton's count of Text reads, reset just before each Play.
 */
using System;
using System.Windows.Forms;
using Aloha.Automation.Integration;
using Aloha.Automation.Integration.Dtos;
using Aloha.Automation.Integration.Serialization;
using Aloha.Automation.Integration.WinForms;
using Xunit;

namespace Aloha.Tests
{
    public class FormAutomatorTests
    {
        /// <summary>A button that counts the reads of its text: a replayed press reads it to find the button pressed.</summary>
        private class WatchedButton : Button
        {
            /// <summary>
            /// Zeroed by the test right before each Play, so it counts only the reads playback
            /// causes and none from building the form.
            /// </summary>
            public int TextReads;
            public override string Text { get { TextReads++; return base.Text; } set { base.Text = value; } }
        }

        /// <summary>
        /// Recorder stub: it reports no recording on any side, has no serializer and drops whatever
        /// it is given, so the Player only plays.
        /// </summary>
        private class NotRecording : IRecorder
        {
            public ISerializer Serializer { get { return null; } }
            public bool IsRecording { get { return false; } }
            public Module Product { get { return Module.Posm; } }
            public bool IsStoreRecorderAvailable { get { return false; } }
            public bool IsLocalRecorderRecording { get { return false; } }
            public bool IsStoreRecorderRecording { get { return false; } }
            public void Record(params ActivityDto[] activities) { }
        }

        /// <summary>The automation client with its commands run at once on one player, as AutomationClient runs them.</summary>
        private class ClientOverPlayer : IAutomationClient
        {
            /// <summary>
            /// The one Player every registration lands in; the test plays presses on it directly.
            /// </summary>
            public readonly Player Player = new Player(null, new NotRecording(), null);

            public void Record(params ActivityDto[] activities) { }
            public void RegisterActivityPlayer<T>(Action<T> playAction, string description, params object[] formatParameters) where T : class
            {
                // Adapts the one-argument action to a PlaybackAction by ignoring the second
                // argument.
                Player.RegisterActivityPlayer<T>((a, o) => playAction(a), description, formatParameters);
            }
            public void RegisterActivityPlayer<T>(PlaybackAction<T> playAction, string description, params object[] formatParameters) where T : class
            {
                Player.RegisterActivityPlayer(playAction, description, formatParameters);
            }
            public void RegisterActivityPlayer(IActivityPlayer activityPlayer) { Player.RegisterActivityPlayer(activityPlayer); }
            /// <summary>
            /// Each recorder action gets a fresh stub, so nothing is ever recorded.
            /// </summary>
            public void PerformActionOnRecorder(Action<IRecorder> action) { action(new NotRecording()); }
            public void Unregister(IActivityPlayer activityPlayer) { Player.Unregister(activityPlayer); }
            public void FinishSendingEvents() { }
        }

        // A press played back reaches an open form's buttons; once the form's automation is
        // stopped (the form closes), presses played back no longer reach it.
        [Fact]
        public void PressesPlayedBackStopReachingAFormOnceItsAutomationStops()
        {
            var client = new ClientOverPlayer();
            using (var form = new Form())
            {
                // Its text and unset name differ from the press's "OK" and "buttonOK", so the test
                // shows only that the lookup read this button, not that it was clicked.
                var button = new WatchedButton { Text = "Cancel" };
                form.Controls.Add(button);
                var automator = new FormAutomator(form, client, Module.Posm);
                // The parent type name is the plain Form's, the type of the form here, and the
                // product matches the automator's.
                var press = new ButtonPressActivityDto { Name = "buttonOK", Text = "OK", ParentFormTypeName = typeof(Form).FullName, OriginatingProduct = Module.Posm };

                automator.StartAutomation();
                button.TextReads = 0;
                client.Player.Play(press);
                // A nonzero count means the press was matched against this form's buttons while
                // automation ran.
                Assert.NotEqual(0, button.TextReads);

                automator.StopAutomation();
                button.TextReads = 0;
                client.Player.Play(press);
                // Zero reads: after StopAutomation the automator no longer looks at the form's
                // buttons.
                Assert.Equal(0, button.TextReads);
            }
        }
    }
}
