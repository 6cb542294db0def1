/*
 * Drives the order ticket and its confirmation against the shared back end and checks the
 * resulting orders in the main window's views. It also tests the ticket's own validation and order
 * building. LoggedIn authenticates a form with injected views. Place then runs the ticket command
 * inside Drive, whose timer repeatedly posts a step that fills the ticket once and presses confirm
 * when the text is final, while message boxes are read and closed. The dialog-only tests use
 * Modal.Run to feed one entry per step and collect the refusals, and the last test checks that
 * sound files named from string-table entries sit beside the executable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using MOMS.Comm.Common;
using Xunit;

namespace M4.Tests
{
    // Trade > Order ticket on the main window against the private BackEnd: checks, order, confirmation, fill, views.
    [Collection("BackEnd")]
    public class OrderTicketTests
    {
        /// <summary>
        /// The shared fixture, read for the order port.
        /// </summary>
        private readonly BackEndFixture backEnd;

        public OrderTicketTests(BackEndFixture backEnd)
        {
            this.backEnd = backEnd;
        }

        /// <summary>
        /// Shorthand for Modal.Field, which reads a public or non-public field by name.
        /// </summary>
        private static T Field<T>(object o, string name)
        {
            return Modal.Field<T>(o, name);
        }

        internal static void Pump(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Runs DoEvents every 20 ms until done is true, failing the test after 20 seconds.
            for (; !done(); Thread.Sleep(20))
            {
                Assert.True(watch.Elapsed.TotalSeconds < 20, "timed out");
                Application.DoEvents();
            }
        }

        internal static T Open<T>() where T : Form
        {
            // The first visible open form of the type, or null; it tells which screen the order
            // flow has reached.
            return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
        }

        internal static void Command(MainForm form, string handler)
        {
            typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });
        }

        // The main window as its load leaves it after a login: the three views in place, the login dialog hidden.
        internal static MainForm LoggedIn(BackEndFixture backEnd, string trader, string password)
        {
            MainForm form = new MainForm();
            // Reading Handle creates the window now, which the BeginInvoke calls in Drive need.
            IntPtr handle = form.Handle;
            // The loopback address and the fixture's order port point the connection at the test
            // back end, with the given trader credentials.
            form.SetServerAddress(IPAddress.Loopback);
            form.SetServerPort(backEnd.OrderPort);
            form.SetTraderId(trader);
            form.SetTraderPassword(password);
            // The login dialog is created without being shown here, and the three views are set
            // before connecting.
            MainForm.ActiveConnectionDialog = new LoginForm(false, form);
            form.OrdersView = new OrdersView(form, null);
            form.PositionsView = new OrdersView2(form, null);
            form.HistoryView = new OrdersView3(form, null);
            form.Presenter.ConnectAndAuthenticate(true);
            // Authentication completes later, so the form is pumped until it is authenticated.
            Pump(() => form.IsAuthenticated);
            return form;
        }

        // Runs show while a timer reads and closes message boxes and otherwise calls act (outside the timer, one at a time).
        internal static List<string> Drive(Control target, Action<List<string>> show, Action act)
        {
            List<string> messages = new List<string>();
            Exception error = null;
            bool busy = false;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    // Message boxes come first: each one found is read into messages and closed
                    // before any further act is posted.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.IsHandleCreated);
                    if (box != null)
                    {
                        messages.Add(Field<string>(box, "msgbox_text"));
                        box.Close();
                    }
                    else if (!busy && error == null)
                    {
                        busy = true;
                        target.BeginInvoke((Action)delegate
                        {
                            try { act(); }
                            catch (Exception e) { error = e; Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.Close()); }
                            busy = false;
                        });
                    }
                };
                timer.Start();
                // An exception from show is swallowed only when an act has already failed; that
                // act's error is thrown instead.
                try { show(messages); }
                catch (Exception) when (error != null) { }
            }
            if (error != null)
                throw error;
            return messages;
        }

        // Places an order from the ticket; returns the confirmation texts as first shown and as closed with OK.
        private static string[] Place(MainForm form, Action<OrderTicketDialog> enter)
        {
            // first holds the confirmation text as first seen, last the text at the moment confirm
            // was pressed.
            string first = null, last = null;
            bool entered = false;
            Drive(form, m =>
            {
                Command(form, "orderTicketCommand_Click");
                // show returns once confirm has been pressed and the confirmation window is gone.
                Pump(() => last != null && Open<OrderConfirmForm>() == null);
            }, () =>
            {
                OrderTicketDialog ticket = Open<OrderTicketDialog>();
                OrderConfirmForm confirm = Open<OrderConfirmForm>();
                // The ticket is filled and submitted once, after checking that it starts on the
                // default symbol.
                if (ticket != null && !entered)
                {
                    entered = true;
                    Assert.Equal(AppConfig.DefaultSymbol, Field<ComboBox>(ticket, "SymbolBox").Text);
                    enter(ticket);
                    Modal.Click(Field<Button>(ticket, "OkButton"));
                }
                else if (confirm != null && (first = first ?? confirm.MessageLabel.Text) != null && confirm.ConfirmButton.Enabled
                         && (first != StringTable.Get(2108525895) || confirm.MessageLabel.Text != first))
                {
                    // Confirm is pressed only once it is enabled and, when the first text was
                    // entry 2108525895, only after the label has changed from it; for the market
                    // order that changed text reports the fill.
                    last = confirm.MessageLabel.Text;
                    Modal.Click(confirm.ConfirmButton);
                }
            });
            return new[] { first, last };
        }

        private static DataGridViewRow[] Rows(Control view, string grid)
        {
            // Rows of the named grid field of a view, as an array.
            return Field<DataGridView>(view, grid).Rows.Cast<DataGridViewRow>().ToArray();
        }

        [Fact]
        public void AMarketSellWithTpAndSlIsConfirmedWithItsFillAndALimitFarFromThePriceStaysWorking()
        {
            using (MainForm form = LoggedIn(backEnd, "1002", "pass1002"))
            {
                // A market sell of 3 with take profit 0.5 and stop loss 2.
                string[] texts = Place(form, t =>
                {
                    Field<ComboBox>(t, "SideBox").SelectedItem = BuySell.Sell;
                    Field<TextBox>(t, "QuantityBox").Text = "3";
                    Field<TextBox>(t, "TakeProfitBox").Text = "0.5";
                    Field<TextBox>(t, "StopLossBox").Text = "2";
                });
                Assert.Equal(StringTable.Get(2108525895), texts[0]);
                // The fill text must name side, quantity, symbol and a price of 1 point something;
                // the captured digits are the ticket number.
                string ticket = Regex.Match(texts[1], @"^Order (\d+) filled: Sell 3 EURUSD at 1\.\d+$").Groups[1].Value;
                DataGridViewRow order = Rows(form.OrdersView, "OrdersGrid").Single(r => r.Cells[2].Value.Equals(ticket));
                // Cells 5, 6, 8 and 9 of that order row must read sell, 3, 2 and 0.5: the side,
                // the quantity, the entered stop loss and the entered take profit.
                Assert.Equal("sell 3 2 0.5", string.Join(" ", order.Cells[5].Value, order.Cells[6].Value, order.Cells[8].Value, order.Cells[9].Value));
                // The filled order shows as exactly one row in the positions view.
                Assert.Single(Rows(form.PositionsView, "OrderGrid"), r => r.Cells[2].Value.Equals(ticket));

                // Type index 1 with price 0.25, far below the fill price near 1, so the limit is
                // not filled.
                texts = Place(form, t =>
                {
                    Field<ComboBox>(t, "TypeBox").SelectedIndex = 1;
                    Field<TextBox>(t, "QuantityBox").Text = "4";
                    Field<TextBox>(t, "PriceBox").Text = "0.25";
                });
                // The limit's confirmation shows the same text first and when confirmed, so Place
                // presses confirm as soon as it is enabled.
                Assert.Equal(new[] { StringTable.Get(2108525942), StringTable.Get(2108525942) }, texts);
                // After a pause the positions view is reloaded; its newest row at price 0.25 must
                // show quantity 4 and 0 in cell 11.
                Thread.Sleep(1500);
                form.PositionsView.LoadOrders(StringTable.Get(2108544123), StringTable.Get(2108544123));
                DataGridViewRow limit = Rows(form.PositionsView, "OrderGrid").Last(r => (double)r.Cells[9].Value == 0.25);
                Assert.Equal("4 0", limit.Cells[6].Value + " " + limit.Cells[11].Value);
            }
        }

        [Fact]
        public void CreateOrderBuildsTheOrderFromTheEnteredValues()
        {
            // A dialog without an owner, filled and read without being shown.
            using (OrderTicketDialog dialog = new OrderTicketDialog(null))
            {
                dialog.SetSymbol("GBPUSD");
                Field<TextBox>(dialog, "QuantityBox").Text = "7";
                Func<OrderInfo, string> text = o => string.Join(" ", o.Symbol, o.OrderType, o.OrderTypeReal, o.Quantity, o.Price, o.TicketId);
                // The defaults give a market buy: OrderType and OrderTypeReal are both Buy, and
                // price and ticket are 0.
                Assert.Equal("GBPUSD Buy Buy 7 0 0", text(dialog.CreateOrder()));
                Field<ComboBox>(dialog, "SideBox").SelectedItem = BuySell.Sell;
                Field<ComboBox>(dialog, "TypeBox").SelectedIndex = 1;
                Field<TextBox>(dialog, "PriceBox").Text = "1.25";
                // Selling with type index 1 and a price turns OrderTypeReal into LimitOrder, while
                // OrderType holds the side.
                Assert.Equal("GBPUSD Sell LimitOrder 7 1.25 0", text(dialog.CreateOrder()));
            }
        }

        [Fact]
        public void TheTicketRefusesABadQuantityALimitWithoutPriceNoSymbolAndABadStopLoss()
        {
            using (OrderTicketDialog dialog = new OrderTicketDialog(null))
            {
                dialog.SetSymbol("EURUSD");
                // Each step sets symbol, quantity, price and type and presses OK; a refused entry
                // raises a message box, which Modal.Run closes and records.
                Func<string, string, string, int, Action> entry = (symbol, qty, price, type) => delegate
                {
                    dialog.SetSymbol(symbol);
                    Field<TextBox>(dialog, "QuantityBox").Text = qty;
                    Field<TextBox>(dialog, "PriceBox").Text = price;
                    Field<ComboBox>(dialog, "TypeBox").SelectedIndex = type;
                    Modal.Click(Field<Button>(dialog, "OkButton"));
                };
                // Sets the stop loss, then submits an otherwise accepted market order of 2.
                Func<string, Action> stopLoss = level => delegate
                {
                    Field<TextBox>(dialog, "StopLossBox").Text = level;
                    entry("EURUSD", "2", "", 0)();
                };
                DialogResult result = DialogResult.None;
                // Nine steps: blank, "ab", "0" and "2.5" quantities, a limit with price "x", a
                // blank symbol, stop losses of "-1" and "x", and finally an empty stop loss.
                List<string> messages = Modal.Run(dialog, () => result = dialog.ShowDialog(), entry("EURUSD", "", "", 0), entry("EURUSD", "ab", "", 0),
                    entry("EURUSD", "0", "", 0), entry("EURUSD", "2.5", "", 0), entry("EURUSD", "2", "x", 1), entry(" ", "2", "", 0), stopLoss("-1"), stopLoss("x"), stopLoss(""));
                // The first keyword of each message names the refused field: eight refusals for
                // nine steps, since the empty stop loss is accepted and the dialog closes with OK.
                Assert.Equal("quantity quantity quantity quantity price symbol loss loss", string.Join(" ", messages.Select(m => Regex.Match(m, "quantity|price|symbol|loss").Value)));
                Assert.Equal(DialogResult.OK, result);
            }
        }

        // The sound files the code plays (fill, alerts, the speech worker's words) ship beside the exe.
        [Fact]
        public void TheSoundsTheCodePlaysShipBesideTheExe()
        {
            // File names are built from string-table entries: comma lists are split into words,
            // blank words and words containing a given entry are dropped, and each remaining word
            // is wrapped between two further entries.
            IEnumerable<string> words = new[] { 2108544949, 2108544593, 2108544637, 2108544534, 2108544571, 2108544723 }
                .SelectMany(id => StringTable.Get(id).Split(',')).Where(w => w.Trim().Length > 0 && !w.Contains(StringTable.Get(2108537161)))
                .Select(w => StringTable.Get(2108528390) + w + StringTable.Get(2108528442));
            // Four fixed names join those words, and none of them may be missing from the
            // application's base directory.
            Assert.Empty(new[] { 2108525866, 2108528414, 2108548875, 2108548902 }.Select(StringTable.Get).Concat(words)
                .Where(f => !File.Exists(AppDomain.CurrentDomain.BaseDirectory + f)));
        }
    }
}
