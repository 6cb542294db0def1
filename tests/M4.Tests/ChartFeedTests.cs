/*
 * Checks that charts show the bars the test back end serves and that they follow its updates.
 * Served fetches the same bars straight from the back end's HTTP /bars endpoint, so AssertShows
 * can compare each chart record with the served line for its index. Most tests open the default
 * chart through ShowChartRequestKeyed after injecting a StatusMonitor; one subscribes feeds
 * directly on an AlertScheduler. They then pump the message loop under a UiContext, which routes
 * posted callbacks to this thread. Bars are also pushed by hand into OnBarReceived to check how a
 * chart filters, appends and edits them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AxSTOCKCHARTXLib;
using M4.DataServer;
using Nevron.UI.WinForm.Controls;
using Nevron.UI.WinForm.Docking;
using Xunit;

namespace M4.Tests
{
    [Collection("BackEnd")]
    public class ChartFeedTests
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        /// <summary>
        /// The shared fixture, read for the back end's HTTP port.
        /// </summary>
        private readonly BackEndFixture backEnd;

        public ChartFeedTests(BackEndFixture backEnd)
        {
            this.backEnd = backEnd;
        }

        /// <summary>
        /// A minimal feed that only counts the bars pushed to it, so a test can tell whether a
        /// subscription delivers anything.
        /// </summary>
        private sealed class Feed : Control, DataFeed2
        {
            public int Received;
            public void SetLastBarTime(string symbol, DateTime time, double price, long volume) { }
            public void OnBarReceived(string symbol, Periodicity periodicity, int interval, Bar bar, bool isNew) { Received++; }
            /// <summary>
            /// Reading Handle creates the window on the first call, so the feed hands out a live
            /// window handle.
            /// </summary>
            public IntPtr GetWindowHandle() { return Handle; }
            public void OnTimeChanged(DateTime time) { }
        }

        // The posts of the scheduler and the chart go to this thread's message loop, pumped by Pump.
        private sealed class UiContext : IDisposable
        {
            /// <summary>
            /// Captured by the field initializer before the constructor replaces the context, so
            /// Dispose can put the caller's context back.
            /// </summary>
            private readonly SynchronizationContext previous = SynchronizationContext.Current;
            public UiContext() { SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext()); }
            public void Dispose() { SynchronizationContext.SetSynchronizationContext(previous); }
        }

        /// <summary>
        /// Polls done every 20 ms while running DoEvents, and fails once the given number of
        /// seconds has passed.
        /// </summary>
        private static void Pump(Func<bool> done, int seconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static ChartRequest Request(string symbol, Periodicity periodicity, int interval, int count)
        {
            return new ChartRequest { Source = new DataSource { Symbol = symbol }, Periodicity = periodicity, Interval = interval, BarCount = count };
        }

        private List<string[]> Served(string symbol, string period, int interval, int count)
        {
            using (WebClient client = new WebClient())
            {
                // Lines are CRLF-separated and fields ';'-separated; the tests read field 0 as a
                // yyyy-MM-dd HH:mm:ss time and fields 1 to 5 as open, high, low, close and volume.
                string url = string.Format("http://127.0.0.1:{0}/bars?symbol={1}&period={2}&interval={3}&count={4}", backEnd.HttpPort, symbol, period, interval, count);
                return client.DownloadString(url).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split(';')).ToList();
            }
        }

        private static AxStockChartX Ax(StockChartPanel chart)
        {
            return Modal.Field<AxStockChartX>(chart, "Chart");
        }

        private static NDocumentManager Documents(MainForm form)
        {
            return Modal.Field<NDockManager>(form, "dockManager").DocumentManager;
        }

        // The main form as its load leaves it after login: the monitor in place, the default chart asked for, loaded.
        private static StatusMonitor OpenDefaultChart(MainForm form, Periodicity periodicity, int interval)
        {
            // This sets no synchronization context of its own; each caller wraps it in UiContext.
            StatusMonitor monitor = new StatusMonitor(form);
            typeof(MainForm).GetField("monitor", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, monitor);
            form.ShowChartRequestKeyed(Request(AppConfig.DefaultSymbol, periodicity, interval, 200));
            WaitLoaded(form);
            return monitor;
        }

        private static StockChartPanel WaitLoaded(MainForm form)
        {
            StockChartPanel chart = (StockChartPanel)Documents(form).ActiveDocument.Client;
            Assert.NotEqual(IntPtr.Zero, chart.Handle);
            // Two or more records show that the bars arrived.
            Pump(() => Ax(chart).RecordCount >= 2, 20);
            return chart;
        }

        private static double JDate(AxStockChartX ax, string time)
        {
            DateTime d = DateTime.ParseExact(time, "yyyy-MM-dd HH:mm:ss", Inv);
            // Converts the served time to the chart's Julian date, so it compares directly with
            // GetJDate.
            return ax.ToJulianDate(d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second);
        }

        // The served bars (the newest two may move meanwhile) are the chart's records, oldest first.
        private static void AssertShows(StockChartPanel chart, List<string[]> served)
        {
            AxStockChartX ax = Ax(chart);
            Assert.Equal(served.Count, ax.RecordCount);
            // Records are 1-based, so served line i is record i + 1; with 200 served bars, records
            // 1 to 198 are compared and only the count covers the last two.
            for (int i = 0; i < served.Count - 2; i++)
            {
                Assert.Equal(JDate(ax, served[i][0]), ax.GetJDate("EURUSD.close", i + 1));
                Assert.Equal(double.Parse(served[i][4], Inv), ax.GetValue("EURUSD.close", i + 1));
                Assert.Equal(double.Parse(served[i][2], Inv), ax.GetValue("EURUSD.high", i + 1));
            }
        }

        [Fact]
        public void DefaultChartShowsTheServedBarsAndPeriodButtonsReloadIt()
        {
            using (new UiContext())
            using (MainForm form = new MainForm())
            {
                StatusMonitor monitor = OpenDefaultChart(form, Periodicity.Minutely, 5);
                NDocumentManager docs = Documents(form);
                StockChartPanel chart = (StockChartPanel)docs.ActiveDocument.Client;
                Assert.Equal("EURUSD 5 Minutely", docs.ActiveDocument.Text);
                // The panel's name is compared against a string-table entry rather than a literal.
                Assert.Equal(StringTable.Get(2108551021), chart.Name);
                Assert.Same(chart, form.ActiveChart);
                AssertShows(chart, Served("EURUSD", "Minutely", 5, 200));

                // The main form's one-minute handler, invoked twice below.
                MethodInfo oneMinute = typeof(MainForm).GetMethod("oneMinuteCommand_Click", BindingFlags.NonPublic | BindingFlags.Instance);
                oneMinute.Invoke(form, new object[] { null, null });
                // Switching the period replaces the panel with a new one inside the single
                // document, which is retitled.
                StockChartPanel minutes = WaitLoaded(form);
                Assert.NotSame(chart, minutes);
                Assert.Single(docs.Documents);
                Assert.Equal("EURUSD 1 Minutely", docs.ActiveDocument.Text);
                AssertShows(minutes, Served("EURUSD", "Minutely", 1, 200));

                // A second click on the period already shown keeps the same panel and document and
                // only adds a request message and a loaded message, counted from here.
                int before = monitor.Messages.Count;
                oneMinute.Invoke(form, new object[] { null, null });
                Pump(() => monitor.Messages.Count >= before + 2, 20);
                Assert.Same(minutes, docs.ActiveDocument.Client);
                Assert.Single(docs.Documents);
                Assert.Equal("Requesting chart for EURUSD.", monitor.Messages[before].Text);
                Assert.Equal("EURUSD 1 Minutely: 200 bars loaded", monitor.Messages[before + 1].Text);
            }
        }

        [Fact]
        public void NewBarOfTheBackEndReachesTheSubscribedChart()
        {
            using (new UiContext())
            using (MainForm form = new MainForm())
            {
                OpenDefaultChart(form, Periodicity.Minutely, 1);
                AxStockChartX ax = Ax(form.ActiveChart);
                // The last record before any live update.
                int count = ax.RecordCount;
                double close = ax.GetValue("EURUSD.close", count);
                // Waits up to 20 seconds for the back end to move the last close or add a bar,
                // then up to 70 seconds for a new one-minute bar.
                Pump(() => ax.GetValue("EURUSD.close", count) != close || ax.RecordCount > count, 20);
                Pump(() => ax.RecordCount > count, 70);
                // The two newest served bars: the new record must carry the time of served[1], and
                // the record before it the final close of served[0].
                List<string[]> served = Served("EURUSD", "Minutely", 1, 2);
                Assert.Equal(count + 1, ax.RecordCount);
                Assert.Equal(JDate(ax, served[1][0]), ax.GetJDate("EURUSD.close", count + 1));
                Assert.Equal(double.Parse(served[0][4], Inv), ax.GetValue("EURUSD.close", count));
            }
        }

        [Fact]
        public void SubscribeGivesTheServedBarsAndNoneForAnUnknownSymbol()
        {
            using (new UiContext())
            using (AlertScheduler scheduler = new AlertScheduler())
            using (Feed feed = new Feed())
            using (Feed failing = new Feed())
            {
                AlertScheduler.BarResult got = null, failed = null;
                // One subscription for a served symbol and one for a symbol the back end does not
                // know; each callback stores its result.
                scheduler.Subscribe(feed, Request("EURUSD", Periodicity.Hourly, 4, 30), r => got = r);
                scheduler.Subscribe(failing, Request("NOSUCH", Periodicity.Hourly, 4, 30), r => failed = r);
                Pump(() => got != null && failed != null, 20);
                List<string[]> served = Served("EURUSD", "Hourly", 4, 30);
                Assert.False(got.Failed);
                Assert.Equal(30, got.Bars.Count);
                // The newest served bar may move between the two reads, so it is left out; every
                // other bar must match in time and in all five values.
                for (int i = 0; i < served.Count - 1; i++)
                {
                    Assert.Equal(served[i][0], got.Bars[i].Date.ToString("yyyy-MM-dd HH:mm:ss", Inv));
                    Assert.Equal(new[] { served[i][1], served[i][2], served[i][3], served[i][4], served[i][5] }.Select(v => double.Parse(v, Inv)),
                        new[] { got.Bars[i].Open, got.Bars[i].High, got.Bars[i].Low, got.Bars[i].Close, got.Bars[i].Volume });
                }
                // An unknown symbol gives a result with no bars.
                Assert.Empty(failed.Bars);
                // Beyond the initial result, the good feed also gets pushed bars, and by then the
                // failing one must have received none.
                Pump(() => feed.Received > 0, 10);
                Assert.Equal(0, failing.Received);
            }
        }

        // OnBarReceived: a bar of another period is dropped, a new bar is appended, a changed last bar is edited.
        [Fact]
        public void ChartTakesOnlyBarsOfItsPeriodAppendingNewAndEditingTheLast()
        {
            using (new UiContext())
            using (MainForm form = new MainForm())
            {
                OpenDefaultChart(form, Periodicity.Minutely, 5);
                StockChartPanel chart = form.ActiveChart;
                AxStockChartX ax = Ax(chart);
                int count = ax.RecordCount;
                double last = ax.GetJDate("EURUSD.close", count);
                // Subtracting 2415018.5, the Julian day of the OLE Automation epoch, turns the
                // chart's date into an OADate; the next bar falls 5 minutes later.
                DateTime next = DateTime.FromOADate(last - 2415018.5).AddMinutes(5);
                // Hourly 5 differs from the chart in periodicity and minutely 1 in interval, so
                // both bars are dropped and the count stays.
                chart.OnBarReceived("EURUSD", Periodicity.Hourly, 5, new Bar { Date = next, Open = 2, High = 2, Low = 2, Close = 2 }, true);
                chart.OnBarReceived("EURUSD", Periodicity.Minutely, 1, new Bar { Date = next, Open = 2, High = 2, Low = 2, Close = 2 }, true);
                Assert.Equal(count, ax.RecordCount);
                // With isNew true the bar is appended as a new record carrying its close.
                chart.OnBarReceived("EURUSD", Periodicity.Minutely, 5, new Bar { Date = next, Open = 3, High = 4, Low = 2, Close = 3.5, Volume = 7 }, true);
                Assert.Equal(count + 1, ax.RecordCount);
                Assert.Equal(3.5, ax.GetValue("EURUSD.close", count + 1));
                // With isNew false the last record is rewritten in place: the count stays, while
                // close and high take the new values.
                chart.OnBarReceived("EURUSD", Periodicity.Minutely, 5, new Bar { Date = next, Open = 3, High = 5, Low = 2, Close = 4.5, Volume = 9 }, false);
                Assert.Equal(count + 1, ax.RecordCount);
                Assert.Equal(4.5, ax.GetValue("EURUSD.close", count + 1));
                Assert.Equal(5, ax.GetValue("EURUSD.high", count + 1));
            }
        }

        // The chart's own periodicity menu puts the bars of the picked period in place of the old ones.
        [Fact]
        public void PeriodMenuReplacesTheBarsWithThoseOfThePickedPeriod()
        {
            using (new UiContext())
            using (MainForm form = new MainForm())
            {
                OpenDefaultChart(form, Periodicity.Minutely, 5);
                StockChartPanel chart = form.ActiveChart;
                // The panel's own private one-day handler, not the main form's menu.
                typeof(StockChartPanel).GetMethod("OnOneDayClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(chart, new object[] { null, null });
                // The same panel reloads in place, so the test pumps on its request state instead
                // of waiting for a new document.
                Pump(() => chart.ChartRequestState.Periodicity == Periodicity.Daily, 20);
                Assert.Equal(1, chart.ChartRequestState.Interval);
                Assert.Equal("EURUSD 1 Daily", Documents(form).ActiveDocument.Text);
                AssertShows(chart, Served("EURUSD", "Daily", 1, 200));

                // Each minute entry loads the bars its text names.
                NCommand periods = Modal.Field<NCommand>(chart, "periodicityCommand");
                // The interval last shown; the loop starts on daily 1, and each pass waits for the
                // interval to change from the last one shown.
                int shown = 1;
                foreach (int interval in new[] { 5, 15 })
                {
                    // Entries are found by their text, for example "5-Minute" for interval 5.
                    NCommand entry = periods.Commands.First(c => c.Properties.Text == interval + "-Minute");
                    // OnClick is protected on NCommand and raises the entry's click as a user
                    // click does.
                    typeof(NCommand).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(entry, null);
                    Pump(() => chart.ChartRequestState.Periodicity == Periodicity.Minutely && chart.ChartRequestState.Interval != shown, 20);
                    Assert.Equal(interval, chart.ChartRequestState.Interval);
                    Assert.Equal("EURUSD " + interval + " Minutely", Documents(form).ActiveDocument.Text);
                    shown = interval;
                }
            }
        }
    }
}
