/// Column names of the trade report sections (TradeReportForm) and the paged history query (PagedQueryForm).
public static class ColumnNames
{
    public const string RowNo = "RowNo";

    public const string Section1Column1 = "TicketID";
    public const string Section1Column2 = "Symbol";
    public const string Section1Column3 = "Side";
    public const string Section1Column4 = "Lots";
    public const string Section1Column5 = "OpenPrice";
    public const string Section1Column6 = "ClosePrice";
    public const string Section1Column7 = "Commission";
    public const string Section1Column8 = "Swap";
    public const string Section1Column9 = "CloseTime";
    public const string Section1Column10 = "Profit";
    public const string Section1Column11 = "Comment";
    public const string Section1OrderType = "OrderType";

    public const string Section2Column1 = "TicketID";
    public const string Section2Column2 = "Symbol";
    public const string Section2Column3 = "Lots";
    public const string Section2Column4 = "Price";
    public const string Section2Column5 = "Margin";
    public const string Section2Column6 = "OpenTime";
    public const string Section2OrderType = "OrderType";

    public const string Section3Column1 = "TicketID";
    public const string Section3Column2 = "Lots";
    public const string Section3Column3 = "OpenPrice";
    public const string Section3Column4 = "MarketPrice";
    public const string Section3Column5 = "SL";
    public const string Section3Column6 = "TP";
    public const string Section3Column7 = "Symbol";
    public const string Section3Column8 = "Margin";
    public const string Section3Column9 = "PL";
    public const string Section3Column10 = "Side";
    public const string Section3Column11 = "OpenTime";
    public const string Section3OrderType = "OrderType";

    public const string Section4Column1 = "Time";
    public const string Section4Column2 = "Type";
    public const string Section4Column3 = "Amount";
    public const string Section4Column4 = "Comment";
    public const string Section4Column5 = "Operator";
    public const string Section4Column6 = "Status";

    public const string Section5Column1 = "Balance";
    public const string Section5Column2 = "Deposit";
    public const string Section5Column3 = "Withdrawal";
    public const string Section5Column4 = "ClosedPL";
    public const string Section5Column5 = "FloatingPL";
    public const string Section5Column6 = "Commission";
    public const string Section5Column7 = "Margin";
    public const string Section5Column8 = "Equity";

    public const string Id = "Id";
    public const string HiddenNote = "HiddenNote";
    public const string Title = "Title";
    public const string Department = "Department";
    public const string Location = "Location";
    public const string Remarks = "Remarks";
    public const string CurrentPageKey = "CurrentPage";
    public const string PageSizeKey = "PageSize";
}
