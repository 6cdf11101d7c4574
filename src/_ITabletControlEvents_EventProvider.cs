using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;
using System.Threading;

// Source interface support
// Supporting dynamic hookup of outgoing COM events and sinks requires source-interface IConnectionPoint support
// This support is being supplied by this wrapper class.

namespace MELVOMEX.TabCon
{
	[ComVisible(false)]
	internal sealed partial class _ITabletControlEvents_EventProvider : _ITabletControlEvents_Event, IDisposable
	{
		// Connection point container for outgoing interfaces
		private IConnectionPointContainer m_ConnectionPointContainer;
		// Connection point for the _ITabletControlEvents interface
		private IConnectionPoint m_ConnectionPoint;
		// Array of event sinks
		private ArrayList m_aEventSinkHelpers;

		// Constructor
		public _ITabletControlEvents_EventProvider(object pCPC)
		{
			// The cast throws if the object is not a connection point container. The COM lookup
			// waits until the first subscription.
			m_ConnectionPointContainer = (IConnectionPointContainer)pCPC;
		}

		// Lazy init routine that sets up the connection point. 
		private void Init()
		{
			// Find the connection point for the _ITabletControlEvents interface
			// The connection point for this interface ID is the one the sink helpers are advised
			// on; if the control exposes no such point, FindConnectionPoint throws.
			Guid eventInterfaceId = new Guid(0x09811542, 0x1621, 0x4306, 0xAE, 0x4D, 0xEA, 0xB4, 0xD0, 0x87, 0x10, 0x8C);
			m_ConnectionPointContainer.FindConnectionPoint(ref eventInterfaceId, out m_ConnectionPoint);

			// Create internal event sink array
			m_aEventSinkHelpers = new ArrayList();
		}

		// Add delegates to this handler using a "+=" to this event to receive Tablet Point from the Control
		public void add_TabletPoint(_ITabletControlEvents_TabletPointEventHandler eventSink)
		{
			// One lock on this instance serializes every add and remove across all three events,
			// because they share one connection point and one sink list.
			Monitor.Enter(this);
			try
			{
				// The connection point is null before the first subscription and again after the
				// last one is removed, so Init runs once per such cycle and starts with an empty
				// list.
				if (m_ConnectionPoint == null)
				{
					Init();
				}

				// Create a new SinkHelper.
				_ITabletControlEvents_SinkHelper pSinkHelper = new _ITabletControlEvents_SinkHelper();

				// Insert the SinkHelper into the connection point.
				// Advise runs before the helper is stored, so if it throws the list is left
				// unchanged. The cookie is kept because Unadvise needs it.
				m_ConnectionPoint.Advise(pSinkHelper, out pSinkHelper.m_dwCookie);
				// Each helper holds a single delegate, so every += gets its own advised sink.
				pSinkHelper.m_TabletPointDelegate = eventSink;

				// Add the new sink to our event sink collection.
				m_aEventSinkHelpers.Add(pSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		// Remove delegates to this handler using a "-=" to this event to stop receiving Tablet Point from the Control
		public void remove_TabletPoint(_ITabletControlEvents_TabletPointEventHandler eventSink)
		{
			Monitor.Enter(this);
			try
			{
				// The list is null when nothing is subscribed; removing then does nothing.
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for(int index = 0; index < count; ++index)
					{
						_ITabletControlEvents_SinkHelper pSinkHelper = (_ITabletControlEvents_SinkHelper)m_aEventSinkHelpers[index];
						// Delegate equality compares target and method. If a handler was added
						// twice, one -= removes only the first match.
						if ((null != pSinkHelper.m_TabletPointDelegate) && (pSinkHelper.m_TabletPointDelegate.Equals(eventSink)))
						{
							// If we found a match then remove the sink from the collection and unhook
							// the connection point. 
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(pSinkHelper.m_dwCookie);

							// If we just removed the last event sink in our collection then we should
							// clean things up and go back to a virgin state.
							if(count == 1)
							{
								// count was read before RemoveAt, so 1 means the list is now
								// empty. Releasing the connection point makes the next add call
								// Init again.
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}

							// Stopping here matters because RemoveAt has shortened the list below
							// the cached count.
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		// Add delegates to this handler using a "+=" to this event to receive Tablet Function Block from the Control
		public void add_TabletFunctionBlock(_ITabletControlEvents_TabletFunctionBlockEventHandler eventSink)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

				// Create a new SinkHelper.
				_ITabletControlEvents_SinkHelper pSinkHelper = new _ITabletControlEvents_SinkHelper();

				// Insert the SinkHelper into the connection point.
				m_ConnectionPoint.Advise(pSinkHelper, out pSinkHelper.m_dwCookie);
				pSinkHelper.m_TabletFunctionBlockDelegate = eventSink;

				// Add the new sink to our event sink collection.
				m_aEventSinkHelpers.Add(pSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		// Remove delegates to this handler using a "-=" to this event to stop receiving Tablet Function Block from the Control
		public void remove_TabletFunctionBlock(_ITabletControlEvents_TabletFunctionBlockEventHandler eventSink)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for(int index = 0; index < count; ++index)
					{
						_ITabletControlEvents_SinkHelper pSinkHelper = (_ITabletControlEvents_SinkHelper)m_aEventSinkHelpers[index];
						// Same matching and cleanup rules as remove_TabletPoint, applied to the
						// function block delegate.
						if ((null != pSinkHelper.m_TabletFunctionBlockDelegate) && (pSinkHelper.m_TabletFunctionBlockDelegate.Equals(eventSink)))
						{
							// If we found a match then remove the sink from the collection and unhook
							// the connection point. 
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(pSinkHelper.m_dwCookie);

							// If we just removed the last event sink in our collection then we should
							// clean things up and go back to a virgin state.
							if(count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}

							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		// Add delegates to this handler using a "+=" to this event to receive Tablet Disconnect from the Control
		public void add_TabletDisconnect(_ITabletControlEvents_TabletDisconnectEventHandler eventSink)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

				// Create a new SinkHelper.
				_ITabletControlEvents_SinkHelper pSinkHelper = new _ITabletControlEvents_SinkHelper();

				// Insert the SinkHelper into the connection point.
				m_ConnectionPoint.Advise(pSinkHelper, out pSinkHelper.m_dwCookie);
				pSinkHelper.m_TabletDisconnectDelegate = eventSink;

				// Add the new sink to our event sink collection.
				m_aEventSinkHelpers.Add(pSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		// Remove delegates to this handler using a "-=" to this event to stop receiving Tablet Disconnect from the Control
		public void remove_TabletDisconnect(_ITabletControlEvents_TabletDisconnectEventHandler eventSink)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for(int index = 0; index < count; ++index)
					{
						_ITabletControlEvents_SinkHelper pSinkHelper = (_ITabletControlEvents_SinkHelper)m_aEventSinkHelpers[index];
						// Same matching and cleanup rules as remove_TabletPoint, applied to the
						// disconnect delegate.
						if ((null != pSinkHelper.m_TabletDisconnectDelegate) && (pSinkHelper.m_TabletDisconnectDelegate.Equals(eventSink)))
						{
							// If we found a match then remove the sink from the collection and unhook
							// the connection point. 
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(pSinkHelper.m_dwCookie);

							// If we just removed the last event sink in our collection then we should
							// clean things up and go back to a virgin state.
							if(count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}

							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
		public void Dispose()
		{
			Finalize();
			// This stops the finalizer from running again after the explicit cleanup.
			GC.SuppressFinalize(this);
		}
	}
}
