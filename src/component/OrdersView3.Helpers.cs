// Missing members of OrdersView3's nested helpers: the enums and their display texts (sides "buy"/"sell" like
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

        public static string cay(BuySell side)
        {
            return side.ToString().ToLower();
        }

        public static string cay(OrderStatus status)
        {
            return EnumText.Of(status);
        }

        public static string cay(OrderType2 type)
        {
            return EnumText.Of(type).ToLower();
        }

        public static OrderStatus dsr(string text)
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

        public static string cax(ValueMode mode)
        {
            return EnumText.Of(mode);
        }

        public static string cax(ValueKind kind)
        {
            return EnumText.Of(kind);
        }
    }
}
