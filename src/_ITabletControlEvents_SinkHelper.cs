/*
 * Receives tablet event calls from the COM object and hands each one to the managed delegate
 * stored for it. Other code in the assembly creates the helper and fills the public delegate
 * fields. An event whose delegate field is null is dropped with no error.
 */
using System.Runtime.InteropServices;

namespace MELVOMEX.TabCon
{
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _ITabletControlEvents_SinkHelper : _ITabletControlEvents
    {
        public  _ITabletControlEvents_TabletPointEventHandler  m_TabletPointDelegate          ;
        public _ITabletControlEvents_TabletFunctionBlockEventHandler  m_TabletFunctionBlockDelegate        ;
        public _ITabletControlEvents_TabletDisconnectEventHandler m_TabletDisconnectDelegate       ;
        /// <summary>
        /// Set to 0 by the constructor and never read inside this class.
        /// </summary>
        public int  m_dwCookie                                  ;
        public void TabletPoint( int  AppHandle, int  X, int  Y, int  Z,
                                     int  Buttons, int  Transducer, int  Pressure, int  Prox,
                                     int  TimeStamp)
        {
            if (m_TabletPointDelegate != null)
            {       
                m_TabletPointDelegate(AppHandle, X, Y, Z, Buttons, Transducer, Pressure, Prox, TimeStamp);
                return;
            }

        }
        public void TabletFunctionBlock(int  AppHandle, int Block)
        {
            if (m_TabletFunctionBlockDelegate != null)
            {
                m_TabletFunctionBlockDelegate(AppHandle, Block );
                return;
            }
        }
        public void TabletDisconnect(int AppHandle,int Reason)
        {
            if (m_TabletDisconnectDelegate != null)
            {
                m_TabletDisconnectDelegate( AppHandle, Reason );
                return;
            }
        }
        /// <summary>
        /// The constructor is internal, so only code in this assembly can create the helper. Every
        /// delegate starts null, so events arriving before one is assigned are ignored.
        /// </summary>
        internal _ITabletControlEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_TabletPointDelegate = null;
            m_TabletFunctionBlockDelegate = null;
            m_TabletDisconnectDelegate = null;
        }
    }

}
