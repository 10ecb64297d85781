/*
 * Gives a plugin what it needs from its host, which the plugin receives in Initialize and
 * Shutdown: every activity event, a typed Get<T> lookup, further events of its own,
 * master-terminal status, a master tracker and handler registration.
 */
using System;
using TelteBex;

namespace SybeDorAlohaActivityReceiver
{
	public interface SybeDorAlohaActivityPluginHost :
		SybeDorAlohaActivityEvents
	{
		/// <summary>
		/// Get an instance of an object required by a Plugin.
		/// </summary>
		T Get<T>();

		event ActivateFloatingDashboardByTerminalDelegate ActivateFloatingDashboardByTerminalEvent;
		event CustomActivityDelegate CustomActivity;
		event CurrentCheckChangedDelegate CurrentCheckChangedEvent;
		event DisableFloatingDashboardByTerminalDelegate DisableFloatingDashboardByTerminalEvent;
		event EnterFenviviaScreenDelegate EnterFenviviaScreenEvent;
		event ExitFenviviaScreenDelegate ExitFenviviaScreenEvent;
		bool IsMaster { get; }
		int MasterTerminalId { get; }
		/// <summary>
		/// Takes a log writer from the caller and returns a tracker that exposes the master
		/// terminal id and the file server name.
		/// </summary>
		IMasterTracker GetMasterTracker(ILogWriter debout);
		/// <summary>
		/// The handler is registered under the type argument T, so the same object can be passed
		/// under different interfaces.
		/// </summary>
		void Register<T>(T handler);
		void Unregister<T>(T handler);
		event SetQuickComboLevelDelegate SetQuickComboLevelEvent;
		event ChangeItemSizeDelegate ChangeItemSizeEvent;
	}

	/// <summary>
	/// The first argument is named SourceTermId, as in the table-check-seat delegate, rather than
	/// termId.
	/// </summary>
	[Serializable]
	public delegate void SetQuickComboLevelDelegate(int SourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId, int Level, int Context);
}
