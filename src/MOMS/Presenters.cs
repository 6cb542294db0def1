// Client side of the order-server connection: login, orders, password change, heartbeat, and the receive loop.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MOMS.Comm.Common;
using MOMS.SampleClient.Views;

namespace MOMS.SampleClient.Presenters
{
    /// <summary>
    /// Holds one order-server connection for the whole process: the socket and writer are static
    /// and guarded by sendLock, so every MainPresenter and OrdersPresenter writes to the same link.
    /// Only the view and the pending password belong to each instance.
    /// </summary>
    public class MainPresenter
    {
        /// <summary>
        /// Close compares a client against this field, so a reader thread left over from an earlier
        /// connection, or a second Close, leaves the current connection alone.
        /// </summary>
        public static TcpClient _socket;
        /// <summary>
        /// A null writer means "not connected", and Send then returns false without touching the
        /// socket.
        /// </summary>
        private static StreamWriter writer;
        /// <summary>
        /// Serialises each written line and the swap of _socket and writer, so no line is written
        /// to a writer that is being replaced.
        /// </summary>
        private static readonly object sendLock = new object();
        private readonly IMainView view;
        /// <summary>
        /// Remembered by ChangePWD until the PWDANSWER arrives, and passed to the view only if the
        /// server reports success.
        /// </summary>
        private string pendingPassword;

        public MainPresenter(IMainView view)
        {
            this.view = view;
        }

        /// <summary>
        /// Reconnects when asked or when no socket exists, then sends AUTH; the outcome comes later
        /// as AUTHOK or AUTHFAIL through the reader thread. Any failure closes the connection, logs
        /// error code 104 on a reconnect (info otherwise), and calls HandleConnectionLost.
        /// </summary>
        public void ConnectAndAuthenticate(bool reconnect)
        {
            try
            {
                if (reconnect || _socket == null)
                    Connect();
                WireMessage auth = new WireMessage("AUTH");
                auth["trader"] = view.TraderId;
                auth["password"] = view.TraderPassword;
                // A false result means there is no writer or the write threw; throwing routes that
                // case into the same catch as a failed connect.
                if (!Send(auth))
                    throw new IOException("connection closed");
            }
            catch (Exception ex)
            {
                // Close ignores null and any client that is not the current one, so this is
                // harmless when Connect failed before installing a socket.
                Close(_socket);
                if (reconnect)
                    view.LogError("{0}", "104|Cannot connect to the order server " + view.ServerAddress + ":" + view.ServerPort + " (" + ex.Message + ")");
                else
                    view.LogInfo("Cannot connect to the order server: {0}", ex.Message);
                view.HandleConnectionLost();
            }
        }

        /// <summary>
        /// Heartbeat; a failed send is treated as a lost connection rather than only logged.
        /// </summary>
        public void SendActive(string traderId)
        {
            WireMessage active = new WireMessage("ACTIVE");
            active["trader"] = traderId;
            if (!Send(active))
                view.HandleConnectionLost();
        }

        /// <summary>
        /// A failed order is logged with code 102 and not retried.
        /// </summary>
        public void PlaceOrder(OrderInfo order)
        {
            if (!Send(order.ToMessage("ORDER")))
                view.LogError("{0}", "102|Not connected to the order server");
        }

        public void ChangePWD(string traderId, string newPassword)
        {
            WireMessage change = new WireMessage("PWD");
            change["trader"] = traderId;
            change["password"] = newPassword;
            // Stored before sending; if the send fails it stays set until the next ChangePWD or
            // PWDANSWER replaces or clears it.
            pendingPassword = newPassword;
            if (!Send(change))
                view.LogError("{0}", "102|Not connected to the order server");
        }

        /// <summary>
        /// Internal and static so OrdersPresenter can share the connection. When a write throws,
        /// the socket is closed and _socket becomes null, so the reader thread then sees a stale
        /// client and reports nothing; callers decide how to react to false.
        /// </summary>
        internal static bool Send(WireMessage message)
        {
            lock (sendLock)
            {
                try
                {
                    if (writer == null)
                        return false;
                    // AutoFlush sends each message at once as a single line ended by "\n".
                    writer.WriteLine(message.ToString());
                    return true;
                }
                catch (Exception)
                {
                    Close(_socket);
                    return false;
                }
            }
        }

