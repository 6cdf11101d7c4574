/*
 * Managed callback type for point events; its nine int parameters match
 * _ITabletControlEvents.TabletPoint in order.
 */
namespace MELVOMEX.TabCon
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _ITabletControlEvents_TabletPointEventHandler([In] int AppHandle, [In] int X, [In] int Y, [In] int Z, [In] int Buttons, [In] int Transducer, [In] int Pressure, [In] int Prox, [In] int TimeStamp);
}
