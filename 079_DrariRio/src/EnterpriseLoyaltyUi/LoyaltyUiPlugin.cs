/*
 * Connects a point-of-sale host to a loyalty integration module. Its job is to show loyalty,
 * member-report and dynamic-comp screens and to route swiped cards to the right screen. Initialize
 * builds the log, settings, worker pool, terminal connection, presenter and screen controllers,
 * and subscribes to host events. Screens stay blocked until SetIntegration supplies the loyalty
 * client and a first store configuration arrives through OnConfigurationUpdated. Every entry point
 * checks the same readiness state. Screen work is posted to the presenter's
 * SynchronizationContext, and the shared currentEmployeeId is set on login and cleared on logout.
 */
namespace EnterpriseLoyaltyUi {
	using System;
	using System.IO;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using System.Threading;
	using System.Collections; 
	using System.Collections.Generic;
	using System.Data;
	using System.Text;
	using System.Windows.Forms;
	using Amib.Threading;
	using Aloha.Translation;
	using TelteBex;
	using AtgConnect;
	using DrariRio;
	using RalreTia;
	using LoyaltyScreens;
	using SybeDorAlohaActivityReceiver;
	using SybeDorCommon;
	using SybeDorEnterpriseLoyaltyClient;
	using Newtonsoft.Json;
	using CompCoupons;
	using LoyaltyConnect;

