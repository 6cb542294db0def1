// Stand-in for the M4 order server and HTTP back end: accounts (from data/accounts.txt), orders, fills and positions in
// memory; market orders fill at the next tick, limit orders when the price reaches them, TP/SL close open positions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MOMS.Comm.Common;

class Account
{
    public string Id, Password;
    public decimal Deposit;
    public DateTime Created;
}

enum OrderState
{
    Working = 0,
    Open = 2,
    Cancelled = 4,
    Closed = 5
}

class Order
{
    public int Id;
    public string Trader, Symbol, CloseReason = string.Empty;
    public BuySell Side;
    public OrderType Type;
    public int Qty;
    public decimal LimitPrice, OpenPrice, ClosePrice, TP, SL;
    public DateTime Placed, Opened, Closed;
    public OrderState State;
    public Instrument Instrument { get { return Market.Symbols[Symbol]; } }
    public bool Live { get { return State == OrderState.Working || State == OrderState.Open; } }
    public decimal Price { get { return State == OrderState.Working ? LimitPrice : OpenPrice; } }
    public decimal Current { get { return (decimal)(Side == BuySell.Buy ? Instrument.Bid : Instrument.Ask); } }
    public decimal Margin { get { return Qty * (decimal)Instrument.LotSize * Price / 100m; } }
    public decimal Profit
    {
        get
        {
            if (State != OrderState.Open && State != OrderState.Closed)
                return 0m;
            decimal exit = State == OrderState.Closed ? ClosePrice : Current;
            return Math.Round((exit - OpenPrice) * (Side == BuySell.Buy ? 1 : -1) * Qty * (decimal)Instrument.LotSize, 2);
        }
    }
}

static class Store
{
    public static readonly object Sync = new object();
    public static readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
    public static readonly List<Order> Orders = new List<Order>();
    public static event Action<string, OrderInfo> Filled;
    static readonly List<Order> closes = new List<Order>();
    static string accountsFile;

    public static IEnumerable<string[]> ReadData(string file)
    {
        return File.ReadAllLines(file).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")).Select(l => l.Split(';'));
    }

    public static void Load(string file)
    {
        accountsFile = file;
        foreach (string[] f in ReadData(file))
            Accounts[f[0]] = new Account { Id = f[0], Password = f[1], Deposit = decimal.Parse(f[2], CultureInfo.InvariantCulture), Created = DateTime.Now };
    }

    public static bool ChangePassword(string trader, string password)
    {
        if (string.IsNullOrEmpty(password) || password.Contains(";"))
            return false;
        Accounts[trader].Password = password;
        File.WriteAllLines(accountsFile, new[] { "# trader id;password;opening balance" }.Concat(
            Accounts.Values.Select(a => a.Id + ";" + a.Password + ";" + a.Deposit.ToString(CultureInfo.InvariantCulture))));
        return true;
    }

    public static IEnumerable<Order> Of(string trader)
    {
        return Orders.Where(o => trader == null || o.Trader == trader);
    }

    public static decimal Balance(string trader)
    {
        return Accounts[trader].Deposit + Of(trader).Where(o => o.State == OrderState.Closed).Sum(o => o.Profit);
    }

    public static OrderInfo Info(Order o, TradeType type, decimal price)
    {
        return new OrderInfo { Id = o.Id, TicketId = o.Id, Symbol = o.Symbol, OrderType = o.Side, OrderTypeReal = type,
            Quantity = o.Qty, Price = price, TP = o.TP, SL = o.SL, AcceptedAd = DateTime.Now };
    }

