// The monitor panel: the scheduler docked on the left of MainForm, which also opens,
// finds and updates the chart documents for chart requests.
using System;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;

public class StatusMonitor : AlertScheduler
{
    private readonly MainForm owner;

    public StatusMonitor(MainForm f)
    {
        owner = f;
    }

    // Opens a new chart document for the request.
    public void RequestChart(ChartRequest request, Action<StockChartPanel> callback)
    {
        StockChartPanel chart = new StockChartPanel(this, request, false);
        chart.Dock = DockStyle.Fill;
        NUIDocument doc = new NUIDocument(DescribeRequest(request), -1, chart);
        owner.dockManager.DocumentManager.AddDocument(doc);
        owner.dockManager.DocumentManager.ActiveDocument = doc;
        callback(chart);
    }

    // Activates the chart document already showing the request, or opens one.
    public void RequestChartKeyed(ChartRequest request, Action<StockChartPanel> callback)
    {
        string key = DescribeRequest(request);
        foreach (NUIDocument doc in owner.dockManager.DocumentManager.Documents)
        {
            StockChartPanel chart = doc.Client as StockChartPanel;
            if (chart != null && chart.ChartRequestState != null && DescribeRequest(chart.ChartRequestState) == key)
            {
                owner.dockManager.DocumentManager.ActiveDocument = doc;
                callback(chart);
                return;
            }
        }
        RequestChart(request, callback);
    }

    // Reloads the active chart if it already shows the request; else a chart for the request takes its place.
    public void UpdateChart(ChartRequest request, Action<StockChartPanel> callback)
    {
        NDocumentManager docs = owner.dockManager.DocumentManager;
        NUIDocument doc = docs.ActiveDocument;
        StockChartPanel chart = doc == null ? null : doc.Client as StockChartPanel;
        if (chart != null && DescribeRequest(chart.ChartRequestState) == DescribeRequest(request))
        {
            chart.Reload(delegate(bool loaded) { callback(chart); });
            return;
        }
        RequestChart(request, callback);
        if (chart != null)
        {
            Unsubscribe(chart.ChartRequestState.Source, chart);
            docs.RemoveDocument(doc);
        }
    }
}
