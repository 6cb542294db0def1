/*
 * Draws a round gauge entirely in OnPaint from the fields the setters fill. It draws the coloured
 * ranges first, then the base arc, the tick marks with their numbers, the cap texts, the needle
 * with its hub, and finally the value as text under the centre. Every value is placed by one
 * linear map from minValue..maxValue onto the base arc's angles, so ranges, ticks and needle move
 * together when the arc or the value range changes. The single-item cap and range setters write
 * into the slot chosen beforehand by SetCapIndex or SetRangeIndex, and every setter that changes
 * the picture invalidates the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

// Round gauge showing the curve-fit score (base arc, coloured ranges, scale lines and numbers, caps, needle).
// The setters follow the designer order of the gauge's properties; Cap_Idx / Range_Idx select the cap / range
// that the single-value setters change.
public class ChartSettings : Control
{
    public enum NeedleColorKind
    {
        Gray,
        Custom
    }

    private Color baseArcColor = Color.Gray;
    private int baseArcRadius = 80, baseArcStart = 135, baseArcSweep = 270, baseArcWidth = 2;
    private byte capIndex;
    private Color[] capColors = new Color[5];
    private Point[] capPositions = new Point[5];
    private string[] capTexts = { "", "", "", "", "" };
    private Point center = new Point(100, 100);
    private float minValue = -100f, maxValue = 100f, value;
    private NeedleColorKind needleColor;
    private Color needleColor2 = Color.DimGray;
    private int needleRadius = 80, needleType, needleWidth = 2;
    private byte rangeIndex;
    private Color[] rangeColors = new Color[5];
    private bool[] rangeEnabled = new bool[5];
    private float[] rangeStart = new float[5], rangeEnd = new float[5];
    private int[] rangeInner = new int[5], rangeOuter = new int[5];
    private Color interColor = Color.Black, majorColor = Color.Black, minorColor = Color.Gray, numbersColor = Color.Black;
    private int interInner, interOuter, interWidth = 1;
    private int majorInner = 70, majorOuter = 80, majorWidth = 2;
    private float majorStep = 50f;
    private int minorInner = 75, minorOuter = 80, minorWidth = 1, minorCount = 9;
    private string numbersFormat;
    private int numbersRadius = 95, numbersRotation, numbersStart, numbersStep = 1;

    public ChartSettings()
    {
        // With user painting and double buffering, OnPaint draws every pixel itself, starting from
        // a clear to BackColor.
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
    }

    public void SetBaseArcRadius(int v) { baseArcRadius = v; Invalidate(); }
    public void SetBaseArcStart(int v) { baseArcStart = v; Invalidate(); }
    public void SetBaseArcSweep(int v) { baseArcSweep = v; Invalidate(); }
    public void SetBaseArcWidth(int v) { baseArcWidth = v; Invalidate(); }
    public void SetBaseArcColor(Color v) { baseArcColor = v; Invalidate(); }
    /// <summary>
    /// Only selects the slot that SetCapPosition and SetCapText write into, so no repaint is
    /// needed.
    /// </summary>
    public void SetCapIndex(byte v) { capIndex = v; }
    public void SetCapColors(Color[] v) { capColors = v; Invalidate(); }
    public void SetCapPosition(Point v) { capPositions[capIndex] = v; Invalidate(); }
    public void SetCapPositions(Point[] v) { capPositions = v; Invalidate(); }
    public void SetCapTexts(string[] v) { capTexts = v; Invalidate(); }
    public void SetCapText(string v) { capTexts[capIndex] = v; Invalidate(); }
    public void SetCenter(Point v) { center = v; Invalidate(); }
    public void SetMaxValue(float v) { maxValue = v; Invalidate(); }
    public void SetMinValue(float v) { minValue = v; Invalidate(); }
    /// <summary>
    /// The value is clamped against the range in force at this call; changing the minimum or
    /// maximum later does not clamp it again.
    /// </summary>
    public void SetValue(float v) { value = Math.Max(minValue, Math.Min(maxValue, v)); Invalidate(); }
    public void SetNeedleColorKind(NeedleColorKind v) { needleColor = v; Invalidate(); }
    public void SetNeedleCustomColor(Color v) { needleColor2 = v; Invalidate(); }
    public void SetNeedleRadius(int v) { needleRadius = v; Invalidate(); }
    public void SetNeedleType(int v) { needleType = v; Invalidate(); }
    public void SetNeedleWidth(int v) { needleWidth = v; Invalidate(); }
    /// <summary>
    /// Selects the slot the single-range setters write into; the index must stay below the length
    /// of the range arrays.
    /// </summary>
    public void SetRangeIndex(byte v) { rangeIndex = v; }
    public void SetRangeColor(Color v) { rangeColors[rangeIndex] = v; Invalidate(); }
    public void SetRangeEnabled(bool v) { rangeEnabled[rangeIndex] = v; Invalidate(); }
    public void SetRangeEnd(float v) { rangeEnd[rangeIndex] = v; Invalidate(); }
    public void SetRangeStart(float v) { rangeStart[rangeIndex] = v; Invalidate(); }
    public void SetRangeInnerRadius(int v) { rangeInner[rangeIndex] = v; Invalidate(); }
    public void SetRangeOuterRadius(int v) { rangeOuter[rangeIndex] = v; Invalidate(); }
    public void SetRangeColors(Color[] v) { rangeColors = v; Invalidate(); }
    public void SetRangesEnabled(bool[] v) { rangeEnabled = v; Invalidate(); }
    public void SetRangeEnds(float[] v) { rangeEnd = v; Invalidate(); }
    public void SetRangeStarts(float[] v) { rangeStart = v; Invalidate(); }
    public void SetRangeInnerRadii(int[] v) { rangeInner = v; Invalidate(); }
    public void SetRangeOuterRadii(int[] v) { rangeOuter = v; Invalidate(); }
    public void SetInterLineColor(Color v) { interColor = v; Invalidate(); }
    public void SetInterLineInnerRadius(int v) { interInner = v; Invalidate(); }
    public void SetInterLineOuterRadius(int v) { interOuter = v; Invalidate(); }
    public void SetInterLineWidth(int v) { interWidth = v; Invalidate(); }
    public void SetMajorLineColor(Color v) { majorColor = v; Invalidate(); }
    public void SetMajorLineInnerRadius(int v) { majorInner = v; Invalidate(); }
    public void SetMajorLineOuterRadius(int v) { majorOuter = v; Invalidate(); }
    public void SetMajorStep(float v) { majorStep = v; Invalidate(); }
    public void SetMajorLineWidth(int v) { majorWidth = v; Invalidate(); }
    public void SetMinorLineColor(Color v) { minorColor = v; Invalidate(); }
    public void SetMinorLineInnerRadius(int v) { minorInner = v; Invalidate(); }
    public void SetMinorLineCount(int v) { minorCount = v; Invalidate(); }
    public void SetMinorLineOuterRadius(int v) { minorOuter = v; Invalidate(); }
    public void SetMinorLineWidth(int v) { minorWidth = v; Invalidate(); }
    public void SetNumbersColor(Color v) { numbersColor = v; Invalidate(); }
    public void SetNumbersFormat(string v) { numbersFormat = v; Invalidate(); }
    public void SetNumbersRadius(int v) { numbersRadius = v; Invalidate(); }
    public void SetNumbersRotation(int v) { numbersRotation = v; Invalidate(); }
    public void SetNumbersStart(int v) { numbersStart = v; Invalidate(); }
    /// <summary>
    /// A step below 1 becomes 1, which keeps the modulo in OnPaint from dividing by zero.
    /// </summary>
    public void SetNumbersStep(int v) { numbersStep = Math.Max(1, v); Invalidate(); }

    private float AngleOf(float v)
    {
        // Maps a value linearly onto the arc. With the defaults (-100..100, start 135, sweep 270),
        // the value 0 lands at 135 + 100/200 × 270 = 270 degrees, -100 at 135, and 100 at 405,
        // that is 45. maxValue must differ from minValue.
        return baseArcStart + (v - minValue) / (maxValue - minValue) * baseArcSweep;
    }

    private PointF At(float angle, float radius)
    {
        // Angles are in degrees and, because screen y grows downward, increase clockwise; 270
        // degrees points straight up from the centre.
        double a = angle * Math.PI / 180.0;
        return new PointF(center.X + (float)(radius * Math.Cos(a)), center.Y + (float)(radius * Math.Sin(a)));
    }

    private static RectangleF Circle(Point c, float r)
    {
        return new RectangleF(c.X - r, c.Y - r, 2 * r, 2 * r);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        g.Clear(BackColor);
        for (int i = 0; i < rangeEnabled.Length; i++)
        {
            // A range is drawn only if it is enabled and its outer radius exceeds its inner one.
            // The loop runs over rangeEnabled's length and indexes the other range arrays with the
            // same index, so they must be at least as long.
            if (!rangeEnabled[i] || rangeOuter[i] <= rangeInner[i]) continue;
            float width = rangeOuter[i] - rangeInner[i];
            using (Pen pen = new Pen(rangeColors[i], width))
            {
                // A pen as wide as the band, centred on the middle radius, fills the ring from
                // inner to outer radius; radii 60 and 70, for example, give a 10-pixel pen on
                // radius 65. The sweep is the angle of the range's end minus that of its start.
                g.DrawArc(pen, Circle(center, rangeInner[i] + width / 2), AngleOf(rangeStart[i]), AngleOf(rangeEnd[i]) - AngleOf(rangeStart[i]));
            }
        }
        using (Pen pen = new Pen(baseArcColor, baseArcWidth))
        {
            g.DrawArc(pen, Circle(center, baseArcRadius), baseArcStart, baseArcSweep);
        }
        int major = 0;
        using (Pen majorPen = new Pen(majorColor, majorWidth))
        using (Pen minorPen = new Pen(minorColor, minorWidth))
        using (Pen interPen = new Pen(interColor, interWidth))
        using (Brush numbers = new SolidBrush(numbersColor))
        {
            // Major ticks start at minValue and advance by majorStep. The majorStep/1000 slack
            // keeps float rounding from dropping the tick at maxValue, and a step of zero or less
            // draws none. The defaults give ticks at -100, -50, 0, 50 and 100, with major counting
            // them from 0.
            for (float v = minValue; majorStep > 0 && v <= maxValue + majorStep / 1000; v += majorStep, major++)
            {
                float angle = AngleOf(v);
                g.DrawLine(majorPen, At(angle, majorInner), At(angle, majorOuter));
                // minorCount ticks split each major interval into minorCount + 1 equal parts (with
                // 9, every 5 units from -100 to -50). None follow the last major tick, since its
                // interval would pass maxValue.
                for (int m = 1; m <= minorCount && v + majorStep <= maxValue; m++)
                {
                    float minor = AngleOf(v + majorStep * m / (minorCount + 1));
                    g.DrawLine(minorPen, At(minor, minorInner), At(minor, minorOuter));
                }
                // The half-way line is drawn only when its outer radius exceeds its inner one;
                // both default to 0, so by default none appears.
                if (interOuter > interInner && v + majorStep <= maxValue)
                {
                    float inter = AngleOf(v + majorStep / 2);
                    g.DrawLine(interPen, At(inter, interInner), At(inter, interOuter));
                }
                // Labels go on every numbersStep-th major tick from index numbersStart; with the
                // default ticks, start 1 and step 2 label -50 and 50. numbersRotation turns the
                // label's position around the centre, not the text itself.
                if (major >= numbersStart && (major - numbersStart) % numbersStep == 0)
                {
                    string text = v.ToString(numbersFormat);
                    SizeF size = g.MeasureString(text, Font);
                    PointF p = At(angle + numbersRotation, numbersRadius);
                    g.DrawString(text, Font, numbers, p.X - size.Width / 2, p.Y - size.Height / 2);
                }
            }
        }
        // A cap with no colour entry is drawn in ForeColor, and a null text is drawn as an empty
        // string.
        for (int i = 0; i < capTexts.Length && i < capPositions.Length; i++)
        {
            using (Brush brush = new SolidBrush(i < capColors.Length ? capColors[i] : ForeColor))
            {
                g.DrawString(capTexts[i] ?? string.Empty, Font, brush, capPositions[i]);
            }
        }
        using (Pen needle = new Pen(needleColor == NeedleColorKind.Custom ? needleColor2 : Color.Gray, needleWidth))
        {
            // needleType 0 draws the needle at full radius and any other value at 80 percent; the
            // hub's radius is twice the needle width.
            g.DrawLine(needle, center, At(AngleOf(value), needleType == 0 ? needleRadius : needleRadius * 0.8f));
            g.FillEllipse(Brushes.Black, Circle(center, needleWidth * 2));
        }
        string score = value.ToString(numbersFormat);
        // The value is printed centred under the hub, with numbersFormat as for the scale numbers.
        g.DrawString(score, Font, Brushes.Black, center.X - g.MeasureString(score, Font).Width / 2, center.Y + needleWidth * 3);
    }
}
