// OrdersView's nested helpers: the enums and their display texts (sides are "buy"/"sell": the view
// compares its "Side" cells with StringTable "buy", with and without ToLower()).
using MOMS.Comm.Common;

public sealed partial class OrdersView
{
    public sealed partial class OrderHelpers
    {
        public enum OrderStatus
        {
            Limit_Order,
            Market_Order,
            Close_Market,
            Attach_TP,
            Attach_SL
        }

        public enum OrderKind
        {
            Market,
            Buy,
            Sell
        }

        /// <summary>
        /// Enum.ToString gives the member name, which is lowered here, so BuySell.Buy becomes
        /// "buy". A value with no named member gives its number as text instead.
        /// </summary>
        public static string ToText(BuySell side)
        {
            return side.ToString().ToLower();
        }

        /// <summary>
        /// The casing is left as EnumText.Of gives it, unlike the side and kind texts. ParseStatus
        /// reads the text back through the same EnumText class.
        /// </summary>
        public static string ToText(OrderStatus status)
        {
            return EnumText.Of(status);
        }

        /// <summary>
        /// This lowers the member name, so OrderKind.Buy gives "buy", the same text as
        /// ToText(BuySell.Buy), and the two can be compared as strings.
        /// </summary>
        public static string ToText(OrderKind kind)
        {
            return kind.ToString().ToLower();
        }

        public static OrderStatus ParseStatus(string text)
        {
            return EnumText.Parse<OrderStatus>(text);
        }
    }

    public sealed partial class OrderRecord
    {
        public enum ExecutionType
        {
            TradeIn,
            Stop
        }

        public enum TradeDirection
        {
            Open,
            Close
        }

        public static string ToText(ExecutionType execution)
        {
            return EnumText.Of(execution);
        }

        public static string ToText(TradeDirection direction)
        {
            return EnumText.Of(direction);
        }
    }
}
