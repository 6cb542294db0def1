// The login dialog: server host/port (defaults from settings), trader id and password. Login hands them
// to MainForm (IMainView setters) and asks its presenter to connect and authenticate (a refusal comes back as a
// message from the presenter); DelayTimer waits for MainForm.IsAuthenticated (HandleAuthenticated hides this dialog)
// and gives the Login button back after 3 s without it. Reconnect mode logs in with the current values on showing.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

public class LoginForm : Form
{
    /// <summary>
    /// 12 ticks of the 250 ms timer make the 3 s wait.
    /// </summary>
    private const int WaitTicks = 12;
    private readonly bool reconnect;
    private readonly MainForm owner;
    private int ticks;
    internal TextBox HostBox;
    internal TextBox PortBox;
    internal TextBox TraderIdBox;
    internal TextBox PasswordBox;
    internal Button LoginButton;
    internal Button AbortButton;
    public Timer DelayTimer;

    /// <summary>
    /// Host and port always start from the settings. The password is filled in only in reconnect
    /// mode, so a fresh login always asks for it.
    /// </summary>
    public LoginForm(bool reconnect, MainForm owner)
    {
        this.reconnect = reconnect;
        this.owner = owner;
        this.InitializeComponent();
        this.HostBox.Text = M4.Properties.Settings.Default.ServerHost;
        this.PortBox.Text = M4.Properties.Settings.Default.ServerPort.ToString();
        this.TraderIdBox.Text = MainForm.CurrentTraderId ?? string.Empty;
        this.PasswordBox.Text = reconnect ? MainForm.CurrentTraderPassword ?? string.Empty : string.Empty;
        this.ServerHost = this.HostBox.Text;
        this.ServerPortText = this.PortBox.Text;
        this.ActiveControl = this.TraderIdBox;
    }

    /// <summary>
    /// Starts as the settings value and changes only when a login attempt passes its checks.
    /// ServerPortText below works the same way.
    /// </summary>
    public string ServerHost { get; private set; }

    public string ServerPortText { get; private set; }

    private void InitializeComponent()
    {
        this.HostBox = new TextBox();
        this.PortBox = new TextBox();
        this.TraderIdBox = new TextBox();
        this.PasswordBox = new TextBox { UseSystemPasswordChar = true };
        this.LoginButton = new Button { Text = "Login" };
        this.LoginButton.Click += new EventHandler(this.OnLoginClick);
        this.AbortButton = new Button { Text = "Abort", DialogResult = DialogResult.Abort };
        this.DelayTimer = new Timer { Interval = 250 };
        this.DelayTimer.Tick += new EventHandler(this.OnDelayTimerTick);
        DialogLayout.Build(this, "Login", new object[]
            {
                "Server host", this.HostBox, "Server port", this.PortBox, "Trader id", this.TraderIdBox, "Password", this.PasswordBox
            }, this.LoginButton, this.AbortButton);
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Shown += new EventHandler(this.OnShown);
        this.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
    }

    protected override void SetVisibleCore(bool value)
    {
        // A modal form closes when its DialogResult is set, so the hide is turned into a close and
        // is not passed on.
        if (!value && this.Modal && this.owner.IsAuthenticated && this.DialogResult != DialogResult.OK)
        {
            // MainForm.HandleAuthenticated hides the dialog: end it as a close, so the owner is enabled again (Mono)
            this.DialogResult = DialogResult.OK;
            return;
        }
        base.SetVisibleCore(value);
    }

    private void OnShown(object sender, EventArgs e)
    {
        // Logs in by itself only when both the trader id and the password are already filled in;
        // otherwise it waits for the user.
        if (this.reconnect && this.TraderIdBox.Text.Length > 0 && this.PasswordBox.Text.Length > 0)
        {
            this.OnLoginClick(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The host and port are checked before the credentials, and the first problem found is shown.
    /// The port must be 1 to 65535. The trader id is trimmed but the password is not, so spaces in
    /// it count.
    /// </summary>
    private void OnLoginClick(object sender, EventArgs e)
    {
        int port;
        IPAddress address = ResolveHost(this.HostBox.Text.Trim());
        if (address == null || !int.TryParse(this.PortBox.Text.Trim(), out port) || port <= 0 || port > 65535)
        {
            MessageBox.Show("Enter a reachable server host and a port number.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        if (this.TraderIdBox.Text.Trim().Length == 0 || this.PasswordBox.Text.Length == 0)
        {
            MessageBox.Show("Enter the trader id and the password.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        this.ServerHost = this.HostBox.Text.Trim();
        this.ServerPortText = this.PortBox.Text.Trim();
        // The owner must hold the address, port and credentials before ConnectAndAuthenticate
        // runs, because the presenter reads them through IMainView.
        this.owner.SetServerAddress(address);
        this.owner.SetServerPort(port);
        this.owner.SetTraderId(this.TraderIdBox.Text.Trim());
        this.owner.SetTraderPassword(this.PasswordBox.Text);
        // Disabling Login stops a second attempt while this one is waiting. The tick handler
        // enables it again.
        this.LoginButton.Enabled = false;
        this.ticks = 0;
        this.DelayTimer.Start();
        this.owner.Presenter.ConnectAndAuthenticate(true);
    }

    /// <summary>
    /// Runs every 250 ms. Once authenticated, setting OK closes the modal dialog. Otherwise, on the
    /// 12th tick (3 s) only the button comes back and the dialog stays open.
    /// </summary>
    private void OnDelayTimerTick(object sender, EventArgs e)
    {
        if (this.owner.IsAuthenticated)
        {
            this.DelayTimer.Stop();
            this.LoginButton.Enabled = true;
            this.DialogResult = DialogResult.OK;
        }
        else if (++this.ticks >= WaitTicks)
        {
            this.DelayTimer.Stop();
            this.LoginButton.Enabled = true;
        }
    }

    private void OnFormClosing(object sender, FormClosingEventArgs e)
    {
        // Closing before authentication stops the timer and ends the dialog as Abort. After a
        // successful login the OK result stays as it is.
        if (!this.owner.IsAuthenticated)
        {
            this.DelayTimer.Stop();
            this.DialogResult = DialogResult.Abort;
        }
    }

    /// <summary>
    /// Returns a literal IP address as it is; otherwise it returns the first IPv4 address DNS
    /// gives. An empty host, no IPv4 address or a SocketException gives null.
    /// </summary>
    private static IPAddress ResolveHost(string host)
    {
        IPAddress address;
        if (host.Length == 0)
        {
            return null;
        }
        if (IPAddress.TryParse(host, out address))
        {
            return address;
        }
        try
        {
            return Dns.GetHostAddresses(host).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
        }
        catch (SocketException)
        {
            return null;
        }
    }
}
