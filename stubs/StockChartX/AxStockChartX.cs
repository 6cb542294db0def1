// Stand-in for the StockChartX ActiveX control (Modulus FE): a plain WinForms control that keeps the records, series,
// indicators and objects the code adds, paints the close series as a line and raises the control's events.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using STOCKCHARTXLib;

namespace AxSTOCKCHARTXLib
{
    /// <summary>
    /// Derives from Control rather than from AxHost as an ActiveX wrapper does, so no COM object is
    /// created and all state and drawing live in this class.
    /// </summary>
    public class AxStockChartX : Control, ISupportInitialize
    {
        public const double NoValue = -987654321.0;
        private const double JulianOffset = 2415018.5;
        private static readonly string[] PriceFields = { ".open", ".high", ".low", ".close", ".volume" };

        [Serializable]
        private class Look
        {
            public int Back = Color.White.ToArgb(), Fore = Color.Black.ToArgb(), Grid = Color.LightGray.ToArgb();
            public int Up = Color.Green.ToArgb(), Down = Color.Red.ToArgb(), GradientTop, GradientBottom;
            public bool XGrid = true, YGrid = true, Separators = true, ThreeD, Darvas, Titles = true, RealTimeLabels;
            public ScaleType Scale = ScaleType.stLinearScale;
            public PriceStyle Price = PriceStyle.psStandard;
            public double MinTick;
        }

        [Serializable]
        private class Series
        {
            public string Name;
            public int Panel, Color, Style, Weight = 1;
            public SeriesType Type;
            public List<double> Values = new List<double>();
            public Indicator? Indicator;
            public List<object> Params = new List<object>();
        }

        [Serializable]
        private class Item
        {
            public string Key, Text, Watch;
            public DrawingType Type;
            public int Panel, LineStyle, LineWidth = 1, ZOrder;
            public double X1, Y1, X2, Y2;
            public bool Selectable = true;
            public uint Color;
        }

        [Serializable]
        private class State
        {
            public Look Look = new Look();
            public string Symbol = string.Empty;
            public List<double> Dates = new List<double>();
            public List<int> PanelTops = new List<int> { -1 };
            public List<Series> Series = new List<Series>();
            public List<Item> Items = new List<Item>();
            public int First, Last;
        }

        private sealed class Axis
        {
            public Rectangle R;
            public double Lo, Hi;
            public bool Log;

            private double T(double v) => Log ? Math.Log(v) : v;

            public int Y(double v) => R.Bottom - 4 - (int)((T(v) - T(Lo)) / (T(Hi) - T(Lo)) * (R.Height - 8));

            public double V(int y)
            {
                double t = T(Lo) + (R.Bottom - 4 - y) * (T(Hi) - T(Lo)) / Math.Max(1, R.Height - 8);
                return Log ? Math.Exp(t) : t;
            }
        }

        private State s = new State();
        private Item pending;
        private bool initializing, changed, drawing, zoomPending;
        private int zoomStart, currentPanel, rightSpace;
        private string license, selectedKey = string.Empty, lastTickSeries;
        private double lastTick = NoValue;

        public event _DStockChartXEvents_MouseMoveEventHandler MouseMoveEvent;
        public event _DStockChartXEvents_PaintEventHandler PaintEvent;
        public event _DStockChartXEvents_ItemRightClickEventHandler ItemRightClick;
        public event _DStockChartXEvents_EnumIndicatorEventHandler EnumIndicator;
        public event _DStockChartXEvents_EnumSeriesEventHandler EnumSeriesEvent;
        public event _DStockChartXEvents_SeriesMovedEventHandler SeriesMoved;
        public event _DStockChartXEvents_UserDrawingCompleteEventHandler UserDrawingComplete;
        public event _DStockChartXEvents_TrendLinePenetrationEventHandler TrendLinePenetration;
        public event _DStockChartXEvents_IndicatorInitializedEventHandler IndicatorInitialized;
        public event EventHandler Scroll, Zoom, OnLButtonDown, OnLButtonUp, OnRButtonDown, OnRButtonUp, ShowDialog, HideDialog, ClickEvent;

        public AxStockChartX()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint |
                     ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// OcxState is only kept here and nothing reads it; an AxHost applies it to the ActiveX
        /// control to restore that control's saved properties.
        /// </summary>
        public AxHost.State OcxState { get; set; }
        public string License { get => license; set => license = value; }
        public void BeginInit() => initializing = true;

        public void EndInit()
        {
            initializing = false;
            Invalidate();
        }

