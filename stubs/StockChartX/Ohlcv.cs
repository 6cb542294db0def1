// Stand-in for ModulusFE.APR (Modulus FE pattern recognition library): the bar record it analyses.
using System;

namespace ModulusFE.APR
{
    public class Ohlcv
    {
        public DateTime Date { get; set; }
        public double Open { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double Close { get; set; }
        public int Volume { get; set; }
    }
}
