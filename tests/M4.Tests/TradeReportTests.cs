/*
 * Builds one set of trades for trader 1002 through MainPresenter, with Trades acting as the view.
 * Trades turns the presenter's callbacks into strings on a blocking queue. Make waits on that
 * queue, through Until, for each login, answer and fill before sending the next order, so every
 * ticket id is known when the report is read. The result is cached in a static field, so every
 * test in the run sees the same trades. TradeReportTests then sets dates and check boxes through
 * Choose and calls the form's private handlers by reflection.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using MOMS.Comm.Common;
using MOMS.SampleClient.Presenters;
using MOMS.SampleClient.Views;
using Xunit;

namespace M4.Tests
{
    // Trades of 1002 made once through the order server: one closed, one open position, one working limit order.
    internal sealed class Trades : IMainView
    {
        /// <summary>
        /// The trader id also forms the password "pass1002".
        /// </summary>
        public const string Trader = "1002";
        /// <summary>
        /// Set at the end of the first Make. Later calls return it without placing orders again.
        /// </summary>
        private static Trades made;
        /// <summary>
        /// Lets Until wait up to 10 s for the next event, whichever thread the presenter calls back
        /// on.
        /// </summary>
        private readonly BlockingCollection<string> events = new BlockingCollection<string>();
        public string Closed, Open, Working;

        public static Trades Make(BackEndFixture backEnd)
        {
            if (made != null)
                return made;
            Trades t = new Trades { ServerPort = backEnd.OrderPort };
            MainPresenter presenter = new MainPresenter(t);
            presenter.ConnectAndAuthenticate(true);
            // Orders are placed only after the authenticated callback.
            t.Until("in");
            Func<TradeType, int, decimal, string> place = (type, qty, price) =>
            {
                presenter.PlaceOrder(new OrderInfo { Symbol = "EURUSD", OrderType = BuySell.Buy, OrderTypeReal = type, Quantity = qty, Price = price });
                // Returns the ticket id: "answer " is 7 characters, so Substring(7) keeps what
                // follows.
                return t.Until("answer ").Substring(7);
            };
            t.Closed = place(TradeType.Buy, 1, 0m);
            t.Until("fill " + t.Closed);
            t.Open = place(TradeType.Buy, 2, 0m);
            t.Until("fill " + t.Open);
            // Cancelling the filled first ticket makes it the closed trade the report shows in
            // Section1. The second ticket stays open.
            presenter.PlaceOrder(new OrderInfo { TicketId = int.Parse(t.Closed), OrderTypeReal = TradeType.CancelOrder });
            // The cancel's answer carries the same ticket, so this waits for exactly that reply.
            t.Until("answer " + t.Closed);
            // A limit buy of 3 at 0.5, which the report later lists in Section2.
            t.Working = place(TradeType.LimitOrder, 3, 0.5m);
            return made = t;
        }

        /// <summary>
        /// Events that do not start with the prefix are dropped. That is why each wait must come
        /// before the next event it needs.
        /// </summary>
        private string Until(string start)
        {
            string e;
            do
                Assert.True(events.TryTake(out e, 10000), "no '" + start + "' from the order server");
            while (!e.StartsWith(start));
            return e;
        }

        public IPAddress ServerAddress { get { return IPAddress.Loopback; } }
        public int ServerPort { get; set; }
        public string TraderId { get { return Trader; } }
        public string TraderPassword { get { return "pass" + Trader; } }
        /// <summary>
        /// Errors also become "answer " events, so a refused order unblocks place with the error
        /// text instead of a ticket id.
        /// </summary>
        public void LogError(string fmt, params object[] args) { events.Add("answer " + string.Format(fmt, args)); }
        public void LogInfoOrder(PlaceOrderAnswer answer, params object[] args) { events.Add("answer " + answer.OrderInfo.TicketId); }
        public void HandleAuthenticated() { events.Add("in"); }
        public void HandleOrderFilledNotification(OrderInfo info) { events.Add("fill " + info.TicketId); }
        public void SetTraderPassword(string password) { }
        public void LogInfo(string fmt, params object[] args) { }
        public void HandleConnectionLost() { }
        public void HandleAuthenticationFailed() { }
        public void HandleChangePwd(ChangePWDAnswer ans) { }

        /// <summary>
        /// Invokes a private instance method by name on the object's runtime type.
        /// </summary>
        public static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }
    }

    [Collection("BackEnd")]
    public class TradeReportTests
    {
        private readonly BackEndFixture backEnd;

        public TradeReportTests(BackEndFixture backEnd)
        {
            this.backEnd = backEnd;
        }

        /// <summary>
        /// Days count from today. An empty list ticks all five boxes, and a name matching none of
        /// them, such as "-", clears them all.
        /// </summary>
        private static void Choose(TradeReportForm form, int startDays, int endDays, params string[] ticked)
        {
            Modal.Field<DateTimePicker>(form, "dtp1Start").Value = DateTime.Today.AddDays(startDays);
            Modal.Field<DateTimePicker>(form, "dtp2End").Value = DateTime.Today.AddDays(endDays);
            foreach (string box in new[] { "cbWuYou", "cbZhengLi", "cbTiaoXie", "cbChuChang", "cbzhiquan" })
                Modal.Field<CheckBox>(form, box).Checked = ticked.Length == 0 || ticked.Contains(box);
        }

        [Fact]
        public void AValidQueryShowsTheFiveSectionsWithTheTradersTradesAndTheParameters()
        {
            Trades trades = Trades.Make(backEnd);
            MainForm.CurrentTraderId = Trades.Trader;
            using (MainForm main = new MainForm())
            using (TradeReportForm form = new TradeReportForm(main))
            {
                form.Show();
                Choose(form, -3, 0, "cbWuYou", "cbZhengLi", "cbChuChang", "cbzhiquan");
                Trades.Call(form, "OnQueryClick", null, EventArgs.Empty);
                LocalReport report = Modal.Field<ReportViewer>(form, "reportViewer1").LocalReport;
                // Rows of the data source named for a section, as bound to the local report by the
                // query.
                Func<string, DataRow[]> section = name => ((DataTable)report.DataSources.Single(s => s.Name == name).Value).Rows.Cast<DataRow>().ToArray();
                // Finds the one row for a ticket and joins its values after the first two columns.
                Func<string, string, string> row = (name, ticket) => string.Join("|", section(name).Single(r => (string)r["TicketID"] == ticket).ItemArray.Skip(2));
                Assert.Matches(@"^EURUSD\|Buy\|1\|1\.\d+\|1\.\d+\|0\|0\|[\d: -]+\|-?[\d.]+\|Closed\|Market$", row("Section1", trades.Closed));
                Assert.Matches(@"^EURUSD\|3\|0\.5\d*\|[\d.]+\|[\d: -]+\|Limit$", row("Section2", trades.Working));
                Assert.Matches(@"^2\|1\.\d+\|1\.\d+\|0\|0\|EURUSD\|[\d.]+\|-?[\d.]+\|Buy\|[\d: -]+\|Market$", row("Section3", trades.Open));
                Assert.Single(section("Section4"), r => (string)r["Type"] == "Trade" && ((string)r["Comment"]).Contains("#" + trades.Closed + " "));
                DataRow summary = section("Section5").Single();
                decimal closed = section("Section1").Sum(r => (decimal)r["Profit"]);
                Assert.Equal(closed, (decimal)summary["ClosedPL"]);
                // The balance is the 25000 start plus the closed profit. It is parsed with the
                // invariant culture, since the column holds text.
                Assert.Equal(25000m + closed, decimal.Parse((string)summary["Balance"], System.Globalization.CultureInfo.InvariantCulture));
                string parameters = string.Join(" ", Modal.Field<System.Collections.Generic.List<ReportParameter>>(report, "Parameters").Select(p => p.Name + "=" + p.Value));
                // With cbTiaoXie unticked, Section3 is hidden and only the other four sections are
                // labelled.
                Assert.Equal(new[] { "Section1", "Section2", "Section4", "Section5" }, Modal.Field<FlowLayoutPanel>(Modal.Field<ReportViewer>(form, "reportViewer1"), "sectionPanel").Controls.OfType<Label>().Select(l => l.Text));
                // The dates come through as yyyy-MM-dd for the chosen range, -3 days to today.
                Assert.Contains("HideSection3=True HideSection4=False HideSection5=False TraderId=1002 AccountName= StartDate="
                    + DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd") + " EndDate=" + DateTime.Today.ToString("yyyy-MM-dd"), parameters);

                // A range from -2 to -1 days excludes today's trades. Every detail section is
                // empty, yet the summary still has one row.
                Choose(form, -2, -1);
                Trades.Call(form, "OnQueryClick", null, EventArgs.Empty);
                Assert.All(new[] { "Section1", "Section2", "Section3", "Section4" }, name => Assert.Empty(section(name)));
                Assert.Single(section("Section5"));
            }
        }

        [Fact]
        public void ValidateInputWarnsOnEachWrongChoiceAndPassesTheLimits()
        {
            using (MainForm main = new MainForm())
            using (TradeReportForm form = new TradeReportForm(main))
            {
                // Returns the warnings shown, joined by "|", with "ok" appended when ValidateInput
                // returned true.
                Func<int, int, string[], string> check = (start, end, ticked) =>
                {
                    Choose(form, start, end, ticked);
                    bool valid = false;
                    return string.Join("|", Modal.Run(form, () => valid = (bool)Trades.Call(form, "ValidateInput"))) + (valid ? "ok" : string.Empty);
                };
                // all ticks every box; none ticks no box.
                string[] all = { }, none = { "-" };
                // A start after the end is refused.
                Assert.Equal(StringTable.Get(2108507773), check(-1, -2, all));
                // A range with no box ticked is refused.
                Assert.Equal(StringTable.Get(2108507676), check(-2, -1, none));
                // A span of 31 days is refused, while 30 days passes below.
                Assert.Equal(StringTable.Get(2108507649), check(-31, 0, all));
                // An end date after today is refused.
                Assert.Equal(StringTable.Get(2108507680), check(0, 1, all));
                Assert.Equal("ok", check(-30, 0, all));
                // A single ticked box on a same-day range passes.
                Assert.Equal("ok", check(0, 0, new[] { "cbzhiquan" }));
            }
        }
    }
}
