// OrdersView2's nested helpers: the enums and their display texts (the side texts are the
// "Open"/"Close" words the view compares its "colSide" cells with; states also parse from the back end's FIX numbers).
using MOMS.Comm.Common;

public sealed partial class OrdersView2
{
    public sealed partial class OrderConverter
    {
        /// <summary>
        /// Unchanged (0) is what UpsertOrder reads as "leave the status cell as it is", so a real
        /// status needs one of the other values.
        /// </summary>
        public enum OrderState
        {
            Unchanged = 0,
            PartiallyFilled = 1,
            Filled = 2,
            Cancelled = 4,
            Rejected = 8
        }

        public enum OrderAction
        {
            None,
            Buy,
            Sell
        }

        /// <summary>
        /// Any side other than Buy gives "Close". UpdateMarketValue and UpdateMarketPrice compare
        /// colSide with exactly "Open" and "Close".
        /// </summary>
        public static string ToText(BuySell side)
        {
            return side == BuySell.Buy ? "Open" : "Close";
        }

        public static string ToText(OrderState state)
        {
            return EnumText.Of(state);
        }

        public static string ToText(OrderAction action)
        {
            // None gives an empty string, not "Close", so a row without an action gets zero profit
            // instead of being valued as a close.
            return action == OrderAction.None ? string.Empty : ToText(action == OrderAction.Buy ? BuySell.Buy : BuySell.Sell);
        }

        public static OrderState ParseState(string text)
        {
            return EnumText.Parse<OrderState>(text);
        }
    }

    public sealed partial class OrderData
    {
        public enum OrderKind
        {
            Normal,
            Stop
        }

        public enum OrderSource
        {
            Manual,
            Auto
        }

        public static string ToText(OrderKind kind)
        {
            return EnumText.Of(kind);
        }

        public static string ToText(OrderSource source)
        {
            return EnumText.Of(source);
        }
    }
}
