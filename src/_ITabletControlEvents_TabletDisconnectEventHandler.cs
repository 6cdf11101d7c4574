/*
 * Managed callback type for disconnect events, kept out of COM.
 */
namespace MELVOMEX.TabCon
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _ITabletControlEvents_TabletDisconnectEventHandler([In] int AppHandle, [In] int Reason);
}
