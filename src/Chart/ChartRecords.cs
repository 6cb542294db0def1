using System.Collections.Generic;
using System.Drawing;
using AxSTOCKCHARTXLib;

// What StockChartPanel keeps of its indicators, line studies and series styles to restore them.
public class IndicatorRecord
{
    public string nj;
    public STOCKCHARTXLib.Indicator nk;
    public int nl;
    public readonly List<object> nm = new List<object>();
    public readonly List<SeriesStyleRecord> nn = new List<SeriesStyleRecord>();
}

public class SeriesStyleRecord
{
    public string ckw;
    public int ckx;
    public int cky;
    public int ckz;
}

public class LineStudyRecord
{
    public string jy;
    public STOCKCHARTXLib.DrawingType jz;
    // ka: the series a drawing watches for penetration (none for user drawings).
    public double kb;
    public double kc;
    public double kd;
    public double ke;
    public bool kf;
    public string kg;
    public uint kh;
    public int ki;
    public int kj;
    public int kk;
    public string ka = string.Empty;
}

// Expert-advisor queries a chart answers.
public interface IChartHost
{
    bool __n3e84087eeb6e963fbab332a0(string name);
    void __n3e84087eeb6e963fbab332a0();
}

// Re-fits the chart after a price style that regroups the bars (point & figure, renko, kagi, line break).
public class ChartStyleApplier
{
    public void Apply(AxStockChartX chart, string style)
    {
        chart.ResetZoom();
        chart.ForcePaint();
        MainForm.Instance.SetStatusText(style);
    }
}

// Button art of the chart panel (blank placeholders).
public static class ButtonImages
{
    public static Image arz()
    {
        return new Bitmap(57, 45);
    }

    public static Image ass()
    {
        return new Bitmap(100, 66);
    }

    public static Image ast()
    {
        return new Bitmap(243, 42);
    }
}
