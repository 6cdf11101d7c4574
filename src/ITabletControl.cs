/*
 * Declares the managed view of a COM tablet-control interface and the integer constant sets used
 * with it. ITabletControl is dual, so each call reaches the unmanaged object either through its
 * vtable or by dispatch ID through IDispatch. Every method takes and returns plain int, so callers
 * cast enum members to int and back themselves, and nothing checks that a value belongs to an
 * enum.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MELVOMEX.TabCon
{
    /// <summary>
    /// As a ComImport dual interface, member order fixes the vtable slots, so reordering members
    /// sends calls to the wrong unmanaged method. The Guid is the interface ID the runtime
    /// requests, and a cast fails if the object does not support it.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("09811541-1621-4306-AE4D-EAB4D087108C")]
    public interface ITabletControl
    {
        [DispId(2)]
        void TabletOpen ([In] int AppHandle, [In] int Mode);

        [DispId(3)]
        void TabletClose ();

        [DispId(4)]
        void TabletFilter([In] int FilterMap);

        [DispId(5)]
        int TabletGetType (out int Make);

        [DispId(21)]
        int TabletGetCursorInfo([In] int CursorID,out int Pressure, out int NumButtons);

        /// <summary>
        /// The getter and setter share dispatch ID 22, which makes them the get and put halves of
        /// one COM property indexed by CursorID.
        /// </summary>
        [SpecialName, DispId(22)]
        int  get_TabletPressure ([In] int CursorID);

        [SpecialName, DispId(22)]
        void set_TabletPressure ([In]  int CursorID, [In] int pPressure);

        [DispId(24)]
        void TabletGetMouseArea (out int Xorg, out int Yorg, out int Xext, out int Yext);

        [DispId(25)]
        void TabletEnableMouseArea ([In] int Enable, [In] int Buttons);

        /// <summary>
        /// FileName is marshaled as a BSTR and Success comes back as an int. Because these methods
        /// don't preserve signatures, the runtime turns a failing HRESULT into an exception.
        /// </summary>
        [DispId(26)]
        void TabletOpenDebugLog ([In][MarshalAs(UnmanagedType.BStr)] string FileName, [In] int Mode, out int Success);

        [DispId(27)]
        void TabletCloseDebugLog();
    }

    /// <summary>
    /// These are failure HRESULTs with the severity bit and interface facility set, numbered
    /// consecutively. Each literal exceeds int.MaxValue, so unchecked casts reinterpret its bits as
    /// a negative int: E_BAD_DEVICEID becomes -2147220991, the same value a COMException for it
    /// carries in HResult.
    /// </summary>
    [Guid("09811544-1621-4306-AE4D-EAB4D087108C")]
    public enum TABLET_ERRORS
    {
        E_BAD_DEVICEID = unchecked((int)0x80040201),
        E_BAD_CURSORID = unchecked((int)0x80040202),
        E_BAD_RESOLUTION = unchecked((int)0x80040203),
        E_NOT_AVAILABLE  = unchecked((int)0x80040204),
        E_DEVICE_DISCONNECT = unchecked((int)0x80040205),
        E_ALREADY_DISCOVERING = unchecked((int)0x80040206),
        E_NOT_OPEN = unchecked((int)0x80040207),
        E_FILE = unchecked((int)0x80040208),
        E_TOO_MANY_OPENS           = unchecked((int)0x80040209)
    }

    [Guid("09811549-1621-4306-AE4D-EAB4D087108C")]
    public enum TABLET_FILTER
    {
        TABLET_FILTER_NONE = 0,
        TABLET_FILTER_POINT = 1,
        TABLET_FILTER_LINE = 2,
        TABLET_FILTER_TRACK = 3,
        TABLET_FILTER_RUN = 4
    }

    [Guid("09811547-1621-4306-AE4D-EAB4D087108C")]
    public enum TABLET_INTERFACE
    {
        TABLET_INTERFACE_UNKNOWN = 0,
        TABLET_INTERFACE_SERIAL = 1,
        TABLET_INTERFACE_USB = 2,
        TABLET_INTERFACE_BLUETOOTH = 3,
        TABLET_INTERFACE_MSBLUETOOTH = 4,
        TABLET_INTERFACE_ETHERNET = 5,
        TABLET_INTERFACE_80211 = 6,
        TABLET_INTERFACE_IRDA = 7
    }

    [Guid("09811545-1621-4306-AE4D-EAB4D087108C")]
    public enum TABLET_MAKE
    {
        TABLET_MAKE_UNKNOWN = 0,
        TABLET_MAKE_CALCOMP = 1,
        TABLET_MAKE_MELVOMEX = 2,
        TABLET_MAKE_SUMMAGRAPHICS = 3,
        TABLET_MAKE_MELVOMEX_CALCOMP = 4
    }

    /// <summary>
    /// The values have gaps, such as 8 to 15, so casting such an int yields an unnamed value for
    /// which Enum.IsDefined returns false.
    /// </summary>
    [Guid("09811548-1621-4306-AE4D-EAB4D087108C")]
    public enum TABLET_TRANSDUCER
    {
        TABLET_TRANSDUCER_NONE = 0,
        TABLET_TRANSDUCER_UNKNOWN = 1,
        TABLET_TRANSDUCER_STYLUS = 2,
        TABLET_TRANSDUCER_PSTYLUS = 3,
        TABLET_TRANSDUCER_4BTN = 4,
        TABLET_TRANSDUCER_5BTN_MOUSE = 5,
        TABLET_TRANSDUCER_MOUSE = 6,
        TABLET_TRANSDUCER_PUCK = 7,
        TABLET_TRANSDUCER_16BTN = 16,
        TABLET_TRANSDUCER_PEN_NONINKING = 100,
        TABLET_TRANSDUCER_ERASER_SMALL = 101,
        TABLET_TRANSDUCER_ERASER_LARGE = 102,
        TABLET_TRANSDUCER_PEN_BLACK = 103,
        TABLET_TRANSDUCER_PEN_RED = 104,
        TABLET_TRANSDUCER_PEN_GREEN = 105,
        TABLET_TRANSDUCER_PEN_BLUE = 106,
        TABLET_TRANSDUCER_PEN_YELLOW = 107,
        TABLET_TRANSDUCER_PEN_ORANGE = 108,
        TABLET_TRANSDUCER_PEN_BROWN = 109,
        TABLET_TRANSDUCER_PEN_PURPLE = 110,
        TABLET_TRANSDUCER_ACCUPROBE = 200
    }

    /// <summary>
    /// The values are grouped with gaps, so not every int from 0 to 202 has a name here.
    /// </summary>
    [Guid("09811546-1621-4306-AE4D-EAB4D087108C")]
    public enum TABLET_TYPE
    {
        TABLET_UNKNOWN = 0,
        TABLET_AT1 = 10,
        TABLET_AT2 = 11,
        TABLET_AT3 = 12,
        TABLET_AT6 = 13,
        TABLET_CADPRO = 20,
        TABLET_DB2 = 30,
        TABLET_DB3 = 31,
        TABLET_DB4 = 32,
        TABLET_DB5 = 33,
        TABLET_DB6 = 34,
        TABLET_RUD1 = 40,
        TABLET_RUD2 = 41,
        TABLET_RUD3 = 42,
        TABLET_RUDCDL = 43,
        TABLET_SG5 = 50,
        TABLET_SG6 = 51,
        TABLET_SG7 = 52,
        TABLET_SL1 = 60,
        TABLET_SL2 = 61,
        TABLET_SL3 = 62,
        TABLET_SL4 = 63,
        TABLET_SLX = 64,
        TABLET_SL6 = 65,
        TABLET_SS3UIOF = 70,
        TABLET_SS3MM = 71,
        TABLET_SSKETCH = 72,
        TABLET_SUMMAUIOF = 73,
        TABLET_SUMMAMM = 74,
        TABLET_SUMMAMMFX = 75,
        TABLET_SGJUMBO = 76,
        TABLET_DIGICAD = 77,
        TABLET_STATION = 80,
        TABLET_DRAWINGSLATE = 81,
        TABLET_ULTRASLATE = 82,
        TABLET_LNS = 83,
        TABLET_ESTIMAT = 84,
        TABLET_MEETINGBOARD = 100,
        TABLET_MEETINGBOARD8 = 101,
        TABLET_MEETINGPADMGR = 110,
        TABLET_MEETINGPAD = 120,
        TABLET_SCHOOLBOARD = 121,
        TABLET_SCHOOLPAD = 122,
        TABLET_IPANEL = 130,
        TABLET_DIGIKON = 140,
        TABLET_DIGIPAD = 141,
        TABLET_SKETCH_ULTAMA = 142,
        TABLET_SMARTMENU = 200,
        TABLET_SMARTMENU2 = 201,
        TABLET_SMARTMENU2WDIGI = 202
    }
}
