/*
 * A small tool window shows a text line, a progress bar and an optional cancel button over a
 * control while background work runs. DockManager.Run wraps the popup in an ExpertAdvisorMessage,
 * places and shows the popup, then runs the work on a BackgroundWorker. The worker reports through
 * the message object, whose calls reach the popup's UI thread through BeginInvoke. Cancelling is
 * cooperative: the button only raises a flag, which the work has to poll through IsCancelled. When
 * the worker finishes, the popup closes, and then either an error box appears or the done callback
 * runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

// Progress window placed over a chart while an analysis runs in the background.
public class Popup : Form
{
    internal readonly Label TextLabel = new Label();
    internal readonly ProgressBar Progress = new ProgressBar();
    private readonly Button cancelButton = new Button();
    private ContentAlignment alignment = ContentAlignment.MiddleCenter;
    private Control owner;
    /// <summary>
    /// Written by the cancel button on the UI thread and read from the worker thread through
    /// IsCancelled; volatile so the worker sees the change without a lock.
    /// </summary>
    internal volatile bool Cancelled;

    public Popup()
    {
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.Manual;
        ClientSize = new Size(300, 84);
        TextLabel.SetBounds(8, 8, 284, 18);
        Progress.SetBounds(8, 30, 284, 18);
        cancelButton.SetBounds(216, 54, 76, 24);
        cancelButton.Text = "Cancel";
        cancelButton.Visible = false;
        cancelButton.Click += (s, e) => Cancelled = true;
        Controls.AddRange(new Control[] { TextLabel, Progress, cancelButton });
    }

    public void SetAlignment(ContentAlignment a)
    {
        alignment = a;
    }

    public void SetOwner(Control c)
    {
        owner = c;
    }

    public void SetCancelVisible(bool b)
    {
        cancelButton.Visible = b;
    }

    public void SetTopMost(bool b)
    {
        TopMost = b;
    }

    internal void ShowOverOwner()
    {
        // With no owner the popup is placed against the primary screen's working area. The owner's
        // client rectangle is converted to screen coordinates because a top-level form's Location
        // is in screen coordinates.
        Rectangle area = owner != null ? owner.RectangleToScreen(owner.ClientRectangle) : Screen.PrimaryScreen.WorkingArea;
        int a = (int)alignment;
        // ContentAlignment keeps one bit per cell: one hex digit per row, and values 1, 2 and 4
        // within a digit for left, center and right. Mask 0x111 therefore catches every Left value
        // and 0x444 every Right value; anything else is centred. Example: BottomRight is 0x400,
        // which hits 0x444, so x = area.Right - Width.
        int x = (a & 0x111) != 0 ? area.Left : (a & 0x444) != 0 ? area.Right - Width : area.Left + (area.Width - Width) / 2;
        // Rows compare by size: values below 0x10 are Top, values below 0x100 are Middle, and the
        // rest are Bottom. Example: MiddleCenter (0x20) gives y = area.Top + (area.Height -
        // Height) / 2.
        int y = a < 0x10 ? area.Top : a < 0x100 ? area.Top + (area.Height - Height) / 2 : area.Bottom - Height;
        Location = new Point(x, y);
        Show(owner != null ? owner.FindForm() : null);
    }

    internal void Post(Action a)
    {
        // BeginInvoke needs a live handle, so updates posted before the window exists or after it
        // is disposed are dropped, not queued.
        if (IsHandleCreated && !IsDisposed)
        {
            BeginInvoke(a);
        }
    }
}

// Progress reporting of a background analysis into its Popup (callable from the worker thread).
public class ExpertAdvisorMessage
{
    private readonly Popup popup;

    public ExpertAdvisorMessage(Popup p)
    {
        popup = p;
    }

    public void SetText(string text)
    {
        popup.Post(() => popup.TextLabel.Text = text);
    }

    public void SetRange(int minimum, int maximum)
    {
        popup.Post(() =>
        {
            popup.Progress.Minimum = minimum;
            // Keeps the range from inverting: SetRange(10, 5) gives 10..10.
            popup.Progress.Maximum = Math.Max(minimum, maximum);
        });
    }

    public void SetValue(int value)
    {
        // The clamp reads the range on the UI thread when the post runs, so it follows any
        // SetRange posted earlier. Example: with range 0..50, a value of 60 shows as 50.
        popup.Post(() => popup.Progress.Value = Math.Max(popup.Progress.Minimum, Math.Min(popup.Progress.Maximum, value)));
    }

    public bool IsCancelled()
    {
        return popup.Cancelled;
    }

    public void SetCaption(string caption)
    {
        popup.Post(() => popup.Text = caption);
    }
}

// Runs chart analyses in the background behind a progress popup.
public static class DockManager
{
    public static void RunStepAnalysis(Popup p, Action<ExpertAdvisorMessage> work, Action done)
    {
        Run(p, work, done);
    }

    public static void RunCurveFit(Popup p, Action<ExpertAdvisorMessage> work, Action done)
    {
        Run(p, work, done);
    }

    private static void Run(Popup p, Action<ExpertAdvisorMessage> work, Action done)
    {
        ExpertAdvisorMessage message = new ExpertAdvisorMessage(p);
        // The popup is shown before the worker starts so its handle exists; Post drops updates
        // sent before that.
        p.ShowOverOwner();
        BackgroundWorker worker = new BackgroundWorker();
        worker.DoWork += (s, e) => work(message);
        worker.RunWorkerCompleted += (s, e) =>
        {
            // The popup closes in every outcome, before the error box or the done callback.
            p.Close();
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, p.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            done();
        };
        worker.RunWorkerAsync();
    }
}
