// OrdersView3's nested helpers: the enums and their display texts (sides "buy"/"sell" like
// OrdersView's, the words the view compares its side cells with).
using MOMS.Comm.Common;

public sealed partial class OrdersView3
{
    public sealed partial class OrderCodes
    {
        public enum OrderStatus
        {
            Conditional,
            Market,
            Limit,
            StopLimit,
            Rejected,
            Canceled
        }

        public enum OrderType2
        {
            CloseToday,
            Open,
            Close
        }

        /// <summary>
        /// The member name is lowered, by the same rule as in OrdersView, so BuySell.Sell gives
        /// "sell".
        /// </summary>
        public static string ToText(BuySell side)
        {
            return side.ToString().ToLower();
        }

        /// <summary>
        /// The text keeps EnumText.Of's casing. ParseStatus, which goes through EnumText.Parse,
        /// reads these texts back.
        /// </summary>
        public static string ToText(OrderStatus status)
        {
            return EnumText.Of(status);
        }

        /// <summary>
        /// Unlike the status text above, the EnumText.Of result is lowered here. ParseStatus, the
        /// only parser in this class, reads OrderStatus text, not these texts.
        /// </summary>
        public static string ToText(OrderType2 type)
        {
            return EnumText.Of(type).ToLower();
        }

        public static OrderStatus ParseStatus(string text)
        {
            return EnumText.Parse<OrderStatus>(text);
        }
    }

    public sealed partial class OrderRecord
    {
        public enum ValueMode
        {
            None,
            Fixed
        }

        public enum ValueKind
        {
            None
        }

        /// <summary>
        /// OrderRecord's texts come straight from EnumText.Of, with no lowering.
        /// </summary>
        public static string ToText(ValueMode mode)
        {
            return EnumText.Of(mode);
        }

        public static string ToText(ValueKind kind)
        {
            return EnumText.Of(kind);
        }
    }
}
