// Order messages shared by the client (src) and the order server (stubs/BackEnd links this file).
using System;
using System.Globalization;

namespace MOMS.Comm.Common
{
    /// <summary>
    /// The explicit values 1 and 2 are what a cast of an int gives; ToMessage and FromMessage send
    /// and read the name, not the number.
    /// </summary>
    public enum BuySell
    {
        Buy = 1,
        Sell = 2
    }

    public enum TradeType
    {
        MarketOrder,
        LimitOrder,
        CancelOrder,
        Buy,
        Sell
    }

    public enum OrderType
    {
        Market = 1,
        Limit = 2
    }

    /// <summary>
    /// One order. ToMessage and FromMessage send it across the wire and build it back, one named
    /// field per property.
    /// </summary>
    public class OrderInfo
    {
        public int Id { get; set; }
        public int TicketId { get; set; }
        public string Symbol { get; set; }
        public BuySell OrderType { get; set; }
        public TradeType OrderTypeReal { get; set; }
        public int Quantity { get; set; }
        public decimal Price { get; set; }
        public decimal TP { get; set; }
        public decimal SL { get; set; }
        public DateTime AcceptedAd { get; set; }

        /// <summary>
        /// Numbers and the time use the invariant culture, so both ends read the same text whatever
        /// their locale. The enums go out as their names, for example "Sell" and "LimitOrder".
        /// </summary>
        public WireMessage ToMessage(string kind)
        {
            WireMessage m = new WireMessage(kind);
            m["id"] = Id.ToString(CultureInfo.InvariantCulture);
            m["ticket"] = TicketId.ToString(CultureInfo.InvariantCulture);
            m["symbol"] = Symbol;
            m["side"] = OrderType.ToString();
            m["type"] = OrderTypeReal.ToString();
            m["qty"] = Quantity.ToString(CultureInfo.InvariantCulture);
            m["price"] = Price.ToString(CultureInfo.InvariantCulture);
            m["tp"] = TP.ToString(CultureInfo.InvariantCulture);
            m["sl"] = SL.ToString(CultureInfo.InvariantCulture);
            // FromMessage reads this fixed format back, so the two must stay the same.
            m["time"] = AcceptedAd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return m;
        }

        /// <summary>
        /// Missing or bad fields never throw here. Numbers become 0, an unknown type becomes
        /// MarketOrder and a bad time becomes DateTime.MinValue.
        /// </summary>
        public static OrderInfo FromMessage(WireMessage m)
        {
            OrderInfo o = new OrderInfo();
            o.Id = m.Int("id");
            o.TicketId = m.Int("ticket");
            o.Symbol = m["symbol"];
            // Only the exact text "Sell" gives Sell; an empty or unknown side becomes Buy.
            o.OrderType = m["side"] == BuySell.Sell.ToString() ? BuySell.Sell : BuySell.Buy;
            TradeType type;
            o.OrderTypeReal = Enum.TryParse(m["type"], out type) ? type : TradeType.MarketOrder;
            o.Quantity = m.Int("qty");
            o.Price = m.Decimal("price");
            o.TP = m.Decimal("tp");
            o.SL = m.Decimal("sl");
            DateTime time;
            // When parsing fails, TryParse sets time to DateTime.MinValue, and that value is
            // stored.
            DateTime.TryParse(m["time"], CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
            o.AcceptedAd = time;
            return o;
        }
    }

    public class PlaceOrderAnswer
    {
        public OrderInfo OrderInfo { get; set; }
        public string Message { get; set; }

        /// <summary>
        /// The answer goes out as a message of kind "ANSWER" with the order's fields and an extra
        /// "text" field. FromMessage reads the same fields back.
        /// </summary>
        public WireMessage ToMessage()
        {
            WireMessage m = OrderInfo.ToMessage("ANSWER");
            m["text"] = Message;
            return m;
        }

        public static PlaceOrderAnswer FromMessage(WireMessage m)
        {
            PlaceOrderAnswer a = new PlaceOrderAnswer();
            a.OrderInfo = OrderInfo.FromMessage(m);
            a.Message = m["text"];
            return a;
        }
    }

    public class ChangePWDAnswer
    {
        public bool ISSUCCESSFUL { get; set; }
    }
}
