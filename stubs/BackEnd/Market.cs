// Stand-in for the M4 order server and HTTP back end: prices. A seeded random walk per symbol gives the bar history
// (minute bars for the last 40 days, daily bars before) and moves on every tick.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

class Bar
{
    public DateTime Time;
    public double Open, High, Low, Close;
    public long Volume;
}

class Instrument
{
    public string Name;
    public int Digits;
    public double LotSize, Spread, Bid;
    public Random Rng;
    public List<Bar> Days = new List<Bar>();
    public List<Bar> Minutes = new List<Bar>();
    public double Ask { get { return Math.Round(Bid + Spread, Digits); } }
    public string Format(double price) { return price.ToString("F" + Digits, CultureInfo.InvariantCulture); }
}

static class Market
{
    const double DailyVol = 0.006;
    static readonly DateTime Epoch = new DateTime(2000, 1, 3);
    public static readonly Dictionary<string, Instrument> Symbols = new Dictionary<string, Instrument>(StringComparer.OrdinalIgnoreCase);

    public static void Load(string file)
    {
        DateTime now = DateTime.Now;
        DateTime minute = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerMinute));
        foreach (string[] f in Store.ReadData(file))
        {
            Instrument s = new Instrument { Name = f[0], Bid = Num(f[1]), Digits = int.Parse(f[2]), LotSize = Num(f[3]), Spread = Num(f[4]) };
            s.Rng = new Random(s.Name.Aggregate(17, (h, c) => h * 31 + c));
            double price = s.Bid;
            double step = DailyVol / Math.Sqrt(1440);
            for (DateTime t = minute; t > minute.AddDays(-40); t = t.AddMinutes(-1))
                price = Prepend(s, s.Minutes, t, price, step);
            for (DateTime d = minute.AddDays(-40).Date; d > minute.AddDays(-1040); d = d.AddDays(-1))
                price = Prepend(s, s.Days, d, price, DailyVol);
            s.Minutes.Reverse();
            s.Days.Reverse();
            Symbols[s.Name] = s;
        }
    }

    static double Num(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }

    static double Gauss(Random r) { return Math.Sqrt(-2 * Math.Log(1 - r.NextDouble())) * Math.Cos(2 * Math.PI * r.NextDouble()); }

    static double Prepend(Instrument s, List<Bar> bars, DateTime time, double close, double step)
    {
        double open = close * Math.Exp(-step * Gauss(s.Rng));
        double wick = Math.Abs(Gauss(s.Rng)) * step * close / 2;
        bars.Add(new Bar { Time = time, Open = Math.Round(open, s.Digits), Close = Math.Round(close, s.Digits),
            High = Math.Round(Math.Max(open, close) + wick, s.Digits), Low = Math.Round(Math.Min(open, close) - wick, s.Digits),
            Volume = (10 + s.Rng.Next(500)) * (bars == s.Days ? 1440 : 1) });
        return open;
    }

    public static void Tick()
    {
        DateTime now = DateTime.Now;
        DateTime minute = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerMinute));
        foreach (Instrument s in Symbols.Values)
        {
            s.Bid = Math.Round(s.Bid * Math.Exp(DailyVol / Math.Sqrt(86400) * 4 * Gauss(s.Rng)), s.Digits);
            Bar last = s.Minutes[s.Minutes.Count - 1];
            if (last.Time < minute)
                s.Minutes.Add(last = new Bar { Time = minute, Open = last.Close, High = last.Close, Low = last.Close });
            last.Close = s.Bid;
            last.High = Math.Max(last.High, s.Bid);
            last.Low = Math.Min(last.Low, s.Bid);
            last.Volume += 1 + s.Rng.Next(20);
        }
    }

    public static List<Bar> Bars(Instrument s, string period, int interval, int count)
    {
        interval = Math.Max(1, interval);
        Func<DateTime, DateTime> bucket;
        switch (period)
        {
            case "Minutely": bucket = t => Epoch.AddMinutes(Floor((long)(t - Epoch).TotalMinutes, interval)); break;
            case "Hourly": bucket = t => Epoch.AddMinutes(Floor((long)(t - Epoch).TotalMinutes, interval * 60)); break;
            case "Weekly": bucket = t => Epoch.AddDays(Floor((t.Date - Epoch).Days, interval * 7)); break;
            case "Monthly": bucket = t => { long m = Floor(t.Year * 12 + t.Month - 1, interval); return new DateTime((int)(m / 12), (int)(m % 12) + 1, 1); }; break;
            default: bucket = t => Epoch.AddDays(Floor((t.Date - Epoch).Days, interval)); break;
        }
        IEnumerable<Bar> source = period == "Minutely" || period == "Hourly" ? s.Minutes : s.Days.Concat(s.Minutes);
        List<Bar> result = new List<Bar>();
        foreach (Bar b in source)
        {
            DateTime t = bucket(b.Time);
            Bar last = result.Count > 0 ? result[result.Count - 1] : null;
            if (last == null || last.Time != t)
                result.Add(new Bar { Time = t, Open = b.Open, High = b.High, Low = b.Low, Close = b.Close, Volume = b.Volume });
            else
            {
                last.High = Math.Max(last.High, b.High);
                last.Low = Math.Min(last.Low, b.Low);
                last.Close = b.Close;
                last.Volume += b.Volume;
            }
        }
        return result.Skip(Math.Max(0, result.Count - Math.Max(1, count))).ToList();
    }

    static long Floor(long n, int size) { return n - ((n % size) + size) % size; }
}
