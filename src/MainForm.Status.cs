// MainForm: the status monitor as the chart choice dialog reads it, and the update of the status line.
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
            // The ping and loss text come first, with "(!)" when the state is not ok. The header
            // follows, with & and CR replaced, only when it is not empty.
            string header = (statusText ?? string.Empty).Replace("&", "   ").Replace("\r", " ");
            string ping = summaryText + "   " + owner.lossStatsText + (isOk ? string.Empty : "   (!)");
            owner.messageStatusPanel.Text = header.Length > 0 ? ping + "      " + header : ping;
        }
    }
}
