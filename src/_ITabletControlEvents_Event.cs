namespace MELVOMEX.TabCon
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The .NET side of _ITabletControlEvents; its provider advises sink helpers on the control.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_ITabletControlEvents), typeof(_ITabletControlEvents_EventProvider))]
    public interface _ITabletControlEvents_Event
    {
        event _ITabletControlEvents_TabletPointEventHandler TabletPoint;
        event _ITabletControlEvents_TabletFunctionBlockEventHandler TabletFunctionBlock;
        event _ITabletControlEvents_TabletDisconnectEventHandler TabletDisconnect;
    }
}
