// The data-server contracts (M4.DataServer): bar periodicity and the live tick.
namespace M4.DataServer
{
    public enum Periodicity
    {
        Minutely,
        Hourly,
        Daily,
        Weekly,
        Monthly
    }

    public sealed class TickSymbol
    {
        public string Symbol { get; set; }
    }

    /// <summary>
    /// Carries one live quote for a symbol: the Buy and Sell prices with the High and Low. The
    /// symbol sits in a TickSymbol wrapper that holds only its name.
    /// </summary>
    public sealed class Tick
    {
        public TickSymbol Symbol { get; set; }
        public double Buy { get; set; }
        public double Sell { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
    }
}
