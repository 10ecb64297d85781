/*
 * Lets managed handlers subscribe to and unsubscribe from the events of a COM object that exposes
 * an IConnectionPointContainer. The connection point is looked up lazily on the first
 * subscription. Each handler gets its own IUPIClient3_SinkHelper, which is registered with Advise,
 * and the returned cookie is kept so it can later be passed to Unadvise. All the sink helpers
 * share one list. When the last one is removed, the connection point is released and both fields
 * are set to null, so the next add runs Init again. Every add and remove runs under a lock on the
 * instance.
 */
using System;

namespace EdcSvr.UpiClient.Interop
{
	internal sealed partial class IUPIClient3_EventProvider : IUPIClient3_Event, IDisposable
	{
		/// <summary>
		/// Set only by the constructor. Init reads it each time the connection point has to be
		/// looked up again.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Holds one sink helper per successful add, in the order they were added. It is null
		/// before the first add and again after the last remove releases the connection point.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// A null value here means "not connected". Each add_ method checks it to decide whether
		/// Init must run first.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Called only by the add_ methods, under the lock, when m_ConnectionPoint is null. Besides
		/// finding the connection point, it replaces the helper list with a new empty one.
		/// </summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
			// The Guid(byte[]) constructor needs exactly 16 bytes. The result is the interface ID
			// used to pick the connection point.
			Guid g = new Guid(new byte[] { 95, 211, 44, 27, 80, 222, 125, 76, 144, 188, 143, 115, 134, 16, 14, 46 });
			// If the container does not support this interface ID, the call fails and the
			// exception reaches the add_ caller. In that case the helper list is not created.
			m_ConnectionPointContainer.FindConnectionPoint(ref g, out connectionPoint);
			m_ConnectionPoint = connectionPoint;
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Each add creates a separate COM subscription. Adding the same handler twice therefore
		/// produces two helpers and two cookies, and each needs its own remove.
		/// </summary>
		public void add_GetVersion(IUPIClient3_GetVersionEventHandler handler)
		{
			lock (this)
			{
				// After the last handler has been removed, this check sees null again and
				// reconnects.
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				// A helper carries only the delegate for the event it was created for. Its other
				// delegate fields stay null, so remove_ methods for other events skip it.
				IUPIClient3_SinkHelper helper = new IUPIClient3_SinkHelper();
				int cookie = 0;
				// If Advise throws, nothing has been added to the list yet, so the list and the
				// COM subscriptions stay in step.
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_GetVersionDelegate = handler;
				// The helper is added last, only after its cookie and delegate are set. A remove
				// that later finds it can therefore always Unadvise it.
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Removes only the first helper whose GetVersion delegate equals the handler. If nothing
		/// matches, or nothing was ever added, the method does nothing.
		/// </summary>
		public void remove_GetVersion(IUPIClient3_GetVersionEventHandler handler)
		{
			lock (this)
			{
				// Null means there are no subscriptions, either because none were added or because
				// the last one was removed.
				if (m_aEventSinkHelpers != null)
				{
					// The count is taken before removal, so a value of 1 means the list is empty
					// after RemoveAt. The loop breaks right after a removal, so the stale count is
					// never used to index the list.
					int count = m_aEventSinkHelpers.Count;
					int index;
					for (index = 0; index < count; index++)
					{
						IUPIClient3_SinkHelper helper = (IUPIClient3_SinkHelper) m_aEventSinkHelpers[index];
						// Equals on delegates compares target and method. An equivalent new
						// delegate built from the same method and object therefore matches.
						if (helper.m_GetVersionDelegate != null && ((helper.m_GetVersionDelegate.Equals(handler)) == true))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							// The helper's own cookie identifies which subscription to drop on the
							// connection point.
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							// For example, add A, then add B: the list holds 2 helpers. Removing A
							// sees count 2, so the connection stays. Removing B then sees count 1,
							// so the code releases the connection point and nulls both fields.
							if (count <= 1)
							{
								// Releases this wrapper's reference to the connection point
								// object. The container itself is kept for a later Init.
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								// With the list set to null, further removes do nothing until an
								// add runs Init again.
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Works like add_GetVersion, but the handler is stored in the helper's GetPluginName slot.
		/// </summary>
		public void add_GetPluginName(IUPIClient3_GetPluginNameEventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				IUPIClient3_SinkHelper helper = new IUPIClient3_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_GetPluginNameDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Matches only helpers created by add_GetPluginName, because other helpers have a null
		/// value in this field.
		/// </summary>
		public void remove_GetPluginName(IUPIClient3_GetPluginNameEventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index;
					for (index = 0; index < count; index++)
					{
						IUPIClient3_SinkHelper helper = (IUPIClient3_SinkHelper) m_aEventSinkHelpers[index];
						if (helper.m_GetPluginNameDelegate != null && ((helper.m_GetPluginNameDelegate.Equals(handler)) == true))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (count <= 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Works like add_GetVersion, with the handler stored in the Init slot. This is unrelated
		/// to the private Init method, which only connects.
		/// </summary>
		public void add_Init(IUPIClient3_InitEventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				IUPIClient3_SinkHelper helper = new IUPIClient3_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_InitDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Removing the last helper of any event type releases the shared connection point,
		/// whichever event it belongs to.
		/// </summary>
		public void remove_Init(IUPIClient3_InitEventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index;
					for (index = 0; index < count; index++)
					{
						IUPIClient3_SinkHelper helper = (IUPIClient3_SinkHelper) m_aEventSinkHelpers[index];
						if (helper.m_InitDelegate != null && ((helper.m_InitDelegate.Equals(handler)) == true))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (count <= 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Works like add_GetVersion, for the Configure event.
		/// </summary>
		public void add_Configure(IUPIClient3_ConfigureEventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				IUPIClient3_SinkHelper helper = new IUPIClient3_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_ConfigureDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Works like remove_GetVersion, for the Configure event.
		/// </summary>
		public void remove_Configure(IUPIClient3_ConfigureEventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index;
					for (index = 0; index < count; index++)
					{
						IUPIClient3_SinkHelper helper = (IUPIClient3_SinkHelper) m_aEventSinkHelpers[index];
						if (helper.m_ConfigureDelegate != null && ((helper.m_ConfigureDelegate.Equals(handler)) == true))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (count <= 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Works like add_GetVersion, for the ProcessRequest event.
		/// </summary>
		public void add_ProcessRequest(IUPIClient3_ProcessRequestEventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				IUPIClient3_SinkHelper helper = new IUPIClient3_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_ProcessRequestDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Works like remove_GetVersion, for the ProcessRequest event.
		/// </summary>
		public void remove_ProcessRequest(IUPIClient3_ProcessRequestEventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index;
					for (index = 0; index < count; index++)
					{
						IUPIClient3_SinkHelper helper = (IUPIClient3_SinkHelper) m_aEventSinkHelpers[index];
						if (helper.m_ProcessRequestDelegate != null && ((helper.m_ProcessRequestDelegate.Equals(handler)) == true))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (count <= 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Works like add_GetVersion, for the ShutDown event.
		/// </summary>
		public void add_ShutDown(IUPIClient3_ShutDownEventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				IUPIClient3_SinkHelper helper = new IUPIClient3_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_ShutDownDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Works like remove_GetVersion, for the ShutDown event.
		/// </summary>
		public void remove_ShutDown(IUPIClient3_ShutDownEventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index;
					for (index = 0; index < count; index++)
					{
						IUPIClient3_SinkHelper helper = (IUPIClient3_SinkHelper) m_aEventSinkHelpers[index];
						if (helper.m_ShutDownDelegate != null && ((helper.m_ShutDownDelegate.Equals(handler)) == true))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (count <= 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Works like add_GetVersion, for the IsCardTypeSupported event.
		/// </summary>
		public void add_IsCardTypeSupported(IUPIClient3_IsCardTypeSupportedEventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				IUPIClient3_SinkHelper helper = new IUPIClient3_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_IsCardTypeSupportedDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Works like remove_GetVersion, for the IsCardTypeSupported event.
		/// </summary>
		public void remove_IsCardTypeSupported(IUPIClient3_IsCardTypeSupportedEventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index;
					for (index = 0; index < count; index++)
					{
						IUPIClient3_SinkHelper helper = (IUPIClient3_SinkHelper) m_aEventSinkHelpers[index];
						if (helper.m_IsCardTypeSupportedDelegate != null && ((helper.m_IsCardTypeSupportedDelegate.Equals(handler)) == true))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (count <= 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Works like add_GetVersion, for the GetSettlementProcessorID event.
		/// </summary>
		public void add_GetSettlementProcessorID(IUPIClient3_GetSettlementProcessorIDEventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				IUPIClient3_SinkHelper helper = new IUPIClient3_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_GetSettlementProcessorIDDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Works like remove_GetVersion, for the GetSettlementProcessorID event.
		/// </summary>
		public void remove_GetSettlementProcessorID(IUPIClient3_GetSettlementProcessorIDEventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index;
					for (index = 0; index < count; index++)
					{
						IUPIClient3_SinkHelper helper = (IUPIClient3_SinkHelper) m_aEventSinkHelpers[index];
						if (helper.m_GetSettlementProcessorIDDelegate != null && ((helper.m_GetSettlementProcessorIDDelegate.Equals(handler)) == true))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (count <= 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Works like add_GetVersion, for the ConfigureWithIndex event.
		/// </summary>
		public void add_ConfigureWithIndex(IUPIClient3_ConfigureWithIndexEventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				IUPIClient3_SinkHelper helper = new IUPIClient3_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_ConfigureWithIndexDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Works like remove_GetVersion, for the ConfigureWithIndex event.
		/// </summary>
		public void remove_ConfigureWithIndex(IUPIClient3_ConfigureWithIndexEventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index;
					for (index = 0; index < count; index++)
					{
						IUPIClient3_SinkHelper helper = (IUPIClient3_SinkHelper) m_aEventSinkHelpers[index];
						if (helper.m_ConfigureWithIndexDelegate != null && ((helper.m_ConfigureWithIndexDelegate.Equals(handler)) == true))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (count <= 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Works like add_GetVersion, for the IsRealtimeReversalRequired event.
		/// </summary>
		public void add_IsRealtimeReversalRequired(IUPIClient3_IsRealtimeReversalRequiredEventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				IUPIClient3_SinkHelper helper = new IUPIClient3_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_IsRealtimeReversalRequiredDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Works like remove_GetVersion, for the IsRealtimeReversalRequired event.
		/// </summary>
		public void remove_IsRealtimeReversalRequired(IUPIClient3_IsRealtimeReversalRequiredEventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index;
					for (index = 0; index < count; index++)
					{
						IUPIClient3_SinkHelper helper = (IUPIClient3_SinkHelper) m_aEventSinkHelpers[index];
						if (helper.m_IsRealtimeReversalRequiredDelegate != null && ((helper.m_IsRealtimeReversalRequiredDelegate.Equals(handler)) == true))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (count <= 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Connects nothing here. The connection point is found only when the first handler is
		/// added.
		/// </summary>
		public IUPIClient3_EventProvider(object eventSource)
		{
			// The cast throws InvalidCastException if the source does not implement
			// IConnectionPointContainer, so a bad source fails at construction time.
			m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) eventSource;
		}

		/// <summary>
		/// Follows the standard Dispose pattern: it cleans up first, then tells the garbage
		/// collector that no finalizer run is needed.
		/// </summary>
		public void Dispose()
		{
			// Cleanup runs before SuppressFinalize. If Cleanup throws, the finalizer stays
			// registered.
			Cleanup();
			GC.SuppressFinalize(this);
		}
	}
}