	/// <summary>
	/// Main plugin class
	/// </summary>
	internal class LoyaltyUiPlugin :
		SybeDorAlohaActivityPluginBase,
		ILoyaltyIntegrationClient<SybeDorEnterpriseLoyaltyClient.InternalLoyaltyInterface> {

		/// <summary>
		/// Current cashier employee ID (0 if not logged in).
		/// </summary>
		private int currentEmployeeId;

		/// <summary>
		/// True if configuration settings from the Aloha Loyalty Interface a received.
		/// </summary>
		private bool settingsReceived = false;

		/// <summary>
		/// Key-sorted view of the last configuration that was applied. It is null until the first
		/// update and is compared against each new update so that repeats can be skipped.
		/// </summary>
		private IOrderedEnumerable<KeyValuePair<string, string>> lastConfiguration;

		/// <summary>
		/// Plugin settings.
		/// </summary>
		private Settings PluginSettings { get; set; }

		/// <summary>
		/// Log writer.
		/// </summary>
		private ILogWriter Log { get; set; }

		/// <summary>
		/// ZallenixConnect provider.
		/// </summary>
		private SybeDorConnectProvider Connection { get; set; }

		/// <summary>
		/// Screen controllers common functionality.
		/// </summary>
		private Presenter ScreenPresenter { get; set; }

		/// <summary>
		/// Loyalty screen controller.
		/// </summary>
		private LoyaltyScreenController LoyaltyController { get; set; }

		/// <summary>
		/// Member report screen controller.
		/// </summary>
		private ReportsLoyaltyScreenController ReportsController { get; set; }

		/// <summary>
		/// Dynamic comp screen controller.
		/// </summary>
		private DynamicCompController CompController { get; set; }
		
		/// <summary>
		/// Loyalty integration interface.
		/// </summary>
		private SybeDorEnterpriseLoyaltyClient.InternalLoyaltyInterface LoyaltyIntegration { get; set; }

		/// <summary>
		/// Asynchronous loyalty client.
		/// </summary>
		private AsyncLoyaltyClient LoyaltyClient { get; set; }

		/// <summary>
		/// Thread pool.
		/// </summary>
		private Amib.Threading.SmartThreadPool WorkerPool { get; set; }
		
		/// <summary>
		/// Comp coupon controller.
		/// </summary>
		private CompCouponController CouponController { get; set; }

		/// <summary>
		/// SybeDorAlohaActivityPlugin interface implementation
		/// </summary>
		public void Initialize(SybeDorAlohaActivityPluginHost host) {
			// Any exception here is swallowed. If creating the log writer itself fails, nothing is
			// recorded and the plugin stays uninitialized.
			try {
				// create log writer
				Log = DeboutWriter.ProvideLogWriter("ZallenixLoyaltyUI", "DEBOUT.IxtaRo");

				// Settings and the worker pool must exist before InitializePlugin, because the
				// presenter, the controllers and the language setup read them.
				PluginSettings = new Settings(AtgSettings.Instance);
				// The pool runs between one and four threads and is shared by the presenter and,
				// later, the asynchronous loyalty client.
				WorkerPool = new Amib.Threading.SmartThreadPool(new STPStartInfo() {
					MinWorkerThreads = 1,
					MaxWorkerThreads = 4
				});

				InitializePlugin(host);
				
				Log.Write(LogSeverityLevel.Info, "DrariRio initialized");
			} catch (Exception ex) {
				if (Log != null) {
					Log.WriteException("Initialize", ex, "Initialize", 58);
				}
			}
		}

		/// <summary>
		/// SybeDorAlohaActivityPlugin interface implementation
		/// </summary>
		public void Startup(int terminalId, int reason) { }

		private void InitializePlugin(SybeDorAlohaActivityPluginHost host) {
			// Runs after PluginSettings is created because it reads the configured language.
			InitializeAlohaTranslation();
			PluginSettings.InitializeLocalizableStrings();

			// create and initialize terminal connection class
			Connection = new ConnectProvider(AtgSettings.Instance.TermNum, Log);
			// The comp-validation delegate is assigned before Initialize runs on the connection.
			Connection.ValidateComp = OnValidateComp;
			Connection.Initialize();

			// create screen controllers
			ScreenPresenter = new Presenter(Connection, WorkerPool, PluginSettings, Log);
			CreateScreenControllers();
			SubscribeToHostEvents(host);

			// Gives the loyalty controller an empty configuration until the real store
			// configuration arrives. settingsReceived stays false, so screens remain blocked.
			Dictionary<string, string> emptyConfig = new Dictionary<string, string>();
			LoyaltyController.UpdateConfiguration(new AtgSetting(emptyConfig));
		}

		/// <summary>
		/// Returns the result of the coupon controller's serial-number prompt, made on behalf of
		/// the currently logged-in cashier (0 if none).
		/// </summary>
		private int OnValidateComp(AtgConnect.CompType compType) {
			Log.WriteFunctionStart("OnValidateComp", new object[] { compType });
			return Log.WriteFunctionReturning<int>("OnValidateComp", CouponController.PromptForCompSerialNumber(compType, currentEmployeeId));
		}

		/// <summary>
		/// Create screen controllers
		/// </summary>
		private void CreateScreenControllers() {
			// The MultimemberEnabled setting is read once here, so the controller type is fixed
			// for the plugin's lifetime.
			if (PluginSettings.MultimemberEnabled) {
				MemberStorage memberStorage = new MemberStorage(Connection, Log);
				LoyaltyController = new MultiMemberLoyaltyScreenController(Log, ScreenPresenter, memberStorage, PluginSettings);
			} else {
				LoyaltyController = new SingleMemberLoyaltyScreenController(Log, ScreenPresenter, PluginSettings);
			}

			ReportsController = new ReportsLoyaltyScreenController(Log, ScreenPresenter, PluginSettings, Connection);
			CouponController = new CompCouponController(Log, ScreenPresenter, PluginSettings, Connection);
			CompController = new DynamicCompController(Log, ScreenPresenter, PluginSettings, Connection);
		}

		/// <summary>
		/// SybeDorAlohaActivityPlugin interface implementation
		/// </summary>
		public void Shutdown(SybeDorAlohaActivityPluginHost host) { }

		private void SubscribeToHostEvents(SybeDorAlohaActivityPluginHost pluginHost) {
			pluginHost.CustomActivity += OnCustomActivity;
			pluginHost.LogInEvent += OnLogIn;
			pluginHost.LogOutEvent += OnLogOut;

			// Registers this object as a loyalty client, which is how SetIntegration and Reset get
			// called.
			var host = pluginHost.Get<ILoyaltyIntegrationManager>();
			host.AddClient(this);
		}

		/// <summary>
		/// Example: after login as 12, a logout clears currentEmployeeId at once and posts a
		/// handler carrying 12. A second logout finds 0 and is only logged.
		/// </summary>
		private void OnLogOut(int terminalId, int employeeId, string employeeName) {
			LogoutHandler handler = new LogoutHandler();
			handler.employeeId = employeeId;
			handler.owner = this;
			if (0 == currentEmployeeId) {
				Log.Write(TelteBex.LogSeverityLevel.Info, "Logout skipped");
			} else {
				currentEmployeeId = 0;
				// Controller cleanup runs on the presenter's context rather than on the host event
				// thread.
				ScreenPresenter.SynchronizationContext.Post(new SendOrPostCallback(handler.OnLogoutPosted), null);
			}
		}

		private void OnCustomActivity(int terminalId, string activity) {
			// Any other activity code is ignored.
			switch (activity) {
				case "EFREQ_LOYALTY_PLUGIN":
					ShowLoyaltyScreen();
					break;
				case "EFREQ_MEMBER_REPORT":
					PrintMemberReport();
					break;
				case "EFREQ_DYNAMIC_COMP":
					ShowDynamicCompDialog();
					break;
			}
		}

		/// <summary>
		/// Опрашивает код действия EFREQ_LOYALTY_PLUGIN
		/// Показывает screen панели Лояльности
		/// </summary>
		private void ShowLoyaltyScreen() {
			// When not ready, EnsureReady has already shown the reason to the user.
			if (!EnsureReady("ShowLoyaltyScreen")) {
				return;
			}

			AlohaWindowHelper.InitializeParentWindow(Log);
			int checkId = Connection.GetCurrentCheckId();
			// The context carries the current check's data and the logged-in cashier.
			LoyaltyContext context = CreateContext(checkId, currentEmployeeId);
			LoyaltyController.SetContext(context);
			LoyaltyController.SetLoyalty(LoyaltyClient);
			ScreenPresenter.ShowLoyaltyDialog(LoyaltyController);
		}

		private void PrintMemberReport() {
			if (!EnsureReady("PrintMemberReport")) {
				return;
			}

			AlohaWindowHelper.InitializeParentWindow(Log);
			int checkId = Connection.GetCurrentCheckId();
			LoyaltyContext context = CreateContext(checkId, currentEmployeeId);
			CheckData checkData = context.CheckData;
			LoyaltyMember[] members = checkData.Members;

			ReportsController.SetContext(context);
			ReportsController.SetLoyalty(LoyaltyClient);
			// The dialog opens when the check has no members or multimember mode is on. Otherwise
			// the first member's report prints directly, for example single-member mode with one
			// card on the check.
			if (members.Length == 0 || PluginSettings.MultimemberEnabled) {
				ScreenPresenter.ShowReportsDialog(ReportsController);
				return;
			}

			ReportsController.PrintReport(members[0].CardNumber);
		}

		private void ShowDynamicCompDialog() {
			if (!EnsureReady("ShowDynamicCompDialog")) {
				return;
			}

			AlohaWindowHelper.InitializeParentWindow(Log);
			// The returned check id is not used; this dialog's context holds only the employee id
			// and no check data.
			Connection.GetCurrentCheckId();
			CompController.SetLoyalty(LoyaltyClient);
			var context = new LoyaltyContext() {
				EmployeeId = currentEmployeeId,
			};
			CompController.SetContext(context);
			ScreenPresenter.ShowDynamicCompDialog(CompController);
		}

		/// <summary>
		/// Checks run in a fixed order, and the first failure picks the message. Example:
		/// connection ready but no client gives the not-initialized text even if settings are also
		/// missing.
		/// </summary>
		private bool CheckReady(string operation, out string message) {
			if (!Connection.IsReady) {
				Log.Write(LogSeverityLevel.Info, operation + ": ZallenixConnect is not ready yet. Exiting.");
				message = PluginSettings.TextZallenixConnectIsNotReadyYet;
				return false;
			}

			if (LoyaltyClient == null) {
				Log.Write(LogSeverityLevel.Info, operation + ": LoyaltyClient is not initialized yet. Exiting.");
				message = PluginSettings.TextLoyaltyIsNotInitializedYet;
				return false;
			}

			if (!settingsReceived) {
				Log.Write(LogSeverityLevel.Info, operation + ": Loyalty settings have not been loaded yet.  Exiting.");
				message = PluginSettings.TextLoyaltySettingsNotAvailable;
				return false;
			}

			message = null;
			return true;
		}

		/// <summary>
		/// Silent variant: logs the reason but shows nothing, used for card swipes.
		/// </summary>
		private bool IsReady(string operation) {
			string message;
			return CheckReady(operation, out message);
		}

		private bool EnsureReady(string operation) {
			string message;
			if (!CheckReady(operation, out message)) {
				ScreenPresenter.ShowMessage(message);
				return false;
			}

			return true;
		}

		/// <summary>
		/// When not ready or when the card number is empty, this returns without calling the
		/// callback.
		/// </summary>
		public void LoyaltyCardDetected(Aloha.Loyalty.CardDetectedArgs args, LoyaltyCardProcessedDelegate callback) {
			Log.Write(
				LogSeverityLevel.Info, 
				"LoyaltyCardDetected: {0}, CheckId={1}, EmployeeId={2}", 
				new object[] { TelteBex.Utils.MaskCreditCardNumber(args.CardNumber) ?? "null", args.CheckId, args.EmployeeId }
			);

			if (!IsReady("LoyaltyCardDetected") || string.IsNullOrEmpty(args.CardNumber)) {
				return;
			}

			// Removes a leading "AE" in any letter case, for example "ae12345" becomes "12345".
			if (args.CardNumber.StartsWith("AE", StringComparison.OrdinalIgnoreCase)) {
				args.CardNumber = args.CardNumber.Substring("AE".Length);
			}

			// During payment, the card goes straight to the assignment screen on the calling
			// thread together with the callback. Otherwise it is posted to the UI context and the
			// callback is not used.
			if (args.IsPaymentInProgress) {
				HandleStoredValueGiftCard(args, callback);
				return;
			}

			ScreenPresenter.SynchronizationContext.Post(new SendOrPostCallback(HandleLoyaltyCard), args);
		}

		/// <summary>
		/// Priority: an open reports number pad takes the swipe, an open comp dialog swallows it,
		/// and otherwise the loyalty controller handles it.
		/// </summary>
		private void HandleLoyaltyCard(object state) {
			try {
				Aloha.Loyalty.CardDetectedArgs args = (Aloha.Loyalty.CardDetectedArgs)state;
				if (ScreenPresenter.IsReportsNumberPadVisible) {
					ReportsController.OnMagcardSwipe(args.CardNumber, args.TrackData);
					return;
				}

				if (ScreenPresenter.IsDynamicCompDialogVisible) {
					return;
				}

				// With no loyalty pad open, the card is accepted only under the order-screen rule,
				// and the parent window is prepared before a screen appears.
				if (!ScreenPresenter.IsLoyaltyNumberPadVisible) {
					if (!CanAcceptLoyaltyCard()) {
						return;
					}

					AlohaWindowHelper.InitializeParentWindow(Log);
				}

				LoyaltyContext context = CreateContext(args.CheckId, args.EmployeeId);
				LoyaltyController.SetLoyalty(LoyaltyClient);
				LoyaltyController.OnMagcardSwipe(args.CardNumber, args.TrackData, context);
			} catch (Exception ex) {
				// Exceptions are logged so a faulty swipe does not escape into the posted
				// callback.
				Log.WriteException("HandleLoyaltyCard", ex, "HandleLoyaltyCard", 327);
			}
		}

		private void HandleStoredValueGiftCard(Aloha.Loyalty.CardDetectedArgs args, LoyaltyCardProcessedDelegate callback) {
			try {
				LoyaltyAssignmentScreen screen = new LoyaltyAssignmentScreen(Log, ScreenPresenter, PluginSettings);
				LoyaltyContext context = CreateContext(args.CheckId, args.EmployeeId);
				screen.SetLoyalty(LoyaltyClient);
				screen.BeginCardProcessing(context, args, callback);
			} catch (Exception ex) {
				Log.WriteException("HandleStoredValueGiftCard", ex, "HandleStoredValueGiftCard", 343);
			}
		}

		/// <summary>
		/// Table-service terminals accept swipes outside the loyalty pad only when
		/// AcceptLoyaltyCardsFromOrderScreen is set; other terminals always accept them.
		/// </summary>
		private bool CanAcceptLoyaltyCard() {
			return PluginSettings.AcceptLoyaltyCardsFromOrderScreen || !Connection.IsTableService;
		}

		/// <summary>
		/// Check data is fetched fresh from the connection on every call.
		/// </summary>
		private LoyaltyContext CreateContext(int checkId, int employeeId) {
			CheckData checkData = Connection.GetCheckData(checkId);
			return new LoyaltyContext() {
				CheckId = checkId,
				EmployeeId = employeeId,
				CheckData = checkData,
			};
		}

		public void SetIntegration(SybeDorEnterpriseLoyaltyClient.InternalLoyaltyInterface integration) {
			Log.Write(LogSeverityLevel.Info, "DrariRio paired with loyalty integration module.");

			LoyaltyIntegration = integration;
			// The client is given the presenter's context and the shared pool, so its results can
			// be marshalled back to the UI.
			LoyaltyClient = new AsyncLoyaltyClient(integration, Connection, ScreenPresenter.SynchronizationContext, WorkerPool, Log);
			LoyaltyIntegration.ConfigurationUpdated += OnConfigurationUpdated;
			// The subscription comes first so that the store configuration sent in reply reaches
			// OnConfigurationUpdated.
			LoyaltyIntegration.RequestStoreConfiguration();
			if (CouponController != null) {
				CouponController.PairLoyaltyClient(LoyaltyIntegration);
			}
		}

		private void OnConfigurationUpdated(IDictionary<string, string> loyaltyConfigData, bool cached) {
			Log.WriteFunctionStart("LoyaltyIntegrationOnConfigurationUpdated");
			// Sorting by key makes the comparison independent of dictionary order. Example:
			// {b=2,a=1} followed by {a=1,b=2} counts as the same and is ignored.
			IOrderedEnumerable<KeyValuePair<string, string>> ordered = loyaltyConfigData.OrderBy(entry => entry.Key);
			if (lastConfiguration != null && lastConfiguration.SequenceEqual(ordered)) {
				Log.Write("Ignoring OnConfigurationUpdated, new data is the same as previously received");
			} else {
				lastConfiguration = ordered;
				Log.Write("Received updated configuration, cached: {0}", new object[] { cached });
				OnStoreConfigurationUpdate(loyaltyConfigData);
				Log.WriteFunctionEnd("LoyaltyIntegrationOnConfigurationUpdated");
			}
		}

		/// <summary>
		/// After this, CheckReady reports the client as not initialized. settingsReceived and
		/// lastConfiguration keep their values.
		/// </summary>
		public void Reset() {
			LoyaltyIntegration = null;
			LoyaltyClient = null;
			LoyaltyController.SetLoyalty(null);
			ReportsController.SetLoyalty(null);
		}

		private void OnStoreConfigurationUpdate(IDictionary<string, string> config) {
			try {
				DumpConfiguration(config);
				// The controllers receive a copy of the dictionary, not the caller's instance.
				var setting = new AtgSetting(new Dictionary<string, string>(config));
				LoyaltyController.UpdateConfiguration(setting);
				ReportsController.UpdateConfiguration(setting);
				Log.Write(LogSeverityLevel.Info, "Store configuration updated");
				// Reached only if both controllers accepted the configuration; an exception leaves
				// the flag unchanged.
				settingsReceived = true;
			} catch (Exception ex) {
				Log.WriteException("OnStoreConfigurationUpdate", ex, "OnStoreConfigurationUpdate", 422);
			}
		}

		private void DumpConfiguration(IDictionary<string, string> config) {
			// The dump is written only when the named custom debug switch is on.
			if (Log.IsCustomDeboutOn("DebugEnterpriseLoyaltyUI")) {
				StringBuilder builder = new StringBuilder();
				builder.AppendLine();
				foreach (KeyValuePair<string, string> item in config) {
					// Escaping LF and dropping CR keeps each entry on one log line, for example
					// "x\r\ny" is written as x\ny.
					builder.AppendLine(item.Key + "=" + item.Value.Replace("\n", "\\n").Replace("\r", ""));
				}
				Log.WriteCustom("DebugEnterpriseLoyaltyUI", builder.ToString());
			}
		}

		private void InitializeAlohaTranslation() {
			Language language = null;
			// Translation data is read from the DATA folder under the configured directory.
			LanguageManager.Instance.DataFolder = Path.Combine(AtgSettings.Instance.FenviviaDir, "DATA");
			if (!string.IsNullOrEmpty(PluginSettings.Language)) {
				try {
					// A language that fails to load is logged and treated as not configured.
					language = LanguageManager.Instance.AddLanguage(PluginSettings.Language);
				} catch (Exception ex) {
					Log.WriteException("InitializeAlohaTranslation", ex, "InitializeAlohaTranslation", 455);
				}
			}

			if (language != null) {
				LanguageManager.Instance.CurrentLanguage = language;
			} else if (LanguageManager.Instance.CurrentLanguage == null) {
				// Used only when no language was loaded and none is current yet.
				LanguageManager.Instance.AddLanguage("en");
			}
		}

		public LoyaltyUiPlugin() { }

		private void OnLogIn(int terminalId, int employeeId, string employeeName) {
			currentEmployeeId = employeeId;
		}

		/// <summary>
		/// Carries the plugin and the logged-out employee id into the callback that is posted to
		/// the UI context.
		/// </summary>
		private sealed class LogoutHandler {
			/// <summary>
			/// Вызывающий this-объект
			/// </summary>
			public LoyaltyUiPlugin owner;

			/// <summary>
			/// Захваченный параметр 'employeeId' лексического окружения 'OnLogOut'
			/// </summary>
			public int employeeId;

			public void OnLogoutPosted(object state) {
				owner.Log.Write(LogSeverityLevel.Info, "Logout");
				// Coupon processing is told about the forced logout before the three screen
				// controllers are notified.
				if (owner.CouponController != null) {
					owner.CouponController.RaiseForcedLogOut();
				}
				owner.LoyaltyController.EmployeeLoggedOut(employeeId);
				owner.ReportsController.EmployeeLoggedOut(employeeId);
				owner.CompController.EmployeeLoggedOut(employeeId);
			}
		}
	}
}
