/*
 * Connects to the AtgConnect entities for one terminal and tracks whether they are ready.
 * Initialize gets the entities from the factory and routes their ready-state events through a
 * wrapper to OnEntitiesReadyStateChanged. If the entities are already ready, it calls that handler
 * directly. The handler records the new state and, when ready, looks up the terminal's operations
 * object. It raises ReadyStateChanged only when the state really changed.
 */
using System;
using System.Runtime.InteropServices;
using TelteBex;
using AtgConnect;
using AppLogging;

namespace Dalrorex.AlohaConnection
{
	[ComVisible(false)]
	internal class AlohaConnector
	{
		private ILogWriter logWriter;

		private ReadyStateChangedWrapper readyStateWrapper;

		private int terminalId;

		private IAlohaEntities alohaEntities;

		private ITerminalOps terminalOps;

		private bool isReady;

		public event ReadyStateChangedDel ReadyStateChanged;

		public IAlohaEntities GetAlohaEntities()
		{
			return this.alohaEntities;
		}

		private void SetAlohaEntities(IAlohaEntities entities)
		{
			this.alohaEntities = entities;
		}

		public ITerminalOps GetTerminalOps()
		{
			return this.terminalOps;
		}

		private void SetTerminalOps(ITerminalOps ops)
		{
			this.terminalOps = ops;
		}

		public bool GetIsReady()
		{
			return this.isReady;
		}

		private void SetIsReady(bool ready)
		{
			this.isReady = ready;
		}

		/// <summary>
		/// A null writer is replaced by a writer built with the same arguments PosLogger uses.
		/// </summary>
		public AlohaConnector(ILogWriter writer, int terminal)
		{
			if (writer == null)
			{
				writer = DeboutWriter.ProvideLogWriter("RalriNix", "DEBOUT.RalriNix");
			}
			this.logWriter = writer;
			this.terminalId = terminal;
		}

		public bool Initialize()
		{
			// Entities are fetched from the factory only while none are held. The wrapper and both
			// subscriptions below are still made again on every call.
			if (this.GetAlohaEntities() == null)
			{
				this.logWriter.Write("Using AtgConnect, InitEntities()");
				try
				{
					this.SetAlohaEntities(AlohaEntitiesFactory.GetAlohaEntities());
				}
				catch (Exception ex)
				{
					this.logWriter.WriteException("InitEntities() threw while trying to get AlohaEntities", ex, "InitEntities", 53);
					// Left null so that a later call tries the factory again.
					this.SetAlohaEntities(null);
					return false;
				}
			}
			this.readyStateWrapper = new ReadyStateChangedWrapper();
			this.GetAlohaEntities().ReadyStateChanged += this.readyStateWrapper.ReadyStateChangedHander;
			this.readyStateWrapper.ReadyStateChanged += this.OnEntitiesReadyStateChanged;
			try
			{
				// Copying IsReady first makes stateChanged false in the direct handler call below,
				// so Initialize itself never raises ReadyStateChanged.
				this.SetIsReady(this.GetAlohaEntities().IsReady);
				if (this.GetIsReady())
				{
					this.OnEntitiesReadyStateChanged(new ReadyStateChangedArgs(true, string.Empty));
				}
				else
				{
					this.logWriter.Write("AlohaEntities.IsReady == false");
				}
			}
			catch (Exception ex)
			{
				this.logWriter.WriteException("InitEntities() threw", ex, "InitEntities", 79);
				return false;
			}
			return true;
		}

		private void OnEntitiesReadyStateChanged(ReadyStateChangedArgs args)
		{
			// With feature flag 140 off, the event is ignored: isReady, terminalOps and
			// ReadyStateChanged are all left untouched.
			if (FeatureFlags.FeatureFlags.IsEnabled(140))
			{
				try
				{
					string logLine = "AlohaEntities ReadyStateChnged fired IsReady: " + args.NewState + ", old state: " + this.GetIsReady();
					if (!string.IsNullOrEmpty(args.Line1))
					{
						logLine = logLine + ", OldState: " + args.Line1;
					}
					this.logWriter.Write(logLine);
					// Compared before SetIsReady overwrites the old value.
					bool stateChanged = !(this.GetIsReady() == args.NewState);
					this.SetIsReady(args.NewState);
					if (this.GetIsReady())
					{
						this.SetTerminalOps(this.GetAlohaEntities().FindTerminalOps(this.terminalId));
						if (this.GetTerminalOps() == null)
						{
							this.logWriter.Write(LogSeverityLevel.Error, "EntitiesReadyStateChanged(): LocalTerminalOps is null");
							// Returns without raising ReadyStateChanged, even though isReady has
							// already been set to true.
							return;
						}
					}
					// On a change to not ready, terminalOps keeps its last value and the event is
					// still raised.
					if (stateChanged && this.ReadyStateChanged != null)
					{
						this.ReadyStateChanged(args);
					}
				}
				catch (Exception ex)
				{
					this.logWriter.WriteException("AlohaEntities ReadyStateChanged fired", ex, "EntitiesReadyStateChanged", 119);
				}
			}
		}
	}
}