    public static PlaceOrderAnswer Place(string trader, OrderInfo info, out string error)
    {
        error = null;
        Order target = Of(trader).FirstOrDefault(o => o.Live && ((info.Id > 0 && o.Id == info.Id) || (info.TicketId > 0 && o.Id == info.TicketId)));
        if (info.OrderTypeReal == TradeType.CancelOrder)
        {
            if (target == null)
                error = "Order " + Math.Max(info.Id, info.TicketId) + " is not open";
            else if (target.State == OrderState.Working)
            {
                target.State = OrderState.Cancelled;
                target.Closed = DateTime.Now;
                return Answer(target, TradeType.CancelOrder, target.LimitPrice, "Order " + target.Id + " cancelled");
            }
            else
            {
                Close(target, "Closed");
                return Answer(target, TradeType.CancelOrder, target.ClosePrice, "Position " + target.Id + " closed at " + target.ClosePrice);
            }
            return null;
        }
        if (info.OrderTypeReal == TradeType.MarketOrder && target != null && (info.TP > 0 || info.SL > 0))
        {
            if (info.TP > 0)
                target.TP = info.TP;
            if (info.SL > 0)
                target.SL = info.SL;
            return Answer(target, TradeType.MarketOrder, target.Price, "Order " + target.Id + ": TP " + target.TP + ", SL " + target.SL);
        }
        string symbol = string.IsNullOrEmpty(info.Symbol) && target != null ? target.Symbol : info.Symbol;
        bool limit = info.OrderTypeReal == TradeType.LimitOrder;
        if (symbol == null || !Market.Symbols.ContainsKey(symbol))
            error = "Unknown symbol '" + symbol + "'";
        else if (info.Quantity <= 0)
            error = "The quantity must be greater than 0";
        else if (limit && info.Price <= 0)
            error = "A limit order needs a price";
        if (error != null)
            return null;
        Order order = new Order { Id = Orders.Count + 1, Trader = trader, Symbol = Market.Symbols[symbol].Name, Qty = info.Quantity,
            Side = info.OrderTypeReal == TradeType.Buy ? BuySell.Buy : info.OrderTypeReal == TradeType.Sell ? BuySell.Sell : info.OrderType,
            Type = limit ? OrderType.Limit : OrderType.Market, LimitPrice = limit ? info.Price : 0m, TP = info.TP, SL = info.SL,
            Placed = DateTime.Now, State = OrderState.Working };
        Orders.Add(order);
        TradeType answerType = limit ? TradeType.LimitOrder : order.Side == BuySell.Buy ? TradeType.Buy : TradeType.Sell;
        decimal quoted = limit ? order.LimitPrice : (decimal)(order.Side == BuySell.Buy ? order.Instrument.Ask : order.Instrument.Bid);
        return Answer(order, answerType, quoted, "Order " + order.Id + " accepted: " + order.Side + " " + order.Qty + " " + order.Symbol +
            (limit ? " limit " + order.LimitPrice : " at market"));
    }

    static PlaceOrderAnswer Answer(Order o, TradeType type, decimal price, string text)
    {
        return new PlaceOrderAnswer { OrderInfo = Info(o, type, price), Message = text };
    }

    static void Close(Order o, string reason)
    {
        o.ClosePrice = o.Current;
        o.Closed = DateTime.Now;
        o.State = OrderState.Closed;
        o.CloseReason = reason;
        closes.Add(o); // its fill goes out at the end of Match: a client's close is answered first
    }

    public static void Match()
    {
        foreach (Order o in Orders.Where(x => x.Live).ToList())
        {
            decimal bid = (decimal)o.Instrument.Bid, ask = (decimal)o.Instrument.Ask;
            bool buy = o.Side == BuySell.Buy;
            if (o.State == OrderState.Working)
            {
                if ((DateTime.Now - o.Placed).TotalMilliseconds < 500 || o.Type == OrderType.Limit && (buy ? ask > o.LimitPrice : bid < o.LimitPrice))
                    continue;
                o.OpenPrice = buy ? ask : bid;
                o.Opened = DateTime.Now;
                o.State = OrderState.Open;
                Filled?.Invoke(o.Trader, Info(o, buy ? TradeType.Buy : TradeType.Sell, o.OpenPrice));
            }
            else if (o.TP > 0 && (buy ? bid >= o.TP : ask <= o.TP))
                Close(o, "TP");
            else if (o.SL > 0 && (buy ? bid <= o.SL : ask >= o.SL))
                Close(o, "SL");
        }
        foreach (Order o in closes)
            Filled?.Invoke(o.Trader, Info(o, o.Side == BuySell.Buy ? TradeType.Sell : TradeType.Buy, o.ClosePrice));
        closes.Clear();
    }
}
