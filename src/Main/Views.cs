// The program's document views (web pages, screener, script alerts, journal) and the settings dialog's text box.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using M4.DataServer;

/// <summary>
/// Wraps a WebBrowser and remembers a theme that is applied as the body's class.
/// </summary>
public class BrowserView : UserControl
{
    public WebBrowser Browser { get; private set; }
    public string Theme { get; private set; }

    public BrowserView()
    {
        Name = StringTable.Get(2108546243);
        Browser = new WebBrowser { Dock = DockStyle.Fill };
        // Each loaded page brings a new body, so the theme is set again after every load.
        Browser.DocumentCompleted += delegate { ApplyTheme(Theme); };
        Controls.Add(Browser);
    }

    public void ExecuteScript(string script)
    {
        // Without a loaded document the script is silently skipped.
        if (Browser.Document != null)
            Browser.Document.InvokeScript("eval", new object[] { script });
    }

    public void ApplyTheme(string theme)
    {
        // Stored even when it cannot be applied yet, so the next DocumentCompleted applies it; a
        // null theme leaves the body's class unchanged.
        Theme = theme;
        if (theme != null && Browser.Document != null && Browser.Document.Body != null)
            Browser.Document.Body.SetAttribute("className", theme);
    }
}

public sealed class WebPageView : BrowserView
{
    public string Url { get; private set; }
    public string Title { get; private set; }

    public WebPageView(string url, string title, MainForm owner)
    {
        Name = StringTable.Get(2108540154);
        Url = url;
        Title = title;
        // Set before Navigate, so the completed handler of the first page already has the theme.
        ApplyTheme(owner.SelectedTheme);
        Browser.Navigate(url);
    }
}

/// <summary>
/// Keeps one row per symbol, filled from the monitor's ticks.
/// </summary>
public sealed class ScreenerView : UserControl
{
    private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };

    public ScreenerView(StatusMonitor monitor)
    {
        Name = StringTable.Get(2108541834);
        foreach (string column in new[] { "Symbol", "Buy", "Sell", "High", "Low", "Time" })
            grid.Columns.Add(column, column);
        Controls.Add(grid);
        monitor.AddTickHandler(OnTick);
    }

    private void OnTick(string symbol, Tick tick)
    {
        // Ticks can still arrive after the view is disposed; those are dropped.
        if (IsDisposed)
            return;
        DataGridViewRow row = null;
        // Linear search by symbol; if none matches, a new row is appended.
        foreach (DataGridViewRow r in grid.Rows)
            if ((string)r.Cells[0].Value == symbol)
                row = r;
        if (row == null)
            row = grid.Rows[grid.Rows.Add(symbol)];
        // The Time column shows the local time of receipt, not a time taken from the tick.
        row.SetValues(symbol, tick.Buy, tick.Sell, tick.High, tick.Low, DateTime.Now.ToLongTimeString());
    }
}

/// <summary>
/// Checks rules of the form "SYMBOL &gt; price" against each tick; each rule fires once until the
/// text is edited or StopSeries runs.
/// </summary>
public sealed class ScriptAlertPanel : UserControl
{
    private readonly TextBox scriptBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
    private readonly ListBox alertList = new ListBox { Dock = DockStyle.Bottom, Height = 120 };
    private readonly CheckBox runBox = new CheckBox { Text = "Run (one rule per line: SYMBOL > price or SYMBOL < price)", Dock = DockStyle.Top };
    private readonly StatusMonitor monitor;
    /// <summary>
    /// Keyed by the whole line text, so identical lines fire only once between them.
    /// </summary>
    private readonly HashSet<string> fired = new HashSet<string>();
    private bool changed;

    private static string ScriptFile
    {
        get { return Path.Combine(Application.StartupPath, "alerts.txt"); }
    }

    public ScriptAlertPanel(StatusMonitor monitor)
    {
        Name = StringTable.Get(2108554353);
        this.monitor = monitor;
        if (File.Exists(ScriptFile))
            scriptBox.Text = File.ReadAllText(ScriptFile);
        // Any edit marks the rules unsaved and re-arms every rule.
        scriptBox.TextChanged += delegate { changed = true; fired.Clear(); };
        Controls.AddRange(new Control[] { scriptBox, alertList, runBox });
        monitor.AddTickHandler(OnTick);
    }

    public void StopSeries()
    {
        runBox.Checked = false;
        fired.Clear();
    }

    public void SaveScript(bool ask)
    {
        // Nothing is written when unchanged; answering No keeps the changed flag, so a later call
        // can still save.
        if (!changed)
            return;
        if (ask && MessageBox.Show("Save the alert rules?", "Script alerts", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return;
        File.WriteAllText(ScriptFile, scriptBox.Text);
        changed = false;
    }

    private void OnTick(string symbol, Tick tick)
    {
        if (IsDisposed || !runBox.Checked)
            return;
        foreach (string line in scriptBox.Lines)
        {
            // "EURUSD > 1.1" splits into three parts; the symbol is compared case-sensitively and
            // the level is parsed with the current culture.
            string[] rule = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            double level;
            if (rule.Length != 3 || rule[0] != symbol || !double.TryParse(rule[2], out level) || fired.Contains(line))
                continue;
            // ">" compares the Buy price and "<" the Sell price; with Buy at 1.1005, "EURUSD >
            // 1.1" fires. Any other operator never fires.
            if ((rule[1] == ">" && tick.Buy > level) || (rule[1] == "<" && tick.Sell < level))
            {
                fired.Add(line);
                string text = DateTime.Now.ToLongTimeString() + "  " + line + "  (" + tick.Buy + ")";
                alertList.Items.Add(text);
                // The alert also goes to the monitor's message list as a warning.
                monitor.Messages.Add(text, LogCategories.MessageSeverity.Warning);
            }
        }
    }
}

/// <summary>
/// Loads journal.txt at start and writes it back on a timer; Instance refers to the most recently
/// created view.
/// </summary>
public sealed class JournalView : UserControl
{
    public static JournalView Instance { get; private set; }
    public Timer RefreshTimer { get; private set; }
    private readonly TextBox entryBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };

    private static string JournalFile
    {
        get { return Path.Combine(Application.StartupPath, "journal.txt"); }
    }

    public JournalView()
    {
        Name = StringTable.Get(2108524864);
        if (File.Exists(JournalFile))
            entryBox.Text = File.ReadAllText(JournalFile);
        Controls.Add(entryBox);
        // Refresh is in minutes and taken as at least 1: a setting of 0 gives 60000 ms, and 5
        // gives 300000 ms.
        RefreshTimer = new Timer { Interval = Math.Max(1, M4.Properties.Settings.Default.Refresh) * 60000 };
        RefreshTimer.Tick += delegate { SaveEntries(); };
        RefreshTimer.Start();
        Instance = this;
    }

    public void SaveEntries()
    {
        File.WriteAllText(JournalFile, entryBox.Text);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            RefreshTimer.Dispose();
            // Cleared only if this view is still the registered one, so disposing an older view
            // leaves a newer Instance in place.
            if (Instance == this)
                Instance = null;
        }
        base.Dispose(disposing);
    }
}

public sealed class ExtendedTextBox : TextBox
{
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        // Returning true marks Ctrl+A as handled, so the base text box does not process it
        // further.
        if (keyData == (Keys.Control | Keys.A))
        {
            SelectAll();
            return true;
        }
        return base.ProcessCmdKey(ref msg, keyData);
    }
}
