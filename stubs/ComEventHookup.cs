// Stands in for the part of the .NET Framework runtime that, when a caller subscribes to a COM
// object's events, creates the provider named by ComEventInterfaceAttribute; Mono does not.
using System;
using System.Runtime.InteropServices;

namespace MELVOMEX.TabCon
{
    internal static class ComEventHookup
    {
        // Returns the event provider for the control: subscribe to it, and Dispose it to disconnect.
        public static _ITabletControlEvents_Event Events(object control)
        {
            var attribute = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(_ITabletControlEvents_Event), typeof(ComEventInterfaceAttribute));
            return (_ITabletControlEvents_Event)Activator.CreateInstance(attribute.EventProvider, control);
        }
    }
}
