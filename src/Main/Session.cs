// The program's start-up session: the loading window MainForm reports its progress to after the login.
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Holds the one shared loading window. Progress() returns it, creating a new one when none exists
/// or the last one was closed.
/// </summary>
public static class UiSession
{
    private static UiProgress progress;

    public static void Initialize()
    {
        progress = new UiProgress();
    }

    /// <summary>
    /// Needs MainForm.Instance to be set first. The window shows now, and on the main form's Shown
    /// event it closes while the main form becomes fully opaque and is activated.
    /// </summary>
    public static void BeginLoading()
    {
        Progress().Report(true);
        MainForm.Instance.Shown += delegate
        {
            progress.Close();
            MainForm.Instance.Opacity = 1d;
            MainForm.Instance.Activate();
        };
    }

    public static UiProgress Progress()
    {
        // A closed window is disposed, so a later report after loading gets a fresh window instead
        // of failing.
        if (progress == null || progress.IsDisposed)
            progress = new UiProgress();
        return progress;
    }
}

public sealed class UiProgress : Form
{
    private readonly Label stepLabel = new Label { Dock = DockStyle.Top, Height = 30, TextAlign = ContentAlignment.MiddleCenter, Text = "Loading..." };
    /// <summary>
    /// Twelve steps, one for each Report(string) call.
    /// </summary>
    private readonly ProgressBar bar = new ProgressBar { Dock = DockStyle.Bottom, Maximum = 12, Step = 1 };

    public UiProgress()
    {
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        Text = "M4";
        ShowInTaskbar = false;
        TopMost = true;
        StartPosition = FormStartPosition.CenterScreen;
        ClientSize = new Size(320, 60);
        Controls.Add(stepLabel);
        Controls.Add(bar);
    }

    /// <summary>
    /// Each call moves the bar one step until it reaches 12; after that only the text changes.
    /// Refresh repaints at once, so the new step shows even while the caller keeps the UI thread
    /// busy.
    /// </summary>
    public void Report(string step)
    {
        stepLabel.Text = step;
        if (bar.Value < bar.Maximum)
            bar.PerformStep();
        if (Visible)
            Refresh();
    }

    public void Report(bool visible)
    {
        Visible = visible;
    }
}
