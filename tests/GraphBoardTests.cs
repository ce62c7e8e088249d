/*
 * Tests the drawing board on a real 400×300 form. Shapes must be reported in fractions of the
 * board's size, so 40,30 comes out as 0.1,0.1 and 200,150 as 0.5,0.5. Local drawing is simulated
 * by moving the real cursor and invoking Control's protected mouse handlers on the
 * GraphBoardWindow. Peer drawing calls DrawShape, DrawText, EraseShape and MoveLaser directly.
 * Handlers on EventDrawOver, EventDrawOverEx and EventOptOver collect what would go to peers, and
 * ShapesDictionary is read by page number. Timer-driven results are waited for with Pump, which
 * runs the message loop for a bounded time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using libGraphicBoardCtrl;
using Xunit;

/// <summary>
/// The drawing board (part 004) under Mono and Xvfb, joined as the board views join it: a
/// GraphBoard on a form, its overlay shown, the tool picked with SetShapeDrawStyle or
/// SetShapeOptStyle, and the overlay's GraphBoardWindow driven by mouse or by a peer's calls.
/// </summary>
public class GraphBoardTests : IDisposable
{
    /// <summary>
    /// The fixed client size is what turns pixel points into the fractions asserted below, for
    /// example 120,90 into 0.3,0.3.
    /// </summary>
    readonly Form form = new Form { StartPosition = FormStartPosition.Manual, Location = Point.Empty, ClientSize = new Size(400, 300) };
    readonly GraphBoard board = new GraphBoard { Dock = DockStyle.Fill };
    /// <summary>
    /// The window exists only after the overlay is shown, so it is assigned in the constructor.
    /// </summary>
    readonly GraphBoardWindow win;

    public GraphBoardTests()
    {
        form.Controls.Add(board);
        form.Show();
        board.ShowBoard();
        // With a condition that is never true, this simply runs the message loop for 300 ms so the
        // shown overlay can finish setting up before its window is read.
        Pump(300, () => false);
        win = board.graphBoardDrawWindow.graphBoardWindow;
        // Selecting page 1 is what the tests rely on when they read ShapesDictionary[1].
        win.UpdateBoard(1);
    }

    public void Dispose()
    {
        board.CloseGraphWindow();
        form.Close();
    }

    /// <summary>
    /// Pump returns when done is true or the time runs out, and it does not fail on timeout;
    /// callers assert afterwards.
    /// </summary>
    static void Pump(int ms, Func<bool> done)
    {
        var clock = Stopwatch.StartNew();
        while (!done() && clock.ElapsedMilliseconds < ms)
        {
            // DoEvents runs the queued messages and timer ticks on this thread, which owns the
            // form.
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    /// <summary>The board reads the pointer itself (Control.MousePosition), so it is moved there first.</summary>
    void Mouse(string on, int x, int y)
    {
        // The point is taken in the overlay's client coordinates and placed on screen, so the
        // cursor and the event arguments agree.
        Cursor.Position = board.graphBoardDrawWindow.PointToScreen(new Point(x, y));
        Application.DoEvents();
        // OnMouseDown, OnMouseMove and OnMouseUp are protected on Control, so reflection with
        // NonPublic and Instance is needed to call them on win.
        typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(win, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
    }

    /// <summary>
    /// One move between press and release is enough for a two-point shape.
    /// </summary>
    void Stroke(int x1, int y1, int x2, int y2)
    {
        Mouse("OnMouseDown", x1, y1);
        Mouse("OnMouseMove", x2, y2);
        Mouse("OnMouseUp", x2, y2);
    }

    /// <summary>
    /// ±0.05 allows 20 px horizontally and 15 px vertically on this board.
    /// </summary>
    static void Near(double x, double y, PointF p)
    {
        Assert.InRange(p.X, x - 0.05, x + 0.05);
        Assert.InRange(p.Y, y - 0.05, y + 0.05);
    }

    [Fact]
    public void MouseStrokeRaisesDrawOverWithRelativeCoordinates()
    {
        var drawn = new List<Shape.stShapeInfoOut>();
        win.EventDrawOver += (s, redraw) => drawn.Add(s);
        win.SetShapeDrawStyle(enumShapeType.enumShapeLine, 255, 0, 0, 3);

        // 40,30 and 200,150 should come out as 0.1,0.1 and 0.5,0.5.
        Stroke(40, 30, 200, 150);

        var line = Assert.Single(drawn);
        Assert.Equal(enumShapeType.enumShapeLine, line.type);
        Assert.Equal(Color.FromArgb(255, 0, 0), line.color);
        Near(0.1, 0.1, line.ptBegin);
        Near(0.5, 0.5, line.ptEnd);
        Assert.Single(win.ShapesDictionary[1]);
    }

    [Fact]
    public void FreehandAndTextRaiseTheirEvents()
    {
        var paths = new List<Shape.stShapeInfoOutEx>();
        var drawn = new List<Shape.stShapeInfoOut>();
        // Path reports arrive on a timer, so the list is locked both here and where it is read.
        win.EventDrawOverEx += (s, redraw) => { lock (paths) paths.Add(s); };
        win.EventDrawOver += (s, redraw) => drawn.Add(s);

        // Freehand reports its path on a timer while the button is down.
        win.SetShapeDrawStyle(enumShapeType.enumShapePoliyLine, 0, 0, 255, 2);
        Mouse("OnMouseDown", 40, 30);
        Mouse("OnMouseMove", 120, 90);
        // A report may come before the move; the one after it ends at the moved-to point.
        Pump(500, () => { lock (paths) return paths.Exists(p => p.listPoints.Count > 1); });
        Mouse("OnMouseUp", 120, 90);
        lock (paths)
        {
            var path = paths.Find(p => p.listPoints.Count > 1);
            Assert.Equal(enumShapeType.enumShapePoliyLine, path.type);
            // 120,90 on a 400×300 board is 0.3,0.3.
            Near(0.3, 0.3, path.listPoints[path.listPoints.Count - 1]);
        }

        // Text typed in the box becomes a shape when the next click closes the box.
        win.SetShapeDrawStyle(enumShapeType.enumShapeText, 0, 0, 0, 12);
        // The first click opens the text box at 200,150, which becomes ptBegin 0.5,0.5.
        Mouse("OnMouseDown", 200, 150);
        board.graphBoardDrawWindow.textboxGraphText.Text = "hello";
        // The text is set straight into the box, and the second click commits it.
        Mouse("OnMouseDown", 300, 250);
        // drawn holds only the text, so the freehand stroke above raised no EventDrawOver.
        var text = Assert.Single(drawn);
        Assert.Equal("hello", text.textValue);
        Near(0.5, 0.5, text.ptBegin);
        // Page 1 now holds the freehand path and the text.
        Assert.Equal(2, win.ShapesDictionary[1].Count);
    }

    [Fact]
    public void TextIsKeptWhenTheBoxLosesFocus()
    {
        var drawn = new List<Shape.stShapeInfoOut>();
        win.EventDrawOver += (s, redraw) => drawn.Add(s);
        var toolButton = new Button();
        form.Controls.Add(toolButton);
        win.SetShapeDrawStyle(enumShapeType.enumShapeText, 0, 0, 0, 12);
        Mouse("OnMouseDown", 200, 150);
        board.graphBoardDrawWindow.textboxGraphText.Text = "Kreis";

        // The focus moves to the form's tool button, as a click on it moves it on Windows.
        toolButton.Focus();
        // The commit on focus loss comes through the message loop, so the test pumps until the
        // shape is reported.
        Pump(500, () => drawn.Count > 0);
        Assert.Equal("Kreis", Assert.Single(drawn).textValue);
    }

    [Fact]
    public void FreehandReleasedOffTheImageIsKeptAndCanBeMovedWithTheBasicCallbackAlone()
    {
        var drawn = new List<Shape.stShapeInfoOut>();
        win.EventDrawOver += (s, redraw) => drawn.Add(s);
        win.SetShapeDrawStyle(enumShapeType.enumShapePoliyLine, 0, 0, 255, 2);
        Mouse("OnMouseDown", 40, 30);
        Mouse("OnMouseMove", 120, 90);
        // The release at x 450 falls outside the 400-pixel board.
        Mouse("OnMouseUp", 450, 90); // beyond the board's right edge
        Assert.Single(win.ShapesDictionary[1]);

        win.SetShapeOptStyle(enumShapeType.enumShapePick);
        // 80,60 is the midpoint of the stroke from 40,30 to 120,90, so the pick lands on the
        // shape.
        Mouse("OnMouseDown", 80, 60);
        Mouse("OnMouseMove", 81, 60);
        Mouse("OnMouseMove", 181, 60);
        Mouse("OnMouseUp", 181, 60);
        // Neither the freehand drawing nor its move raised EventDrawOver.
        Assert.Empty(drawn);
    }

    [Fact]
    public void PickMovesAndEraseRemovesAShapeAndTellPeers()
    {
        var drawn = new List<Tuple<Shape.stShapeInfoOut, bool>>();
        var opts = new List<Shape.stShapeOptOut>();
        win.EventDrawOver += (s, redraw) => drawn.Add(Tuple.Create(s, redraw));
        win.EventOptOver += s => opts.Add(s);
        win.SetShapeDrawStyle(enumShapeType.enumShapeRectangle, 0, 255, 0, 3);
        Stroke(40, 30, 120, 90);
        int id = drawn[0].Item1.id;

        win.SetShapeOptStyle(enumShapeType.enumShapePick);
        // 40,60 lies on the rectangle's left edge. The 1 px move starts the drag and the next move
        // carries it 200 px.
        Mouse("OnMouseDown", 40, 60);
        Mouse("OnMouseMove", 41, 60);
        Mouse("OnMouseMove", 241, 60);
        Mouse("OnMouseUp", 241, 60);
        var moved = drawn[1];
        // The redraw flag is true when an existing shape is moved, and the id is unchanged.
        Assert.True(moved.Item2);
        Assert.Equal(id, moved.Item1.id);
        // The left edge moves from 40 to 240, which is 0.6, and the top stays at 30, which is 0.1.
        Near(0.6, 0.1, moved.Item1.ptBegin);

        win.SetShapeOptStyle(enumShapeType.enumShapeErase);
        // 80,30 was on the rectangle's top edge before the move. Nothing is there now, so nothing
        // is erased.
        Mouse("OnMouseDown", 80, 30);
        Assert.Single(win.ShapesDictionary[1]);
        // 240,60 is on the moved left edge. The erase is reported once, with the shape's id.
        Mouse("OnMouseDown", 240, 60);
        Mouse("OnMouseUp", 240, 60);
        var erase = Assert.Single(opts);
        Assert.Equal(enumShapeType.enumShapeErase, erase.type);
        Assert.Equal(id, erase.shapeId);
        Assert.Empty(win.ShapesDictionary[1]);
    }

    [Fact]
    public void ClearAndLaserByMouseTellPeers()
    {
        var opts = new List<Shape.stShapeOptOut>();
        win.EventOptOver += s => opts.Add(s);
        win.SetShapeDrawStyle(enumShapeType.enumShapeLine, 255, 0, 0, 3);
        Stroke(40, 30, 200, 150);

        win.SetShapeOptStyle(enumShapeType.enumShapeClear);
        // Choosing Clear acts at once, with no mouse input, and empties the current page.
        Assert.Equal(enumShapeType.enumShapeClear, Assert.Single(opts).type);
        Assert.Empty(win.ShapesDictionary[1]);

        // The laser's position goes out on a timer that hands over to the board's thread.
        win.SetShapeOptStyle(enumShapeType.enumShapeLaser);
        Mouse("OnMouseMove", 200, 150);
        // Up to one second is allowed for the timer to report the laser; opts[0] is the clear.
        Pump(1000, () => opts.Count > 1);
        // Switching the tool to none before the asserts stops further laser reports.
        win.SetShapeOptStyle(enumShapeType.enumShapeNone);
        Assert.Equal(enumShapeType.enumShapeLaser, opts[1].type);
        Near(0.5, 0.5, opts[1].ptLocation);
    }

    [Fact]
    public void PeerShapesAreReplayedAndErased()
    {
        Assert.Equal(GraphicErr.GraphOK, win.DrawShape(7, 1, 3, Color.Red, new PointF(0.1f, 0.1f), new PointF(0.5f, 0.5f), false));
        Assert.Equal(GraphicErr.GraphOK, win.DrawShape(8, 2, 3, Color.Red, new PointF(0.6f, 0.6f), new PointF(0.9f, 0.9f), false));
        Assert.Equal(GraphicErr.GraphOK, win.DrawShape(9, 8, 2, Color.Blue, new List<PointF> { new PointF(0.2f, 0.7f), new PointF(0.3f, 0.8f) }, false));
        win.DrawText(10, 12, Color.Black, new PointF(0.7f, 0.1f), new PointF(0.9f, 0.2f), "peer");
        // Type 5 is rejected with NullShape, and a one-point list with InvalidShape. Neither is
        // stored, so four shapes remain.
        Assert.Equal(GraphicErr.NullShape, win.DrawShape(11, 5, 3, Color.Red, new PointF(0, 0), new PointF(1, 1), false));
        Assert.Equal(GraphicErr.InvalidShape, win.DrawShape(12, 1, 3, Color.Red, new List<PointF> { new PointF(0, 0) }, false));
        Assert.Equal(4, win.ShapesDictionary[1].Count);

        // The same id drawn again replaces the shape, as a peer's move does.
        win.DrawShape(7, 1, 3, Color.Red, new PointF(0.2f, 0.2f), new PointF(0.4f, 0.4f), false, true);
        Assert.Equal(4, win.ShapesDictionary[1].Count);
        // 0.2 of 400 is 80 and 0.2 of 300 is 60, checked within 3 px.
        Point begin = win.ShapesDictionary[1].Find(s => s.Id == 7).PointRealBegin;
        Assert.InRange(begin.X, 77, 83);
        Assert.InRange(begin.Y, 57, 63);

        win.EraseShape(8);
        Assert.DoesNotContain(win.ShapesDictionary[1], s => s.Id == 8);
        // An id of -1 erases every shape on the current page.
        win.EraseShape(-1);
        Assert.Empty(win.ShapesDictionary[1]);

        // A peer's laser moves the pointer to the same relative place on this board.
        win.MoveLaser(new PointF(0.5f, 0.5f));
        // 0.5,0.5 maps back to about 200,150 in the overlay's coordinates.
        Point at = board.graphBoardDrawWindow.PointToClient(Cursor.Position);
        Assert.InRange(at.X, 190, 210);
        Assert.InRange(at.Y, 140, 160);
    }

    [Fact]
    public void AnnotationsAreKeptPerPageAndResetEmptiesThePage()
    {
        win.DrawShape(1, 1, 3, Color.Red, new PointF(0.1f, 0.1f), new PointF(0.5f, 0.5f), false);
        win.UpdateBoard(2);
        // A newly selected page starts empty, and page 1's shape stays under key 1.
        Assert.Empty(win.ShapesDictionary[2]);
        win.DrawShape(2, 2, 3, Color.Red, new PointF(0.1f, 0.1f), new PointF(0.5f, 0.5f), false);
        win.DrawShape(3, 3, 3, Color.Red, new PointF(0.1f, 0.1f), new PointF(0.5f, 0.5f), false);

        win.UpdateBoard(1);
        Assert.Equal(1, Assert.Single(win.ShapesDictionary[1]).Id);
        Assert.Equal(2, win.ShapesDictionary[2].Count);

        // ResetBoard empties only the current page, which is page 1 after UpdateBoard(1).
        win.ResetBoard();
        Assert.Empty(win.ShapesDictionary[1]);
        Assert.Equal(2, win.ShapesDictionary[2].Count);
    }

    [Fact]
    public void OpeningADocumentDropsItsAnnotationsAndStartsOnPageOne()
    {
        win.DrawShape(1, 1, 3, Color.Red, new PointF(0.1f, 0.1f), new PointF(0.5f, 0.5f), false);

        // Opening drops the previous document's annotations and starts on page 1.
        board.Open(new Uri(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lesson.ppt")).AbsoluteUri, DocType.PPT);
        Assert.Empty(win.ShapesDictionary[1]);
        // Moving to page 3 gives it an entry in ShapesDictionary.
        board.Page(3);
        Assert.True(win.ShapesDictionary.ContainsKey(3));
    }

    /// <summary>A loaded HTML page: its script reports three pages and the last script run is kept.</summary>
    class HtmlPage : mshtml.IHTMLDocument2, mshtml.IHTMLWindow2
    {
        public string Script;
        public string title { get; set; }
        public mshtml.IHTMLWindow2 parentWindow { get { return this; } }
        public object item(ref object index) { return null; }
        /// <summary>
        /// Every script run is recorded, and the title then reads "3".
        /// </summary>
        public object execScript(string code, string language) { Script = code; title = "3"; return null; }
    }

    [Fact]
    public void AnHtmlDocumentOpensWhenItsOwnPageLoadsAndScalesInAnyCulture()
    {
        var page = new HtmlPage();
        HtmlHelper.Document = page; // the earlier HTML document, still loaded
        bool opened = false;
        board.EventOpened += () => opened = true;
        board.Open(new Uri(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lesson.html")).AbsoluteUri, DocType.HTML);
        Pump(300, () => opened);
        // The page set before Open belongs to the earlier document, so its load must not raise
        // EventOpened.
        Assert.False(opened);

        HtmlHelper.Document = page;
        var culture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        // Under de-DE, 0.5 would format as "0,5" by default; the assertion expects the script to
        // carry "0.5".
        try { HtmlHelper.DownPage(0.5); }
        finally { Thread.CurrentThread.CurrentCulture = culture; HtmlHelper.Document = null; }
        Assert.Equal("window.downPage(0.5)", page.Script);
    }

    [Fact]
    public void ADisposedBoardStopsItsTimers()
    {
        // The form lives on; a tick of the board's timers would reach its disposed browser and throw.
        board.Dispose();
        // The test passes if no exception escapes while the message loop runs for 300 ms after the
        // dispose.
        Pump(300, () => false);
    }
}
