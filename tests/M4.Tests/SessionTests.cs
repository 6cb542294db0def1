/*
 * Runs MainForm against the BackEnd fixture. Pump spins the message loop until a condition holds
 * or 20 seconds pass, and reflection reaches private handlers and fields. Each test that shows the
 * form ends in Stop, which clears the static ActiveConnectionDialog and halts the timers and the
 * monitor. This keeps the next test in the collection from inheriting them. Statics such as
 * MainForm.StatusHeaderText and MainPresenter._socket are shared by every test that touches them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MOMS.SampleClient.Presenters;
using Nevron.UI.WinForm.Docking;
using Xunit;

namespace M4.Tests
{
    // Login, status line, monitor, help and exit on the main window as Program.Main shows it, against the private BackEnd.
    [Collection("BackEnd")]
    public class SessionTests
    {
        /// <summary>
        /// Reaches both public and private instance members for the reflection calls below.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Asking for the fixture makes xunit set up the BackEnd before these tests run.
        /// </summary>
        public SessionTests(BackEndFixture backEnd)
        {
        }

        /// <summary>
        /// The test thread runs the forms, so waiting must keep processing window messages.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                // Turns a hang into a failure after 20 seconds.
                Assert.True(watch.Elapsed.TotalSeconds < 20, "timed out");
                Application.DoEvents();
                // The short sleep keeps the loop from spinning flat out between DoEvents calls.
                Thread.Sleep(20);
            }
        }

        // Shows the form; its load opens the login dialog, where each (port, password) is tried in turn: a refused try
        // must leave the dialog up, and its Login button comes back after the dialog's wait.
        private static List<string> Show(MainForm form, params string[] tries)
        {
            return Modal.Run(form, () => form.Show(), tries.Select(t => (Action)delegate
            {
                LoginForm login = MainForm.ActiveConnectionDialog;
                Button button = Modal.Field<Button>(login, "LoginButton");
                // After a refused try the button stays disabled during the dialog's wait, so
                // typing waits until it is enabled again.
                Pump(() => button.Enabled);
                // Every try, including retries, must meet a visible modal dialog and a form not
                // yet authenticated.
                Assert.True(login.Visible && login.Modal && !form.IsAuthenticated);
                // Each try is "port password", split on its single space.
                Modal.Field<TextBox>(login, "PortBox").Text = t.Split(' ')[0];
                Modal.Field<TextBox>(login, "TraderIdBox").Text = "1001";
                Modal.Field<TextBox>(login, "PasswordBox").Text = t.Split(' ')[1];
                Modal.Click(button);
            }).ToArray());
        }

        // What FormClosing would stop: the reconnect loop, the ping rounds (they end without the dialog), the timers.
        private static void Stop(MainForm form)
        {
            // Clearing this private flag is what ends the reconnect loop.
            typeof(MainForm).GetField("reconnectStarted", Any).SetValue(form, false);
            if (MainForm.ActiveConnectionDialog != null)
                MainForm.ActiveConnectionDialog.Dispose();
            MainForm.ActiveConnectionDialog = null;
            if (form.OrdersView != null)
                form.OrdersView.RefreshTimer.Stop();
            if (Monitor(form) != null)
                Monitor(form).Shutdown();
        }

        private static StatusMonitor Monitor(MainForm form)
        {
            return Modal.Field<StatusMonitor>(form, "monitor");
        }

        /// <summary>
        /// Calls a private click handler directly, with null sender and event arguments.
        /// </summary>
        private static void Command(MainForm form, string handler)
        {
            typeof(MainForm).GetMethod(handler, Any).Invoke(form, new object[] { null, null });
        }

        /// <summary>
        /// The port the BackEnd order server listens on, as text for the login box.
        /// </summary>
        private static string ServerPort
        {
            get { return M4.Properties.Settings.Default.ServerPort.ToString(); }
        }

        [Fact]
        public void LoginRefusesAClosedPortAndAWrongPasswordThenOpensTheMainWindowWhereItWasLeft()
        {
            M4.Properties.Settings.Default.WindowState = FormWindowState.Normal;
            M4.Properties.Settings.Default.LastPos = new Point(40, 30);
            M4.Properties.Settings.Default.LastSize = new Size(1100, 720);
            // Saving, then reading through a fresh Settings instance, checks that the values
            // round-trip through storage and not just the in-memory default.
            M4.Properties.Settings.Default.Save();
            M4.Properties.Settings next = new M4.Properties.Settings();
            Assert.Equal("Normal {X=40,Y=30} {Width=1100, Height=720}", string.Join(" ", next.WindowState, next.LastPos, next.LastSize));
            // Port 0 asks the OS for a free port. Stopping the listener right away leaves a port
            // where connecting is refused.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int closed = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Cleared so the status line is built fresh for this form.
            MainForm.StatusHeaderText = null;
            using (MainForm form = new MainForm())
            {
                try
                {
                    // Three tries: the closed port, the wrong password, then the correct one. The
                    // last succeeds without a message, so only two come back.
                    List<string> messages = Show(form, closed + " pass1001", ServerPort + " wrong", ServerPort + " pass1001");
                    Assert.Equal(2, messages.Count);
                    Assert.StartsWith("Cannot connect to the order server 127.0.0.1:" + closed + " (", messages[0]);
                    Assert.Equal("Invalid trader id or password", messages[1]);
                    Assert.True(form.IsAuthenticated);
                    // After login the dialog is hidden but kept, not disposed.
                    Assert.False(MainForm.ActiveConnectionDialog.Visible);
                    // The window opens at the saved LastPos and LastSize.
                    Assert.Equal(new Rectangle(40, 30, 1100, 720), form.Bounds);

                    string[] panels = { "monitorPanel", "ordersPanel", "positionsPanel", "historyPanel" };
                    // Each dock panel's caption is paired with the type of its first child
                    // control.
                    Assert.Equal("Monitor StatusMonitor|Orders OrdersView|Positions OrdersView2|History OrdersView3",
                        string.Join("|", panels.Select(n => Modal.Field<Control>(form, n)).Select(p => p.Text + " " + p.Controls[0].GetType().Name)));
                    StockChartPanel chart = (StockChartPanel)Modal.Field<NDockManager>(form, "dockManager").DocumentManager.ActiveDocument.Client;
                    // The active chart document opens on the default symbol with 5-minute bars.
                    Assert.Equal(AppConfig.DefaultSymbol + " 5 Minutely", Monitor(form).DescribeRequest(chart.ChartRequestState));

                    StatusBarPanel status = Modal.Field<StatusBarPanel>(form, "messageStatusPanel");
                    // The status line fills in only once account data arrives, so wait for it
                    // first.
                    Pump(() => status.Text.Contains("Account: 1001"));
                    // Ping is a number or "timeout". The counts need a nonzero total and a
                    // one-decimal percentage.
                    Assert.Matches(@"^Ping: (\d+|timeout) ms   Average: \d+ ms   \d+/[1-9]\d* \(\d+\.\d%\)      Balance: ", status.Text);
                }
                finally
                {
                    Stop(form);
                }
            }
        }

        [Fact]
        public void ReconnectLoopLogsInAgainAfterTheConnectionDropsHelpOpensAndExitCancelKeepsTheWindow()
        {
            using (MainForm form = new MainForm())
            {
                try
                {
                    Assert.Empty(Show(form, ServerPort + " pass1001"));
                    MessageLog log = Monitor(form).Messages;
                    // Shutting down the shared socket simulates a dropped connection without
                    // closing the form.
                    MainPresenter._socket.Client.Shutdown(SocketShutdown.Both);
                    // Waits until the newest log entry is the message expected after reconnecting.
                    Pump(() => log.Count > 0 && log[log.Count - 1].Text == StringTable.Get(2108525698));
                    Assert.True(form.IsAuthenticated);
                    List<string> lines = Enumerable.Range(0, log.Count).Select(i => log[i].Severity + " " + log[i].Text).ToList();
                    Assert.Equal("Chart Requesting chart for EURUSD.", lines[0]);
                    // This entry must fall strictly between the first and last lines, so it comes
                    // after the chart request and before the final message.
                    Assert.InRange(lines.IndexOf("Info " + StringTable.Get(2108525301)), 1, lines.Count - 2);

                    string help = null;
                    // The help handler blocks on its modal dialog, so the step reads the text and
                    // closes it from inside Modal.Run.
                    Modal.Run(form, () => Command(form, "helpCommand_Click"), () =>
                    {
                        Form dialog = Application.OpenForms.OfType<HelpDialog>().Single();
                        Assert.True(dialog.Visible && dialog.Modal);
                        help = dialog.Controls.OfType<TextBox>().Single().Text;
                        dialog.Close();
                    });
                    Assert.Contains("File > Exit (or closing the window) asks before it quits.", help);

                    // Exit raises exactly one message. Afterwards the window is still visible and
                    // not disposed, so that answer did not quit.
                    Assert.Equal(new[] { StringTable.Get(2108527787) }, Modal.Run(form, () => Command(form, "exitCommand_Click")));
                    Assert.True(form.Visible && !form.IsDisposed);
                }
                finally
                {
                    Stop(form);
                }
            }
        }

        [Fact]
        public void MonitorListsMessagesFromAnyThreadInOrderWithTimeAndSeverity()
        {
            using (Form panel = new Form { Size = new Size(600, 300) })
            {
                // A null argument suffices here because only the message list and view are used.
                StatusMonitor monitor = new StatusMonitor(null) { Dock = DockStyle.Fill };
                panel.Controls.Add(monitor);
                panel.Show();
                // After Shutdown, the test fills the view itself through the OnTimer calls below.
                monitor.Shutdown();
                // The worker adds 200 warnings while this thread adds 200 Info/Chart entries, so
                // the two sets interleave unpredictably in Messages.
                Thread worker = new Thread(() =>
                {
                    for (int i = 0; i < 200; i++)
                        monitor.Messages.Add("w" + i, LogCategories.MessageSeverity.Warning);
                });
                worker.Start();
                for (int i = 0; i < 200; i++)
                    monitor.Messages.Add("u" + i, i % 2 == 0 ? LogCategories.MessageSeverity.Info : LogCategories.MessageSeverity.Chart);
                worker.Join();
                // OnTimer belongs to the AlertScheduler base type, so it is looked up there and
                // invoked on the monitor.
                typeof(AlertScheduler).GetMethod("OnTimer", Any).Invoke(monitor, new object[] { null, EventArgs.Empty });
                monitor.Messages.Add("last", LogCategories.MessageSeverity.Info);
                // A second tick must add "last", which arrived after the first flush, without
                // repeating the earlier rows.
                typeof(AlertScheduler).GetMethod("OnTimer", Any).Invoke(monitor, new object[] { null, EventArgs.Empty });

                ListView view = (ListView)typeof(AlertScheduler).GetField("view", Any).GetValue(monitor);
                List<ListViewItem> items = view.Items.Cast<ListViewItem>().ToList();
                // 200 + 200 + 1 gives 401 rows.
                Assert.Equal(401, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    MessageLog.Entry entry = monitor.Messages[i];
                    // Row i must match Messages entry i: time as HH:mm:ss, then severity, then
                    // text.
                    Assert.Equal(entry.Time.ToString("HH:mm:ss") + "|" + entry.Severity + "|" + entry.Text,
                        string.Join("|", items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)));
                    // Only warnings are drawn red; the rest keep the view's fore colour.
                    Assert.Equal(entry.Severity == LogCategories.MessageSeverity.Warning ? Color.Red : view.ForeColor, items[i].ForeColor);
                }
                string[] texts = items.Select(i => i.SubItems[1].Text + " " + i.SubItems[2].Text).ToArray();
                // Whatever the interleaving, each thread's own entries keep their order.
                Assert.Equal(Enumerable.Range(0, 200).Select(i => "Warning w" + i), texts.Where(t => t.StartsWith("Warning ")));
                Assert.Equal(Enumerable.Range(0, 200).Select(i => (i % 2 == 0 ? "Info u" : "Chart u") + i), texts.Where(t => t.Contains(" u")));
                // "last" was added after both threads finished, so it is row 400.
                Assert.Equal("Info last", texts[400]);
            }
        }
    }
}
