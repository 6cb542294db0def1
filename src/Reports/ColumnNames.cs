/// Column names of the trade report sections (TradeReportForm) and the paged history query (PagedQueryForm).
public static class ColumnNames
{
    /// <summary>
    /// Row number column of the report and query grids.
    /// </summary>
    public const string RowNo = "RowNo";

    /// <summary>
    /// Sections 1, 2 and 3 each have their own constant but use the same text for shared columns,
    /// such as "TicketID", "Symbol", "Lots" and "OrderType"; changing one constant renames the
    /// column in that section only.
    /// </summary>
    public const string Section1TicketId = "TicketID";
    public const string Section1Symbol = "Symbol";
    public const string Section1Side = "Side";
    public const string Section1Lots = "Lots";
    public const string Section1OpenPrice = "OpenPrice";
    public const string Section1ClosePrice = "ClosePrice";
    /// <summary>
    /// Section 5 also uses "Commission", so both sections show a column with this name.
    /// </summary>
    public const string Section1Commission = "Commission";
    public const string Section1Swap = "Swap";
    public const string Section1CloseTime = "CloseTime";
    public const string Section1Profit = "Profit";
    public const string Section1Comment = "Comment";
    public const string Section1OrderType = "OrderType";

    /// <summary>
    /// Section 2 gives the price as "Price" where sections 1 and 3 split it into open and close or
    /// market prices.
    /// </summary>
    public const string Section2TicketId = "TicketID";
    public const string Section2Symbol = "Symbol";
    public const string Section2Lots = "Lots";
    public const string Section2Price = "Price";
    public const string Section2Margin = "Margin";
    public const string Section2OpenTime = "OpenTime";
    public const string Section2OrderType = "OrderType";

    public const string Section3TicketId = "TicketID";
    public const string Section3Lots = "Lots";
    public const string Section3OpenPrice = "OpenPrice";
    public const string Section3MarketPrice = "MarketPrice";
    /// <summary>
    /// Only section 3 has stop-loss, take-profit and "PL" columns.
    /// </summary>
    public const string Section3SL = "SL";
    public const string Section3TP = "TP";
    public const string Section3Symbol = "Symbol";
    public const string Section3Margin = "Margin";
    public const string Section3PL = "PL";
    public const string Section3Side = "Side";
    public const string Section3OpenTime = "OpenTime";
    public const string Section3OrderType = "OrderType";

    /// <summary>
    /// Section 4 columns go with the type=4 report template in QueryTemplates.
    /// </summary>
    public const string Section4Time = "Time";
    public const string Section4Type = "Type";
    public const string Section4Amount = "Amount";
    public const string Section4Comment = "Comment";
    public const string Section4Operator = "Operator";
    public const string Section4Status = "Status";

    /// <summary>
    /// Section 5 columns go with the type=5 report template.
    /// </summary>
    public const string Section5Balance = "Balance";
    public const string Section5Deposit = "Deposit";
    public const string Section5Withdrawal = "Withdrawal";
    public const string Section5ClosedPL = "ClosedPL";
    public const string Section5FloatingPL = "FloatingPL";
    public const string Section5Commission = "Commission";
    public const string Section5Margin = "Margin";
    public const string Section5Equity = "Equity";

    /// <summary>
    /// These columns belong to no numbered section.
    /// </summary>
    public const string Id = "Id";
    public const string HiddenNote = "HiddenNote";
    public const string Title = "Title";
    public const string Department = "Department";
    public const string Location = "Location";
    public const string Remarks = "Remarks";
    /// <summary>
    /// The constant names end in Key while the values "CurrentPage" and "PageSize" do not.
    /// </summary>
    public const string CurrentPageKey = "CurrentPage";
    public const string PageSizeKey = "PageSize";
}
