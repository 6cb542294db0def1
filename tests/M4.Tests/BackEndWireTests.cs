/*
 * Drives MainPresenter against the shared BackEnd with the test class itself as the main view, so
 * the presenter's callbacks become strings in a blocking queue. Errors arrive as their formatted
 * text, placed orders as order type and ticket, and logins as "in" or "refused". Each helper sends
 * one request and takes one queued string, and xUnit builds a fresh instance, presenter and queue
 * for every test.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using MOMS.Comm.Common;
using MOMS.SampleClient.Presenters;
using MOMS.SampleClient.Views;
using Xunit;

namespace M4.Tests
{
    // The test is the main window's side of the presenter: each answer of the order server is one line.
    [Collection("BackEnd")]
    public class BackEndWireTests : IMainView
    {
        private readonly BlockingCollection<string> events = new BlockingCollection<string>();
        private readonly MainPresenter presenter;

        public BackEndWireTests(BackEndFixture backEnd)
        {
            ServerPort = backEnd.OrderPort;
            presenter = new MainPresenter(this);
        }

        public IPAddress ServerAddress { get { return IPAddress.Loopback; } }
        public int ServerPort { get; private set; }
        public string TraderId { get; private set; }
        public string TraderPassword { get; private set; }
        public void SetTraderPassword(string password) { }
        public void LogInfo(string fmt, params object[] args) { }
        public void LogError(string fmt, params object[] args) { events.Add(string.Format(fmt, args)); }
        public void LogInfoOrder(PlaceOrderAnswer answer, params object[] args) { events.Add(answer.OrderInfo.OrderTypeReal + " " + answer.OrderInfo.TicketId); }
        public void HandleConnectionLost() { }
        public void HandleAuthenticated() { events.Add("in"); }
        public void HandleAuthenticationFailed() { events.Add("refused"); }
        public void HandleOrderFilledNotification(OrderInfo info) { }
        public void HandleChangePwd(ChangePWDAnswer ans) { }

        /// <summary>
        /// The send runs before the wait, so the answer it causes is the one taken. Without a send,
        /// this takes the next answer already queued, as after a refused login.
        /// </summary>
        private string Next(Action send = null)
        {
            string e;
            send?.Invoke();
            Assert.True(events.TryTake(out e, 5000), "no answer from the order server");
            return e;
        }

        private string Login(string trader, string password)
        {
            TraderId = trader;
            TraderPassword = password;
            return Next(() => presenter.ConnectAndAuthenticate(true));
        }

        private string Order(string symbol, int quantity, TradeType type = TradeType.LimitOrder, int ticket = 0)
        {
            // Every order is a buy at 0.5. A success comes back as, for example, "LimitOrder 17",
            // and a refusal as the error text, such as "103|Unknown symbol 'NOSUCH'".
            return Next(() => presenter.PlaceOrder(new OrderInfo { TicketId = ticket, Symbol = symbol, OrderType = BuySell.Buy, OrderTypeReal = type, Quantity = quantity, Price = 0.5m }));
        }

        [Fact]
        public void AnOrderPlacedThroughThePresenterComesBackInThePositionsView()
        {
            Assert.Equal("in", Login("1002", "pass1002"));
            // Keeps only the ticket number: "LimitOrder 17" becomes "17".
            string ticket = Order("EURUSD", 3).Replace("LimitOrder ", "");
            MainForm.CurrentTraderId = "1002";
            using (MainForm form = new MainForm())
            using (OrdersView2 positions = new OrdersView2(form, null))
            {
                // Single fails unless exactly one grid row carries the ticket in cell 2.
                DataGridViewRow row = Modal.Field<DataGridView>(positions, "OrderGrid").Rows.Cast<DataGridViewRow>().Single(r => Convert.ToString(r.Cells[2].Value) == ticket);
                // Cells read in the order 2, 1 and 4 to 9 give "17|1002|EURUSD|Open|3|0|3|0.5" for
                // ticket 17.
                Assert.Equal(ticket + "|1002|EURUSD|Open|3|0|3|0.5", string.Join("|", new[] { 2, 1, 4, 5, 6, 7, 8, 9 }.Select(i => row.Cells[i].Value)));
            }
        }

        [Fact]
        public void RefusalsAndCancelsComeBackThroughThePresenterAndTheOrdersQuery()
        {
            // A wrong password yields two callbacks in order: first LogError with "101|Invalid
            // trader id or password", then HandleAuthenticationFailed. Here they are joined with a
            // space.
            Assert.Equal("101|Invalid trader id or password refused", Login("1001", "wrong") + " " + Next());
            Assert.Equal("in", Login("1001", "pass1001"));
            Assert.Equal("103|The quantity must be greater than 0", Order("EURUSD", 0));
            Assert.Equal("103|Unknown symbol 'NOSUCH'", Order("NOSUCH", 1));
            string ticket = Order("GBPUSD", 1).Replace("LimitOrder ", "");
            // Each call sends a new HTTP orders query for trader 1001 and splits the reply into
            // lines, so it shows the state after the latest order or cancel.
            Func<string[]> open = () => new HttpRequester().Get(string.Format(QueryTemplates.OrdersQuery, AppConfig.SiteId, "1001",
                StringTable.Get(2108548836), StringTable.Get(2108548836))).Split(new[] { StringTable.Get(2108552590) }, StringSplitOptions.None);
            Assert.Equal(StringTable.Get(2108544413), open()[0]);
            Assert.Contains(open(), line => line.StartsWith(ticket + "|1001|" + ticket + "|"));
            // A cancel carries only the ticket. Success comes through LogInfoOrder as "CancelOrder
            // 17", and a second cancel of the same ticket is refused with code 103.
            Assert.Equal("CancelOrder " + ticket, Order(null, 0, TradeType.CancelOrder, int.Parse(ticket)));
            Assert.DoesNotContain(open(), line => line.StartsWith(ticket + "|"));
            Assert.Equal("103|Order " + ticket + " is not open", Order(null, 0, TradeType.CancelOrder, int.Parse(ticket)));
        }
    }
}
