// One quote from the back end's quote URL: bid and ask of a symbol.
using System.Globalization;

public class PriceQuote
{
    public double Bid;
    public double Ask;

    public string GetPrice()
    {
        return Bid.ToString(CultureInfo.InvariantCulture);
    }
}
