/*
 * Demonstrates the tablet control end to end. It hooks console-printing handlers to the control's
 * events, opens a debug log and the tablet, queries the tablet type, two cursors, the pressure and
 * the mouse area, then sets a filter and a mouse area and closes. A COMException from any call
 * ends the run with exit code 1, and its HRESULT is printed as a TABLET_ERRORS name; the event
 * provider is disposed either way.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using MELVOMEX.TabCon;

static class Program
{
    static int Main(string[] args)
    {
        TabletControl tablet = new TabletControl();
        // Handlers are added to the provider returned here rather than to the tablet itself, and
        // before TabletOpen, since the tests show the device sends its reports when the tablet
        // opens.
        _ITabletControlEvents_Event events = ComEventHookup.Events(tablet);
        events.TabletPoint += (app, x, y, z, buttons, transducer, pressure, prox, time) => Console.WriteLine(
            $"point: app {app}, at {x},{y},{z}, buttons {buttons}, {(TABLET_TRANSDUCER)transducer}, pressure {pressure}, prox {prox}, time {time}");
        events.TabletFunctionBlock += (app, block) => Console.WriteLine($"function block: app {app}, block {block}");
        events.TabletDisconnect += (app, reason) => Console.WriteLine($"disconnect: app {app}, reason {reason}");
        try
        {
            // The first argument, when given, replaces the default log path in the temp directory.
            string log = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "tabcon-debug.log");
            tablet.TabletOpenDebugLog(log, 0, out int success);
            Console.WriteLine($"debug log {log}: Success {success}");
            tablet.TabletOpen(42, 0);
            var type = (TABLET_TYPE)tablet.TabletGetType(out int make);
            Console.WriteLine($"tablet: {type}, make {(TABLET_MAKE)make}");
            // Each id is passed to the control as it stands.
            foreach (int cursor in new[] { 1, 2 })
            {
                var transducer = (TABLET_TRANSDUCER)tablet.TabletGetCursorInfo(cursor, out int pressure, out int buttons);
                Console.WriteLine($"cursor {cursor}: {transducer}, {buttons} buttons, pressure {pressure}");
            }
            tablet.set_TabletPressure(1, 200);
            Console.WriteLine($"cursor 1 pressure set to {tablet.get_TabletPressure(1)}");
            tablet.TabletFilter((int)TABLET_FILTER.TABLET_FILTER_LINE);
            tablet.TabletGetMouseArea(out int xorg, out int yorg, out int xext, out int yext);
            Console.WriteLine($"mouse area: origin {xorg},{yorg}, extent {xext},{yext}");
            tablet.TabletEnableMouseArea(1, 3);
            tablet.TabletClose();
            tablet.TabletCloseDebugLog();
        }
        catch (COMException e)
        {
            // ErrorCode carries the HRESULT, which the cast turns into a TABLET_ERRORS name.
            Console.WriteLine($"error: {(TABLET_ERRORS)e.ErrorCode}");
            return 1;
        }
        finally
        {
            ((IDisposable)events).Dispose();
        }
        return 0;
    }
}
