/*
 * Tests the tablet control against a device described by a text file whose path is in
 * TABCON_DEVICE. Each test writes Device to a fresh temp file and opens the control, then checks
 * query results, error HRESULTs, debug log lines or event delivery. Event tests add instance
 * methods that append to received, then compare the list after Open or Reopen, because the device
 * sends its point, block and disconnect reports when the tablet opens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using MELVOMEX.TabCon;
using Xunit;

// One class, so xunit runs these one at a time: TABCON_DEVICE is process-wide.
public class TabletControlTests
{
    /// <summary>
    /// Passed to TabletOpen and returned as the first argument of every event, e.g. "block 7 5".
    /// </summary>
    const int App = 7;
    /// <summary>
    /// Cursor 1 reads back as 1 button and pressure 128, and cursor 4 as 4 buttons and pressure 0;
    /// point fields arrive in the order Point formats them, after App.
    /// </summary>
    const string Device = "type 31 2\ncursor 1 103 1 128\ncursor 4 6 4 0\narea 10 20 1000 800\n"
        + "point 100 200 0 1 103 90 1 1000\npoint 110 205 0 0 103 0 0 1010\nblock 5\ndisconnect 2\n";
    /// <summary>
    /// xunit builds a new instance for each test, so this starts empty every time.
    /// </summary>
    readonly List<string> received = new List<string>();

    /// <summary>
    /// Only a path is built here; a path that is never written names a missing device, or, combined
    /// with "log", a file in a missing directory.
    /// </summary>
    static string TempFile() => Path.Combine(Path.GetTempPath(), "tabcon-" + Guid.NewGuid());

    static TabletControl Open(TabletControl tablet)
    {
        string device = TempFile();
        File.WriteAllText(device, Device);
        Environment.SetEnvironmentVariable("TABCON_DEVICE", device);
        tablet.TabletOpen(App, 0);
        return tablet;
    }

    /// <summary>
    /// Fails the test unless call throws a COMException, then returns its HRESULT as a
    /// TABLET_ERRORS value.
    /// </summary>
    static TABLET_ERRORS Error(Action call) => (TABLET_ERRORS)Assert.Throws<COMException>(call).ErrorCode;

    void Point(int app, int x, int y, int z, int buttons, int transducer, int pressure, int prox, int time) =>
        received.Add($"point {app} {x} {y} {z} {buttons} {transducer} {pressure} {prox} {time}");
    /// <summary>
    /// Records only app and x, so the expected lists show which handler ran.
    /// </summary>
    void Other(int app, int x, int y, int z, int buttons, int transducer, int pressure, int prox, int time) =>
        received.Add($"other {app} {x}");
    void Block(int app, int block) => received.Add($"block {app} {block}");
    void Disconnect(int app, int reason) => received.Add($"disconnect {app} {reason}");

    // Reopening the tablet makes the device send its reports again.
    List<string> Reopen(TabletControl tablet)
    {
        // Cleared first so the list returned holds only the reports from this open.
        received.Clear();
        tablet.TabletClose();
        tablet.TabletOpen(App, 0);
        return received;
    }

    [Fact]
    public void OpensAndCloses()
    {
        var tablet = Open(new TabletControl());
        tablet.TabletClose();
        // A second close on a closed tablet is rejected with E_NOT_OPEN.
        Assert.Equal(TABLET_ERRORS.E_NOT_OPEN, Error(() => tablet.TabletClose()));
        // This path was never written, so the next open finds no device.
        Environment.SetEnvironmentVariable("TABCON_DEVICE", TempFile());
        Assert.Equal(TABLET_ERRORS.E_NOT_AVAILABLE, Error(() => tablet.TabletOpen(App, 0)));
    }

    [Fact]
    public void IdentifiesTheTablet()
    {
        Assert.Equal(TABLET_TYPE.TABLET_DB3, (TABLET_TYPE)Open(new TabletControl()).TabletGetType(out int make));
        Assert.Equal(TABLET_MAKE.TABLET_MAKE_MELVOMEX, (TABLET_MAKE)make);
    }

    [Fact]
    public void ReadsCursorsAndSetsPressure()
    {
        var tablet = Open(new TabletControl());
        Assert.Equal(TABLET_TRANSDUCER.TABLET_TRANSDUCER_PEN_BLACK, (TABLET_TRANSDUCER)tablet.TabletGetCursorInfo(1, out int pressure, out int buttons));
        Assert.Equal((128, 1), (pressure, buttons));
        Assert.Equal(TABLET_TRANSDUCER.TABLET_TRANSDUCER_MOUSE, (TABLET_TRANSDUCER)tablet.TabletGetCursorInfo(4, out pressure, out buttons));
        Assert.Equal((0, 4), (pressure, buttons));
        tablet.set_TabletPressure(4, 300);
        Assert.Equal(300, tablet.get_TabletPressure(4));
        // No cursor 2 line appears in Device.
        Assert.Equal(TABLET_ERRORS.E_BAD_CURSORID, Error(() => tablet.get_TabletPressure(2)));
    }

    [Fact]
    public void SetsFilterAndMouseArea()
    {
        var tablet = new TabletControl();
        string log = TempFile();
        tablet.TabletOpenDebugLog(log, 0, out int success);
        // The debug log is opened before Open, so TabletOpen is logged too.
        Open(tablet).TabletGetMouseArea(out int xorg, out int yorg, out int xext, out int yext);
        Assert.Equal((10, 20, 1000, 800), (xorg, yorg, xext, yext));
        tablet.TabletFilter((int)TABLET_FILTER.TABLET_FILTER_TRACK);
        tablet.TabletEnableMouseArea(1, 2);
        tablet.TabletCloseDebugLog();
        // Each log line is the method name followed by its integer arguments.
        Assert.Contains("TabletFilter 3", File.ReadAllLines(log));
        Assert.Contains("TabletEnableMouseArea 1 2", File.ReadAllLines(log));
    }

    [Fact]
    public void KeepsADebugLog()
    {
        var tablet = new TabletControl();
        string log = TempFile();
        tablet.TabletOpenDebugLog(log, 0, out int success);
        Assert.Equal(1, success);
        Open(tablet).TabletClose();
        tablet.TabletCloseDebugLog();
        Open(tablet);
        // The Open after TabletCloseDebugLog adds no line.
        Assert.Equal(new[] { "TabletOpen 7 0", "TabletClose", "TabletCloseDebugLog" }, File.ReadAllLines(log));
        // The directory does not exist, so the open reports success 0 instead of throwing.
        tablet.TabletOpenDebugLog(Path.Combine(TempFile(), "log"), 0, out success);
        Assert.Equal(0, success);
    }

    [Fact]
    public void DeliversPenPointsUntilRemoved()
    {
        var tablet = new TabletControl();
        var events = ComEventHookup.Events(tablet);
        events.TabletPoint += Point;
        events.TabletPoint += Other;
        Open(tablet);
        // For each point both handlers run in the order they were added before the next point is
        // delivered.
        Assert.Equal(new[] { "point 7 100 200 0 1 103 90 1 1000", "other 7 100", "point 7 110 205 0 0 103 0 0 1010", "other 7 110" }, received);
        events.TabletPoint -= Point;
        Assert.Equal(new[] { "other 7 100", "other 7 110" }, Reopen(tablet));
        events.TabletPoint -= Other;
        Assert.Empty(Reopen(tablet));
        events.TabletPoint += Point;
        // Adding a handler after every handler was removed delivers both points again.
        Assert.Equal(2, Reopen(tablet).Count);
    }

    [Fact]
    public void DeliversFunctionBlocksAndDisconnects()
    {
        var tablet = new TabletControl();
        var events = ComEventHookup.Events(tablet);
        events.TabletFunctionBlock += Block;
        events.TabletDisconnect += Disconnect;
        Open(tablet);
        Assert.Equal(new[] { "block 7 5", "disconnect 7 2" }, received);
    }

    [Fact]
    public void RemovesOnlyTheMatchingHandler()
    {
        // Events are hooked after the open, so the first reports reach no handler.
        var tablet = Open(new TabletControl());
        var events = ComEventHookup.Events(tablet);
        // Removing a handler that was never added does not throw.
        events.TabletDisconnect -= Disconnect;
        events.TabletPoint += Point;
        events.TabletPoint += Point;
        events.TabletFunctionBlock += Block;
        // Point was added twice and removed once, so one copy remains and receives both points;
        // that is the 2 counted below.
        events.TabletPoint -= Point;
        events.TabletFunctionBlock -= Block;
        events.TabletDisconnect -= Disconnect;
        Assert.Equal(2, Reopen(tablet).Count);
    }

    [Fact]
    public void DisposeDisconnectsEveryHandler()
    {
        var tablet = new TabletControl();
        var events = ComEventHookup.Events(tablet);
        events.TabletPoint += Point;
        events.TabletFunctionBlock += Block;
        events.TabletDisconnect += Disconnect;
        ((IDisposable)events).Dispose();
        Open(tablet);
        Assert.Empty(received);
        events.TabletDisconnect += Disconnect;
        Assert.Equal(new[] { "disconnect 7 2" }, Reopen(tablet));
    }
}
