/*
 * Relays a parameterless configuration-updated notification to local subscribers. Handlers attach
 * through the event, and calling StoreConfigurationUpdatedHandler fires them. Returning a null
 * lease keeps this remotable object alive indefinitely.
 */
using System;

namespace DaltaDex
{
	// Wrapper class for eFreq's notification of changes to the configuration.
	public class StoreConfigurationUpdatedWrapper : MarshalByRefObject
	{
		private StoreConfigurationUpdatedDelegate StoreConfigUpdatedEvent;

		public event StoreConfigurationUpdatedDelegate StoreConfigurationUpdatedEvent
		{
			add
			{
				StoreConfigurationUpdatedDelegate originalEvent;
				// Lock-free subscribe: combine from a snapshot, then store only if the field still
				// holds that snapshot; otherwise CompareExchange returns the newer value and the
				// loop retries.
				StoreConfigurationUpdatedDelegate newEvent = StoreConfigUpdatedEvent;
				do
				{
					originalEvent = newEvent;
					StoreConfigurationUpdatedDelegate setEvent = (StoreConfigurationUpdatedDelegate)Delegate.Combine(originalEvent, value);
					newEvent = System.Threading.Interlocked.CompareExchange(ref StoreConfigUpdatedEvent, setEvent, originalEvent);
				} while (newEvent != originalEvent);
			}
			remove
			{
				StoreConfigurationUpdatedDelegate originalEvent;
				StoreConfigurationUpdatedDelegate newEvent = StoreConfigUpdatedEvent;
				do
				{
					originalEvent = newEvent;
					// The same retry loop using Delegate.Remove; removing a handler never added
					// leaves the list unchanged.
					StoreConfigurationUpdatedDelegate setEvent = (StoreConfigurationUpdatedDelegate) Delegate.Remove(originalEvent, value);
					newEvent = System.Threading.Interlocked.CompareExchange(ref StoreConfigUpdatedEvent, setEvent, originalEvent);
				} while (newEvent != originalEvent);
			}
		} // public event StoreConfigurationUpdatedDelegate StoreConfigurationUpdatedEvent

		public void StoreConfigurationUpdatedHandler()
		{
			if (StoreConfigUpdatedEvent != null)
				StoreConfigUpdatedEvent();
		} // public void StoreConfigurationUpdatedHandler()

		public override object InitializeLifetimeService()
		{
			return null;
		} // public override object InitializeLifetimeService()
	} // public class StoreConfigurationUpdatedWrapper : MarshalByRefObject
} // namespace DaltaDex
