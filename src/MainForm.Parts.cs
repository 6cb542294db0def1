// MainForm members that no first-commit file declares: the status line update and the monitor for the chart choice dialog.
public sealed partial class MainForm
{
    internal StatusMonitor Monitor
    {
        get { return monitor; }
    }

    private sealed partial class StatusUpdateState
    {
        public void Apply()
        {
            string header = (statusText ?? string.Empty).Replace("&", "   ").Replace("\r", " ");
            string ping = summaryText + "   " + owner.lossStatsText + (isOk ? string.Empty : "   (!)");
            owner.messageStatusPanel.Text = header.Length > 0 ? ping + "      " + header : ping;
        }
    }
}
