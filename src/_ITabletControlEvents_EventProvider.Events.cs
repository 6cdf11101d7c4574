using System.Runtime.InteropServices;
using System.Threading;

namespace MELVOMEX.TabCon
{
	internal sealed partial class _ITabletControlEvents_EventProvider
	{
		event _ITabletControlEvents_TabletPointEventHandler _ITabletControlEvents_Event.TabletPoint
		{
			add { add_TabletPoint(value); }
			remove { remove_TabletPoint(value); }
		}

		event _ITabletControlEvents_TabletFunctionBlockEventHandler _ITabletControlEvents_Event.TabletFunctionBlock
		{
			add { add_TabletFunctionBlock(value); }
			remove { remove_TabletFunctionBlock(value); }
		}

		event _ITabletControlEvents_TabletDisconnectEventHandler _ITabletControlEvents_Event.TabletDisconnect
		{
			add { add_TabletDisconnect(value); }
			remove { remove_TabletDisconnect(value); }
		}

		// Unadvises every sink still advised and releases the connection point, so the provider is
		// back in its virgin state and a later subscription starts over through Init.
		public void Finalize()
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint != null)
				{
					foreach (_ITabletControlEvents_SinkHelper pSinkHelper in m_aEventSinkHelpers)
					{
						m_ConnectionPoint.Unadvise(pSinkHelper.m_dwCookie);
					}
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
	}
}
