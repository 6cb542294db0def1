/*
 * Exercises the Orders panel against the BackEnd. Each test places limit orders through the
 * inherited presenter and waits on `answered` for the server's reply. It then builds an
 * `OrdersView` over a `MainForm` and `StatusMonitor` whose constructors never ran, and calls the
 * panel's private handlers by reflection. `Pump` and `Modal` keep a WinForms timer ticking while
 * the panel waits for a refresh or blocks in a dialog, so the test can read grid rows and dialog
 * texts. Each action that should reach the server is followed by exactly one wait on `answered`,
 * and an action that must not reach it is followed by a short wait expected to time out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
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
    // The Orders panel (OrdersView) against the private BackEnd: the test is the order-server client (IMainView) of
    // trader 1001, so it places orders and receives the answers to what the panel sends over the same connection.
    [Collection("BackEnd")]
    public class OrdersViewTests : TraderClient
    {
        public OrdersViewTests(BackEndFixture backEnd) : base(backEnd)
        {
        }

        [Fact]
        public void PanelListsTheTradersOrdersRefreshesThemAndWritesTheAccountHeader()
        {
            // The order is placed before the view exists, so it must appear in the panel's first
            // load.
            int first = this.Place("EURUSD", BuySell.Buy, 2, 1.0m, 0m);
            using (OrdersView view = NewView(true))
            {
                // Rows are matched to tickets through `Ticket`, which reads the `AccountID` cell.
                Assert.Contains(first, Rows(view).Select(r => Ticket(r)));
                int second = this.Place("GBPUSD", BuySell.Sell, 3, 2.0m, 0m);
                // This order is placed after the view was built, so it can only show up through
                // the panel's own refresh; `Pump` runs a message loop for up to 10 s until the row
                // appears.
                Pump(() => Rows(view).Any(r => Ticket(r) == second));
                // Compares the panel with the server's listing, in order: the reply is split into
                // CRLF lines, the first two lines are skipped, and the third `|` field of each
                // line is the ticket.
                string[] listed = new HttpRequester().Get("orders?site=1&trader=1001&list=1&option=1")
                    .Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Skip(2).Select(l => l.Split('|')[2]).ToArray();
                Assert.Equal(listed, Rows(view).Select(r => r.Cells["TicketID"].Value.ToString()).ToArray());
                DataGridViewRow row = Rows(view).Single(r => Ticket(r) == second);
                // SL and TP are 0 because `Place` sent no SL and a TP of 0m, and Price is the 2.0m
                // limit.
                Assert.Equal("GBPUSD|sell|3|0|0|2", string.Join("|", new[] { "Symbol", "Side", "Lots", "SL", "TP", "Price" }.Select(c => row.Cells[c].Value)));
                Assert.StartsWith("Balance: ", MainForm.StatusHeaderText);
                Assert.Contains("Account: 1001", MainForm.StatusHeaderText);

                // Enables the menu item and sets `contextRowIndex` by hand, which stands in for a
                // right-click on the row, so `OnChartMenuClick` acts on this row.
                Field<ToolStripMenuItem>(view, "SelectSymbolMenuItem").Enabled = true;
                view.GetType().GetField("contextRowIndex", Any).SetValue(view, row.Index);
                // The shared Symbol setting is saved here and restored after the assert so later
                // tests see the old value.
                string symbol = M4.Properties.Settings.Default.Symbol;
                Call(view, "OnChartMenuClick", null, EventArgs.Empty);
                Assert.Equal("GBPUSD", M4.Properties.Settings.Default.Symbol);
                M4.Properties.Settings.Default.Symbol = symbol;

                Call(view, "ColorRows");
                Assert.Equal(Color.Green, row.Cells["PL"].Style.ForeColor); // sold at 2.0, the market is below
                // `Modal` answers the confirmation box with OK and returns its text; the text
                // names the ticket and symbol of the row set above.
                Assert.Equal(new[] { "Close order " + second + " for GBPUSD?" }, Modal(() => Call(view, "OnConfirmClose", null, EventArgs.Empty), f => f.DialogResult = DialogResult.OK));
                // The OK answer makes the panel send a cancel for that ticket, so the server's
                // reply is the `CancelOrder` for `second`.
                Assert.True(this.answered.WaitOne(5000));
                Assert.Equal("CancelOrder " + second, this.answer.OrderInfo.OrderTypeReal + " " + this.answer.OrderInfo.Id);
            }
        }

        [Fact]
        public void OpenLimitSendsTheEditedRowAsANewLimitOrder()
        {
            // A sell limit of 4 lots at 2.5, whose values should be copied into the open-limit
            // form.
            int ticket = this.Place("EURUSD", BuySell.Sell, 4, 2.5m, 0m);
            using (OrdersView view = NewView(true))
            {
                // `OnOpenLimitClick` works from the grid selection, so only this row is selected.
                Select(view, ticket);
                // The callback runs while the order form is open: it checks the fields prefilled
                // from the row (type `LimitOrder`, the source ticket in `TicketBox`), lowers the
                // price to 2.4 and clicks OK, which closes the form and lets the handler return.
                Modal(() => Call(view, "OnOpenLimitClick", null, EventArgs.Empty), form =>
                {
                    Assert.Equal("EURUSD|Sell|4|LimitOrder|" + ticket, string.Join("|", new[] { "SymbolBox", "SideBox", "QuantityBox", "TypeBox", "TicketBox" }
                        .Select(n => Field<Control>(form, n).Text)));
                    Field<NumericUpDown>(form, "PriceBox").Value = 2.4m;
                    Field<Button>(form, "OkButton").PerformClick();
                });
                Assert.True(this.answered.WaitOne(5000));
                // A new Id shows that a new order was placed; the edited row's order is not
                // changed.
                Assert.NotEqual(ticket, this.answer.OrderInfo.Id);
                Assert.Equal("LimitOrder EURUSD Sell 4 2.4", string.Join(" ", this.answer.OrderInfo.OrderTypeReal, this.answer.OrderInfo.Symbol,
                    this.answer.OrderInfo.OrderType, this.answer.OrderInfo.Quantity, this.answer.OrderInfo.Price));

                // With nothing selected the handler shows only a message box; `Assert.Single`
                // checks that exactly one message-box text was collected.
                Field<DataGridView>(view, "OrdersGrid").ClearSelection();
                Assert.Single(Modal(() => Call(view, "OnOpenLimitClick", null, EventArgs.Empty), f => f.DialogResult = DialogResult.OK));
            }
        }

        [Fact]
        public void AttachTpAndSlFollowTheRowsValuesAndReachTheServerForItsTicket()
        {
            // The first order carries a TP of 1.5 and the second none, so the two rows differ in
            // their TP and SL cells.
            int ticket = this.Place("EURUSD", BuySell.Buy, 1, 1.0m, 1.5m), other = this.Place("EURUSD", BuySell.Buy, 1, 1.0m, 0m);
            using (OrdersView view = NewView(true))
            {
                DataGridViewRow row = Select(view, ticket);
                // A right mouse-up at (-10, -10) hits no cell, so the menu state asserted below is
                // the one the handler derives for the currently selected row.
                Call(view, "OnGridMouseUp", null, new MouseEventArgs(MouseButtons.Right, 1, -10, -10, 0));
                Assert.True(Field<ToolStripMenuItem>(view, "AttachTakeProfitMenuItem").Enabled);
                Assert.False(Field<ToolStripMenuItem>(view, "AttachStopLossMenuItem").Enabled);

                // The TP cell is edited before the handler runs, and the request sent below
                // carries 1.6, the edited value.
                row.Cells["TP"].Value = 1.6;
                // Answering Cancel shows one message box, and the 1 s wait that follows proves
                // nothing went to the server.
                Assert.Equal(new[] { StringTable.Get(2108544689) }, Modal(() => Call(view, "OnAttachTakeProfitClick", null, EventArgs.Empty), f => f.DialogResult = DialogResult.Cancel));
                Assert.False(this.answered.WaitOne(1000));
                Modal(() => Call(view, "OnAttachTakeProfitClick", null, EventArgs.Empty), f => f.DialogResult = DialogResult.OK);
                Assert.True(this.answered.WaitOne(5000));
                Assert.Equal(ticket + " 1.6 0", string.Join(" ", this.answer.OrderInfo.Id, this.answer.OrderInfo.TP, this.answer.OrderInfo.SL));

                // Sets SL on the ticket directly through the presenter, bypassing the panel, so
                // that `SyncRows` has a server-side change to pull into the grid.
                this.presenter.PlaceOrder(new OrderInfo { TicketId = ticket, OrderTypeReal = TradeType.MarketOrder, SL = 0.5m });
                Assert.True(this.answered.WaitOne(5000));
                Call(view, "SyncRows");
                // The row now shows the new SL and keeps the TP attached earlier, while the other
                // order's row stays at 0 0.
                Assert.Equal("0.5 1.6", row.Cells["SL"].Value + " " + row.Cells["TP"].Value);
                DataGridViewRow untouched = Rows(view).Single(r => Ticket(r) == other);
                Assert.Equal("0 0", untouched.Cells["SL"].Value + " " + untouched.Cells["TP"].Value);

                DataGridView grid = Field<DataGridView>(view, "OrdersGrid");
                // The untouched row is scrolled into view so that its cell has a real display
                // rectangle; the click 2 px inside column 4 selects that row and recomputes the
                // menu for it.
                grid.FirstDisplayedScrollingRowIndex = untouched.Index;
                Rectangle cell = grid.GetCellDisplayRectangle(4, untouched.Index, false);
                Call(view, "OnGridMouseUp", null, new MouseEventArgs(MouseButtons.Right, 1, cell.X + 2, cell.Y + 2, 0));
                Assert.True(untouched.Selected);
                Assert.False(Field<ToolStripMenuItem>(view, "AttachTakeProfitMenuItem").Enabled);
                grid.ClearSelection();
                // Clicking outside the cells with nothing selected must not throw.
                Call(view, "OnGridMouseUp", null, new MouseEventArgs(MouseButtons.Right, 1, -10, -10, 0));
            }
        }

        [Fact]
        public void WithoutAConnectionEveryActionShowsNotConnectedAndSendsNothing()
        {
            // One order exists, so the grid has a first row to select.
            this.Place("EURUSD", BuySell.Buy, 1, 1.0m, 1.5m);
            // `false` makes the owner report itself as not authenticated, the state every handler
            // below checks first.
            using (OrdersView view = NewView(false))
            {
                Rows(view).First().Selected = true;
                foreach (string handler in new[] { "OnOpenLimitClick", "OnOpenMarketClick", "OnAttachTakeProfitClick", "OnAttachStopLossClick", "OnGridCellDoubleClick" })
                {
                    // The double-click handler needs cell arguments, while the other handlers take
                    // `EventArgs.Empty`.
                    object args = handler == "OnGridCellDoubleClick" ? new DataGridViewCellEventArgs(0, 0) : EventArgs.Empty;
                    // Each handler must show exactly one message box with the same table text.
                    Assert.Equal(new[] { StringTable.Get(2108544642) }, Modal(() => Call(view, handler, null, args), f => f.DialogResult = DialogResult.OK));
                }
                // A final 1 s wait proves that none of the five handlers sent anything to the
                // server.
                Assert.False(this.answered.WaitOne(1000));
            }
        }

        /// <summary>
        /// Sends a limit order through the inherited presenter, waits up to 5 s for the server's
        /// answer and returns the Id the server assigned; a missing answer fails the test with the
        /// message given.
        /// </summary>
        private int Place(string symbol, BuySell side, int quantity, decimal limit, decimal tp)
        {
            this.presenter.PlaceOrder(new OrderInfo { Symbol = symbol, OrderType = side, OrderTypeReal = TradeType.LimitOrder, Quantity = quantity, Price = limit, TP = tp });
            Assert.True(this.answered.WaitOne(5000), "no answer to the order");
            return this.answer.OrderInfo.Id;
        }

        private static OrdersView NewView(bool authenticated)
        {
            // `MainForm` is created without running its constructor, and `SuppressFinalize` keeps
            // the finalizer from later running on that half-built object; only `IsAuthenticated`
            // is set.
            MainForm owner = (MainForm)FormatterServices.GetUninitializedObject(typeof(MainForm));
            GC.SuppressFinalize(owner);
            owner.IsAuthenticated = authenticated;
            StatusMonitor monitor = (StatusMonitor)FormatterServices.GetUninitializedObject(typeof(StatusMonitor));
            GC.SuppressFinalize(monitor);
            // `connected` is declared on `AlertScheduler` and set on the monitor, which makes the
            // panel treat the link as up.
            typeof(AlertScheduler).GetField("connected", Any).SetValue(monitor, true);
            OrdersView view = new OrdersView(owner, monitor);
            // Reading `Handle` forces the panel's window to be created, so grid rows and timers
            // exist before the test looks at them.
            Assert.NotEqual(IntPtr.Zero, view.Handle);
            return view;
        }

        private static List<DataGridViewRow> Rows(OrdersView view)
        {
            return Field<DataGridView>(view, "OrdersGrid").Rows.Cast<DataGridViewRow>().ToList();
        }

        private static int Ticket(DataGridViewRow row)
        {
            // The ticket is read from the `AccountID` column and converted to int, so the rows can
            // be compared with the ints that `Place` returns.
            return Convert.ToInt32(row.Cells["AccountID"].Value);
        }

        private static DataGridViewRow Select(OrdersView view, int ticket)
        {
            DataGridViewRow row = Rows(view).Single(r => Ticket(r) == ticket);
            // The selection is cleared first, so that handlers reading the selection see only this
            // row.
            Field<DataGridView>(view, "OrdersGrid").ClearSelection();
            row.Selected = true;
            return row;
        }

        private static void Pump(Func<bool> done)
        {
            // Runs a nested message loop in which a 100 ms timer checks `done` and exits the loop
            // once it is true or after 10 s; the final assert fails the test on timeout.
            DateTime end = DateTime.Now.AddSeconds(10);
            using (ApplicationContext loop = new ApplicationContext())
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += delegate { if (done() || DateTime.Now > end) loop.ExitThread(); };
                timer.Start();
                Application.Run(loop);
            }
            Assert.True(done(), "the panel was not refreshed");
        }

        // Runs show (which opens a modal form) and lets answer act on each modal form that opens; returns the message-box texts.
        private static List<string> Modal(Action show, Action<Form> answer)
        {
            List<string> texts = new List<string>();
            Exception error = null;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    // Takes the last visible modal form, which is the one currently blocking
                    // `show`.
                    Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                    // After an error has been caught, the timer stops answering forms.
                    if (form == null || error != null)
                        return;
                    // Only real message boxes, found by type name, have their text read from the
                    // private `msgbox_text` field; other modal forms are only passed to `answer`.
                    if (form.GetType().Name == "MessageBoxForm")
                        texts.Add(Field<string>(form, "msgbox_text"));
                    // If `answer` throws, for example on a failed assert, the form is cancelled so
                    // that `show` can return, and the exception is rethrown afterwards on the
                    // test's own call path.
                    try { answer(form); } catch (Exception e) { error = e; form.DialogResult = DialogResult.Cancel; }
                };
                timer.Start();
                // `show` blocks inside the modal form's message loop, and the timer keeps ticking
                // through that loop.
                show();
            }
            if (error != null)
                throw error;
            return texts;
        }
    }
}