        /// <summary>
        /// Drops any current connection, waits at most 5000 ms to connect, installs the writer and
        /// socket under the lock, then starts a reader bound to this client.
        /// </summary>
        private void Connect()
        {
            Close(_socket);
            TcpClient client = new TcpClient();
            IAsyncResult pending = client.BeginConnect(view.ServerAddress, view.ServerPort, null, null);
            if (!pending.AsyncWaitHandle.WaitOne(5000))
            {
                // Closing here stops the pending attempt before the timeout is reported.
                client.Close();
                throw new TimeoutException("no answer");
            }
            try
            {
                // Rethrows connection errors, such as a refused connection, to
                // ConnectAndAuthenticate's catch.
                client.EndConnect(pending);
            }
            catch (Exception)
            {
                client.Close();
                throw;
            }
            lock (sendLock)
            {
                // UTF8Encoding(false) writes no byte order mark, so the first line starts with the
                // message itself.
                writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false));
                writer.NewLine = "\n";
                writer.AutoFlush = true;
                _socket = client;
            }
            // The thread captures this client, not the field, which lets it recognise later that a
            // reconnect has replaced it.
            Thread reader = new Thread(() => Receive(client));
            // A background thread does not keep the process alive after the main window closes.
            reader.IsBackground = true;
            reader.Start();
        }

        private static void Close(TcpClient client)
        {
            lock (sendLock)
            {
                if (client == null || client != _socket)
                    return;
                _socket = null;
                writer = null;
                client.Close();
            }
        }

        /// <summary>
        /// Runs on the reader thread, so view methods are called off the UI thread. End of stream,
        /// a read error, or an exception from Parse or Dispatch all end the loop; loss is reported
        /// only while this client is still current, so a deliberate Close or reconnect stays
        /// silent.
        /// </summary>
        private void Receive(TcpClient client)
        {
            try
            {
                StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                    Dispatch(WireMessage.Parse(line));
            }
            catch (Exception)
            {
            }
            if (client == _socket)
            {
                Close(client);
                view.LogInfo("Connection to the order server lost");
                view.HandleConnectionLost();
            }
        }

        private void Dispatch(WireMessage m)
        {
            // Message kinds not listed here are ignored.
            switch (m.Kind)
            {
                case "AUTHOK":
                    view.HandleAuthenticated();
                    break;
                case "AUTHFAIL":
                    view.LogError("{0}", m["code"] + "|" + m["text"]);
                    view.HandleAuthenticationFailed();
                    break;
                case "ANSWER":
                    view.LogInfoOrder(PlaceOrderAnswer.FromMessage(m));
                    break;
                case "FILL":
                    view.HandleOrderFilledNotification(OrderInfo.FromMessage(m));
                    break;
                case "PWDANSWER":
                    ChangePWDAnswer answer = new ChangePWDAnswer();
                    // Only the exact text "True" counts as success; "true" is treated as a
                    // failure.
                    answer.ISSUCCESSFUL = m["ok"] == bool.TrueString;
                    if (answer.ISSUCCESSFUL && pendingPassword != null)
                        view.SetTraderPassword(pendingPassword);
                    // Cleared on every answer, so a later answer cannot apply an older password.
                    pendingPassword = null;
                    view.HandleChangePwd(answer);
                    break;
                case "ERROR":
                    view.LogError("{0}", m["code"] + "|" + m["text"]);
                    break;
            }
        }
    }
}

namespace MOMS.OMS.Presenters
{
    /// <summary>
    /// Does not connect itself; it sends through MainPresenter's static connection.
    /// </summary>
    public class OrdersPresenter
    {
        private readonly IOrdersView view;

        public OrdersPresenter(IOrdersView view)
        {
            this.view = view;
        }

        public void PlaceOrder(OrderInfo order)
        {
            // When not connected it logs an info line naming the symbol instead of an error code.
            if (!MOMS.SampleClient.Presenters.MainPresenter.Send(order.ToMessage("ORDER")))
                view.LogInfo("Not connected to the order server: the order for {0} was not sent.", order.Symbol);
        }
    }
}
