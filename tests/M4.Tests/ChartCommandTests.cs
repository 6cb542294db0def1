/*
 * Drives chart commands of MainForm against a live default chart and checks what they do to the
 * underlying AxStockChartX control. Each test builds a form and calls OpenDefaultChart, which
 * injects a StatusMonitor and waits until the chart holds bars. The test then invokes the form's
 * private click handlers by reflection and reads the chart control, also through reflection where
 * members are private. Pump keeps the Windows Forms message loop turning while a condition is
 * awaited, so loads, pauses and subscriptions that arrive as posted messages can complete. The
 * tests share the "BackEnd" collection and its fixture.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AxSTOCKCHARTXLib;
using M4.DataServer;
using Nevron.UI.WinForm.Controls;
using Nevron.UI.WinForm.Docking;
using STOCKCHARTXLib;
using Xunit;

namespace M4.Tests
{
    [Collection("BackEnd")]
    public class ChartCommandTests
    {
        /// <summary>
        /// The fixture is taken only so the shared back end is started for these tests; it is not
        /// stored.
        /// </summary>
        public ChartCommandTests(BackEndFixture backEnd)
        {
        }

        /// <summary>
        /// Polls done every 20 ms, running DoEvents between polls, and fails the test once 20
        /// seconds pass without done turning true.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.Elapsed.TotalSeconds < 20, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static void Command(MainForm form, string handler)
        {
            // Calls a private instance click handler by name with a null sender and null event
            // arguments, in place of a menu click.
            typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });
        }

        private static NDocumentManager Documents(MainForm form)
        {
            // The document manager behind the form's private dockManager field; its
            // ActiveDocument.Client is the chart panel the tests work on.
            return Modal.Field<NDockManager>(form, "dockManager").DocumentManager;
        }

        private static AxStockChartX Ax(StockChartPanel chart)
        {
            // The panel's private Chart field holds the charting control whose properties and
            // records the tests read.
            return Modal.Field<AxStockChartX>(chart, "Chart");
        }

        // The main form after login: the monitor in place and the default chart loaded and active.
        private static StatusMonitor OpenDefaultChart(MainForm form)
        {
            // Installing a WindowsFormsSynchronizationContext makes posted work land in this
            // thread's message queue, where Pump's DoEvents runs it.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            StatusMonitor monitor = new StatusMonitor(form);
            // Puts the monitor into the form's private field, as the form holds it after login.
            typeof(MainForm).GetField("monitor", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, monitor);
            ChartRequest request = new ChartRequest { Source = new DataSource { Symbol = AppConfig.DefaultSymbol }, Periodicity = Periodicity.Minutely, Interval = 5, BarCount = 200 };
            form.ShowChartRequestKeyed(request);
            StockChartPanel chart = (StockChartPanel)Documents(form).ActiveDocument.Client;
            // Reading Handle creates the chart window if it does not exist yet, so loading has a
            // live control to fill.
            Assert.NotEqual(IntPtr.Zero, chart.Handle);
            // Two or more records show that the served bars were loaded.
            Pump(() => Ax(chart).RecordCount >= 2);
            return monitor;
        }

        private static void Mouse(AxStockChartX ax, string method, MouseButtons button, int x, int y)
        {
            // Invokes the protected mouse method with a one-click MouseEventArgs at (x, y) and
            // zero wheel delta, bypassing real input.
            typeof(AxStockChartX).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ax, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
        }

        [Fact]
        public void ChartMenuTogglesFlipTheActiveChartAndTheirCheckTogether()
        {
            using (MainForm form = new MainForm())
            {
                OpenDefaultChart(form);
                AxStockChartX ax = Ax(form.ActiveChart);
                // Each entry pairs a handler, its menu command and a reader of the chart property
                // that the handler flips.
                var toggles = new (string Handler, NCommand Menu, Func<bool> State)[]
                {
                    ("toggleXGridCommand_Click", form.ToggleXGridCommand, () => ax.XGrid),
                    ("toggleYGridCommand_Click", form.ToggleYGridCommand, () => ax.YGrid),
                    ("toggleThreeDCommand_Click", form.ToggleThreeDCommand, () => ax.ThreeDStyle),
                    ("toggleDarvasBoxesCommand_Click", form.ToggleDarvasBoxesCommand, () => ax.DarvasBoxes)
                };
                // Each toggle runs twice: the first call inverts both the chart property and the
                // menu check, the second restores both, so the chart ends the loop as it started.
                foreach (var t in toggles)
                {
                    bool before = t.State();
                    Command(form, t.Handler);
                    Assert.Equal(!before, t.State());
                    Assert.Equal(!before, t.Menu.Checked);
                    Command(form, t.Handler);
                    Assert.Equal(before, t.State());
                    Assert.Equal(before, t.Menu.Checked);
                }

                // Another chart document becoming active brings its own state into the checks.
                Command(form, "toggleXGridCommand_Click");
                // After that extra toggle the first chart's X grid differs from its start; this is
                // what the menu check must show once that chart is active again.
                bool grid = ax.XGrid;
                StockChartPanel first = form.ActiveChart;
                // Opening a second chart makes it the active document, so the menu checks now
                // follow the GBPUSD chart.
                form.OpenChart(new ChartRequest { Source = new DataSource { Symbol = "GBPUSD" }, Periodicity = Periodicity.Hourly, Interval = 1, BarCount = 50 });
                Assert.NotSame(first, form.ActiveChart);
                Assert.NotEqual(IntPtr.Zero, form.ActiveChart.Handle);
                Pump(() => Ax(form.ActiveChart).RecordCount >= 2);
                // Reactivating the first chart's document must bring its own X grid state back
                // into the menu check.
                Documents(form).ActiveDocument = Documents(form).Documents.First(d => d.Client == first);
                Assert.Same(first, form.ActiveChart);
                Assert.Equal(grid, form.ToggleXGridCommand.Checked);
            }
        }

        [Fact]
        public void StyleComboEntriesMapToThePriceStylesTheChartApplies()
        {
            // Every combo text parses to itself, while a text outside the list, such as "Line",
            // gives null.
            string[] entries = { "Candlestick", "Bar Chart", "Point & Figure", "Renko", "Kagi", "Three Line Break", "Heikin Ashi" };
            Assert.Equal(entries, entries.Select(QueryTemplates.ParseChartStyle));
            Assert.Null(QueryTemplates.ParseChartStyle("Line"));
            using (MainForm form = new MainForm())
            {
                OpenDefaultChart(form);
                AxStockChartX ax = Ax(form.ActiveChart);
                // The style combo is the control hosted by symbolCombo; setting its SelectedIndex
                // and then running symbolCombo_Click is how the test picks a style.
                NComboBox combo = (NComboBox)form.symbolCombo.HostedControl;
                // Index 1 gives standard prices drawn as stock bars, 0 standard candles, 3 Renko
                // on candles and 6 Heikin Ashi on candles; going from 1 to 0 checks that the
                // series type switches back to candles.
                var expected = new (int Index, PriceStyle Style, SeriesType Type)[]
                {
                    (1, PriceStyle.psStandard, SeriesType.stStockBarChart), (0, PriceStyle.psStandard, SeriesType.stCandleChart),
                    (3, PriceStyle.psRenko, SeriesType.stCandleChart), (6, PriceStyle.psHeikinAshi, SeriesType.stCandleChart)
                };
                foreach (var e in expected)
                {
                    combo.SelectedIndex = e.Index;
                    Command(form, "symbolCombo_Click");
                    Assert.Equal(e.Style, ax.PriceStyle);
                    // Find is private on the control and returns the close series object, whose
                    // public Type field gives the series type.
                    object close = typeof(AxStockChartX).GetMethod("Find", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ax, new object[] { "EURUSD.close" });
                    Assert.Equal(e.Type, (SeriesType)close.GetType().GetField("Type").GetValue(close));
                }
            }
        }

        // Each colour command opens the colour dialog at the chart's current colour; OK applies the pick, Cancel keeps the colour.
        [Fact]
        public void ColourCommandsPickFromTheCurrentColour()
        {
            using (MainForm form = new MainForm())
            {
                OpenDefaultChart(form);
                AxStockChartX ax = Ax(form.ActiveChart);
                var commands = new (string Handler, Func<Color> Get)[]
                {
                    ("foreColorCommand_Click", () => ax.ChartForeColor), ("backColorCommand_Click", () => ax.ChartBackColor),
                    ("gridColorCommand_Click", () => ax.Gridcolor), ("upColorCommand_Click", () => ax.UpColor),
                    ("downColorCommand_Click", () => ax.DownColor), ("gradientTopCommand_Click", () => ax.BackGradientTop),
                    ("gradientBottomCommand_Click", () => ax.BackGradientBottom)
                };
                for (int i = 0; i < commands.Length; i++)
                {
                    // Each command gets its own pick, so an earlier command's colour cannot pass
                    // for this one: for i = 2 the pick is ARGB (255, 20, 180, 40).
                    Color before = commands[i].Get(), pick = Color.FromArgb(255, 10 * i, 200 - 10 * i, 40);
                    // Cancel runs first, so on the OK pass the dialog must still open at the
                    // unchanged colour before the pick is applied.
                    foreach (string button in new[] { "Cancel", "OK" })
                    {
                        Color shown = Color.Empty;
                        // Modal.Run posts the step to the chart control while the handler's colour
                        // dialog is modal; the step reads the shown colour, sets the pick and
                        // presses a button.
                        Modal.Run(ax, () => Command(form, commands[i].Handler), () =>
                        {
                            // The colour dialog is found among the open forms by the type name
                            // DialogForm, and its owner field gives the ColorDialog whose colour
                            // it shows.
                            Form dialog = Application.OpenForms.Cast<Form>().First(f => f.GetType().Name == "DialogForm");
                            ColorDialog picker = Modal.Field<ColorDialog>(dialog, "owner");
                            shown = picker.Color;
                            picker.Color = pick;
                            Modal.Click(dialog.Controls.OfType<Button>().First(b => b.Text == button));
                        });
                        // Colours are compared through ToArgb because Color equality also compares
                        // whether a colour is named, which can differ for equal values.
                        Assert.Equal(before.ToArgb(), shown.ToArgb());
                        Assert.Equal((button == "OK" ? pick : before).ToArgb(), commands[i].Get().ToArgb());
                    }
                }
            }
        }

        [Fact]
        public void DrawingPausesTheChartUntilPlacedAndLayersHideAndBringBackWhatIsOnTheChart()
        {
            using (MainForm form = new MainForm())
            {
                OpenDefaultChart(form);
                StockChartPanel chart = form.ActiveChart;
                AxStockChartX ax = Ax(chart);
                // The fixed size leaves room for the mouse points below, which all lie within 600
                // by 400.
                ax.Size = new Size(600, 400);
                int objects = ax.GetObjectCount(ObjectType.otAll);
                Command(form, "ellipseCommand_Click");
                // Starting a drawing pauses the panel and puts the control into user editing until
                // the shape is placed.
                Assert.True(chart.IsPaused());
                Assert.True(ax.UserEditing);
                // A left drag from (40, 60) to (200, 150) places the ellipse; its centre, (120,
                // 105), is the point right-clicked later.
                Mouse(ax, "OnMouseDown", MouseButtons.Left, 40, 60);
                Mouse(ax, "OnMouseMove", MouseButtons.Left, 200, 150);
                Mouse(ax, "OnMouseUp", MouseButtons.Left, 200, 150);
                Assert.Equal(objects + 1, ax.GetObjectCount(ObjectType.otAll));
                // The pause is lifted through the message loop, so the test pumps for it; after
                // that the panel lists exactly one line study.
                Pump(() => !chart.IsPaused());
                Assert.Single(chart.GetLineStudies());

                ax.AddIndicatorSeries(Indicator.indSimpleMovingAverage, "Simple Moving Average", 0, false);
                ax.AddIndicatorSeries(Indicator.indWeightedMovingAverage, "Weighted Moving Average", 0, false);
                // Both indicators must be registered with the panel before the weighted one is
                // removed, so only the simple average is left to hide.
                Pump(() => chart.GetIndicators().Count == 2);
                ax.RemoveSeries("Weighted Moving Average");

                // Turning layers on hides the ellipse, bringing the count back to the baseline,
                // and takes the simple average off every panel (-1).
                Command(form, "toggleLayersCommand_Click");
                Assert.True(form.ToggleLayersCommand.Checked);
                Assert.Equal(objects, ax.GetObjectCount(ObjectType.otAll));
                Assert.Equal(-1, ax.GetPanelBySeriesName("Simple Moving Average"));
                // Turning layers off restores the ellipse and puts the simple average back on
                // panel 0, while the weighted average removed before hiding stays gone.
                Command(form, "toggleLayersCommand_Click");
                Assert.False(form.ToggleLayersCommand.Checked);
                Assert.Equal(objects + 1, ax.GetObjectCount(ObjectType.otAll));
                Assert.Equal(0, ax.GetPanelBySeriesName("Simple Moving Average"));
                Assert.Equal(-1, ax.GetPanelBySeriesName("Weighted Moving Average"));

                // The menu of a right-clicked drawing offers to delete it and does.
                Mouse(ax, "OnMouseDown", MouseButtons.Right, 120, 105);
                ToolStripItem entry = Modal.Field<NContextMenu>(chart, "DrawingContextMenu").Items.Cast<ToolStripItem>().Single();
                Assert.Equal("Delete Object", entry.Text);
                entry.PerformClick();
                Assert.Equal(objects, ax.GetObjectCount(ObjectType.otAll));
                Assert.Empty(chart.GetLineStudies());
            }
        }

        [Fact]
        public void DetachedChartGoesBackToItsDocumentAndClosingTheDocumentUnsubscribesIt()
        {
            using (MainForm form = new MainForm())
            {
                StatusMonitor monitor = OpenDefaultChart(form);
                StockChartPanel chart = form.ActiveChart;
                Control document = chart.Parent;
                // Detaching moves the panel into a DetachedChartForm titled with symbol, interval
                // and period, which keeps the document as OriginalParent.
                Command(form, "detachChartCommand_Click");
                DetachedChartForm detached = Assert.IsType<DetachedChartForm>(chart.Parent);
                Assert.Same(document, detached.OriginalParent);
                Assert.Equal("EURUSD 5 Minutely", detached.Text);
                // Closing the detached window puts the panel back into the same document.
                detached.Close();
                Assert.Same(document, chart.Parent);

                // The monitor's private feeds list, declared on AlertScheduler; each entry's
                // public Target field holds the subscribed panel.
                IList feeds = (IList)typeof(AlertScheduler).GetField("feeds", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(monitor);
                Func<bool> subscribed = () => feeds.Cast<object>().Any(f => f.GetType().GetField("Target").GetValue(f) == chart);
                // The subscription can show up only after posted work runs, so the test pumps
                // until the panel is found.
                Pump(subscribed);
                // Removing the document drops the subscription at once, without pumping, leaves no
                // documents and disposes the panel.
                Documents(form).RemoveDocument(Documents(form).ActiveDocument);
                Assert.False(subscribed());
                Assert.Empty(Documents(form).Documents);
                Assert.True(chart.IsDisposed);
            }
        }

        [Fact]
        public void ToolbarPlaceholderImagesAreTransparent()
        {
            using (MainForm form = new MainForm())
            {
                // Each of the form's image lists must be non-empty, and its first image must have
                // a fully transparent pixel at (3, 3).
                foreach (string name in new[] { "commandImages", "menuImages", "comboImages", "toolbarImages", "drawingImages" })
                {
                    ImageList list = Modal.Field<ImageList>(form, name);
                    Assert.True(list.Images.Count > 0);
                    Assert.Equal(0, ((Bitmap)list.Images[0]).GetPixel(3, 3).A);
                }
            }
        }
    }
}
