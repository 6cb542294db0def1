// The data scheduler: loads bar history from the back end, polls it for new bars
// and ticks while feeds are subscribed, and shows the message log (time, severity, text).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using M4.DataServer;

/// <summary>
/// The lock on feeds also guards tickHandlers and the swap of symbols. A one-second UI timer shows
/// the new log entries and starts polls on pool threads.
/// </summary>
public class AlertScheduler : UserControl
{
    public sealed class Quote
    {
        public string Symbol { get; set; }
        public decimal Open { get; set; }
        public decimal Close { get; set; }
        public decimal High { get; set; }
        public decimal Low { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Sell and Buy both return the close price.
        /// </summary>
        public double Sell { get { return (double)Close; } }
        public double Buy { get { return (double)Close; } }
        public int SellVolume { get; set; }
        public int BuyVolume { get; set; }
    }

    public delegate void TickHandler(string symbol, Tick tick);

    public sealed class BarResult
    {
        /// <summary>
        /// Set when the load threw; Bars then stays the initial empty list, not null.
        /// </summary>
        public bool Failed;
        public List<Bar> Bars = new List<Bar>();
    }

    private sealed class Feed
    {
        public DataFeed2 Target;
        public string Symbol;
        public Periodicity Periodicity;
        public int Interval;
        /// <summary>
        /// The last bar delivered to the feed; Poll compares fetched bars with it to tell new,
        /// changed and unchanged bars apart.
        /// </summary>
        public Bar Last;
    }

    private readonly List<Feed> feeds = new List<Feed>();
    private readonly List<TickHandler> tickHandlers = new List<TickHandler>();
    /// <summary>
    /// SetSymbols replaces the list as a whole, so Poll can copy it under the lock.
    /// </summary>
    private List<string> symbols = new List<string>();
    /// <summary>
    /// Captures the creating thread's synchronization context; posts through it reach the UI thread
    /// when the control is built there.
    /// </summary>
    private readonly AsyncOperation ui = AsyncHelper.CreateOperation();
    private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
    private readonly ListView view = new ListView();
    /// <summary>
    /// Written by pool threads and read from the UI; volatile so no lock is needed.
    /// </summary>
    private volatile bool connected;
    /// <summary>
    /// Keeps a second poll from starting while one is still running.
    /// </summary>
    private volatile bool polling;
    private bool stopped;

    public MessageLog Messages { get; private set; }

    public AlertScheduler()
    {
        Messages = new MessageLog();
        view.Dock = DockStyle.Fill;
        view.View = View.Details;
        view.FullRowSelect = true;
        view.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        view.Columns.Add("Time", 70);
        view.Columns.Add("Severity", 70);
        view.Columns.Add("Message", 400);
        Controls.Add(view);
        // Each tick runs on the UI thread: it copies new log entries into the list and starts a
        // poll.
        timer.Interval = 1000;
        timer.Tick += OnTimer;
        timer.Start();
    }

    public bool IsConnected
    {
        get { return connected; }
    }

    public string DescribeRequest(ChartRequest request)
    {
        return request.Source.Symbol + " " + request.Interval + " " + request.Periodicity;
    }

    public void ApplyTheme(string theme)
    {
        bool dark = theme == StringTable.Get(2108542354);
        view.BackColor = dark ? Color.Black : SystemColors.Window;
        view.ForeColor = dark ? Color.White : SystemColors.WindowText;
    }

    public ChartMenu CreateChartMenu()
    {
        // No menu after Shutdown.
        return stopped ? null : new ChartMenu();
    }

    public void AddTickHandler(TickHandler handler)
    {
        lock (feeds)
            tickHandlers.Add(handler);
    }

    public void SetSymbols(List<string> list)
    {
        lock (feeds)
            symbols = list;
    }

    public List<string> GetSymbols()
    {
        // Returns the live list, not a copy.
        return symbols;
    }

