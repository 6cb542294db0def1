/*
 * The chart panel's commands that the main window calls, plus the bar handling its nested request
 * and handler classes call back into. Bars arrive in two ways. MergeBars appends or updates bars
 * from the last chart record on. ReplaceBars clears the series and drawings, loads bars of another
 * periodicity and adds back the indicators that were on the chart. Layer hiding keeps the removed
 * indicators and line studies in lists so ToggleLayers can restore them. The step channel is
 * computed on a worker thread and drawn on the UI thread through the panel's AsyncOperation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;

// Chart commands of the main window (defaults, indicator and print dialogs, layers, layout, live updates, expert
// advisors), bar merging and step closes, and the callback methods of the panel's nested helper classes.
public sealed partial class StockChartPanel
{
    /// <summary>
    /// True while ToggleLayers has taken the indicators and line studies off the chart; SetActive
    /// mirrors it to the menu command.
    /// </summary>
    private bool layersHidden;
    /// <summary>
    /// Taken at each hide and replaced at the next one; restoring leaves it as it is.
    /// </summary>
    private List<IndicatorRecord> hiddenIndicators = new List<IndicatorRecord>();
    /// <summary>
    /// ReplaceBars empties this list, because the line studies were placed on the old bars.
    /// </summary>
    private List<LineStudyRecord> hiddenLineStudies = new List<LineStudyRecord>();
    /// <summary>
    /// Null until the user first accepts the page setup; until then the dialog starts from a new
    /// PageSettings.
    /// </summary>
    private PageSettings pageSettings;

    // Resets the chart look to the defaults the menus start with.
    public void ApplyDefaults()
    {
        Chart.PriceStyle = STOCKCHARTXLib.PriceStyle.psStandard;
        Chart.ScaleType = STOCKCHARTXLib.ScaleType.stLinearScale;
        Chart.XGrid = false;
        Chart.YGrid = true;
        Chart.HorizontalSeparators = true;
        Chart.ThreeDStyle = true;
        Chart.DarvasBoxes = false;
        ApplyTheme(MainForm.Instance.SelectedTheme);
        ((NComboBox)MainForm.Instance.symbolCombo.HostedControl).SelectedIndex = 0;
        // Menus are synced after the properties change so they show the reset values; Chart.Update
        // then redraws.
        SyncMenus();
        Chart.Update();
    }

    public void ShowIndicators()
    {
        string key = Chart.SelectedKey;
        // With no series selected, the dialog opens for the last indicator in the list; with
        // neither, nothing opens.
        if (string.IsNullOrEmpty(key) && indicators.Count > 0)
        {
            key = indicators[indicators.Count - 1].Key;
        }
        if (!string.IsNullOrEmpty(key))
        {
            Chart.ShowIndicatorDialog(key);
        }
    }

    public void ShowPrintSetup()
    {
        try
        {
            using (PageSetupDialog dialog = new PageSetupDialog())
            {
                dialog.PageSettings = pageSettings ?? new PageSettings();
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Stored only when the user accepts the dialog.
                    pageSettings = dialog.PageSettings;
                }
            }
        }
        catch (InvalidPrinterException ex)
        {
            // Printer errors from the dialog are shown as a warning box instead of propagating.
            MessageBox.Show(ex.Message, StringTable.Get(2108554540), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    // Hides the indicators and line studies of the chart, or brings them back.
    public void ToggleLayers()
    {
        layersHidden = !layersHidden;
        if (layersHidden)
        {
            // Only indicators still on the chart are kept, so those the user already removed are
            // not brought back on restore.
            hiddenIndicators = GetIndicators().Where(IsOnChart).ToList();
            hiddenLineStudies = GetLineStudies();
            RemoveAllIndicators();
            RemoveAllLineStudies();
        }
        else
        {
            // The hidden lists are not cleared here; the next hide replaces them.
            foreach (IndicatorRecord indicator in hiddenIndicators)
            {
                RestoreIndicator(indicator);
            }
            foreach (LineStudyRecord study in hiddenLineStudies)
            {
                RestoreLineStudy(study);
            }
        }
        MainForm.Instance.ToggleLayersCommand.Checked = layersHidden;
        Chart.Update();
    }

    // Closes the side panels and shows all the bars again.
    public void ResetLayout()
    {
        // Calls the panel's close handlers directly, with the panel as sender.
        OnCloseClick(this, EventArgs.Empty);
        OnCloseTweetsClick(this, EventArgs.Empty);
        twitterBrowser.Visible = false;
        twitterPinPanel.Visible = false;
        // The zoom is reset before the resize and the slider sync, so both see the full bar range.
        Chart.ResetZoom();
        OnPanelResize(this, EventArgs.Empty);
        SyncRangeSlider();
        Chart.Update();
    }

    public void StopUpdates()
    {
        IsLive = false;
        // IsLive is cleared even when there is nothing to unsubscribe, so StartUpdates will reload
        // later.
        if (scheduler != null && ChartRequestState != null)
        {
            scheduler.Unsubscribe(ChartRequestState.Source, this);
        }
    }

    // Subscribes the chart again; the reload brings the bars missed meanwhile.
    public void StartUpdates()
    {
        // Guard against a second call reloading and subscribing again.
        if (IsLive)
        {
            return;
        }
        IsLive = true;
        Reload(null);
    }

    public void SetActive(bool active)
    {
        // Menus are enabled only for an active panel that has at least one bar; when activated,
        // the layers command follows this panel's state.
        EnableMenus(active && Chart.RecordCount > 0);
        if (active)
        {
            SyncMenus();
            MainForm.Instance.ToggleLayersCommand.Checked = layersHidden;
        }
    }

    public void ExportChart()
    {
        SaveChartImage();
    }

    internal void AddExpertAdvisor(M4.ExpertAdvisor advisor)
    {
        ExpertAdvisorEntry entry = new ExpertAdvisorEntry();
        entry.Advisor = advisor;
        // Each advisor gets two alerts, one per script, both filled with the bars on the chart at
        // this moment.
        entry.PrimaryAlert = CreateAlert(advisor.Name, advisor.BuyScript);
        entry.SecondaryAlert = CreateAlert(advisor.Name, advisor.SellScript);
        ExpertAdvisors.Add(entry);
        expertAdvisorButton.Visible = true;
    }

    private TradeScriptLib.Alert CreateAlert(string name, string script)
    {
        TradeScriptLib.Alert alert = new TradeScriptLib.AlertClass();
        alert.License = StringTable.Get(2108553962);
        alert.AlertName = name;
        alert.AlertScript = script;
        foreach (M4.DataServer.Bar bar in ReadBarsFromChart())
        {
            // Each bar date is converted to the chart's Julian date, and the volume is truncated
            // to int.
            alert.AppendRecord(Chart.ToJulianDate(bar.Date.Year, bar.Date.Month, bar.Date.Day, bar.Date.Hour, bar.Date.Minute, bar.Date.Second),
                bar.Open, bar.High, bar.Low, bar.Close, (int)bar.Volume);
        }
        return alert;
    }

    // Loads the bars into an empty chart, else appends the newer ones and updates the last one.
    private void MergeBars(IList<M4.DataServer.Bar> bars)
    {
        if (Chart.RecordCount == 0)
        {
            // An empty chart takes the whole batch in one load.
            LoadBars(bars, bars.Count);
            return;
        }
        string symbol = ChartRequestState.Source.Symbol;
        // Julian date of the last record, since records count from 1 and RecordCount is the last
        // index.
        double last = Chart.GetJDate(symbol + StringTable.Get(2108553534), Chart.RecordCount);
        foreach (M4.DataServer.Bar bar in bars)
        {
            double jdate = Chart.ToJulianDate(bar.Date.Year, bar.Date.Month, bar.Date.Day, bar.Date.Hour, bar.Date.Minute, bar.Date.Second);
            // Older bars are skipped; a bar with the last record's date updates it (isNew false),
            // and a later bar is appended. Example: with the last record at 10:05, bars at 10:04,
            // 10:05 and 10:06 are skipped, updated and appended.
            if (jdate >= last)
            {
                OnBarReceived(symbol, ChartRequestState.Periodicity, ChartRequestState.Interval, bar, jdate > last);
            }
        }
    }

    // Shows the bars of another periodicity: the drawings (placed on the old bars) go, the indicators are added again.
    private void ReplaceBars(M4.DataServer.Periodicity periodicity, int interval, List<M4.DataServer.Bar> bars)
    {
        ChartRequestState.Periodicity = periodicity;
        ChartRequestState.Interval = interval;
        // Captured before RemoveAllSeries, because afterwards IsOnChart would find no panel for
        // any indicator.
        List<IndicatorRecord> shown = indicators.Where(IsOnChart).ToList();
        queuedBars.Clear();
        Chart.RemoveAllSeries();
        // Line studies and trend and horizontal lines sit on the old bars' dates, so they are
        // discarded, including those hidden by ToggleLayers.
        lineStudies.Clear();
        hiddenLineStudies.Clear();
        trendLines.Clear();
        horizontalLines.Clear();
        LoadBars(bars, bars.Count);
        // While layers are hidden, the indicators stay off the chart; hiddenIndicators still holds
        // the list from the last hide.
        if (!layersHidden)
        {
            foreach (IndicatorRecord indicator in shown)
            {
                RestoreIndicator(indicator);
            }
        }
        // Renames the document tab that shows this panel, so its caption matches GetChartFileName
        // after the change.
        foreach (NUIDocument document in MainForm.Instance.dockManager.DocumentManager.Documents)
        {
            if (document.Client == this)
            {
                document.Text = GetChartFileName();
            }
        }
    }

    // An indicator the user removed (series context menu) stays in the list but is no longer on the chart.
    private bool IsOnChart(IndicatorRecord indicator)
    {
        // A negative panel index means the series is in no panel.
        return Chart.GetPanelBySeriesName(indicator.Key) >= 0;
    }

    private void ShowSteps(string file, Color color, double[] upper, double[] lower)
    {
        CreateStepSeries(file, color);
        // Bounded by both lengths, so a channel longer than the chart is cut off. Value i goes to
        // record i + 1 because records count from 1.
        for (int i = 0; i < upper.Length && i < Chart.RecordCount; i++)
        {
            double jdate = Chart.GetJDate(Chart.Symbol + StringTable.Get(2108553534), i + 1);
            // The first step series takes the upper band and the second takes the lower band.
            Chart.EditValue(stepSeriesNames[0], jdate, upper[i]);
            Chart.EditValue(stepSeriesNames[1], jdate, lower[i]);
        }
        Chart.Update();
    }

    // Draws a step close line at the price of the mode and watches it for penetration.
    private void AddStepClose(ChartMode mode)
    {
        TrendLineRecord line = new TrendLineRecord();
        line.Mode = mode;
        line.Record = mouseRecord;
        // The tick suffix tells apart step close lines drawn at different times.
        line.LineName = "StepClose" + DateTime.Now.Ticks;
        // Empty names mean the line has no arrow or text object.
        line.ArrowName = string.Empty;
        line.TextName = string.Empty;
        // Horizontal line at mode.Price, from the record under the mouse to the last record.
        Chart.DrawTrendLine(0, mode.Price, mouseRecord, mode.Price, Chart.RecordCount, line.LineName);
        Chart.AddTrendLineWatch(line.LineName, Chart.Symbol + StringTable.Get(2108553534));
        // Green for a Single mode, red for any other kind.
        Chart.set_ObjectColor(line.LineName, (uint)ColorTranslator.ToOle(mode.Kind == ChartModeKind.Single ? Color.Green : Color.Red));
        trendLines.Add(line);
        Chart.Update();
    }

    private sealed partial class IndicatorFilter
    {
        public bool Contains(string e)
        {
            // Empty text matches nothing, because IndexOf with an empty string would match every
            // name. Otherwise this is a case-insensitive substring test.
            return e.Length > 0 && Name.IndexOf(e, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }

    private sealed partial class HistoryRequest2
    {
        public void OnBarsLoaded(AlertScheduler.BarResult e)
        {
            HistoryBarsHolder holder = new HistoryBarsHolder();
            holder.Request = this;
            holder.Bars = e.Bars;
            // At least two bars are needed to replace the chart; a failed or shorter result leaves
            // the old bars. ReplaceBars goes through BeginInvoke, so it runs later on the panel's
            // UI thread.
            if (!e.Failed && holder.Bars != null && holder.Bars.Count >= 2 && !Owner.IsDisposing)
            {
                Owner.BeginInvoke(new Action(() => holder.Request.Owner.ReplaceBars(holder.Request.Periodicity, holder.Request.Interval, holder.Bars)));
            }
        }
    }

    private sealed partial class IndicatorEventArgsHolder
    {
        /// <summary>
        /// Fixed when the holder is created: the period combo's item count at that moment, which
        /// every click passes to AddIndicator.
        /// </summary>
        private readonly int index = MainForm.Instance.periodCombo.Items.Count;

        // Adds the indicator the command stands for.
        public void OnClick(object sender, CommandEventArgs e)
        {
            Owner.AddIndicator(QueryTemplates.SplitWords(Event.indicatorName), index);
        }
    }

    private sealed partial class BarsLoadedHandler
    {
        public void Merge()
        {
            if (!Owner.IsDisposing)
            {
                Owner.MergeBars(Bars);
            }
        }
    }

    private sealed partial class ReloadCallbackHolder
    {
        public void OnBarsLoaded(AlertScheduler.BarResult e)
        {
            ReloadCallbackState state = new ReloadCallbackState();
            state.Holder = this;
            state.Result = e;
            // Nothing is posted once the panel is disposing, and the callback is not called then.
            if (Owner.IsDisposing)
            {
                return;
            }
            Owner.BeginInvoke(new Action(() =>
            {
                // A result with no bars counts as not loaded even if it did not fail; the callback
                // receives the same flag.
                bool loaded = !state.Result.Failed && state.Result.Bars != null && state.Result.Bars.Count > 0;
                if (loaded)
                {
                    state.Holder.Owner.MergeBars(state.Result.Bars);
                }
                if (state.Holder.Callback != null)
                {
                    // Runs after the merge, so the callback sees the merged bars.
                    state.Holder.Callback(loaded);
                }
            }));
        }
    }

    private sealed partial class TradeMarkerRequest
    {
        private const int StepLength = 10;

        // Computes the step channel (highest high / lowest low of the last bars) of the collected bars.
        public void Run(ExpertAdvisorMessage e)
        {
            TradeMarkerPayload payload = new TradeMarkerPayload();
            payload.Message = e;
            try
            {
                TradeMarkerState state = new TradeMarkerState();
                state.Payload = payload;
                state.Request = this;
                List<ModulusFE.APR.Ohlcv> bars = Owner.analysisBars;
                double[] upper = new double[bars.Count];
                double[] lower = new double[bars.Count];
                payload.Message.SetCaption(ProgramName);
                payload.Message.SetText(ProgramPath);
                payload.Message.SetRange(0, bars.Count);
                // Cancellation is checked after each bar; on cancel the partial channel is dropped
                // and nothing is drawn.
                for (int i = 0; i < bars.Count && !state.Cancelled; i++)
                {
                    // The window holds up to StepLength bars and ends at i. Example: i = 3 gives
                    // first = 0 (four bars), and i = 12 gives first = 3 (bars 3 to 12).
                    int first = Math.Max(0, i - StepLength + 1);
                    upper[i] = bars.Skip(first).Take(i - first + 1).Max(b => b.High);
                    lower[i] = bars.Skip(first).Take(i - first + 1).Min(b => b.Low);
                    // Progress after bar i is i + 1, matching the range 0..bars.Count set above.
                    payload.Message.SetValue(i + 1);
                    state.Cancelled = payload.Message.IsCancelled();
                }
                if (!state.Cancelled)
                {
                    // AsyncHelper.Run sends to the panel's context and waits, so ShowSteps runs on
                    // the UI thread before this method goes on.
                    AsyncHelper.Run(Owner.asyncOperation, () => state.Request.Owner.ShowSteps(state.Request.ProgramPath, state.Request.Color, upper, lower));
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from ShowSteps, is shown in an error box on the UI
                // thread and not rethrown, so Run returns normally.
                TradeMarkerFailure failure = new TradeMarkerFailure();
                failure.Payload = payload;
                failure.Request = this;
                failure.Error = ex;
                AsyncHelper.Run(Owner.asyncOperation, () => MessageBox.Show(failure.Error.Message, StringTable.Get(2108554540), MessageBoxButtons.OK, MessageBoxIcon.Error));
            }
        }
    }

    private sealed partial class ChartMenuHolder
    {
        public void OnAccepted(ChartMode mode)
        {
            // The menu control is removed both on accept and on cancel, so it does not stay after
            // either outcome.
            Owner.Controls.Remove(Menu);
            Owner.AddStepClose(mode);
        }

        public void OnCancelled()
        {
            Owner.Controls.Remove(Menu);
        }
    }
}
