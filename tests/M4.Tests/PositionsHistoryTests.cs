/*
 * Tests the Positions (`OrdersView2`) and History (`OrdersView3`) panels against the BackEnd.
 * Orders are placed through the inherited presenter and confirmed by waits on `answered`. The
 * panels are built by `Owner` over a `MainForm` and `StatusMonitor` whose constructors never ran,
 * and their rows are compared with the server's order lists fetched by `Lines`. `Filled` waits
 * until the listing shows an order with a last field of 2 before the panel is built. This file's
 * `Modal` answers every modal form with one fixed `DialogResult` and records its text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using MOMS.Comm.Common;
using MOMS.SampleClient.Presenters;
using MOMS.SampleClient.Views;
using Xunit;

namespace M4.Tests
{
    // The Positions (OrdersView2) and History (OrdersView3) panels against the private BackEnd; the test is trader 1001's
    // order-server client, so it places orders and receives the answers to what the panels send over the same connection.
    [Collection("BackEnd")]
    public class PositionsHistoryTests : TraderClient
    {
        public PositionsHistoryTests(BackEndFixture backEnd) : base(backEnd)
        {
        }

        [Fact]
        public void PositionsPanelShowsTheStoresWorkingAndFilledOrders()
        {
            // A buy limit at 0.5 and a sell limit at 5.
            int buyLimit = this.Place(TradeType.LimitOrder, BuySell.Buy, 2, 0.5m), sellLimit = this.Place(TradeType.LimitOrder, BuySell.Sell, 3, 5m);
            // A market buy of 1 lot, waited on until the listing reports it with a last field of
            // 2.
            int filled = this.Filled(TradeType.Buy, 1);
            using (OrdersView2 view = Owner<OrdersView2>(true))
            {
                // The panel's rows must match the server listing's first fields, in the same
                // order.
                string[] listed = Lines("12344", ";").Select(l => l.Split('|')[0]).ToArray();
                Assert.Equal(listed, Rows(view).Select(r => r.Cells["OrderId"].Value.ToString()).ToArray());
                // `Cells` joins the named columns in order; the buy shows as Open and the sell as
                // Close, nothing is filled yet, and the leaves quantity equals the ordered
                // quantity.
                Assert.Equal("Open|2|0|2|0.5|0", Cells(view, buyLimit, "colSide", "colQty", "colCumQty", "colLeavesQty", "colPrice", "colStatus"));
                Assert.Equal("Close|3|0|3|5|0", Cells(view, sellLimit, "colSide", "colQty", "colCumQty", "colLeavesQty", "colPrice", "colStatus"));
                // The filled order shows cumulative quantity 1, leaves 0 and status 2, the same
                // last field that `Filled` waited for.
                Assert.Equal("Open|1|1|0|2", Cells(view, filled, "colSide", "colQty", "colCumQty", "colLeavesQty", "colStatus"));
                Assert.True(Field<ToolStripMenuItem>(view, "CancelOrderMenuItem").Enabled);

                // Setting `selectedRowIndex` stands in for the right-click that would choose this
                // row for the menu.
                view.GetType().GetField("selectedRowIndex", Any).SetValue(view, Row(view, filled).Index);
                Call(view, "OpenChartMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal("EURUSD", M4.Properties.Settings.Default.Symbol);

                // The notional is read before the upsert; an update with zero quantity and price
                // must change the status and keep it.
                string notional = Cells(view, sellLimit, "colNotional");
                view.UpsertOrder(sellLimit.ToString(), OrdersView2.OrderConverter.OrderState.Cancelled, "EURUSD", DateTime.MinValue, OrdersView2.OrderConverter.OrderAction.None,
                    0, 0, OrdersView2.OrderData.OrderKind.Normal, OrdersView2.OrderData.OrderSource.Manual, 0);
                Assert.Equal("Cancelled|EURUSD|" + notional, Cells(view, sellLimit, "colStatus", "sCode", "colNotional"));
                // An Id that is not in the grid adds a new row; the Buy action shows as Open.
                view.UpsertOrder("99999", OrdersView2.OrderConverter.OrderState.Unchanged, "GBPUSD", DateTime.Now, OrdersView2.OrderConverter.OrderAction.Buy,
                    4, 1.5, OrdersView2.OrderData.OrderKind.Normal, OrdersView2.OrderData.OrderSource.Manual, 0);
                Assert.Equal("GBPUSD|Open|4", Cells(view, 99999, "sCode", "colSide", "colQty"));

                // Another trader Id makes the reload return no rows for this panel.
                MainForm.CurrentTraderId = "1003";
                view.LoadOrders("12344", "12344");
                Assert.Empty(Rows(view));
            }
        }

        [Fact]
        public void CancelOrderAndDoubleClickConfirmThenCancelOnTheServer()
        {
            int first = this.Place(TradeType.LimitOrder, BuySell.Buy, 1, 0.5m), second = this.Place(TradeType.LimitOrder, BuySell.Buy, 1, 0.6m);
            using (OrdersView2 view = Owner<OrdersView2>(true))
            {
                view.GetType().GetField("selectedRowIndex", Any).SetValue(view, Row(view, first).Index);
                // Answering Cancel to the confirmation shows one box, and the 1 s wait proves
                // nothing was sent.
                Assert.Equal(new[] { "Would like to cancel this order?" }, Modal(() => Call(view, "CancelOrderMenuItem_Click", null, EventArgs.Empty), DialogResult.Cancel));
                Assert.False(this.answered.WaitOne(1000));
                Modal(() => Call(view, "CancelOrderMenuItem_Click", null, EventArgs.Empty), DialogResult.OK);
                Assert.True(this.answered.WaitOne(5000));
                Assert.Equal("CancelOrder " + first, this.answer.OrderInfo.OrderTypeReal + " " + this.answer.OrderInfo.Id);
                // Reloading from the server shows the cancelled order gone.
                view.LoadOrders("12344", "12344");
                Assert.DoesNotContain(Rows(view), r => Id(r) == first);

                Select(view, second);
                // The double-click asks to close the selected order, and OK sends its cancel.
                Assert.Equal(new[] { "Close order " + second + " for EURUSD?" },
                    Modal(() => Call(view, "OrderGrid_CellDoubleClick", null, new DataGridViewCellEventArgs(0, 0)), DialogResult.OK));
                Assert.True(this.answered.WaitOne(5000));
                Assert.Equal("CancelOrder " + second, this.answer.OrderInfo.OrderTypeReal + " " + this.answer.OrderInfo.Id);
                view.LoadOrders("12344", "12344");
                Assert.DoesNotContain(Rows(view), r => Id(r) == second);
                // The server listing itself no longer holds either ticket.
                Assert.DoesNotContain(Lines("12344", ";"), l => l.StartsWith(first + "|") || l.StartsWith(second + "|"));
            }
        }

        [Fact]
        public void WithoutAuthorisationCancelOnlyWarnsAndSendsNothing()
        {
            int ticket = this.Place(TradeType.LimitOrder, BuySell.Buy, 1, 0.5m);
            using (OrdersView2 view = Owner<OrdersView2>(false))
            {
                Select(view, ticket);
                // Both the selection and `selectedRowIndex` are set, so that each handler has a
                // row to act on.
                view.GetType().GetField("selectedRowIndex", Any).SetValue(view, Row(view, ticket).Index);
                string refused = "Authorisation error: You do not have rights to cancel order. Please contact your administrator.";
                // Both handlers show the same refusal and nothing else.
                Assert.Equal(new[] { refused }, Modal(() => Call(view, "CancelOrderMenuItem_Click", null, EventArgs.Empty), DialogResult.OK));
                Assert.Equal(new[] { refused }, Modal(() => Call(view, "OrderGrid_CellDoubleClick", null, new DataGridViewCellEventArgs(0, 0)), DialogResult.OK));
                Assert.False(this.answered.WaitOne(1000));
                // The order is still in the server's list.
                Assert.Contains(Lines("12344", ";"), l => l.StartsWith(ticket + "|"));
            }
        }

        [Fact]
        public void HistoryShowsClosedTradesWithTheTotalProfitAndItsCommandUpdatesTheRow()
        {
            // One buy of 1 lot and one sell of 2 lots, each waited on until filled.
            int bought = this.Filled(TradeType.Buy, 1), sold = this.Filled(TradeType.Sell, 2);
            foreach (int ticket in new[] { bought, sold })
            {
                // A cancel is sent for each filled ticket; the History listing below is what the
                // panel must match.
                this.presenter.PlaceOrder(new OrderInfo { TicketId = ticket, OrderTypeReal = TradeType.CancelOrder });
                Assert.True(this.answered.WaitOne(5000));
            }
            using (OrdersView3 view = Owner<OrdersView3>(true))
            {
                view.LoadOrders(StringTable.Get(2108544115), StringTable.Get(2108544123));
                string[][] trades = Lines("12346", "&&").Select(l => l.Split('|')).ToArray();
                List<DataGridViewRow> rows = Rows(view);
                // The grid holds the listing's tickets in order, plus a final row with an empty
                // ticket that holds the total.
                Assert.Equal(trades.Select(t => t[0]).Concat(new[] { string.Empty }), rows.Select(r => r.Cells["TicketID"].Value.ToString()));
                // The total row's PL is the sum of field 10 of each listing line, parsed with the
                // invariant culture and compared to 6 decimal places.
                Assert.Equal(trades.Sum(t => double.Parse(t[10], CultureInfo.InvariantCulture)), (double)rows.Last().Cells["PL"].Value, 6);
                string[] sell = trades.Single(t => t[0] == sold.ToString());
                // Normalises number text through double, so that "2.50" and "2.5" both become
                // "2.5".
                Func<string, string> n = x => double.Parse(x, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                // The sell row's Price, ExchangeMiddle, BuyPrice and PL come from listing fields
                // 8, 12, 9 and 10.
                Assert.Equal("sell|2|" + n(sell[8]) + "|" + n(sell[12]) + "|" + n(sell[9]) + "|" + n(sell[10]),
                    string.Join("|", new[] { "Side", "Lots", "Price", "ExchangeMiddle", "BuyPrice", "PL" }.Select(c => Convert.ToString(Row(view, sold).Cells[c].Value, CultureInfo.InvariantCulture))));

                // Setting `menuRowIndex` stands in for the right-click that picks the row for the
                // menu.
                view.GetType().GetField("menuRowIndex", Any).SetValue(view, Row(view, bought).Index);
                Assert.Equal(new[] { "Close order " + bought + " for EURUSD?" }, Modal(() => Call(view, "ConfirmMenuItem_Click", null, EventArgs.Empty), DialogResult.Cancel));
                // After Cancel the row is unchanged.
                Assert.Equal("buy", Row(view, bought).Cells["Side"].Value);
                Modal(() => Call(view, "ConfirmMenuItem_Click", null, EventArgs.Empty), DialogResult.OK);
                // After OK the row's Side reads "Limit" and the symbol stays EURUSD.
                Assert.Equal("Limit|EURUSD", Row(view, bought).Cells["Side"].Value + "|" + Row(view, bought).Cells["Symbol"].Value);
                // The grid still uses the panel's own context menu after the command.
                Assert.Same(Field<ContextMenuStrip>(view, "GridContextMenu"), Field<DataGridView>(view, "OrdersGrid").ContextMenuStrip);
            }
        }

        private int Place(TradeType type, BuySell side, int quantity, decimal price)
        {
            // The symbol is always EURUSD; `Filled` passes a price of 0.
            this.presenter.PlaceOrder(new OrderInfo { Symbol = "EURUSD", OrderType = side, OrderTypeReal = type, Quantity = quantity, Price = price });
            Assert.True(this.answered.WaitOne(5000), "no answer to the order");
            return this.answer.OrderInfo.Id;
        }

        private int Filled(TradeType side, int quantity)
        {
            // `TradeType.Buy` maps to `BuySell.Buy`, and every other type maps to Sell.
            int ticket = this.Place(side, side == TradeType.Buy ? BuySell.Buy : BuySell.Sell, quantity, 0m);
            DateTime end = DateTime.Now.AddSeconds(10);
            // Polls the listing every 100 ms for up to 10 s until a line starts with the ticket
            // and ends in "|2".
            while (!Lines("12344", ";").Any(l => l.StartsWith(ticket + "|") && l.EndsWith("|2")) && DateTime.Now < end)
                Thread.Sleep(100);
            return ticket;
        }

        private static string[] Lines(string list, string separator)
        {
            // Fills the orders query with the site Id, trader "1001" and the list name twice,
            // splits the reply on the separator and drops the first two pieces.
            return new HttpRequester().Get(string.Format(QueryTemplates.OrdersQuery, AppConfig.SiteId, "1001", list, list))
                .Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries).Skip(2).ToArray();
        }

        private static T Owner<T>(bool authenticated) where T : Control
        {
            MainForm owner = (MainForm)FormatterServices.GetUninitializedObject(typeof(MainForm));
            GC.SuppressFinalize(owner);
            owner.IsAuthenticated = authenticated;
            StatusMonitor monitor = (StatusMonitor)FormatterServices.GetUninitializedObject(typeof(StatusMonitor));
            typeof(AlertScheduler).GetField("connected", Any).SetValue(monitor, true);
            // The panel is built through its `(owner, monitor)` constructor, which both panel
            // types take.
            T view = (T)Activator.CreateInstance(typeof(T), owner, monitor);
            Assert.NotEqual(IntPtr.Zero, view.Handle);
            return view;
        }

        private static List<DataGridViewRow> Rows(Control view)
        {
            // The two panel types name their grid field differently.
            return Field<DataGridView>(view, view is OrdersView2 ? "OrderGrid" : "OrdersGrid").Rows.Cast<DataGridViewRow>().ToList();
        }

        private static int Id(DataGridViewRow row)
        {
            string id = Convert.ToString(row.Cells[0].Value);
            // An empty first cell, as in the History total row, gives 0 so that `int.Parse` does
            // not throw.
            return id.Length == 0 ? 0 : int.Parse(id);
        }

        private static DataGridViewRow Row(Control view, int id)
        {
            return Rows(view).Single(r => Id(r) == id);
        }

        private static string Cells(Control view, int id, params string[] columns)
        {
            // The invariant culture makes decimals render with '.', whatever the machine's locale.
            return string.Join("|", columns.Select(c => Convert.ToString(Row(view, id).Cells[c].Value, CultureInfo.InvariantCulture)));
        }

        private static void Select(OrdersView2 view, int id)
        {
            Field<DataGridView>(view, "OrderGrid").ClearSelection();
            Row(view, id).Selected = true;
        }

        // Runs show (which opens message boxes) and answers each with result; returns the message-box texts.
        private static List<string> Modal(Action show, DialogResult result)
        {
            List<string> texts = new List<string>();
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    // Takes the last visible modal form; every such form is treated as a message
                    // box with a `msgbox_text` field.
                    Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                    if (form == null)
                        return;
                    texts.Add(Field<string>(form, "msgbox_text"));
                    form.DialogResult = result;
                };
                timer.Start();
                show();
            }
            SynchronizationContext.SetSynchronizationContext(null);
            return texts;
        }
    }
}
