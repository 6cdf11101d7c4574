/*
 * Managed callback type for function-block events, kept out of COM.
 */
namespace MELVOMEX.TabCon
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _ITabletControlEvents_TabletFunctionBlockEventHandler([In] int AppHandle, [In] int Block);
}
