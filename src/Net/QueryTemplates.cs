// Back-end URL templates (relative to Settings.BackEndUrl) and the small parsers that go with them.
using System;
using System.Globalization;
using System.Text;
using MOMS.Comm.Common;

/// <summary>
/// The templates are filled with string.Format and resolved by HttpRequester against the back-end
/// base URL.
/// </summary>
public static class QueryTemplates
{
    public const string OrdersQuery = "orders?site={0}&trader={1}&list={2}&option={3}";
    public const string AccountSummaryQuery = "account?site={0}&trader={1}";
    public const string QueryUrlFormat = "history?site={0}&account={1}&from={2}&to={3}";
    public const string RangeQueryUrlFormat = "history?account={0}&from={1}&to={2}&exitfrom={3}&exitto={4}";
    public const string TradeReportUrl = "report?site={0}&trader={1}&type={2}&from={3}&to={4}";
    public const string Section4ReportUrl = "report?site={0}&trader={1}&type=4&from={2}&to={3}";
    public const string Section5ReportUrl = "report?site={0}&trader={1}&type=5&from={2}&to={3}";
    private const string QuotesUrl = "quotes";

    /// <summary>
    /// The two arrays are parallel: a style found at index i in styleItems maps to priceStyles[i].
    /// </summary>
    private static readonly int[] styleItems = { 2108530191, 2108530178, 2108530229, 2108530216, 2108530395, 2108530378, 2108530417 };
    private static readonly int[] priceStyles = { 2108547884, 2108548060, 2108548041, 2108548083, 2108548071, 2108547996, 2108547656 };

    /// <summary>
    /// Fetches from the StringTable template formatted with the symbol, then returns the bid for
    /// Buy and the ask for any other side.
    /// </summary>
    public static double GetCurrentPrice(string symbol, BuySell side)
    {
        PriceQuote quote = ParseQuote(new HttpRequester().Get(string.Format(StringTable.Get(2108544870), symbol)));
        return side == BuySell.Buy ? quote.Bid : quote.Ask;
    }

    public static PriceQuote ParseQuote(string s)
    {
        // "[EURUSD,1.1,1.2]" gives Bid 1.1 and Ask 1.2, and field 0 is ignored; fewer than three
        // fields throws, and the numbers are parsed with invariant culture, so '.' is the decimal
        // separator.
        string[] fields = s.Trim().Trim('[', ']').Split(',');
        PriceQuote quote = new PriceQuote();
        quote.Bid = double.Parse(fields[1], CultureInfo.InvariantCulture);
        quote.Ask = double.Parse(fields[2], CultureInfo.InvariantCulture);
        return quote;
    }

    public static string[] LoadQuotes()
    {
        return new HttpRequester().Get(QuotesUrl).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
    }

    public static string ParseChartStyle(string s)
    {
        int i = Array.FindIndex(styleItems, id => StringTable.Get(id) == s);
        // Text that matches no style gives null.
        return i < 0 ? null : StringTable.Get(priceStyles[i]);
    }

    public static string SplitWords(string s)
    {
        StringBuilder text = new StringBuilder();
        for (int i = 0; i < s.Length; i++)
        {
            // A space is added only between a lowercase letter and an uppercase one: "StopLoss"
            // becomes "Stop Loss", while "ABC" stays as it is.
            if (i > 0 && char.IsUpper(s[i]) && char.IsLower(s[i - 1]))
                text.Append(' ');
            text.Append(s[i]);
        }
        return text.ToString();
    }

    public static void Shutdown()
    {
        // Ends the process at once with exit code 0, without closing forms normally.
        Environment.Exit(0);
    }
}
