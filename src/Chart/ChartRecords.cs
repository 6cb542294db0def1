using System.Collections.Generic;
using System.Drawing;
using AxSTOCKCHARTXLib;

// What StockChartPanel keeps of its indicators, line studies and series styles to restore them.
public class IndicatorRecord
{
    public string Key;
    public STOCKCHARTXLib.Indicator Type;
    public int Panel;
    /// <summary>
    /// The parameters are kept in the order they were added.
    /// </summary>
    public readonly List<object> Parameters = new List<object>();
    public readonly List<SeriesStyleRecord> SeriesStyles = new List<SeriesStyleRecord>();
}

public class SeriesStyleRecord
{
    public string SeriesName;
    public int Color;
    public int Weight;
    public int Style;
}

public class LineStudyRecord
{
    public string Key;
    public STOCKCHARTXLib.DrawingType Type;
    // Series: the series a drawing watches for penetration (none for user drawings).
    public double X1;
    public double Y1;
    public double X2;
    public double Y2;
    public bool Selectable;
    public string Text;
    public uint Color;
    public int LineStyle;
    public int LineWidth;
    public int ZOrder;
    /// <summary>
    /// This starts empty rather than null, which is the value for user drawings.
    /// </summary>
    public string Series = string.Empty;
}

// Expert-advisor queries a chart answers.
public interface IChartHost
{
    bool HasExpertAdvisor(string name);
    void RemoveAllExpertAdvisors();
}

// Re-fits the chart after a price style that regroups the bars (point & figure, renko, kagi, line break).
public class ChartStyleApplier
{
    public void Apply(AxStockChartX chart, string style)
    {
        // The zoom is reset before the repaint, so the paint already uses the re-fitted range.
        chart.ResetZoom();
        chart.ForcePaint();
        MainForm.Instance.SetStatusText(style);
    }
}

// Button art of the chart panel (blank placeholders).
public static class ButtonImages
{
    /// <summary>
    /// Each call returns a new Bitmap. The caller owns it and must dispose it.
    /// </summary>
    public static Image ExpertAdvisorButtonImage()
    {
        return new Bitmap(57, 45);
    }

    public static Image TwitterImage()
    {
        return new Bitmap(100, 66);
    }

    public static Image PinImage()
    {
        return new Bitmap(243, 42);
    }
}