        // Properties kept as stored values.
        public Color ChartBackColor { get => Color.FromArgb(s.Look.Back); set { s.Look.Back = value.ToArgb(); Invalidate(); } }
        public Color ChartForeColor { get => Color.FromArgb(s.Look.Fore); set { s.Look.Fore = value.ToArgb(); Invalidate(); } }
        public Color Gridcolor { get => Color.FromArgb(s.Look.Grid); set { s.Look.Grid = value.ToArgb(); Invalidate(); } }
        public Color UpColor { get => Color.FromArgb(s.Look.Up); set { s.Look.Up = value.ToArgb(); Invalidate(); } }
        public Color DownColor { get => Color.FromArgb(s.Look.Down); set { s.Look.Down = value.ToArgb(); Invalidate(); } }
        public Color BackGradientTop { get => Color.FromArgb(s.Look.GradientTop); set { s.Look.GradientTop = value.ToArgb(); Invalidate(); } }
        public Color BackGradientBottom { get => Color.FromArgb(s.Look.GradientBottom); set { s.Look.GradientBottom = value.ToArgb(); Invalidate(); } }
        public bool XGrid { get => s.Look.XGrid; set { s.Look.XGrid = value; Invalidate(); } }
        public bool YGrid { get => s.Look.YGrid; set { s.Look.YGrid = value; Invalidate(); } }
        public bool HorizontalSeparators { get => s.Look.Separators; set { s.Look.Separators = value; Invalidate(); } }
        public bool ThreeDStyle { get => s.Look.ThreeD; set { s.Look.ThreeD = value; Invalidate(); } }
        public bool DarvasBoxes { get => s.Look.Darvas; set { s.Look.Darvas = value; Invalidate(); } }
        public bool DisplayTitles { get => s.Look.Titles; set { s.Look.Titles = value; Invalidate(); } }
        public bool RealTimeXLabels { get => s.Look.RealTimeLabels; set { s.Look.RealTimeLabels = value; Invalidate(); } }
        public double YScaleMinTick { get => s.Look.MinTick; set { s.Look.MinTick = value; Invalidate(); } }
        public ScaleType ScaleType { get => s.Look.Scale; set { s.Look.Scale = value; Invalidate(); } }
        public PriceStyle PriceStyle { get => s.Look.Price; set { s.Look.Price = value; Invalidate(); } }
        public string Symbol { get => s.Symbol; set => s.Symbol = value ?? string.Empty; }
        public bool Changed => changed;
        public bool UserEditing => pending != null;
        public string SelectedKey => selectedKey;
        public short CurrentPanel => (short)currentPanel;
        public int RightDrawingSpacePixels => rightSpace > 0 ? rightSpace : rightSpace = TextRenderer.MeasureText("00000.0000", Font).Width + 6;

        // Records (one Julian date per record, shared by all series) and the visible range.
        public int RecordCount => s.Dates.Count;
        public int SeriesCount => s.Series.Count;
        public int LastVisibleRecord { get => s.Last < 1 || s.Last > RecordCount ? RecordCount : s.Last; set => s.Last = value; }
        public int FirstVisibleRecord { get => Math.Max(1, Math.Min(s.First, LastVisibleRecord)); set => s.First = value; }
        public int VisibleRecordCount => Math.Max(0, LastVisibleRecord - FirstVisibleRecord);

        public double ToJulianDate(int y, int mo, int d, int h, int mi, int sec) =>
            new DateTime(y, mo, d, h, mi, sec).ToOADate() + JulianOffset;

        public string FromJulianDate(double jdate) =>
            DateTime.FromOADate(jdate - JulianOffset).ToString(CultureInfo.CurrentCulture);

        public double GetJDate(string name, int record) => record >= 1 && record <= RecordCount ? s.Dates[record - 1] : NoValue;
        public void EditJDate(int record, double jdate)
        {
            if (record >= 1 && record <= RecordCount)
            {
                s.Dates[record - 1] = jdate;
            }
        }