    // Loads the bars of the request on a worker thread; the callback runs on the UI thread once the feed has a window,
    // and from then on the feed receives the new and changed bars of that symbol.
    public void Subscribe(DataFeed2 feed, ChartRequest request, Action<BarResult> callback)
    {
        // A snapshot of the request, so later changes to the request object do not affect this
        // subscription.
        Feed sub = new Feed { Target = feed, Symbol = request.Source.Symbol, Periodicity = request.Periodicity, Interval = request.Interval };
        int count = request.BarCount;
        string name = DescribeRequest(request);
        ThreadPool.QueueUserWorkItem(delegate
        {
            BarResult result = new BarResult();
            try
            {
                result.Bars = LoadBars(sub.Symbol, sub.Periodicity, sub.Interval, count);
                connected = true;
                Messages.Add(name + ": " + result.Bars.Count + " bars loaded", LogCategories.MessageSeverity.Chart);
            }
            catch (Exception ex)
            {
                result.Failed = true;
                Messages.Add(name + ": " + ex.Message, LogCategories.MessageSeverity.Warning);
            }
            // Last is set from the loaded history, so the first poll only delivers bars at or
            // after its end. With no bars it stays null, and the first poll treats every fetched
            // bar as new.
            sub.Last = result.Bars.LastOrDefault();
            // wait is true, so a feed whose window is not yet created still gets its callback once
            // the handle exists; a disposed feed control gets none.
            Post(feed, true, delegate
            {
                // Only a successful load registers the feed; after a failure the callback runs but
                // no updates follow.
                if (!result.Failed)
                    lock (feeds)
                    {
                        // Replaces any earlier subscription of this feed to the same symbol,
                        // whatever its period, so one feed follows one period per symbol.
                        feeds.RemoveAll(f => f.Target == feed && string.Equals(f.Symbol, sub.Symbol, StringComparison.OrdinalIgnoreCase));
                        feeds.Add(sub);
                    }
                callback(result);
            });
        });
    }

    public void Unsubscribe(DataSource source, DataFeed2 feed)
    {
        // Removes the feed's subscriptions to the symbol, compared without case, for every period.
        lock (feeds)
            feeds.RemoveAll(f => f.Target == feed && string.Equals(f.Symbol, source.Symbol, StringComparison.OrdinalIgnoreCase));
    }

    public void Shutdown()
    {
        // A poll already running still posts results for the feeds it copied before this call.
        stopped = true;
        timer.Stop();
        lock (feeds)
        {
            feeds.Clear();
            tickHandlers.Clear();
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
            timer.Dispose();
        base.Dispose(disposing);
    }

    private static List<Bar> LoadBars(string symbol, Periodicity periodicity, int interval, int count)
    {
        // The symbol is URL-escaped; periodicity goes in under its enum name.
        string text = new HttpRequester().Get(string.Format("bars?symbol={0}&period={1}&interval={2}&count={3}",
            Uri.EscapeDataString(symbol), periodicity, interval, count));
        CultureInfo c = CultureInfo.InvariantCulture;
        List<Bar> bars = new List<Bar>();
        // One bar per line, with fields split by ';': date as yyyy-MM-dd HH:mm:ss, then open,
        // high, low, close and volume, in invariant culture. Empty lines are skipped, and a null
        // body gives no bars.
        foreach (string line in (text ?? string.Empty).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] p = line.Split(';');
            // One short line aborts the whole load; fields past the sixth are ignored.
            if (p.Length < 6)
                throw new FormatException(line);
            bars.Add(new Bar
            {
                Date = DateTime.ParseExact(p[0], "yyyy-MM-dd HH:mm:ss", c),
                Open = double.Parse(p[1], c),
                High = double.Parse(p[2], c),
                Low = double.Parse(p[3], c),
                Close = double.Parse(p[4], c),
                Volume = double.Parse(p[5], c)
            });
        }
        return bars;
    }

    // Runs an action on the UI thread for a feed: only while it has a window; a load callback waits for the window.
    private void Post(DataFeed2 feed, bool wait, Action action)
    {
        ui.Post(delegate
        {
            Control control = feed as Control;
            // A disposed feed control is unsubscribed from every symbol, and the action is
            // dropped.
            if (control != null && control.IsDisposed)
            {
                lock (feeds)
                    feeds.RemoveAll(f => f.Target == feed);
            }
            else if (feed.GetWindowHandle() != IntPtr.Zero)
                action();
            else if (wait && control != null)
            {
                // Reached only while the feed has no handle and wait is set; a post without wait,
                // or to a feed that is not a Control, is dropped.
                EventHandler created = null;
                created = delegate
                {
                    // Unhooks before running, so the action runs only once even if the handle is
                    // created again.
                    control.HandleCreated -= created;
                    action();
                };
                control.HandleCreated += created;
            }
        }, null);
    }

