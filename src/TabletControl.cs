namespace MELVOMEX.TabCon
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The coclass interface: callers write new TabletControl(), which creates TabletControlClass.
    /// </summary>
    [ComImport, Guid("09811541-1621-4306-AE4D-EAB4D087108C"), CoClass(typeof(TabletControlClass))]
    public interface TabletControl : ITabletControl, _ITabletControlEvents_Event
    {
    }
}
