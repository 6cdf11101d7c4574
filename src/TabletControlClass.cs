/*
 * Declares the creatable COM class that implements the tablet interface, together with its
 * outgoing event interface. Creating a TabletControlClass with new makes the runtime create the
 * COM object whose class ID is the Guid on the class. Every method and event here is extern, with
 * a runtime-supplied body that forwards to that object. The unmanaged object raises events by
 * calling _ITabletControlEvents by dispatch ID, and the events declared on the class are how
 * managed handlers get attached to those calls.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MELVOMEX.TabCon
{
    /// <summary>
    /// With ClassInterface None, no extra class interface is generated, so the object is reached
    /// only through the interfaces it lists. ComSourceInterfaces names _ITabletControlEvents as the
    /// interface the object calls back on.
    /// </summary>
    [ComImport, Guid("09811540-1621-4306-AE4D-EAB4D087108C"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces(typeof(_ITabletControlEvents))]
    public class TabletControlClass : ITabletControl, TabletControl, _ITabletControlEvents_Event
    {
        // Methods
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(2)]
        public virtual extern void TabletOpen([In] int AppHandle, [In] int Mode);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(3)]
        public virtual extern void TabletClose();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(4)]
        public virtual extern void TabletFilter([In] int FilterMap);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(5)]
        public virtual extern int TabletGetType(out int Make);
        /// <summary>
        /// The hexadecimal dispatch IDs equal the decimal ones in ITabletControl: 0x15 is 21 and
        /// 0x16 is 22, up to 0x1b for 27. They must stay in step with that interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x15)]
        public virtual extern int TabletGetCursorInfo([In] int CursorID, out int Pressure, out int NumButtons);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [SpecialName, DispId(0x16)]
        public virtual extern int get_TabletPressure([In] int CursorID);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [SpecialName, DispId(0x16)]
        public virtual extern void set_TabletPressure([In] int CursorID, [In] int pPressure);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x18)]
        public virtual extern void TabletGetMouseArea(out int Xorg, out int Yorg, out int Xext, out int Yext);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x19)]
        public virtual extern void TabletEnableMouseArea([In] int Enable, [In] int Buttons);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x1a)]
        public virtual extern void TabletOpenDebugLog([In, MarshalAs(UnmanagedType.BStr)] string FileName, [In] int Mode, out int Success);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x1b)]
        public virtual extern void TabletCloseDebugLog();
        // Events
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern event _ITabletControlEvents_TabletPointEventHandler TabletPoint;
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern event _ITabletControlEvents_TabletFunctionBlockEventHandler TabletFunctionBlock;
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern event _ITabletControlEvents_TabletDisconnectEventHandler TabletDisconnect;
    }
    /// <summary>
    /// This is a dispatch-only interface: the COM object invokes these methods through IDispatch by
    /// dispatch IDs 1 to 3. Any sink must answer those IDs with these argument lists, while the
    /// declaration order here does not matter.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("09811542-1621-4306-AE4D-EAB4D087108C")]
    public interface _ITabletControlEvents
    {
        // Methods
        [DispId(1)]
        void TabletPoint([In] int AppHandle, [In] int X, [In] int Y, [In] int Z, [In] int Buttons, [In] int Transducer, [In] int Pressure, [In] int Prox, [In] int TimeStamp);
        [DispId(2)]
        void TabletFunctionBlock([In] int AppHandle, [In] int Block);
        [DispId(3)]
        void TabletDisconnect([In] int AppHandle, [In] int Reason);
    }

}