        private Series Find(string name) => s.Series.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));

        private int Record(double jdate, bool add)
        {
            int i = s.Dates.BinarySearch(jdate);
            if (i >= 0 || !add)
            {
                return i;
            }
            i = ~i;
            if (s.Last < 1 || s.Last == s.Dates.Count)
            {
                s.Last += s.Last > 0 ? 1 : 0;
                s.First += s.First > 1 ? 1 : 0;
            }
            s.Dates.Insert(i, jdate);
            foreach (Series x in s.Series)
            {
                x.Values.Insert(i, NoValue);
            }
            return i;
        }

        private void Put(Series ser, int i, double value)
        {
            double before = ser.Values[i] != NoValue ? ser.Values[i] : i > 0 ? ser.Values[i - 1] : NoValue;
            ser.Values[i] = value;
            foreach (Item it in s.Items.Where(x => x.Watch == ser.Name).ToList())
            {
                double line = it.X2 == it.X1 ? it.Y1 : it.Y1 + (it.Y2 - it.Y1) * (i + 1 - it.X1) / (it.X2 - it.X1);
                if (before != NoValue && value != NoValue && (before - line) * (value - line) <= 0 && before != value)
                {
                    TrendLinePenetration?.Invoke(this, new _DStockChartXEvents_TrendLinePenetrationEvent { trendLineName = it.Key, seriesName = ser.Name });
                }
            }
        }

        public void AppendValue(string name, double jdate, double value)
        {
            Series ser = Find(name);
            if (ser != null)
            {
                Put(ser, Record(jdate, true), value);
            }
        }

        public void EditValue(string name, double jdate, double value)
        {
            Series ser = Find(name);
            int i = Record(jdate, false);
            if (ser != null && i >= 0)
            {
                Put(ser, i, value);
            }
        }

        public double GetValue(string name, int record)
        {
            Series ser = Find(name);
            return ser != null && record >= 1 && record <= RecordCount ? ser.Values[record - 1] : NoValue;
        }

        private IEnumerable<double> Valid(string name) => (Find(name)?.Values ?? new List<double>()).Where(v => v != NoValue);
        public double GetMaxValue(string name) => Valid(name).DefaultIfEmpty(0).Max();
        public double GetMinValue(string name) => Valid(name).DefaultIfEmpty(0).Min();

        public void AddOHLCV(string symbol, double[] jdates, double[] open, double[] high, double[] low, double[] close, double[] volume, int count)
        {
            Symbol = symbol;
            double[][] columns = { open, high, low, close, volume };
            int volumePanel = Find(symbol + PriceFields[4])?.Panel ?? AddChartPanel();
            for (int f = 0; f < PriceFields.Length; f++)
            {
                if (Find(symbol + PriceFields[f]) == null)
                {
                    AddSeries(symbol + PriceFields[f], f < 4 ? SeriesType.stCandleChart : SeriesType.stVolumeChart, f < 4 ? 0 : volumePanel);
                }
            }
            for (int i = 0; i < count; i++)
            {
                for (int f = 0; f < PriceFields.Length; f++)
                {
                    AppendValue(symbol + PriceFields[f], jdates[i], columns[f][i]);
                }
            }
            Invalidate();
        }

        // Panels and series.
        public int AddChartPanel()
        {
            s.PanelTops.Add(-1);
            return s.PanelTops.Count - 1;
        }

        public void set_PanelY1(int panel, int y)
        {
            if (panel >= 0 && panel < s.PanelTops.Count)
            {
                s.PanelTops[panel] = y;
            }
        }

        public void AddSeries(string name, SeriesType type, int panel)
        {
            Series ser = Find(name);
            if (ser == null)
            {
                ser = new Series { Name = name, Color = ColorTranslator.ToOle(ChartForeColor), Values = Enumerable.Repeat(NoValue, RecordCount).ToList() };
                s.Series.Add(ser);
            }
            ser.Type = type;
            ser.Panel = panel;
            Invalidate();
        }

        public void RemoveSeries(string name)
        {
            changed |= s.Series.RemoveAll(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase)) > 0;
            Invalidate();
        }

        public void RemoveAllSeries()
        {
            s.Series.Clear();
            s.Dates.Clear();
            s.Items.Clear();
            s.PanelTops = new List<int> { -1 };
            s.First = s.Last = 0;
            Invalidate();
        }

        public int GetPanelBySeriesName(string name) => Find(name)?.Panel ?? -1;
        public void EnumSeries() => s.Series.ToList().ForEach(x => EnumSeriesEvent?.Invoke(this, new _DStockChartXEvents_EnumSeriesEvent { name = x.Name }));
        public int get_SeriesColor(string name) => Find(name)?.Color ?? 0;
        public int get_SeriesStyle(string name) => Find(name)?.Style ?? 0;
        public int get_SeriesWeight(string name) => Find(name)?.Weight ?? 0;
        public void set_SeriesColor(string name, int color) => Edit(name, x => x.Color = color);
        public void set_SeriesStyle(string name, int style) => Edit(name, x => x.Style = style);
        public void set_SeriesWeight(string name, int weight) => Edit(name, x => x.Weight = weight);
        public void set_SeriesType(string name, SeriesType type) => Edit(name, x => x.Type = type);

        private void Edit(string name, Action<Series> change)
        {
            Series ser = Find(name);
            if (ser != null)
            {
                change(ser);
                Invalidate();
            }
        }

        public void ShowLastTick(string name, double value)
        {
            lastTickSeries = name;
            lastTick = value;
        }

        // Indicators: a series with a type and parameters (source series, periods); drawn as a moving average of the source
        // (the stand-in does not compute the real formulas).
        public void EnumIndicators()
        {
            foreach (Indicator type in Enum.GetValues(typeof(Indicator)))
            {
                string name = Regex.Replace(type.ToString().Substring(3), "(?<=[a-z])(?=[A-Z])", " ");
                EnumIndicator?.Invoke(this, new _DStockChartXEvents_EnumIndicatorEvent { indicatorName = name });
            }
        }

        public void AddIndicatorSeries(Indicator type, string key, int panel, bool userParams)
        {
            AddSeries(key, SeriesType.stLineChart, panel);
            Series ser = Find(key);
            ser.Indicator = type;
            // Every indicator type starts with the same two parameters, the close series and
            // period 14, whereas the control gives each indicator type its own parameter list.
            ser.Params = new List<object> { Symbol + PriceFields[3], (short)14 };
            changed = true;
            if (!userParams || EditParameters(ser))
            {
                RaiseInitialized(ser);
            }
            else
            {
                RemoveSeries(key);
            }
        }

        public int GetIndicatorCountByType(Indicator type) => s.Series.Count(x => x.Indicator == type);
        public Indicator GetIndicatorType(string key) => Find(key)?.Indicator ?? Indicator.indSimpleMovingAverage;

        public void ShowIndicatorDialog(string key)
        {
            Series ser = Find(key);
            if (ser?.Indicator != null && EditParameters(ser))
            {
                changed = true;
                RaiseInitialized(ser);
                Invalidate();
            }
        }

        // Raised after the caller has set the parameters, as the control does from its message loop.
        private void RaiseInitialized(Series ser)
        {
            Action raise = () => IndicatorInitialized?.Invoke(this, new _DStockChartXEvents_IndicatorInitializedEvent
            {
                indicatorID = ser.Name,
                parametersTypes = ser.Params.Select(p => p is string ? 2 : p is double ? 25 : 0).ToArray(),
                seriesNames = new[] { ser.Name }
            });
            if (IsHandleCreated)
            {
                BeginInvoke(raise);
            }
            else
            {
                raise();
            }
        }

        private bool EditParameters(Series ser)
        {
            ShowDialog?.Invoke(this, EventArgs.Empty);
            using (Form form = new Form { Text = ser.Name, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false })
            {
                form.StartPosition = FormStartPosition.CenterParent;
                form.ClientSize = new Size(270, ser.Params.Count * 28 + 48);
                List<TextBox> boxes = new List<TextBox>();
                for (int i = 0; i < ser.Params.Count; i++)
                {
                    form.Controls.Add(new Label { Text = ser.Params[i] is string ? "Source" : "Parameter " + (i + 1), Location = new Point(8, 11 + i * 28), AutoSize = true });
                    boxes.Add(new TextBox { Text = Convert.ToString(ser.Params[i], CultureInfo.InvariantCulture), Location = new Point(100, 8 + i * 28), Width = 160 });
                }
                form.Controls.AddRange(boxes.ToArray());
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(104, form.ClientSize.Height - 34) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(186, form.ClientSize.Height - 34) };
                form.Controls.Add(ok);
                form.Controls.Add(cancel);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                bool accepted = form.ShowDialog(this) == DialogResult.OK;
                for (int i = 0; accepted && i < boxes.Count; i++)
                {
                    short n;
                    double d;
                    if (ser.Params[i] is string)
                    {
                        ser.Params[i] = boxes[i].Text;
                    }
                    else if (ser.Params[i] is double && double.TryParse(boxes[i].Text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    {
                        ser.Params[i] = d;
                    }
                    else if (!(ser.Params[i] is double) && short.TryParse(boxes[i].Text, out n))
                    {
                        ser.Params[i] = n;
                    }
                }
                HideDialog?.Invoke(this, EventArgs.Empty);
                return accepted;
            }
        }

        private object Param(string key, short param)
        {
            List<object> list = Find(key)?.Params;
            return list != null && param >= 1 && param <= list.Count ? list[param - 1] : null;
        }

        private void SetParam(string key, short param, object value)
        {
            Series ser = Find(key);
            if (ser == null || param < 1)
            {
                return;
            }
            while (ser.Params.Count < param)
            {
                ser.Params.Add(null);
            }
            ser.Params[param - 1] = value;
        }

        public string get_IndPropStr(string key, short param) => Convert.ToString(Param(key, param), CultureInfo.InvariantCulture);
        public short get_IndPropInt(string key, short param) => Convert.ToInt16(Param(key, param), CultureInfo.InvariantCulture);
        public double get_IndPropDbl(string key, short param) => Convert.ToDouble(Param(key, param), CultureInfo.InvariantCulture);
        public void set_IndPropStr(string key, short param, string value) => SetParam(key, param, value);
        public void set_IndPropInt(string key, short param, short value) => SetParam(key, param, value);
        public void set_IndPropDbl(string key, short param, double value) => SetParam(key, param, value);

        // Objects: trend lines, symbols, texts and line studies in record/value coordinates (static text in pixels).
        private static ObjectType KindOf(DrawingType t) =>
            t >= DrawingType.stBuySymbol && t <= DrawingType.stSymbol ? (ObjectType)(t - DrawingType.stStaticText) :
            t == DrawingType.stText || t == DrawingType.stStaticText ? ObjectType.otTextObject :
            t == DrawingType.stLine ? ObjectType.otTrendLineObject : ObjectType.otLineStudyObject;

        public int GetObjectCount(ObjectType type) => s.Items.Count(x => type == ObjectType.otAll || KindOf(x.Type) == type);

        private void Add(Item it)
        {
            s.Items.RemoveAll(x => x.Key == it.Key);
            s.Items.Add(it);
            Invalidate();
        }

        public void DrawTrendLine(int panel, double leftValue, int leftRecord, double rightValue, int rightRecord, string key) =>
            Add(new Item { Key = key, Type = DrawingType.stLine, Panel = panel, X1 = leftRecord, Y1 = leftValue, X2 = rightRecord, Y2 = rightValue, Color = (uint)ColorTranslator.ToOle(ChartForeColor) });

        public void AddSymbolObject(int panel, double value, int record, SymbolType type, string key, string text) =>
            Add(new Item { Key = key, Type = DrawingType.stStaticText + (int)type, Panel = panel, X1 = record, Y1 = value, X2 = record, Y2 = value, Text = text, Color = (uint)ColorTranslator.ToOle(ChartForeColor) });

        public void AddStaticText(int panel, string text, string key, uint color, bool selectable, int x, int y) =>
            Add(new Item { Key = key, Type = DrawingType.stStaticText, Panel = panel, X1 = x, Y1 = y, Text = text, Color = color, Selectable = selectable });

        public void CreateLineStudy(string key, string series, int type, double x1, double y1, double x2, double y2, bool selectable, string text, uint color, int lineStyle, int lineWidth, int zOrder) =>
            Add(new Item { Key = key, Watch = series, Type = (DrawingType)type, X1 = x1, Y1 = y1, X2 = x2, Y2 = y2, Selectable = selectable, Text = text, Color = color, LineStyle = lineStyle, LineWidth = lineWidth, ZOrder = zOrder });

        public void AddTrendLineWatch(string key, string seriesName) => s.Items.Where(x => x.Key == key).ToList().ForEach(x => x.Watch = seriesName);
        public void set_ObjectColor(string key, uint color) => s.Items.Where(x => x.Key == key).ToList().ForEach(x => x.Color = color);

        public void set_ObjectSelectable(ObjectType type, string key, bool selectable) =>
            s.Items.Where(x => x.Key == key && (type == ObjectType.otAll || KindOf(x.Type) == type)).ToList().ForEach(x => x.Selectable = selectable);

        public void RemoveObject(DrawingType type, string key)
        {
            changed |= s.Items.RemoveAll(x => x.Key == key) > 0;
            Invalidate();
        }

        public void RemoveHorizontalLine(int panel, double value)
        {
            s.Items.RemoveAll(x => x.Type == DrawingType.stLine && x.Panel == panel && x.Y1 == value && x.Y2 == value);
            Invalidate();
        }

        public void ClearDrawings()
        {
            changed |= s.Items.Count > 0;
            s.Items.Clear();
            Invalidate();
        }

        // User drawing: the next left drag (or click) on the chart places the object.
        private void BeginDrawing(DrawingType type, string key, string text)
        {
            pending = new Item { Key = key, Type = type, Text = text, Color = (uint)ColorTranslator.ToOle(ChartForeColor) };
            Cursor = Cursors.Cross;
        }

        public void AddUserTrendLine(string key) => BeginDrawing(DrawingType.stLine, key, null);
        public void AddUserDefinedText(string key) => BeginDrawing(DrawingType.stText, key, key);
        public void AddUserSymbolObject(SymbolType type, string key, string text) => BeginDrawing(DrawingType.stStaticText + (int)type, key, text);
        public void DrawLineStudy(StudyType type, string key) => BeginDrawing((DrawingType)(int)type, key, null);

        public void ZoomUserDefined()
        {
            zoomPending = true;
            Cursor = Cursors.Cross;
        }

        public void ResetZoom()
        {
            s.First = 1;
            s.Last = 0;
            Invalidate();
            Zoom?.Invoke(this, EventArgs.Empty);
        }

        public void ScrollLeft(int n) => Shift(-n);
        public void ScrollRight(int n) => Shift(n);

        private void Shift(int n)
        {
            int first = FirstVisibleRecord, last = LastVisibleRecord;
            n = Math.Max(1 - first, Math.Min(RecordCount - last, n));
            s.First = first + n;
            s.Last = last + n;
            Invalidate();
            Scroll?.Invoke(this, EventArgs.Empty);
        }

        public new void Update()
        {
            Invalidate();
            base.Update();
        }

        public void ForcePaint() => Refresh();

        // Files: the whole state, or only the look for the general template.
        public void SaveFile(string f)
        {
            Write(f, s);
            changed = false;
        }

        public void LoadFile(string f)
        {
            s = (State)Read(f);
            changed = false;
            Invalidate();
        }

        public void SaveGeneralTemplate(string f) => Write(f, s.Look);

        public void LoadGeneralTemplate(string f)
        {
            s.Look = (Look)Read(f);
            Invalidate();
        }

        private static void Write(string f, object value)
        {
            using (FileStream stream = File.Create(f))
            {
                new BinaryFormatter().Serialize(stream, value);
            }
        }

        private static object Read(string f)
        {
            using (FileStream stream = File.OpenRead(f))
            {
                return new BinaryFormatter().Deserialize(stream);
            }
        }

        public void SaveChartBitmap(string f)
        {
            string ext = Path.GetExtension(f).ToLowerInvariant();
            using (Bitmap bitmap = Snapshot())
            {
                bitmap.Save(f, ext == ".png" ? ImageFormat.Png : ext == ".gif" ? ImageFormat.Gif : ext == ".jpg" || ext == ".jpeg" ? ImageFormat.Jpeg : ImageFormat.Bmp);
            }
        }

        public void PrintChart()
        {
            using (Bitmap bitmap = Snapshot())
            using (PrintDocument document = new PrintDocument { DocumentName = Symbol })
            using (PrintDialog dialog = new PrintDialog { Document = document, UseEXDialog = true })
            {
                document.PrintPage += (o, e) =>
                {
                    Rectangle m = e.MarginBounds;
                    float k = Math.Min((float)m.Width / bitmap.Width, (float)m.Height / bitmap.Height);
                    e.Graphics.DrawImage(bitmap, m.X, m.Y, bitmap.Width * k, bitmap.Height * k);
                };
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        document.Print();
                    }
                    catch (InvalidPrinterException ex)
                    {
                        // Reported as the print setup (PageSetupDialog) reports it: "No printers are installed."
                        MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private Bitmap Snapshot()
        {
            Bitmap bitmap = new Bitmap(Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height));
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                Render(g);
            }
            return bitmap;
        }

        // Layout: panel 0 on top, the other panels (those holding series) share the bottom; y axis labels on the right.
        private int PlotWidth => Math.Max(1, ClientSize.Width - RightDrawingSpacePixels);
        private int PlotHeight => Math.Max(1, ClientSize.Height - Font.Height - 4);
        private double BarWidth => (double)PlotWidth / Math.Max(1, LastVisibleRecord - FirstVisibleRecord + 1);
        private int X(double record) => (int)((record - FirstVisibleRecord + 0.5) * BarWidth);
        public int GetXPixel(int record) => (int)((record + 0.5) * BarWidth);
        private int RecordAt(int x) => Math.Max(1, Math.Min(RecordCount, FirstVisibleRecord + (int)(x / BarWidth)));
        private List<int> Panels() => Enumerable.Range(0, s.PanelTops.Count).Where(p => p == 0 || s.Series.Any(x => x.Panel == p)).ToList();

        private Rectangle PanelRect(int panel)
        {
            List<int> ps = Panels();
            int k = ps.IndexOf(panel), n = ps.Count, h = PlotHeight;
            double share = n > 1 ? Math.Min(0.2, 0.5 / (n - 1)) : 0;
            Func<int, int> top = j => j == 0 ? 0 : j >= n ? h :
                s.PanelTops[ps[j]] > 0 && s.PanelTops[ps[j]] < h ? s.PanelTops[ps[j]] : (int)(h * (1 - (n - j) * share));
            return k < 0 ? Rectangle.Empty : Rectangle.FromLTRB(0, top(k), PlotWidth, Math.Max(top(k) + 8, top(k + 1)));
        }

        private int PanelAt(int y) => Panels().Where(p => PanelRect(p).Bottom > y).DefaultIfEmpty(Panels().Last()).First();

        private Axis AxisOf(int panel)
        {
            double lo = double.MaxValue, hi = double.MinValue;
            foreach (Series x in s.Series.Where(x => x.Panel == panel))
            {
                for (int i = FirstVisibleRecord; i <= LastVisibleRecord; i++)
                {
                    double v = x.Values[i - 1];
                    if (v != NoValue)
                    {
                        lo = Math.Min(lo, v);
                        hi = Math.Max(hi, v);
                    }
                }
            }
            if (lo > hi)
            {
                lo = 0;
                hi = 1;
            }
            if (hi - lo < 1e-9)
            {
                lo -= 1;
                hi += 1;
            }
            return new Axis { R = PanelRect(panel), Lo = lo, Hi = hi, Log = panel == 0 && ScaleType == ScaleType.stSemiLogScale && lo > 0 };
        }

        public int GetYPixel(int panel, double value) => AxisOf(panel).Y(value);

        public double GetYValueByPixel(int pixel) => AxisOf(PanelAt(pixel)).V(pixel);

        // Open, high and low of the price series are kept but not drawn.
        private bool Drawn(Series x) => !PriceFields.Take(3).Any(f => string.Equals(x.Name, Symbol + f, StringComparison.OrdinalIgnoreCase));

        private Point[] Ends(Item it)
        {
            if (it.Type == DrawingType.stStaticText)
            {
                Size size = TextRenderer.MeasureText(it.Text ?? string.Empty, Font);
                return new[] { new Point((int)it.X1, (int)it.Y1), new Point((int)it.X1 + size.Width, (int)it.Y1 + size.Height) };
            }
            Axis a = AxisOf(it.Panel);
            return new[]
            {
                new Point(X(it.X1), it.Y1 == NoValue ? a.R.Top : a.Y(it.Y1)),
                new Point(X(it.X2), it.Y2 == NoValue ? a.R.Bottom : a.Y(it.Y2))
            };
        }

        private string Hit(int x, int y, out DrawingType type)
        {
            int panel = PanelAt(y), record = RecordAt(x);
            for (int i = s.Items.Count - 1; i >= 0; i--)
            {
                Item it = s.Items[i];
                Point[] e = Ends(it);
                double dx = e[1].X - e[0].X, dy = e[1].Y - e[0].Y, len = dx * dx + dy * dy;
                double t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((x - e[0].X) * dx + (y - e[0].Y) * dy) / len));
                bool near = KindOf(it.Type) == ObjectType.otTrendLineObject
                    ? Math.Abs(x - e[0].X - t * dx) + Math.Abs(y - e[0].Y - t * dy) <= 6
                    : Rectangle.FromLTRB(Math.Min(e[0].X, e[1].X) - 8, Math.Min(e[0].Y, e[1].Y) - 8, Math.Max(e[0].X, e[1].X) + 8, Math.Max(e[0].Y, e[1].Y) + 8).Contains(x, y);
                if (it.Selectable && it.Panel == panel && near)
                {
                    type = it.Type;
                    return it.Key;
                }
            }
            Axis a = AxisOf(panel);
            type = DrawingType.stSeries;
            Series hit = s.Series.FirstOrDefault(z => z.Panel == panel && Drawn(z) && GetValue(z.Name, record) != NoValue && Math.Abs(a.Y(GetValue(z.Name, record)) - y) <= 5);
            return hit?.Name ?? string.Empty;
        }

        // Mouse: events, selection, user drawing and user zoom.
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            DrawingType type;
            if (e.Button == MouseButtons.Left)
            {
                OnLButtonDown?.Invoke(this, EventArgs.Empty);
                if (zoomPending)
                {
                    zoomStart = RecordAt(e.X);
                }
                else if (pending != null && RecordCount > 0)
                {
                    pending.Panel = PanelAt(e.Y);
                    pending.X1 = pending.X2 = RecordAt(e.X);
                    pending.Y1 = pending.Y2 = AxisOf(pending.Panel).V(e.Y);
                    drawing = true;
                }
                else
                {
                    selectedKey = Hit(e.X, e.Y, out type);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                OnRButtonDown?.Invoke(this, EventArgs.Empty);
                selectedKey = Hit(e.X, e.Y, out type);
                if (selectedKey.Length > 0)
                {
                    ItemRightClick?.Invoke(this, new _DStockChartXEvents_ItemRightClickEvent { name = selectedKey, drawingType = type });
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            currentPanel = PanelAt(e.Y);
            MouseMoveEvent?.Invoke(this, new _DStockChartXEvents_MouseMoveEvent { x = e.X, y = e.Y, record = RecordAt(e.X) });
            if (drawing)
            {
                pending.X2 = RecordAt(e.X);
                pending.Y2 = AxisOf(pending.Panel).V(e.Y);
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left)
            {
                if (zoomPending)
                {
                    int end = RecordAt(e.X);
                    zoomPending = false;
                    Cursor = Cursors.Default;
                    if (end != zoomStart)
                    {
                        s.First = Math.Min(zoomStart, end);
                        s.Last = Math.Max(zoomStart, end);
                        Invalidate();
                        Zoom?.Invoke(this, EventArgs.Empty);
                    }
                }
                else if (drawing)
                {
                    Item it = pending;
                    pending = null;
                    drawing = false;
                    Cursor = Cursors.Default;
                    Add(it);
                    changed = true;
                    UserDrawingComplete?.Invoke(this, new _DStockChartXEvents_UserDrawingCompleteEvent
                    {
                        name = it.Key, drawingType = it.Type, x1 = it.X1, y1 = it.Y1, x2 = it.X2, y2 = it.Y2, selectable = it.Selectable,
                        text = it.Text, color = it.Color, lineStyle = it.LineStyle, lineWidth = it.LineWidth, zOrder = it.ZOrder
                    });
                }
                OnLButtonUp?.Invoke(this, EventArgs.Empty);
            }
            else if (e.Button == MouseButtons.Right)
            {
                OnRButtonUp?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            rightSpace = 0;
            base.OnFontChanged(e);
        }

        // The control's own window is created on top of its siblings when it is activated in place (first shown).
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            BringToFront();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ClickEvent?.Invoke(this, e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (initializing)
            {
                return;
            }
            Render(e.Graphics);
            PaintEvent?.Invoke(this, new _DStockChartXEvents_PaintEvent());
            double v = lastTickSeries != null ? lastTick : NoValue;
            int panel = GetPanelBySeriesName(lastTickSeries);
            if (v != NoValue && panel >= 0 && RecordCount > 0)
            {
                int y = GetYPixel(panel, v);
                e.Graphics.FillRectangle(Brushes.Yellow, PlotWidth + 1, y - Font.Height / 2, RightDrawingSpacePixels - 2, Font.Height);
                e.Graphics.DrawString(ValueText(v, DataDecimals(panel)), Font, Brushes.Black, PlotWidth + 2, y - Font.Height / 2);
            }
        }

        // Price labels are written with the data's own precision, not rounded to YScaleMinTick.
        private static string ValueText(double v, int decimals) => v.ToString("F" + decimals, CultureInfo.CurrentCulture);

        private static int LabelY(Axis a, int k) => a.R.Bottom - 4 - k * (a.R.Height - 8) / 4;

        // The fewest decimals, at most the data's own, that tell the five scale labels of the axis apart.
        private static int LabelDecimals(Axis a, int most)
        {
            double[] v = Enumerable.Range(0, 5).Select(k => a.V(LabelY(a, k))).ToArray();
            int d = 0;
            while (d < most && v.Select(x => Math.Round(x, d)).Distinct().Count() < v.Length)
            {
                d++;
            }
            return d;
        }

        // Decimals of the panel's visible values (at most 8: past that a double carries noise, not data).
        private int DataDecimals(int panel)
        {
            int most = 0;
            foreach (Series x in s.Series.Where(x => x.Panel == panel))
            {
                for (int i = FirstVisibleRecord; i <= LastVisibleRecord && i <= x.Values.Count; i++)
                {
                    double v = x.Values[i - 1];
                    while (v != NoValue && most < 8 && Math.Abs(v - Math.Round(v, most)) > 1e-9 * Math.Max(1, Math.Abs(v)))
                    {
                        most++;
                    }
                }
            }
            return most;
        }

        private void Render(Graphics g)
        {
            Rectangle all = new Rectangle(Point.Empty, ClientSize);
            if (s.Look.GradientTop != 0 && s.Look.GradientBottom != 0 && all.Width > 0 && all.Height > 0)
            {
                using (LinearGradientBrush b = new LinearGradientBrush(all, BackGradientTop, BackGradientBottom, 90f))
                {
                    g.FillRectangle(b, all);
                }
            }
            else
            {
                g.Clear(ChartBackColor);
            }
            if (RecordCount == 0)
            {
                return;
            }
            s.Series.Where(x => x.Indicator != null).ToList().ForEach(Compute);
            int first = FirstVisibleRecord, last = LastVisibleRecord, w = PlotWidth;
            using (Pen grid = new Pen(Gridcolor), axis = new Pen(ChartForeColor))
            using (SolidBrush text = new SolidBrush(ChartForeColor))
            {
                foreach (int p in Panels())
                {
                    Axis a = AxisOf(p);
                    int decimals = LabelDecimals(a, DataDecimals(p));
                    for (int k = 0; k <= 4; k++)
                    {
                        int y = LabelY(a, k);
                        if (YGrid)
                        {
                            g.DrawLine(grid, 0, y, w, y);
                        }
                        g.DrawString(ValueText(a.V(y), decimals), Font, text, w + 2, y - Font.Height / 2);
                    }
                    if (HorizontalSeparators)
                    {
                        g.DrawLine(axis, 0, a.R.Bottom, all.Width, a.R.Bottom);
                    }
                    List<Series> shown = s.Series.Where(x => x.Panel == p && Drawn(x)).ToList();
                    if (DisplayTitles)
                    {
                        g.DrawString(string.Join("  ", shown.Select(x => x.Name)) + (p == 0 && PriceStyle != PriceStyle.psStandard ? "  [" + PriceStyle.ToString().Substring(2) + "]" : ""), Font, text, 2, a.R.Top + 2);
                    }
                    foreach (Series x in shown)
                    {
                        DrawSeries(g, x, a, first, last);
                    }
                    if (p == 0 && DarvasBoxes)
                    {
                        DrawDarvasBoxes(g, a, first, last);
                    }
                }
                int step = Math.Max(1, (last - first + 1) / 6);
                for (int i = first; i <= last; i += step)
                {
                    if (XGrid)
                    {
                        g.DrawLine(grid, X(i), 0, X(i), PlotHeight);
                    }
                    DateTime date = DateTime.FromOADate(s.Dates[i - 1] - JulianOffset);
                    g.DrawString(date.ToString(RealTimeXLabels ? "MM-dd HH:mm" : "yyyy-MM-dd", CultureInfo.CurrentCulture), Font, text, X(i), PlotHeight + 2);
                }
                g.DrawLine(axis, w, 0, w, PlotHeight);
                foreach (Item it in s.Items.Concat(drawing ? new[] { pending } : new Item[0]).Where(x => Panels().Contains(x.Panel)))
                {
                    DrawItem(g, it);
                }
            }
        }

        private void DrawSeries(Graphics g, Series x, Axis a, int first, int last)
        {
            bool close = string.Equals(x.Name, Symbol + PriceFields[3], StringComparison.OrdinalIgnoreCase);
            if (close && (x.Type == SeriesType.stCandleChart || x.Type == SeriesType.stStockBarChart || PriceStyle == PriceStyle.psHeikinAshi))
            {
                DrawBars(g, a, first, last, x.Type == SeriesType.stCandleChart || PriceStyle == PriceStyle.psHeikinAshi);
                return;
            }
            Point? prev = null;
            for (int i = first; i <= last; i++)
            {
                double v = x.Values[i - 1];
                Point pt = new Point(X(i), v == NoValue ? 0 : a.Y(v));
                using (Pen pen = new Pen(close ? (prev == null || pt.Y <= prev.Value.Y ? UpColor : DownColor) : ColorTranslator.FromOle(x.Color), Math.Max(1, x.Weight)))
                {
                    if (v != NoValue && x.Type == SeriesType.stVolumeChart)
                    {
                        g.DrawLine(pen, pt.X, a.R.Bottom, pt.X, pt.Y);
                    }
                    else if (v != NoValue && prev != null)
                    {
                        if (ThreeDStyle)
                        {
                            g.DrawLine(Pens.Gray, prev.Value.X + 2, prev.Value.Y + 2, pt.X + 2, pt.Y + 2);
                        }
                        g.DrawLine(pen, prev.Value, pt);
                    }
                }
                prev = v == NoValue ? (Point?)null : pt;
            }
        }

        /// <summary>
        /// Unlike the control, which applies each indicator's own formula, this gives every record
        /// the mean of the last n source values ending at it. A record gets NoValue when fewer than
        /// n values precede it, when any of them is NoValue, or when the source is missing or the
        /// indicator itself. With n 3 and source values 1, 2, 3, 4, the result is NoValue, NoValue,
        /// 2, 3.
        /// </summary>
        private void Compute(Series ind)
        {
            Series src = Find(Convert.ToString(ind.Params.ElementAtOrDefault(0), CultureInfo.InvariantCulture));
            int n = Math.Max(1, Convert.ToInt32(ind.Params.ElementAtOrDefault(1) ?? 14, CultureInfo.InvariantCulture));
            for (int i = 0; i < ind.Values.Count; i++)
            {
                List<double> w = src == null || src == ind || i + 1 < n ? null : src.Values.GetRange(i + 1 - n, n);
                ind.Values[i] = w == null || w.Contains(NoValue) ? NoValue : w.Average();
            }
        }

        // Open, high, low and close of a record; Heikin Ashi values when that price style is set.
        private List<double[]> Ohlc()
        {
            Series[] f = PriceFields.Take(4).Select(p => Find(Symbol + p)).ToArray();
            List<double[]> bars = new List<double[]>();
            for (int i = 0; i < RecordCount; i++)
            {
                double[] v = f.Select(z => z?.Values[i] ?? NoValue).ToArray();
                double[] prev = bars.LastOrDefault();
                if (PriceStyle == PriceStyle.psHeikinAshi && !v.Contains(NoValue))
                {
                    double c = v.Average(), o = prev == null || prev.Contains(NoValue) ? (v[0] + v[3]) / 2 : (prev[0] + prev[3]) / 2;
                    v = new[] { o, Math.Max(v[1], Math.Max(o, c)), Math.Min(v[2], Math.Min(o, c)), c };
                }
                bars.Add(v);
            }
            return bars;
        }

        private void DrawBars(Graphics g, Axis a, int first, int last, bool candles)
        {
            List<double[]> bars = Ohlc();
            int w = Math.Max(1, (int)(BarWidth * 0.6));
            for (int i = first; i <= last; i++)
            {
                double[] v = bars[i - 1];
                if (v.Contains(NoValue))
                {
                    continue;
                }
                int x = X(i), top = a.Y(Math.Max(v[0], v[3])), bottom = a.Y(Math.Min(v[0], v[3]));
                using (Pen pen = new Pen(v[3] >= v[0] ? UpColor : DownColor))
                {
                    g.DrawLine(pen, x, a.Y(v[1]), x, a.Y(v[2]));
                    if (candles)
                    {
                        using (SolidBrush brush = new SolidBrush(pen.Color))
                        {
                            g.FillRectangle(brush, x - w / 2, top, w, Math.Max(1, bottom - top));
                        }
                    }
                    else
                    {
                        g.DrawLine(pen, x - w / 2, a.Y(v[0]), x, a.Y(v[0]));
                        g.DrawLine(pen, x, a.Y(v[3]), x + w / 2, a.Y(v[3]));
                    }
                }
            }
        }

        // A box holds while the bars stay inside the range of its first three bars; a bar outside starts the next box.
        private void DrawDarvasBoxes(Graphics g, Axis a, int first, int last)
        {
            List<double[]> bars = Ohlc();
            int start = first;
            double top = double.MinValue, bottom = double.MaxValue;
            using (Pen pen = new Pen(ChartForeColor) { DashStyle = DashStyle.Dash })
            {
                for (int i = first; i <= last + 1; i++)
                {
                    double[] v = i <= last ? bars[i - 1] : null;
                    bool outside = v == null || v[1] > top || v[2] < bottom;
                    if (i - start >= 3 && outside)
                    {
                        if (top >= bottom)
                        {
                            g.DrawRectangle(pen, X(start), a.Y(top), Math.Max(1, X(i - 1) - X(start)), Math.Max(1, a.Y(bottom) - a.Y(top)));
                        }
                        start = i;
                        top = double.MinValue;
                        bottom = double.MaxValue;
                    }
                    if (v != null && !v.Contains(NoValue) && i - start < 3)
                    {
                        top = Math.Max(top, v[1]);
                        bottom = Math.Min(bottom, v[2]);
                    }
                }
            }
        }

        private void DrawItem(Graphics g, Item it)
        {
            Point[] e = Ends(it);
            Rectangle box = Rectangle.FromLTRB(Math.Min(e[0].X, e[1].X), Math.Min(e[0].Y, e[1].Y), Math.Max(e[0].X, e[1].X), Math.Max(e[0].Y, e[1].Y));
            Color color = ColorTranslator.FromOle((int)it.Color);
            using (Pen pen = new Pen(color, Math.Max(1, it.LineWidth)) { DashStyle = (DashStyle)Math.Max(0, Math.Min(4, it.LineStyle)) })
            using (SolidBrush brush = new SolidBrush(color))
            {
                switch (KindOf(it.Type))
                {
                    case ObjectType.otTextObject:
                        g.DrawString(it.Text ?? it.Key, Font, brush, e[0]);
                        break;
                    case ObjectType.otTrendLineObject:
                        g.DrawLine(pen, e[0], e[1]);
                        break;
                    case ObjectType.otLineStudyObject:
                        if (it.Type == DrawingType.stEllipse)
                        {
                            g.DrawEllipse(pen, box);
                        }
                        else if (it.Type == DrawingType.stRectangle)
                        {
                            g.DrawRectangle(pen, box);
                        }
                        else
                        {
                            g.DrawLine(pen, e[0], e[1]);
                        }
                        break;
                    default:
                        string mark = it.Type == DrawingType.stBuySymbol ? "\u25B2" : it.Type == DrawingType.stSellSymbol ? "\u25BC" : it.Type == DrawingType.stExitSymbol ? "\u00D7" : "\u25CF";
                        g.DrawString(mark + " " + it.Text, Font, brush, e[0].X - 5, e[0].Y - Font.Height / 2);
                        break;
                }
            }
        }
    }
}
