// Stand-in for the StockChartX ActiveX control (Modulus FE): the event argument classes and delegates of its AxImp wrapper.
using STOCKCHARTXLib;

namespace AxSTOCKCHARTXLib
{
    public delegate void _DStockChartXEvents_EnumIndicatorEventHandler(object sender, _DStockChartXEvents_EnumIndicatorEvent e);
    public delegate void _DStockChartXEvents_EnumSeriesEventHandler(object sender, _DStockChartXEvents_EnumSeriesEvent e);
    public delegate void _DStockChartXEvents_IndicatorInitializedEventHandler(object sender, _DStockChartXEvents_IndicatorInitializedEvent e);
    public delegate void _DStockChartXEvents_ItemRightClickEventHandler(object sender, _DStockChartXEvents_ItemRightClickEvent e);
    public delegate void _DStockChartXEvents_MouseMoveEventHandler(object sender, _DStockChartXEvents_MouseMoveEvent e);
    public delegate void _DStockChartXEvents_PaintEventHandler(object sender, _DStockChartXEvents_PaintEvent e);
    public delegate void _DStockChartXEvents_SeriesMovedEventHandler(object sender, _DStockChartXEvents_SeriesMovedEvent e);
    public delegate void _DStockChartXEvents_TrendLinePenetrationEventHandler(object sender, _DStockChartXEvents_TrendLinePenetrationEvent e);
    public delegate void _DStockChartXEvents_UserDrawingCompleteEventHandler(object sender, _DStockChartXEvents_UserDrawingCompleteEvent e);

    public class _DStockChartXEvents_EnumIndicatorEvent
    {
        public string indicatorName;
    }

    public class _DStockChartXEvents_EnumSeriesEvent
    {
        public string name;
    }

    public class _DStockChartXEvents_IndicatorInitializedEvent
    {
        public string indicatorID;
        public object parametersTypes;
        public object seriesNames;
    }

    public class _DStockChartXEvents_ItemRightClickEvent
    {
        public string name;
        public DrawingType drawingType;
    }

    public class _DStockChartXEvents_MouseMoveEvent
    {
        public int x;
        public int y;
        public int record;
    }

    public class _DStockChartXEvents_PaintEvent
    {
    }

    public class _DStockChartXEvents_SeriesMovedEvent
    {
        public string name;
        public int toPanel;
    }

    public class _DStockChartXEvents_TrendLinePenetrationEvent
    {
        public string trendLineName;
        public string seriesName;
    }

    public class _DStockChartXEvents_UserDrawingCompleteEvent
    {
        public string name;
        public DrawingType drawingType;
        public double x1;
        public double y1;
        public double x2;
        public double y2;
        public bool selectable;
        public string text;
        public uint color;
        public int lineStyle;
        public int lineWidth;
        public int zOrder;
    }
}