    private void OnTimer(object sender, EventArgs e)
    {
        // The list's item count serves as the read position, so only entries logged since the last
        // tick are added.
        for (int i = view.Items.Count; i < Messages.Count; i++)
        {
            MessageLog.Entry entry = Messages[i];
            ListViewItem item = new ListViewItem(new[] { entry.Time.ToString("HH:mm:ss"), entry.Severity.ToString(), entry.Text });
            if (entry.Severity == LogCategories.MessageSeverity.Warning)
                item.ForeColor = Color.Red;
            view.Items.Add(item).EnsureVisible();
        }
        // The log still updates while a poll runs or after Shutdown; only the poll is skipped.
        if (polling || stopped)
            return;
        polling = true;
        ThreadPool.QueueUserWorkItem(delegate
        {
            try
            {
                Poll();
            }
            finally
            {
                // Cleared even if Poll throws.
                polling = false;
            }
        });
    }

    // Fetches the newest bars of each subscribed symbol/period and of the watched symbols; hands new or changed
    // bars to the feeds and one tick per symbol to the tick handlers.
    private void Poll()
    {
        Feed[] list;
        string[] watched;
        lock (feeds)
        {
            // Copied under the lock so the network calls below run without holding it.
            list = feeds.ToArray();
            watched = symbols.ToArray();
        }
        Dictionary<string, Bar> latest = new Dictionary<string, Bar>(StringComparer.OrdinalIgnoreCase);
        // Feeds with the same symbol (ignoring case), periodicity and interval share one fetch;
        // two charts on one symbol's 5-minute bars cause a single request.
        foreach (IGrouping<string, Feed> group in list.GroupBy(f => f.Symbol.ToUpperInvariant() + "|" + f.Periodicity + "|" + f.Interval))
        {
            Feed first = group.First();
            // The last two bars are fetched, so a bar that closed between polls gets its final
            // values along with the new bar.
            List<Bar> bars = Fetch(first.Symbol, first.Periodicity, first.Interval, 2);
            if (bars == null || bars.Count == 0)
                continue;
            // Feeds the ticks; when one symbol has several periods, the last group processed wins.
            latest[first.Symbol] = bars[bars.Count - 1];
            foreach (Feed f in group)
                foreach (Bar b in bars)
                {
                    // A bar later than Last is new. A bar with Last's date is sent as an update
                    // only if a price or the volume differs, and older bars are skipped. Example:
                    // with Last at 10:05 close 1.2, fetching 10:05 close 1.3 and 10:06 sends an
                    // update, then a new bar.
                    bool isNew = f.Last == null || b.Date > f.Last.Date;
                    if (!isNew && (b.Date < f.Last.Date || (b.Open == f.Last.Open && b.High == f.Last.High
                        && b.Low == f.Last.Low && b.Close == f.Last.Close && b.Volume == f.Last.Volume)))
                        continue;
                    f.Last = b;
                    Feed target = f;
                    Bar bar = b;
                    bool added = isNew;
                    // Posted with wait false, so a feed without a window handle does not receive
                    // it.
                    Post(target.Target, false, delegate
                    {
                        target.Target.SetLastBarTime(target.Symbol, bar.Date, bar.Close, (long)bar.Volume);
                        target.Target.OnBarReceived(target.Symbol, target.Periodicity, target.Interval, bar, added);
                        target.Target.OnTimeChanged(bar.Date);
                    });
                }
        }
        // Watched symbols without a chart feed are fetched as one 1-minute bar each, for tick
        // prices.
        foreach (string symbol in watched.Where(s => !latest.ContainsKey(s)))
        {
            List<Bar> bars = Fetch(symbol, Periodicity.Minutely, 1, 1);
            if (bars != null && bars.Count > 0)
                latest[symbol] = bars[bars.Count - 1];
        }
        // No tick post when every fetch failed or nothing is subscribed or watched.
        if (latest.Count == 0)
            return;
        ui.Post(delegate
        {
            TickHandler[] handlers;
            lock (feeds)
                handlers = tickHandlers.ToArray();
            foreach (KeyValuePair<string, Bar> pair in latest)
            {
                Tick tick = new Tick { Symbol = new TickSymbol { Symbol = pair.Key }, Buy = pair.Value.Close, Sell = pair.Value.Close, High = pair.Value.High, Low = pair.Value.Low };
                foreach (TickHandler handler in handlers)
                    handler(pair.Key, tick);
            }
        }, null);
    }

    private List<Bar> Fetch(string symbol, Periodicity periodicity, int interval, int count)
    {
        try
        {
            List<Bar> bars = LoadBars(symbol, periodicity, interval, count);
            connected = true;
            return bars;
        }
        catch (Exception ex)
        {
            // Only the first failure after a success is logged, so a down back end does not add a
            // warning every second; a failure before any success is not logged here.
            if (connected)
                Messages.Add("Back end: " + ex.Message, LogCategories.MessageSeverity.Warning);
            connected = false;
            return null;
        }
    }
}
