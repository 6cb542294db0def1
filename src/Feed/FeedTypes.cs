// The chart-request and feed types: requests, data sources, the feed interface,
// the monitor's message log and the UI-thread helper.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using M4.DataServer;

public sealed class ChartRequest
{
    public DataSource Source { get; set; }
    public Periodicity Periodicity { get; set; }
    public int Interval { get; set; }
    /// <summary>
    /// AlertScheduler sends this to the back end as the number of history bars to load.
    /// </summary>
    public int BarCount { get; set; }
}

public sealed class DataSource
{
    public string Symbol { get; set; }
    public string Category { get; set; }
    public string Name { get; set; }
    public double ProfitLoss { get; set; }
    public string Source { get; set; }
    public string Parameter { get; set; }
    public string Product { get; set; }
    public string Sms { get; set; }
    public string TradeBlock { get; set; }
    public string Comment { get; set; }
    public bool Visible { get; set; }

    public override string ToString()
    {
        // Lists and combo boxes show the symbol, because they display ToString.
        return Symbol;
    }
}

/// <summary>
/// AlertScheduler calls these on the UI thread. A zero window handle means there is no window yet,
/// so poll updates are dropped and load callbacks wait for the handle.
/// </summary>
public interface DataFeed2
{
    void SetLastBarTime(string symbol, DateTime time, double price, long volume);
    void OnBarReceived(string symbol, Periodicity periodicity, int interval, Bar bar, bool isNew);
    IntPtr GetWindowHandle();
    void OnTimeChanged(DateTime time);
}

public enum HistoryPeriodicity
{
    h1Minute,
    h5Minutes,
    h15Minutes,
    h30Minutes,
    h1Hour,
    h4Hours,
    h1Day,
    h1Week,
    h1Month
}

public sealed class TradeSession
{
    public StockChartPanel Chart { get; private set; }
    public DateTime Started { get; private set; }

    public static TradeSession Start(StockChartPanel chart)
    {
        // Started is the local time of this call.
        return new TradeSession { Chart = chart, Started = DateTime.Now };
    }
}

public static class LogCategories
{
    public enum MessageSeverity
    {
        Info,
        Warning,
        Chart
    }
}

public sealed class MessageLog
{
    public sealed class Entry
    {
        public DateTime Time;
        public LogCategories.MessageSeverity Severity;
        public string Text;
    }

    /// <summary>
    /// Only Add writes to the list and it never shrinks, so an index below Count stays valid. Pool
    /// threads add entries while the UI timer reads them, and each access locks the list.
    /// </summary>
    private readonly List<Entry> entries = new List<Entry>();

    public void Add(string text, LogCategories.MessageSeverity severity)
    {
        lock (entries)
            entries.Add(new Entry { Time = DateTime.Now, Severity = severity, Text = text });
    }

    public int Count
    {
        get { lock (entries) return entries.Count; }
    }

    public Entry this[int index]
    {
        get { lock (entries) return entries[index]; }
    }
}

public static class AsyncHelper
{
    public static AsyncOperation CreateOperation()
    {
        // Captures the calling thread's synchronization context; call it on the UI thread so posts
        // reach that thread.
        return AsyncOperationManager.CreateOperation(null);
    }

    public static void Run(AsyncOperation operation, Action action)
    {
        // Send blocks the caller until the action has run on the operation's context.
        operation.SynchronizationContext.Send(delegate { action(); }, null);
    }
}
