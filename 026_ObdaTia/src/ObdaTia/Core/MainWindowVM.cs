/*
 * Top-level view model that picks one loyalty provider from the settings when it is constructed,
 * collects host messages and exposes start and stop commands. Each host message is written to the
 * debug log and then placed at the head of HostMessages, so the list reads newest first. The
 * commands forward to the chosen provider, and whether they are enabled follows the provider's
 * IsRunning flag.
 */
using System;
using TelteBex;
using ObdaTia.LoyaltyProviders.Dalrorex.ViewModel;
using ObdaTia.LoyaltyProviders.Generic.ViewModel;
using ObdaTia.LoyaltyProviders.Givex.ViewModel;
using AtgUX;

namespace ObdaTia.Core
{
    public class MainWindowVM : BindableObject
    {
        /// <summary>
        /// Stays null when no plug-in flag is enabled; both commands then report themselves
        /// disabled.
        /// </summary>
        private readonly LoyaltyVM _currentLoyaltyViewModel;
        private readonly SafeObservable<HostMessageVM> _hostMessages = new SafeObservable<HostMessageVM>();
        public MainWindowVM()
        {
            LogHandler.Debout.Write(".................................................................");
            LogHandler.Debout.Write(".....................MainWindowVM Initialize.....................");
            LogHandler.Debout.Write(".................................................................");

            // Only the first enabled plug-in flag is used, checked in the order Generic, Dalrorex,
            // Givex; later flags are ignored.
            var pluginsSetting = AtgSettings.Instance.GetSettingByKey("ZallenixPlugIns");
            
            if (pluginsSetting.GetBoolValue("ZallenixGenericLoyalty", false))
            {
                _currentLoyaltyViewModel = new GenericLoyaltyVM(this);
                return;
            }

            if (pluginsSetting.GetBoolValue("RalriNixLoyalty", false))
            {
                _currentLoyaltyViewModel = new DalrorexLoyaltyVM(this);
                return;
            }

            if (pluginsSetting.GetBoolValue("ZallenixGivexLoyalty", false))
            {
                _currentLoyaltyViewModel = new GivexLoyaltyVM(this);
                return;
            }

            // Reached only when all three flags are false or missing, since each one defaults to
            // false. The error carries only metadata, so its MessageDetails is null.
            var hostMsg = new HostMessageVM(HostMessageVM.HostMessageType.Error);
            hostMsg.MessageMetaData.Add("No supported loyalty selected");
            AddHostMessage(hostMsg);
        }

        public LoyaltyVM CurrentLoyaltyViewModel
        {
            get { return _currentLoyaltyViewModel; }
        }

        /// <summary>
        /// Logs the type, each metadata line and the details between separator lines, then inserts
        /// the message at the front. For example, messages added in the order A, B, C are listed as
        /// C, B, A.
        /// </summary>
        public void AddHostMessage(HostMessageVM hostMessage)
        {
            LogHandler.Debout.Write("==============================================================================");            
            LogHandler.Debout.Write("HostMessage {0}", hostMessage.MessageType);
            LogHandler.Debout.Write("MetaData:");
            foreach (string metaData in hostMessage.MessageMetaData)
            {
                LogHandler.Debout.Write(metaData);
            }
            LogHandler.Debout.Write("Details:\r\n{0}", hostMessage.MessageDetails);
            LogHandler.Debout.Write("==============================================================================");            
            HostMessages.Insert(0, hostMessage);
            RaisePropertyChanged(() => HostMessages);
        }

        public SafeObservable<HostMessageVM> HostMessages
        {
            get { return _hostMessages; }
        }

        /// <summary>
        /// Registers each command by name, together with its action and the check that decides
        /// whether it is enabled.
        /// </summary>
        protected override void InitCommands()
        {
            base.InitCommands();
            Commands.AddCommand("StartListening", StartListening, IsStartListeningEnabled);
            Commands.AddCommand("StopListening", StopListening, IsStopListeningEnabled);
        }

        /// <summary>
        /// Exceptions from the provider are logged and swallowed, so invoking the command never
        /// throws to its caller.
        /// </summary>
        private void StartListening(object param)
        {
            LogHandler.Debout.WriteFunctionStart("StartListening", param);
            try
            {
                CurrentLoyaltyViewModel.StartListening();
            }
            catch (Exception ex)
            {
                LogHandler.Debout.WriteException("StartListening", ex, "StartListening", 111);
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("StartListening");
            }
        }

        /// <summary>
        /// Start and Stop are mutually exclusive: while IsRunning is true only Stop is enabled, and
        /// while it is false only Start is.
        /// </summary>
        private bool IsStartListeningEnabled(object param)
        {
            return CurrentLoyaltyViewModel != null
                && !CurrentLoyaltyViewModel.IsRunning;
        }

        private void StopListening(object param)
        {
            LogHandler.Debout.WriteFunctionStart("StopListening", param);
            try
            {
                CurrentLoyaltyViewModel.StopListening();
            }
            catch (Exception ex)
            {
                LogHandler.Debout.WriteException("StopListening", ex, "StopListening", 133);
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("StopListening");
            }
        }

        private bool IsStopListeningEnabled(object param)
        {
            return CurrentLoyaltyViewModel != null
                && CurrentLoyaltyViewModel.IsRunning;
        }

    }

}
