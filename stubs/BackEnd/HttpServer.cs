// Stand-in for the M4 order server and HTTP back end: the HTTP side. Answers every QueryTemplates URL, the quote URL,
// the record detail and the bars URL, each in the layout its caller in src/ parses, computed from Store and Market.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using MOMS.Comm.Common;

static class HttpServer
{
    const string Time = "yyyy-MM-dd HH:mm:ss";
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Start(int port)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }) { IsBackground = true }.Start();
    }

    static void Serve(HttpListenerContext context)
    {
        try
        {
            string body;
            lock (Store.Sync)
                body = Answer(context.Request.Url.AbsolutePath.Trim('/'), context.Request.QueryString);
            byte[] data = Encoding.UTF8.GetBytes(body ?? "not found");
            context.Response.StatusCode = body == null ? 404 : 200;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }
        catch (Exception ex)
        {
            Console.WriteLine("{0}: {1}", context.Request.Url, ex.Message);
            context.Response.Abort();
        }
    }

    static string N(decimal d) { return d.ToString(Inv); }

    static string T(DateTime t) { return t.ToString(Time, Inv); }

    static string P(Order o, decimal price) { return o.Instrument.Format((double)price); }

    static DateTime Day(string s, bool end)
    {
        DateTime d;
        if (!DateTime.TryParseExact(s ?? string.Empty, new[] { "yyyy-MM-dd", "yyyy/MM/dd", "yyyyMMdd" }, Inv, DateTimeStyles.None, out d))
            return end ? DateTime.MaxValue : DateTime.MinValue;
        return end ? d.AddDays(1).AddTicks(-1) : d;
    }

    static bool In(DateTime t, NameValueCollection q, string from, string to)
    {
        return t >= Day(q[from], false) && t <= Day(q[to], true);
    }

    static string Answer(string path, NameValueCollection q)
    {
        string trader = q["trader"];
        switch (path)
        {
            case "orders": return OrdersList(trader, q["list"]);
            case "account": return AccountSummary(trader);
            case "quote": return Quote(Market.Symbols[q["symbol"]]);
            case "quotes": return string.Join("\r\n", Market.Symbols.Values.Select(s => SessionQuote(s)));
            case "bars": return string.Join("\r\n", Market.Bars(Market.Symbols[q["symbol"]], q["period"], int.Parse(q["interval"] ?? "1"), int.Parse(q["count"] ?? "200"))
                .Select(b => string.Join(";", T(b.Time), b.Open.ToString(Inv), b.High.ToString(Inv), b.Low.ToString(Inv), b.Close.ToString(Inv), b.Volume)));
            case "report": return Report(trader, q["type"], q);
            case "history": return History(q);
            case "detail": return string.Join("\r\n", Store.Orders.Where(o => o.Id.ToString() == q["id"]).Select(HistoryRow));
        }
        return null;
    }

    static string Quote(Instrument s)
    {
        return "[" + s.Name + "," + s.Format(s.Bid) + "," + s.Format(s.Ask) + "," + T(DateTime.Now) + "]";
    }

    static string SessionQuote(Instrument s)
    {
        List<Bar> today = s.Minutes.Where(b => b.Time >= DateTime.Today).ToList();
        if (today.Count == 0)
            today.Add(s.Minutes[s.Minutes.Count - 1]);
        return string.Join("|", s.Name, s.Format(today[0].Open), s.Format(s.Bid), s.Format(today.Max(b => b.High)), s.Format(today.Min(b => b.Low)), T(DateTime.Now));
    }

    static string OrdersList(string trader, string list)
    {
        List<Order> orders = Store.Of(trader).ToList();
        switch (list)
        {
            case "1":
                return string.Join("\r\n", new[] { "OK", "account|trader|ticket|type|time|symbol|side|qty|margin|sl|tp|price|current|pl|ref|accountid" }
                    .Concat(orders.Where(o => o.Live).Select(o => string.Join("|", o.Id, o.Trader, o.Id, (int)o.Type,
                        T(o.State == OrderState.Open ? o.Opened : o.Placed), o.Symbol, (int)o.Side, o.Qty, N(Math.Round(o.Margin, 2)), N(o.SL), N(o.TP),
                        P(o, o.Price), P(o, o.Current), N(o.Profit), o.Id, o.Id))));
            case "12344":
            case "2":
                return string.Join(";", new[] { "success", "order|trader|ticket|type|time|symbol|side|qty|cumqty|leavesqty|price|notional|status" }
                    .Concat(orders.Where(o => o.Live).Select(o => string.Join("|", o.Id, o.Trader, o.Id, (int)o.Type,
                        T(o.State == OrderState.Open ? o.Opened : o.Placed), o.Symbol, (int)o.Side, o.Qty, o.State == OrderState.Open ? o.Qty : 0,
                        o.State == OrderState.Open ? 0 : o.Qty, P(o, o.Price), N(Math.Round(o.Qty * (decimal)o.Instrument.LotSize * o.Price, 2)), (int)o.State))));
            case "12346":
            case "3":
                return string.Join("&&", new[] { "(成功登陆)", "ticket|trader|ticket|type|closetime|symbol|side|qty|open|buy|profit|swap|sell" }
                    .Concat(orders.Where(o => o.State == OrderState.Closed).Select(o => string.Join("|", o.Id, o.Trader, o.Id, (int)o.Type,
                        T(o.Closed), o.Symbol, (int)o.Side, o.Qty, P(o, o.OpenPrice), P(o, o.Side == BuySell.Buy ? o.OpenPrice : o.ClosePrice),
                        N(o.Profit), 0, P(o, o.Side == BuySell.Buy ? o.ClosePrice : o.OpenPrice)))));
        }
        return null;
    }

    static string AccountSummary(string trader)
    {
        List<Order> open = Store.Of(trader).Where(o => o.State == OrderState.Open).ToList();
        decimal balance = Store.Balance(trader), floating = open.Sum(o => o.Profit), margin = Math.Round(open.Sum(o => o.Margin), 2);
        decimal equity = balance + floating;
        return string.Join("|", N(balance), N(equity), margin > 0 ? N(Math.Round(equity / margin * 100, 2)) : "0", trader, N(margin), N(equity - margin), N(floating), open.Count);
    }

    static string Report(string trader, string type, NameValueCollection q)
    {
        IEnumerable<Order> orders = Store.Of(trader);
        Account account = Store.Accounts[trader];
        switch (type)
        {
            case "1":
                return string.Join("\r\n", orders.Where(o => o.State == OrderState.Open && In(o.Opened, q, "from", "to")).Select(o => string.Join("|",
                    o.Id, o.Qty, P(o, o.OpenPrice), P(o, o.Current), N(o.SL), N(o.TP), o.Symbol, N(Math.Round(o.Margin, 2)), N(o.Profit), o.Side, T(o.Opened), (int)o.Type)));
            case "2":
                return string.Join("\r\n", orders.Where(o => o.State == OrderState.Closed && In(o.Closed, q, "from", "to")).Select(o => string.Join("|",
                    o.Id, o.Symbol, o.Side, o.Qty, P(o, o.OpenPrice), P(o, o.ClosePrice), 0, 0, T(o.Closed), N(o.Profit), o.CloseReason, (int)o.Type)));
            case "3":
                return string.Join("\r\n", orders.Where(o => o.State == OrderState.Working && In(o.Placed, q, "from", "to")).Select(o => string.Join("|",
                    T(o.Placed), o.Id, o.Symbol, o.Qty, P(o, o.LimitPrice), N(Math.Round(o.Margin, 2)), (int)o.Type)));
            case "4":
                IEnumerable<string> deposit = In(account.Created, q, "from", "to")
                    ? new[] { string.Join("|", T(account.Created), "Deposit", N(account.Deposit), "Opening balance", "system", "Done") } : new string[0];
                return string.Join("\r\n", deposit.Concat(orders.Where(o => o.State == OrderState.Closed && In(o.Closed, q, "from", "to")).Select(o =>
                    string.Join("|", T(o.Closed), "Trade", N(o.Profit), "Close #" + o.Id + " " + o.Symbol + " (" + o.CloseReason + ")", "system", "Done"))));
            case "5":
                List<Order> open = orders.Where(o => o.State == OrderState.Open).ToList();
                decimal balance = Store.Balance(trader), floating = open.Sum(o => o.Profit);
                return string.Join("|", N(balance), In(account.Created, q, "from", "to") ? N(account.Deposit) : "0", 0,
                    N(orders.Where(o => o.State == OrderState.Closed && In(o.Closed, q, "from", "to")).Sum(o => o.Profit)), N(floating), 0,
                    N(Math.Round(open.Sum(o => o.Margin), 2)), N(balance + floating));
        }
        return null;
    }

    static string History(NameValueCollection q)
    {
        string account = string.IsNullOrEmpty(q["account"]) ? null : q["account"];
        IEnumerable<Order> orders = Store.Of(account).Where(o => In(o.Placed, q, "from", "to"));
        if (q["exitfrom"] != null)
            orders = orders.Where(o => o.State == OrderState.Closed && In(o.Closed, q, "exitfrom", "exitto"));
        List<string> rows = orders.Select(HistoryRow).ToList();
        return rows.Count == 0 ? "0" : string.Join("\r\n", rows);
    }

    static string HistoryRow(Order o)
    {
        string opened = o.State == OrderState.Working || o.State == OrderState.Cancelled && o.Opened == DateTime.MinValue
            ? "placed " + T(o.Placed) + (o.Type == OrderType.Limit ? " @ " + P(o, o.LimitPrice) : string.Empty)
            : "opened " + T(o.Opened) + " @ " + P(o, o.OpenPrice);
        string closed = o.State == OrderState.Closed ? "closed " + T(o.Closed) + " @ " + P(o, o.ClosePrice) + " (" + o.CloseReason + ")"
            : o.State == OrderState.Cancelled ? "cancelled " + T(o.Closed) : o.State.ToString();
        return string.Join("|", o.Id, o.Symbol + " " + o.Side + " " + o.Qty + " " + o.Type, opened, closed,
            o.State == OrderState.Open || o.State == OrderState.Closed ? "P/L " + N(o.Profit) : o.State.ToString());
    }
}
